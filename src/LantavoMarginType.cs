namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Which printer margins a border is asked for.
    /// </summary>
    public enum LantavoMarginType
    {
        StandardMargin,
        SeparateMargin,

        /// <summary>
        /// Same as <see cref="SeparateMargin"/> (cropping on the printer margins).
        /// </summary>
        Printable = SeparateMargin,

        /// <summary>
        /// Same as <see cref="StandardMargin"/>.
        /// </summary>
        Overall = StandardMargin
    }
}
