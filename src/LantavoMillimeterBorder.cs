using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// LantavoMillimeterBorder represents a size setting in Millimeters that is specified by a top, left, bottom and right value.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoMillimeterBorder : INotifyPropertyChanged, ILantavoValueEquatable<LantavoMillimeterBorder>, ILantavoValueEqualizable<LantavoMillimeterBorder>, ILantavoUpdateFrom<LantavoMillimeterBorder>
    {
        /// <summary>
        /// Values are in millimetres with no range checks; negative values are accepted and can
        /// result from Width, Height, Sub, Move or Scale.
        /// </summary>
        private double _left;

        private double _right;
        
        private double _top;
        
        private double _bottom;

        /// <summary>
        /// Gets left property name, used to be more cpu friendly raising notify events.
        /// </summary>
        public const string LeftPropertyName = "Left";

        /// <summary>
        /// Gets right property name, used to be more cpu friendly raising notify events.
        /// </summary>
        public const string RightPropertyName = "Right";

        /// <summary>
        /// Gets top property name, used to be more cpu friendly raising notify events.
        /// </summary>
        public const string TopPropertyName = "Top";

        /// <summary>
        /// Gets bottom property name, used to be more cpu friendly raising notify events.
        /// </summary>
        public const string BottomPropertyName = "Bottom";

        /// <summary>
        /// Gets and sets the left margin in millimeters.
        /// </summary>
        [DataMember]
        public double Left
        {
            get { return _left; }
            set {
                // Exact double comparison: -0.0 equals 0.0 and raises no event, while NaN never
                // equals itself, so assigning NaN always raises one.
                if (_left == value){ return; }
                _left = value;
                this.RaisePropertyChanged(LeftPropertyName);
            }
        }

        /// <summary>
        /// Gets and sets the right margin in millimeters.
        /// </summary>
        [DataMember]
        public double Right
        {
            get { return _right; }
            set
            {
                if (_right == value){ return; }
                _right = value;
                this.RaisePropertyChanged(RightPropertyName);
            }
        }

        /// <summary>
        /// Gets and sets the top in millimeters.
        /// </summary>
        [DataMember]
        public double Top
        {
            get { return _top; }
            set
            {
                if (_top == value){ return; }
                _top = value;
                this.RaisePropertyChanged(TopPropertyName);
            }
        }

        /// <summary>
        /// Gets and sets the bottom in millimeters.
        /// </summary>
        [DataMember]
        public double Bottom
        {
            get { return _bottom; }
            set
            {
                if (_bottom == value){ return; }
                _bottom = value;
                this.RaisePropertyChanged(BottomPropertyName);
            }
        }

        /// <inheritdoc/>
        public virtual bool ValueEquals(LantavoMillimeterBorder other, bool ignoreId)
        {
            /*
             * Compare the objects by value - use a chain of logical ands.
             */

            if (other == null)
            {
                return false;
            }

            // ReSharper disable once PossibleUnintendedReferenceComparison
            if (other == this)
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            // Exact comparison with no tolerance. A border holding NaN is not value-equal even to
            // a copy of itself; only the same reference is.
            if (Left != other.Left)
            {
                return false;
            }

            if (Right != other.Right)
            {
                return false;
            }

            if (Top != other.Top)
            {
                return false;
            }

            if (Bottom != other.Bottom)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc/>
        public void ValueEqualizeTo(LantavoMillimeterBorder other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // actionWhenRemoved is not used. Each side raises its own notification only if it
            // changed.
            Left = other.Left;
            Right = other.Right;
            Top = other.Top;
            Bottom = other.Bottom;
        }

        /// <summary>
        /// This event is raised if any of this entry properties has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method raises the <see cref="PropertyChanged"/> event with the given property name in sender.
        /// </summary>
        /// <param name="propertyName"> the name of property that was changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoMillimeterBorder"/> class.
        /// </summary>
        public LantavoMillimeterBorder()
        {
        }

        /// <summary>
        /// This methods is a copy constructor.
        /// </summary>
        /// <param name="original"> the instance to copy the values from.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="original"/> is <c>null</c>.</exception>
        public LantavoMillimeterBorder(LantavoMillimeterBorder original)
            : this()
        {
            // The null check here reports the constructor's own parameter name before UpdateFrom
            // runs.
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            this.UpdateFrom(original);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoMillimeterBorder"/> class.
        /// </summary>
        /// <param name="top"> the top value of this border. </param>
        /// <param name="left"> the left value of this border. </param>
        /// <param name="bottom"> the bottom value of this border. </param>
        /// <param name="right"> the right value of this border. </param>
        public LantavoMillimeterBorder(double top, double left, double bottom, double right)
            : this()
        {
            // Parameter order is top, left, bottom, right, matching ToString. For example, (1, 2,
            // 3, 4) gives Top 1, Left 2, Bottom 3, Right 4.
            this.Top = top;
            this.Left = left;
            this.Bottom = bottom;
            this.Right = right;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoMillimeterBorder"/> class
        /// where top, left, bottom and right are initialized
        /// to the value of the border.
        /// </summary>
        /// <param name="border"> the uniform border value to use. </param>
        public LantavoMillimeterBorder(double border)
            : this()
        {
            this.Top = border;
            this.Left = border;
            this.Bottom = border;
            this.Right = border;
        }

        /// <summary>
        /// Gets and sets the width (left + right)
        /// </summary>
        public double Width
        {
            // The setter keeps Left and adjusts only Right. With Left 5 and Right 3, setting Width
            // to 10 gives Right 5. A Width below Left makes Right negative.
            get { return Right + Left; }
            set { this.Right = value - this.Left; }
        }

        /// <summary>
        /// Gets and sets the height (top + bottom)
        /// </summary>
        public double Height
        {
            // The setter keeps Top and adjusts only Bottom. With Top 2 and Bottom 2, setting
            // Height to 7 gives Bottom 5.
            get { return Bottom + Top; }
            set { this.Bottom = value - this.Top; }
        }

        /// <summary>
        /// Gets and sets the horizontal offset relative to left
        /// </summary>
        public double OffsetX
        {
            // This is an alias of Left, so setting it changes Width too, because Right is not
            // adjusted. The notification names Left, not OffsetX.
            get { return Left; }
            set { Left = value; }
        }

        /// <summary>
        /// Gets and sets the vertical offset relative to top
        /// </summary>
        public double OffsetY
        {
            // An alias of Top; setting it changes Height, because Bottom is not adjusted. The
            // notification names Top.
            get { return Top; }
            set { Top = value; }
        }

        /// <summary>
        /// Gets the minimum limit of all values.
        /// </summary>
        public double Minimum
        {
            get
            {
                // If any side is NaN, Math.Min returns NaN.
                return Math.Min(Math.Min(Top, Bottom), Math.Min(Left, Right));
            }
        }

        /// <summary>
        /// Gets the maximum limit of all values.
        /// </summary>
        public double Maximum
        {
            get
            {
                return Math.Max(Math.Max(Top, Bottom), Math.Max(Left, Right));
            }
        }

        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Exact zero test: -0.0 counts as empty, but tiny leftovers from Scale or Sub do
                // not.
                return
                    Bottom == 0.0 &&
                    Left == 0.0 &&
                    Right == 0.0 &&
                    Top == 0.0;
            }
        }

        /// <summary>
        /// Scales the border left, right, top and bottom by the factor.
        /// </summary>
        /// <param name="factor"> the factor to apply to the current border.</param>
        public void Scale(double factor)
        {
            // Each side notifies separately. Factor 0 empties the border and a negative factor
            // flips all signs. For example, (T2, L4, B6, R8) scaled by 0.5 gives (T1, L2, B3, R4).
            Left *= factor;
            Right *= factor;
            Top *= factor;
            Bottom *= factor;
        }

        /// <summary>
        /// Adds deltaBorder values to this instance.
        /// </summary>
        /// <param name="deltaBorder"> the border to add to this instance.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="deltaBorder"/> is <c>null</c>.</exception>
        public void Add(LantavoMillimeterBorder deltaBorder)
        {
            if (deltaBorder == null)
            {
                throw new ArgumentNullException("deltaBorder");
            }

            // Component-wise sum, side by side; no clamping is applied.
            Left += deltaBorder.Left;
            Right += deltaBorder.Right;
            Top += deltaBorder.Top;
            Bottom += deltaBorder.Bottom;
        }

        /// <summary>
        /// Subtracts deltaBorder values to this instance.
        /// </summary>
        /// <param name="deltaBorder"> the border to subtract from this instance.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="deltaBorder"/> is <c>null</c>.</exception>
        public void Sub(LantavoMillimeterBorder deltaBorder)
        {
            if (deltaBorder == null)
            {
                throw new ArgumentNullException("deltaBorder");
            }

            // Component-wise difference; results can go negative.
            Left -= deltaBorder.Left;
            Right -= deltaBorder.Right;
            Top -= deltaBorder.Top;
            Bottom -= deltaBorder.Bottom;
        }

        /// <summary>
        /// Applies the translated offset to the millimeter border
        /// </summary>
        /// <param name="deltaOffset">
        ///     The size offset which is applied to the border.
        /// </param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="deltaOffset"/> is <c>null</c>.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Scope = "member", Target = "De.Lantavo.Common.Model.LantavoMillimeterBorder.#Move(De.Lantavo.Common.Model.LantavoMillimeterOffset)", Justification = "We, the project owners want it this way.")]
        public void Move(LantavoMillimeterOffset deltaOffset)
        {
            if (deltaOffset == null)
            {
                throw new ArgumentNullException("deltaOffset");
            }

            // This shifts the content without resizing it: Left and Right change in opposite
            // directions, so Width stays the same, and likewise Height. With Left 10, Right 20 and
            // Horizontal 5, the result is Left 15, Right 15, Width still 30.
            Left += deltaOffset.Horizontal;
            Right -= deltaOffset.Horizontal;
            Top += deltaOffset.Vertical;
            Bottom -= deltaOffset.Vertical;
        }

        /// <summary>
        /// Applies the translated offset to the millimeter border
        /// </summary>
        /// <param name="deltaOffset">
        ///     The size offset which is applied to the border.
        /// </param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="deltaOffset"/> is <c>null</c>.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Scope = "member", Target = "De.Lantavo.Common.Model.LantavoMillimeterBorder.#MoveBack(De.Lantavo.Common.Model.LantavoMillimeterOffset)", Justification = "We, the project owners want it this way.")]
        public void MoveBack(LantavoMillimeterOffset deltaOffset)
        {
            if (deltaOffset == null)
            {
                throw new ArgumentNullException("deltaOffset");
            }

            // This is the exact inverse of Move with the same offset, apart from floating-point
            // rounding.
            Left -= deltaOffset.Horizontal;
            Right += deltaOffset.Horizontal;
            Top -= deltaOffset.Vertical;
            Bottom += deltaOffset.Vertical;
        }

        /// <summary>
        /// This method copies the content of the source into this instance.
        /// </summary>
        /// <param name="sourceBorder"> the instance to take the values from.</param>
        /// <remarks>
        /// This method uses sender properties, event though CodeAnalysis does not recommend this.
        /// In context of the application this won't be a problem because the Layout items knows how they are set.
        /// The Layout Item UI disables and enables the sender control if it is updated.
        /// </remarks>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "No supported immutable pattern for common code model.")]
        public void CopyContent(LantavoMillimeterBorder sourceBorder)
        {
            if (sourceBorder == null)
            {
                throw new ArgumentNullException("sourceBorder");
            }

            // This assigns the same values as UpdateFrom and ValueEqualizeTo; only the parameter
            // name in the exception differs.
            Left = sourceBorder.Left;
            Right = sourceBorder.Right;
            Top = sourceBorder.Top;
            Bottom = sourceBorder.Bottom;
        }

        /// <summary>
        /// Resets instance to all initial values.
        /// </summary>
        public void Reset()
        {
            // This returns to the state of the parameterless constructor, so IsEmpty becomes true.
            Left = 0.0;
            Right = 0.0;
            Top = 0.0;
            Bottom = 0.0;
        }

        /* transformations */

        /// <summary>
        /// Rotates this instance under the rotation.
        /// </summary>
        /// <param name="rotation">the rotation to apply to this instance.</param>
        [SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods", Justification = "This is no implementation of inherited member and is a strategic naming decision.")]
        public void RotateClockwise(LantavoRotation rotation)
        {
            double temp;
            switch (rotation)
            {
                case LantavoRotation.Rotate90Degrees:
                    // temp is needed because Top is overwritten first. For example, (T1, L2, B3,
                    // R4) becomes (T2, L3, B4, R1).
                    temp = Top;
                    Top = Left;
                    Left = Bottom;
                    Bottom = Right;
                    Right = temp;
                    break;
                case LantavoRotation.Rotate180Degrees:
                    // Opposite sides are swapped, so Width and Height stay the same.
                    temp = Top;
                    Top = Bottom;
                    Bottom = temp;

                    temp = Left;
                    Left = Right;
                    Right = temp;
                    break;
                case LantavoRotation.Rotate270Degrees:
                    // Same as a counterclockwise quarter turn. For example, (T1, L2, B3, R4)
                    // becomes (T4, L1, B2, R3).
                    temp = Top;
                    Top = Right;
                    Right = Bottom;
                    Bottom = Left;
                    Left = temp;
                    break;
                case LantavoRotation.NoRotation:
                    // do nothing / no transformation
                    break;
                default:
                    // Any other enum value throws before any side is assigned, so the instance is
                    // left unchanged.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unexpected value {0}!", rotation), "rotation");
            }
        }

        /// <summary>
        /// Rotates this instance counterclockwise under the rotation.
        /// </summary>
        /// <param name="rotation">the rotation value to apply to the instance.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Scope = "member", Target = "De.Lantavo.Common.Model.LantavoMillimeterBorder.#RotateCounterclockwise(De.Lantavo.Common.Model.LantavoRotation)", Justification = "We, the development team, want it this way.")]
        public void RotateCounterclockwise(LantavoRotation rotation)
        {
            double temp;
            switch (rotation)
            {
                // ReSharper disable once RedundantEmptySwitchSection
                case LantavoRotation.NoRotation:
                    // do nothing / no transformation
                    break;
                // Same body as the clockwise 270 case; a clockwise rotation followed by a
                // counterclockwise one of the same value restores the original sides.
                case LantavoRotation.Rotate90Degrees:
                    temp = Top;
                    Top = Right;
                    Right = Bottom;
                    Bottom = Left;
                    Left = temp;
                    break;
                case LantavoRotation.Rotate180Degrees:
                    temp = Top;
                    Top = Bottom;
                    Bottom = temp;
                    temp = Left;
                    Left = Right;
                    Right = temp;
                    break;
                case LantavoRotation.Rotate270Degrees:
                    // Same body as the clockwise 90 case.
                    temp = Top;
                    Top = Left;
                    Left = Bottom;
                    Bottom = Right;
                    Right = temp;
                    break;
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unexpected value {0}!", rotation), "rotation");
            }
        }

        /// <summary>
        /// Mirrors this instance under the mirroring.
        /// </summary>
        /// <param name="mirroring">the value of mirroring to apply.</param>
        [SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods", Justification = "This is no implementation of inherited member and is a strategic naming decision.")]
        public void Mirror(LantavoMirroring mirroring)
        {
            // Only Horizontally swaps Left and Right; any other value leaves the instance unchanged.
            // Top and Bottom are never swapped here.
            if (mirroring == LantavoMirroring.Horizontally)
            {
                var temp = Left;
                Left = Right;
                Right = temp;
            }
        }

        /// <summary>
        /// Determines whether all of the border values (top, left, bottom, right) are the same value (within the given tolerance).
        /// </summary>
        /// <param name="tolerance"> the tolerance for the comparison of the values.</param>
        /// <returns>
        /// <c>true</c> if all the values compare as the same value given the tolerance.
        /// <c>false</c> if the border values are different (within the order of the tolerance).
        /// </returns>
        public bool AreAllSameValue(double tolerance)
        {
            // A negative tolerance throws; 0 requires exact equality.
            if (tolerance < 0.0)
            {
                throw new ArgumentException("Value must be greater or equal 0!", "tolerance");
            }

            // Each side is compared with Left only. With tolerance 1, (L0, T1, B1, R-1) passes,
            // even though Top and Right differ by 2.
            return (Math.Abs(Left - Top) <= tolerance)
                   && (Math.Abs(Left - Bottom) <= tolerance)
                   && (Math.Abs(Left - Right) <= tolerance);
        }

        /// <summary>
        /// This method updates the property content from another instance.
        /// </summary>
        /// <param name="other"> the source value of the update progress.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="other"/> is <c>null</c>.</exception>
        /// <remarks>
        /// This method uses sender properties, event though CodeAnalysis does not recommend this.
        /// In context of the application this won't be a problem because the Layout items knows how they are set.
        /// The Layout Item UI disables and enables the sender control if it is updated.
        /// </remarks>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "No supported immutable pattern for common code model.")]
        // Design dicision
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "No supported immutable pattern for common code model.")]
        public void UpdateFrom(LantavoMillimeterBorderPlain other)
        {
            // `is null` bypasses any overloaded == on the plain type.
            if (other is null)
            {
                throw new ArgumentNullException("other");
            }

            Left = other.Left;
            Right = other.Right;
            Top = other.Top;
            Bottom = other.Bottom;
        }

        // Design dicision
        [SuppressMessage(
                         "Naming",
                         "CA1725:ParameterNamesShouldMatchBaseDeclaration",
                         MessageId = "0#NX:De.Lantavo.Common.ILantavoUpdateFrom`1.UpdateFrom(!0)",
                         Justification = "Not sure this topic applies to the product.")]
        public void UpdateFrom(LantavoMillimeterBorder other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // This assigns the same values as the other UpdateFrom overload, CopyContent and
            // ValueEqualizeTo.
            this.Left = other.Left;
            this.Right = other.Right;
            this.Top = other.Top;
            this.Bottom = other.Bottom;
        }

        /// <summary>
        /// Get a string representation of the structure.
        /// </summary>
        /// <returns>
        /// A string representing the structure.
        /// </returns>
        public override string ToString()
        {
            // Current culture makes the text locale-dependent: 1.5 may print as "1,5". The side
            // order T, L, B, R matches the four-value constructor.
            return string.Format(
                                 CultureInfo.CurrentCulture,
                                 "(T:{0}, L:{1}, B:{2}, R:{3})",
                                 Top,
                                 Left,
                                 Bottom,
                                 Right);
        }
    }
}
