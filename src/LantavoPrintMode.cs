using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A print mode of a media with its versions and tags.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoPrintMode
    {
        public LantavoPrintMode()
        {
            PrintModeVersions = new Collection<LantavoPrintModeVersion>();
            SystemTags = new Collection<int>();
            UserTags = new Collection<int>();
        }

        #region public properties

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public Collection<LantavoPrintModeVersion> PrintModeVersions { get; private set; }

        [DataMember]
        public Collection<int> SystemTags { get; private set; }

        [DataMember]
        public Collection<int> UserTags { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// The first active version, or null if no version is active.
        /// </summary>
        public LantavoPrintModeVersion ActivePrintModeVersion()
        {
            return PrintModeVersions.FirstOrDefault(x => x.IsActive);
        }

        #endregion
    }
}
