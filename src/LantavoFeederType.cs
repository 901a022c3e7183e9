namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// How the medium of a job area is fed: the kind of feeder requested on the printer.
    /// </summary>
    public enum LantavoFeederType
    {
        /// <summary>
        /// No feeder type requested.
        /// </summary>
        Undefined,
        Roll,
        Sheet,
        Automatic,

        /// <summary>
        /// The feeder is chosen through the requested media size id.
        /// </summary>
        MediaSizeId,

        /// <summary>
        /// Passing value while the feeder type and media size id change together.
        /// </summary>
        Ignore,

        /// <summary>
        /// Same as <see cref="Undefined"/>.
        /// </summary>
        NotSet = Undefined,

        /// <summary>
        /// Same as <see cref="Undefined"/>.
        /// </summary>
        Unspecified = Undefined,

        /// <summary>
        /// Same as <see cref="Undefined"/>.
        /// </summary>
        NotUsed = Undefined,

        /// <summary>
        /// Same as <see cref="Roll"/>.
        /// </summary>
        RollFeeder = Roll,

        /// <summary>
        /// Same as <see cref="Roll"/>: a roll chosen by its media size.
        /// </summary>
        RollMediaSizeSelection = Roll,

        /// <summary>
        /// Same as <see cref="MediaSizeId"/>.
        /// </summary>
        ManualMediaSizeSelection = MediaSizeId
    }
}
