/*
 * Fills the list entry base's hooks for a main group, which adds no fields of its own: value
 * comparison and copying are left to the base, while content comparison matches display names
 * only.
 */
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A main group of page size groups in the lists of <see cref="ILantavoPageSizeProvider"/>.
    /// </summary>
    [DataContract]
    public class LantavoPageSizeMainGroup : LantavoListEntry<LantavoPageSizeMainGroup, LantavoPageSizeIconKey>
    {
        public override bool ValueEquals(LantavoPageSizeMainGroup other, bool ignoreId, bool ignoreIsActive)
        {
            return ValueEqualsBase(other, ignoreId, ignoreIsActive);
        }

        public override bool ContentEquals(LantavoPageSizeMainGroup other)
        {
            // A null other gives false; two groups with equal display names match whatever their
            // ids.
            return other != null && DisplayName == other.DisplayName;
        }

        public override bool CopyContentFrom(LantavoPageSizeMainGroup sourceEntry, bool ignoreId)
        {
            return CopyContentFromBase(sourceEntry, ignoreId);
        }
    }
}
