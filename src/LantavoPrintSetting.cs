namespace De.Lantavo.Common.Model
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	/// <summary>
	/// POCO class which holds general settings relevant to all types of hardware for the LantavoPrint.
	/// </summary>
	/// <seealso cref="ILantavoValueEquatable{LantavoPrintSetting}" />
	/// <seealso cref="ILantavoValueEqualizable{LantavoPrintSetting}" />
	[DataContract(IsReference = true)]
	public class LantavoPrintSetting : INotifyPropertyChanged, ILantavoValueEquatable<LantavoPrintSetting>,
		ILantavoValueEqualizable<LantavoPrintSetting>
	{
		/// <summary> Name of the <see cref="LantavoPrintSetting.NestingMode"/> property. </summary>
		public const string NestingModePropertyName = "NestingMode";

		/// <summary>
		/// A value of 0 in MaximumCount or MaximumHeight means no limit. The Effective properties
		/// turn that into a concrete number.
		/// </summary>
		private bool _savePaperCut;
		private double _nestingDistance;
		private int _maximumCount;
		private LantavoNestMode _nestingMode;
		private double _maximumHeight;

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoPrintSetting"/> class.
		/// </summary>
		/// <param name="printSetting">The print setting.</param>
		/// <exception cref="System.ArgumentNullException">printSetting</exception>
		public LantavoPrintSetting(LantavoPrintSetting printSetting)
			: this()
		{
			// this() leaves every field at its default before the copy.
			if (printSetting == null)
			{ throw new ArgumentNullException(nameof(printSetting)); }

			UpdateFrom(printSetting);
		}

		/// <summary>
		/// Updates from.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <exception cref="System.ArgumentNullException">other</exception>
		public void UpdateFrom(LantavoPrintSetting other)
		{
			if (other == null)
			{ throw new ArgumentNullException(nameof(other)); }

			// All five values are copied, and each setter notifies only on a real change.
			// MaximumCount is set before NestingMode, so NestingMode listeners already see the new
			// count.
			MaximumCount = other.MaximumCount;
			NestingMode = other.NestingMode;
			NestingDistance = other.NestingDistance;
			SavePaperCut = other.SavePaperCut;
			MaximumHeight = other.MaximumHeight;
		}

		/// <summary>
		/// Gets the effective maximum number of instances with <see cref="LantavoPrintSetting.MaximumCount"/> == 0 being no
		/// limit. The effective maximum count also depends on <see cref="LantavoPrintSetting.NestingMode"/>, which is also
		/// checked in this property.
		/// </summary>
		/// <value>
		/// The effective maximum count.
		/// </value>
		/// <remarks>
		/// Special handling so that without nesting, if the <see cref="LantavoPrintSetting.MaximumCount" /> is 0, we have an
		/// infinite amount of extents, which is not handled by the system yet
		/// </remarks>
		public int EffectiveMaximumCount
		{
			get
			{
				var effectiveMaximumCount = MaximumCount;
				// With WithoutNesting or Off the result is always 0, whatever MaximumCount holds.
				// Otherwise 0 becomes int.MaxValue. Example: count 0 with nesting on gives
				// 2147483647; count 5 with Off gives 0.
				if (NestingMode == LantavoNestMode.WithoutNesting || NestingMode == LantavoNestMode.Off)
				{ effectiveMaximumCount = 0; }
				else if (effectiveMaximumCount == 0)
				{ effectiveMaximumCount = int.MaxValue; }

				return effectiveMaximumCount;
			}
		}

		/// <summary>
		/// Gets the effective maximum height with <see cref="LantavoPrintSetting.MaximumHeight"/> == 0 being no limit. The
		/// effective maximum height also depends on <see cref="LantavoPrintSetting.NestingMode"/>, which is also checked in this
		/// property.
		/// </summary>
		/// <value>
		/// The effective maximum height.
		/// </value>
		public double EffectiveMaximumHeight
		{
			get
			{
				var effectiveMaximumHeight = MaximumHeight;
				// Same rule for height, with 0 mapped to the finite bound 999999.9. Example:
				// height 0 with nesting on gives 999999.9; 250.0 with WithoutNesting gives 0.
				if (NestingMode == LantavoNestMode.WithoutNesting || NestingMode == LantavoNestMode.Off)
				{ effectiveMaximumHeight = 0; }
				else if (effectiveMaximumHeight == 0)
				{ effectiveMaximumHeight = 999999.9; }
				return effectiveMaximumHeight;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoPrintSetting"/> class.
		/// </summary>
		public LantavoPrintSetting()
		{ }

		/// <summary>
		/// Gets or sets a value indicating whether paper cut saving is enabled.
		/// </summary>
		[DataMember]
		public bool SavePaperCut
		{
			get { return _savePaperCut; }
			set
			{
				if (_savePaperCut != value)
				{
					_savePaperCut = value;
					RaisePropertyChanged("SavePaperCut");
				}
			}
		}

		/// <summary>
		/// Gets or sets the nesting distance.
		/// </summary>
		[DataMember]
		public double NestingDistance
		{
			get { return _nestingDistance; }
			set
			{
				// Doubles are compared exactly, so even a tiny change notifies. NaN never equals
				// itself, so assigning NaN notifies every time.
				if (_nestingDistance != value)
				{
					_nestingDistance = value;
					RaisePropertyChanged("NestingDistance");
				}
			}
		}

		/// <summary>
		/// Maximum number of extents (where maximum=0: unlimited).
		/// </summary>
		[DataMember]
		public int MaximumCount
		{
			get { return _maximumCount; }
			set
			{
				if (_maximumCount != value)
				{
					_maximumCount = value;
					RaisePropertyChanged("MaximumCount");
				}
			}
		}

		/// <summary>
		/// Mode used when nesting.
		/// </summary>
		[DataMember]
		public LantavoNestMode NestingMode
		{
			get { return _nestingMode; }
			set
			{
				if (_nestingMode != value)
				{
					_nestingMode = value;
					// Uses the public constant so listeners can match this notification by
					// NestingModePropertyName.
					RaisePropertyChanged(NestingModePropertyName);
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum height.
		/// </summary>
		/// <value>
		/// The maximum height.
		/// </value>
		[DataMember]
		public double MaximumHeight
		{
			get { return _maximumHeight; }
			set
			{
				if (_maximumHeight != value)
				{
					_maximumHeight = value;
					RaisePropertyChanged("MaximumHeight");
				}
			}
		}

		/// <summary>
		/// Checks whether <paramref name="other" /> contains the same values.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <param name="ignoreId">if set to <c>true</c> id properties are excluded from the comparison.</param>
		/// <returns>Whether <paramref name="other" /> contains the same values.</returns>
		public virtual bool ValueEquals(LantavoPrintSetting other, bool ignoreId)
		{
			if (other == null)
			{ return false; }

			if (ReferenceEquals(other, this))
			{ return true; }

			if (other.GetType() != GetType())
			{ return false; }

			// The doubles are compared exactly. This type has no id, so ignoreId changes nothing.
			if (SavePaperCut != other.SavePaperCut)
			{ return false; }

			if (NestingDistance != other.NestingDistance)
			{ return false; }

			if (MaximumCount != other.MaximumCount)
			{ return false; }

			if (NestingMode != other.NestingMode)
			{ return false; }

			if (MaximumHeight != other.MaximumHeight)
			{ return false; }

			return true;
		}

		/// <summary>
		/// Value equalizes to the <paramref name="other" /> instance, including a reaction on removed instances in object
		/// graphs.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <param name="actionWhenRemoved">
		/// The action to call when there is an instance available which - according to the value
		/// equality - does not exist anymore in the <paramref name="other" /> instance's object graph.
		/// May be <c>null</c> - especially for a shallow equalisation.
		/// </param>
		/// <exception cref="System.ArgumentNullException">other</exception>
		public void ValueEqualizeTo(LantavoPrintSetting other, Action<object> actionWhenRemoved)
		{
			if (other == null)
			{ throw new ArgumentNullException(nameof(other)); }

			// Same values as UpdateFrom. There are no nested entities, so nothing is ever reported
			// to actionWhenRemoved.
			SavePaperCut = other.SavePaperCut;
			NestingDistance = other.NestingDistance;
			MaximumCount = other.MaximumCount;
			NestingMode = other.NestingMode;
			MaximumHeight = other.MaximumHeight;
		}

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void RaisePropertyChanged(string propertyName)
		{
			LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
