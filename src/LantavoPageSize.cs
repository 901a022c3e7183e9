/*
 * Stores a page size entry's width and height in millimetres with change notification, and fills
 * the list entry base's hooks: value comparison adds both sizes to the base check, content
 * comparison uses the sizes alone, and copying moves them only after the base copy succeeds.
 */
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A page size of the page size list, in millimetres.
    /// </summary>
    [DataContract]
    public class LantavoPageSize : LantavoListEntry<LantavoPageSize, LantavoPageSizeIconKey>
    {
        #region Fields

        private double _width;
        private double _height;

        #endregion

        #region Properties

        [DataMember]
        public double Width
        {
            get { return _width; }
            // The comparison is exact, so 210 and 210.0001 count as a change and raise the
            // notification, while assigning the same value raises nothing.
            set { if (_width != value) { _width = value; OnPropertyChanged(nameof(Width)); } }
        }

        [DataMember]
        public double Height
        {
            get { return _height; }
            set { if (_height != value) { _height = value; OnPropertyChanged(nameof(Height)); } }
        }

        #endregion

        #region Comparison and copy

        public override bool ValueEquals(LantavoPageSize other, bool ignoreId, bool ignoreIsActive)
        {
            return ValueEqualsBase(other, ignoreId, ignoreIsActive) && Width == other.Width && Height == other.Height;
        }

        /// <summary>
        /// Two page sizes are the same for a user when their width and height match.
        /// </summary>
        public override bool ContentEquals(LantavoPageSize other)
        {
            return other != null && Width == other.Width && Height == other.Height;
        }

        public override bool CopyContentFrom(LantavoPageSize sourceEntry, bool ignoreId)
        {
            // When the base copy refuses, Width and Height keep their values and false is
            // returned.
            if (!CopyContentFromBase(sourceEntry, ignoreId))
            {
                return false;
            }

            Width = sourceEntry.Width;
            Height = sourceEntry.Height;
            return true;
        }

        #endregion
    }
}
