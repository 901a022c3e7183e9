namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Which value of the scaling setting decides the scaling factor.
    /// </summary>
    public enum LantavoScaleBy
    {
        /// <summary>
        /// No scaling; the scaling setting counts as invalid.
        /// </summary>
        Passthrough = 0,
        Factor = 1,
        Width = 2,
        Height = 3,
        LongEdge = 4,
        ShortEdge = 5,

        /// <summary>
        /// Scales to the medium as far as the maximum scale mode allows.
        /// </summary>
        Desktop = 6,

        /// <summary>
        /// Scales to a page size, predefined or custom.
        /// </summary>
        Custom = 7,

        /// <summary>
        /// The super provider ranks the results by the visible print area.
        /// </summary>
        PrintArea = 8,

        /// <summary>
        /// The values of a multi-selection differ.
        /// </summary>
        NonUnitary = 9,

        /// <summary>
        /// Same as <see cref="Factor"/>.
        /// </summary>
        FixedScalingFactor = Factor,

        /// <summary>
        /// Same as <see cref="Width"/>.
        /// </summary>
        FixedWidth = Width,

        /// <summary>
        /// Same as <see cref="Height"/>.
        /// </summary>
        FixedHeight = Height,

        /// <summary>
        /// Same as <see cref="LongEdge"/>.
        /// </summary>
        LongestSide = LongEdge,

        /// <summary>
        /// Same as <see cref="ShortEdge"/>.
        /// </summary>
        ShortestSide = ShortEdge,

        /// <summary>
        /// Same as <see cref="Desktop"/>.
        /// </summary>
        MaximumScale = Desktop,
        FitToMedia = Desktop,

        /// <summary>
        /// Same as <see cref="Custom"/>.
        /// </summary>
        SizePredefined = Custom,
        FixedPageSize = Custom
    }
}
