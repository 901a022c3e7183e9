/*
 * Wraps a file format output setting as a list entry whose icon key follows the setting's image
 * data format. Each constructor first obtains a setting, then sets the icon key from it, and only
 * then subscribes to the setting's change events, so later format changes recompute the key
 * through the handler. Deserialization attaches the same handler. The equality methods compare the
 * user SID and leave the setting comparison to the setting itself.
 */
using System;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
	[DataContract]
	public class LantavoFileFormatOutputPreset : LantavoListEntry<LantavoFileFormatOutputPreset, LantavoOutputFileTypeIconKey>
	{
		// 'Constructors'

		public LantavoFileFormatOutputPreset()
		{
			Setting = new LantavoFileFormatOutputSetting();
			UpdateIconKey();
			Setting.PropertyChanged += Setting_PropertyChanged;
		}

		/// <summary>
		/// Uses the given setting object itself, so changes made through the caller's reference
		/// also reach this preset and update its icon key.
		/// </summary>
		public LantavoFileFormatOutputPreset(LantavoFileFormatOutputSetting sourceEntry)
		{
			if (sourceEntry == null) { throw new ArgumentNullException("sourceEntry"); }
			Setting = sourceEntry;
			UpdateIconKey();
			Setting.PropertyChanged += Setting_PropertyChanged;
		}

		public LantavoFileFormatOutputPreset(LantavoFileFormatOutputPreset sourceEntry)
		{
			if (sourceEntry == null) { throw new ArgumentNullException("sourceEntry"); }
			// Gives the copy its own setting, filled from the source's, rather than sharing the
			// source's setting object.
			Setting = new LantavoFileFormatOutputSetting();
			Setting.UpdateFrom(sourceEntry.Setting);
			UpdateIconKey();
			Setting.PropertyChanged += Setting_PropertyChanged;
		}

		// 'Public Properties'

		[DataMember]
		public LantavoFileFormatOutputSetting Setting { get; private set; }

		// 'Public Methods'

		/// <summary>
		/// Compare two LantavoFileFormatOutputPreset instances for equal content
		/// </summary>
		/// <param name="other">the other LantavoFileFormatOutputPreset instance</param>
		/// <returns>true if the contents are equal</returns>
		public override bool ContentEquals(LantavoFileFormatOutputPreset other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }
			if (GetType() != other.GetType()) { return false; }

			if (UserSid != other.UserSid) { return false; }
			// Neither the icon key nor any base list entry field is compared here, only the user
			// SID and the setting content.
			return Setting.ContentEquals(other.Setting, ConfirmOnSubmissionHandling.Critical);
		}

		public override bool CopyContentFrom(LantavoFileFormatOutputPreset sourceEntry, bool ignoreId)
		{
			// When the base copy refuses, nothing is copied and false is returned.
			if (!CopyContentFromBase(sourceEntry, ignoreId)) { return false; }

			IconKey = sourceEntry.IconKey;
			Setting.UpdateFrom(sourceEntry.Setting);
			return true;
		}

		/// <summary>
		/// Compare two LantavoFileFormatOutputPreset instances for equal values.
		/// </summary>
		/// <param name="other">the other LantavoFileFormatOutputPreset instance</param>
		/// <param name="ignoreId">ignore id in comparison</param>
		/// <param name="ignoreIsActive">ignore IsActive in comparison</param>
		/// <returns>true if the values are equal</returns>
		public override bool ValueEquals(LantavoFileFormatOutputPreset other, bool ignoreId, bool ignoreIsActive)
		{
			if (!ValueEqualsBase(other, ignoreId, ignoreIsActive)) { return false; }
			if (IconKey != other.IconKey) { return false; }
			if (UserSid != other.UserSid) { return false; }

			return Setting.ValueEquals(other.Setting);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, FileFormatSetting=({1})"
				, base.ToString(), Setting.ToString()
			);
		}

		// 'Private Methods'

		[OnDeserialized]
		private void OnDeserializedAttachSettingHandler(StreamingContext context)
		{
			// Deserialization with data contracts does not run the constructors, so the handler
			// has to be attached here; the check covers data that carries no setting.
			if (Setting != null)
			{
				Setting.PropertyChanged += Setting_PropertyChanged;
			}
		}

		private void Setting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try
			{
				var key = e.PropertyName;
				// Only a change of the image data format affects the icon key. Exceptions are
				// traced rather than passed back to the code raising the event.
				if (key == nameof(LantavoFileFormatOutputSetting.ImageDataFormat))
				{
					UpdateIconKey();
				}
			}
			catch (Exception ex)
			{
				LantavoTracer.TraceException(ex);
			}
		}

		/// <summary>
		/// For example, a PlotterSpecificFormat setting yields the Hpgl key; None and any value not
		/// listed fall through to Unspecified.
		/// </summary>
		private void UpdateIconKey()
		{
			switch (Setting.ImageDataFormat)
			{
				case LantavoImageDataOutputFormat.Pdf:
					IconKey = LantavoOutputFileTypeIconKey.Pdf;
					break;

				case LantavoImageDataOutputFormat.PlotterSpecificFormat:
					IconKey = LantavoOutputFileTypeIconKey.Hpgl;
					break;

				case LantavoImageDataOutputFormat.Cgm:
					IconKey = LantavoOutputFileTypeIconKey.Cgm;
					break;

				case LantavoImageDataOutputFormat.Ddf:
					IconKey = LantavoOutputFileTypeIconKey.Ddf;
					break;

				case LantavoImageDataOutputFormat.Tiff:
					IconKey = LantavoOutputFileTypeIconKey.Tiff;
					break;

				case LantavoImageDataOutputFormat.Raw:
					IconKey = LantavoOutputFileTypeIconKey.Raw;
					break;

				case LantavoImageDataOutputFormat.None:
				default:
					IconKey = LantavoOutputFileTypeIconKey.Unspecified;
					break;
			}
		}
	}
}
