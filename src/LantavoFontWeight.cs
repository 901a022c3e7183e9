namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Weight of a font. ParseFontProperty looks for the member names in a font string, so they
    /// are the words such a string uses.
    /// </summary>
    public enum LantavoFontWeight
    {
        Normal,
        Medium,
        Bold
    }
}
