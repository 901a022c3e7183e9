/*
 * Holds a horizontal and a vertical dpi value together with an AspectRatio equal to horizontal
 * divided by vertical. Each of the three raises a change notification when its value changes.
 * SetResolution, which the two value constructors use, is the only code that derives AspectRatio
 * from the two dpi values. Writing HorizontalDpi or VerticalDpi directly leaves the stored ratio
 * as it was. The copy constructor, ValueEqualizeTo and deserialization carry the ratio over as a
 * stored value. The text output collapses to a single dpi when the ratio rounds to 1.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    public class LantavoResolution : INotifyPropertyChanged, ILantavoValueEquatable<LantavoResolution>, ILantavoValueEqualizable<LantavoResolution>
    {

        /// <summary>
        /// AspectRatio is copied as stored rather than recomputed, so the copy keeps whatever ratio
        /// the original held, even if it no longer matches the two dpi values.
        /// </summary>
        public LantavoResolution(LantavoResolution original) : this()
        {
            if(original == null)
            {
                throw new ArgumentNullException("original");
            }
            this.HorizontalDpi = original.HorizontalDpi;
            this.VerticalDpi = original.VerticalDpi;
            this.AspectRatio = original.AspectRatio;

        }

        public LantavoResolution(double horizontalDpi, double verticalDpi) : this()
        {
            SetResolution(horizontalDpi, verticalDpi);
        }

        public LantavoResolution(double uniformDpi) : this()
        {
            SetResolution(uniformDpi, uniformDpi);
        }
        
        /// <summary>
        /// The dpi values must be assigned before SetAscpectRatio runs, because it reads them
        /// through the properties.
        /// </summary>
        public void SetResolution(double horizontalDpi, double verticalDpi)
        {
            HorizontalDpi = horizontalDpi;
            VerticalDpi = verticalDpi;

            SetAscpectRatio();
        }

        #region Public Methods

        /// <summary>
        ///  Returns the dpi as text - a single value for uniform resolutions
        /// </summary>
        /// <returns></returns>
        public string ToInformation()
        {
            // The ratio is rounded to two decimals before the comparison. For example, 300 over
            // 299 gives about 1.0033, which rounds to 1, so the text is just "300". Both dpi being
            // 0 stores a ratio of 1 and prints "0". A single zero stores 0 and prints both values,
            // such as "300/0".
            if (Math.Round(AspectRatio,2) == 1 )
            {
                return String.Format(CultureInfo.InvariantCulture, "{0}", HorizontalDpi);
            }

            return String.Format(CultureInfo.InvariantCulture, "{0}/{1}", HorizontalDpi, VerticalDpi);
        }

        public bool ContentEquals(LantavoResolution other)
        {
            if(other == null)
            {
                return false;
            }
            
            // The class declares no == operator, so this is a reference comparison that
            // short-circuits self-comparison.
            if(this == other)
            {
                return true;
            }

            // Only the dpi values are compared here, whereas ValueEquals also requires equal
            // AspectRatio values.
            return this.HorizontalDpi == other.HorizontalDpi && this.VerticalDpi == other.VerticalDpi;
        }
        #endregion

        public override string ToString()
        {
            if (Math.Round(AspectRatio, 2) == 1)
            {
                return String.Format(CultureInfo.InvariantCulture, "(Dpi={0})", HorizontalDpi);
            }

            // The P format multiplies by 100 and appends a percent sign, so a ratio of 1.5 shows
            // as 150.00 %.
            return String.Format(CultureInfo.InvariantCulture,
                "(HorizontalDpi={0}, VerticalDpi={1} (AspectRatio={2:P}))", HorizontalDpi, VerticalDpi, AspectRatio);
        }

        #region Private Backing Methods

        private double _horizontalDpi;
        private double _verticalDpi;
        private double _aspectRatio;

        /// <summary>
        /// Three cases are handled. Both values 0 give a ratio of 1, so ToInformation treats the
        /// resolution as uniform. Exactly one 0 gives a ratio of 0 instead of dividing by zero.
        /// Otherwise the ratio is horizontal over vertical, for example 600 over 300 gives 2.
        /// </summary>
        private void SetAscpectRatio()
        {
            if(VerticalDpi == 0 && HorizontalDpi == 0)
            {
                AspectRatio = 1d;
            }
            // we don't want a / by zero:
            else if(VerticalDpi == 0 || HorizontalDpi == 0)
            {
                AspectRatio = 0d;
            }
            else
            {
                AspectRatio = HorizontalDpi / VerticalDpi;
            }
        }
        #endregion

        #region Public Constructors

        public LantavoResolution()
        {
        }
        #endregion

        #region Public and Private  Properties

        [DataMember]
        public double HorizontalDpi
        {
            get
            {
                return _horizontalDpi;
            }
            set
            {
                if(_horizontalDpi != value)
                {
                    _horizontalDpi = value;
                    RaisePropertyChanged("HorizontalDpi");
                }
            }
        }

        [DataMember]
        public double VerticalDpi
        {
            get
            {
                return _verticalDpi;
            }
            set
            {
                if(_verticalDpi != value)
                {
                    _verticalDpi = value;
                    RaisePropertyChanged("VerticalDpi");
                }
            }
        }

        /// <summary>
        /// The setter is public and serialized, so any caller or deserialization can store a ratio
        /// that differs from HorizontalDpi over VerticalDpi.
        /// </summary>
        [DataMember]
        public double AspectRatio
        {
            get
            {
                return _aspectRatio;
            }
            set
            {
                if(_aspectRatio != value)
                {
                    _aspectRatio = value;
                    RaisePropertyChanged("AspectRatio");
                }
            }
        }
        #endregion

        #region ILantavoValueEquatable Interface Members

        public virtual bool ValueEquals(LantavoResolution other, bool ignoreId)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(other, this))
            {
                return true;
            }

            if(this.GetType() != other.GetType())
            {
                return false;
            }


            if(this.HorizontalDpi != other.HorizontalDpi)
            {
                return false;
            }

            if(this.VerticalDpi != other.VerticalDpi)
            {
                return false;
            }

            // Two objects with equal dpi values but differently stored ratios are not value-equal.
            if(this.AspectRatio != other.AspectRatio)
            {
                return false;
            }
            
            return true;
        }

        #endregion

        #region ILantavoValueEqualizable Interface Members

        public void ValueEqualizeTo(LantavoResolution other, Action<Object> actionWhenRemoved)
        {
            if(other == null)
            {
                throw new ArgumentNullException("other");
            }

            this.HorizontalDpi = other.HorizontalDpi;
            this.VerticalDpi = other.VerticalDpi;
            // The ratio is copied last and not recomputed, so this object ends up with exactly the
            // source's three values.
            this.AspectRatio = other.AspectRatio;
        }

        #endregion

        #region INotifyPropertyChanged implementation

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
