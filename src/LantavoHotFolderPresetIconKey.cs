namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for a hot-folder preset in lists.
    /// </summary>
    public enum LantavoHotFolderPresetIconKey
    {
    }
}
