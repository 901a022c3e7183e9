/*
 * A mutable width/height pair that raises a change notification for each property whose value
 * actually changes. It can be serialized as a data contract. Equality is checked with ValueEquals,
 * and values are copied with ValueEqualizeTo or CopyContentFrom. Every write, including those made
 * by the constructors, Reset, Swap and the copy methods, goes through the Width and Height
 * setters, so listeners see each field change separately.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so an instance
    /// shared by several owners is written once and read back as one shared object.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoRelativeSize : INotifyPropertyChanged, ILantavoValueEquatable<LantavoRelativeSize>, ILantavoValueEqualizable<LantavoRelativeSize>
    {

        #region Public Constructors

        public LantavoRelativeSize()
        {
        }

        #endregion

        #region Public and Private  Properties

        // constant fields follow DRY principle

        private double _width;
        /// <summary>
        /// The same string is passed to RaisePropertyChanged, so listeners can compare against the
        /// constant instead of a literal.
        /// </summary>
        public const string WidthPropertyName = "Width";
        [DataMember]
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                // The setter notifies only on a real change. Because NaN never equals itself,
                // assigning NaN notifies on every assignment.
                if(_width != value)
                {
                    _width = value;
                    RaisePropertyChanged(WidthPropertyName);
                }
            }
        }

        private double _height;
        public const string HeightPropertyName = "Height";
        [DataMember]
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                if(_height != value)
                {
                    _height = value;
                    RaisePropertyChanged(HeightPropertyName);
                }
            }
        }
        #endregion

        #region ILantavoValueEquatable Interface Members

        /// <summary>
        /// The check runs in order: null gives false, the same reference gives true, different
        /// runtime types give false, and then both dimensions are compared exactly. As a result, a
        /// subclass instance never value-equals a base instance.
        /// </summary>
        public virtual bool ValueEquals(LantavoRelativeSize other, bool ignoreId)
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


            if(this.Width != other.Width)
            {
                return false;
            }

            if(this.Height != other.Height)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region ILantavoValueEqualizable Interface Members

        /// <summary>
        /// Copies both dimensions through the setters, so this object's listeners are told about
        /// each dimension that differs. A null source throws before anything is changed.
        /// </summary>
        public void ValueEqualizeTo(LantavoRelativeSize other, Action<Object> actionWhenRemoved)
        {
            if(other == null)
            {
                throw new ArgumentNullException("other");
            }


            this.Width = other.Width;
            this.Height = other.Height;
        }

        #endregion

        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Keeps the delegate list of subscribers out of field-based serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region ReadOnly public properties and methods

        /// <summary>
        /// Computed on every read and never stored, so it needs no notification of its own. For
        /// example, 0.5 × 2 gives 1, and CreateNonUnitary's -1 × -1 also gives 1.
        /// </summary>
        public double Area
        { 
            get { return this.Width * this.Height; }
        }

        #endregion

        #region Public Constructors

        /// <summary>
        /// Copies values only. Later changes to the original do not reach the copy.
        /// </summary>
        public LantavoRelativeSize(LantavoRelativeSize original) : this()
        {
            if(original == null)
            {
                throw new ArgumentNullException("original");
            }

            this.Width = original.Width;
            this.Height = original.Height;
        }

        public LantavoRelativeSize(double width, double height) : this()
        {
            this.Width = width;
            this.Height = height;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the dimensions of the object to 1 and 1
        /// </summary>
        public void Reset()
        {
            // Each assignment notifies only if the old value was not already 1.
            this.Width = 1;
            this.Height = 1;
        }
        /// <summary>
        /// Creates a size with both dimension values set to -1.
        /// </summary>
        /// <returns></returns>
        public static LantavoRelativeSize CreateNonUnitary()
        {
            // Returns a fresh instance on each call, so callers may change it freely.
            return new LantavoRelativeSize(NonUnitaryWidth, NonUnitaryHeight);
        }

        public void CopyContentFrom(LantavoRelativeSize source)
        {
            if(source == null)
            {
                throw new ArgumentNullException("source");
            }

            this.Width = source.Width;
            this.Height = source.Height;
        }

        // Swaps the values of width and height

        public void Swap()
        {
            // The temporary value is needed because Width is overwritten first. Between the two
            // assignments, a listener sees both dimensions holding the old height.
            var copyOfWidth = Width;
            this.Width = Height;
            this.Height = copyOfWidth;
        }
        #endregion

        public const double NonUnitaryWidth = -1;
        public const double NonUnitaryHeight = -1;

        public override string ToString()
        {
            // The invariant culture keeps a dot as the decimal separator, so 0.5 by 2 prints as
            // (W:0.5 x H:2).
            return String.Format(CultureInfo.InvariantCulture, "(W:{0} x H:{1})", this.Width, this.Height);
        }
    }
}
