/*
 * Describes a black or white point. It holds either fixed levels in a LantavoColorQuad or, when
 * IsAdaptive, levels that are calculated later and marked as missing by INVALID_VALUE. Changes on
 * the quad are re-raised as this object's PropertyChanged under the same property name.
 * ContentEquals ignores the quad for adaptive points and IsColorized for fixed ones, while
 * ValueEquals compares every field. Copy and equalize operations write into the existing quad
 * instead of replacing it, keeping the subscription made in the constructor.
 */
namespace De.Lantavo.Common.Model
{
	using System;
	using System.Globalization;
	using System.Runtime.Serialization;

    /// <remarks>
    /// NOTE: This serialization might become INVALID in case the Value-Object is changed afterwards, 
    /// e.g. when serializing a collection of elements (collection containing Black-White point), but the enumeration has no values yet,
    /// ... is modified and then later serialized again, e.g. for storing.
    /// </remarks>
    [DataContract(IsReference = true)]
    public class LantavoBlackWhitePointSetting : System.ComponentModel.INotifyPropertyChanged, ILantavoValueEquatable<LantavoBlackWhitePointSetting>, ILantavoValueEqualizable<LantavoBlackWhitePointSetting>
    {
        /// <summary>
        /// Value stored in the quad to mark levels that have not been calculated yet.
        /// </summary>
        public const short INVALID_VALUE = -1;

        #region Initialization of properties and fields

        /// <summary>
        /// Forwards quad notifications unchanged, so a listener sees e.g. "Value0" raised by this
        /// object rather than "Value".
        /// </summary>
        private void Child_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e.PropertyName);
        }
        
        #endregion

		/// <summary>
		/// Default state is fixed (not adaptive), colorized, with fraction 0 and the quad filled
		/// through SetContent with INVALID_VALUE.
		/// </summary>
		public void Reset()
		{
			this.IsAdaptive = false;
			this.IsColorized = true;
			this.Fraction = 0;
			this.Value.SetContent(LantavoBlackWhitePointSetting.INVALID_VALUE); // This is to detect non-initialized things.
		}

		public void CopyContent(LantavoBlackWhitePointSetting source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			this.IsAdaptive = source.IsAdaptive;
			
			this.IsColorized = source.IsColorized;
			
			this.Fraction = source.Fraction;

			// Copies into the existing quad, so the Child_PropertyChanged subscription stays
			// attached.
			this.Value.CopyContent(source.Value);
		}

		public bool ContentEquals(LantavoBlackWhitePointSetting other, bool ignoreId)
		{
			if (other == null)
			{
				return false;
			}

			if (object.ReferenceEquals(this, other))
			{
				return true;
			}

			if (this.GetType() != other.GetType())
			{
				return false;
			}

			if (this.IsAdaptive != other.IsAdaptive)
			{
				return false;
			}

			// Example: two adaptive points with equal IsColorized and Fraction compare equal even
			// when their quads differ.
			if (this.IsAdaptive)
			{
				if (this.IsColorized != other.IsColorized)
				{
					return false;
				}
			}
			else
			{
				if (this.Value == null ? other.Value != null : !this.Value.ContentEquals(other.Value, ignoreId))
				{
					return false;
				}
			}

			if (this.Fraction != other.Fraction)
			{
				return false;
			}

			return true;
		}

        /// <summary>
        /// Only adaptive points lose their levels; fixed levels are kept.
        /// </summary>
        public void ClearCalculatedAdaptiveValues()
        {
            if (this.IsAdaptive)
            {
                this.Value.SetContent(LantavoBlackWhitePointSetting.INVALID_VALUE);
            }
        }

        /// <summary>
        /// If this black-white point data is adaptive, but the adaptive values have not been received yet, we need adaptive calculation.
        /// If this black-white point data is not adaptive or the adaptive values are already calculated, then we do not need adaptive calculation.
        /// </summary>
        public bool NeedAdaptiveCalculation()
        {
            // Only Value0 is checked, so the quad counts as calculated once its first entry holds
            // anything other than -1.
            return this.IsAdaptive && this.Value.Value0 == LantavoBlackWhitePointSetting.INVALID_VALUE;
        }

        public override string ToString()
		{
			if (this.IsAdaptive)
			{
                // Adaptive points print IsColorized in place of the quad.
                return string.Format(CultureInfo.InvariantCulture, "IsAdaptive={0}, IsColorized={1}, Fraction={2}", this.IsAdaptive, this.IsColorized, this.Fraction);
			}
			else
			{
                return string.Format(CultureInfo.InvariantCulture, "IsAdaptive={0}, Value=({1}), Fraction={2}", this.IsAdaptive, this.Value, this.Fraction);
			}
		}

        public LantavoBlackWhitePointSetting()
        {
            this._value = new LantavoColorQuad();

            AdditionalLantavoBlackWhitePointSettingInitialization();
        }

		private void AdditionalLantavoBlackWhitePointSettingInitialization()
        {
            Reset();

			// The handler is attached to the quad created in the constructor; assigning another
			// quad through the Value setter does not move it.
			this.Value.PropertyChanged += Child_PropertyChanged;
        }

		private bool _isColorized;

		[DataMember]
		public bool IsColorized
		{
			get { return this._isColorized; }
			set
			{
				if (this._isColorized != value)
				{
					this._isColorized = value;
					RaisePropertyChanged("IsColorized");
				}
			}
		}

		private bool _isAdaptive;

		[DataMember]
		public bool IsAdaptive
		{
			get { return this._isAdaptive; }
			set
			{
				if (this._isAdaptive != value)
				{
					this._isAdaptive = value;
					RaisePropertyChanged("IsAdaptive");
				}
			}
		}

		private short _fraction;

		[DataMember]
		public short Fraction
		{
			get { return this._fraction; }
			set
			{
				if (this._fraction != value)
				{
					this._fraction = value;
					RaisePropertyChanged("Fraction");
				}
			}
		}

		private LantavoColorQuad _value;

		[DataMember]
		public LantavoColorQuad Value
		{
			get { return this._value; }
			set
			{
				// Reference comparison: assigning a different quad with equal content still raises
				// "Value".
				if (!object.ReferenceEquals(this._value, value))
				{
					this._value = value;
					RaisePropertyChanged("Value");
				}
			}
		}

		public virtual bool ValueEquals(LantavoBlackWhitePointSetting other, bool ignoreId)
		{
			if (other == null)
			{
				return false;
			}

			if (object.ReferenceEquals(other, this))
			{
				return true;
			}

			if (other.GetType() != this.GetType())
			{
				return false;
			}

			if (this.IsColorized != other.IsColorized)
			{
				return false;
			}

			if (this.IsAdaptive != other.IsAdaptive)
			{
				return false;
			}

			if (this.Fraction != other.Fraction)
			{
				return false;
			}

			// Unlike ContentEquals, the quad is compared even for adaptive points, so calculated
			// levels affect this result.
			if (this.Value == null ? other.Value != null : !this.Value.ValueEquals(other.Value, ignoreId))
			{
				return false;
			}

			return true;
		}

		public void ValueEqualizeTo(LantavoBlackWhitePointSetting other, Action<object> actionWhenRemoved)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			this.IsColorized = other.IsColorized;
			this.IsAdaptive = other.IsAdaptive;
			this.Fraction = other.Fraction;
			// Equalizes into the existing quad instead of assigning other.Value, which keeps the
			// subscription; actionWhenRemoved is not passed on.
			this.Value.ValueEqualizeTo(other.Value, null);
		}

		#region Tools

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		#endregion

    }
}
