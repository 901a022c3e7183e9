namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for a page size, page size group or main group in lists.
    /// </summary>
    public enum LantavoPageSizeIconKey
    {
    }
}
