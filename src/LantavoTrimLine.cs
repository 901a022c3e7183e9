namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Trim line drawn around a printed area.
    /// </summary>
    public enum LantavoTrimLine
    {
        /// <summary>
        /// Not set: the value of a new object, named so that DataContract serialization can write it.
        /// </summary>
        Undefined = 0
    }
}
