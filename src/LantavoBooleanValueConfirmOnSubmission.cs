namespace De.Lantavo.Common.Model
{
	using System;
	using System.Globalization;
	using System.Runtime.Serialization;

	[DataContract(IsReference = true)]
	public class LantavoBooleanValueConfirmOnSubmission : ILantavoConfirmOnSubmission, System.ComponentModel.INotifyPropertyChanged, ILantavoValueEquatable<LantavoBooleanValueConfirmOnSubmission>, ILantavoValueEqualizable<LantavoBooleanValueConfirmOnSubmission>
	{
		/// <summary>
		/// If fixedPropertyOnly is true, the Value is updated to the source's Value only if the source's ConfirmOnSubmission is false.
		/// I.e. if the source's ConfirmOnSubmission flag is set, the Value is left unchanged.
		/// If fixedProperyOnly is false, then tbe Value is updated to the source's Value,
		/// independently from the source's ConfirmOnSubmission flag.
		/// </summary>
		public void UpdateFrom(LantavoBooleanValueConfirmOnSubmission other, bool fixedPropertiesOnly)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}
		    
			// The Value is kept only when fixedPropertiesOnly is true and
			// other.ConfirmOnSubmission is set. Example: fixedPropertiesOnly=true, other=(false,
			// confirm) leaves Value unchanged but still copies the flag.
			if (!other.ConfirmOnSubmission || !fixedPropertiesOnly)
			{
				// Case: This value shall be changed only if not ConfirmOnSubmission is set, and fixedPropertiesOnly is true, or
				//       "value-properties" shall be changed even if ConfirmOnSubmission is due to fixedPropertiesOnly is false.
				this.Value = other.Value;
			}

			// The flag is copied in every case.
			this.ConfirmOnSubmission = other.ConfirmOnSubmission;
		}

		/// <summary>
		/// Update the Value only with other's Value only if other's ConfirmOnSubmission is true.
		/// Do nothing otherwise.
		/// </summary>
		/// <remarks>
		/// This method has been introduced to deal with the complex intra/inter-dependencies of ImageEdit<->Blackwhitepoint<->ColorPerception.
		/// Note that fixing is also to be done for other settings than the color perception.
		/// </remarks>
		public void UpdateConfirmOnSubmissionValuesFrom(LantavoBooleanValueConfirmOnSubmission other)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			// The ConfirmOnSubmission flag itself is not copied.
			if (other.ConfirmOnSubmission)
			{
				this.Value = other.Value;
			}
		}

		public bool ContentEquals(LantavoBooleanValueConfirmOnSubmission other, ConfirmOnSubmissionHandling confirmOnSubmissionHandling)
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

			bool equalityResult = true;

			// When both values are null and both flags agree, every handling mode reports equal.
			if (this.Value.HasValue || other.Value.HasValue || this.ConfirmOnSubmission != other.ConfirmOnSubmission)
			{
				switch (confirmOnSubmissionHandling)
				{
					case ConfirmOnSubmissionHandling.KeepsValue:
						equalityResult = (this.Value == other.Value);
						break;
					// Both branches behave the same: values are compared only when
					// other.ConfirmOnSubmission is false, whatever this flag is.
					case ConfirmOnSubmissionHandling.IfThisNotSet:
						if (this.ConfirmOnSubmission)
						{
							if (other.ConfirmOnSubmission == false)
							{
								if (this.Value != other.Value)
								{
									equalityResult = false;
								}
							}
						}
						else
						{
							if (other.ConfirmOnSubmission == false)
							{
								if (this.Value != other.Value)
								{
									equalityResult = false;
								}
							}
						}
						break;
					case ConfirmOnSubmissionHandling.FixedPropertiesOnly:
						equalityResult = (this.Value == other.Value) && (this.ConfirmOnSubmission == other.ConfirmOnSubmission);
						break;
				}
			}
			
			// An enum value not handled above leaves the result true.
			return equalityResult;
		}

		public void Reset()
		{
			this.Value = null;
			this.ConfirmOnSubmission = false;
		}

		public override string ToString()
		{
			if (this.Value == null)
			{
				return string.Format(CultureInfo.InvariantCulture, "Value=<null>, ConfirmOnSubmission={0}", this.ConfirmOnSubmission);
			}
			else
			{
				return string.Format(CultureInfo.InvariantCulture, "Value={0}, ConfirmOnSubmission={1}", this.Value.Value, this.ConfirmOnSubmission);
			}
		}

		public LantavoBooleanValueConfirmOnSubmission()
        {
        }

        private bool? _value;

		[DataMember]
		public bool? Value
        {
            get { return this._value; }
            set
            {
				if (this._value != value)
				{
					this._value = value;
					RaisePropertyChanged("Value");
				}
            }
        }

		private bool _confirmOnSubmission;

		[DataMember]
		public bool ConfirmOnSubmission
		{
			get { return this._confirmOnSubmission; }
			set
			{
				if (this._confirmOnSubmission != value)
				{
					this._confirmOnSubmission = value;
					RaisePropertyChanged("ConfirmOnSubmission");
				}
			}
		}

		/// <summary>
		/// Strict comparison. A null Value differs from false.
		/// </summary>
		public virtual bool ValueEquals(LantavoBooleanValueConfirmOnSubmission other, bool ignoreId)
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

			if (this.Value != other.Value)
			{
				return false;
			}

			if (this.ConfirmOnSubmission != other.ConfirmOnSubmission)
			{
				return false;
			}

			return true;
		}

		public void ValueEqualizeTo(LantavoBooleanValueConfirmOnSubmission other, Action<object> actionWhenRemoved)
		{
			if (other == null)
			{
				throw new ArgumentNullException("other");
			}

			this.Value = other.Value;
			this.ConfirmOnSubmission = other.ConfirmOnSubmission;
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
