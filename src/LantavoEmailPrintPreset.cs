using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    [DataContract]
    public class LantavoEmailPrintPreset : LantavoListEntry<LantavoEmailPrintPreset, LantavoEmailPrintPresetIconKey>
    {
        #region Property: Setting
        public const string SettingPropertyName = "Setting";

        private LantavoEmailPrintSetting _setting;
        [DataMember]
        public LantavoEmailPrintSetting Setting
        {
            get { return _setting; }
            // Null is ignored and the current Setting is kept. Any non-null value raises
            // PropertyChanged, even when it is the same instance.
            private set
            {
                if (value != null)
                {
                    _setting = value;
                    OnPropertyChanged(SettingPropertyName);
                }
            }
        }
        #endregion

        public LantavoEmailPrintPreset()
        {
            // Starting with a fresh setting lets the compare and copy methods read Setting without
            // a null check.
            this.Setting = new LantavoEmailPrintSetting();
        }

        /// <summary>
        /// Returns "true" if all values of the other entry are identical with this class.
        /// Note that the ID values, as well as the "IsActive" values may be treated as
        /// specially if directed by the parameters.
        /// </summary>
        /// <param name="other">The other entry</param>
        /// <param name="ignoreId">If Id values should be handled specially (compare "NoId" values)
        /// by the comparer</param>
        /// <param name="ignoreIsActive">If "IsActive" values should be handled specially
        /// (just treat as "true") by the comparer</param>
        /// <returns>True if all values of the other class are identical with this.
        /// Note that the ID values, as well as the "IsActive" values may be treated as 
        /// specially if directed by the parameters.</returns>
        public override bool ValueEquals(LantavoEmailPrintPreset other, bool ignoreId, bool ignoreIsActive)
        {
            if (this.ValueEqualsBase(other, ignoreId, ignoreIsActive) == false) { return false; }
            // Only ignoreId is passed on to the setting. ignoreIsActive applies to the base values
            // alone.
            if (Setting.ValueEquals(other.Setting, ignoreId) == false) { return false; }
            return true;
        }

        /// <summary>
        /// Compares the contents of two LantavoEmailPrintPreset - displaynames are surpressed, This is a reference type!
        /// </summary>
        /// <remarks>Contrary to the functions ValueEquals, this function - like its .NET counterpart - treat
        /// a null object as "not equals". Only if the other object is not
        /// null a comparison is performed</remarks>
        /// <param name="other">(optional) the object to be compared to
        /// this.</param>
        /// <returns>True if the value of "this" object is (at least also) referencing th same object as "other",
        /// or if all values of both objects are evaluated as identical</returns>
        public override bool ContentEquals(LantavoEmailPrintPreset other)
        {
            if (other == null) { return false; } // NOTE: We expect that neither object is null at any time
            if (object.ReferenceEquals(this, other) == true) { return true; } // NOTE: Reference equality
            if (this.GetType() != other.GetType()) { return false; } // NOTE: Here this should never happen
            // Id and IsActive are not compared here either, so only the setting decides the
            // result.
            if (this.Setting.ContentEquals(other.Setting) == false) { return false; }
            return true;
        }

        /// <summary>
        /// Sets all values of this object to the values of another.
        /// </summary>
        /// <param name="sourceEntry">The object from which all values are taken from</param>
        /// <param name="ignoreId">If the ID value should be left untouched</param>
        /// <returns>True if the base values could be copied and the setting has been copied</returns>
        public override bool CopyContentFrom(LantavoEmailPrintPreset sourceEntry, bool ignoreId)
        {
            // If the base copy fails, the method returns before sourceEntry.Setting is read. The
            // content is copied into the existing Setting object, so references to it stay valid.
            if (this.CopyContentFromBase(sourceEntry, ignoreId) == false) { return false; }
            this.Setting.CopyContent(sourceEntry.Setting);
            return true;
        }
    }
}
