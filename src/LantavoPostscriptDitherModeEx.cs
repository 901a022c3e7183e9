namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Dither mode of PostScript rendering; Unknown is still to be resolved.
    /// </summary>
    public enum LantavoPostscriptDitherModeEx
    {
        Unknown
    }
}
