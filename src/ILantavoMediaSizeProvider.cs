/*
 * Exposes roll size information through a synchronized collection holder, together with a settable
 * media id held as a string.
 */
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoMediaSizeProvider
    {
        LantavoSynchronizedCollectionHolder<LantavoRollSizeInfoHelper, LantavoCheckableRollSizeInfoHelper> RollSizesWrapper { get; }
        
        string MediaIdAsString { get; set; }
    }
}
