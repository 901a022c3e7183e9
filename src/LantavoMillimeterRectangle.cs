using System;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using De.Lantavo.Common;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A millimetre rectangle made of a Position (Left, Top) and a Size (Width, Height); Right and
    /// Bottom are derived from them. Normalize keeps Top as the smaller vertical value. Edge
    /// setters, borders and Intersect can leave Width or Height negative until Normalize runs.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoMillimeterPosition))]
    [KnownType(typeof(LantavoMillimeterSize))]
    public class LantavoMillimeterRectangle : INotifyPropertyChanged , ILantavoValueEquatable<LantavoMillimeterRectangle>, ILantavoValueEqualizable<LantavoMillimeterRectangle>
    {
        #region Constructors

        private LantavoMillimeterPosition _position;
        private LantavoMillimeterSize _size;

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoMillimeterRectangle"/> class.
        /// </summary>
        public LantavoMillimeterRectangle()
        {
            // Position and Size start as fresh instances. The constructors and CopyContent copy
            // content into them, whereas the Position and Size setters store the given reference,
            // which is then shared with the caller.
            _position = new LantavoMillimeterPosition();
            _size = new LantavoMillimeterSize();
        }

        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        [DataMember]
        public LantavoMillimeterPosition Position
        {
            get { return _position; }
            set
            {
                // Only a new reference raises PropertyChanged here. Changing Left, Top, Width or
                // Height inside the current instance does not raise PropertyChanged on the
                // rectangle. The setter accepts null: ValueEquals and IsCutSheetMode handle a null
                // value, while the other members dereference it.
                if (!ReferenceEquals(this._position, value))
                {
                    _position = value;
                    RaisePropertyChanged("Position");
                }
            }
        }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        [DataMember]
        public LantavoMillimeterSize Size
        {
            get { return _size; }
            set
            {
                if (!ReferenceEquals(this._size, value))
                {
                    _size = value;
                    RaisePropertyChanged("Size");
                }
            }
        }

        /// <summary>
        /// Indicates whether the <paramref name="other"/> object is semantically equal to this object, meaning here, that the
        /// underlying data the <paramref name="other"/> object is containing has the same values per properties than this object.
        /// </summary>
        /// <param name="other">The other object which is to be compared with this object.</param>
        /// <param name="ignoreId">The marker indicating if the Id field will be ignored during comparison.</param>
        /// <returns>True if both objects have equal value, false if not.</returns>
        public virtual bool ValueEquals(LantavoMillimeterRectangle other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // Exact type check.
            if (other.GetType() != this.GetType())
            {
                return false;
            }

            // A null part equals only a null part. Otherwise the comparison is delegated with the
            // same ignoreId.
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
        /// Equalizes the value of this object with the value of the specified <paramref name="other"/> object. Which means,
        /// that the underlying data this <paramref name="other"/> object is containing, will be propagated into this
        /// object. When this method returns, this object is semantically equal to the other.
        /// It is the picture that this object have to display the same content as the <paramref name="other"/> object.
        /// </summary>
        /// <param name="other">The object, which value will be used to equalize this object with.</param>
        /// <param name="actionWhenRemoved">The  action that will be executed for removed object in case of navigation property equalization.</param>
        public void ValueEqualizeTo(LantavoMillimeterRectangle other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Content is copied into the existing Position and Size instead of replacing them.
            // References held elsewhere therefore stay attached, and the rectangle raises no
            // Position or Size change.
            this.Position.ValueEqualizeTo(other.Position, null);
            this.Size.ValueEqualizeTo(other.Size, null);

        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [on property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LantavoMillimeterRectangle"/> using the original object.
        /// </summary>
        /// <param name="original">The original.</param>
        /// <exception cref="System.ArgumentNullException">originalMillimeterRectangle;Parameter must not be null.</exception>
        public LantavoMillimeterRectangle(LantavoMillimeterRectangle original)
            : this()
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            // Copies into the instances created by this(), so the new rectangle never shares
            // Position or Size with the original.
            this.Position.CopyContent(original.Position);
            this.Size.CopyContent(original.Size);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LantavoMillimeterRectangle"/> using the specified position and size.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="size">The size.</param>
        /// <exception cref="System.ArgumentNullException">
        /// position;Parameter must not be null.
        /// size;Parameter must not be null.
        /// </exception>
        public LantavoMillimeterRectangle(LantavoMillimeterPosition position, LantavoMillimeterSize size)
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
        /// Initializes a new instance of <see cref="LantavoMillimeterRectangle"/> using the specified values.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public LantavoMillimeterRectangle(double left, double top, double width, double height)
            : this()
        {
            this.Position.Update(left, top);
            this.Size.Update(width, height);
        }


        #endregion

        #region Read-only properties
        /// <summary>
        /// Gets the rectangle's area in millimeter square.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        public double Area { get { return Size.Area; } }
        /// <summary>
        /// Gets the rectangle's left border position.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        public double Left
        {
            get { return Position.Left; }
            set
            {
              // Moving the left edge keeps the right edge in place. Example: Left 10 and Width 50
              // (Right 60), set to Left 20, gives Width 40. Setting Left beyond Right makes Width
              // negative.
              double wdt = value - Position.Left;
              Position.Left = value;
              Size.Width   -= wdt;  // Change position; Right stays same;
            }
        }
        /// <summary>
        /// Gets the rectangle's top border position.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        public double Top
        {
            get { return Position.Top; }
            set
            {
                // A Height of exactly 99999 is special-cased. In that case Top moves the whole
                // rectangle and Height stays 99999. Otherwise moving Top keeps Bottom: Top 0 and
                // Height 30, set to Top 10, gives Height 20.
                if (Size.Height != 99999)
                   {
                   double hgt = value - Position.Top;
                   Position.Top = value;
                   // Change position; Bottom stays same;
                   Size.Height -= hgt;  
                   }
                else
                   {
                   Position.Top = value;
                   // Does not change the size;
                   }
            }
        }
        /// <summary>
        /// Gets the rectangle's right border position.
        /// </summary>
        /// <value>
        /// The right.
        /// </value>
        public double Right
        {
            get
            {
                return Position.Left + Size.Width;
            }
            set
            {
              // Right keeps Left and changes Width. Example: Left 10 and Width 50, set to Right
              // 40, gives Width 30.
              double wdt = value - Right;
              Size.Width += wdt;
            }
        }

        /// <summary>
        /// Gets the rectangle's bottom border position.
        /// </summary>
        /// <value>
        /// The bottom.
        /// </value>
        public double Bottom
        {
            get 
            {
                // When Height is 99999, Bottom reports 99999 whatever Top is, not Top + 99999.
                if ( Size.Height != 99999 )
                   return Position.Top + Size.Height;
                else
                   return 99999;
            }
            set
            {
                // Writes are ignored while Height is 99999. Otherwise Top stays and Height
                // changes.
                if (Size.Height != 99999)
                   {
                   double hgt = value - Bottom;
                   Size.Height += hgt;
                   }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a cut-sheet. Which means that the height of this instance is
        /// equal zero.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is cut sheet; otherwise, <c>false</c>.
        /// </value>
        public bool IsCutSheetMode
        {
            get
            {
                // A null Size counts as not cut-sheet.
                if (Size == null)
                {
                    return false;
                }

                return Size.IsCutSheetMode;
            }
        }

        /// <summary>
        /// Gets the orientation.
        /// </summary>
        /// <value>
        /// The orientation.
        /// </value>
        public LantavoOrientation Orientation { get { return Size.Orientation; } }

        /// <summary>
        /// Gets a value indicating whether this instance is normalized. Which means, that the possible negative dimension
        /// of the rectangle is normalized, so no negative dimension is present.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is normalized; otherwise, <c>false</c>.
        /// </value>
        public bool IsNormalized { get { return Size.IsGreaterEqualZero; } }
        
        /// <summary>
        /// Gets a value indicating whether the instance is empty. This is the case when the width or height is zero.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty { get { return this.Size.Width == 0 || this.Size.Height == 0; } }

        #endregion

        #region Public methods

        /// <summary>
        /// Applies the relative rectangle to itself.
        /// </summary>
        /// <param name="relativeRectangle">The relative rectangle.</param>
        public void ApplyRelativeRectangle(LantavoRelativeRectangle relativeRectangle)
        {
            if (relativeRectangle == null)
            {
                throw new ArgumentNullException("relativeRectangle");
            }

            // Position is shifted by fractions of the current size before ApplyRelativeSize
            // changes the size; reversing the order would scale the offset by the new size.
            // Example: Left 0 and Width 200 with relative Left 0.25 moves Left to 50.
            this.Position.Left += this.Size.Width * relativeRectangle.Position.Left;
            this.Position.Top += this.Size.Height * relativeRectangle.Position.Top;

            this.Size.ApplyRelativeSize(relativeRectangle.Size);
        }

        /// <summary>
        /// Applies the relative rectangle to the reference rectangle.
        /// </summary>
        /// <param name="referenceRectangle">The reference rectangle.</param>
        /// <param name="relativeRectangle">The relative rectangle.</param>
        public void ApplyRelativeRectangle(LantavoMillimeterRectangle referenceRectangle, LantavoRelativeRectangle relativeRectangle)
        {
            if (referenceRectangle == null)
            {
                throw new ArgumentNullException("referenceRectangle");
            }
            if (relativeRectangle == null)
            {
                throw new ArgumentNullException("relativeRectangle");
            }

            // Builds an absolute rectangle from a reference and fractions, the inverse of
            // CalculateRelativeRectangle. Example: reference Left 10 and Width 200 with relative
            // Left 0.25 and Width 0.25 gives Left 60 and Width 50. The former values of this
            // rectangle are not used.
            this.Position.Left = referenceRectangle.Position.Left + referenceRectangle.Size.Width * relativeRectangle.Position.Left;
            this.Position.Top = referenceRectangle.Position.Top + referenceRectangle.Size.Height * relativeRectangle.Position.Top;
            this.Size.Width = referenceRectangle.Size.Width * relativeRectangle.Size.Width;
            this.Size.Height = referenceRectangle.Size.Height * relativeRectangle.Size.Height;
        }

        /// <summary>
        /// Applies the border to the rectangle itself. This means, that the position of the rectangle is moved, and the size of
        /// the rectangle is shortened according to the specified border parameter.
        /// </summary>
        /// <param name="border">The border.</param>
        public void SubtractBorder(LantavoMillimeterBorder border)
        {
            if (border == null)
            {
                throw new ArgumentNullException("border");
            }

            // Example: Left 0 and Width 100 with border Left 5 and Right 10 gives Left 5 and Width
            // 85. A border larger than the size leaves a negative Width or Height, which is not
            // normalized here.
            this.Position.Left += border.Left;
            this.Position.Top += border.Top;

            this.Size.Width -= border.Right + border.Left;
            this.Size.Height -= border.Bottom + border.Top;
        }

        /// <summary>
        /// Applies the border to the rectangle itself. This means that the position of the rectangle is moved, and the size of
        /// the rectangle is enlarged according to the specified border parameter.
        /// </summary>
        /// <param name="border">The border.</param>
        public void AddBorder(LantavoMillimeterBorder border)
        {
            if (border == null)
            {
                throw new ArgumentNullException("border");
            }

            // Applying the same border undoes SubtractBorder. Example: Left 5 and Width 85 with
            // Left 5 and Right 10 returns to Left 0 and Width 100.
            this.Position.Left -= border.Left;
            this.Position.Top -= border.Top;

            this.Size.Width += border.Right + border.Left;
            this.Size.Height += border.Bottom + border.Top;
        }

        /// <summary>
        /// Moves the rectangle using the delta offset. Which means, that the position components (left, top) are altered using
        /// the delta vector.
        /// </summary>
        /// <param name="delta">The delta.</param>
        public void Move(LantavoMillimeterPosition delta)
        {
            if (delta == null)
            {
                throw new ArgumentNullException("delta");
            }

            this.Position.Move(delta);
        }

        /// <summary>
        /// Moves the rectangle back using the delta offset. Which means, that the position components (left, top) are altered using
        /// the delta vector.
        /// </summary>
        /// <param name="delta">The delta.</param>
        public void MoveBack(LantavoMillimeterPosition delta)
        {
            if (delta == null)
            {
                throw new ArgumentNullException("delta");
            }

            this.Position.MoveBack(delta);
        }

        /// <summary>
        /// Copies the content of the original object to this instance.
        /// </summary>
        /// <param name="original">The original.</param>
        /// <exception cref="System.ArgumentNullException">originalMillimeterRectangle;Parameter must not be null.</exception>
        public void CopyContent(LantavoMillimeterRectangle original)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            this.Size.CopyContent(original.Size);
            this.Position.CopyContent(original.Position);
        }

        /// <summary>
        /// Simply rotates this instance 90 degrees. This means that the position of the rectangle is unchanged and that the
        /// size dimensions are swapped.
        /// </summary>
        public virtual void SimpleRotate()
        {
            // Only Width and Height are swapped. Left and Top stay, so the rectangle turns about
            // its top-left corner, not its center.
            this.Size.Swap();
        }

        /// <summary>
        /// Rotates this instance 90 degrees clockwise.
        /// </summary>
        /// <param name="referencePosition">The reference position.</param>
        public void Rotate90Degrees(LantavoMillimeterPosition referencePosition)
        {
            if (referencePosition == null)
            {
                throw new ArgumentNullException("referencePosition");
            }

            double oldLeftWithoutRef, oldTopWithoutRef;

            // Corners are read before Position changes. Right and Bottom derive from Position and
            // would otherwise move with it.
            double oldLeft = this.Left;
            double oldRight = this.Right;
            double oldTop = this.Top;
            double oldBottom = this.Bottom;

            // Each point (x, y) maps to (ref.Left - (y - ref.Top), ref.Top + (x - ref.Left)). The
            // old top-left gives the new Position and the old bottom-right gives the opposite
            // corner, so the computed size may be negative until Normalize runs. Example with
            // reference (0, 0): Left 0, Top 0, Width 20, Height 10 yields Left -10, Top 0, Width
            // 10, Height 20.
            oldLeftWithoutRef = oldLeft - referencePosition.Left;
            oldTopWithoutRef = oldTop - referencePosition.Top;
            this.Position.Left = -oldTopWithoutRef + referencePosition.Left;
            this.Position.Top = oldLeftWithoutRef + referencePosition.Top;


            oldLeftWithoutRef = oldRight - referencePosition.Left;
            oldTopWithoutRef = oldBottom - referencePosition.Top;
            this.Size.Width = -oldTopWithoutRef + referencePosition.Left - this.Position.Left;
            this.Size.Height = oldLeftWithoutRef + referencePosition.Top - this.Position.Top;

            this.Normalize();
        }

        /// <summary>
        /// Rotates this instance 270 degrees clockwise. This is equal to rotate 90 degrees counter clockwise.
        /// </summary>
        /// <param name="referencePosition">The reference position.</param>
        public void Rotate270Degrees(LantavoMillimeterPosition referencePosition)
        {
            if (referencePosition == null)
            {
                throw new ArgumentNullException("referencePosition");
            }

            double oldLeftWithoutRef, oldTopWithoutRef;

            double oldLeft = this.Left;
            double oldRight = this.Right;
            double oldTop = this.Top;
            double oldBottom = this.Bottom;

            // Each point (x, y) maps to (ref.Left + (y - ref.Top), ref.Top - (x - ref.Left)).
            // Example with reference (0, 0): Left 0, Top 0, Width 20, Height 10 yields Left 0, Top
            // -20, Width 10, Height 20 after Normalize.
            oldLeftWithoutRef = oldLeft - referencePosition.Left;
            oldTopWithoutRef = oldTop - referencePosition.Top;
            this.Position.Left = oldTopWithoutRef + referencePosition.Left;
            this.Position.Top = -oldLeftWithoutRef + referencePosition.Top;


            oldLeftWithoutRef = oldRight - referencePosition.Left;
            oldTopWithoutRef = oldBottom - referencePosition.Top;
            this.Size.Width = oldTopWithoutRef + referencePosition.Left - this.Position.Left;
            this.Size.Height = -oldLeftWithoutRef + referencePosition.Top - this.Position.Top;

            this.Normalize();
        }

        /// <summary>
        /// Rotates this instance 180 degrees clockwise.
        /// </summary>
        /// <param name="referencePosition">The reference position.</param>
        public void Rotate180Degrees(LantavoMillimeterPosition referencePosition)
        {
            if (referencePosition == null)
            {
                throw new ArgumentNullException("referencePosition");
            }

            double oldLeftWithoutRef, oldTopWithoutRef;

            double oldLeft = this.Left;
            double oldRight = this.Right;
            double oldTop = this.Top;
            double oldBottom = this.Bottom;

            // This is a point reflection through the reference. Example with reference (0, 0):
            // Left 0, Top 0, Width 20, Height 10 yields Left -20, Top -10, Width 20, Height 10
            // after Normalize.
            oldLeftWithoutRef = oldLeft - referencePosition.Left;
            oldTopWithoutRef = oldTop - referencePosition.Top;
            this.Position.Left = -oldLeftWithoutRef + referencePosition.Left;
            this.Position.Top = -oldTopWithoutRef + referencePosition.Top;


            oldLeftWithoutRef = oldRight - referencePosition.Left;
            oldTopWithoutRef = oldBottom - referencePosition.Top;
            this.Size.Width = -oldLeftWithoutRef + referencePosition.Left - this.Position.Left;
            this.Size.Height = -oldTopWithoutRef + referencePosition.Top - this.Position.Top;

            this.Normalize();
        }

        /// <summary>
        /// Rotates this instance 90 degrees clockwise.
        /// </summary>
        /// <param name="anchor">The anchor which indicates the reference point.</param>
        public void Rotate90Degrees(LantavoAnchorPage anchor)
        {
            // The reference point is taken from this rectangle before it turns, so CenterCenter
            // rotates it about its own center. Example: 20 x 10 at (0, 0) becomes Left 5, Top -5,
            // Width 10, Height 20, with its center still at (10, 5). An anchor of None throws.
            this.Rotate90Degrees(this.AnchorToReferenceMillimeterPosition(anchor));
        }


        /// <summary>
        /// Rotates this instance 270 degrees clockwise. This is equal to rotate 90 degrees counter clockwise.
        /// </summary>
        /// <param name="anchor">The anchor which indicates the reference point.</param>
        public void Rotate270Degrees(LantavoAnchorPage anchor)
        {
            this.Rotate270Degrees(this.AnchorToReferenceMillimeterPosition(anchor));
        }


        /// <summary>
        ///  Rotates this instance 180 degrees clockwise
        /// </summary>
        public void Rotate180Degrees(LantavoAnchorPage anchor)
        {
            this.Rotate180Degrees(this.AnchorToReferenceMillimeterPosition(anchor));
        }

        /// <summary>
        /// Mirrors this instance on the specified reference position.
        /// </summary>
        /// <param name="horizontal">if set to <c>true</c> [horizontal].</param>
        /// <param name="vertical">if set to <c>true</c> [vertical].</param>
        /// <param name="referencePosition">The reference position.</param>
        public void Mirror(bool horizontal, bool vertical, LantavoMillimeterPosition referencePosition)
        {
            if (referencePosition == null)
            {
                throw new ArgumentNullException("referencePosition");
            }

            if (horizontal)
            {
                // The edge is flipped about the reference and the size is negated, so the old
                // top-left becomes the far corner until Normalize runs. Example with reference
                // Left 0: Left 10 and Width 20 becomes Left -30 and Width 20. With both flags
                // false, only Normalize runs.
                double oldLeftWithoutRef = this.Position.Left - referencePosition.Left;
                this.Position.Left = -oldLeftWithoutRef + referencePosition.Left;
                this.Size.Width = -this.Size.Width;
            }

            if (vertical)
            {
                double oldTopWithoutRef = this.Position.Top - referencePosition.Top;
                this.Position.Top = -oldTopWithoutRef + referencePosition.Top;
                this.Size.Height = -this.Size.Height;
            }

            this.Normalize();
        }

        /// <summary>
        /// Mirrors this instance.
        /// </summary>
        /// <param name="horizontal">if set to <c>true</c> [horizontal].</param>
        /// <param name="vertical">if set to <c>true</c> [vertical].</param>
        /// <param name="anchor">The anchor.</param>
        public void Mirror(bool horizontal, bool vertical, LantavoAnchorPage anchor)
        {
            this.Mirror(horizontal, vertical, this.AnchorToReferenceMillimeterPosition(anchor));
        }

        /// <summary>
        /// Scales this instance using the position of the rectangle regarding the reference position.
        /// </summary>
        /// <param name="factor">The factor.</param>
        /// <param name="referencePosition">The reference position.</param>
        public void Scale(double factor, LantavoMillimeterPosition referencePosition)
        {
            if (referencePosition == null)
            {
                throw new ArgumentNullException("referencePosition");
            }

            // Offsets from the reference are multiplied by the factor, so the reference point
            // stays fixed. Example: Left 10 with reference Left 0 and factor 2 becomes 20.
            // Normalize runs afterwards, so the size ends non-negative even for a negative factor.
            double oldLeftWithoutRef = this.Position.Left - referencePosition.Left;
            double oldTopWithoutRef = this.Position.Top - referencePosition.Top;

            this.Position.Left = oldLeftWithoutRef * factor + referencePosition.Left;
            this.Position.Top = oldTopWithoutRef * factor + referencePosition.Top;

            this.Size.Scale(factor);

            this.Normalize();
        }

        /// <summary>
        /// Scales this instance using the position of the rectangle regarding the anchor position.
        /// </summary>
        /// <param name="factor">The factor.</param>
        /// <param name="anchor">The anchor.</param>
        public void Scale(double factor, LantavoAnchorPage anchor)
        {
            this.Scale(factor, this.AnchorToReferenceMillimeterPosition(anchor));
        }

        /// <summary>
        /// Resets this instance in regard of size and position.
        /// </summary>
        public void Reset()
        {
            this.Size.Reset();
            this.Position.Reset();
        }


        /// <summary>
        /// Intersects this instance by using the specified intersection rectangle. Each corner position of this
        /// instance is compared with the corresponding corner position of the specified intersection rectangle.
        /// The higher values for the left and top side and the lower values for the right and bottom side are
        /// taken as new corner positions of this instance.
        /// </summary>
        /// <param name="intersectionRectangle">The intersection rectangle.</param>
        public void Intersect(LantavoMillimeterRectangle intersectionRectangle)
        {
            if (intersectionRectangle == null)
            {
                throw new ArgumentNullException("intersectionRectangle");
            }

            // Left and Top are set first. Their setters keep Right and Bottom fixed, so the Min
            // calls below still compare the original right and bottom edges. Example: 0...100
            // intersected with 20...50 gives 20...50. Rectangles that do not overlap end with a
            // negative size, because nothing normalizes here: 0...10 with 20...30 leaves Left 20
            // and Width -10. A Height of 99999 survives, because Top then moves without resizing
            // and the Bottom write is ignored.
            this.Left = Math.Max(this.Left, intersectionRectangle.Left);
            this.Top = Math.Max(this.Top, intersectionRectangle.Top);
            
            this.Right = Math.Min(this.Right, intersectionRectangle.Right);
            this.Bottom = Math.Min(this.Bottom, intersectionRectangle.Bottom);
        }

        /// <summary>
        /// Enlarges this instance by comparing the position of the rectangle with the positions of the specified
        /// reference position. The result of this comparison is a new occupied surface.
        /// </summary>
        /// <param name="referencePosition">The reference position.</param>
        public void Enlarge(LantavoMillimeterPosition referencePosition)
        {
            if (referencePosition == null)
            {
                throw new ArgumentNullException("referencePosition");
            }

            // Grows the rectangle to cover the point, and edges already beyond it stay where they
            // are. As in Intersect, Left and Top are set first so that Right and Bottom keep their
            // old values until compared.
            this.Left = Math.Min(referencePosition.Left, this.Left);
            this.Top = Math.Min(referencePosition.Top, this.Top);
            
            this.Right = Math.Max(referencePosition.Left, this.Right);
            this.Bottom = Math.Max(referencePosition.Top, this.Bottom);
        }

        /// <summary>
        /// Enlarges this instance by comparing the edges of this rectangle with edges of the specified reference
        /// rectangle. The result of this comparison is a new occupied surface.
        /// </summary>
        /// <param name="referenceRectangle">The reference rectangle.</param>
        public void Enlarge(LantavoMillimeterRectangle referenceRectangle)
        {
            if (referenceRectangle == null)
            {
                throw new ArgumentNullException("referenceRectangle");
            }

            this.Left = Math.Min(referenceRectangle.Left, this.Left);
            this.Top = Math.Min(referenceRectangle.Top, this.Top);
            
            this.Right = Math.Max(referenceRectangle.Right, this.Right);
            this.Bottom = Math.Max(referenceRectangle.Bottom, this.Bottom);
        }

        /// <summary>
        /// Gets the orientation of the rectangle.
        /// </summary>
        /// <param name="squareOrientation">The square orientation which is used if the both sides of the rectangle have the same length.</param>
        /// <returns>The calculated rectangle orientation.</returns>
        public LantavoOrientation GetOrientation(LantavoOrientation squareOrientation)
        {
            return this.Size.GetOrientation(squareOrientation);
        }


        /// <summary>
        /// Calculates the relative rectangle of this instance using a reference rectangle to define the size of the result relative rectangle.
        /// </summary>
        /// <param name="referenceRectangle">The reference rectangle.</param>
        /// <param name="resultRelativeRectangle">The result relative rectangle.</param>
        /// <exception cref="System.ArgumentNullException">
        /// referenceRectangle
        /// or
        /// resultRelativeRectangle
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Object has an unsupported value of width! referenceRectangle
        /// or
        /// Object has an unsupported value of height! referenceRectangle
        /// </exception>
        public void CalculateRelativeRectangle(LantavoMillimeterRectangle referenceRectangle, LantavoRelativeRectangle resultRelativeRectangle)
        {
            if (referenceRectangle == null)
            {
                throw new ArgumentNullException("referenceRectangle");
            }
            if (resultRelativeRectangle == null)
            {
                throw new ArgumentNullException("resultRelativeRectangle");
            }
            if (referenceRectangle.Size.Width == 0)
            {
                throw new ArgumentException("Object has an unsupported value of width!", "referenceRectangle");
            }
            if (referenceRectangle.Size.Height == 0)
            {
                throw new ArgumentException("Object has an unsupported value of height!", "referenceRectangle");
            }

            // The result is expressed as fractions of the reference. Example: reference Left 10
            // and Width 200 with this Left 60 and Width 50 gives relative Left 0.25 and Width
            // 0.25. A zero reference width or height throws above instead of producing infinite or
            // NaN fractions. Negative sizes pass and flip the signs.
            resultRelativeRectangle.Size.Width = this.Size.Width / referenceRectangle.Size.Width;
            resultRelativeRectangle.Size.Height = this.Size.Height / referenceRectangle.Size.Height;
            resultRelativeRectangle.Position.Left = (this.Position.Left - referenceRectangle.Position.Left) / referenceRectangle.Size.Width;
            resultRelativeRectangle.Position.Top = (this.Position.Top - referenceRectangle.Position.Top) / referenceRectangle.Size.Height;
        }

        /// <summary>
        /// Calculates the border between the reference rectangle and this instance.
        /// </summary>
        /// <param name="referenceRectangle">The reference rectangle.</param>
        /// <param name="resultBorder">The result border.</param>
        /// <exception cref="System.ArgumentNullException">
        /// referenceRectangle
        /// or
        /// resultBorder
        /// </exception>
        public void CalculateBorder(LantavoMillimeterRectangle referenceRectangle, LantavoMillimeterBorder resultBorder)
        {
            if (referenceRectangle == null)
            {
                throw new ArgumentNullException("referenceRectangle");
            }
            if (resultBorder == null)
            {
                throw new ArgumentNullException("resultBorder");
            }

            // Each value is the distance from an edge of the reference in to the matching edge of
            // this rectangle; a negative value means this rectangle sticks out. Example: reference
            // Left 0 and Width 100 with this Left 5 and Width 85 gives Left 5 and Right 10, the
            // border that SubtractBorder would apply.
            resultBorder.Left = this.Position.Left - referenceRectangle.Position.Left;
            resultBorder.Right = referenceRectangle.Size.Width - this.Size.Width - resultBorder.Left;
            resultBorder.Top = this.Position.Top - referenceRectangle.Position.Top;
            resultBorder.Bottom = referenceRectangle.Size.Height - this.Size.Height - resultBorder.Top;

        }

        /// <summary>
        /// Calculates the border between this instance and a rectangle of zero size placed at the center of this instance.
        /// </summary>
        /// <param name="resultBorder">The result border.</param>
        /// <exception cref="System.ArgumentNullException">resultBorder</exception>
        public void CalculateBorder(LantavoMillimeterBorder resultBorder)
        {
            if (resultBorder == null)
            {
                throw new ArgumentNullException("resultBorder");
            }

            // Measuring a zero-size rectangle at the center against this rectangle gives half of
            // each dimension on each side. Example: Width 100 and Height 40 yields Left and Right
            // 50, and Top and Bottom 20.
            LantavoMillimeterRectangle referenceRectangle = new LantavoMillimeterRectangle(((this.Left + Right) / 2), (this.Top + Bottom) / 2, 0, 0);
            referenceRectangle.CalculateBorder(this, resultBorder);
        }

        /// <summary>
        /// Determines whether the specified position is in rectangle.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns>
        /// <c>true</c> if the specified position is in rectangle; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">position</exception>
        public bool IsPositionInRectangle(LantavoMillimeterPosition position)
        {
            if (position == null)
            {
                throw new ArgumentNullException("position");
            }

            // Bounds come from Position and Size directly, not from Right and Bottom, so the 99999
            // case of Bottom does not apply here.
            return LantavoNewToolsPortable.IsValueInRange(position.Left, this.Position.Left, this.Position.Left + this.Size.Width)
                && LantavoNewToolsPortable.IsValueInRange(position.Top, this.Position.Top, this.Position.Top + this.Size.Height);
        }
 
        /// <summary>
        /// Determines whether the content of this millimeter rectangle is equal to the content of a specified millimeter rectangle.
        /// </summary>
        /// <param name="referenceRectangle">A rectangle to compare with this rectangle.</param>
        /// <returns>True if the content of this rectangle is equal to the content of the rectangle specified in referenceRectangle; otherwise, false.</returns>
        public bool IsEqualContent(LantavoMillimeterRectangle referenceRectangle)
        {
            if (referenceRectangle == null)
            {
                throw new ArgumentNullException("referenceRectangle");
            }

            return this.Position.IsEqualContent(referenceRectangle.Position) && this.Size.IsEqualContent(referenceRectangle.Size);
        }

        /// <summary>
        /// Determines whether the content of this millimeter rectangle is equal to the content of a specified millimeter rectangle using a tolerance.
        /// </summary>
        /// <param name="referenceRectangle">The reference rectangle.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>
        ///   <c>true</c> if the content of this rectangle is equal to the content of the rectangle specified in referenceRectangle; otherwise, false.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">referenceRectangle</exception>
        /// <exception cref="System.ArgumentException">Value must be greater or equal 0! tolerance</exception>
        public bool IsEqualContent(LantavoMillimeterRectangle referenceRectangle, double tolerance)
        {
            if (referenceRectangle == null)
            {
                throw new ArgumentNullException("referenceRectangle");
            }
            // A negative tolerance is rejected before any comparison.
            if (tolerance < 0)
            {
                throw new ArgumentException("Value must be greater or equal 0!", "tolerance");
            }

            return this.Position.IsEqualContent(referenceRectangle.Position, tolerance) && this.Size.IsEqualContent(referenceRectangle.Size, tolerance);
        }

        /// <summary>
        /// Determines whether this rectangle is in the specified rectangle.
        /// </summary>
        /// <param name="referenceRectangle">The reference rectangle.</param>
        /// <returns>
        /// 	<c>true</c> if this rectangle is in the specified reference rectangle; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">referenceRectangle</exception>
        public bool IsRectangleInRectangle(LantavoMillimeterRectangle referenceRectangle)
        {
            if (referenceRectangle == null)
            {
                throw new ArgumentNullException("referenceRectangle");
            }

            // All edges are compared inclusively. A rectangle equal to the reference, or touching
            // its edges from inside, counts as inside.
            return this.Left >= referenceRectangle.Left &&
                this.Left <= referenceRectangle.Right &&
                this.Right >= referenceRectangle.Left &&
                this.Right <= referenceRectangle.Right &&
                this.Top >= referenceRectangle.Top &&
                this.Top <= referenceRectangle.Bottom &&
                this.Bottom >= referenceRectangle.Top &&
                this.Bottom <= referenceRectangle.Bottom;
        }



        /// <summary>
        /// Turns a negative Width or Height into a positive one while covering the same span.
        /// Example: Left 30 and Width -10 becomes Left 20 and Width 10. It works on Position and
        /// Size directly, so a Height of 99999 is an ordinary number here. Width is recomputed as
        /// (Left + Width) - Left, which can differ from the stored value in the last bits even when
        /// nothing was negative.
        /// </summary>
        public void Normalize()
        {
            // Get local values.
            double oldRight = this.Position.Left + this.Size.Width;
            double oldBottom = this.Position.Top + this.Size.Height;

            // Calculate new values.
            double newLeft = Math.Min(this.Position.Left, oldRight);
            double newRight = Math.Max(this.Position.Left, oldRight);
            double newTop = Math.Min(this.Position.Top, oldBottom);
            double newBottom = Math.Max(this.Position.Top, oldBottom);

            // Apply new values.
            this.Position.Left = newLeft;
            this.Size.Width = newRight - newLeft;

            this.Position.Top = newTop;
            this.Size.Height = newBottom - newTop;

        }
                

        #endregion

        #region Position calculations

        /// <summary>
        /// Anchors to reference millimeter position.
        /// </summary>
        /// <param name="anchor">The anchor.</param>
        /// <exception cref="System.ArgumentException">
        /// Invalid anchor value! - anchor
        /// or
        /// Unexpected anchor value ({0})! - anchor
        /// </exception>
        public LantavoMillimeterPosition AnchorToReferenceMillimeterPosition(LantavoAnchorPage anchor)
        {
            // Returns a new position in the absolute coordinates of this rectangle, so the caller
            // may change it freely. The Bottom anchors use the Bottom getter, including its 99999
            // case.
            if (anchor == LantavoAnchorPage.None)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid anchor value!"), "anchor");
            }

            LantavoMillimeterPosition startPosition;
            switch (anchor)
            {
                case LantavoAnchorPage.BottomLeft:
                    startPosition = new LantavoMillimeterPosition(Left, Bottom);
                    break;
                case LantavoAnchorPage.BottomCenter:
                    startPosition = new LantavoMillimeterPosition( (Left + Right) / 2, Bottom);
                    break;
                case LantavoAnchorPage.BottomRight:
                    startPosition = new LantavoMillimeterPosition(Right,  Bottom);
                    break;
                case LantavoAnchorPage.CenterLeft:
                    startPosition = new LantavoMillimeterPosition(Left , (Top + Bottom) / 2);
                    break;
                case LantavoAnchorPage.CenterCenter:
                    startPosition = new LantavoMillimeterPosition((Left + Right) / 2, (Top + Bottom) / 2);
                    break;
                case LantavoAnchorPage.CenterRight:
                    startPosition = new LantavoMillimeterPosition(Right, (Top + Bottom) / 2);
                    break;
                case LantavoAnchorPage.TopLeft:
                    startPosition = new LantavoMillimeterPosition(Left, Top);
                    break;
                case LantavoAnchorPage.TopCenter:
                    startPosition = new LantavoMillimeterPosition((Left + Right) / 2, Top);
                    break;
                case LantavoAnchorPage.TopRight:
                    startPosition = new LantavoMillimeterPosition(Right, Top);
                    break;
                default:
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Unexpected anchor value ({0})!", anchor), "anchor");
            }
            return startPosition;
        }

        /// <summary>
        ///  Positions the rectangle relative to another rectangle.
        /// </summary>
        /// <param name="millimeterRectangle">The rectangle.</param>
        /// <param name="anchor">The anchor.</param>
        /// <param name="postionOnlyIfFit">if set to <c>true</c> [postion only if fit].</param>
        /// <exception cref="System.ArgumentNullException">millimeterRectangle</exception>
        /// <exception cref="System.ArgumentException">
        /// Invalid anchor value! - anchor
        /// or
        /// Unexpected anchor value ({0})! - anchor
        /// </exception>
        public bool PositionRectangle(LantavoMillimeterRectangle millimeterRectangle, LantavoAnchorPage anchor, bool postionOnlyIfFit)
        {
            if (millimeterRectangle == null)
            {
                throw new ArgumentNullException("millimeterRectangle");
            }
            if (anchor == LantavoAnchorPage.None)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid anchor value!"), "anchor");
            }

            // The result is in the local frame of this rectangle: the child Position is measured
            // from this rectangle's top-left, and this.Position is not added. Example: this 100 x
            // 50 and a child of 40 x 20 with CenterCenter gives child Left 30 and Top 15.
            double widthOversize = this.Size.Width - millimeterRectangle.Size.Width;
            double heightOversize = this.Size.Height - millimeterRectangle.Size.Height;

            // Without postionOnlyIfFit, the oversize may be negative and the child protrudes; for
            // TopRight, a child 10 mm too wide gets Left -10. With the flag set and no fit, the
            // child is left untouched and false is returned. The child's Size is never changed.
            if ((!postionOnlyIfFit) || (heightOversize >= 0 && widthOversize >= 0))
            {
                switch (anchor)
                {
                    case LantavoAnchorPage.TopLeft:
                        millimeterRectangle.Position.Left = 0;
                        millimeterRectangle.Position.Top = 0;
                        break;
                    case LantavoAnchorPage.TopCenter:
                        millimeterRectangle.Position.Left = widthOversize / 2;
                        millimeterRectangle.Position.Top = 0;
                        break;
                    case LantavoAnchorPage.TopRight:
                        millimeterRectangle.Position.Left = widthOversize;
                        millimeterRectangle.Position.Top = 0;
                        break;
                    case LantavoAnchorPage.CenterLeft:
                        millimeterRectangle.Position.Left = 0;
                        millimeterRectangle.Position.Top = heightOversize / 2;
                        break;
                    case LantavoAnchorPage.CenterCenter:
                        millimeterRectangle.Position.Left = widthOversize / 2;
                        millimeterRectangle.Position.Top = heightOversize / 2;
                        break;
                    case LantavoAnchorPage.CenterRight:
                        millimeterRectangle.Position.Left = widthOversize;
                        millimeterRectangle.Position.Top = heightOversize / 2;
                        break;
                    case LantavoAnchorPage.BottomLeft:
                        millimeterRectangle.Position.Left = 0;
                        millimeterRectangle.Position.Top = heightOversize ;
                        break;
                    case LantavoAnchorPage.BottomCenter:
                        millimeterRectangle.Position.Left = widthOversize/ 2;
                        millimeterRectangle.Position.Top = heightOversize;
                        break;
                    case LantavoAnchorPage.BottomRight:
                        millimeterRectangle.Position.Left = widthOversize;
                        millimeterRectangle.Position.Top = heightOversize;
                        break;
                    default:
                        throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Unexpected anchor value ({0})!", anchor), "anchor");
                }
                return true;
            }
            return false;
        }

        #endregion

        #region Static helper methods

        /// <summary>
        /// Creates the relative rectangle.
        /// </summary>
        /// <param name="referenceRectangle">The reference rectangle.</param>
        /// <param name="otherRectangle">The other rectangle.</param>
        /// <exception cref="System.ArgumentNullException">
        /// referenceRectangle
        /// or
        /// otherRectangle
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Object has an unsupported value of width! referenceRectangle
        /// or
        /// Object has an unsupported value of height! referenceRectangle
        /// </exception>
        public static LantavoRelativeRectangle CreateRelativeRectangle(LantavoMillimeterRectangle referenceRectangle, LantavoMillimeterRectangle otherRectangle)
        {
            if (referenceRectangle == null)
            {
                throw new ArgumentNullException("referenceRectangle");
            }
            if (otherRectangle == null)
            {
                throw new ArgumentNullException("otherRectangle");
            }
            if (referenceRectangle.Size.Width == 0)
            {
                throw new ArgumentException("Object has an unsupported value of width!", "referenceRectangle");
            }
            if (referenceRectangle.Size.Height == 0)
            {
                throw new ArgumentException("Object has an unsupported value of height!", "referenceRectangle");
            }

            LantavoRelativeRectangle relativeRectangle = new LantavoRelativeRectangle();

            // The same checks run again inside CalculateRelativeRectangle. The result describes
            // otherRectangle as fractions of referenceRectangle.
            otherRectangle.CalculateRelativeRectangle(referenceRectangle, relativeRectangle);

            return relativeRectangle;
        }

        /// <summary>
        /// Creates the border from rectangles.
        /// </summary>
        /// <param name="referenceRectangle">The reference rectangle.</param>
        /// <param name="baseRectangle">The base rectangle.</param>
        /// <exception cref="System.ArgumentNullException">
        /// referenceRectangle
        /// or
        /// baseRectangle
        /// </exception>
        public static LantavoMillimeterBorder CreateBorderFromRectangles(LantavoMillimeterRectangle referenceRectangle, LantavoMillimeterRectangle baseRectangle)
        {
            if (referenceRectangle == null)
            {
                throw new ArgumentNullException("referenceRectangle");
            }
            if (baseRectangle == null)
            {
                throw new ArgumentNullException("baseRectangle");
            }

            LantavoMillimeterBorder resultBorder = new LantavoMillimeterBorder();

            // Gives the border of baseRectangle inside referenceRectangle, so AddBorder on
            // baseRectangle with this result reproduces the bounds of referenceRectangle.
            baseRectangle.CalculateBorder(referenceRectangle, resultBorder);

            return resultBorder;
        }

        #endregion
        public override string ToString()
        {
            // Uses the current culture, so the text varies between cultures.
            return String.Format(CultureInfo.CurrentCulture, "(P:{0} / S:{1})", this.Position.ToString(), this.Size.ToString());
        }
    }
}
