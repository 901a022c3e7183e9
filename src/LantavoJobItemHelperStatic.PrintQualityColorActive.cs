/*
 * Derives single "unitary" values across collections of job areas, panels, objects and print
 * quality settings. Scalar properties are handed to
 * LantavoUnitaryPropertiesHelpers.UnitaryAggregator. Filter chains go through GeneralAggregator
 * with a fold that compares chains by value. The overloads taking ILantavoJobCreationListItem map
 * an item, file, page, area, panel or object to its job areas or job objects before aggregating.
 * Preset lookup combines a unitary setting, a print mode subset and a user sid and asks the preset
 * provider. Effective color mode resolves Auto from the page's detail, file type and job type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    public static partial class LantavoJobItemHelperStatic
    {
        #region UnitaryProperties
        /// <summary>
        /// Passes each setting's ColorManagementColorSpace to UnitaryAggregator with no extra
        /// argument. The ColorMode, EffectiveColorMode and rendering intent methods do the same.
        /// Invert, Brightness and the two gamma methods instead supply
        /// LantavoUnitaryPrintQualitySetting's NonUnitary constants as a third argument.
        /// </summary>
        public static LantavoColorManagementColorSpace CalculateUnitaryPrintQualitySettingColorManagementColorSpaceForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.ColorManagementColorSpace);
        }
        public static LantavoColorMode CalculateUnitaryPrintQualitySettingColorModeForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.ColorMode);
        }

        public static LantavoColorMode CalculateUnitaryPrintQualitySettingEffectiveColorModeForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.EffectiveColorMode);
        }

        public static bool? CalculateUnitaryPrintQualitySettingInvertForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.Invert, LantavoUnitaryPrintQualitySetting.NonUnitaryInvert);
        }

        public static double? CalculateUnitaryPrintQualitySettingBrightnessForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.Brightness, LantavoUnitaryPrintQualitySetting.NonUnitaryBrightness);
        }

        public static double? CalculateUnitaryPrintQualitySettingGammaBlueYellowForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.GammaBlueYellow, LantavoUnitaryPrintQualitySetting.NonUnitaryGammaBlueYellow);
        }

        public static double? CalculateUnitaryPrintQualitySettingGammaGreenRedForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.GammaGreenRed, LantavoUnitaryPrintQualitySetting.NonUnitaryGammaGreenRed);
        }

        /// <summary>
        /// Filter chains are compared with ValueEquals (second argument true) inside a fold passed
        /// to GeneralAggregator. The seed is the first setting's RGB chain, or null when there are
        /// no settings. The fold keeps the seed only while each child's chain is non-null and
        /// value-equal to it.
        /// </summary>
        public static LantavoPrintFilterChainRgb CalculateUnitaryPrintQualitySettingFilterChainRgbForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(
                unitaryPrintQualitySettings,
                children => children.Aggregate(unitaryPrintQualitySettings.Any() ? unitaryPrintQualitySettings.First().FilterChainRgb : null, (agg, c) =>
                {
                       // Once agg becomes null it stays null, so one differing or missing chain
                       // makes the whole result null. Example: chains A, A, B fold to A, then A,
                       // then null. Chains A, null, A fold to null. On success the seed reference
                       // itself, the first setting's chain, is returned.
                       if (agg != null && c.FilterChainRgb != null)
                       {
                           if (!agg.ValueEquals(c.FilterChainRgb, true))
                               return null;

                           return agg;
                               
                       }
                       return null;
                }));
        }

        /// <summary>
        /// Same fold as the RGB method, applied to FilterChainLab: the first setting's Lab chain
        /// survives only while every child's Lab chain is non-null and ValueEquals it; otherwise
        /// the result is null.
        /// </summary>
        public static LantavoPrintFilterChainLab CalculateUnitaryPrintQualitySettingFilterChainLabForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(
                unitaryPrintQualitySettings,
                children => children.Aggregate(unitaryPrintQualitySettings.Any() ? unitaryPrintQualitySettings.First().FilterChainLab : null, (agg, c) =>
                {
                    if (agg != null && c.FilterChainLab != null)
                    {
                        if (!agg.ValueEquals(c.FilterChainLab, true))
                            return null;

                        return agg;

                    }
                    return null;
                }));
        }

        /// <summary>
        /// Same fold applied to FilterChainCmyk; a null or differing CMYK chain on any child yields
        /// null.
        /// </summary>
        public static LantavoPrintFilterChainCmyk CalculateUnitaryPrintQualitySettingFilterChainCmykForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(
                unitaryPrintQualitySettings,
                children => children.Aggregate(unitaryPrintQualitySettings.Any() ? unitaryPrintQualitySettings.First().FilterChainCmyk : null, (agg, c) =>
                {
                    if (agg != null && c.FilterChainCmyk != null)
                    {
                        if (!agg.ValueEquals(c.FilterChainCmyk, true))
                            return null;

                        return agg;

                    }
                    return null;
                }));
        }

        /// <summary>
        /// Same fold applied to FilterChainGray; a null or differing gray chain on any child yields
        /// null.
        /// </summary>
        public static LantavoPrintFilterChainGray CalculateUnitaryPrintQualitySettingFilterChainGrayForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(
                unitaryPrintQualitySettings,
                children => children.Aggregate(unitaryPrintQualitySettings.Any() ? unitaryPrintQualitySettings.First().FilterChainGray : null, (agg, c) =>
                {
                    if (agg != null && c.FilterChainGray != null)
                    {
                        if (!agg.ValueEquals(c.FilterChainGray, true))
                            return null;

                        return agg;

                    }
                    return null;
                }));
        }

        /// <summary>
        /// Same fold applied to FilterChainBlack; a null or differing black chain on any child
        /// yields null.
        /// </summary>
        public static LantavoPrintFilterChainBlack CalculateUnitaryPrintQualitySettingFilterChainBlackForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(
                unitaryPrintQualitySettings,
                children => children.Aggregate(unitaryPrintQualitySettings.Any() ? unitaryPrintQualitySettings.First().FilterChainBlack : null, (agg, c) =>
                {
                    if (agg != null && c.FilterChainBlack != null)
                    {
                        if (!agg.ValueEquals(c.FilterChainBlack, true))
                            return null;

                        return agg;

                    }
                    return null;
                }));
        }

        /// <summary>
        /// UnitaryIccSetting is dereferenced without a null check, so each setting passed in needs
        /// a non-null UnitaryIccSetting.
        /// </summary>
        public static LantavoRenderingIntent CalculateUnitaryPrintQualitySettingRenderingIntentForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.UnitaryIccSetting.RenderingIntent);
        }
        /// <summary>
        /// -1 is passed as the aggregator's extra argument, in the position where the brightness
        /// and gamma methods pass their NonUnitary constants; the CMYK profile method below uses
        /// the same -1.
        /// </summary>
        public static int CalculateUnitaryPrintQualitySettingRgbProfileIdForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.UnitaryIccSetting.RgbInputProfileId, -1);
        }
        public static int CalculateUnitaryPrintQualitySettingCmykProfileIdForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPrintQualitySettings, c => c.UnitaryIccSetting.CmykInputProfileId, -1);
        }

        #endregion

        #region unitary PrintQualityPreset
        /// <summary>
        /// Return the unitary print quality preset user sid.
        /// </summary>
        /// <param name="jobPanels"></param>
        /// <returns>the unitary print quality preset user sid</returns>
        public static string CalculateUnitaryPrintQualityPresetUserSid(IEnumerable<LantavoJobPanel> jobPanels)
        {
            // Panels are first reduced to their distinct job areas, so several panels on one area
            // contribute that area's user sid only once.
            return CalculateUnitaryPrintQualityPresetUserSid(jobPanels.Select(x => x.JobArea).Distinct().ToList());
        }

        /// <summary>
        /// Return the unitary print quality preset user sid.
        /// </summary>
        /// <param name="jobAreas"></param>
        /// <returns>the unitary print quality preset user sid</returns>
        public static string CalculateUnitaryPrintQualityPresetUserSid(IEnumerable<LantavoJobArea> jobAreas)
        {
            // The null-conditional maps a null area to a null sid instead of throwing.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => c?.PrintQualityPresetUserSid);
        }

        /// <summary>
        /// Writes the same sid to each area in the sequence; a null or empty sequence leaves
        /// everything unchanged.
        /// </summary>
        public static void PropagateUnitaryPrintQualityPresetUserSid(IEnumerable<LantavoJobArea> jobAreas, string userSid)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var c in jobAreas)
                {
                    c.PrintQualityPresetUserSid = userSid;
                }
            }
        }

        /// <summary>
        /// returns the print quality preset which can be used for the job area unitary.
        /// </summary>
        /// <param name="jobArea"></param>
        /// <returns>the print quality preset</returns>
        public static LantavoPrintQualityPreset CalculateUnitaryPrintQualityPreset(LantavoJobArea jobArea)
        {
            LantavoPrintQualityPreset returnValue = null;
            // Requires the area's own PrintQualityPresetProvider; without it the result is null.
            // Unlike the provider-based collection path, no MediaInfoSubsetProvider is checked
            // here.
            if (jobArea?.Providers?.PrintQualityPresetProvider != null)
            {
                var unitaryPrintQualitySetting = LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySetting(jobArea);
                var unitaryPrintModeSubset = LantavoJobItemHelperStatic.CalculateUnitaryPrintModeSubset(jobArea);
                // The lookup combines the sid stored on the area with the area's unitary setting
                // and print mode subset computed just above.
                returnValue = jobArea.Providers.PrintQualityPresetProvider.FindActiveListEntryByUserSidAndSetting(jobArea.PrintQualityPresetUserSid, unitaryPrintQualitySetting, unitaryPrintModeSubset);
            }

            return returnValue ?? (LantavoPrintQualityPreset)null;
        }

        /// <summary>
        /// returns the print quality preset which can be used for the JobItem unitary.
        /// </summary>
        /// <param name="creationListItem"></param>
        /// <returns>the print quality preset</returns>
        public static LantavoPrintQualityPreset CalculateUnitaryPrintQualityPreset(ILantavoJobCreationListItem creationListItem)
        {
            // Item, file and page fill jobAreas, while area, panel and object each resolve to a
            // single area in returnValue. Any other item type leaves both null, so the method
            // returns null.
            IEnumerable<LantavoJobArea> jobAreas = null;
            LantavoJobArea returnValue = null;
            LantavoPrintQualityPreset resultValue = null;

            switch (creationListItem)
            {
                case LantavoJobItem jobItem:
                    jobAreas = jobItem.AllJobAreas();
                    break;
                case LantavoJobFile jobFile:
                    jobAreas = jobFile.AllJobAreas();
                    break;
                case LantavoJobPage jobPage:
                    jobAreas = jobPage.JobAreas.ToList();
                    break;
                case LantavoJobArea jobArea:
                    returnValue = jobArea;
                    break;
                case LantavoJobPanel jobPanel:
                    returnValue = jobPanel.JobArea;
                    break;
                case LantavoJobObject jobObject:
                    returnValue = jobObject.JobPanel.JobArea;
                    break;
            }

            if (returnValue != null)
            {
                // A single area is looked up through the one-area overload, using that area's own
                // providers.
                resultValue = CalculateUnitaryPrintQualityPreset(returnValue);
            }
            else if (jobAreas != null && jobAreas.Any())
            {
                // Providers come from the first area that has any, and that one set serves all
                // areas. If it lacks either the media info subset provider or the preset provider,
                // the result stays null.
                var providers = jobAreas.FirstOrDefault(x => x.Providers != null)?.Providers;
                if (providers?.MediaInfoSubsetProvider != null && providers?.PrintQualityPresetProvider != null)
                {
                    resultValue = CalculateUnitaryPrintQualityPreset(jobAreas, providers.MediaInfoSubsetProvider, providers.PrintQualityPresetProvider);
                }
            }

            return resultValue ?? (LantavoPrintQualityPreset)null;
        }

        /// <summary>
        /// returns the print quality preset which can be used for the JobItem unitary.
        /// </summary>
        /// <param name="jobAreas"></param>
        /// <param name="mediaInfoSubsetProvider"></param>
        /// <param name="printQualityPresetProvider"></param>
        /// <returns>the print quality preset</returns>
        public static LantavoPrintQualityPreset CalculateUnitaryPrintQualityPreset(IEnumerable<LantavoJobArea> jobAreas, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider, ILantavoPrintQualityPresetProvider printQualityPresetProvider)
        {
            // Gathers three unitary values across all areas: the setting, the print mode subset
            // and the user sid. It then delegates to the provider-level overload.
            return CalculateUnitaryPrintQualityPreset(printQualityPresetProvider
                ,CalculateUnitaryPrintQualitySetting(jobAreas)
                ,CalculateUnitaryPrintModeSubset(jobAreas, mediaInfoSubsetProvider)
                ,CalculateUnitaryPrintQualityPresetUserSid(jobAreas));
        }

        /// <summary>
        /// returns the print quality preset which can be used for the JobItem unitary.
        /// </summary>
        /// <param name="jobPanels"></param>
        /// <param name="mediaInfoSubsetProvider"></param>
        /// <param name="printQualityPresetProvider"></param>
        /// <returns>the print quality preset</returns>
        public static LantavoPrintQualityPreset CalculateUnitaryPrintQualityPreset(IEnumerable<LantavoJobPanel> jobPanels, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider, ILantavoPrintQualityPresetProvider printQualityPresetProvider)
        {
            // Panel counterpart of the area version. The user sid is taken over the panels'
            // distinct job areas.
            return CalculateUnitaryPrintQualityPreset(printQualityPresetProvider
                , CalculateUnitaryPrintQualitySetting(jobPanels)
                , CalculateUnitaryPrintModeSubset(jobPanels, mediaInfoSubsetProvider)
                , CalculateUnitaryPrintQualityPresetUserSid(jobPanels));
        }

        /// <summary>
        /// returns the print quality preset which can be used for the JobItem unitary.
        /// </summary>
        /// <param name="jobPanel"></param>
        /// <param name="mediaInfoSubsetProvider"></param>
        /// <param name="printQualityPresetProvider"></param>
        /// <returns>the print quality preset</returns>
        public static LantavoPrintQualityPreset CalculateUnitaryPrintQualityPreset(LantavoJobPanel jobPanel, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider, ILantavoPrintQualityPresetProvider printQualityPresetProvider)
        {
            // Wraps the single panel in a one-element list so it takes the panel-collection path.
            return CalculateUnitaryPrintQualityPreset(new List<LantavoJobPanel>() {jobPanel}, mediaInfoSubsetProvider, printQualityPresetProvider);
        }

        /// <summary>
        /// returns the print quality preset which can be used for the JobItem unitary.
        /// </summary>
        /// <param name="printQualityPresetProvider"></param>
        /// <param name="unitaryPrintQualitySetting"></param>
        /// <param name="unitaryPrintModeSubset"></param>
        /// <param name="userSid"></param>
        /// <returns>the print quality preset</returns>
        public static LantavoPrintQualityPreset CalculateUnitaryPrintQualityPreset(ILantavoPrintQualityPresetProvider printQualityPresetProvider, LantavoUnitaryPrintQualitySetting unitaryPrintQualitySetting, LantavoPrintModeSubset unitaryPrintModeSubset, string userSid)
        {
            LantavoPrintQualityPreset returnValue = null;
            // A null provider short-circuits to null. Otherwise the provider picks the active
            // entry that matches the sid, setting and mode subset.
            if (printQualityPresetProvider != null)
            {
                returnValue = printQualityPresetProvider.FindActiveListEntryByUserSidAndSetting(userSid, unitaryPrintQualitySetting, unitaryPrintModeSubset);
            }

            return returnValue ?? (LantavoPrintQualityPreset)null;
        }

        #endregion
        #region UnitaryEffectiveColorMode
        public static LantavoColorMode CalculateEffectiveColorMode(LantavoJobPanel jobPanel)
        {
             // A null panel becomes a null area and therefore Undefined.
             return CalculateEffectiveColorMode(jobPanel?.JobArea);
        }

        public static LantavoColorMode CalculateEffectiveColorMode(LantavoJobArea jobArea)
        {
             if (jobArea == null)
             {
                 return LantavoColorMode.Undefined;// Engine has to handle undefined as NotSet
             }

             // An explicit mode on the area wins, and only Auto is resolved further from the page.
             // An area without a page returns Auto as is.
             var jobAreaColorMode = jobArea.PrintQualitySetting.ColorMode;
            if (jobAreaColorMode == LantavoColorMode.Auto && jobArea.JobPage != null)
            {
                jobAreaColorMode = CalculateEffectiveColorMode(jobArea.JobPage);
            }

            return jobAreaColorMode;
        }

        public static LantavoColorMode CalculateUnitaryEffectiveColorMode(IEnumerable<LantavoJobArea> jobAreas)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => CalculateEffectiveColorMode(c));
        }

        private static LantavoColorMode CalculateEffectiveColorMode(LantavoJobPage jobPage)
        {
            // Page detail and job type are both read null-safely, so a missing page, item or
            // detail reaches the next overload as null.
            return CalculateEffectiveColorMode(jobPage?.PageDetail, jobPage?.JobItem?.JobType);
        }

        private static LantavoColorMode CalculateEffectiveColorMode(LantavoPageDetail pageDetail, LantavoJobTypes? jobType)
        {
            // Without file detail or a job type there is nothing to derive from, so Auto comes
            // back unresolved. The mode used below is the page detail's ColorMode, not the area's.
            if (pageDetail?.FileDetail != null && jobType != null)
            {
                // Color is allowed when the job type has at least one of the Fux, Banner or Dtg
                // flags set.
                bool isColorAllowed = (jobType.Value.HasAny(LantavoJobTypes.Fux | LantavoJobTypes.Banner | LantavoJobTypes.Dtg));
                return CalculateEffectiveColorMode(pageDetail.ColorMode, pageDetail.FileDetail.FileType, isColorAllowed);
            }

            return LantavoColorMode.Auto;
        }

        public static LantavoColorMode CalculateEffectiveColorMode(LantavoColorMode colorMode, LantavoFileType fileType, bool isColorAllowed)
        {
            // A color request survives only when color is allowed; a disallowed color request
            // falls through to the file-type rules. Example: a Jpg asking for ColorMode_color on a
            // job type without those flags yields ColorMode_bw, while a Pdf yields ColorMode_gray.
            if (isColorAllowed && colorMode == LantavoColorMode.ColorMode_color)
            {
                return LantavoColorMode.ColorMode_color;
            }

            // Most file types map to a fixed result regardless of the request. Ps, Pdf and Tif
            // give gray even for a bw request, and Zpl and Proofset give bw even for gray.
            switch (fileType)
            {
                case LantavoFileType.Ps:
                case LantavoFileType.Pdf:
                case LantavoFileType.Tif:
                    return LantavoColorMode.ColorMode_gray;
                // Jpg keeps a gray request. Any other request, including Auto or a disallowed
                // color, becomes bw.
                case LantavoFileType.Jpg:
                    return colorMode == LantavoColorMode.ColorMode_gray ? LantavoColorMode.ColorMode_gray : LantavoColorMode.ColorMode_bw;
                case LantavoFileType.Zpl:
                case LantavoFileType.Proofset:
                    return LantavoColorMode.ColorMode_bw;
            }
            // Unlisted file types log a warning and pass the requested mode through unchanged, so
            // the result may still be Auto or color.
            LantavoTracer.TraceWarning("Unsupported file type {0}", fileType);
            return colorMode;
        }
        #endregion

        #region UnitaryColorMode
        public static LantavoColorMode CalculateUnitaryColorMode(IEnumerable<LantavoJobArea> jobAreas)
        {
            // A null area counts as Undefined, and Undefined is also supplied for both of the
            // aggregator's extra arguments.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => c?.PrintQualitySetting.ColorMode ?? LantavoColorMode.Undefined, LantavoColorMode.Undefined, LantavoColorMode.Undefined);
        }
        #endregion

        #region UnitaryPrintSize
        public static LantavoMillimeterSize CalculateUnitaryPrintSize(ILantavoJobCreationListItem creationListItem)
        {
            IEnumerable<LantavoJobArea> jobAreas = null;

            // Maps each item level to its job areas. The panel and object lookups are
            // null-conditional, but the resulting area, even if null, is still put into a
            // one-element list. Unmatched item types leave jobAreas null, which yields the
            // non-unitary size.
            switch (creationListItem)
            {
                case LantavoJobItem jobItem:
                    jobAreas = jobItem.AllJobAreas();
                    break;
                case LantavoJobFile jobFile:
                    jobAreas = jobFile.AllJobAreas();
                    break;
                case LantavoJobPage jobPage:
                    jobAreas = jobPage.JobAreas;
                    break;
                case LantavoJobArea jobArea:
                    jobAreas = new List<LantavoJobArea>() { jobArea };
                    break;
                case LantavoJobPanel jobPanel:
                    jobAreas = new List<LantavoJobArea>() { jobPanel?.JobArea };
                    break;
                case LantavoJobObject jobObject:
                    jobAreas = new List<LantavoJobArea>() { jobObject?.JobPanel?.JobArea };
                    break;
            }

            return CalculateUnitaryPrintSize(jobAreas);
        }


        /// <summary>
        /// Declared as an extension method on area sequences. It starts from a non-unitary size and
        /// updates it only when there is at least one area, so null or empty input returns the
        /// non-unitary size.
        /// </summary>
        public static LantavoMillimeterSize CalculateUnitaryPrintSize(this IEnumerable<LantavoJobArea> jobAreas)
        {
            var returnValue = LantavoMillimeterSize.CreateNonUnitary();
            if (jobAreas != null && jobAreas.Any())
            {
                // Width and height are aggregated in separate passes over the same areas.
                returnValue.Update(CalculateUnitaryPrintSizeWidth(jobAreas), CalculateUnitaryPrintSizeHeight(jobAreas));
            }

            return returnValue;
        }


        /// <summary>
        /// Single-area form: a null area keeps the non-unitary size. A missing placement or output
        /// size gives UnitaryRoundAbsolutes(0.0) for that dimension.
        /// </summary>
        public static LantavoMillimeterSize CalculateUnitaryPrintSize(LantavoJobArea jobArea)
        {
            var returnValue = LantavoMillimeterSize.CreateNonUnitary();
            if (jobArea != null)
            {
                returnValue.Update(CalculateUnitaryPrintSizeWidth(jobArea), CalculateUnitaryPrintSizeHeight(jobArea));
            }

            return returnValue;
        }


        private static double CalculateUnitaryPrintSizeWidth(IEnumerable<LantavoJobArea> jobAreas)
        {
            // Each width is rounded through UnitaryRoundAbsolutes before aggregation, so the
            // aggregator sees the rounded values. -1d is passed as its extra argument.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => UnitaryRoundAbsolutes(c.EffectiveScalingPlacement.OutputImageSize.Width), -1d);
        }

        private static double CalculateUnitaryPrintSizeWidth(LantavoJobArea jobArea)
        {
            return UnitaryRoundAbsolutes(jobArea?.EffectiveScalingPlacement?.OutputImageSize?.Width ?? 0.0);
        }


        private static double CalculateUnitaryPrintSizeHeight(IEnumerable<LantavoJobArea> jobAreas)
        {
            // Height counterpart of the width aggregation, with the same rounding and the same -1d
            // argument.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => UnitaryRoundAbsolutes(c.EffectiveScalingPlacement.OutputImageSize.Height), -1d);
        }

        private static double CalculateUnitaryPrintSizeHeight(LantavoJobArea jobArea)
        {
            return UnitaryRoundAbsolutes(jobArea?.EffectiveScalingPlacement?.OutputImageSize?.Height ?? 0.0);
        }
        #endregion
        #region UnitaryActive
        public static LantavoProcessState CalculateUnitaryActive(LantavoJobObject jobObject)
        {
            // A null object has no status to read, so it yields NotSet rather than Enabled.
            if (jobObject == null)
            {
                return LantavoProcessState.NotSet;
            }

             return CalculateUnitaryActive(jobObject.Status);
        }

        public static LantavoProcessState CalculateUnitaryActive(ILantavoJobCreationListItem creationListItem)
        {
            IEnumerable<LantavoJobObject> jobObjects = null;
            LantavoProcessState resultValue = LantavoProcessState.NotSet;

            // Every container level down to the panel collects its job objects, while a single
            // object is evaluated from its own status. Unmatched item types leave the result at
            // NotSet.
            switch (creationListItem)
            {
                case LantavoJobItem jobItem:
                    jobObjects = jobItem.AllJobObjects();
                    break;
                case LantavoJobFile jobFile:
                    jobObjects = jobFile.AllJobObjects();
                    break;
                case LantavoJobPage jobPage:
                    jobObjects = jobPage.AllJobObjects();
                    break;
                case LantavoJobArea jobArea:
                    jobObjects = jobArea.AllJobObjects();
                    break;
                case LantavoJobPanel jobPanel:
                    jobObjects = jobPanel.JobObjects.ToList();
                    break;
                case LantavoJobObject jobObject:
                    resultValue = CalculateUnitaryActive(jobObject.Status);
                    break;

            }

            // A non-null but empty collection is still handed to the aggregator, so the aggregator
            // decides the result for that case.
            if (jobObjects != null)
            {
                resultValue = CalculateUnitaryActive(jobObjects);
            }
            return resultValue;
        }

        public static LantavoProcessState CalculateUnitaryActive(IEnumerable<LantavoJobObject> jobObjects)
        {
            // Each object's status is mapped to Enabled or Disabled first, with NotSet passed as
            // the aggregator's extra argument.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobObjects, c => CalculateUnitaryActive(c.Status), LantavoProcessState.NotSet);
        }

        public static LantavoProcessState CalculateUnitaryActive(LantavoProcessingStatuses status)
        {
            // An Aborted flag or the CollisionNotActive bit that PropagateUnitaryActive writes
            // disables the object. All other statuses, including none at all, count as Enabled.
            return status.HasAny(LantavoProcessingStatuses.Aborted | LantavoProcessingStatuses.CollisionNotActive) ? LantavoProcessState.Disabled : LantavoProcessState.Enabled;
        }

        #endregion
    }
}
