namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for a folding preset in lists.
    /// </summary>
    public enum LantavoFoldingPresetIconKey
    {
        Default
    }
}
