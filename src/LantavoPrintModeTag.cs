/*
 * Adds graphics and quality mode strings to a tag, and its value comparison requires both to match
 * after the base tag comparison passes.
 */
namespace De.Lantavo.Common.Model
{
    public class LantavoPrintModeTag : LantavoTag
    {
        public string GraphicsMode { get; set; }
        public string QualityMode { get; set; }

        public virtual bool ValueEquals(LantavoPrintModeTag other, bool ignoreId)
        {
            if (!base.ValueEquals(other, ignoreId)) return false;
            // String == is ordinal and case-sensitive, and two nulls count as equal.
            if (GraphicsMode != other.GraphicsMode) return false;
            if (QualityMode != other.QualityMode) return false;

            return true;
        }
    }
}
