/*
 * Carries the settings a tile preview filter needs as a data contract, with the job file always
 * present and a panel rectangle required whenever a stamp setting is given. Properties are set
 * only in the constructor and are read-only from outside. AdjustStampForPreview derives a
 * preview-ready stamp from the stored one without reassigning StampSetting.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract]
    public class LantavoTilePreviewFilterContainer
    {
        [DataMember]
        public LantavoPrintQualitySetting PrintQualitySetting { get; private set; }
        [DataMember]
        public LantavoStampSetting StampSetting { get; private set; }
        [DataMember]
        public LantavoHpglSetting HpglSetting { get; private set; }
        [DataMember]
        public LantavoPsSetting PsSetting { get; private set; }
        [DataMember]
        public LantavoScanQualitySetting ScanQualitySetting { get; private set; }
        [DataMember]
        public String ScannerIcc { get; private set; }
        [DataMember]
        public Double Scaling { get; private set; }
        [DataMember]
        public LantavoRotation EffectiveRotation { get; private set; }
		[DataMember]
		public LantavoMillimeterRectangle PanelRectangle { get; private set; }
		[DataMember]
		public LantavoColorMode ColorMode { get; private set; }
		[DataMember]
		public LantavoJobFile JobFile { get; private set; }

		public LantavoTilePreviewFilterContainer(LantavoPrintQualitySetting printQualitySetting, LantavoScanQualitySetting scanQualitySetting, String scannerIcc, LantavoStampSetting stampSetting, LantavoHpglSetting hpglSetting, LantavoPsSetting psSetting, Double scaling, LantavoRotation effectiveRotation, LantavoMillimeterRectangle panelRectangle, LantavoColorMode colorMode, LantavoJobFile jobFile)
        {
            // Only jobFile and, when a stamp is given, panelRectangle are checked; every other
            // reference argument is stored as given, null included.
            if (jobFile == null)
                throw new ArgumentNullException(nameof(jobFile));

            if (stampSetting != null && panelRectangle == null)
                throw new ArgumentNullException(nameof(panelRectangle), String.Format(CultureInfo.InvariantCulture, "If {0} is not null, than {1} has to be not null too.", nameof(stampSetting), nameof(panelRectangle)));

			PrintQualitySetting = printQualitySetting;
            ScanQualitySetting = scanQualitySetting;
            StampSetting = stampSetting;
            HpglSetting = hpglSetting;
            PsSetting = psSetting;
            Scaling = scaling;
            EffectiveRotation = effectiveRotation;
			PanelRectangle = panelRectangle;
			ColorMode = colorMode;
			JobFile = jobFile;
            ScannerIcc = scannerIcc;
        }

        /// <summary>
        /// Returns null when no stamp setting is stored; otherwise a new stamp built from it, so
        /// the assignments below act on that new instance, not on StampSetting.
        /// </summary>
        public LantavoStampSetting AdjustStampForPreview(ILantavoStampPresetProvider stampPresetProvider)
        {
            LantavoStampSetting stampSetting = null;
            if (this.StampSetting != null)
            {
                stampSetting = new LantavoStampSetting(this.StampSetting);
                if (!String.IsNullOrEmpty(stampSetting.ImagePath))
                {
                    if (stampPresetProvider != null)
                    {
                        // The image path is replaced by the provider's resolved form; without a
                        // provider, only a warning is traced and the path stays as stored.
                        stampSetting.ImagePath = stampPresetProvider.ResolveImagePath(stampSetting.ImagePath);
                    }
                    else
                    {
                        LantavoTracer.TraceWarning("Can't resolve stamp image path, because the stamp preset provider is not set.");
                    }
                }
                // Both scaling flags are inverted for the preview, so a stored true becomes false
                // and the reverse.
                stampSetting.ScaleWithImage = !stampSetting.ScaleWithImage;
                stampSetting.ScalePositionWithImage = !stampSetting.ScalePositionWithImage;
            }
            return stampSetting;
        }
    }
}
