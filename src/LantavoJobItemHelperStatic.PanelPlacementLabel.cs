/*
 * Copies settings chosen for a group of job areas into each area, and builds combined "unitary"
 * settings from several areas. Most Propagate methods do nothing when the collection is null or
 * empty. The placement setters go through UpdateModelJobAreas, which recomputes each area's
 * effective scaling placement right after changing it. Media and print quality changes end with
 * RefreshPrintModeIdentifier, which looks up each area's print mode again by tag id. The Calculate
 * methods reduce one property at a time with LantavoUnitaryPropertiesHelpers.UnitaryAggregator and
 * then load the results into a new unitary object through its Update method.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    using De.Lantavo.Common;

    /// <summary>
    ///     Helper class for propagating values to job areas
    /// </summary>
    public static partial class LantavoJobItemHelperStatic
    {
        /// <summary>
        /// Propagates the last used stamp
        /// </summary>
        /// <param name="jobAreas">The job areas.</param>
        /// <param name="stampId">The Id of the stamp</param>
        public static void PropagateStamp(IEnumerable<LantavoJobArea> jobAreas, int stampId)
        {
            // The setter lambda writes the stamp id into each area's StampId; PropagateValue
            // receives it with -1 as its fourth argument.
            PropagateValue<LantavoJobArea, int>(jobAreas, (c, v) => c.StampId = v, stampId, -1);
        }

        /// <summary>
        /// Propagates the media info subset
        /// </summary>
        /// <param name="jobAreas">The job areas</param>
        /// <param name="mediaIdentifier">The media info subset identifier</param>
        public static void PropagateMediaInfoSubset(IEnumerable<LantavoJobArea> jobAreas, LantavoMediaIdentifier mediaIdentifier)
		{
			// The media identifier is merged into each area's existing MediaIdentifier with
			// UpdateComplexFrom, so the area keeps its own identifier object.
			var desiredIdentifier = mediaIdentifier;
			// A fresh non-unitary identifier is created on each call and passed to PropagateValue
			// as its fourth argument.
			var emptyMediaIdentifier = LantavoMediaIdentifier.CreateNonUnitary();
			PropagateValue<LantavoJobArea, LantavoMediaIdentifier>(jobAreas, (c, v) => c.MediaIdentifier.UpdateComplexFrom(v), desiredIdentifier, emptyMediaIdentifier);
			// This runs after the media update with no preset, so each area keeps its current
			// print mode tag id and the lookup is done again against its media info subsets.
			RefreshPrintModeIdentifier(jobAreas);
		}

        /// <summary>
        /// Propagates the unitary print setting
        /// </summary>
        /// <param name="jobArea">The job area.</param>
        /// <param name="newPrintSetting">The PrintSetting</param>
        public static void PropagateUnitaryPrintSetting(LantavoJobArea jobArea, LantavoUnitaryPrintSetting newPrintSetting)
        {
            // Nothing happens unless the area, its PrintSetting and the new setting are all
            // non-null.
            if ((jobArea != null) && (jobArea.PrintSetting != null) && newPrintSetting != null)
            {
                jobArea.PrintSetting.NestingMode = newPrintSetting.NestingMode;
                jobArea.PrintSetting.NestingDistance = newPrintSetting.NestingDistance;
                jobArea.PrintSetting.MaximumCount = newPrintSetting.MaximumCount;
                if (newPrintSetting != null)
                {
                    // SavePaperCut is nullable on the source and is copied only when it has a
                    // value. With null, the area keeps its current SavePaperCut, while the other
                    // four fields are always overwritten.
                    if (newPrintSetting.SavePaperCut.HasValue)
                    {
                        jobArea.PrintSetting.SavePaperCut = newPrintSetting.SavePaperCut.Value;
                    }
                }
                jobArea.PrintSetting.MaximumHeight = newPrintSetting.MaximumHeight;
            }
        }

        /// <summary>
        /// Propagates the unitary print setting
        /// </summary>
        /// <param name="jobAreas">The job areas.</param>
        /// <param name="newPrintSetting">The PrintSetting</param>
        public static void PropagateUnitaryPrintSetting(IEnumerable<LantavoJobArea> jobAreas, LantavoUnitaryPrintSetting newPrintSetting)
        {
            // Null elements inside the collection are skipped by the single-area overload's own
            // guard.
            if ((jobAreas != null) && jobAreas.Any() && newPrintSetting != null)
            {
                foreach (var jobArea in jobAreas)
                {
                    PropagateUnitaryPrintSetting(jobArea, newPrintSetting);
                }
            }
        }

        /// <summary>
        /// Calculates the unitary panel setting
        /// </summary>
        /// <param name="jobArea">The job area</param>
        public static LantavoUnitaryPanelSetting CalculateUnitaryPanelSetting(LantavoJobArea jobArea)
        {
            // Returns null when the area or its PanelSetting is missing. Otherwise it returns a
            // new unitary object filled from the area's PanelSetting.
            if ((jobArea != null) && (jobArea.PanelSetting != null))
            {
                LantavoUnitaryPanelSetting unitaryPanelSetting = new LantavoUnitaryPanelSetting();

                unitaryPanelSetting.Update(jobArea.PanelSetting);

                return unitaryPanelSetting;
            }
            return null;
        }

        /// <summary>
        /// Calculates the unitary panel setting
        /// </summary>
        /// <param name="jobAreas">The job areas</param>
        public static LantavoUnitaryPanelSetting CalculateUnitaryPanelSetting(IEnumerable<LantavoJobArea> jobAreas)
        {
            // jobAreas must not be null, because Enumerable.Select throws on a null source. ToList
            // makes the per-area calculation run once, and all four aggregators below read that
            // same list. Areas without a PanelSetting add null entries to it.
            var unitaryPanelSettings = jobAreas.Select(ja => CalculateUnitaryPanelSetting(ja)).ToList();

            // The result is always a new object, even when the list is empty. Its values come only
            // from the four aggregated values below.
            LantavoUnitaryPanelSetting result = new LantavoUnitaryPanelSetting();


            result.Update(
                CalculateUnitaryPanelSettingHorizontalPanelModeForUpdate(unitaryPanelSettings),
                CalculateUnitaryPanelSettingPanelWidthForUpdate(unitaryPanelSettings),
                CalculateUnitaryPanelSettingHorizontalCountForUpdate(unitaryPanelSettings),
                CalculateUnitaryPanelSettingHorizontalOverlapForUpdate(unitaryPanelSettings));

            return result;
        }

        /// <summary>
        /// Reduces the per-area settings to one HorizontalPanelMode through UnitaryAggregator,
        /// passing the class's NonUnitaryHorizontalPanelMode constant as the non-unitary value.
        /// </summary>
        public static LantavoPanelMode CalculateUnitaryPanelSettingHorizontalPanelModeForUpdate(IEnumerable<LantavoUnitaryPanelSetting> unitaryPanelSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                unitaryPanelSettings,
                c => c.HorizontalPanelMode,
                LantavoUnitaryPanelSetting.NonUnitaryHorizontalPanelMode);
        }

        /// <summary>
        /// Same reduction for PanelWidth, with NonUnitaryPanelWidth as the non-unitary value.
        /// </summary>
        public static double CalculateUnitaryPanelSettingPanelWidthForUpdate(IEnumerable<LantavoUnitaryPanelSetting> unitaryPanelSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                unitaryPanelSettings,
                c => c.PanelWidth,
                LantavoUnitaryPanelSetting.NonUnitaryPanelWidth);
        }

        /// <summary>
        /// Same reduction for HorizontalCount, with NonUnitaryHorizontalCount as the non-unitary
        /// value.
        /// </summary>
        public static int CalculateUnitaryPanelSettingHorizontalCountForUpdate(IEnumerable<LantavoUnitaryPanelSetting> unitaryPanelSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                unitaryPanelSettings,
                c => c.HorizontalCount,
                LantavoUnitaryPanelSetting.NonUnitaryHorizontalCount);
        }

        /// <summary>
        /// Same reduction for the nullable HorizontalOverlap, with NonUnitaryHorizontalOverlap as
        /// the non-unitary value.
        /// </summary>
        public static double? CalculateUnitaryPanelSettingHorizontalOverlapForUpdate(IEnumerable<LantavoUnitaryPanelSetting> unitaryPanelSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                unitaryPanelSettings,
                c => c.HorizontalOverlap,
                LantavoUnitaryPanelSetting.NonUnitaryHorizontalOverlap);
        }

        /// <summary>
        /// enforce is passed unchanged to each area's CalculateEffectiveScalingPlacement2. A null
        /// collection or an empty one is ignored.
        /// </summary>
        public static void CalculateEffectiveScalingPlacement(
            IEnumerable<LantavoJobArea> jobAreas,
            bool enforce)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var ja in jobAreas)
                {
                    ja.CalculateEffectiveScalingPlacement2(enforce);
                }
            }
        }

        /// <summary>
        /// Each page's JobAreas go through the area overload, so a page with null or empty JobAreas
        /// is skipped by that overload's guard.
        /// </summary>
        public static void CalculateEffectiveScalingPlacement(
            IEnumerable<LantavoJobPage> jobPages,
            bool enforce)
        {
            if (jobPages != null && jobPages.Any())
            {
                foreach (var jp in jobPages)
                {
                    CalculateEffectiveScalingPlacement(jp.JobAreas, enforce);
                }
            }
        }

        public static void PropagateAnchorRoll(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoAnchorRoll anchorRoll)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                // The anchor is written to PlacementSetting, and UpdateModelJobAreas then
                // recomputes each area's effective scaling placement with enforce set.
                UpdateModelJobAreas(
                    jobAreas,
                    ja => ja.PlacementSetting.AnchorRoll = anchorRoll);
            }
        }

        public static void PropagateAnchorPage(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoAnchorPage anchorPage)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                // Same flow as the anchor roll: set AnchorPage, then recompute each area's
                // effective scaling placement.
                UpdateModelJobAreas(
                    jobAreas,
                    ja => ja.PlacementSetting.AnchorPage = anchorPage);
            }
        }

        public static void PropagatePlacementMode(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoPlacementMode placementMode)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                UpdateModelJobAreas(
                    jobAreas,
                    ja =>
                    {
                        // Any mode other than POSA_PROJECTMODE_ASIS resets horizontal paneling to
                        // ASIS_HORIZPANEL_NONE, so an earlier panel mode is lost. The reset
                        // happens before the new mode is stored and before the recomputation in
                        // UpdateModelJobAreas.
                        if (placementMode != LantavoPlacementMode.POSA_PROJECTMODE_ASIS)
                        {
                            ja.PanelSetting.HorizontalPanelMode = LantavoPanelMode.ASIS_HORIZPANEL_NONE;
                        }
                        ja.PlacementSetting.PlacementMode = placementMode;
                    });
            }
        }

        public static void PropagatePageSizeOrientation(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoOrientation pageSizeOrientation)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                // Sets PageSizeOrientation, followed by the same recomputation of scaling
                // placement.
                UpdateModelJobAreas(
                    jobAreas,
                    ja => ja.PlacementSetting.PageSizeOrientation = pageSizeOrientation);
            }
        }

        public static void PropagatePageSizeId(
            IEnumerable<LantavoJobArea> jobAreas,
            int pageSizeId)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                // Sets PageSizeId, followed by the same recomputation of scaling placement.
                UpdateModelJobAreas(
                    jobAreas,
                    ja => ja.PlacementSetting.PageSizeId = pageSizeId);
            }
        }

        public static void PropagatePageSizeWidth(
            IEnumerable<LantavoJobArea> jobAreas,
            double pageSizeWidth)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                // Width is written into the area's existing PageSize object, not a new one. Height
                // is left as it was.
                UpdateModelJobAreas(
                    jobAreas,
                    ja => ja.PlacementSetting.PageSize.Width = pageSizeWidth);
            }
        }

        public static void PropagatePageSizeHeight(
            IEnumerable<LantavoJobArea> jobAreas,
            double pageSizeHeight)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                // Height is written into the existing PageSize object. Width is left as it was.
                UpdateModelJobAreas(
                    jobAreas,
                    ja => ja.PlacementSetting.PageSize.Height = pageSizeHeight);
            }
        }

        public static void PropagateOffset(
            IEnumerable<LantavoJobArea> jobAreas,
            double? verticalOffset,
            double? horizontalOffset)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                UpdateModelJobAreas(jobAreas, ja =>
                {
                    // Each offset is applied only when a value is given and the null-conditional
                    // chain reaches the Offset component. For example, vertical 5 and horizontal
                    // null change only Vertical, to 5.
                    if (verticalOffset.HasValue && (ja?.PlacementSetting?.Offset?.Vertical) != null)
                    {
                        ja.PlacementSetting.Offset.Vertical = verticalOffset.Value;
                    }
                    if (horizontalOffset.HasValue && (ja?.PlacementSetting?.Offset?.Horizontal) != null)
                    {
                        ja.PlacementSetting.Offset.Horizontal = horizontalOffset.Value;
                    }
                });
            }
        }

        private static void UpdateModelJobAreas(IEnumerable<LantavoJobArea> jobAreas, Action<LantavoJobArea> updateAction)
        {
            // A null action does nothing. The guard is repeated here because callers already check
            // the collection but not the action.
            if (jobAreas != null && jobAreas.Any() && updateAction != null)
            {
                foreach (var jobArea in jobAreas)
                {
                    updateAction(jobArea);

                    // Recomputation runs once per area, straight after that area's update and with
                    // enforce true, so placement results follow the new value before the next area
                    // is handled.
                    jobArea.CalculateEffectiveScalingPlacement2(true);
                }
            }
        }

        #region Print Quality Preset

        /// <summary>
        /// Propagates the print quality preset properties to the given joba reas.
        /// </summary>
        /// <param name="jobAreas">The job areas.</param>
        /// <param name="printQualityPreset">The print quality preset.</param>
        public static void PropagateUnitaryPrintQualityPreset(IEnumerable<LantavoJobArea> jobAreas, LantavoPrintQualityPreset printQualityPreset)
        {
            // A null preset does nothing. Otherwise every area receives the same color space, ICC
            // fields and filter chains.
            if (jobAreas != null && jobAreas.Any() && printQualityPreset != null)
            {
                foreach (var jobArea in jobAreas)
                {
                    jobArea.PrintQualitySetting.ColorManagementColorSpace = printQualityPreset.ColorManagementColorSpace;

                    jobArea.PrintQualitySetting.IccSetting.CmykInputProfileId = printQualityPreset.IccSetting.CmykInputProfileId;
                    jobArea.PrintQualitySetting.IccSetting.RgbInputProfileId = printQualityPreset.IccSetting.RgbInputProfileId;
                    jobArea.PrintQualitySetting.IccSetting.CmykUseEmbeddedProfile = printQualityPreset.IccSetting.CmykUseEmbeddedProfile;
                    jobArea.PrintQualitySetting.IccSetting.RgbUseEmbeddedProfile = printQualityPreset.IccSetting.RgbUseEmbeddedProfile;
                    jobArea.PrintQualitySetting.IccSetting.RenderingIntent = printQualityPreset.IccSetting.RenderingIntent;
                    jobArea.PrintQualitySetting.IccSetting.UseX3Profile = printQualityPreset.IccSetting.UseX3Profile;
                    jobArea.PrintQualitySetting.IccSetting.UseFastColor = printQualityPreset.IccSetting.UseFastColor;
                    jobArea.PrintQualitySetting.IccSetting.DisableColorManagementForDeviceCmyk = printQualityPreset.IccSetting.DisableColorManagementForDeviceCmyk;
                    jobArea.PrintQualitySetting.IccSetting.EnableOverprint = printQualityPreset.IccSetting.EnableOverprint;
                    // Filter chains are filled through CopyContentFrom into the area's existing
                    // chain objects rather than replaced, one call for each of the five color
                    // models.
                    jobArea.PrintQualitySetting.FilterChainBlack.CopyContentFrom(printQualityPreset.FilterChainBlack);
                    jobArea.PrintQualitySetting.FilterChainGray.CopyContentFrom(printQualityPreset.FilterChainGray);
                    jobArea.PrintQualitySetting.FilterChainLab.CopyContentFrom(printQualityPreset.FilterChainLab);
                    jobArea.PrintQualitySetting.FilterChainRgb.CopyContentFrom(printQualityPreset.FilterChainRgb);
                    jobArea.PrintQualitySetting.FilterChainCmyk.CopyContentFrom(printQualityPreset.FilterChainCmyk);

                    // Records the preset's UserSid on the area, next to the copied values.
                    jobArea.PrintQualityPresetUserSid = printQualityPreset.UserSid;
                }

                // Called once after the loop with the preset, so every area's print mode lookup
                // uses the preset's PrintModeTagId instead of its own.
                RefreshPrintModeIdentifier(jobAreas, printQualityPreset);
            }
        }

        /// <summary>
        /// Refreshes the print mode identifier after media paper category or print quality preset are changed
        /// </summary>
        /// <param name="jobAreas">The job area</param>
        /// <param name="printQualityPreset">The print quality preset or null to get old print mode</param>
        private static void RefreshPrintModeIdentifier(IEnumerable<LantavoJobArea> jobAreas, LantavoPrintQualityPreset printQualityPreset = null)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var jobArea in jobAreas)
                {
                    // try to get the current print mode
                    var printModeTagId = printQualityPreset != null ? printQualityPreset.PrintModeTagId : jobArea.PrintModeIdentifier.TagId;
                    // Takes the first of the area's print mode subsets whose identifier has that
                    // tag id. For example, with tag 7 and subsets tagged 3 and 7, the area takes
                    // subset 7's identifier. With only 3, the area's identifier stays as it was.
                    var printMode =
                        (CalculateUnitaryPrintModeSubsets(jobArea, jobArea.Providers.MediaInfoSubsetProvider)
                            .FirstOrDefault(x => x.Identifier.TagId == printModeTagId));
                    
					// Only update match
					if (printMode != null)
                    {
                        // Merges into the existing PrintModeIdentifier rather than assigning a new
                        // one.
                        jobArea.PrintModeIdentifier.UpdateComplexFrom(printMode.Identifier);
                    }
                }
            }
        }

        #endregion

        #region Panel Setting

        /// <summary>
        /// Propagates the unitary panel setting
        /// </summary>
        /// <param name="jobAreas">The job areas</param>
        /// <param name="unitaryPanelSetting">The unitary panel setting</param>
        public static void PropagatePanelSetting(IEnumerable<LantavoJobArea> jobAreas, LantavoUnitaryPanelSetting unitaryPanelSetting)
        {
            // Each field of the unitary setting is applied only when it differs from its skip
            // value (NONE, -1 or null), so a partial setting changes only the fields it carries.
            // No scaling placement recomputation follows, unlike the placement setters.
            if ((jobAreas != null) && jobAreas.Any() && unitaryPanelSetting != null)
            {
                foreach (var jobArea in jobAreas)
                {
                    // HorizontalPanelMode
                    if (unitaryPanelSetting.HorizontalPanelMode != LantavoPanelMode.NONE)
                    {
                        PropagateUnitaryPanelSettingHorizontalPanelMode(jobArea, unitaryPanelSetting.HorizontalPanelMode);
                    }

                    // HorizontalPanelWidth
                    if (unitaryPanelSetting.PanelWidth != -1)
                    {
                        // For example, a PanelWidth of 500 with HorizontalCount -1 sets every
                        // area's width to 500 and leaves each count untouched.
                        PropagateUnitaryPanelSettingPanelWidth(jobArea, unitaryPanelSetting.PanelWidth);
                    }

                    // HorizontalCount
                    if (unitaryPanelSetting.HorizontalCount != -1)
                    {
                        PropagateUnitaryPanelSettingHorizontalCount(jobArea, unitaryPanelSetting.HorizontalCount);
                    }

                    // HorizontalOverlap
                    if (unitaryPanelSetting.HorizontalOverlap != null)
                    {
                        PropagateUnitaryPanelSettingHorizontalOverlap(jobArea, unitaryPanelSetting.HorizontalOverlap);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the mode when the area and its PanelSetting are present; otherwise it does
        /// nothing.
        /// </summary>
        public static void PropagateUnitaryPanelSettingHorizontalPanelMode(LantavoJobArea jobArea, LantavoPanelMode value)
        {
            if ((jobArea != null) && (jobArea.PanelSetting != null))
            {
                jobArea.PanelSetting.HorizontalPanelMode = value;
            }
        }

        /// <summary>
        /// Writes the width when the area and its PanelSetting are present; otherwise it does
        /// nothing.
        /// </summary>
        public static void PropagateUnitaryPanelSettingPanelWidth(LantavoJobArea jobArea, double value)
        {
            if ((jobArea != null) && (jobArea.PanelSetting != null))
            {
                jobArea.PanelSetting.PanelWidth = value;
            }
        }

        /// <summary>
        /// Writes the count when the area and its PanelSetting are present; otherwise it does
        /// nothing.
        /// </summary>
        public static void PropagateUnitaryPanelSettingHorizontalCount(LantavoJobArea jobArea, int value)
        {
            if ((jobArea != null) && (jobArea.PanelSetting != null))
            {
                jobArea.PanelSetting.HorizontalCount = value;
            }
        }

        public static void PropagateUnitaryPanelSettingHorizontalOverlap(LantavoJobArea jobArea, double? value)
        {
            // A null overlap is also ignored here, so the helper does nothing for it even when
            // called directly.
            if ((jobArea != null) && (jobArea.PanelSetting != null) && value.HasValue)
            {
                jobArea.PanelSetting.HorizontalOverlap = value.Value;
            }
        }

        #endregion

        #region Technical Label

        public static LantavoUnitaryTechnicalLabel CalculateUnitaryTechnicalLabel(IEnumerable<LantavoJobArea> jobAreas)
        {
            // Starts from a non-unitary label, and Update then loads the two aggregated fields
            // into it.
            var result = LantavoUnitaryTechnicalLabel.CreateNonUnitary();

            result.Update(
                CalculateUnitaryTechnicalLabelLabelFieldsForUpdate(jobAreas),
                CalculateUnitaryTechnicalLabelPositionForUpdate(jobAreas));

            return result;
        }

        public static LantavoTechnicalLabelFields? CalculateUnitaryTechnicalLabelLabelFieldsForUpdate(IEnumerable<LantavoJobArea> jobAreas)
        {
            // The cast makes the selector return the nullable type, matching the method's nullable
            // return and NonUnitaryLabelFields in UnitaryAggregator's single type argument.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                jobAreas,
                c => (LantavoTechnicalLabelFields?)c.TechnicalLabel.LabelFields,
                LantavoUnitaryTechnicalLabel.NonUnitaryLabelFields);
        }

        public static LantavoLabelPosition CalculateUnitaryTechnicalLabelPositionForUpdate(IEnumerable<LantavoJobArea> jobAreas)
        {
            // Reduces the areas' label positions, with NonUnitaryPosition as the non-unitary
            // value.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                jobAreas,
                c => c.TechnicalLabel.Position,
                LantavoUnitaryTechnicalLabel.NonUnitaryPosition);
        }

        public static void PropagateUnitaryTechnicalLabelPreset(IEnumerable<LantavoJobArea> jobAreas, LantavoTechnicalLabelPreset technicalLabelPreset)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                // A null preset or a preset without Setting leaves every area unchanged.
                if ((technicalLabelPreset?.Setting) != null)
                {
                    foreach (var jobArea in jobAreas)
                    {
                        jobArea.TechnicalLabel.LabelFields = technicalLabelPreset.Setting.LabelFields;
                        jobArea.TechnicalLabel.Position = technicalLabelPreset.Setting.Position;

                        // Records the preset's UserSid on each area, next to the copied fields and
                        // position. CalculateUnitaryTechnicalLabelPresetUserSid below reads these
                        // values back.
                        jobArea.TechnicalLabelPresetUserSid = technicalLabelPreset.UserSid;
                    }
                }
            }
        }

        public static string CalculateUnitaryTechnicalLabelPresetUserSid(IEnumerable<LantavoJobArea> jobAreas)
        {
            // The typed null is needed because a bare null has no type for generic inference. The
            // selector's null-conditional operator also accepts null areas.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                jobAreas,
                c => c?.TechnicalLabelPresetUserSid,
                (string)null);
        }

        #endregion

        #region ColorManagement

        public static void PropagateColorManagementColorSpace(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoColorManagementColorSpace colorSpace)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var jobArea in jobAreas)
                {
                    // Only the color space changes; ICC settings, filter chains and the print mode
                    // identifier are left as they are.
                    jobArea.PrintQualitySetting.ColorManagementColorSpace = colorSpace;
                }
            }
        }

        #endregion

        #region Print Mode

        public static void PropagateUnitaryPrintModeSubset(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoPrintModeSubset printModeSubset)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                // Requires both the subset and its Identifier. Each area's existing identifier is
                // updated in place with UpdateComplexFrom.
                if ((printModeSubset?.Identifier) != null)
                {
                    foreach (var jobArea in jobAreas)
                    {
                        jobArea.PrintModeIdentifier.UpdateComplexFrom(printModeSubset.Identifier);
                    }
                }
            }
        }
        #endregion

        #region Image Enhancement
        public static void PropagateUnitaryImageEnhancement(IEnumerable<LantavoJobArea> jobAreas, int? unitaryImageEnhancement)
        {
            // A null value means no change, so the nullable parameter can pass "leave as is" from
            // a mixed selection.
            if (jobAreas != null && jobAreas.Any() && unitaryImageEnhancement != null)
            {
                foreach (var jobArea in jobAreas)
                {
                    jobArea.ImageEnhancement = unitaryImageEnhancement.Value;
                }
            }
        }
        #endregion

        #region Area of Interest

        public static void PropagateRelativeAoi(IEnumerable<LantavoJobArea> jobAreas, double relativeOffsetX, double relativeOffsetY, double relativeWidth, double relativeHeight)
        {
			if (jobAreas != null && jobAreas.Any())
            {
                foreach (var jobArea in jobAreas)
                {
					// Each area gets its own new rectangle with the same four relative values, so
					// later changes to one area's rectangle do not affect the others.
					jobArea.Rectangle = new LantavoRelativeRectangle(relativeOffsetX, relativeOffsetY, relativeWidth, relativeHeight);
                }
            }
		}
		#endregion
	}
}
