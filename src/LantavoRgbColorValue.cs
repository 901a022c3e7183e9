/*
 * An RGB colour with three short channels, where -1 means invalid or unset. The default
 * constructor resets every channel to -1 before any other constructor assigns values. All channel
 * writes go through SetContent or the property setters, and each changed channel raises its own
 * notification. Max, min and average helpers trace their result through LantavoTracer. CompareWith
 * orders colours by red, then green, then blue. Alpha is not stored: ValueA always reports 255 and
 * appears only in ToString.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    public class LantavoRgbColorValue : ILantavoRgbColorValueReadOnly, ILantavoCompareWith<ILantavoRgbColorValueReadOnly>, ILantavoValueEquatable<LantavoRgbColorValue>, INotifyPropertyChanged, ILantavoValueEqualizable<LantavoRgbColorValue>
    {
        /// <summary>
        /// A static, constant alpha that is shared by every instance and not serialized with the
        /// colour.
        /// </summary>
        public static short ValueA
        {
            get { return 255; }
        }

        /// <summary>
        /// The chained default constructor runs first and sets every channel to -1. The values
        /// given here then replace them, raising notifications only for channels that differ from
        /// -1.
        /// </summary>
        public LantavoRgbColorValue(short red, short green, short blue) : this()
        {
            SetContent(red, green, blue);
        }

        public LantavoRgbColorValue(ILantavoRgbColorValueReadOnly source) : this()
        {
            if(source == null)
            {
                throw new ArgumentNullException("source");
            }
            SetContent(source.ValueR, source.ValueG, source.ValueB);
        }

        #region Public Methods

        public void CopyContent(ILantavoRgbColorValueReadOnly source)
        {
            if(source == null)
            {
                throw new ArgumentNullException("source");
            }

            SetContent(source.ValueR, source.ValueG, source.ValueB);
        }

        /// <summary>
        /// The channels are assigned in R, G, B order, so listeners are notified in that order,
        /// once for each channel that changes.
        /// </summary>
        public void SetContent(short red, short green, short blue)
        {
            ValueR = red;
            ValueG = green;
            ValueB = blue;
        }
        /// <summary>
        /// A reset colour holds -1 in every channel, which is the state IsEmpty tests for.
        /// </summary>
        public void Reset()
        {
            ValueR = -1;
            ValueG = -1;
            ValueB = -1;
        }

        // since we don't have any alpha value - we take the max value ignoring invalid values:
        public short MaxValue()
        {
            short returnValue = InvalidValue;

            // Invalid channels take part in the comparison. For example, (-1, 10, -1) gives 10,
            // and all channels at -1 give -1.
            returnValue = Math.Max(Math.Max(ValueR, ValueB), ValueG);
            LantavoTracer.TraceInfo(returnValue.ToString(CultureInfo.InvariantCulture)); 
            return returnValue;
         }

        // since we don't have any alpha value - we take the min value:
        public short MinValue()
        {
            short returnValue = InvalidValue;

            // Any channel at -1 makes the result -1, because it is the smallest value present. For
            // example, (20, -1, 30) gives -1.
            returnValue = Math.Min(Math.Min(ValueR, ValueB), ValueG);
            LantavoTracer.TraceInfo(returnValue.ToString(CultureInfo.InvariantCulture));
            return returnValue;
        }

        /// <summary>
        /// Returns the average of all values ignoring invalid ones. If all values are invalid InvalidValue is returned.
        /// </summary>
        /// <returns></returns>
        public short AverageValue()
        {
            short count = 0; // also used as flag
            double sum = 0;
            short returnValue = InvalidValue;

            // Only channels above InvalidValue are counted, so -1 and any lower value are left out
            // of both the sum and the count.
            if(ValueR > InvalidValue)
            {
                count++;
                sum += ValueR;
            }
            if(ValueG > InvalidValue)
            {
                count++;
                sum += ValueG;
            }
            if(ValueB > InvalidValue)
            {
                count++;
                sum += ValueB;
            }
            if(count > 0)
            {
                // Math.Round rounds halves to the even neighbour. For example, (100, -1, 49) gives
                // 149 / 2 = 74.5, which rounds to 74. With no valid channel, count stays 0 and
                // InvalidValue is returned.
                returnValue = Convert.ToInt16(Math.Round((double)sum / count));
            }

            LantavoTracer.TraceInfo(returnValue.ToString(CultureInfo.InvariantCulture));
            return returnValue;
        }

        public bool IsEmpty()
        {
            // A freshly constructed colour holds -1 in every channel, so this is true exactly when
            // all three channels are -1.
            var test = new LantavoRgbColorValue();

            return ValueEquals(test, true);
        }

        public bool IsValid()
        {
            bool returnValue = true;

            // The && chain stops at the first channel that fails the 0 to 255 range check.
            returnValue = returnValue && LantavoNewToolsPortable.IsValueInRange(ValueR, 0, 255);
            returnValue = returnValue && LantavoNewToolsPortable.IsValueInRange(ValueG, 0, 255);
            returnValue = returnValue && LantavoNewToolsPortable.IsValueInRange(ValueB, 0, 255);

            return returnValue;
        }
        #endregion

        #region ICompareWith Interface Members

        // returns 0 if equal
        public int CompareWith(ILantavoRgbColorValueReadOnly other)
        {
            // A null argument counts as this colour being greater and gives 1. Otherwise the
            // channels are compared one after another. For example, (10, 5, 0) against (10, 7, 0)
            // ties on red and returns the negative result of comparing 5 with 7.
            int result = 1;

            if(other != null)
            {
                result = ValueR.CompareTo(other.ValueR);
                if(result == 0)
                {
                    result = ValueG.CompareTo(other.ValueG);
                    if(result == 0)
                    {
                        result = ValueB.CompareTo(other.ValueB);
                    }
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Every channel holds this value after Reset, and AverageValue uses it both as its
        /// threshold and as its empty result.
        /// </summary>
        public const short InvalidValue = -1;

        public override string ToString()
        {
            // The constant 255 alpha is appended, so a reset colour prints as RGBA(-1,-1,-1,255).
            return LantavoNewToolsPortable.InvariantFormat("RGBA({0},{1},{2},{3})", ValueR, ValueG, ValueB, ValueA);
        }

        #region Public Constructors

        public LantavoRgbColorValue()
        {
            // The reset happens here so that every constructor, including the copying ones, starts
            // from the -1 state.
            AdditionalLantavoRgbColorValueInitialization();
        }
        #endregion

        #region Private Methods

        private void AdditionalLantavoRgbColorValueInitialization()
        {
            Reset();
        }
        #endregion

        #region Public and Private Properties

        // constant fields follow DRY principle

        private short _valueR;
        [DataMember]
        public short ValueR
        {
            get
            {
                return _valueR;
            }
            set
            {
                if(_valueR != value)
                {
                    _valueR = value;
                    RaisePropertyChanged("ValueR");
                }
            }
        }

        private short _valueG;
        [DataMember]
        public short ValueG
        {
            get
            {
                return _valueG;
            }
            set
            {
                if(_valueG != value)
                {
                    _valueG = value;
                    RaisePropertyChanged("ValueG");
                }
            }
        }

        private short _valueB;
        [DataMember]
        public short ValueB
        {

            get
            {
                return _valueB;
            }
            set
            {
                if(_valueB != value)
                {
                    _valueB = value;
                    RaisePropertyChanged("ValueB");
                }
            }
        }
        #endregion

        #region ILantavoValueEquatable Interface Members

        public virtual bool ValueEquals(LantavoRgbColorValue other, bool ignoreId)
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

            // The channels are compared exactly. ignoreId has no effect, because the colour
            // carries no identifier.
            if(this.ValueR != other.ValueR)
            {
                return false;
            }

            if(this.ValueG != other.ValueG)
            {
                return false;
            }

            if(this.ValueB != other.ValueB)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region ILantavoValueEqualizable Interface Members

        public void ValueEqualizeTo(LantavoRgbColorValue other, Action<Object> actionWhenRemoved)
        {
            if(other == null)
            {
                throw new ArgumentNullException("other");
            }

            // The channels are copied one by one through their setters, so a listener can observe
            // a mix of new and old channels between the assignments.
            this.ValueR = other.ValueR;
            this.ValueG = other.ValueG;
            this.ValueB = other.ValueB;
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
