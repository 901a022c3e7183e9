namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Where the output lies across the width of the medium. None skips the placement.
    /// </summary>
    public enum LantavoAnchorRoll
    {
        None = 0,
        Inside = 1,
        Center = 2,
        Outside = 3,

        /// <summary>
        /// Takes the default anchor of the printer.
        /// </summary>
        Default = 4,
        UseRollEnd = 5,

        /// <summary>
        /// The values of a multi-selection differ.
        /// </summary>
        NonUnitary = 6,

        /// <summary>
        /// Same as <see cref="Inside"/>.
        /// </summary>
        LeftBound = Inside,
        ANCHOR_LEFT_TOP = Inside,
        ANCHOR_LEFT_BOTTOM = Inside,

        /// <summary>
        /// Same as <see cref="Center"/>.
        /// </summary>
        InTheMiddle = Center,

        /// <summary>
        /// Same as <see cref="Outside"/>.
        /// </summary>
        RightBound = Outside,

        /// <summary>
        /// Same as <see cref="None"/>.
        /// </summary>
        Undefined = None,
        UNDEFINED = None
    }
}
