namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for a font entry in lists.
    /// </summary>
    public enum LantavoFontEntryIconKey
    {
    }
}
