using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Contains the data for a 'Technical Label' plugin preset.
    /// </summary>
    [DataContract]
    public class LantavoTechnicalLabelPreset : LantavoListEntry<LantavoTechnicalLabelPreset, LantavoTechnicalLabelPresetIconKey>
    {
        /// <summary>
        /// Contains the current set of setting values for the 'Technical Label' plugin
        /// </summary>
        [DataMember]
        public LantavoTechnicalLabel Setting { get; private set; } = new LantavoTechnicalLabel();

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoTechnicalLabelPreset"/> class.
        /// </summary>
        public LantavoTechnicalLabelPreset()
        {
            // Marks every new instance as a plugin preset tag, as the list base class expects.
            TagType = LantavoTagType.PluginPreset;
        }

        /// <summary>
        /// Determines whether the specified object is equal to this one. Only the values are compared, not the reference to the object.
        /// The ignoreIsActive and ignoreId are important if persistence and cloning is affected
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <param name="ignoreId">if set to <c>true</c> do not check the IDs.</param>
        /// <param name="ignoreIsActive">if set to <c>true</c> [ignore is active].</param>
        /// <returns>
        ///   <c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool ValueEquals(LantavoTechnicalLabelPreset other, bool ignoreId, bool ignoreIsActive)
        {
            // The base compares the list-entry metadata; the id and active flags are skipped there
            // as requested.
            if (!ValueEqualsBase(other, ignoreId, ignoreIsActive)) return false;
			// The id flag is passed on so the nested setting ignores its own id in the same cases.
			if (!Setting.ValueEquals(other.Setting, ignoreId)) return false;
			return true;
        }
        /// <summary>
        /// Determines whether the content of the specified object is equal to this one. Only the writable properties are checked, not the reference to the object and no meta-data.
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <returns>
        ///   <c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool ContentEquals(LantavoTechnicalLabelPreset other)
        {
            // Unlike ValueEquals, only the setting is compared, so two presets with different
            // names or ids can still have equal content.
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // An exact type match is required, so a derived preset never counts as equal to a base
            // one.
            if (GetType() != other.GetType())
                return false;
            if (!Setting.ContentEquals(other.Setting)) return false;

            return true;
        }

        /// <summary>
        /// Copies the content from another entry. Only the writable properties are copied, not the reference to the object and no meta-data.
        /// Used to copy the properties of an preset before changing it without changing the actually preset object.
        /// </summary>
        /// <param name="sourceEntry">The source entry.</param>
        /// <param name="ignoreId">if set to <c>true</c> do not copy the Id.</param>
        public override bool CopyContentFrom(LantavoTechnicalLabelPreset sourceEntry, bool ignoreId)
        {
            // If the base copy fails, the setting is left as it was and false is returned.
            if (!CopyContentFromBase(sourceEntry, ignoreId)) return false;

            // Values are copied into the existing Setting object, so outside references to it
            // remain valid.
            Setting.CopyContentFrom(sourceEntry.Setting);
            return true;
        }

        public override string ToString()
        {
            // The display name is what a bound list shows.
            return DisplayName;
        }
    }
}
