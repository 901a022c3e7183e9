namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Reference point on a page: one of nine positions.
    /// </summary>
    public enum LantavoAnchorPage
    {
        None = 0,
        TopLeft = 1,
        Top = 2,
        TopRight = 3,
        LeftCenter = 4,
        Center = 5,
        RightCenter = 6,
        BottomLeft = 7,
        Bottom = 8,
        BottomRight = 9,
        Origin = 10,

        /// <summary>
        /// The values of a multi-selection differ.
        /// </summary>
        NonUnitary = 11,

        /// <summary>
        /// Same as <see cref="Top"/>.
        /// </summary>
        TopCenter = Top,
        TOP = Top,

        /// <summary>
        /// Same as <see cref="LeftCenter"/>.
        /// </summary>
        CenterLeft = LeftCenter,

        /// <summary>
        /// Same as <see cref="Center"/>.
        /// </summary>
        CenterCenter = Center,
        InTheMiddle = Center,
        MiddleMiddle = Center,
        MiddleCenter = Center,
        CENTER = Center,

        /// <summary>
        /// Same as <see cref="RightCenter"/>.
        /// </summary>
        CenterRight = RightCenter,

        /// <summary>
        /// Same as <see cref="Bottom"/>.
        /// </summary>
        BottomCenter = Bottom,

        /// <summary>
        /// Same as <see cref="None"/>.
        /// </summary>
        UNDEFINED = None
    }
}
