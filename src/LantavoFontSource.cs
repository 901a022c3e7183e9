namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Where a font comes from.
    /// </summary>
    public enum LantavoFontSource
    {
    }
}
