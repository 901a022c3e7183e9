namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Kind of a job template.
    /// </summary>
    public enum LantavoTemplateType
    {
        /// <summary>
        /// Not set: the value of a new object, named so that DataContract serialization can write it.
        /// </summary>
        Undefined = 0
    }
}
