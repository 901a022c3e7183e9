namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Colour of a colorant plane.
    /// </summary>
    public enum LantavoColorantColor
    {
        /// <summary>
        /// Not set: the value of a new object, named so that DataContract serialization can write it.
        /// </summary>
        Undefined = 0
    }
}
