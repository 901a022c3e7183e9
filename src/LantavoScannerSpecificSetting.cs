/*
 * Holds one scanner's image-processing settings: read kind, background removal, threshold mode,
 * sharpness, despeckle, brightness, contrast, threshold and original type. It is serialized as a
 * data contract and raises PropertyChanged on every real change. Each setter fires only when the
 * stored value differs, so copying identical values raises nothing. ContentEquals compares only
 * the fields that matter for the current original type and threshold mode, while ValueEquals
 * compares all nine fields. CopyContentFrom and ValueEqualizeTo both write all nine fields through
 * the setters. New instances start from Reset defaults, but DataContractSerializer does not run
 * constructors, so deserialized objects take only their serialized values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
	/// <summary>
	/// IsReference makes the serializer write a shared instance once and keep its identity, instead
	/// of duplicating it for each reference.
	/// </summary>
	[DataContract(IsReference = true)]
	public class LantavoScannerSpecificSetting : INotifyPropertyChanged, ILantavoValueEquatable<LantavoScannerSpecificSetting>, ILantavoValueEqualizable<LantavoScannerSpecificSetting>
	{
		/// <summary>
		/// These names are passed both to RaisePropertyChanged and to Trace. ReadKind, Brightness,
		/// Contrast and KipScanOriginalType use string literals at those call sites instead.
		/// </summary>
		public const string ThresholdPropertyName = "Threshold";

		public const string RemoveBackgroundPropertyName = "RemoveBackground";

		public const string SharpnessPropertyName = "Sharpness";

		public const string DespecklePropertyName = "Despeckle";

		public const string AutomaticThresholdModePropertyName = "AutomaticThresholdMode";

		private byte _readKind;

		private bool _removeBackground;

		private bool _automaticThresholdMode;

		private byte _sharpness;

		private bool _despeckle;

		private byte _brightness;

		private byte _contrast;

		private byte _threshold;

		private LantavoKipScanOriginalType _kipScanOriginalType;

		/// <summary>
		/// Checks whether two settings would give the same result, ignoring fields the original
		/// type or threshold mode makes irrelevant. An exact type check makes a subclass instance
		/// never equal a base instance.
		/// </summary>
		public bool ContentEquals(LantavoScannerSpecificSetting other)
		{
			if (other == null)
			{
				return false;
			}

			if ((object)other == this)
			{
				return true;
			}

			if (other.GetType() != GetType())
			{
				return false;
			}

			if (ReadKind != other.ReadKind)
			{
				return false;
			}

			if (KipScanOriginalType != other.KipScanOriginalType)
			{
				return false;
			}

			// BlackAndWhite compares RemoveBackground and Despeckle, GreyScale compares only
			// RemoveBackground, and any other type compares neither. For example, two GreyScale
			// settings that differ only in Despeckle count as equal.
			switch (KipScanOriginalType)
			{
				case LantavoKipScanOriginalType.BlackAndWhite:
					if (RemoveBackground != other.RemoveBackground)
					{
						return false;
					}

					if (Despeckle != other.Despeckle)
					{
						return false;
					}

					break;
				case LantavoKipScanOriginalType.GreyScale:
					if (RemoveBackground != other.RemoveBackground)
					{
						return false;
					}

					break;
			}

			if (Sharpness != other.Sharpness)
			{
				return false;
			}

			if (AutomaticThresholdMode != other.AutomaticThresholdMode)
			{
				return false;
			}

			// Both sides have the same mode by this point, so Threshold counts only when automatic
			// mode is off. For example, two automatic settings with thresholds 10 and 200 are
			// equal.
			if (!AutomaticThresholdMode && Threshold != other.Threshold)
			{
				return false;
			}

			if (Brightness != other.Brightness)
			{
				return false;
			}

			if (Contrast != other.Contrast)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copies all nine fields, including those ContentEquals may ignore. It throws on null and
		/// otherwise always returns true.
		/// </summary>
		public bool CopyContentFrom(LantavoScannerSpecificSetting sourceEntry)
		{
			if (sourceEntry == null)
			{
				throw new ArgumentNullException("sourceEntry");
			}

			ReadKind = sourceEntry.ReadKind;
			RemoveBackground = sourceEntry.RemoveBackground;
			AutomaticThresholdMode = sourceEntry.AutomaticThresholdMode;
			Sharpness = sourceEntry.Sharpness;
			Despeckle = sourceEntry.Despeckle;
			Brightness = sourceEntry.Brightness;
			Contrast = sourceEntry.Contrast;
			Threshold = sourceEntry.Threshold;
			KipScanOriginalType = sourceEntry.KipScanOriginalType;
			return true;
		}

		/// <summary>
		/// Contrast defaults to 4 and every other field to zero, false or None. Listeners are
		/// notified only for fields whose value actually changes.
		/// </summary>
		public void Reset()
		{
			ReadKind = 0;
			RemoveBackground = false;
			AutomaticThresholdMode = false;
			Sharpness = 0;
			Despeckle = false;
			Brightness = 0;
			Contrast = 4;
			Threshold = 0;
			KipScanOriginalType = LantavoKipScanOriginalType.None;
		}

		/// <summary>
		/// Logs a header holding the type name, then one "name = value" line per property. The
		/// closing line is tracePrefix plus one asterisk for each character of the header, which
		/// already includes the prefix.
		/// </summary>
		public void Trace(string tracePrefix)
		{
			string stars = LantavoNewToolsPortable.ExceptionFormat(tracePrefix + "*** {0} ***", GetType());
			LantavoTracer.TraceInfo(stars);
			string bodyFormat = tracePrefix + "{0} = {1}";
			LantavoTracer.TraceInfo(bodyFormat, "ReadKind", ReadKind);
			LantavoTracer.TraceInfo(bodyFormat, RemoveBackgroundPropertyName, RemoveBackground);
			LantavoTracer.TraceInfo(bodyFormat, AutomaticThresholdModePropertyName, AutomaticThresholdMode);
			LantavoTracer.TraceInfo(bodyFormat, SharpnessPropertyName, Sharpness);
			LantavoTracer.TraceInfo(bodyFormat, DespecklePropertyName, Despeckle);
			LantavoTracer.TraceInfo(bodyFormat, "Brightness", Brightness);
			LantavoTracer.TraceInfo(bodyFormat, "Contrast", Contrast);
			LantavoTracer.TraceInfo(bodyFormat, ThresholdPropertyName, Threshold);
			LantavoTracer.TraceInfo(bodyFormat, "KipScanOriginalType", KipScanOriginalType);
			LantavoTracer.TraceInfo(tracePrefix + new string('*', stars.Length));
		}

		/// <summary>
		/// Goes through Reset, so a constructed instance matches a reset one, including Contrast 4.
		/// </summary>
		public LantavoScannerSpecificSetting()
		{
			AdditionalLantavoScannerSpecificSettingInitialization();
		}

		private void AdditionalLantavoScannerSpecificSettingInitialization()
		{
			Reset();
		}

		[DataMember]
		public byte ReadKind
		{
			get
			{
				return _readKind;
			}

			set
			{
				// This guard, repeated in every setter, keeps unchanged assignments from raising
				// PropertyChanged during copies and resets.
				if (_readKind != value)
				{
					_readKind = value;
					RaisePropertyChanged("ReadKind");
				}
			}
		}

		[DataMember]
		public bool RemoveBackground
		{
			get
			{
				return _removeBackground;
			}

			set
			{
				if (_removeBackground != value)
				{
					_removeBackground = value;
					RaisePropertyChanged(RemoveBackgroundPropertyName);
				}
			}
		}

		[DataMember]
		public bool AutomaticThresholdMode
		{
			get
			{
				return _automaticThresholdMode;
			}

			set
			{
				if (_automaticThresholdMode != value)
				{
					_automaticThresholdMode = value;
					RaisePropertyChanged(AutomaticThresholdModePropertyName);
				}
			}
		}

		[DataMember]
		public byte Sharpness
		{
			get
			{
				return _sharpness;
			}

			set
			{
				if (_sharpness != value)
				{
					_sharpness = value;
					RaisePropertyChanged(SharpnessPropertyName);
				}
			}
		}

		[DataMember]
		public bool Despeckle
		{
			get
			{
				return _despeckle;
			}

			set
			{
				if (_despeckle != value)
				{
					_despeckle = value;
					RaisePropertyChanged(DespecklePropertyName);
				}
			}
		}

		[DataMember]
		public byte Brightness
		{
			get
			{
				return _brightness;
			}

			set
			{
				if (_brightness != value)
				{
					_brightness = value;
					RaisePropertyChanged("Brightness");
				}
			}
		}

		[DataMember]
		public byte Contrast
		{
			get
			{
				return _contrast;
			}

			set
			{
				if (_contrast != value)
				{
					_contrast = value;
					RaisePropertyChanged("Contrast");
				}
			}
		}

		[DataMember]
		public byte Threshold
		{
			get
			{
				return _threshold;
			}

			set
			{
				if (_threshold != value)
				{
					_threshold = value;
					RaisePropertyChanged(ThresholdPropertyName);
				}
			}
		}

		[DataMember]
		public LantavoKipScanOriginalType KipScanOriginalType
		{
			get
			{
				return _kipScanOriginalType;
			}

			set
			{
				if (_kipScanOriginalType != value)
				{
					_kipScanOriginalType = value;
					RaisePropertyChanged("KipScanOriginalType");
				}
			}
		}

		/// <summary>
		/// A strict comparison of all nine fields, whatever the original type or threshold mode.
		/// Two settings can therefore pass ContentEquals yet fail here.
		/// </summary>
		public virtual bool ValueEquals(LantavoScannerSpecificSetting other, bool ignoreId)
		{
			if (other == null)
			{
				return false;
			}

			if ((object)other == this)
			{
				return true;
			}

			if (other.GetType() != GetType())
			{
				return false;
			}

			if (ReadKind != other.ReadKind)
			{
				return false;
			}

			if (RemoveBackground != other.RemoveBackground)
			{
				return false;
			}

			if (AutomaticThresholdMode != other.AutomaticThresholdMode)
			{
				return false;
			}

			if (Sharpness != other.Sharpness)
			{
				return false;
			}

			if (Despeckle != other.Despeckle)
			{
				return false;
			}

			if (Brightness != other.Brightness)
			{
				return false;
			}

			if (Contrast != other.Contrast)
			{
				return false;
			}

			if (Threshold != other.Threshold)
			{
				return false;
			}

			if (KipScanOriginalType != other.KipScanOriginalType)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes the same nine fields in the same order as CopyContentFrom, through the
		/// change-checking setters, and throws on a null argument.
		/// </summary>
		public void ValueEqualizeTo(LantavoScannerSpecificSetting other, Action<object> actionWhenRemoved)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			ReadKind = other.ReadKind;
			RemoveBackground = other.RemoveBackground;
			AutomaticThresholdMode = other.AutomaticThresholdMode;
			Sharpness = other.Sharpness;
			Despeckle = other.Despeckle;
			Brightness = other.Brightness;
			Contrast = other.Contrast;
			Threshold = other.Threshold;
			KipScanOriginalType = other.KipScanOriginalType;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Hands the event, this instance as sender and the property name to
		/// LantavoNewToolsPortable.Raise.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
