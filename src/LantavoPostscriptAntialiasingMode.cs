namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Antialiasing of text and graphics in PostScript rendering.
    /// </summary>
    public enum LantavoPostscriptAntialiasingMode
    {
        No
    }
}
