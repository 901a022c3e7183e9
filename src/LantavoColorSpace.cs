namespace De.Lantavo.Common
{
    /// <summary>
    /// Colour space found by a colour space scan job.
    /// </summary>
    public enum LantavoColorSpace
    {
        /// <summary>
        /// Not set: the value of a new object, named so that DataContract serialization can write it.
        /// </summary>
        Undefined = 0
    }
}
