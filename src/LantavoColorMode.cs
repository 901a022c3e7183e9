namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Colour mode of a print or scan setting. The members are the names of the print-quality and
    /// filter-chain code; the names of other versions stand for the same values.
    /// </summary>
    public enum LantavoColorMode
    {
        /// <summary>
        /// Not set; also the non-unitary value of a multi-selection.
        /// </summary>
        Undefined,

        /// <summary>
        /// Resolved from the page when the job is printed.
        /// </summary>
        Auto,

        /// <summary>
        /// Black and white; a print setting uses its gray filter chain.
        /// </summary>
        BlackWhite,

        /// <summary>
        /// Grayscale; a print setting uses its black filter chain.
        /// </summary>
        GrayScale,

        Color,
        Hightlight,
        NeedlePoint,
        Coarse,
        Fine,

        /// <summary>
        /// Same as <see cref="Auto"/>.
        /// </summary>
        Automatic = Auto,

        /// <summary>
        /// Same as <see cref="BlackWhite"/>.
        /// </summary>
        BlackAndWhite = BlackWhite,
        Monochrome = BlackWhite,
        Mono = BlackWhite,
        ColorMode_bw = BlackWhite,

        /// <summary>
        /// Same as <see cref="BlackWhite"/>: the unitary print-quality setting reads the gray
        /// filter chain for it.
        /// </summary>
        GrayPlain = BlackWhite,

        /// <summary>
        /// Same as <see cref="GrayScale"/>.
        /// </summary>
        Gray = GrayScale,
        Greyscale = GrayScale,
        ColorMode_gray = GrayScale,

        /// <summary>
        /// Same as <see cref="Color"/>.
        /// </summary>
        ColorMode_color = Color
    }
}
