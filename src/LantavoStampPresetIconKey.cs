namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for a stamp preset in lists.
    /// </summary>
    public enum LantavoStampPresetIconKey
    {
    }
}
