using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A group of page sizes (for example one paper series) in the lists of
    /// <see cref="ILantavoPageSizeProvider"/>.
    /// </summary>
    [DataContract]
    public class LantavoPageSizeGroupHelper : LantavoListEntry<LantavoPageSizeGroupHelper, LantavoPageSizeIconKey>
    {
        public override bool ValueEquals(LantavoPageSizeGroupHelper other, bool ignoreId, bool ignoreIsActive)
        {
            return ValueEqualsBase(other, ignoreId, ignoreIsActive);
        }

        public override bool ContentEquals(LantavoPageSizeGroupHelper other)
        {
            return other != null && DisplayName == other.DisplayName;
        }

        public override bool CopyContentFrom(LantavoPageSizeGroupHelper sourceEntry, bool ignoreId)
        {
            return CopyContentFromBase(sourceEntry, ignoreId);
        }
    }
}
