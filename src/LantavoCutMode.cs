namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Cut mode of a scan.
    /// </summary>
    public enum LantavoCutMode
    {
        /// <summary>
        /// Not set: the value of a new object, named so that DataContract serialization can write it.
        /// </summary>
        Undefined = 0
    }
}
