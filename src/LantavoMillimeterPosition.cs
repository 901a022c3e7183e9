using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Gets the position in millimeters.
    /// </summary>
    /// <remarks>
    /// the <see cref="Left"/> and <see cref="Top"/> values are values as they relate to the X and Y axis of the Canvas/UI.
    /// The values must be converted or identified to be correct with respect to the Paper for correct interpretation and results.
    /// 
    /// </remarks>
    [DataContract(IsReference = true)]
    public class LantavoMillimeterPosition : INotifyPropertyChanged, ILantavoValueEquatable<LantavoMillimeterPosition>, ILantavoValueEqualizable<LantavoMillimeterPosition>
    {
        /// <summary>
        /// Gets left property name, used to be more cpu friendly raising notify events.
        /// </summary>
        public const string LeftPropertyName = "Left";

        /// <summary>
        /// Gets top property name, used to be more cpu friendly raising notify events.
        /// </summary>
        public const string TopPropertyName = "Top";

        /// <summary>
        /// Distances are in millimetres on the UI axes; no range checks apply, so Move and MoveBack
        /// can produce negative values.
        /// </summary>
        private double _left;

        private double _top;

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoMillimeterPosition"/> class.
        /// </summary>
        public LantavoMillimeterPosition()
        {
        }

        /// <summary>
        /// Gets and sets the distance, in millimeters, of this instance from the left location of the paper.
        /// </summary>
        [DataMember]
        public double Left
        {
            get { return _left; }
            set {
                // Exact double comparison: NaN always raises a notification, while -0.0 over 0.0
                // raises none.
                if (_left == value){ return; }
                _left = value;
                this.RaisePropertyChanged(LeftPropertyName);
            }
        }

        /// <summary>
        /// Gets and sets the distance, in millimeters, of this instance from the top location of the paper.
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

        /// <inheritdoc/>
        public virtual bool ValueEquals(LantavoMillimeterPosition other, bool ignoreId)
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

            // An exact type match is required. IsEqualContent skips this check, so a derived
            // instance with equal values passes there but fails here.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // Exact comparison; use the tolerance overload of IsEqualContent for computed
            // positions.
            if (Left != other.Left)
            {
                return false;
            }

            if (Top != other.Top)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc/>
        public void ValueEqualizeTo(LantavoMillimeterPosition other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // actionWhenRemoved is not used; Left is set before Top.
            Left = other.Left;
            Top = other.Top;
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
        /// Initializes a new instance of the <see cref="LantavoMillimeterPosition"/> class.
        /// </summary>
        /// <param name="original"> the instance to copy the values from. </param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="original"/> is <c>null</c>. </exception>
        public LantavoMillimeterPosition(LantavoMillimeterPosition original)
            : this()
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            // This copies the values, not the reference, so later changes to original do not
            // affect this instance.
            this.Left = original.Left;
            this.Top = original.Top;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoMillimeterPosition"/> class.
        /// </summary>
        /// <param name="left"> the distance, in millimeters, that the <see cref="LantavoMillimeterPosition"/> is from the left location of the paper border.</param>
        /// <param name="top"> the distance, in millimeters, that the <see cref="LantavoMillimeterPosition"/> is from the top location of the paper border.</param>
        public LantavoMillimeterPosition(double left, double top)
            : this()
        {
            // Parameter order is left then top, which is also the order the notifications are
            // raised.
            this.Left = left;
            this.Top = top;
        }

        /// <summary>
        /// This methods changes the <see cref="Left"/> and <see cref="Top"/> values of the instance.
        /// </summary>
        /// <param name="left"> new <see cref="Left"/> value.</param>
        /// <param name="top"> new <see cref="Top"/> value.</param>
        public void Update(double left, double top)
        {
            // This raises up to two notifications, Left first; listeners may briefly see the new
            // Left with the old Top.
            Left = left;
            Top = top;
        }

        /// <summary>
        /// This method updates the property content from another instance.
        /// </summary>
        /// <param name="original"> the instance to copy the values from.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="original"/> is null.</exception>
        /// <remarks>
        /// This method uses sender properties, event though CodeAnalysis does not recommend this.
        /// In context of the application this won't be a problem because the Layout items knows how they are set.
        /// The Layout Item UI disables and enables the sender control if it is updated.
        /// </remarks>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "No supported immutable pattern for common code model.")]
        public void CopyContent(LantavoMillimeterPosition original)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            this.Left = original.Left;
            this.Top = original.Top;
        }

        /// <summary>
        /// This method moves and updates the current instance content.
        /// </summary>
        /// <param name="delta"> the amount of movement to apply to the instance.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="delta"/> is null.</exception>
        public void Move(LantavoMillimeterPosition delta)
        {
            if (delta == null)
            {
                throw new ArgumentNullException("delta");
            }

            // delta is treated as a vector. For example, (10, 20) moved by (3, -5) becomes (13,
            // 15).
            Left += delta.Left;
            Top += delta.Top;
        }

        /// <summary>
        /// This method moves and updates the current instance content.
        /// </summary>
        /// <param name="deltaLeft"> the amount of left movement to apply to the instance.</param>
        /// <param name="deltaTop"> the amount of top movement to apply to the instance.</param>
        public void Move(double deltaLeft, double deltaTop)
        {
            // This is the same as the vector overload, without allocating a position.
            Left += deltaLeft;
            Top += deltaTop;
        }

        /// <summary>
        /// This method moves back and updates the current instance content.
        /// </summary>
        /// <param name="delta"> the amount of back movement to apply to the instance.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="delta"/> is null.</exception>
        public void MoveBack(LantavoMillimeterPosition delta)
        {
            if (delta == null)
            {
                throw new ArgumentNullException("delta");
            }

            // This is the inverse of Move with the same delta, apart from floating-point rounding.
            Left -= delta.Left;
            Top -= delta.Top;
        }

        /// <summary>
        /// This method moves back and updates the current instance content.
        /// </summary>
        /// <param name="deltaLeft"> the amount of left back movement to apply to the instance.</param>
        /// <param name="deltaTop"> the amount of top movement to apply to the instance.</param>
        public void MoveBack(double deltaLeft, double deltaTop)
        {
            // (13, 15) moved back by (3, -5) returns to (10, 20).
            Left -= deltaLeft;
            Top -= deltaTop;
        }

        /// <summary>
        /// Resets instance to all initial values.
        /// </summary>
        public void Reset()
        {
            // This returns to the state of the parameterless constructor.
            Left = 0.0;
            Top = 0.0;
        }

        /// <summary>
        /// This methods compares the values of the properties of the current instance with a reference value.
        /// </summary>
        /// <param name="referencePosition">the instance to compare with.</param>
        /// <returns>
        /// A value indicating whether the variable has the same properties as the reference.
        /// <c>true</c> The position variable has the same properties as the reference.
        /// <c>false</c> The position variable does not have the same properties as the reference.
        /// </returns>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="referencePosition"/> is <c>null</c>.</exception>
        /// <remarks>
        /// This method exists parallel to <see cref="ILantavoValueEquatable{LantavoMillimeterPosition}.ValueEquals"/>
        /// in order to reduce runtime cost by not casting to object. 
        /// </remarks>
        public bool IsEqualContent(LantavoMillimeterPosition referencePosition)
        {
            if (referencePosition == null)
            {
                throw new ArgumentNullException("referencePosition");
            }

            // Unlike ValueEquals, this throws on null and ignores the runtime type. A NaN
            // component makes it false even against the same instance.
            return (this.Left == referencePosition.Left) && (this.Top == referencePosition.Top);
        }

        /// <summary>
        /// This methods compares the properties of the current instance with a reference value, in the context of a tolerance.
        /// </summary>
        /// <param name="referencePosition">the instance to compare with.</param>
        /// <param name="tolerance"> the tolerance to accept in the comparison.</param>
        /// <returns>
        /// A value indicating whether the variable has the same properties as the reference.
        /// <c>true</c> The position variable has the same properties as the reference to the precison of the tolerance.
        /// <c>false</c> The position variable does not have the same properties as the reference.
        /// </returns>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="referencePosition"/> is <c>null</c>.</exception>
        public bool IsEqualContent(LantavoMillimeterPosition referencePosition, double tolerance)
        {
            if (referencePosition == null)
            {
                throw new ArgumentNullException("referencePosition");
            }

            // The null check runs first, so a null reference is reported even when the tolerance
            // is also invalid.
            if (tolerance < 0.0)
            {
                throw new ArgumentException("Value must be greater or equal 0!", "tolerance");
            }

            // The tolerance is inclusive and checked per axis, not as a distance. Against (0, 0)
            // with tolerance 1, the position (1, 1) passes even though it lies about 1.41 away.
            return (Math.Abs(this.Left - referencePosition.Left) <= tolerance)
                   && (Math.Abs(this.Top - referencePosition.Top) <= tolerance);
        }

        /// <summary>
        /// Gets a string representation of the structure.
        /// </summary>
        /// <returns>
        /// A string representing the structure.
        /// </returns>
        public override string ToString()
        {
            // Current culture makes the text locale-dependent, e.g. "(L:1,5 x T:2)".
            return string.Format(
                                 CultureInfo.CurrentCulture,
                                 "(L:{0} x T:{1})",
                                 Left,
                                 Top);
        }
    }
}
