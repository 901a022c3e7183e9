namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Format of the image data of a submitted file.
    /// </summary>
    public enum LantavoImageDataFormat
    {
        /// <summary>
        /// Not set: the value of a new object, named so that DataContract serialization can write it.
        /// </summary>
        Undefined = 0
    }
}
