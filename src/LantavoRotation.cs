namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Quarter turns of an image. The Clockwise values equal the rotation counter of
    /// <see cref="LantavoMillimeterStackedRectangles"/> (0 to 4).
    /// </summary>
    public enum LantavoRotation
    {
        Undefined = -1,
        Clockwise0 = 0,
        Clockwise90 = 1,
        Clockwise180 = 2,
        Clockwise270 = 3,
        Clockwise360 = 4,

        /// <summary>
        /// Lets the super provider choose between the unrotated and a turned result.
        /// </summary>
        AutoRotation = 5,

        /// <summary>
        /// User rotations the scaling placement providers do not take.
        /// </summary>
        Left = 6,
        Right = 7,

        /// <summary>
        /// Same as <see cref="Clockwise0"/>.
        /// </summary>
        None = Clockwise0,
        NoRotation = Clockwise0,
        R0 = Clockwise0,

        /// <summary>
        /// Same as <see cref="Clockwise90"/>.
        /// </summary>
        PositiveRotation = Clockwise90,
        Rotate90Degrees = Clockwise90,
        Angle90 = Clockwise90,
        R90 = Clockwise90,
        Degrees90 = Clockwise90,
        Deg90 = Clockwise90,
        Rotate90Clockwise = Clockwise90,

        /// <summary>
        /// Same as <see cref="Clockwise180"/>.
        /// </summary>
        Rotation180 = Clockwise180,
        Rotate180Degrees = Clockwise180,
        Angle180 = Clockwise180,
        R180 = Clockwise180,
        Rotated180 = Clockwise180,
        Rotate180 = Clockwise180,

        /// <summary>
        /// Same as <see cref="Clockwise270"/>.
        /// </summary>
        NegativeRotation = Clockwise270,
        Rotate270Degrees = Clockwise270,
        Angle270 = Clockwise270,
        R270 = Clockwise270,
        Degrees270 = Clockwise270,
        Deg270 = Clockwise270,
        Rotate90CounterClockwise = Clockwise270,

        /// <summary>
        /// Same as <see cref="Clockwise360"/>.
        /// </summary>
        Angle360 = Clockwise360,

        /// <summary>
        /// Same as <see cref="Undefined"/>: the marker for a mixed multi-selection.
        /// </summary>
        UnitaryUndefinedValue = Undefined
    }
}
