using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The print modes a media version offers for the given colorant types.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoMediaColorantCompatibility
    {
        public LantavoMediaColorantCompatibility()
        {
            PrintModes = new Collection<LantavoPrintMode>();
        }

        #region public properties

        [DataMember]
        public LantavoColorantTypes ColorantTypes { get; set; }

        [DataMember]
        public Collection<LantavoPrintMode> PrintModes { get; private set; }

        #endregion
    }
}
