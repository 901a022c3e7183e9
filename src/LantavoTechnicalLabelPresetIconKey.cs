namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for a technical-label preset in lists.
    /// </summary>
    public enum LantavoTechnicalLabelPresetIconKey
    {
    }
}
