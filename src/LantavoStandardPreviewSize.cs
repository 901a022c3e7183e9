namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Standard sizes of a page preview.
    /// </summary>
    public enum LantavoStandardPreviewSize
    {
        Thumbnail,
        Preview,

        /// <summary>
        /// Same as <see cref="Thumbnail"/> (the file's thumbnail).
        /// </summary>
        Page = Thumbnail,

        /// <summary>
        /// Same as <see cref="Preview"/> (the file's simple preview).
        /// </summary>
        Simple = Preview
    }
}
