namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// How a limit of a <see cref="LantavoMillimeterRange"/> bounds its values.
    /// </summary>
    public enum LantavoRangeValueState
    {
        Unknown,

        /// <summary>
        /// The limit is open.
        /// </summary>
        Undefined,
        Included,
        Excluded
    }
}
