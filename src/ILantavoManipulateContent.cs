/*
 * Declares copying content from another object and comparing content with it, both steered by a
 * caller-chosen mode.
 */
namespace De.Lantavo.Common.Model
{
    public interface ILantavoManipulateContent<in TOther, in TMode>
    {
        void CopyContentFrom(TOther other, TMode mode);

        bool ContentEquals(TOther other,TMode mode);        
    }
}
