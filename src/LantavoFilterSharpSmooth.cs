using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
	{
	/// <summary>
	/// Models the settings of an <see cref="De.Lantavo.Common.Model.LantavoFilterSharpSmooth"/> filter operation.
	/// </summary>
	[DataContract(IsReference = true)]
	public class LantavoFilterSharpSmooth : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoFilterSharpSmooth>, ILantavoJobDefinitionEntity, ILantavoValueEquatable<LantavoFilterSharpSmooth>, ILantavoValueEqualizable<LantavoFilterSharpSmooth>, ILantavoEntityId, ILantavoEntityId<Int64>
		{
		// Fields
		#region fields

		private Int64 _id;
		/// <summary>
		/// Every field below is compared in ValueEquals, copied in CopyContent and ValueEqualizeTo,
		/// and set in Reset. A new field needs adding to all four.
		/// </summary>
		private Double _filterRadius;
		private Double _adaptiveSharpLevel;
		private Double _adaptiveSharpLimit;
		private Double _adaptiveSmoothLevel;
		private Double _adaptiveSmoothLimit;
		private LantavoSharpSmoothMode _mode;
		private Int16 _sharpValue;
		private Byte _smoothValue;
		private Boolean _greySteered;
		private Boolean _simpleGrey;
		private LantavoClampRgb _rgbClampMode;
		private Boolean _primalTransfer;
		private Double _transferFactor;
		private Boolean _luminosityOnly;
		private LantavoDescreenMode _descreenMode;

		#endregion


		#region comparers

		/// <summary>Gets the equality comparer that uses <see cref="Id"/> for the comparison.</summary>
		public static readonly IEqualityComparer<LantavoFilterSharpSmooth> IdComparer = new LantavoTransformationComparer<LantavoFilterSharpSmooth, Int64>(x => x.Id);

		#endregion



		#region constructor and disposer

		/// <summary>Creates a new instance of the <see cref="LantavoFilterSharpSmooth"/> class with a newly generated <see cref="Id"/>.</summary>
		public LantavoFilterSharpSmooth()
			{
			// Assigned directly, so no PropertyChanged is raised for the initial Id.
			_id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterSharpSmooth>();
			// Runs Reset, which sets every value except Id.
			this.AdditionalLantavoFilterSharpSmoothInitialization();
			}


		/// <summary>Creates a new instance of the <see cref="LantavoFilterSharpSmooth"/> class that is the content equal copy of a given instance.</summary>
		/// <param name="value">The original instance.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
		/// <remarks>Regardless of the object graph from which the <paramref name="value"/>'s object graph originates, this constructor
		/// makes sure the new object graph does not have shared objects (for example, when the same style appears several times as a member
		/// of the other object graph, the new object graph will contain its exact content copy for each occurrence).</remarks>
		public LantavoFilterSharpSmooth(LantavoFilterSharpSmooth value) : this()
			{
			// Runs after this(), so an Id has already been generated even when this throws.
			if (value == null) throw new ArgumentNullException(nameof(value));

			this.CopyContent(value);
			}


		/// <summary>Copies all properties of the <paramref name="source"/> into <c>this</c>.</summary>
		/// <remarks>
		/// <para>The <see cref="Id"/> of <c>this</c> is left unchanged.</para>
		/// </remarks>
		public void CopyContent(LantavoFilterSharpSmooth source)
			{
			if (source == null) throw new ArgumentNullException(nameof(source));
			// Each setter raises PropertyChanged on its own, in this order. The Id of this is left
			// untouched.
			this.AdaptiveSharpLevel = source.AdaptiveSharpLevel;
			this.AdaptiveSharpLimit = source.AdaptiveSharpLimit;
			this.AdaptiveSmoothLevel = source.AdaptiveSmoothLevel;
			this.AdaptiveSmoothLimit = source.AdaptiveSmoothLimit;
			this.DescreenMode = source.DescreenMode;
			this.FilterRadius = source.FilterRadius;
			this.GreySteered = source.GreySteered;
			this.LuminosityOnly = source.LuminosityOnly;
			this.Mode = source.Mode;
			this.PrimalTransfer = source.PrimalTransfer;
			this.RgbClampMode = source.RgbClampMode;
			this.SharpValue = source.SharpValue;
			this.SimpleGrey = source.SimpleGrey;
			this.SmoothValue = source.SmoothValue;
			this.TransferFactor = source.TransferFactor;
			}

		#endregion


		#region properties

		/// <summary>Gets or sets the identifier.</summary>
		[DataMember]
		public Int64 Id
			{
			get { return _id; }
			set
				{
				if (_id != value)
					{
					_id = value;
					this.RaisePropertyChanged(nameof(Id));
					}
				}
			}


		/// <summary>Gets or sets the filter radius.</summary>
		[DataMember]
		public Double FilterRadius
			{
			get { return _filterRadius; }
			set
				{
				// This is a Double comparison. Assigning NaN raises the event every time, because
				// NaN != NaN. Assigning 0.0 over -0.0 raises nothing, because the two compare
				// equal. The other Double properties behave the same way.
				if (_filterRadius != value)
					{
					_filterRadius = value;
					this.RaisePropertyChanged(nameof(FilterRadius));
					}
				}
			}


		/// <summary>Gets or sets the adaptive sharpening level.</summary>
		[DataMember]
		public Double AdaptiveSharpLevel
			{
			get { return _adaptiveSharpLevel; }
			set
				{
				if (_adaptiveSharpLevel != value)
					{
					_adaptiveSharpLevel = value;
					this.RaisePropertyChanged(nameof(AdaptiveSharpLevel));
					}
				}
			}


		/// <summary>Gets or sets the adaptive sharpening limit.</summary>
		[DataMember]
		public Double AdaptiveSharpLimit
			{
			get { return _adaptiveSharpLimit; }
			set
				{
				if (_adaptiveSharpLimit != value)
					{
					_adaptiveSharpLimit = value;
					this.RaisePropertyChanged(nameof(AdaptiveSharpLimit));
					}
				}
			}


		/// <summary>Gets or sets the adaptive smoothing level.</summary>
		[DataMember]
		public Double AdaptiveSmoothLevel
			{
			get { return _adaptiveSmoothLevel; }
			set
				{
				if (_adaptiveSmoothLevel != value)
					{
					_adaptiveSmoothLevel = value;
					this.RaisePropertyChanged(nameof(AdaptiveSmoothLevel));
					}
				}
			}


		/// <summary>Gets or sets the adaptive smoothing limit.</summary>
		[DataMember]
		public Double AdaptiveSmoothLimit
			{
			get { return _adaptiveSmoothLimit; }
			set
				{
				if (_adaptiveSmoothLimit != value)
					{
					_adaptiveSmoothLimit = value;
					this.RaisePropertyChanged(nameof(AdaptiveSmoothLimit));
					}
				}
			}


		/// <summary>Gets or sets the filter mode.</summary>
		[DataMember]
		public LantavoSharpSmoothMode Mode
			{
			get { return _mode; }
			set
				{
				if (_mode != value)
					{
					_mode = value;
					this.RaisePropertyChanged(nameof(Mode));
					}
				}
			}


		/// <summary>Gets or sets the sharpening value.</summary>
		[DataMember]
		public Int16 SharpValue
			{
			get { return _sharpValue; }
			set
				{
				if (_sharpValue != value)
					{
					_sharpValue = value;
					this.RaisePropertyChanged(nameof(SharpValue));
					}
				}
			}


		/// <summary>Gets or sets the smoothing value.</summary>
		[DataMember]
		public Byte SmoothValue
			{
			get { return _smoothValue; }
			set
				{
				// Byte, so the range is 0 to 255.
				if (_smoothValue != value)
					{
					_smoothValue = value;
					this.RaisePropertyChanged(nameof(SmoothValue));
					}
				}
			}


		/// <summary>Gets or sets a value indicating whether the filter is grey steered.</summary>
		[DataMember]
		public Boolean GreySteered
			{
			get { return _greySteered; }
			set
				{
				if (_greySteered != value)
					{
					_greySteered = value;
					this.RaisePropertyChanged(nameof(GreySteered));
					}
				}
			}


		/// <summary>Gets or sets a value indicating whether simple grey is used.</summary>
		[DataMember]
		public Boolean SimpleGrey
			{
			get { return _simpleGrey; }
			set
				{
				if (_simpleGrey != value)
					{
					_simpleGrey = value;
					this.RaisePropertyChanged(nameof(SimpleGrey));
					}
				}
			}


		/// <summary>Gets or sets the RGB clamp mode.</summary>
		[DataMember]
		public LantavoClampRgb RgbClampMode
			{
			get { return _rgbClampMode; }
			set
				{
				if (_rgbClampMode != value)
					{
					_rgbClampMode = value;
					this.RaisePropertyChanged(nameof(RgbClampMode));
					}
				}
			}


		/// <summary>Gets or sets a value indicating whether the primal transfer is used.</summary>
		[DataMember]
		public Boolean PrimalTransfer
			{
			get { return _primalTransfer; }
			set
				{
				if (_primalTransfer != value)
					{
					_primalTransfer = value;
					this.RaisePropertyChanged(nameof(PrimalTransfer));
					}
				}
			}


		/// <summary>Gets or sets the transfer factor.</summary>
		[DataMember]
		public Double TransferFactor
			{
			get { return _transferFactor; }
			set
				{
				if (_transferFactor != value)
					{
					_transferFactor = value;
					this.RaisePropertyChanged(nameof(TransferFactor));
					}
				}
			}


		/// <summary>Gets or sets a value indicating whether only the luminosity is filtered.</summary>
		[DataMember]
		public Boolean LuminosityOnly
			{
			get { return _luminosityOnly; }
			set
				{
				if (_luminosityOnly != value)
					{
					_luminosityOnly = value;
					this.RaisePropertyChanged(nameof(LuminosityOnly));
					}
				}
			}


		/// <summary>Gets or sets the descreen mode.</summary>
		[DataMember]
		public LantavoDescreenMode DescreenMode
			{
			get { return _descreenMode; }
			set
				{
				if (_descreenMode != value)
					{
					_descreenMode = value;
					this.RaisePropertyChanged(nameof(DescreenMode));
					}
				}
			}

		#endregion


		#region other public members

		/// <summary>Sets this instance to a configuration that allows the engines to apply as efficiently as possible
		/// (this leaves the graphics unchanged).
		/// </summary>
		public void Reset()
			{
			// With Mode set to None below, ContentEquals and ToString ignore every other value, so
			// these only take effect once Mode changes. Each assignment raises PropertyChanged
			// only when it changes the value.
			this.AdaptiveSharpLevel = 400;
			this.AdaptiveSharpLimit = 15;
			this.AdaptiveSmoothLevel = -100;
			this.AdaptiveSmoothLimit = 3;
			this.DescreenMode = LantavoDescreenMode.Remove;
			this.FilterRadius = 100;
			this.GreySteered = true;
			this.LuminosityOnly = false;
			this.Mode = LantavoSharpSmoothMode.None;
			this.PrimalTransfer = false;
			this.RgbClampMode = LantavoClampRgb.All;
			this.SharpValue = 50;
			this.SimpleGrey = false;
			this.SmoothValue = 50;
			this.TransferFactor = 1;
			}


		/// <summary>Gets a value indicating whether the content of this instance is equal to the content of <paramref name="other"/>.</summary>
		/// <param name="other">The object that will be compared with <c>this</c>.</param>
		/// <param name="ignoreId">If set to <see langword="true"/>, this instance's value of the <see cref="Id"/> property will be not compared to the <paramref name="other"/>'s.</param>
		/// <remarks>This method will iterate through the object graph of entities and recognizes equality of referenced graphs.</remarks>
		public bool ContentEquals(LantavoFilterSharpSmooth other, Boolean ignoreId)
			{
			// other is null -> false
			if (other == null) return false;

			// same object -> true
			#pragma warning disable 253
			if (this == other) return true;
			#pragma warning restore 253

			// different type -> false
			if (this.GetType() != other.GetType()) return false;

			// different Id -> false (isn't it too strict though?)
			if (!ignoreId && this.Id != other.Id) return false;

			// simple properties
			if (this.Mode != other.Mode) return false;

			// important property dependences
			switch (this.Mode)
				{
				// Mode is already known to be equal, so only the values belonging to it are
				// compared. Two Sharp instances with SharpValue 50 are content-equal even if
				// SmoothValue is 10 in one and 80 in the other.
				case LantavoSharpSmoothMode.Sharp:
					if (this.SharpValue != other.SharpValue) return false;
					break;
				case LantavoSharpSmoothMode.Smooth:
					if (this.SmoothValue != other.SmoothValue) return false;
					break;
				case LantavoSharpSmoothMode.Adaptive:
					if (this.AdaptiveSharpLevel != other.AdaptiveSharpLevel) return false;
					if (this.AdaptiveSharpLimit != other.AdaptiveSharpLimit) return false;
					if (this.AdaptiveSmoothLevel != other.AdaptiveSmoothLevel) return false;
					if (this.AdaptiveSmoothLimit != other.AdaptiveSmoothLimit) return false;
					break;
				// None, and any value outside the listed modes, compares no mode-specific values.
				default:
					break;
				}

			// the remaining properties only matter when the filter is applied
			if (this.Mode != LantavoSharpSmoothMode.None)
				{
				// For None these are skipped as well, so two None instances that differ only in
				// FilterRadius, say 100 and 200, are content-equal. A NaN value never matches, not
				// even NaN in other.
				if (this.FilterRadius != other.FilterRadius) return false;
				if (this.GreySteered != other.GreySteered) return false;
				if (this.SimpleGrey != other.SimpleGrey) return false;
				if (this.RgbClampMode != other.RgbClampMode) return false;
				if (this.PrimalTransfer != other.PrimalTransfer) return false;
				if (this.TransferFactor != other.TransferFactor) return false;
				if (this.LuminosityOnly != other.LuminosityOnly) return false;
				if (this.DescreenMode != other.DescreenMode) return false;
				}

			// all tests passed -> return true
			return true;
			}


		/// <summary>Returns a string that represents this instance.</summary>
		/// <returns>A value equalling the concatenation of typenames and properties.</returns>
		public override string ToString()
			{
			// For None only the mode is shown, e.g. "Mode=None".
			if (this.Mode == LantavoSharpSmoothMode.None) return string.Format(CultureInfo.InvariantCulture, "Mode={0}", this.Mode);

			var s1 = string.Empty;
			switch (this.Mode)
				{
				case LantavoSharpSmoothMode.Sharp: s1 = string.Format(CultureInfo.InvariantCulture, "Sharp={0}", this.SharpValue); break;
				case LantavoSharpSmoothMode.Smooth: s1 = string.Format(CultureInfo.InvariantCulture, "Smooth={0}", this.SmoothValue); break;
				case LantavoSharpSmoothMode.Adaptive: s1 = string.Format(CultureInfo.InvariantCulture, "SharpLevel={0}, SharpLimit={1}, SmoothLevel={2}, SmoothLimit={3}", this.AdaptiveSharpLevel, this.AdaptiveSharpLimit, this.AdaptiveSmoothLevel, this.AdaptiveSmoothLimit); break;
				// Reached for Mode values outside the named ones.
				default: s1 = "??"; break;
				}

			// Invariant culture always uses a dot as the decimal separator, e.g. a TransferFactor
			// of 1.5 prints as "1.5" in any culture.
			var s2 = string.Format(CultureInfo.InvariantCulture, "FilterRadius={0}, GreySteered={1}, SimpleGrey={2}, RgbClampMode={3}, PrimalTransfer={4}, TransferFactor={5}, LuminosityOnly={6}, DescreenMode={7}", this.FilterRadius, this.GreySteered, this.SimpleGrey, this.RgbClampMode, this.PrimalTransfer, this.TransferFactor, this.LuminosityOnly, this.DescreenMode);
			// After Reset with Mode set to Sharp, this starts "Sharp=50, FilterRadius=100,
			// GreySteered=True, ...".
			return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", s1, s2);
			}

		#endregion


		#region initializer

		private void AdditionalLantavoFilterSharpSmoothInitialization()
			{
			this.Reset();
			}

		#endregion


		#region entity members

		/// <summary>Replaces a temporary (non-positive) <see cref="Id"/> with a newly generated one.</summary>
		public virtual void FixTemporaryIdsOnObjectGraph()
			{
			// Zero and negative Ids are treated as temporary.
			if (this.Id <= 0L)
				{
				this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterSharpSmooth>();
				}
			}


		/// <summary>Gets a value indicating whether all values of this instance are equal to the values of <paramref name="other"/>.</summary>
		/// <param name="other">The object that will be compared with <c>this</c>.</param>
		/// <param name="ignoreId">If set to <see langword="true"/>, the <see cref="Id"/> values will not be compared.</param>
		public virtual bool ValueEquals(LantavoFilterSharpSmooth other, Boolean ignoreId)
			{
			if (other == null) return false;
			if (ReferenceEquals(other, this)) return true;
			if (other.GetType() != this.GetType()) return false;
			if (this.Id != other.Id && !ignoreId) return false;

			// Unlike ContentEquals, every value is compared regardless of Mode. Two None instances
			// that differ only in SharpValue are content-equal but not value-equal.
			if (this.FilterRadius != other.FilterRadius) return false;
			if (this.AdaptiveSharpLevel != other.AdaptiveSharpLevel) return false;
			if (this.AdaptiveSharpLimit != other.AdaptiveSharpLimit) return false;
			if (this.AdaptiveSmoothLevel != other.AdaptiveSmoothLevel) return false;
			if (this.AdaptiveSmoothLimit != other.AdaptiveSmoothLimit) return false;
			if (this.Mode != other.Mode) return false;
			if (this.SharpValue != other.SharpValue) return false;
			if (this.SmoothValue != other.SmoothValue) return false;
			if (this.GreySteered != other.GreySteered) return false;
			if (this.SimpleGrey != other.SimpleGrey) return false;
			if (this.RgbClampMode != other.RgbClampMode) return false;
			if (this.PrimalTransfer != other.PrimalTransfer) return false;
			if (this.TransferFactor != other.TransferFactor) return false;
			if (this.LuminosityOnly != other.LuminosityOnly) return false;
			if (this.DescreenMode != other.DescreenMode) return false;

			return true;
			}


		/// <summary>Sets all values of this instance to the values of <paramref name="other"/>.</summary>
		/// <param name="other">The instance whose values are taken over.</param>
		/// <param name="actionWhenRemoved">An action called for removed objects.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="other"/> is <see langword="null"/>.</exception>
		public void ValueEqualizeTo(LantavoFilterSharpSmooth other, Action<object> actionWhenRemoved)
			{
			if (other == null) throw new ArgumentNullException(nameof(other));

			this.FilterRadius = other.FilterRadius;
			this.AdaptiveSharpLevel = other.AdaptiveSharpLevel;
			this.AdaptiveSharpLimit = other.AdaptiveSharpLimit;
			this.AdaptiveSmoothLevel = other.AdaptiveSmoothLevel;
			this.AdaptiveSmoothLimit = other.AdaptiveSmoothLimit;
			// Setters raise one at a time. A handler reacting to Mode already sees FilterRadius
			// and the adaptive values taken over, while SharpValue and everything after it still
			// hold the old values.
			this.Mode = other.Mode;
			this.SharpValue = other.SharpValue;
			this.SmoothValue = other.SmoothValue;
			this.GreySteered = other.GreySteered;
			this.SimpleGrey = other.SimpleGrey;
			this.RgbClampMode = other.RgbClampMode;
			this.PrimalTransfer = other.PrimalTransfer;
			this.TransferFactor = other.TransferFactor;
			this.LuminosityOnly = other.LuminosityOnly;
			this.DescreenMode = other.DescreenMode;
			}


		/// <summary>Calls the given actions on this entity unless it is excluded.</summary>
		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
			{
			// An excluded entity gets neither action. There are no child entities, so parentAction
			// is never invoked, and initialAction always runs before finalAction.
			if (exclusion != null && exclusion(this)) return;

			initialAction?.Invoke(this);
			finalAction?.Invoke(this);
			}


		/// <summary>Gets the name of the navigation property that leads to the parent.</summary>
		public virtual string ParentNavigationPropertyName
			{
			// Null means this entity has no navigation property leading to a parent.
			get { return ParentNavigationPropertyNameStatic; }
			}

		/// <summary>Gets the names of the navigation properties that do not lead to the parent.</summary>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
			{
			get { return NonParentNavigationPropertyNamesStatic; }
			}

		/// <summary>Gets the names of the navigation properties that do not lead to the parent.</summary>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
			{
			// Returns the same empty list as the variant with file detail, since there are no
			// navigation properties to list.
			get { return NonParentNavigationPropertyNamesStatic; }
			}

		/// <summary>Gets the paths of the navigation properties that do not lead to the parent.</summary>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
			{
			get { return NonParentNavigationPropertyPathsStatic; }
			}

		/// <summary>Gets the reduced paths of the navigation properties that do not lead to the parent.</summary>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
			{
			get { return NonParentNavigationPropertyPathsReducedStatic; }
			}


		/// <summary>Gets the name of the navigation property that leads to the parent.</summary>
		public static string ParentNavigationPropertyNameStatic { get; } = null;

		/// <summary>Gets the names of the navigation properties that do not lead to the parent.</summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>();

		/// <summary>Gets the paths of the navigation properties that do not lead to the parent.</summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>();

		/// <summary>Gets the reduced paths of the navigation properties that do not lead to the parent.</summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>();

		#endregion




		#region INotifyPropertyChanged

		/// <summary>Occurs when a property value changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>Raises the <see cref="PropertyChanged"/> event.</summary>
		/// <param name="propertyName">The name of the changed property.</param>
		protected void RaisePropertyChanged(string propertyName)
			{
			LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
			}

		#endregion



		#region serialization

		/// <summary>
		/// DataContractSerializer calls this before member values are set. IsDeserializing is
		/// therefore true while the setters run, and those setters still raise PropertyChanged.
		/// </summary>
		[OnDeserializing]
		/// <summary>Sets the value of private property <see cref="IsDeserializing"/> to <see langword="true"/>.</summary>
		/// <param name="context">A <see cref="StreamingContext"/> instance.</param>
		public void OnDeserializingMethod(StreamingContext context)
			{
			this.IsDeserializing = true;
			}

		/// <summary>
		/// Called once all data members have been set.
		/// </summary>
		[OnDeserialized]
		/// <summary>Sets the value of private property <see cref="IsDeserializing"/> to <see langword="false"/>.</summary>
		/// <param name="context">A <see cref="StreamingContext"/> instance.</param>
		public void OnDeserializedMethod(StreamingContext context)
			{
			this.IsDeserializing = false;
			}

		/// <summary>Indicates the serialization status.</summary>
		protected Boolean IsDeserializing
			{
			get;
			// Only the serialization callbacks change the flag; derived classes can read it.
			private set;
			}


		#endregion
		}
	}
