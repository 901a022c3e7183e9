using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// One version of a <see cref="LantavoMediaInfo"/>: its media type and the colorant compatibilities it offers.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoMediaInfoVersion
    {
        public LantavoMediaInfoVersion()
        {
            MediaColorantCompatibilities = new Collection<LantavoMediaColorantCompatibility>();
        }

        #region public properties

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public LantavoMediaType MediaType { get; set; }

        [DataMember]
        public Collection<LantavoMediaColorantCompatibility> MediaColorantCompatibilities { get; private set; }

        #endregion
    }
}
