/*
 * Stores four short channel values with change notification. It also offers helpers that treat the
 * first three channels as a group: testing whether they are equal, all 0 or all 255, averaging
 * them, and lowering all-255 to 254. Value3 takes part in copying, comparison and formatting, but
 * these group helpers ignore it. The quad has no Id, so equality depends only on the four values.
 */
using System;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    public class LantavoColorQuad : System.ComponentModel.INotifyPropertyChanged, ILantavoValueEquatable<LantavoColorQuad>, ILantavoValueEqualizable<LantavoColorQuad>
    {
        /// <summary>
        /// Only Value0, Value1 and Value2 take part. For example, 5, 5, 5 with Value3 set to 9
        /// still counts as all the same.
        /// </summary>
        public bool IsAllTheSame
        {
            get
            {
                return Value0 == Value1 && Value1 == Value2;
            }
        }

        /// <summary>
        /// Once IsAllTheSame holds, Value1 stands for all three channels; IsAll255 uses the same
        /// shortcut.
        /// </summary>
        public bool IsAll0
        {
            get
            {
                return IsAllTheSame && Value1 == 0;
            }
        }

        public bool IsAll255
        {
            get
            {
                return IsAllTheSame && Value1 == 255;
            }
        }

        public LantavoColorQuad(LantavoColorQuad source)
            : this()
        {
            if (source == null)
                throw new ArgumentNullException("source");

            CopyContent(source);
        }

        public LantavoColorQuad(short value0, short value1, short value2, short value3)
            : this()
        {
            SetContent(value0, value1, value2, value3);
        }

        public void CopyContent(LantavoColorQuad source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            SetContent(source.Value0, source.Value1, source.Value2, source.Value3);
        }

        /// <summary>
        /// A setter raises PropertyChanged only for a changed value, so this call fires between
        /// zero and four events, in the order Value0 to Value3.
        /// </summary>
        public void SetContent(short value0, short value1, short value2, short value3)
        {
            Value0 = value0;
            Value1 = value1;
            Value2 = value2;
            Value3 = value3;
        }

        public void SetContent(short value)
        {
            SetContent(value, value, value, value);
        }

        /// <summary>
        /// Forwards to ValueEquals, so the result never depends on ignoreId.
        /// </summary>
        public bool ContentEquals(LantavoColorQuad other, bool ignoreId)
        {
            return ValueEquals(other, ignoreId);
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "V0={0}, V1={1}, V2={2}, V3={3}", Value0, Value1, Value2, Value3);
        }

        /// <summary>
        /// Writes the average of the first three channels into all three and leaves Value3 alone.
        /// The sum is computed as an int, so it cannot overflow. Dividing by three leaves a
        /// fraction of zero, one third or two thirds, never a midpoint, so the rounding tie rule
        /// never applies. For example, 10, 20 and 32 sum to 62, and 62/3 is about 20.67, so each
        /// channel becomes 21.
        /// </summary>
        public void ToAverage()
        {
            short s = (short)(Math.Round((Value0 + Value1 + Value2) / 3.0));
            Value0 = Value1 = Value2 = s;
        }

        /// <summary>
        /// Acts only when the first three channels are all 255: each becomes 254, and Value3 is
        /// untouched. Any other content, including mixed values, is left as it is.
        /// </summary>
        public void FixIfWhite()
        {
            if (IsAll255)
            {
                Value0 = (short)254;
                Value1 = (short)254;
                Value2 = (short)254;
            }
        }

        public LantavoColorQuad()
        {
        }

        #region Value0
        private short _value0;
        [DataMember]
        public short Value0
        {
            get
            {
                return _value0;
            }
            set
            {
                if (_value0 != value)
                {
                    _value0 = value;
                    RaisePropertyChanged("Value0");
                }
            }
        }
        #endregion

        #region Value3
        private short _value3;
        [DataMember]
        public short Value3
        {
            get
            {
                return _value3;
            }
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

        #region Value2
        private short _value2;
        [DataMember]
        public short Value2
        {
            get
            {
                return _value2;
            }
            set
            {
                if (_value2 != value)
                {
                    _value2 = value;
                    RaisePropertyChanged("Value2");
                }
            }
        }
        #endregion

        #region Value1
        private short _value1;
        [DataMember]
        public short Value1
        {
            get
            {
                return _value1;
            }
            set
            {
                if (_value1 != value)
                {
                    _value1 = value;
                    RaisePropertyChanged("Value1");
                }
            }
        }
        #endregion

        /// <summary>
        /// Compares all four channels in the order 0, 3, 2, 1 and stops at the first difference;
        /// ignoreId is never consulted.
        /// </summary>
        public virtual bool ValueEquals(LantavoColorQuad other, bool ignoreId)
        {
            if (other == null)
                return false;

            if (Object.ReferenceEquals(other, this))
                return true;

            if (other.GetType() != GetType())
                return false;

            if (Value0 != other.Value0)
                return false;
            if (Value3 != other.Value3)
                return false;
            if (Value2 != other.Value2)
                return false;
            if (Value1 != other.Value1)
                return false;
            return true;
        }

        /// <summary>
        /// Assigns the four channels in the order 0, 3, 2, 1, so any PropertyChanged events follow
        /// that order too.
        /// </summary>
        public void ValueEqualizeTo(LantavoColorQuad other, Action<Object> actionWhenRemoved)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            Value0 = other.Value0;
            Value3 = other.Value3;
            Value2 = other.Value2;
            Value1 = other.Value1;
        }

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string propertyName)
        {
            De.Lantavo.Common.LantavoNewToolsPortable.Raise(PropertyChanged, this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}
