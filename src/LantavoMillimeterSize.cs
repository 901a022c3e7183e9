/*
 * Holds a width and height in millimetres as a mutable value that notifies listeners of changes,
 * and is serialized by data contract with shared references preserved. Every mutator goes through
 * the Width and Height setters, which raise PropertyChanged only when the stored value changes. A
 * two-axis update therefore raises up to two separate events, Width first. Area, edges,
 * orientation and aspect ratio are computed on each access from the current pair. The
 * orientation-aware constructor and GetOrientation agree that Portrait means Width shorter than
 * Height.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    public partial class LantavoMillimeterSize : INotifyPropertyChanged, ILantavoValueEquatable<LantavoMillimeterSize>,
        ILantavoValueEqualizable<LantavoMillimeterSize>, ILantavoUpdateFrom<LantavoMillimeterSize>
    {
        private double _width;
        private double _height;

        /// <summary>
        /// Used by the Orientation property, so a square size reports Landscape.
        /// </summary>
        public const LantavoOrientation SQUARE_ORIENTATION = LantavoOrientation.Landscape;
        public const string WidthPropertyName = "Width";
        public const string HeightPropertyName = "Height";

        public LantavoMillimeterSize() { }

        [DataMember]
        public double Width
        {
            get { return _width; }
            set
            {
                // Comparison is exact, so any difference, however small, stores the value and
                // notifies listeners, while an equal value raises nothing.
                if (_width != value)
                {
                    _width = value;
                    RaisePropertyChanged(WidthPropertyName);
                }
            }
        }

        [DataMember]
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    RaisePropertyChanged(HeightPropertyName);
                }
            }
        }

        /// <summary>
        /// The exact GetType check means an instance of a derived class never equals a plain
        /// LantavoMillimeterSize with the same dimensions.
        /// </summary>
        public virtual bool ValueEquals(LantavoMillimeterSize other, bool ignoreId)
        {
            if (other == null) return false;
            if (other == this) return true;
            if (other.GetType() != this.GetType()) return false;
            if (this.Width != other.Width) return false;
            if (this.Height != other.Height) return false;
            return true;
        }

        /// <summary>
        /// Copies both dimensions through the setters, so listeners see the same events as from
        /// Update.
        /// </summary>
        public void ValueEqualizeTo(LantavoMillimeterSize other, Action<object> actionWhenRemoved)
        {
            if (other == null) throw new ArgumentNullException("other");
            this.Width = other.Width;
            this.Height = other.Height;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public partial class LantavoMillimeterSize
    {
        /// <summary>
        /// CreateNonUnitary builds a size from these two values; being negative, such a size
        /// reports IsGreaterEqualZero as false.
        /// </summary>
        public const double NonUnitaryWidth = -1;
        public const double NonUnitaryHeight = -1;

        public bool IsSquare
        {
            // Exact floating-point comparison: 210 x 210.0001 is not square.
            get { return this.Width == this.Height; }
        }

        public double Area
        {
            // Signs are kept, so one negative dimension gives a negative area, and the -1 x -1
            // non-unitary size gives +1.
            get { return this.Width * this.Height; }
        }

        /// <summary>
        /// For 210 x 297, LongEdge is 297 and ShortEdge is 210, whichever property holds which
        /// value.
        /// </summary>
        public double LongEdge
        {
            get { return Math.Max(this.Width, this.Height); }
        }

        public double ShortEdge
        {
            get { return Math.Min(this.Width, this.Height); }
        }

        public bool IsGreaterEqualZero
        {
            get { return this.Width >= 0 && this.Height >= 0; }
        }

        /// <summary>
        /// Returns TRUE if height is != 0 and it's not the "undefined height" marker (99999)
        /// </summary>
        public bool IsCutSheetMode
        {
            get { return Math.Abs(this.Height) != 0d && this.Height != 99999; }
        }

        public LantavoOrientation Orientation
        {
            get { return GetOrientation(SQUARE_ORIENTATION); }
        }

        /// <summary>
        /// For 297 x 210 the ratio is about 1.414, and a portrait 210 x 297 gives about 0.707. Only
        /// an exact zero height throws; a negative height yields a negative ratio.
        /// </summary>
        public double GetAspectRatio()
        {
            if (this.Height == 0)
                throw new DivideByZeroException(string.Format(CultureInfo.InvariantCulture, "{0} is 0!", HeightPropertyName));
            return this.Width / this.Height;
        }

        /// <summary>
        /// Copies the two numbers into a new object, so later changes to either instance do not
        /// affect the other.
        /// </summary>
        public LantavoMillimeterSize(LantavoMillimeterSize original)
            : this()
        {
            if (original == null) throw new ArgumentNullException("original");
            this.UpdateFrom(original);
        }

        public LantavoMillimeterSize(double width, double height)
            : this()
        {
            this.Update(width, height);
        }

        public LantavoMillimeterSize(double width, double height, LantavoOrientation orientation)
            : this()
        {
            // Portrait stores the shorter edge as Width. For example, (297, 210, Portrait)
            // becomes W 210 x H 297, which GetOrientation reports as Portrait again. Landscape
            // does the reverse, and any other value throws.
            switch (orientation)
            {
                case LantavoOrientation.Portrait:
                    this.Update(Math.Min(height, width), Math.Max(height, width));
                    break;
                case LantavoOrientation.Landscape:
                    this.Update(Math.Max(height, width), Math.Min(height, width));
                    break;
                default:
                    throw new ArgumentException("Invalid value!", "orientation");
            }
        }

        /// <summary>
        /// Item1 becomes Width and Item2 becomes Height.
        /// </summary>
        public LantavoMillimeterSize(Tuple<double, double> tuple)
            : this()
        {
            if (tuple == null) throw new ArgumentNullException("tuple");
            this.Update(tuple.Item1, tuple.Item2);
        }

        /// <summary>
        /// squareOrientation must be Landscape, Portrait or the enum default. Any other value
        /// throws, even when the size is not square.
        /// </summary>
        public LantavoOrientation GetOrientation(LantavoOrientation squareOrientation)
        {
            switch (squareOrientation)
            {
                case default(LantavoOrientation):
                case LantavoOrientation.Landscape:
                case LantavoOrientation.Portrait:
                    // Magnitudes are compared, so the sign of a dimension does not affect the
                    // result. Width greater than Height gives Landscape, for example 297 x 210. A
                    // square returns the caller's value unchanged, including
                    // default(LantavoOrientation).
                    if (Math.Abs(this.Width) > Math.Abs(this.Height))
                        return LantavoOrientation.Landscape;
                    else if (Math.Abs(this.Width) < Math.Abs(this.Height))
                        return LantavoOrientation.Portrait;
                    else
                        return squareOrientation;
                default:
                    throw new ArgumentException(
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unexpected square orientation ({0})!", squareOrientation),
                        "squareOrientation");
            }
        }

        public static LantavoMillimeterSize CreateNonUnitary()
        {
            return new LantavoMillimeterSize(NonUnitaryWidth, NonUnitaryHeight);
        }

        public void Update(double width, double height)
        {
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Same effect as UpdateFrom and ValueEqualizeTo: both values are copied through the
        /// setters.
        /// </summary>
        public void CopyContent(LantavoMillimeterSize original)
        {
            if (original == null) throw new ArgumentNullException("original");
            this.Update(original.Width, original.Height);
        }

        /// <summary>
        /// Each axis is multiplied by its own factor: 200 x 100 with relative 0.5 x 0.25 becomes
        /// 100 x 25.
        /// </summary>
        public void ApplyRelativeSize(LantavoRelativeSize relativeSize)
        {
            if (relativeSize == null) throw new ArgumentNullException("relativeSize");
            this.Width = this.Width * relativeSize.Width;
            this.Height = this.Height * relativeSize.Height;
        }

        /// <summary>
        /// A factor of 2 turns 210 x 297 into 420 x 594; a negative factor flips both signs.
        /// </summary>
        public void Scale(double factor)
        {
            this.Width *= factor;
            this.Height *= factor;
        }

        /// <summary>
        /// For a square, both assignments store an equal value, so no event is raised.
        /// </summary>
        public void Swap()
        {
            var h = this.Width;
            this.Width = this.Height;
            this.Height = h;
        }

        public void Reset()
        {
            this.Width = 0;
            this.Height = 0;
        }

        /// <summary>
        /// Left and Right add to Width, Top and Bottom add to Height: 210 x 297 with 5 on each side
        /// and 10 at top and bottom becomes 220 x 317.
        /// </summary>
        public void AddBorder(LantavoMillimeterBorder border)
        {
            if (border == null) throw new ArgumentNullException("border");
            this.Width += border.Left + border.Right;
            this.Height += border.Top + border.Bottom;
        }

        /// <summary>
        /// No lower bound is applied. A border larger than the size leaves a negative dimension,
        /// which IsGreaterEqualZero reports.
        /// </summary>
        public void SubtractBorder(LantavoMillimeterBorder border)
        {
            if (border == null) throw new ArgumentNullException("border");
            this.Width -= border.Left + border.Right;
            this.Height -= border.Top + border.Bottom;
        }

        public bool IsEqualContent(LantavoMillimeterSize referenceSize)
        {
            if (referenceSize == null) throw new ArgumentNullException("referenceSize");
            return this.Width == referenceSize.Width && this.Height == referenceSize.Height;
        }

        /// <summary>
        /// The tolerance is inclusive: with 0.5, a width of 210 matches 210.5. Unlike ValueEquals,
        /// the runtime types are not compared.
        /// </summary>
        public bool IsEqualContent(LantavoMillimeterSize referenceSize, double tolerance)
        {
            if (referenceSize == null) throw new ArgumentNullException("referenceSize");
            if (tolerance < 0) throw new ArgumentException("Value must be greater or equal 0!", "tolerance");
            return Math.Abs(this.Width - referenceSize.Width) <= tolerance
                && Math.Abs(this.Height - referenceSize.Height) <= tolerance;
        }

        public void UpdateFrom(LantavoMillimeterSize other)
        {
            if (other == null) throw new ArgumentNullException("other");
            this.Width = other.Width;
            this.Height = other.Height;
        }

        public override string ToString()
        {
            // Invariant culture keeps a dot as the decimal separator, for example (W:210.5 x
            // H:297).
            return string.Format(CultureInfo.InvariantCulture, "(W:{0} x H:{1})", this.Width, this.Height);
        }
    }
}
