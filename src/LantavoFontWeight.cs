namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Weight of a font. ParseFontProperty looks for the member names in a font string, so they
    /// are the words such a string uses. It takes the first member in this order whose name occurs,
    /// so Normal comes last and "Bold Italic Normal" gives Bold.
    /// </summary>
    public enum LantavoFontWeight
    {
        Medium,
        Bold,
        Normal
    }
}
