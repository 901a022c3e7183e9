namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Type of a submitted file.
    /// </summary>
    public enum LantavoFileType
    {
        TIFF,
        JPEG,
        BITMAP,
        PDF,
        PLT,
        POSTSCRIPT,
        Zpl,
        Proofset,

        /// <summary>
        /// Same as <see cref="POSTSCRIPT"/>.
        /// </summary>
        Ps = POSTSCRIPT,

        /// <summary>
        /// Same as <see cref="PDF"/>.
        /// </summary>
        Pdf = PDF,

        /// <summary>
        /// Same as <see cref="TIFF"/>.
        /// </summary>
        Tif = TIFF,

        /// <summary>
        /// Same as <see cref="JPEG"/>.
        /// </summary>
        Jpg = JPEG
    }
}
