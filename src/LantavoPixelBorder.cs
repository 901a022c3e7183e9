/*
 * Holds the four edge widths of a border in whole pixels as observable, serializable values; each
 * setter raises PropertyChanged only when its value changes. A border can be built by copying
 * another border, from four values, or from one value for all edges. Borders are compared and
 * copied value by value, and ToString gives an invariant-culture text form.
 */
namespace De.Lantavo.Common.Model
{
    using De.Lantavo.Common;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class LantavoPixelBorder : INotifyPropertyChanged, ILantavoValueEquatable<LantavoPixelBorder>
    {
        private long _left;
        private long _top;
        private long _bottom;
        private long _right;

        /// <summary>
        /// Creates an independent border with the same four edges; later changes to either border
        /// do not affect the other.
        /// </summary>
        public LantavoPixelBorder(LantavoPixelBorder original)
            : this()
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }
            this.Top = original.Top;
            this.Left = original.Left;
            this.Bottom = original.Bottom;
            this.Right = original.Right;
        }

        /// <summary>
        /// Parameter order is top, left, bottom, right, which differs from the Left, Top, Bottom,
        /// Right order of ToString. Example: new LantavoPixelBorder(1, 2, 3, 4) prints (Left=2,
        /// Top=1, Bottom=3, Right=4).
        /// </summary>
        public LantavoPixelBorder(long top, long left, long bottom, long right)
            : this()
        {
            this.Top = top;
            this.Left = left;
            this.Bottom = bottom;
            this.Right = right;
        }

        /// <summary>
        /// Uniform border: new LantavoPixelBorder(5) has all four edges set to 5.
        /// </summary>
        public LantavoPixelBorder(long border)
            : this()
        {
            this.Top = border;
            this.Left = border;
            this.Bottom = border;
            this.Right = border;
        }

        /// <summary>
        /// Formats with the invariant culture, so the text does not depend on the current culture;
        /// the edges appear in the order Left, Top, Bottom, Right.
        /// </summary>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(Left={0}, Top={1}, Bottom={2}, Right={3})", this.Left, this.Top, this.Bottom, this.Right);
        }

        public LantavoPixelBorder()
            : base()
        {
        }

        #region GUI Properties
        /// <summary>
        /// The setter stores the value and notifies only on an actual change; Top, Bottom and Right
        /// follow the same pattern.
        /// </summary>
        [DataMember()]
        public long Left
        {
            get { return this._left; }
            set
            {
                if (this._left != value)
                {
                    this._left = value;
                    this.RaisePropertyChanged("Left");
                }
            }
        }

        [DataMember()]
        public long Top
        {
            get { return this._top; }
            set
            {
                if (this._top != value)
                {
                    this._top = value;
                    this.RaisePropertyChanged("Top");
                }
            }
        }

        [DataMember()]
        public long Bottom
        {
            get { return this._bottom; }
            set
            {
                if (this._bottom != value)
                {
                    this._bottom = value;
                    this.RaisePropertyChanged("Bottom");
                }
            }
        }

        [DataMember()]
        public long Right
        {
            get { return this._right; }
            set
            {
                if (this._right != value)
                {
                    this._right = value;
                    this.RaisePropertyChanged("Right");
                }
            }
        }
        #endregion
        #region ILantavoValueEquatable implementations
        /// <summary>
        /// Equal only for the exact same runtime type with all four edges equal; a derived-type
        /// instance never equals a plain border.
        /// </summary>
        public virtual bool ValueEquals(LantavoPixelBorder other, bool ignoreId)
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

            if (this.Left != other.Left)
            {
                return false;
            }
            if (this.Top != other.Top)
            {
                return false;
            }
            if (this.Bottom != other.Bottom)
            {
                return false;
            }
            if (this.Right != other.Right)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Copies each edge through its setter, so every edge that differs raises its own
        /// notification; throws for null before anything changes.
        /// </summary>
        public void ValueEqualizeTo(LantavoPixelBorder other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            this.Left = other.Left;
            this.Top = other.Top;
            this.Bottom = other.Bottom;
            this.Right = other.Right;
        }
        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Hands the current handlers to LantavoNewToolsPortable.Raise, with this instance as
        /// sender.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
