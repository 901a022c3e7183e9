/*
 * Holds eight PostScript output options, each of which may be null, with null marking a
 * non-unitary entry, and converts them to and from LantavoPsSetting. Values arrive through the
 * constructors or the three Update overloads, and every path ends in the eight-argument Update.
 * Each setter raises PropertyChanged, via OnPropertyChanged and LantavoNewToolsPortable.Raise,
 * only when the stored value changes. AnythingNonUnitary checks for any null entry, and PsSetting
 * and HasSameContent run that check first so they never read an empty value.
 */
using De.Lantavo.Common;
using De.Lantavo.Common.Model;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace De.Lantavo.Common.Model
{
	public sealed class LantavoUnitaryPsSetting : INotifyPropertyChanged
	{
		// fields

		private bool? _applyTransparency;
		private LantavoPostscriptMinFeatureSize? _minFeatureSize;
		private LantavoPostscriptMinLineWidth? _minLineWidth;
		private bool? _noInterpolation;
		private double? _ditherPPI;
		private double? _screenFrequency;
		private LantavoPostscriptDitherModeEx? _ditherMode;
		private bool? _showAnnotations;

		// [INotifyPropertyChanged.PropertyChanged]

		public event PropertyChangedEventHandler PropertyChanged;

		// [INotifyPropertyChanged.PropertyChanged]

		private void OnPropertyChanged(
			string propertyName)
		{
			// cause event
			LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(
				propertyName: propertyName));
		}

		// public

		public bool? ApplyTransparency
		{
			get { return _applyTransparency; }
			set
			{
				// Lifted nullable comparison: null against null counts as equal, so no event
				// fires, while null against true counts as different, so the value is stored and
				// the event fires.
				if (_applyTransparency != value)
				{
					_applyTransparency = value;

					OnPropertyChanged(ApplyTransparencyPropertyName);
				}
			}
		}
		public LantavoPostscriptMinFeatureSize? MinFeatureSize
		{
			get { return _minFeatureSize; }
			set
			{
				if (_minFeatureSize != value)
				{
					_minFeatureSize = value;

					OnPropertyChanged(MinFeatureSizePropertyName);
				}
			}
		}
		public LantavoPostscriptMinLineWidth? MinLineWidth
		{
			get { return _minLineWidth; }
			set
			{
				if (_minLineWidth != value)
				{
					_minLineWidth = value;

					OnPropertyChanged(MinLineWidthPropertyName);
				}
			}
		}
		public bool? NoInterpolation
		{
			get { return _noInterpolation; }
			set
			{
				if (_noInterpolation != value)
				{
					_noInterpolation = value;

					OnPropertyChanged(NoInterpolationPropertyName);
				}
			}
		}
		public double? DitherPPI
		{
			get { return _ditherPPI; }
			set
			{
				// NaN never compares equal to itself, so assigning NaN again still stores it and
				// raises the event each time.
				if (_ditherPPI != value)
				{
					_ditherPPI = value;

					OnPropertyChanged(DitherPPIPropertyName);
				}
			}
		}
		public double? ScreenFrequency
		{
			get { return _screenFrequency; }
			set
			{
				if (_screenFrequency != value)
				{
					_screenFrequency = value;

					OnPropertyChanged(ScreenFrequencyPropertyName);
				}
			}
		}
		public LantavoPostscriptDitherModeEx? DitherMode
		{
			get { return _ditherMode; }
			set
			{
				if (_ditherMode != value)
				{
					_ditherMode = value;

					OnPropertyChanged(DitherModePropertyName);
				}
			}
		}
		public bool? ShowAnnotations
		{
			get { return _showAnnotations; }
			set
			{
				if (_showAnnotations != value)
				{
					_showAnnotations = value;

					OnPropertyChanged(ShowAnnotationsPropertyName);
				}
			}
		}

		// public

		public static readonly bool? NonUnitaryApplyTransparency =
			default(bool?);
		/// <summary>
		/// Each NonUnitary constant is null, like the one above. AnythingNonUnitary compares
		/// against these constants and CreateNonUnitary passes them, rather than each using a
		/// literal null.
		/// </summary>
		public static readonly LantavoPostscriptMinFeatureSize?
			NonUnitaryMinFeatureSize =
			default(LantavoPostscriptMinFeatureSize?);
		public static readonly LantavoPostscriptMinLineWidth?
			NonUnitaryMinLineWidth =
			default(LantavoPostscriptMinLineWidth?);
		public static readonly bool? NonUnitaryNoInterpolation =
			default(bool?);
		public static readonly double? NonUnitaryDitherPPI =
			default(double?);
		public static readonly double? NonUnitaryScreenFrequency =
			default(double?);
		public static readonly LantavoPostscriptDitherModeEx?
			NonUnitaryDitherMode =
			default(LantavoPostscriptDitherModeEx?);
		public static readonly bool? NonUnitaryShowAnnotations =
			default(bool?);

		/// <summary>
		/// These strings equal the property names and are the names reported in
		/// PropertyChangedEventArgs by the matching setters.
		/// </summary>
		public static readonly string ApplyTransparencyPropertyName =
			"ApplyTransparency";
		public static readonly string MinFeatureSizePropertyName =
			"MinFeatureSize";
		public static readonly string MinLineWidthPropertyName =
			"MinLineWidth";
		public static readonly string NoInterpolationPropertyName =
			"NoInterpolation";
		public static readonly string DitherPPIPropertyName =
			"DitherPPI";
		public static readonly string ScreenFrequencyPropertyName =
			"ScreenFrequency";
		public static readonly string DitherModePropertyName =
			"DitherMode";
		public static readonly string ShowAnnotationsPropertyName =
			"ShowAnnotations";

		// constructors

		public LantavoUnitaryPsSetting()
			:
			base()
		{
		} // constructor

		/// <summary>
		/// this() runs first, then Update sets each value through its setter. No handler can be
		/// attached while the constructor runs, so any events raised here reach no listener.
		/// </summary>
		public LantavoUnitaryPsSetting(
			bool? applyTransparency,
			LantavoPostscriptMinFeatureSize? minFeatureSize,
			LantavoPostscriptMinLineWidth? minLineWidth,
			bool? noInterpolation,
			double? ditherPPI,
			double? screenFrequency,
			LantavoPostscriptDitherModeEx? ditherMode,
			bool? showAnnotations)
			:
			this()
		{
			Update(
				applyTransparency: applyTransparency,
				minFeatureSize: minFeatureSize,
				minLineWidth: minLineWidth,
				noInterpolation: noInterpolation,
				ditherPPI: ditherPPI,
				screenFrequency: screenFrequency,
				ditherMode: ditherMode,
				showAnnotations: showAnnotations);
		} // constructor

		/// <summary>
		/// The null check comes before Update, so a null argument throws ArgumentNullException and
		/// no field is read.
		/// </summary>
		public LantavoUnitaryPsSetting(
			LantavoPsSetting psSetting)
			:
			this()
		{
			// validate
			if (null == psSetting)
			{
				throw new ArgumentNullException("psSetting");
			}

			Update(
				psSetting: psSetting);
		} // constructor

		/// <summary>
		/// Copies all eight values, nulls included, from another instance; the source is only read.
		/// </summary>
		public LantavoUnitaryPsSetting(
			LantavoUnitaryPsSetting psUnitarySetting)
			:
			this()
		{
			// validate
			if (null == psUnitarySetting)
			{
				throw new ArgumentNullException("psUnitarySetting");
			}

			Update(
				unitaryPsSetting: psUnitarySetting);
		} // constructor

		// public methods

		public static LantavoUnitaryPsSetting CreateNonUnitary()
		{
			// Every argument is null and every field is already null, so no setter sees a change
			// and no event is raised. The new instance reports AnythingNonUnitary as true.
			return new LantavoUnitaryPsSetting(
				applyTransparency: NonUnitaryApplyTransparency,
				minFeatureSize: NonUnitaryMinFeatureSize,
				minLineWidth: NonUnitaryMinLineWidth,
				noInterpolation: NonUnitaryNoInterpolation,
				ditherPPI: NonUnitaryDitherPPI,
				screenFrequency: NonUnitaryScreenFrequency,
				ditherMode: NonUnitaryDitherMode,
				showAnnotations: NonUnitaryShowAnnotations
				);
		} // method

		/// <summary>
		/// Assigns in declaration order, and each changed property raises its own event right away.
		/// A listener reacting to ApplyTransparency can therefore still see the old values of the
		/// seven properties after it.
		/// </summary>
		public void Update(
			bool? applyTransparency,
			LantavoPostscriptMinFeatureSize? minFeatureSize,
			LantavoPostscriptMinLineWidth? minLineWidth,
			bool? noInterpolation,
			double? ditherPPI,
			double? screenFrequency,
			LantavoPostscriptDitherModeEx? ditherMode,
			bool? showAnnotations
			)
		{
			ApplyTransparency = applyTransparency;
			MinFeatureSize = minFeatureSize;
			MinLineWidth = minLineWidth;
			NoInterpolation = noInterpolation;
			DitherPPI = ditherPPI;
			ScreenFrequency = screenFrequency;
			DitherMode = ditherMode;
			ShowAnnotations = showAnnotations;
		} // method

		public void Update(
			LantavoUnitaryPsSetting unitaryPsSetting
			)
		{
			// validate
			if (null == unitaryPsSetting)
			{
				throw new ArgumentNullException("unitaryPsSetting");
			}

			// Copies the source's values as they are, so null entries stay null on this instance.
			Update(
				applyTransparency: unitaryPsSetting.ApplyTransparency,
				minFeatureSize: unitaryPsSetting.MinFeatureSize,
				minLineWidth: unitaryPsSetting.MinLineWidth,
				noInterpolation: unitaryPsSetting.NoInterpolation,
				ditherPPI: unitaryPsSetting.DitherPPI,
				screenFrequency: unitaryPsSetting.ScreenFrequency,
				ditherMode: unitaryPsSetting.DitherMode,
				showAnnotations: unitaryPsSetting.ShowAnnotations);
		} // method

		public void Update(
			LantavoPsSetting psSetting
			)
		{
			// validate
			if (null == psSetting)
			{
				throw new ArgumentNullException("psSetting");
			}

			// The eight values are read straight from psSetting and pass through the same
			// change-detecting setters.
			Update(
				applyTransparency: psSetting.ApplyTransparency,
				minFeatureSize: psSetting.MinFeatureSize,
				minLineWidth: psSetting.MinLineWidth,
				noInterpolation: psSetting.NoInterpolation,
				ditherPPI: psSetting.DitherPPI,
				screenFrequency: psSetting.ScreenFrequency,
				ditherMode: psSetting.DitherMode,
				showAnnotations: psSetting.ShowAnnotations);
		} // method

		public bool AnythingNonUnitary()
		{
			// True as soon as any one property is null. Example: all set except DitherPPI gives
			// true. With all eight set, every comparison is false and the result is false.
			return
				(ApplyTransparency == NonUnitaryApplyTransparency)
				|| (MinFeatureSize == NonUnitaryMinFeatureSize)
				|| (MinLineWidth == NonUnitaryMinLineWidth)
				|| (NoInterpolation == NonUnitaryNoInterpolation)
				|| (DitherPPI == NonUnitaryDitherPPI)
				|| (ScreenFrequency == NonUnitaryScreenFrequency)
				|| (DitherMode == NonUnitaryDitherMode)
				|| (ShowAnnotations == NonUnitaryShowAnnotations)
				;
		} // method

		public LantavoPsSetting PsSetting()
		{
			// Stays null and is returned unchanged whenever any entry is non-unitary.
			LantavoPsSetting psSetting = null;

			// if
			if (!AnythingNonUnitary())
			{
				// Every .Value here is read only after AnythingNonUnitary has returned false, so
				// none of them is taken from an empty nullable.
				psSetting = new LantavoPsSetting
				{
					ApplyTransparency = ApplyTransparency.Value,
					MinFeatureSize = MinFeatureSize.Value,
					MinLineWidth = MinLineWidth.Value,
					NoInterpolation = NoInterpolation.Value,
					DitherPPI = DitherPPI.Value,
					ScreenFrequency = ScreenFrequency.Value,
					DitherMode = DitherMode.Value,
					ShowAnnotations = ShowAnnotations.Value
				};
			}

			return psSetting;
		} // method

		public static LantavoPsSetting PsSetting(
			LantavoUnitaryPsSetting unitaryPsSetting)
		{
			// A null argument returns null, the same result as an instance that has a non-unitary
			// entry, so a caller cannot tell these two cases apart.
			return
				(null != unitaryPsSetting)
				? unitaryPsSetting.PsSetting()
				: null;
		} // method

		public bool HasSameContent(
			LantavoPsSetting psSetting)
		{
			// Short-circuits in order: a null psSetting or any null property gives false before
			// any field comparison. Otherwise all eight properties must compare equal, so one
			// differing ScreenFrequency is enough to give false.
			return
				(null != psSetting)
				&& !AnythingNonUnitary()
				&& (ApplyTransparency == psSetting.ApplyTransparency)
				&& (MinFeatureSize == psSetting.MinFeatureSize)
				&& (MinLineWidth == psSetting.MinLineWidth)
				&& (NoInterpolation == psSetting.NoInterpolation)
				&& (DitherPPI == psSetting.DitherPPI)
				&& (ScreenFrequency == psSetting.ScreenFrequency)
				&& (DitherMode == psSetting.DitherMode)
				&& (ShowAnnotations == psSetting.ShowAnnotations);
		} // method
	} // class
} // namespace
