#if SILVERLIGHT_PRISM_BINDING
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
#endif // SILVERLIGHT_PRISM_BINDING
using De.Lantavo.Common;
using De.Lantavo.Common.Model;
using System;
using System.ComponentModel;
#if !PORTABLE
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
#endif // !PORTABLE
using System.Runtime.Serialization;

///////////////////////////////////////////////////////////////////////////////////////////////////
// IMPORTANT                                                                                     //
// Code generated. Do not change, all your changes will be lost when regenerating those objects! //
// INSTEAD: Modify the appropiate .tt file which is responsible for all objects of this type.    //
///////////////////////////////////////////////////////////////////////////////////////////////////


namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// 3 integer value representing the L, A, B values for any CIE 1976 based lab color space. The numbers themselves are encoded according to hardware vendor internal storage convention
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoLabColorValue : INotifyPropertyChanged, ILantavoValueEquatable<LantavoLabColorValue>, ILantavoValueEqualizable<LantavoLabColorValue>
    {
        #region Constructors

        public LantavoLabColorValue()
        {
        }

        #endregion

        #region Properties
        /// <summary>
        /// L component value. Expect [0..255]
        /// </summary>
        [DataMember]
        public byte ValueL
        {
            get { return _valueL; }
            set
            {
                if (_valueL != value)
                {
					_valueL = value;
					RaisePropertyChanged("ValueL");
                }
            }
        }
         
		private byte _valueL;

        /// <summary>
        /// A component value. Expect [-128..127]
        /// </summary>
        [DataMember]
        public short ValueA
        {
            get { return _valueA; }
            set
            {
                if (_valueA != value)
                {
					_valueA = value;
					RaisePropertyChanged("ValueA");
                }
            }
        }
         
		private short _valueA;

        /// <summary>
        /// B component value. Expect [-128..127]
        /// </summary>
        [DataMember]
        public short ValueB
        {
            get { return _valueB; }
            set
            {
                if (_valueB != value)
                {
					_valueB = value;
					RaisePropertyChanged("ValueB");
                }
            }
        }
         
		private short _valueB;

		#endregion

        #region Navigation Properties

		#endregion

        #region Fixup Methods


		#endregion

		#region Methods

		public virtual bool ValueEquals(LantavoLabColorValue other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (other.GetType() != GetType())
            {
                return false;
            }
            if (ValueL != other.ValueL)
            {
                return false;
            }
            if (ValueA != other.ValueA)
            {
                return false;
            }
            if (ValueB != other.ValueB)
            {
                return false;
            }
            return true;
        }                       

        public void ValueEqualizeTo(LantavoLabColorValue other, Action<Object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
			                       
            ValueL = other.ValueL;           
           
			                      
            ValueA = other.ValueA;           
           
			                      
            ValueB = other.ValueB;           
           
		}


		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoLabColorValue"/> class.
        /// </summary>
        /// <param name="valueL">The LAB color space L value.</param>
        /// <param name="valueA">The LAB color space A value.</param>
        /// <param name="valueB">The LAB color space B value.</param>
        public LantavoLabColorValue(byte valueL, short valueA, short valueB)
            : this()
        {
            SetContent(valueL, valueA, valueB);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoLabColorValue"/> class.
        /// </summary>
        /// <param name="labColorValue">The LAB color value.</param>
        /// <exception cref="System.ArgumentNullException">labColorValue</exception>
        public LantavoLabColorValue(LantavoLabColorValue labColorValue)
            : this()
        {
            if (labColorValue == null)
            {
                throw new ArgumentNullException(nameof(labColorValue));
            }
            CopyContent(labColorValue);
        }

        /// <summary>
        /// Copies the content from given <see cref="LantavoLabColorValue"/>.
        /// </summary>
        /// <param name="labColorValue">The LAB color value.</param>
        /// <exception cref="System.ArgumentNullException">labColorValue</exception>
        public void CopyContent(LantavoLabColorValue labColorValue)
        {
            if (labColorValue == null)
            {
                throw new ArgumentNullException(nameof(labColorValue));
            }
            SetContent(labColorValue.ValueL, labColorValue.ValueA, labColorValue.ValueB);
        }

        /// <summary>
        /// Sets the LAB color values.
        /// </summary>
        /// <param name="valueL">The LAB color space L value.</param>
        /// <param name="valueA">The LAB color space A value.</param>
        /// <param name="valueB">The LAB color space B value.</param>
        public void SetContent(byte valueL, short valueA, short valueB)
        {
            ValueA = valueA;
            ValueB = valueB;
            ValueL = valueL;
        }

        public bool ContentEquals(LantavoLabColorValue other, bool ignoreId)
        {
            return ValueEquals(other, ignoreId);
        }

		#endregion

	}
}
