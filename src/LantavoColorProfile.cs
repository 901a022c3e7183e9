/*
 * A color profile list entry that adds a profile file name and an input color space to the base
 * list entry, and overrides the comparison and copy methods so these two values take part.
 */
using System;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    [DataContract]
    public class LantavoColorProfile : LantavoListEntry<LantavoColorProfile, LantavoColorProfileIconKey>
    {
        #region Properties

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public LantavoColorManagementColorSpace InputColorManagementColorSpace { get; set; }

        #endregion Properties

        #region Methods

        public override bool ValueEquals(LantavoColorProfile other, bool ignoreId, bool ignoreIsActive)
        {
            // The base values are checked first, and the two added fields are compared only when
            // that check passed.
            var result = ValueEqualsBase(other, ignoreId, ignoreIsActive);
            if (result == true)
            {
                result = result && (this.FileName == other.FileName);
                result = result && (this.InputColorManagementColorSpace == other.InputColorManagementColorSpace);
            }

            return result;
        }

        /// <summary>
        /// Unlike ValueEquals, this ignores Id and IsActive: only DisplayName, FileName and the
        /// color space count. DisplayName is compared ordinally ignoring case, while FileName uses
        /// the case-sensitive ==. So display names "Paper A" and "paper a" with the same file
        /// match, but files "a.icc" and "A.icc" do not.
        /// </summary>
        public override bool ContentEquals(LantavoColorProfile other)
        {
            if (other == null) { return false; } // NOTE: We expect that neither object is null at any time
            if (object.ReferenceEquals(this, other) == true) { return true; } // NOTE: Reference equality
            if (this.GetType() != other.GetType()) { return false; } // NOTE: Here this should never happen
            if (string.Equals(this.DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase) == false) { return false; }
            if (this.FileName != other.FileName) { return false; }
            if (this.InputColorManagementColorSpace != other.InputColorManagementColorSpace) { return false; }

            return true;
        }

        public override bool CopyContentFrom(LantavoColorProfile sourceEntry, bool ignoreId)
        {
            // The base copy runs first, and its result is kept when the source is not null, even
            // if it is false; the two fields are still copied in that case. A null source always
            // yields false.
            var result = CopyContentFromBase(sourceEntry, ignoreId);
            if (sourceEntry != null)
            {
                this.FileName = sourceEntry.FileName;
                this.InputColorManagementColorSpace = sourceEntry.InputColorManagementColorSpace;
            }
            else
            {
                result = false;
            }
            return result;
        }

        #endregion Methods
    }
}
