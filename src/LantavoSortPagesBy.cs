/*
 * Lists the keys that a job item's pages can be sorted by. No member has an explicit value, so
 * each takes its place in the list as its number, from 0 for Hardcopy_FileSize to 22 for
 * Media_JobMediaInfoSubsetDisplayName.
 */
namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Keys to sort the pages of a job item by.
    /// </summary>
    public enum LantavoSortPagesBy
    {
        /// <summary>
        /// Inserting or reordering a member shifts the number of every later one, so any number
        /// stored from this enum would then name a different key.
        /// </summary>
        Hardcopy_FileSize,
        Display_DisplayNumber,
        Hardcopy_FileName,
        Hardcopy_DirectoryName,
        Hardcopy_Width,
        Area_PrintSize,
        Area_Quality,
        Hardcopy_PageIndex,
        Logical_JobAreasCount,
        Disposition_Mirroring,
        PrintSetting_QualityPresetDisplayName,
        Scaling_FactorPreset,
        Disposition_PlacementMode,
        HpglPresetDisplayName,
        PsPresetDisplayName,
        Disposition_IgnoreWastage,
        Logical_GarmentsCount,
        PrintSetting_PrintState,
        FeederMediaSizeId,
        Disposition_UserRotation,
        Media_JobMediaStampPresetDisplayName,
        Media_FoldingPresetDisplayName,
        Media_JobMediaInfoSubsetDisplayName
    }
}
