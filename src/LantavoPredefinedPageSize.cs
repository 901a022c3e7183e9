namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Page size ids with a fixed meaning.
    /// </summary>
    public enum LantavoPredefinedPageSize
    {
        /// <summary>
        /// The page size is given in millimetres instead of by id.
        /// </summary>
        Custom = -2
    }
}
