namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon of a media preset list entry.
    /// </summary>
    public enum LantavoMediaPresetIconKey
    {
    }
}
