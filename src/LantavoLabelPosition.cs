namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Position of a label on the print; NonUnitary marks differing positions in a multi-selection.
    /// </summary>
    public enum LantavoLabelPosition
    {
        NonUnitary = -1,

        /// <summary>
        /// Not set: the value of a new object, named so that DataContract serialization can write it.
        /// </summary>
        Undefined = 0
    }
}
