using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// One version of a <see cref="LantavoPrintMode"/> with its rendering and printing resolution.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoPrintModeVersion
    {
        #region public properties

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public int RenderDpi { get; set; }

        [DataMember]
        public double ResolutionX { get; set; }

        [DataMember]
        public double ResolutionY { get; set; }

        #endregion
    }
}
