namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Keys to sort the files of a job item by.
    /// </summary>
    public enum LantavoSortFilesBy
    {
        Hardcopy_FileSize,
        Display_DisplayNumber,
        Hardcopy_FileName,
        Hardcopy_DirectoryName,
        Hardcopy_FilenameNoExt,
        Hardcopy_Extention,
        Area_PrintSize,
        Logical_JobAreasCount,
        Hardcopy_PageCount
    }
}
