using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Placement defaults of a printer: roll anchor, autorotation and the media it may waste.
    /// </summary>
    [DataContract]
    public class LantavoPlacement
    {
        [DataMember]
        public LantavoAnchorRoll AnchorRoll { get; set; }

        [DataMember]
        public LantavoAutoRotation AutoRotation { get; set; }

        /// <summary>
        /// In millimetres; -1 when unknown.
        /// </summary>
        [DataMember]
        public double MaximumWastage { get; set; }
    }
}
