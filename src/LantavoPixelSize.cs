/*
 * Holds an observable, serializable width and height in whole pixels. Width and Height notify on
 * change. Update, CopyContent and Swap go through those setters, while the constructors and the
 * Area setter write the fields directly, without notification. Area reads as the product of the
 * two sides and, when set, rescales both sides in proportion.
 */
namespace De.Lantavo.Common.Model
{
    using De.Lantavo.Common;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class LantavoPixelSize : INotifyPropertyChanged, ILantavoValueEquatable<LantavoPixelSize>
    {
        public const string WidthPropertyName = "Width";
        public const string HeightPropertyName = "Height";

        private long _width;
        private long _height;

        /// <summary>
        /// Writes the fields directly, so building the copy raises no notification.
        /// </summary>
        public LantavoPixelSize(LantavoPixelSize original)
            : this()
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }
            this._width = original.Width;
            this._height = original.Height;
        }

        public LantavoPixelSize(long width, long height)
            : this()
        {
            this._width = width;
            this._height = height;
        }


        #region GUI Properties
        /// <summary>
        /// Setting Area keeps the aspect ratio: both sides are scaled by the square root of the
        /// requested area over the current one and then truncated to whole pixels. Example: 4 x 9
        /// with Area set to 144 gives a factor of 2 and becomes 8 x 18. The sign of the value is
        /// ignored, and no PropertyChanged is raised.
        /// </summary>
        [DataMember()]
        public long Area
        {
            get { return this._width * this._height; }
            set
            {
                double multiplicator = Math.Sqrt(Math.Abs((double)value) / (this._width * this._height));
                this._width = (long)(this._width * multiplicator);
                this._height = (long)(this._height * multiplicator);
            }
        }

        [DataMember()]
        public long Width
        {
            get { return this._width; }
            set
            {
                if (this._width != value)
                {
                    this._width = value;
                    this.RaisePropertyChanged(WidthPropertyName);
                }
            }
        }

        [DataMember()]
        public long Height
        {
            get { return this._height; }
            set
            {
                if (this._height != value)
                {
                    this._height = value;
                    this.RaisePropertyChanged(HeightPropertyName);
                }
            }
        }
        #endregion
        #region functions

        public void CopyContent(LantavoPixelSize original)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }
            this.Update(original.Width, original.Height);
        }

        /// <summary>
        /// Sets the width and then the height through the setters, raising one notification for
        /// each dimension that changes.
        /// </summary>
        public void Update(long width, long height)
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Exchanges width and height, with the local holding the old width. Example: 3 x 7 becomes
        /// 7 x 3 and raises two notifications.
        /// </summary>
        public void Swap()
        {
            long height = this.Width;
            this.Width = this.Height;
            this.Height = height;
        }

        /// <summary>
        /// The printed order is Height then Width, for example "(Height=7, Width=3)".
        /// </summary>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(Height={0}, Width={1})", this.Height, this.Width);
        }

        public LantavoPixelSize()
            : base()
        {
        }
        #endregion
        #region ILantavoValueEquatable implementations
        /// <summary>
        /// Equal only for the same runtime type with equal width and height.
        /// </summary>
        public virtual bool ValueEquals(LantavoPixelSize other, bool ignoreId)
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

            if (this.Width != other.Width)
            {
                return false;
            }
            if (this.Height != other.Height)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Same effect as CopyContent; throws for null before changing anything.
        /// </summary>
        public void ValueEqualizeTo(LantavoPixelSize other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            this.Width = other.Width;
            this.Height = other.Height;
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
