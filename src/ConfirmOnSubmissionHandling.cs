namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// How a comparison treats values that are confirmed on submission. The members are the names
    /// of the file-output compression; the names of the other versions stand for the same values.
    /// </summary>
    public enum ConfirmOnSubmissionHandling
    {
        /// <summary>
        /// The values are compared; the confirm flags are not.
        /// </summary>
        AlwaysBaseOnValues,

        /// <summary>
        /// The values are compared unless they are confirmed on submission.
        /// </summary>
        BaseOnValuesUnlessOneIsConfirmed,

        /// <summary>
        /// The values and the confirm flags are compared.
        /// </summary>
        IncludeProperty,

        KeepsValue = AlwaysBaseOnValues,
        AlwaysEnabled = AlwaysBaseOnValues,
        Free = AlwaysBaseOnValues,

        IfThisNotSet = BaseOnValuesUnlessOneIsConfirmed,
        ConditionalEnabled = BaseOnValuesUnlessOneIsConfirmed,
        Never = BaseOnValuesUnlessOneIsConfirmed,

        FixedPropertiesOnly = IncludeProperty,
        AlwaysDisabled = IncludeProperty,
        Always = IncludeProperty,
        Critical = IncludeProperty
    }
}
