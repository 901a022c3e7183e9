/*
 * Describes one catalogue media as a data contract record: identity and display fields plus three
 * collections holding its versions, system tag ids and user tag ids. IsReference makes the
 * serializer write an instance shared in several places once and refer to it elsewhere, so shared
 * versions keep their sharing after a round trip.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A media (swatchbook) of the media catalogue with its versions and tags.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoMediaInfo
    {
        public LantavoMediaInfo()
        {
            // The collections are filled in place; with private setters callers can add or remove
            // items but not swap the collection itself.
            MediaInfoVersions = new Collection<LantavoMediaInfoVersion>();
            SystemTags = new Collection<int>();
            UserTags = new Collection<int>();
        }

        #region public properties

        [DataMember]
        public long MediaId { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string LocalizationKey { get; set; }

        [DataMember]
        public LantavoMediaCreator Creator { get; set; }

        [DataMember]
        public bool IsFavorite { get; set; }

        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// The path of the file this media was read from.
        /// </summary>
        [DataMember]
        public string PhysicalPath { get; set; }

        [DataMember]
        public Collection<LantavoMediaInfoVersion> MediaInfoVersions { get; private set; }

        [DataMember]
        public Collection<int> SystemTags { get; private set; }

        [DataMember]
        public Collection<int> UserTags { get; private set; }

        #endregion
    }
}
