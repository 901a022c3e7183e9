/*
 * Combines a pixel position and a pixel size into an observable, serializable rectangle. The
 * rectangle owns its Position and Size objects from construction on. Its constructors and copy
 * methods fill those existing objects instead of keeping the caller's instances, so later changes
 * to the source do not reach it. Changes to coordinates or dimensions are reported by the child
 * objects; the rectangle itself reports only the replacement of a whole child.
 */
namespace De.Lantavo.Common.Model
{
    using De.Lantavo.Common;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class LantavoPixelRectangle : INotifyPropertyChanged, ILantavoValueEquatable<LantavoPixelRectangle>
    {
        private LantavoPixelPosition _position;
        private LantavoPixelSize _size;

        /// <summary>
        /// Copies both parts into the rectangle's own objects, which this() has created.
        /// </summary>
        public LantavoPixelRectangle(LantavoPixelRectangle original)
            : this()
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }
            this.Position.CopyContent(original.Position);
            this.Size.CopyContent(original.Size);
        }

        /// <summary>
        /// The given position and size are copied into the owned children, not stored; both must be
        /// non-null.
        /// </summary>
        public LantavoPixelRectangle(LantavoPixelPosition position, LantavoPixelSize size)
            : this()
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }
            if (size == null)
            {
                throw new ArgumentNullException("size");
            }
            this.Position.CopyContent(position);
            this.Size.CopyContent(size);
        }

        /// <summary>
        /// Sets the values on the owned children, so any notifications come from Position and Size,
        /// not from this rectangle.
        /// </summary>
        public LantavoPixelRectangle(long left, long top, long width, long height)
            : this()
        {
            this.Position.Left = left;
            this.Position.Top = top;
            this.Size.Width = width;
            this.Size.Height = height;
        }

        /// <summary>
        /// Copies the size first and then the position into the existing children; subscribers on
        /// those child objects see each value that changes.
        /// </summary>
        public void CopyContent(LantavoPixelRectangle original)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }
            this.Size.CopyContent(original.Size);
            this.Position.CopyContent(original.Position);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(Position={0}, Size={1})", this.Position, this.Size);
        }

        /// <summary>
        /// Every constructor chains here, so Position and Size are never null right after
        /// construction.
        /// </summary>
        public LantavoPixelRectangle()
            : base()
        {
            this._position = new LantavoPixelPosition();
            this._size = new LantavoPixelSize();
        }

        #region GUI Properties

        [DataMember()]
        public LantavoPixelPosition Position
        {
            get { return this._position; }
            set
            {
                // Reference comparison: assigning a different object with equal values still
                // raises PropertyChanged, while edits inside the current child raise nothing on
                // the rectangle.
                if (!object.ReferenceEquals(this._position, value))
                {
                    this._position = value;
                    this.RaisePropertyChanged("Position");
                }
            }
        }

        [DataMember()]
        public LantavoPixelSize Size
        {
            get { return this._size; }
            set
            {
                if (!object.ReferenceEquals(this._size, value))
                {
                    this._size = value;
                    this.RaisePropertyChanged("Size");
                }
            }
        }
        #endregion
        #region ILantavoValueEquatable implementations
        public virtual bool ValueEquals(LantavoPixelRectangle other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(other, this))
            {
                return true;
            }
            if (other.GetType() != this.GetType())
            {
                return false;
            }

            // A null part matches only a null part; otherwise the child's own ValueEquals decides.
            if (this.Position == null ? other.Position != null : !this.Position.ValueEquals(other.Position, ignoreId))
            {
                return false;
            }
            if (this.Size == null ? other.Size != null : !this.Size.ValueEquals(other.Size, ignoreId))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Copies into the existing children, so references held to Position or Size stay current;
        /// throws for null.
        /// </summary>
        public void ValueEqualizeTo(LantavoPixelRectangle other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            this.Position.ValueEqualizeTo(other.Position, null);
            this.Size.ValueEqualizeTo(other.Size, null);
        }
        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
