using System;
using System.ComponentModel;
using System.Globalization;
using De.Lantavo.Common;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A millimetre interval whose lower and upper limits are each Included, Excluded or Undefined.
    /// A limit of exactly 0 always counts as Undefined, so 0 cannot serve as an active bound.
    /// IsReference keeps an instance that is shared in a graph as one object when serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoMillimeterRange : INotifyPropertyChanged, ILantavoValueEquatable<LantavoMillimeterRange>, ILantavoValueEqualizable<LantavoMillimeterRange>
    {
        private double _minimum;
        private double _maximum;
        private LantavoRangeValueState _minimumRangeValueState;
        private LantavoRangeValueState _maximumRangeValueState;

        /// <summary>
        /// Ends in Reset, so a new range is 0...0 with both limits Included, and IsActive reports
        /// it as inactive. DataContractSerializer does not run constructors, so on deserialization
        /// any member absent from the data keeps its type default rather than these values.
        /// </summary>
        public LantavoMillimeterRange()
        {
            AdditionalLantavoMillimeterRangeInitialization();
        }

        private void AdditionalLantavoMillimeterRangeInitialization()
        {
            Reset();
        }

        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        /// <value>
        /// The minimum.
        /// </value>
        [DataMember]
        public double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                // The event is raised only on an actual change. Because NaN never equals itself,
                // assigning NaN raises it every time.
                if (this._minimum != value)
                {
                    this._minimum = value;
                    this.RaisePropertyChanged("Minimum");
                }
            }
        }
        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        /// <value>
        /// The maximum.
        /// </value>
        [DataMember]
        public double Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                if (this._maximum != value)
                {
                    this._maximum = value;
                    this.RaisePropertyChanged("Maximum");
                }
            }
        }


        [DataMember]
        public LantavoRangeValueState MinimumRangeValueState
        {
            get { return _minimumRangeValueState; }
            set
            {
                if (_minimumRangeValueState != value)
                {
                    _minimumRangeValueState = value;
                    RaisePropertyChanged("MinimumRangeValueState");
                }
            }
        }

        [DataMember]
        public LantavoRangeValueState MaximumRangeValueState
        {
            get { return _maximumRangeValueState; }
            set
            {
                if (_maximumRangeValueState != value)
                {
                    _maximumRangeValueState = value;
                    RaisePropertyChanged("MaximumRangeValueState");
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
        public virtual bool ValueEquals(LantavoMillimeterRange other, bool ignoreId)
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
                // A subclass instance never equals a base instance, even with equal values.
                return false;
            }

            // Limits are compared exactly, with no tolerance, using raw values. So a limit of 0
            // with Included differs from 0 with Excluded, although both act as Undefined.
            if (this.Minimum != other.Minimum)
            {
                return false;
            }
            if (this.Maximum != other.Maximum)
            {
                return false;
            }

            if (MinimumRangeValueState != other.MinimumRangeValueState)
            {
                return false;
            }

            if (MaximumRangeValueState != other.MaximumRangeValueState)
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
        public void ValueEqualizeTo(LantavoMillimeterRange other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Each assignment raises its own PropertyChanged. A listener reacting to Minimum
            // therefore sees the new Minimum together with the old Maximum and the old states.
            this.Minimum = other.Minimum;
            this.Maximum = other.Maximum;
            this.MinimumRangeValueState = other.MinimumRangeValueState;
            this.MaximumRangeValueState = other.MaximumRangeValueState;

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

        public bool IsValid
        {
            get
            {
                bool isRangeValid = true;

                // Both states must be set. Unknown on either side makes the range invalid even
                // when both limits are 0.
                isRangeValid &= this.MinimumRangeValueState != LantavoRangeValueState.Unknown && this.MaximumRangeValueState != LantavoRangeValueState.Unknown;

                // Each nonzero limit must satisfy the condition of the opposite limit; a zero
                // limit is skipped because it is Undefined. Example: Minimum 10 Included with
                // Maximum 10 Excluded is invalid, because 10 is not below an excluded 10, while
                // both Included is valid. Minimum 20 with Maximum 10 is always invalid.
                if (this.Maximum != 0)
                {
                    isRangeValid &= IsInRangePart(this.Maximum, this.Minimum, this.MinimumRangeValueState, false);
                }

                if (this.Minimum != 0)
                {
                    isRangeValid &= IsInRangePart(this.Minimum, this.Maximum, MaximumRangeValueState, true);
                }

                return isRangeValid;
            }
        }

        /// <summary>
        /// Gets a value indicating whether that range is active. If at least one of the range values is unequal zero, then the
        /// range is active.
        /// </summary>
        /// <value> <c>true</c> if this instance is in active mode; otherwise, <c>false</c>.</value>
        public bool IsActive
        {
            // A side is Undefined when its limit is 0 or its state is Undefined. The range is
            // inactive only when both sides are Undefined.
            get
            {
                // Minimum == 0 = Undefined && Maximum == 0 = Undefined
                return !(OverrideRangeValueState(this.Minimum, this.MinimumRangeValueState) == LantavoRangeValueState.Undefined
                         && OverrideRangeValueState(this.Maximum, this.MaximumRangeValueState) == LantavoRangeValueState.Undefined);
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LantavoMillimeterRange"/> using the original object.
        /// </summary>
        /// <param name="original">The original.</param>
        /// <exception cref="System.ArgumentNullException">originalMillimeterRange;Parameter must not be null.</exception>
        public LantavoMillimeterRange(LantavoMillimeterRange original)
            : this()
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            Minimum = original.Minimum;
            Maximum = original.Maximum;

            MinimumRangeValueState = original.MinimumRangeValueState;
            MaximumRangeValueState = original.MaximumRangeValueState;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="LantavoMillimeterRange"/> using the specified values.
        /// </summary>
        /// <param name="minimum">The minimum.</param>
        /// <param name="maximum">The maximum.</param>
        /// <param name="minimumRangeValueState">State of the minimum range value.</param>
        /// <param name="maximumRangeValueState">State of the maximum range value.</param>
        public LantavoMillimeterRange(double minimum, double maximum, LantavoRangeValueState minimumRangeValueState, LantavoRangeValueState maximumRangeValueState)
            : this()
        {
            Minimum = minimum;
            Maximum = maximum;

            MinimumRangeValueState = minimumRangeValueState;
            MaximumRangeValueState = maximumRangeValueState;
        }

        /// <summary>
        /// Copies the content of the original object to this instance.
        /// </summary>
        /// <param name="original">The original.</param>
        /// <exception cref="System.ArgumentNullException">originalMillimeterRange;Parameter must not be null.</exception>
        public void CopyContent(LantavoMillimeterRange original)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            Minimum = original.Minimum;
            Maximum = original.Maximum;

            MinimumRangeValueState = original.MinimumRangeValueState;
            MaximumRangeValueState = original.MaximumRangeValueState;
        }

        /// <summary>
        /// Resets the content of this instance.
        /// </summary>
        public void Reset()
        {
            Minimum = 0;
            Maximum = 0;
            
            // With both limits at 0 and Included, IsActive is false, IsValid is true and IsInRange
            // accepts every value.
            MinimumRangeValueState = LantavoRangeValueState.Included;
            MaximumRangeValueState = LantavoRangeValueState.Included;
        }

        /// <summary>
        /// Determines whether the content of this millimeter range is equal to the content of a specified millimeter range.
        /// </summary>
        /// <param name="referenceRange">A range to compare with this range.</param>
        /// <returns>True if the content of this range is equal to the content of the range specified in referenceRange; otherwise, false.</returns>
        public bool IsEqualContent(LantavoMillimeterRange referenceRange)
        {
            // Uses the same comparison as ValueEquals, but throws on null and does not require the
            // same runtime type.
            if (referenceRange == null)
            {
                throw new ArgumentNullException("referenceRange");
            }

            return Minimum == referenceRange.Minimum &&
                   Maximum == referenceRange.Maximum &&
                   MinimumRangeValueState == referenceRange.MinimumRangeValueState &&
                   MaximumRangeValueState == referenceRange.MaximumRangeValueState;
        }

        /// <summary>
        /// Determines whether the specified value is in range.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is in range; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInRange(double value)
        {
            // Each side is checked on its own. An Undefined side accepts any value, and any other
            // state that is neither Included nor Excluded, such as Unknown, rejects every value.
            // Example: Minimum 5 Excluded with Maximum 0 accepts 5.1 and rejects 5.
            bool isLowerLimitComplyWithTheRange = IsInRangePart(value, Minimum, MinimumRangeValueState, false);
            bool isUpperLimitComplyWithTheRange = IsInRangePart(value, Maximum, MaximumRangeValueState, true);

            return isLowerLimitComplyWithTheRange && isUpperLimitComplyWithTheRange;
        }

        /// <summary>
        /// Determines whether the specified value is valid and in range.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if the specified value is valid and in range; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValidAndInRange(double value)
        {
            // IsInRange does not check IsValid. An inverted range such as 20...10 accepts nothing,
            // but only IsValid reports it as invalid.
            return IsValid && IsInRange(value);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Brackets face outward for Excluded limits. For example, 5 Included with 10 Excluded
            // gives "[5...10[". An open side is left out, as in "...10]", and an inactive range
            // gives an empty string. Numbers use the current culture, so the text varies between
            // cultures.
            if (OverrideRangeValueState(this.Minimum, this.MinimumRangeValueState) == LantavoRangeValueState.Undefined)
            {
                if (OverrideRangeValueState(this.Maximum, this.MaximumRangeValueState) == LantavoRangeValueState.Undefined)
                {
                    return "";
                }

                return string.Format(CultureInfo.CurrentCulture, "...{0}", this.Maximum) + RangeStateToString(this.MaximumRangeValueState, true);
            }

            if (OverrideRangeValueState(this.Maximum, this.MaximumRangeValueState) == LantavoRangeValueState.Undefined)
            {
                return RangeStateToString(this.MinimumRangeValueState, false) + string.Format(CultureInfo.CurrentCulture, "{0}...", this.Minimum);
            }

            return RangeStateToString(this.MinimumRangeValueState, false) + string.Format(CultureInfo.CurrentCulture, "{0}...{1}", this.Minimum, this.Maximum) + RangeStateToString(this.MaximumRangeValueState, true);
        }


        /// <summary>
        /// This is the limit value that switches a side off. It is compared exactly, so a limit of
        /// 0.0001 is active.
        /// </summary>
        private const double INACTIVE_LIMIT_VALUE = 0;

        private static LantavoRangeValueState OverrideRangeValueState(double limit, LantavoRangeValueState rangeValueState)
        {
            if (limit == INACTIVE_LIMIT_VALUE)
            {
                return LantavoRangeValueState.Undefined;
            }

            return rangeValueState;
        }

        /// <summary>
        /// Included compares with &lt;= or &gt;=, and Excluded compares with &lt; or &gt;. isUpper
        /// selects which side the limit bounds.
        /// </summary>
        private static bool IsInRangePart(double value, double limit, LantavoRangeValueState rangeValueState, bool isUpper)
        {
            if (isUpper)
            {
                switch (OverrideRangeValueState(limit, rangeValueState))
                {
                    case LantavoRangeValueState.Included:
                        return value <= limit;

                    case LantavoRangeValueState.Excluded:
                        return value < limit;

                    case LantavoRangeValueState.Undefined:
                        return true;

                    default:
                        return false;
                }
            }
            else
            {
                switch (OverrideRangeValueState(limit, rangeValueState))
                {
                    case LantavoRangeValueState.Included:
                        return value >= limit;

                    case LantavoRangeValueState.Excluded:
                        return value > limit;

                    case LantavoRangeValueState.Undefined:
                        return true;

                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// Any state other than Included or Excluded prints "?". ToString drops Undefined sides
        /// before calling this.
        /// </summary>
        private static string RangeStateToString(LantavoRangeValueState rangeValueState, bool isUpper)
        {
            if (isUpper)
            {
                switch (rangeValueState)
                {
                    case LantavoRangeValueState.Included:
                        return "]";

                    case LantavoRangeValueState.Excluded:
                        return "[";

                    default:
                        return "?";
                }
            }
            else
            {
                switch (rangeValueState)
                {
                    case LantavoRangeValueState.Included:
                        return "[";

                    case LantavoRangeValueState.Excluded:
                        return "]";

                    default:
                        return "?";
                }
            }
        }
    }
}
