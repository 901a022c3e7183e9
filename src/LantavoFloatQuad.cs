using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Globalization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    ///     Represents an instance of the database entity "LantavoFloatQuad".
    ///     This class has the StandardImplementationPattern V3.7.10.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFloatQuad : INotifyPropertyChanged, ILantavoValueEquatable<LantavoFloatQuad>, ILantavoValueEqualizable<LantavoFloatQuad>
    {
        /// <summary>
        /// All four values are 0 after the parameterless constructor.
        /// </summary>
        private double _value0;
        private double _value1;
        private double _value2;
        private double _value3;

        #region Constructors and Destructors

        #region Contract Reference Implementation

        /// <summary>
        ///     Clones the given <paramref name="value" /> and creates a new instance of type
        ///     <see cref="LantavoFloatQuad" />.
        /// </summary>
        /// <param name="value">Deep copy performed from the given <paramref name="value"/></param>
        /// <exception cref="ArgumentNullException">
        ///     If the given <paramref name="value" /> is <c>null</c>.
        /// </exception>
        public LantavoFloatQuad(LantavoFloatQuad value)
            : this()
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            CopyContent(value);
        }
        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="LantavoFloatQuad" /> class.
        /// </summary>
        public LantavoFloatQuad(double value0, double value1, double value2, double value3)
            : this()
        {
            // Raises PropertyChanged for each value that differs from 0, in the order Value0 to
            // Value3.
            SetContent(value0, value1, value2, value3);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="LantavoFloatQuad" /> class.
        /// </summary>
        public LantavoFloatQuad()
        {
        }

        #endregion

        #region Testbed synchronization

        /// <summary>
        ///     Returns indication, that this and other are equal (concerning the given f_PascalName "f_Id").
        ///     This indication is based on all remaining values in a file.
        ///     Navigation elements of other navigation elements are not considered.
        /// </summary>
        /// <param name="other">compare partner, can be null</param>
        /// <param name="ignoreId">parameter ignoreId is not used; containing class has no ID member</param>
        /// <returns>True if this and other are equal.</returns>
        public virtual bool ValueEquals(LantavoFloatQuad other, bool ignoreId)
        {
            // NULL-Value and other.GetType() = this.GetType() check
            if (other == null)
            {
                return false;
            }

            // reference (de:Referenz) equal
            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // Must be same type.
            if (other.GetType() != GetType())
            {
                return false;
            }

            #region Scalar properties

            // Uses double ==, so NaN never matches, not even a NaN in another instance; 0.0 and
            // -0.0 do match.
            if (Value0 != other.Value0)
            {
                return false;
            }
            if (Value1 != other.Value1)
            {
                return false;
            }
            if (Value2 != other.Value2)
            {
                return false;
            }
            if (Value3 != other.Value3)
            {
                return false;
            }

            #endregion

            return true;
        }

        /// <summary>
        ///     Synchronizes scalar values from the <paramref name="other" /> instance to this conto instance,
        ///     for all values different from each other.
        ///     Navigation element references are built.
        /// </summary>
        /// <param name="other">why should This object be changed?</param>
        /// <param name="actionWhenRemoved">
        ///     callback when <c>one of the current elements</c> is removed.
        ///     <remarks>
        ///         For embedded collection object graphs.
        ///         A method with parameter value the reference of the removed element with an return type void.
        ///         If not specified: Removed objects will be removed from DbContext, avoid DbContext corruption.
        /// </remarks>
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///     If the given <paramref name="other" /> is
        ///     <c>null</c>.
        /// </exception>
        public void ValueEqualizeTo(LantavoFloatQuad other, Action<object> actionWhenRemoved)
        {
            #region Argumentchecks

            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            #endregion

            // Assigned through the setters in the order Value0 to Value3, so only differing values
            // raise PropertyChanged.
            Value0 = other.Value0;
            Value1 = other.Value1;
            Value2 = other.Value2;
            Value3 = other.Value3;
        }

        #endregion

        #region Properties

        #region Scalar Properties

        /// <summary>
        ///     Gets or sets the value for <see cref="Value0" />
        /// </summary>
        [DataMember]
        public double Value0
        {
            get { return _value0; }

            set
            {
                // With NaN stored, assigning NaN again raises PropertyChanged each time. Replacing
                // 0.0 with -0.0 raises nothing and keeps 0.0.
                if (_value0 != value)
                {
                    _value0 = value;

                    RaisePropertyChanged("Value0");
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="Value1" />
        /// </summary>
        [DataMember]
        public double Value1
        {
            get { return _value1; }

            set
            {
                if (_value1 != value)
                {
                    _value1 = value;

                    RaisePropertyChanged("Value1");
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="Value2" />
        /// </summary>
        [DataMember]
        public double Value2
        {
            get { return _value2; }

            set
            {
                if (_value2 != value)
                {
                    _value2 = value;

                    RaisePropertyChanged("Value2");
                }
            }
        }


        /// <summary>
        ///     Gets or sets the value for <see cref="Value3" />
        /// </summary>
        [DataMember]
        public double Value3
        {
            get { return _value3; }

            set
            {
                if (_value3 != value)
                {
                    _value3 = value;

                    RaisePropertyChanged("Value3");
                }
            }
        }
        #endregion

        #endregion

        #region Implementation of INotifyPropertyChanged (including RaisePropertyChanged)

        /// <summary>
        ///     Will be executed, when any scalar value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raises the <see cref="INotifyPropertyChanged.PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Changed Property name.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Copies the content of an json equatable.
        /// </summary>
        /// <param name="source">source of copy operation</param>
        public void CopyContent(LantavoFloatQuad source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Goes through the setters, so PropertyChanged fires only for values that differ from
            // the source.
            SetContent(
                source.Value0,
                source.Value1,
                source.Value2,
                source.Value3);
        }

        /// <summary>
        ///     Sets the content of this instance.
        /// </summary>
        /// <param name="value0">new value0</param>
        /// <param name="value1">new value1</param>
        /// <param name="value2">new value2</param>
        /// <param name="value3">new value3</param>
        public void SetContent(double value0, double value1, double value2, double value3)
        {
            Value0 = value0;
            Value1 = value1;
            Value2 = value2;
            Value3 = value3;
        }

        /// <summary>
        /// Cascade settings value to all four values.
        /// </summary>
        /// <param name="value">new value0 = value1 = value2 = value3</param>
        public void SetContent(double value)
        {
            // For example, SetContent(2.5) sets all four values to 2.5.
            SetContent(value, value, value, value);
        }

        /// <summary>
        /// Checks whether the first <paramref name="count"/> values are identical.
        /// </summary>
        /// <param name="count">The number of values in container</param>
        /// <returns>True if all values are the same</returns>
        public bool AllSameValue(int count)
        {
            // Only the first count values are checked. With values 1, 1, 3, 3, a count of 2 gives
            // true and a count of 3 gives false. A count of 1 is always true; 0, negative counts
            // and counts above 4 are always false.
            switch (count)
            {
                    case 1:
                    return true;
                    case 2:
                    return (Value0 == Value1);
                    case 3:
                    return (Value0 == Value1 && Value0 == Value2);
                    case 4:
                    return (Value0 == Value1 && Value0 == Value2 && Value0 == Value3);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Renders the values as string.
        /// </summary>
        /// <returns>a string with this content</returns>
        public override string ToString()
        {
            // Invariant culture always uses a dot as decimal separator, for example "V0=1.5, V1=0,
            // V2=0, V3=0".
            return string.Format(CultureInfo.InvariantCulture, "V0={0}, V1={1}, V2={2}, V3={3}", this.Value0, this.Value1, this.Value2, this.Value3);
        }
        #endregion
    }
}
