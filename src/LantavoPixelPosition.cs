/*
 * Holds an observable, serializable point in whole pixels, with Left and Top coordinates, and
 * raises PropertyChanged for each coordinate that actually changes. It can be copied from another
 * position, compared by value with the exact same type required, and printed in an
 * invariant-culture text form. LantavoPixelRectangle keeps one of these as its position and fills
 * it through CopyContent.
 */
namespace De.Lantavo.Common.Model
{
    using De.Lantavo.Common;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class LantavoPixelPosition : INotifyPropertyChanged, ILantavoValueEquatable<LantavoPixelPosition>
    {
        private long _left;
        private long _top;

        /// <summary>
        /// Independent copy; later changes to either position do not affect the other.
        /// </summary>
        public LantavoPixelPosition(LantavoPixelPosition original)
            : this()
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }
            this.Left = original.Left;
            this.Top = original.Top;
        }

        /// <summary>
        /// The arguments are left then top, the same order in which ToString prints them.
        /// </summary>
        public LantavoPixelPosition(long left, long top)
            : this()
        {
            this.Left = left;
            this.Top = top;
        }

        /// <summary>
        /// Has the same effect as ValueEqualizeTo. Values go through the setters, so a notification
        /// is raised per coordinate that changes and the instance identity is kept.
        /// LantavoPixelRectangle uses this to copy into its own position object.
        /// </summary>
        public void CopyContent(LantavoPixelPosition original)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }
            this.Left = original.Left;
            this.Top = original.Top;
        }

        /// <summary>
        /// The invariant culture keeps the text independent of the current culture, for example
        /// "(Left=10, Top=-3)".
        /// </summary>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(Left={0}, Top={1})", this.Left, this.Top);
        }

        public LantavoPixelPosition()
            : base()
        {
        }

        #region GUI Properties
        /// <summary>
        /// The setter notifies only on an actual change; Top follows the same pattern.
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
        #endregion
        #region ILantavoValueEquatable implementations
        /// <summary>
        /// Equal only for the same runtime type with both coordinates equal; a derived-type
        /// instance never equals a plain position.
        /// </summary>
        public virtual bool ValueEquals(LantavoPixelPosition other, bool ignoreId)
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

            return true;
        }
        /// <summary>
        /// Same result as CopyContent; throws for null before changing anything.
        /// </summary>
        public void ValueEqualizeTo(LantavoPixelPosition other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            this.Left = other.Left;
            this.Top = other.Top;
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
