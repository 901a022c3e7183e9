namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Orientation of a page or size. Undefined is the default value, distinct from Portrait and
    /// Landscape.
    /// </summary>
    public enum LantavoOrientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,

        /// <summary>
        /// Takes the orientation of the reference rectangle.
        /// </summary>
        Automatic = 3,

        /// <summary>
        /// Takes the opposite of the reference rectangle's orientation.
        /// </summary>
        AntivegetativeAutomatic = 4,

        /// <summary>
        /// The values of a multi-selection differ.
        /// </summary>
        Mixed = 5,
        ReversePortrait = 6,
        ReverseLandscape = 7,

        /// <summary>
        /// Same as <see cref="Undefined"/>.
        /// </summary>
        UNDEFINED = Undefined,

        /// <summary>
        /// Same as <see cref="Automatic"/>.
        /// </summary>
        Original = Automatic,
        Auto = Automatic,
        DEFAULT = Automatic,

        /// <summary>
        /// Same as <see cref="AntivegetativeAutomatic"/>.
        /// </summary>
        Even = AntivegetativeAutomatic,

        /// <summary>
        /// Same as <see cref="Mixed"/>.
        /// </summary>
        MIXED = Mixed,
        NonUnitary = Mixed
    }
}
