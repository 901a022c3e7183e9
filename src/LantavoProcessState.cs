namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Active state of job objects, read and written over a multi-selection.
    /// </summary>
    public enum LantavoProcessState
    {
        Undefined,
        Enabled,
        Disabled,

        /// <summary>
        /// No single state: null input or objects that disagree.
        /// </summary>
        NotSet,
        Finished,

        /// <summary>
        /// Same as <see cref="Enabled"/>.
        /// </summary>
        Active = Enabled,

        /// <summary>
        /// Same as <see cref="Disabled"/>.
        /// </summary>
        NotActive = Disabled,

        /// <summary>
        /// Same as <see cref="NotSet"/>.
        /// </summary>
        UnitaryUndefinedValue = NotSet
    }
}
