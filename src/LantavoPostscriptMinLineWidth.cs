namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Minimum line width of PostScript rendering; Auto is still to be resolved.
    /// </summary>
    public enum LantavoPostscriptMinLineWidth
    {
        Auto
    }
}
