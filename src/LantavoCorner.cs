namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Corner of a drawing where its legend lies.
    /// </summary>
    public enum LantavoCorner
    {
        None = 0,

        /// <summary>
        /// The corner is not known yet.
        /// </summary>
        Inherit = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        SSE = 6,
        SSW = 7,

        /// <summary>
        /// Same as <see cref="TopRight"/>.
        /// </summary>
        NE = TopRight,

        /// <summary>
        /// Same as <see cref="BottomRight"/>.
        /// </summary>
        SE = BottomRight,

        /// <summary>
        /// Same as <see cref="BottomLeft"/>.
        /// </summary>
        SW = BottomLeft
    }
}
