namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Nesting of a print job's areas on the roll. NestOneUp places each image once, without
    /// nesting; Nest2Up prints two-up. NestNone matches no choice of the UI and marks differing
    /// modes in a multi-selection.
    /// </summary>
    public enum LantavoNestMode
    {
        NestNone,
        NestOneUp,
        Nest2Up,

        /// <summary>
        /// Name used by the print setting for <see cref="NestOneUp"/>.
        /// </summary>
        WithoutNesting = NestOneUp,

        /// <summary>
        /// Name used by the print setting for <see cref="NestOneUp"/>.
        /// </summary>
        Off = NestOneUp
    }
}
