namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Tells a content copy or comparison whether to take all properties or only a part of them.
    /// </summary>
    public enum LantavoFullPartialMode
    {
        /// <summary>
        /// All properties, navigation properties included.
        /// </summary>
        Full,
        /// <summary>
        /// Only a part of the properties; which part is up to the class.
        /// </summary>
        Partial
    }
}
