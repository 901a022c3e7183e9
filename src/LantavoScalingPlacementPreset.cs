/*
 * Holds one scaling and placement setting as a list entry tagged as ScalingPlacement, with value
 * comparison, content comparison and content copying that first go through base-class helpers
 * where the class has them and then through the setting.
 */
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract]
    public class LantavoScalingPlacementPreset : LantavoListEntry<LantavoScalingPlacementPreset, LantavoScalingPlacementPresetIconKey>
    {
        public const string SettingPropertyName = "Setting";

        private LantavoScalingPlacementSetting _setting;

        [DataMember]
        public LantavoScalingPlacementSetting Setting
        {
            get { return _setting; }
            // A null assignment is ignored, so Setting keeps its old object and no change
            // notification fires.
            private set { if (value != null) { _setting = value; OnPropertyChanged(SettingPropertyName); } }
        }

        public LantavoScalingPlacementPreset() : base()
        {
            // Creating a setting here keeps Setting non-null for the comparisons and copy below,
            // which dereference it.
            Setting = new LantavoScalingPlacementSetting();
            TagType = LantavoTagType.ScalingPlacement;
        }

        public override bool ValueEquals(LantavoScalingPlacementPreset other, bool ignoreId, bool ignoreIsActive)
        {
            if (!ValueEqualsBase(other, ignoreId, ignoreIsActive))
            {
                return false;
            }

            // Only ignoreId is passed on, so the setting is compared without regard to
            // ignoreIsActive.
            if (!Setting.ValueEquals(other.Setting, ignoreId))
            {
                return false;
            }

            return true;
        }

        public override bool ContentEquals(LantavoScalingPlacementPreset other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            // No base-class check runs here, so only the runtime type and the setting content
            // decide equality.
            if (!Setting.ContentEquals(other.Setting))
            {
                return false;
            }

            return true;
        }

        public override bool CopyContentFrom(LantavoScalingPlacementPreset sourceEntry, bool ignoreId)
        {
            if (!CopyContentFromBase(sourceEntry, ignoreId))
            {
                return false;
            }

            // Copying goes into the existing Setting object instead of assigning a new one, so the
            // Setting setter and its notification are not used here.
            Setting.CopyContent(sourceEntry.Setting);

            return true;
        }
    }
}
