using System;
using System.Collections.Generic;
using System.Linq;

namespace De.Lantavo.Common.Model
{
    public static partial class LantavoJobItemHelperStatic
    {
        #region Calculation for update
        #region LantavoUnitaryScalingSetting
        /// <summary>
        /// Calculates for all given job areas unitary settings for update. 
        /// </summary>
        /// <param name="jobAreas">The job areas for which the unitary scaling setting should be calculated.</param>
        /// <returns>The result unitary scaling setting.</returns>
        public static LantavoUnitaryScalingSetting CalculateUnitaryScalingSettingForUpdate(IEnumerable<LantavoJobArea> jobAreas)
        {
            // The result stays null unless there is at least one area. The return statement relies
            // on that to choose the non-unitary fallback.
            LantavoUnitaryScalingSetting result = null;

            if (jobAreas != null && jobAreas.Any())
            {
                // Each area is first reduced to its own unitary setting, so the per-property
                // aggregators below compare like with like. The list is materialized once because
                // sixteen aggregators each enumerate it; a lazy query would rerun the per-area
                // calculation for every property.
                var jobAreaUnitaryScalingSettings = jobAreas.Select(x => CalculateUnitaryScalingSettingForUpdate(x)).ToList();

                result = new LantavoUnitaryScalingSetting();
                // Each argument is aggregated on its own, so the result can hold a shared value
                // for some properties and the non-unitary marker for others. For example, three
                // areas with the same Anchor but factors 1.0, 1.0 and 2.0 keep that Anchor and get
                // NonUnitaryFactor.
                result.Update(
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingScaleByForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingFactorForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingWidthForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingHeightForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingLongEdgeForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingShortEdgeForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingPageSizeIdForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingPageSizeWidthForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingPageSizeHeightForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingPageSizeOrientationForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingDoCropForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingAllowRotateForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingAnchorForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingMaximumScaleModeForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingDoFitToPlacementPageForUpdate(jobAreaUnitaryScalingSettings),
                    LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingDoReducingOnlyForUpdate(jobAreaUnitaryScalingSettings)
                );
            }

            // A null or empty input never yields null. The caller gets a setting in which every
            // property carries its non-unitary marker.
            return result ?? LantavoUnitaryScalingSetting.CreateNonUnitary();
        }
        /// <summary>
        /// Calculates for all given unitary setting the scale by value for the update aggregated by the unitary values or the non unitary scale by if the unitary values are not the same.<br/>
        /// Aggregates the following property: ScaleBy
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary scale by value for the update is calculated.</param>
        /// <returns>The result unitary scale by.</returns>
        public static LantavoScaleBy CalculateUnitaryScalingSettingScaleByForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            // UnitaryAggregator returns the shared value when all inputs agree and the given
            // NonUnitary constant otherwise. The same pattern is used by every aggregator below;
            // only the selected property and the marker differ.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, LantavoScaleBy>(
                unitaryScalingSettings,
                c => c.ScaleBy,
                LantavoUnitaryScalingSetting.NonUnitaryScaleBy);
        }
        /// <summary>
        /// Calculates for all given unitary setting the factor value for the update aggregated by the unitary values or the non unitary factor if the unitary values are not the same.<br/>
        /// Aggregates the following property: Factor
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary factor value for the update is calculated.</param>
        /// <returns>The result unitary factor.</returns>
        public static double CalculateUnitaryScalingSettingFactorForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, double>(
                unitaryScalingSettings,
                c => c.Factor,
                LantavoUnitaryScalingSetting.NonUnitaryFactor);
        }
        /// <summary>
        /// Calculates for all given unitary setting the width value for the update aggregated by the unitary values or the non unitary width if the unitary values are not the same.<br/>
        /// Aggregates the following property: Width
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary width value for the update is calculated.</param>
        /// <returns>The result unitary width.</returns>
        public static double CalculateUnitaryScalingSettingWidthForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, double>(
                unitaryScalingSettings,
                c => c.Width,
                LantavoUnitaryScalingSetting.NonUnitaryWidth);
        }
        /// <summary>
        /// Calculates for all given unitary setting the height value for the update aggregated by the unitary values or the non unitary height if the unitary values are not the same.<br/>
        /// Aggregates the following property: Height
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary height value for the update is calculated.</param>
        /// <returns>The result unitary height.</returns>
        public static double CalculateUnitaryScalingSettingHeightForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, double>(
                unitaryScalingSettings,
                c => c.Height,
                LantavoUnitaryScalingSetting.NonUnitaryHeight);
        }
        /// <summary>
        /// Calculates for all given unitary setting the long edge value for the update aggregated by the unitary values or the non unitary long edge if the unitary values are not the same.<br/>
        /// Aggregates the following property: LongEdge
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary long edge value for the update is calculated.</param>
        /// <returns>The result unitary long edge.</returns>
        public static double CalculateUnitaryScalingSettingLongEdgeForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, double>(
                unitaryScalingSettings,
                c => c.LongEdge,
                LantavoUnitaryScalingSetting.NonUnitaryLongEdge);
        }
        /// <summary>
        /// Calculates for all given unitary setting the short edge value for the update aggregated by the unitary values or the non unitary short edge if the unitary values are not the same.<br/>
        /// Aggregates the following property: ShortEdge
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary short edge value for the update is calculated.</param>
        /// <returns>The result unitary short edge.</returns>
        public static double CalculateUnitaryScalingSettingShortEdgeForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, double>(
                unitaryScalingSettings,
                c => c.ShortEdge,
                LantavoUnitaryScalingSetting.NonUnitaryShortEdge);
        }
        /// <summary>
        /// Calculates for all given unitary setting the page size id for the update aggregated by the unitary values or the non unitary page size id if the unitary values are not the same.<br/>
        /// Aggregates the following property: PageSizeId
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary page size id for the update is calculated.</param>
        /// <returns>The result unitary page size id.</returns>
        public static int CalculateUnitaryScalingSettingPageSizeIdForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, int>(
                unitaryScalingSettings,
                c => c.PageSizeId,
                LantavoUnitaryScalingSetting.NonUnitaryPageSizeId);
        }
        /// <summary>
        /// Calculates for all given unitary setting the page size width for the update aggregated by the unitary values or the non unitary page size width if the unitary values are not the same.<br/>
        /// Aggregates the following property: PageSizeWidth
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary page size width for the update is calculated.</param>
        /// <returns>The result unitary page size width.</returns>
        public static double? CalculateUnitaryScalingSettingPageSizeWidthForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            // The value type is nullable here, so a null page width on an area takes part in the
            // comparison like any other value.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, double?>(
                unitaryScalingSettings,
                c => c.PageSizeWidth,
                LantavoUnitaryScalingSetting.NonUnitaryPageSizeWidth);
        }
        /// <summary>
        /// Calculates for all given unitary setting the page size height for the update aggregated by the unitary values or the non unitary page size height if the unitary values are not the same.<br/>
        /// Aggregates the following property: PageSizeHeight
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary page size height for the update is calculated.</param>
        /// <returns>The result unitary page size height.</returns>
        public static double? CalculateUnitaryScalingSettingPageSizeHeightForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, double?>(
                unitaryScalingSettings,
                c => c.PageSizeHeight,
                LantavoUnitaryScalingSetting.NonUnitaryPageSizeHeight);
        }
        /// <summary>
        /// Calculates for all given unitary setting the page size orientation for the update aggregated by the unitary values or the non unitary page size orientation if the unitary values are not the same.<br/>
        /// Aggregates the following property: PageSizeOrientation
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary page size orientation for the update is calculated.</param>
        /// <returns>The result unitary page size orientation.</returns>
        public static LantavoOrientation CalculateUnitaryScalingSettingPageSizeOrientationForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, LantavoOrientation>(
                unitaryScalingSettings,
                c => c.PageSizeOrientation,
                LantavoUnitaryScalingSetting.NonUnitaryPageSizeOrientation);
        }
        /// <summary>
        /// Calculates for all given unitary setting the do crop value for the update aggregated by the unitary values or the non unitary do crop if the unitary values are not the same.<br/>
        /// Aggregates the following property: DoCrop
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary do crop value for the update is calculated.</param>
        /// <returns>The result unitary do crop.</returns>
        public static bool? CalculateUnitaryScalingSettingDoCropForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            // The flag is a nullable bool, so the result has three states: true or false when all
            // areas agree, or the non-unitary marker.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, bool?>(
                unitaryScalingSettings,
                c => c.DoCrop,
                LantavoUnitaryScalingSetting.NonUnitaryDoCrop);
        }
        /// <summary>
        /// Calculates for all given unitary setting the do fit to placement page value for the update aggregated by the unitary values or the non unitary do fit to placement page if the unitary values are not the same.<br/>
        /// Aggregates the following property: DoFitToPlacementPage
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary do fit to placement page value for the update is calculated.</param>
        /// <returns>The result unitary do fit to placement page.</returns>
        public static bool? CalculateUnitaryScalingSettingDoFitToPlacementPageForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, bool?>(
                unitaryScalingSettings,
                c => c.DoFitToPlacementPage,
                LantavoUnitaryScalingSetting.NonUnitaryDoFitToPlacementPage);
        }
        /// <summary>
        /// Calculates for all given unitary setting the do reducing only value for the update aggregated by the unitary values or the non unitary do reducing only if the unitary values are not the same.<br/>
        /// Aggregates the following property: DoReducingOnly
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary do reducing only value for the update is calculated.</param>
        /// <returns>The result unitary do reducing only.</returns>
        public static bool? CalculateUnitaryScalingSettingDoReducingOnlyForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, bool?>(
                unitaryScalingSettings,
                c => c.DoReducingOnly,
                LantavoUnitaryScalingSetting.NonUnitaryDoReducingOnly);
        }
        /// <summary>
        /// Calculates for all given unitary setting the allow rotate value for the update aggregated by the unitary values or the non unitary allow rotate if the unitary values are not the same.<br/>
        /// Aggregates the following property: AllowRotate
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary allow rotate value for the update is calculated.</param>
        /// <returns>The result unitary allow rotate.</returns>
        public static bool? CalculateUnitaryScalingSettingAllowRotateForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, bool?>(
                unitaryScalingSettings,
                c => c.AllowRotate,
                LantavoUnitaryScalingSetting.NonUnitaryAllowRotate);
        }
        /// <summary>
        /// Calculates for all given unitary setting the anchor value for the update aggregated by the unitary values or the non unitary anchor if the unitary values are not the same.<br/>
        /// Aggregates the following property: Anchor
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary anchor value for the update is calculated.</param>
        /// <returns>The result unitary anchor.</returns>
        public static LantavoAnchorPage CalculateUnitaryScalingSettingAnchorForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, LantavoAnchorPage>(
                unitaryScalingSettings,
                c => c.Anchor,
                LantavoUnitaryScalingSetting.NonUnitaryAnchor);
        }
        /// <summary>
        /// Calculates for all given unitary setting the maximum scale mode value for the update aggregated by the unitary values or the non unitary maximum scale mode if the unitary values are not the same.<br/>
        /// Aggregates the following property: MaximumScaleMode
        /// </summary>
        /// <param name="unitaryScalingSettings">The unitary setting from which the unitary maximum scale mode value for the update is calculated.</param>
        /// <returns>The result unitary maximum scale mode.</returns>
        public static LantavoMaximumScaleMode CalculateUnitaryScalingSettingMaximumScaleModeForUpdate(IEnumerable<LantavoUnitaryScalingSetting> unitaryScalingSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryScalingSetting, LantavoMaximumScaleMode>(
                unitaryScalingSettings,
                c => c.MaximumScaleMode,
                LantavoUnitaryScalingSetting.NonUnitaryMaximumScaleMode);
        }
        #endregion //LantavoUnitaryScalingSetting

        #region LantavoScalingPlacementPreset
        /// <summary>
        /// Calculates the the currently matching scaling placement preset by the settings of the given job area.
        /// </summary>
        /// <param name="jobArea">The job area to determine the matching scaling placement preset.</param>
        /// <returns>The result scaling placement preset.</returns>
        public static LantavoScalingPlacementPreset CalculateUnitaryScalingPlacementPreset(LantavoJobArea jobArea)
        {
            // For a single area, the scaling and placement settings come straight from that area.
            // No aggregation across areas is involved.
            var unitaryScalingSetting = LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingForUpdate(jobArea);
            var unitaryPlacementSetting = LantavoJobItemHelperStatic.CalculateUnitaryPlacementSetting(jobArea);

            // Preset lookup for an area uses the area's own providers and the owner user sid
            // stored on that area.
            return LantavoJobItemHelperStatic.CalculateUnitaryScalingPlacementPreset(
                jobArea.Providers.ScalingPlacementPresetProvider,
                unitaryScalingSetting,
                unitaryPlacementSetting,
                jobArea.ScalingPlacementPresetUserSid) ?? null;
        }
        /// <summary>
        /// Calculates the the currently matching scaling placement preset by the settings of the given job panels.
        /// </summary>
        /// <param name="jobPanels">The job panels to determine the matching scaling placement preset.</param>
        /// <returns>The result scaling placement preset.</returns>
        public static LantavoScalingPlacementPreset CalculateUnitaryScalingPlacementPreset(IEnumerable<LantavoJobPanel> jobPanels, ILantavoScalingPlacementPresetProvider scalingPlacementPresetProvider, string userSid)
        {
            // For panels, both settings are aggregated over all panels first. If they differ, the
            // non-unitary markers become part of the lookup key passed to the provider.
            return LantavoJobItemHelperStatic.CalculateUnitaryScalingPlacementPreset(
                scalingPlacementPresetProvider,
                LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingForUpdate(jobPanels),
                LantavoJobItemHelperStatic.CalculateUnitaryPlacementSettingForUpdate(jobPanels),
                userSid) ?? null;
        }
        /// <summary>
        /// Calculates the the currently matching scaling placement preset by the given settings.
        /// </summary>
        /// <param name="scalingPlacementPresetProvider">The scaling placement preset provider to determine the matching scaling placement preset.</param>
        /// <param name="unitaryScalingSetting">The scaling setting to determine the matching scaling placement preset.</param>
        /// <param name="unitaryPlacementSetting">The placement setting to determine the matching scaling placement preset.</param>
        /// <param name="userSid">The owner user sid.</param>
        /// <returns>The result scaling placement preset.</returns>
        public static LantavoScalingPlacementPreset CalculateUnitaryScalingPlacementPreset(ILantavoScalingPlacementPresetProvider scalingPlacementPresetProvider, LantavoUnitaryScalingSetting unitaryScalingSetting, LantavoUnitaryPlacementSetting unitaryPlacementSetting, string userSid)
        {
            LantavoScalingPlacementPreset result = null;

            // All three inputs are needed for the lookup. If any is missing, no preset matches and
            // null is returned, without calling the provider.
            if (scalingPlacementPresetProvider != null &&
                unitaryScalingSetting != null &&
                unitaryPlacementSetting != null)
            {
                // The provider is asked for an active entry that matches this user sid and both
                // settings. It may find none.
                result = scalingPlacementPresetProvider.FindActiveListEntryByUserSidAndSetting(userSid, unitaryScalingSetting, unitaryPlacementSetting);
            }

            return result ?? null;
        }

        /// <summary>
        /// Calculates for the given item the user sid for the update. If the item is a job area the job areas userSid or a unitary value is calculated otherwise the unitary value from all job areas. 
        /// </summary>
        /// <param name="creationListItem">The job item from which the unitary user sid is calculated.</param>
        /// <returns>The result unitary user sid.</returns>
        public static string CalculateUnitaryScalingPlacementPresetUserSid(ILantavoJobCreationListItem creationListItem)
        {
            IEnumerable<LantavoJobArea> jobAreas = null;
            LantavoJobArea jobArea = null;
            string scalingPlacementPresetUserSid = null;

            // At most one of these casts succeeds for a given item, and the if-chain below picks
            // the first non-null one in this order.
            var jobItem = creationListItem as LantavoJobItem;
            var jobFile = creationListItem as LantavoJobFile;
            var jobPage = creationListItem as LantavoJobPage;
            var jobAreaValue = creationListItem as LantavoJobArea;
            var jobPanel = creationListItem as LantavoJobPanel;
            var jobObject = creationListItem as LantavoJobObject;

            // Containers (item, file, page) give a set of areas whose sids must be aggregated.
            // Leaf-like items (area, panel, object) resolve to exactly one area. An item of any
            // other type leaves both null, and the method returns null.
            if (jobItem != null)
                jobAreas = jobItem.AllJobAreas();
            else if (jobFile != null)
                jobAreas = jobFile.AllJobAreas();
            else if (jobPage != null)
                jobAreas = jobPage.JobAreas.ToList();
            else if (jobAreaValue != null)
                jobArea = jobAreaValue;
            else if (jobPanel != null)
                jobArea = jobPanel.JobArea;
            else if (jobObject != null)
                jobArea = jobObject.JobPanel.JobArea;

            if (jobArea != null)
                scalingPlacementPresetUserSid = jobArea.ScalingPlacementPresetUserSid;
            else if (jobAreas != null)
                scalingPlacementPresetUserSid = LantavoJobItemHelperStatic.CalculateUnitaryScalingPlacementPresetUserSid(jobAreas);

            return scalingPlacementPresetUserSid;
        }
        /// <summary>
        /// Calculates for all given job areas the user sid for the update aggregated by the unitary values or set the non unitary userSid of placement presets if the unitary values are not the same.<br/>
        /// Aggregates the following property: ScalingPlacementPresetUserSid
        /// </summary>
        /// <param name="jobAreas">The jobAreas from which the unitary user sid for the update is calculated.</param>
        /// <returns>The result unitary user sid.</returns>
        public static string CalculateUnitaryScalingPlacementPresetUserSid(IEnumerable<LantavoJobArea> jobAreas)
        {
            // The null-conditional tolerates null entries in the sequence. The non-unitary marker
            // for the sid is null, so "differing sids" and "no sid" both come back as null and
            // cannot be told apart by the caller.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoJobArea, string>(
                jobAreas,
                c => c?.ScalingPlacementPresetUserSid,
                null);
        }

        /// <summary>
        /// Sets the given user sid to all given job areas.
        /// </summary>
        /// <param name="jobAreas">The job areas where the user sid should be applied.</param>
        /// <param name="userSid">The user sid which should be applied to the job areas.</param>
        public static void PropagateUnitaryScalingPlacementPresetUserSid(IEnumerable<LantavoJobArea> jobAreas, string userSid)
        {
            // Every area gets the same sid, including null. Passing null clears the owner on all
            // given areas.
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var jobArea in jobAreas)
                {
                    jobArea.ScalingPlacementPresetUserSid = userSid;
                }
            }
        }
        #endregion //LantavoScalingPlacementPreset

        #region LantavoPrintModeSubset
        /// <summary>
        /// Calculates for all given job panels the print modes for the update aggregated by the unitary values or the non unitary print mode if the unitary values are not the same.<br/>
        /// </summary>
        /// <param name="jobPanels">The job panels from which the unitary print modes for the update is calculated.</param>
        /// <returns>The result unitary print modes.</returns>
        public static IEnumerable<LantavoPrintModeSubset> CalculateUnitaryPrintModeSubsets(IEnumerable<LantavoJobPanel> jobPanels, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
        {
            IEnumerable<LantavoPrintModeSubset> result = null;

            if (mediaInfoSubsetProvider != null && jobPanels != null)
            {
                // Several panels can share one area. Distinct keeps each area once so its media
                // subset is not counted twice in the intersection.
                var jobAreas = jobPanels.Select(x => x.JobArea).Distinct().ToList();

                if (jobAreas != null)
                {
                    result = LantavoJobItemHelperStatic.CalculateUnitaryPrintModeSubsets(jobAreas, mediaInfoSubsetProvider);
                }
            }

            return result;
        }
        /// <summary>
        /// Calculates for all given job areas the print modes for the update aggregated by the unitary values or the non unitary print mode if the unitary values are not the same.<br/>
        /// </summary>
        /// <param name="jobAreas">The job areas from which the unitary print modes is calculated.</param>
        /// <returns>The unitary print modes for the update.</returns>
        public static IEnumerable<LantavoPrintModeSubset> CalculateUnitaryPrintModeSubsets(IEnumerable<LantavoJobArea> jobAreas, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
        {
            IEnumerable<LantavoPrintModeSubset> result = null;

            if (mediaInfoSubsetProvider != null && jobAreas != null)
            {
                // A single area skips the intersection and returns that area's print modes
                // directly, using the provider passed in.
                if (jobAreas.Count() == 1)
                {
                    result = LantavoJobItemHelperStatic.CalculateUnitaryPrintModeSubsets(jobAreas.First(), mediaInfoSubsetProvider);
                }
                else
                {
                    var validJobAreas = new List<LantavoJobArea>();
                    var mediaInfoSubsets = new List<LantavoMediaInfoSubset>();

                    foreach (var jobArea in jobAreas)
                    {
                        // For several areas, each area's media subset is computed with that area's
                        // own provider, not with the provider parameter. The parameter only gates
                        // entry into this branch.
                        LantavoMediaInfoSubset childUnitaryMediaInfoSubset = LantavoJobItemHelperStatic.CalculateUnitaryMediaInfoSubset(jobArea, jobArea.Providers.MediaInfoSubsetProvider);
                        // Areas without a media identifier are logged and left out. They do not
                        // narrow the intersection, so the result can be wider than what such an
                        // area supports.
                        if (childUnitaryMediaInfoSubset?.Identifier != null)
                        {
                            // Areas on the same media add nothing new to the intersection, so only
                            // the first area per media identifier is kept. The later ones are
                            // dropped from validJobAreas as well.
                            if (!mediaInfoSubsets.Any(x => x.Identifier == childUnitaryMediaInfoSubset.Identifier))
                            {
                                validJobAreas.Add(jobArea);
                                mediaInfoSubsets.Add(childUnitaryMediaInfoSubset);
                            }
                        }
                        else
                        {
                            LantavoTracer.TraceWarning("Job area has no valid media identifier");
                        }
                    }

                    // Only print modes available on every distinct media remain. For example,
                    // media A offering {M1, M2} and media B offering {M2, M3} leave {M2}.
                    result = LantavoSubsetsHelpers.IntersectPrintModeSubsetsCollection(mediaInfoSubsets.Select(a => a.PrintModeSubsets).ToList());
                }
            }

            return result;
        }

        /// <summary>
        /// Calculates for the given job areas the unitary print modes for the update aggregated by the unitary values or the non unitary print mode if the unitary values are not the same.
        /// </summary>
        /// <param name="jobArea">The job area from which the unitary media info subsets is calculated.</param>
        /// <returns>The result unitary print modes.s</returns>
        public static IEnumerable<LantavoPrintModeSubset> CalculateUnitaryPrintModeSubsets(LantavoJobArea jobArea, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
        {
            // The print modes of one area are exactly those of its unitary media subset. The
            // result is null when no media subset can be determined.
            return LantavoJobItemHelperStatic.CalculateUnitaryMediaInfoSubset(jobArea, mediaInfoSubsetProvider)?.PrintModeSubsets;
        }
        #endregion //LantavoPrintModeSubset

        #region LantavoPrintModeSubsetHelpers
        /// <summary>
        /// Calculates for all given job panels the unitary print mode for the update aggregated by the unitary values or the non unitary print mode if the unitary values are not the same.<br/>
        /// </summary>
        /// <param name="jobPanels">The job panels from which the unitary print modes for the update is calculated.</param>
        public static LantavoPrintModeSubset CalculateUnitaryPrintModeSubset(IEnumerable<LantavoJobPanel> jobPanels, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
        {
            LantavoPrintModeSubset result = null;

            // Unlike the collection overload, this dereferences jobPanels before any null check,
            // so a null panel sequence is not handled here.
            var jobAreas = jobPanels.Select(x => x.JobArea).Distinct().ToList();

            if (mediaInfoSubsetProvider != null && jobAreas != null)
            {
                // First the print modes common to all areas are found. Then
                // DetermineUnitaryPrintModeSubset picks from them the one that fits the areas'
                // current print modes.
                result = LantavoSubsetsHelpers.DetermineUnitaryPrintModeSubset(jobAreas, LantavoJobItemHelperStatic.CalculateUnitaryPrintModeSubsets(jobAreas, mediaInfoSubsetProvider));
            }

            return result ?? null;
        }
        /// <summary>
        /// Calculates for all given job areas the unitary print mode for the update aggregated by the unitary values or the non unitary print mode if the unitary values are not the same.<br/>
        /// </summary>
        /// <param name="jobAreas">The job areas from which the unitary print modes is calculated.</param>
        /// <returns>The result unitary print mode.</returns>
        public static LantavoPrintModeSubset CalculateUnitaryPrintModeSubset(IEnumerable<LantavoJobArea> jobAreas, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
        {
            LantavoPrintModeSubset result = null;

            if (mediaInfoSubsetProvider != null && jobAreas != null)
            {
                result = LantavoSubsetsHelpers.DetermineUnitaryPrintModeSubset(jobAreas, LantavoJobItemHelperStatic.CalculateUnitaryPrintModeSubsets(jobAreas, mediaInfoSubsetProvider));
            }

            return result ?? null;
        }
        /// <summary>
        /// Calculates the unitary print mode for the update aggregated by the unitary values or the non unitary print mode if the unitary values are not the same.<br/>
        /// </summary>
        /// <param name="jobArea">The job area from which the unitary print mode is calculated.</param>
        /// <returns>The result unitary print mode.</returns>
        public static LantavoPrintModeSubset CalculateUnitaryPrintModeSubset(LantavoJobArea jobArea)
        {
            LantavoPrintModeSubset result = null;

            if (jobArea?.Providers?.MediaInfoSubsetProvider != null)
            {
                // The single-area case matches by IsSamePrintMode against the area's stored
                // identifier rather than by equality. It returns null if the area's mode is not
                // offered by its media.
                result = LantavoJobItemHelperStatic.CalculateUnitaryPrintModeSubsets(jobArea, jobArea.Providers.MediaInfoSubsetProvider)?.FirstOrDefault(x => x.Identifier.IsSamePrintMode(jobArea.PrintModeIdentifier));
            }

            return result ?? null;
        }
        #endregion //LantavoPrintModeSubsetHelpers

        #region LantavoPrintQualitySetting
        /// <summary>
        /// Calculates for the given job areas the unitary print qualities for the update aggregated by the unitary values or the non unitary print quality settings if the unitary values are not the same.<br/>
        /// </summary>
        /// <param name="jobArea">The job area from which the unitary print qualities is calculated.</param>
        /// <returns>The result unitary print quality settings.</returns>
        public static LantavoUnitaryPrintQualitySetting CalculateUnitaryPrintQualitySetting(LantavoJobArea jobArea)
        {
            // An area without a print quality setting gives null here, not a non-unitary object.
            // The collection overload leaves such entries out before aggregating.
            if (jobArea?.PrintQualitySetting != null)
            {
                var result = new LantavoUnitaryPrintQualitySetting();
                // The effective colour mode is derived from the whole area and stored alongside
                // the raw setting, so it can be aggregated like the other properties.
                var colorMode = LantavoJobItemHelperStatic.CalculateEffectiveColorMode(jobArea);
                result.Update(
                   jobArea.PrintQualitySetting,
                   colorMode);
                return result;
            }

            return null;
        }

        /// <summary>
        /// Calculates for all given job panels the unitary print quality for the update aggregated by the unitary values or the non unitary print quality if the unitary values are not the same.<br/>
        /// </summary>
        /// <param name="jobPanels">The job panels from which the unitary print quality settings is calculated.</param>
        /// <returns>The result unitary print quality setting.</returns>
        public static LantavoUnitaryPrintQualitySetting CalculateUnitaryPrintQualitySetting(IEnumerable<LantavoJobPanel> jobPanels)
        {
            LantavoUnitaryPrintQualitySetting result = null;

            // Panels sharing an area are reduced to one entry per area. Null panels map to a null
            // area, which stays in the list.
            var jobAreas = jobPanels != null ? jobPanels.Select(x => x?.JobArea).Distinct().ToList() : null;

            if (jobAreas != null && jobAreas.Any())
            {
                result = LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySetting(jobAreas);
            }

            // As with scaling, callers always get an object; when nothing is selected every
            // property is non-unitary.
            return result ?? LantavoUnitaryPrintQualitySetting.CreateNonUnitary();
        }

        /// <summary>
        /// Calculates for all given job areas the unitary print quality for the update aggregated by the unitary values or the non unitary print quality if the unitary values are not the same.<br/>
        /// </summary>
        /// <param name="jobAreas">The job areas from which the unitary print quality settings is calculated.</param>
        /// <returns>The unitary print quality setting.</returns>
        public static LantavoUnitaryPrintQualitySetting CalculateUnitaryPrintQualitySetting(IEnumerable<LantavoJobArea> jobAreas)
        {
            if (jobAreas == null || !jobAreas.Any())
            {
                return LantavoUnitaryPrintQualitySetting.CreateNonUnitary();
            }

            // The list is built once because about twenty aggregators enumerate it. Areas without
            // a print quality setting are left out.
            var unitaryPrintQualitySettingCollection = jobAreas.Select(x => LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySetting(x)).Where(x => x != null).ToList();
            if (!unitaryPrintQualitySettingCollection.Any())
            {
                return LantavoUnitaryPrintQualitySetting.CreateNonUnitary();
            }

            var result = new LantavoUnitaryPrintQualitySetting();
            // The ICC sub-setting is aggregated field by field and wrapped in its own object, then
            // passed together with the top-level quality fields. Mixed and agreeing fields can
            // coexist, as in the scaling case.
            result.Update(
                new LantavoUnitaryIccSetting(
                    LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingUseEmbeddedRgbProfileForUpdate(unitaryPrintQualitySettingCollection),
                    LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingUseEmbeddedCmykProfileForUpdate(unitaryPrintQualitySettingCollection),
                    LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingRenderingIntentForUpdate(unitaryPrintQualitySettingCollection),
                    LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingRgbProfileIdForUpdate(unitaryPrintQualitySettingCollection),
                    LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingCmykProfileIdForUpdate(unitaryPrintQualitySettingCollection),
                    LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingUseX3ProfileForUpdate(unitaryPrintQualitySettingCollection),
                    LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingUseFastColorForUpdate(unitaryPrintQualitySettingCollection),
                    LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingDisableColorManagementForDeviceCmykForUpdate(unitaryPrintQualitySettingCollection),
                    LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingEnableOverprintForUpdate(unitaryPrintQualitySettingCollection)),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingColorManagementColorSpaceForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingColorModeForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingFilterChainBlackForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingFilterChainGrayForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingFilterChainRgbForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingFilterChainLabForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingFilterChainCmykForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingEffectiveColorModeForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingInvertForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingBrightnessForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingGammaBlueYellowForUpdate(unitaryPrintQualitySettingCollection),
                LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySettingGammaGreenRedForUpdate(unitaryPrintQualitySettingCollection)
                );

            return result;
        }
        /// <summary>
        /// Calculates for all given print quality unitary setting the use x3 profile value for the update aggregated by the unitary values or the non unitary use x3 profile value if the unitary values are not the same.<br/>
        /// Aggregates the following property: UseX3Profile
        /// </summary>
        /// <param name="unitaryPrintQualitySettings">The unitary print quality setting from which the unitary whether the icc profile should be replaced by the X3 icc profile for the update is calculated.</param>
        /// <returns>The result unitary use x3 profile value.</returns>
        public static bool? CalculateUnitaryPrintQualitySettingUseX3ProfileForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            // The selector reads UnitaryIccSetting from each entry without a null check, so a null
            // entry from an area lacking print quality settings would fail here.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryPrintQualitySetting, bool?>(
                unitaryPrintQualitySettings,
                c => c.UnitaryIccSetting.UseX3Profile,
                LantavoUnitaryIccSetting.NonUnitaryUseX3Profile);
        }
        /// <summary>
        /// Calculates for all given print quality unitary setting the use fast color value for the update aggregated by the unitary values or the non unitary use fast color value if the unitary values are not the same.<br/>
        /// Aggregates the following property: UseFastColor
        /// </summary>
        /// <param name="unitaryPrintQualitySettings">The unitary print quality setting from which the unitary activate color conversion for the update is calculated.</param>
        /// <returns>The result unitary use fast color value.</returns>
        public static bool? CalculateUnitaryPrintQualitySettingUseFastColorForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryPrintQualitySetting, bool?>(
                unitaryPrintQualitySettings,
                c => c.UnitaryIccSetting.UseFastColor,
                LantavoUnitaryIccSetting.NonUnitaryUseFastColor);
        }
        /// <summary>
        /// Calculates for all given print quality unitary setting the disable color management for CMYK value for the update aggregated by the unitary values or the non unitary disable color management for CMYK value if the unitary values are not the same.<br/>
        /// Aggregates the following property: DisableColorManagementForDeviceCmyk
        /// </summary>
        /// <param name="unitaryPrintQualitySettings">The unitary print quality setting from which the unitary disable color management for CMYK value for the update is calculated.</param>
        /// <returns>The result unitary disable color management for CMYK value.</returns>
        public static bool? CalculateUnitaryPrintQualitySettingDisableColorManagementForDeviceCmykForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryPrintQualitySetting, bool?>(
                unitaryPrintQualitySettings,
                c => c.UnitaryIccSetting.DisableColorManagementForDeviceCmyk,
                LantavoUnitaryIccSetting.NonUnitaryDisableColorManagementForDeviceCmyk);
        }
        /// <summary>
        /// Calculates for all given print quality unitary setting the enable overprint value for the update aggregated by the unitary values or the non unitary enable overprint value if the unitary values are not the same.<br/>
        /// Aggregates the following property: EnableOverprint
        /// </summary>
        /// <param name="unitaryPrintQualitySettings">The unitary print quality setting from which the unitary enable overprint value for the update is calculated.</param>
        /// <returns>The result unitary enable overprint value.</returns>
        public static bool? CalculateUnitaryPrintQualitySettingEnableOverprintForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryPrintQualitySetting, bool?>(
                unitaryPrintQualitySettings,
                c => c.UnitaryIccSetting.EnableOverprint,
                LantavoUnitaryIccSetting.NonUnitaryEnableOverprint);
        }
        /// <summary>
        /// Calculates for all given print quality unitary setting the use embedded RGB profile value for the update aggregated by the unitary values or the non unitary use embedded RGB profile value if the unitary values are not the same.<br/>
        /// Aggregates the following property: RgbUseEmbeddedProfile
        /// </summary>
        /// <param name="unitaryPrintQualitySettings">The unitary print quality setting from which the unitary use embedded RGB profile value for the update is calculated.</param>
        /// <returns>The result unitary use embedded RGB profile value.</returns>
        public static bool? CalculateUnitaryPrintQualitySettingUseEmbeddedRgbProfileForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryPrintQualitySetting, bool?>(
                unitaryPrintQualitySettings,
                c => c.UnitaryIccSetting.RgbUseEmbeddedProfile,
                LantavoUnitaryIccSetting.NonUnitaryRgbUseEmbeddedProfile);
        }
        /// <summary>
        /// Calculates for all given print quality unitary setting the use embedded CMYK profile value for the update aggregated by the unitary values or the non unitary use embedded CMYK profile value if the unitary values are not the same.<br/>
        /// Aggregates the following property: CmykUseEmbeddedProfile
        /// </summary>
        /// <param name="unitaryPrintQualitySettings">The unitary print quality setting from which the unitary use embedded CMYK profile value for the update is calculated.</param>
        /// <returns>The result unitary use embedded CMYK profile value.</returns>
        public static bool? CalculateUnitaryPrintQualitySettingUseEmbeddedCmykProfileForUpdate(IEnumerable<LantavoUnitaryPrintQualitySetting> unitaryPrintQualitySettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoUnitaryPrintQualitySetting, bool?>(
                unitaryPrintQualitySettings,
                c => c.UnitaryIccSetting.CmykUseEmbeddedProfile,
                LantavoUnitaryIccSetting.NonUnitaryCmykUseEmbeddedProfile);
        }
        #endregion //LantavoPrintQualitySetting
        #endregion //Calculation for update
    }
}
