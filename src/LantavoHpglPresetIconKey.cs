namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for an HPGL preset in lists.
    /// </summary>
    public enum LantavoHpglPresetIconKey
    {
    }
}
