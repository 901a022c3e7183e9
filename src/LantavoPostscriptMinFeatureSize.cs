namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Minimum feature size of PostScript rendering; Auto is still to be resolved.
    /// </summary>
    public enum LantavoPostscriptMinFeatureSize
    {
        Auto
    }
}
