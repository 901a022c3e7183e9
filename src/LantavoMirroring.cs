namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Mirroring of an image. Horizontally swaps left and right.
    /// </summary>
    public enum LantavoMirroring
    {
        Undefined = -1,
        Normal = 0,
        Horizontally = 1,

        /// <summary>
        /// Mirror axes the scaling placement providers do not take.
        /// </summary>
        Horizontal = 2,
        Vertical = 3,

        /// <summary>
        /// Same as <see cref="Normal"/>.
        /// </summary>
        NoMirroring = Normal,

        /// <summary>
        /// Same as <see cref="Horizontally"/>.
        /// </summary>
        Mirrored = Horizontally,

        /// <summary>
        /// Same as <see cref="Undefined"/>: the marker for a mixed multi-selection.
        /// </summary>
        UnitaryUndefinedValue = Undefined
    }
}
