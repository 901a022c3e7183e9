using System;
using System.Collections.Generic;
using System.Linq;
using De.Lantavo.Common;
using De.Lantavo.Common.FileSystem;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Erweitert <c>LantavoJobItem</c>, <c>IEnumerable{LantavoJobItem}</c> um Extension-Methoden.
    /// </summary>
    public static class LantavoJobReorderExtensions
    {
        /// <summary>
        /// With false, the parameterless Reorder overloads keep the equalization process.
        /// </summary>
        private const bool USE_CLEAR_BY_DEFAULT = false;

        /// <summary>
        /// Adjusts display numbers of pages within job item in dependence of page's active states.
        /// </summary>
        /// <param name="jobItem"> Job item to adjust display numbers of pages within. </param>
        /// <returns> The argument <c>jobItem</c>, e.g. a <c>LantavoJobItem</c> instance with new display numbers. </returns>
        /// <remarks>
        /// Display number of active pages are increasing number starting with 1.
        /// Display number of non active pages are 0.
        /// </remarks>
        public static LantavoJobItem AdjustDisplayNumbers(this LantavoJobItem jobItem)
        {
            // A null job item or a null page list is returned untouched.
            if (jobItem != null && jobItem.JobPages != null)
            {
                int i = 1;
                LantavoProcessState state;
                for (int p = 0; p < jobItem.JobPages.Count; p++)
                {
                    LantavoJobPage jobPage = jobItem.JobPages[p];
                    // The active state is computed again for every page from all of that page's
                    // job objects.
                    state = LantavoJobItemHelperStatic.CalculateUnitaryActive(jobPage.AllJobObjects());
                    // The counter advances only for active pages. For example, the states Active,
                    // Inactive, Active give display numbers 1, 0, 2.
                    jobPage.DisplayNumber = (state == LantavoProcessState.Active) ? i++ : 0;
                }
            }
            return jobItem;
        }

        /// <param name="jobItem"> Job item to adjust order indexes of pages within. </param>
        /// <returns> The argument <c>jobItem</c>, e.g. a <c>LantavoJobItem</c> instance with adjusted order indexes. </returns>
        /// <remarks>
        /// Adjust steps from 0 ... to ... <c>jobItem.JobPages.Count</c>.
        /// </remarks>
        public static LantavoJobItem AdjustOrderIndexes(this LantavoJobItem jobItem)
        {
            // A null job item or a null page list is returned untouched.
            if (jobItem != null && jobItem.JobPages != null)
            {
                for (int i = 0; i < jobItem.JobPages.Count; i++)
                {
                    // This overwrites OrderIndex with the list position and closes gaps. For
                    // example, pages reordered with indexes 2, 5, 9 become 0, 1, 2.
                    jobItem.JobPages[i].OrderIndex = i;
                }
            }
            return jobItem;
        }

        /// <summary>
        /// Reorders page collection of including <c>LantavoJobPage</c> instances by <c>LantavoJobPage.OrderIndex</c> property value.
        /// </summary>
        /// <param name="jobItem"> Job item to reorder page collections of. </param>
        /// <returns> The parameter <c>jobItem</c> itself is returned. </returns>
        /// <remarks> 
        /// Any not contained <c>LantavoJobPage</c> instances of <c>LantavoJobItem.AllJobPages()</c> are added.
        /// </remarks>
        public static LantavoJobItem Reorder(this LantavoJobItem jobItem)
        {
            // Pages from AllJobPages that are not yet in JobPages are added before sorting.
            return Reorder(jobItem, true/*addAll*/, USE_CLEAR_BY_DEFAULT/*useClear*/);
        }

        /// <summary>
        /// Reorders page collection of including <c>LantavoJobPage</c> instances by <c>LantavoJobPage.OrderIndex</c> property value.
        /// Returns argument <c>jobItem</c> itself.
        /// With argument <c>addAll</c> set to <c>true</c> any not contained
        /// <c>LantavoJobPage</c> instances of <c>LantavoJobItem.AllJobPages()</c> are added.
        /// With argument <c>useClear</c> you can skip the equalization process.
        /// </summary>
        /// <param name="jobItem"> Job item to reorder page collections of </param>
        /// <param name="addAll"> Not contained page instances are added. </param>
        /// <param name="useClear"> The equalization process is skipped. </param>
        /// <returns> Argument <c>jobItem</c> itself is returned. </returns>
        /// <remarks>
        /// With argument <c>addAll</c> set to <c>true</c> any not contained
        /// <c>LantavoJobPage</c> instances of <c>LantavoJobItem.AllJobPages()</c> are added.
        /// With argument <c>useClear</c> you can skip the equalization process.
        /// </remarks>
        public static LantavoJobItem Reorder(this LantavoJobItem jobItem, bool addAll, bool useClear)
        {
            if (jobItem != null)
            {
                // Locking on JobPages only guards against code that locks the same instance. A
                // null JobPages makes the lock statement throw ArgumentNullException. The null
                // check above covers only jobItem.
                lock (jobItem.JobPages)
                {
                    if (addAll)
                    {
                        // ToArray takes a snapshot of the difference before anything is added, so
                        // JobPages is not changed while the lazy Except query is still reading
                        // from it. Except also drops duplicates, so each missing page is added
                        // once, compared by the pages' default equality.
                        foreach (LantavoJobPage page in jobItem.AllJobPages().Except<LantavoJobPage>(jobItem.JobPages).ToArray<LantavoJobPage>())
                        {
                            jobItem.JobPages.Add(page);
                        }
                    }
                    // Pages just added keep whatever OrderIndex they carry, so they are placed
                    // among the existing pages by that value. The false argument is passed where
                    // the sort methods below pass useDescendingOrder.
                    jobItem.JobPages.ReorderCollection<LantavoJobPage, int>((jp) => { return jp.OrderIndex; }, false, useClear);
                }
            }
            return jobItem;
        }

        /// <summary>
        /// Reorders each job item's page collection by <c>LantavoJobPage.OrderIndex</c> property value.
        /// Returns argument <c>jobItems</c> itself.
        /// Any not contained <c>LantavoJobPage</c> instances of <c>LantavoJobItem.AllJobPages()</c> are added.
        /// </summary>
        /// <param name="jobItems"> All job item collections to reorder page collections of </param>
        /// <returns> Argument <c>jobItems</c> itself is returned. </returns>
        public static TCollection Reorder<TCollection>(this TCollection jobItems)
            where TCollection : IEnumerable<LantavoJobItem>
        {
            // This applies the same defaults as the single-item overload.
            return Reorder<TCollection>(jobItems: jobItems, addAll: true, useClear: USE_CLEAR_BY_DEFAULT);
        }

        /// <summary>
        /// Reorders each job item's page collection by <c>LantavoJobPage.OrderIndex</c> property value.
        /// Returns argument <c>jobItems</c> itself.
        /// With argument <c>addAll</c> set to <c>true</c> any not contained
        /// <c>LantavoJobPage</c> instances of <c>LantavoJobItem.AllJobPages()</c> are added.
        /// With argument <c>useClear</c> you can skip the equalization process.
        /// </summary>
        /// <param name="jobItems"> All job item collections to reorder page collections of </param>
        /// <param name="addAll"> Not contained page instances are added. </param>
        /// <param name="useClear"> The equalization process is skipped. </param>
        /// <returns> Argument <c>jobItems</c> itself is returned. </returns>
        public static TCollection Reorder<TCollection>(this TCollection jobItems, bool addAll, bool useClear)
            where TCollection : IEnumerable<LantavoJobItem>
        {
            if (jobItems != null)
            {
                // Each item is handled on its own, and null items are skipped inside Reorder.
                foreach (LantavoJobItem jobItem in jobItems)
                {
                    Reorder(jobItem, addAll, useClear);
                }
            }
            return jobItems;
        }


        /// <summary>
        /// This method throws on a null jobItem, while the Reorder overloads return it unchanged. A
        /// null JobPages or an unlisted sortBy leaves the pages as they are.
        /// </summary>
        public static void SortJobPages(this LantavoJobItem jobItem, LantavoSortPagesBy sortBy, bool useDescendingOrder)
        {
            if (jobItem == null)
                throw new ArgumentNullException(nameof(jobItem));
            if (jobItem.JobPages != null)
            {
                switch (sortBy)
                {
                    case LantavoSortPagesBy.Hardcopy_FileSize:
                        // A page without a file, or a file size that is null, gets key 0.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, long>((jp)
                            => { return (jp?.JobFile?.FileDetail.FileSizeInBytes).GetValueOrDefault(); }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Display_DisplayNumber:
                        // Despite the enum name, the key is the original file name. A page without
                        // a file gets the empty string.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp) => { return jp?.JobFile?.OriginalFileName ?? String.Empty; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Hardcopy_FileName:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp) =>
                        { return LantavoPath.GetFileName(jp?.JobFile?.OriginalFileName ?? String.Empty); }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Hardcopy_DirectoryName:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp) =>
                        { return LantavoPath.GetDirectoryName(jp?.JobFile?.OriginalFileName ?? String.Empty); }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Hardcopy_Width:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, double>((jp) => { return jp?.Dimension.Width ?? 0; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Area_PrintSize:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, double>((jp)
                            => { return jp?.JobAreas == null ? 0 : jp.JobAreas.CalculateUnitaryPrintSize().Width; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Area_Quality:
                        // Pages without job areas get key 0. Ascending they sort after unknown
                        // color modes and before keys 1 to 3. Descending they sort last.
                        // NeedlePoint and Coarse share key 1, so this sort does not tell them
                        // apart.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, int>((jp) => { return jp?.JobAreas == null ? 0 : CreateColorModeKey(LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySetting(jp.JobAreas.FirstOrDefault())?.EffectiveColorMode, useDescendingOrder); }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Hardcopy_PageIndex:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, int>((jp) => { return jp.PageIndex; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Logical_JobAreasCount:
                        // The key is the unitary copy count over all panels of the page, and 0
                        // when the page or the count is null.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, int>((jp) => { return jp?.AllJobPanels()?.CalculateUnitaryCopyCount() ?? 0; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Disposition_Mirroring:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp) =>
                        { return jp?.JobAreas == null ? String.Empty : jp.JobAreas.CalculateUnitaryMirroring().ToString(); }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.PrintSetting_QualityPresetDisplayName:
                        // No fallback is applied, so the key can be null when no preset resolves.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp) =>
                        { return jp?.JobAreas == null ? String.Empty : LantavoJobItemHelperStatic.CalculateUnitaryPrintQualityPreset(jp.JobAreas.FirstOrDefault())?.DisplayName; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Scaling_FactorPreset:
                        // The result is 0.0 when there are no areas or no scaling setting.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, double>((jp) =>
                        { return jp?.JobAreas == null ? 0.0 : LantavoJobItemHelperStatic.CalculateUnitaryScalingPlacementPreset(jp.JobAreas.FirstOrDefault()).Setting?.ScalingSetting.Factor ?? 0.0; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Disposition_PlacementMode:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp) =>
                        {
                            return (jp?.JobAreas == null
                                ? String.Empty
                                : CreatePlacementKey(LantavoJobItemHelperStatic.CalculateUnitaryPlacementSetting(jp.JobAreas.FirstOrDefault()))) ?? String.Empty;
                        }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.HpglPresetDisplayName:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp)
                            => { return jp?.JobAreas == null ? String.Empty : LantavoJobItemHelperStatic.CalculateUnitaryHpglPreset(jp.JobAreas.FirstOrDefault())?.DisplayName ?? String.Empty; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.PsPresetDisplayName:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp)
                            => { return jp?.JobAreas == null ? String.Empty : LantavoJobItemHelperStatic.CalculateUnitaryPsPreset(jp.JobAreas.FirstOrDefault())?.DisplayName ?? String.Empty; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Disposition_IgnoreWastage:
                        // Pages without job areas get a null key, kept apart from false.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, bool?>((jp)
                            => { return jp?.JobAreas == null ? null : jp?.JobAreas.CalculateUnitaryIgnoreWastage(); }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Logical_GarmentsCount:
                        // The key is IsInkedArea, not a count.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, bool>((jp) => { return jp.IsInkedArea; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.PrintSetting_PrintState:
                        // The key is DoTwoUpPrinting. It is null when there are no areas or no
                        // unitary print setting.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, bool?>((jp)
                            => { return jp?.JobAreas == null ? null : jp?.JobAreas.CalculateUnitaryPrintSetting()?.DoTwoUpPrinting; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.FeederMediaSizeId:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, int>((jp)
                            => { return jp?.JobAreas == null ? 0 : jp.JobAreas.CalculateUnitaryFeederMediaSizeId(); }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Disposition_UserRotation:
                        // Pages without job areas get LantavoRotation.None as their key.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, LantavoRotation>((jp) => { return jp?.JobAreas == null ? LantavoRotation.None : jp.JobAreas.CalculateUnitaryUserRotation(); }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Media_JobMediaStampPresetDisplayName:
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp) =>
                        { return jp?.JobAreas == null ? null : LantavoJobItemHelperStatic.CalculateUnitaryStampPreset(jp.JobAreas.FirstOrDefault())?.DisplayName; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Media_FoldingPresetDisplayName:
                        // The first area is cast to ILantavoJobCreationListItem. A null area
                        // passes the cast, but an area that does not implement the interface
                        // throws InvalidCastException.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp) =>
                        { return jp?.JobAreas == null ? null : LantavoJobItemHelperStatic.CalculateUnitaryFinishing((ILantavoJobCreationListItem)jp.JobAreas.FirstOrDefault())?.Folding?.DisplayName; }, useDescendingOrder);
                        break;
                    case LantavoSortPagesBy.Media_JobMediaInfoSubsetDisplayName:
                        // The cast here behaves the same way as for the folding preset.
                        jobItem.JobPages.ReorderCollection<LantavoJobPage, string>((jp) =>
                        { return jp?.JobAreas == null ? null : LantavoJobItemHelperStatic.CalculateUnitaryMediaInfoSubset((ILantavoJobCreationListItem)jp.JobAreas.FirstOrDefault())?.DisplayName; }, useDescendingOrder);
                        break;
                    default:
                        return;
                }
            }
        }

        private static int CreateColorModeKey(LantavoColorMode? colorMode, bool useDescendingOrder)
        {
            switch (colorMode)
            {
                case LantavoColorMode.NeedlePoint:
                case LantavoColorMode.Coarse:
                    return 1;
                case LantavoColorMode.Fine:
                    return 2;
                case LantavoColorMode.Mono:
                    return 3;

            }
            // Null or unlisted color modes get an extreme key that depends on the direction.
            // Ascending they get int.MinValue and descending int.MaxValue, so these pages come
            // first either way.
            return useDescendingOrder ? int.MaxValue : int.MinValue;
        }

        /// <summary>
        /// This follows the same contract as SortJobPages: a null jobItem throws, and a null
        /// JobFiles or an unlisted sortBy does nothing.
        /// </summary>
        public static void SortJobFiles(this LantavoJobItem jobItem, LantavoSortFilesBy sortBy, bool useDescendingOrder)
        {
            if (jobItem == null)
                throw new ArgumentNullException(nameof(jobItem));
            if (jobItem.JobFiles != null)
            {
                switch (sortBy)
                {
                    case LantavoSortFilesBy.Hardcopy_FileSize:
                        jobItem.JobFiles.ReorderCollection<LantavoJobFile, long>((jp)
                                => { return jp?.FileDetail.FileSizeInBytes ?? 0; }, useDescendingOrder);
                        break;
                    case LantavoSortFilesBy.Display_DisplayNumber:
                        jobItem.JobFiles.ReorderCollection<LantavoJobFile, string>((jp) => { return jp?.OriginalFileName ?? String.Empty; }, useDescendingOrder);
                        break;
                    case LantavoSortFilesBy.Hardcopy_FileName:
                        jobItem.JobFiles.ReorderCollection<LantavoJobFile, string>((jp) =>
                        { return LantavoPath.GetFileName(jp?.OriginalFileName ?? String.Empty); }, useDescendingOrder);
                        break;
                    case LantavoSortFilesBy.Hardcopy_DirectoryName:
                        jobItem.JobFiles.ReorderCollection<LantavoJobFile, string>((jp) =>
                        { return LantavoPath.GetDirectoryName(jp?.OriginalFileName ?? String.Empty); }, useDescendingOrder);
                        break;
                    case LantavoSortFilesBy.Hardcopy_FilenameNoExt:
                        jobItem.JobFiles.ReorderCollection<LantavoJobFile, string>((jp) =>
                        { return jp?.OriginalFileNameOnly??String.Empty; }, useDescendingOrder);
                        break;
                    case LantavoSortFilesBy.Hardcopy_Extention:
                        jobItem.JobFiles.ReorderCollection<LantavoJobFile, string>((jp
                            ) => { return jp?.OriginalFileExtensionOnly ?? String.Empty; }, useDescendingOrder);
                        break;
                    case LantavoSortFilesBy.Area_PrintSize:
                        // JobPages is what gets null-checked here, while the key is read from
                        // AllJobAreas.
                        jobItem.JobFiles.ReorderCollection<LantavoJobFile, double>((jf)
                            => { return jf?.JobPages == null ? 0 : jf.AllJobAreas().CalculateUnitaryPrintSize().Width; }, useDescendingOrder);
                        break;
                    case LantavoSortFilesBy.Logical_JobAreasCount:
                        jobItem.JobFiles.ReorderCollection<LantavoJobFile, int>((jf) => { return jf?.AllJobPanels()?.CalculateUnitaryCopyCount() ?? 0; }, useDescendingOrder);
                        break;
                    case LantavoSortFilesBy.Hardcopy_PageCount:
                        jobItem.JobFiles.ReorderCollection<LantavoJobFile, int>((jf) => { return jf?.FileDetail.TotalNumberOfPages ?? 0; }, useDescendingOrder);
                        break;
                    default:
                        return;
                }
            }
        }

        private static string CreatePlacementKey(LantavoUnitaryPlacementSetting placementSetting)
        {
            // A null setting and CenterRollIfNecessary both give the empty key, so these pages
            // sort together.
            if (placementSetting == null || placementSetting.PlacementMode == LantavoPlacementMode.CenterRollIfNecessary)
                return String.Empty;
            string key = String.Empty;
            // placement mode
            key += (int)placementSetting.PlacementMode;
            // The key is the numeric placement mode, with "_" and the anchor value added for the
            // two anchor modes. For example, mode 2 with anchor 3 gives "2_3". Keys compare as
            // strings, so "10" sorts before "2".
            if (placementSetting.PlacementMode == LantavoPlacementMode.AnchorToRoll)
            {
                // anchor roll
                key += "_" + ((int)placementSetting.AnchorRoll);
            }
            else if (placementSetting.PlacementMode == LantavoPlacementMode.AnchorToPage)
            {
                // anchor page
                key += "_" + ((int)placementSetting.AnchorPage);
            }
            // return key
            return key;
        }
    }
}
