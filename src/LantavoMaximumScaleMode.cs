namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Which edge is scaled to the medium when scaling by <see cref="LantavoScaleBy.Desktop"/>.
    /// </summary>
    public enum LantavoMaximumScaleMode
    {
        Any = 0,
        Width = 1,
        LongEdge = 2,
        ShortEdge = 3,

        /// <summary>
        /// Counts as invalid for maximum scaling.
        /// </summary>
        Unlimited = 4,

        /// <summary>
        /// The values of a multi-selection differ.
        /// </summary>
        NonUnitary = 5,

        /// <summary>
        /// Same as <see cref="Width"/>: the medium as it is, without turning.
        /// </summary>
        MaximumMediaSize = Width,

        /// <summary>
        /// Same as <see cref="LongEdge"/>: the image may be turned on the medium.
        /// </summary>
        MaximumMediaSizeTurned = LongEdge
    }
}
