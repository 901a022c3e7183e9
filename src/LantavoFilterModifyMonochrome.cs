using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
	{
	/// <summary>
	/// Models the settings of an <see cref="De.Lantavo.Common.Model.LantavoFilterModifyMonochrome"/> filter operation.
	/// </summary>
	[DataContract(IsReference = true)]
	public class LantavoFilterModifyMonochrome : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoFilterModifyMonochrome>, ILantavoJobDefinitionEntity, ILantavoValueEquatable<LantavoFilterModifyMonochrome>, ILantavoValueEqualizable<LantavoFilterModifyMonochrome>, ILantavoEntityId, ILantavoEntityId<Int64>
		{
		// Fields
		#region fields

		private Int64 _id;
		/// <summary>
		/// Both settings objects are created here so that Reset and CopyContent, which call into
		/// them without a null check, work on a fresh instance. DataContractSerializer does not run
		/// field initializers, so after deserialization these fields hold only what the stream
		/// supplied.
		/// </summary>
		private Boolean _invert;
		private LantavoDespeckleSetting _holeFilling = new LantavoDespeckleSetting();
		private LantavoDespeckleSetting _despeckle = new LantavoDespeckleSetting();

		#endregion


		#region comparers

		/// <summary>Gets the equality comparer that uses <see cref="Id"/> for the comparison.</summary>
		public static readonly IEqualityComparer<LantavoFilterModifyMonochrome> IdComparer = new LantavoTransformationComparer<LantavoFilterModifyMonochrome, Int64>(x => x.Id);

		#endregion



		#region constructor and disposer

		/// <summary>Creates a new instance of the <see cref="LantavoFilterModifyMonochrome"/> class with a newly generated <see cref="Id"/>.</summary>
		public LantavoFilterModifyMonochrome()
			{
			// The field is written directly, so no PropertyChanged is raised for the initial Id.
			_id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterModifyMonochrome>();
			// Runs Reset, so every new instance starts from the neutral defaults, including one
			// that is about to be copied into.
			this.AdditionalLantavoFilterModifyMonochromeInitialization();
			}


		/// <summary>Creates a new instance of the <see cref="LantavoFilterModifyMonochrome"/> class that is the content equal copy of a given instance.</summary>
		/// <param name="value">The original instance.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="value"/> is <see langword="null"/>.</exception>
		/// <remarks>Regardless of the object graph from which the <paramref name="value"/>'s object graph originates, this constructor
		/// makes sure the new object graph does not have shared objects (for example, when the same style appears several times as a member
		/// of the other object graph, the new object graph will contain its exact content copy for each occurrence).</remarks>
		public LantavoFilterModifyMonochrome(LantavoFilterModifyMonochrome value) : this()
			{
			// The body runs after this(), so a fresh Id has already been generated and the
			// defaults set even when this throws.
			if (value == null) throw new ArgumentNullException(nameof(value));

			// The Id just generated is kept; only content is taken over.
			this.CopyContent(value);
			}


		/// <summary>Copies all properties of the <paramref name="source"/> into <c>this</c>.</summary>
		/// <remarks>
		/// <para>The <see cref="Id"/> of <c>this</c> is left unchanged.</para>
		/// </remarks>
		public void CopyContent(LantavoFilterModifyMonochrome source)
			{
			if (source == null) throw new ArgumentNullException(nameof(source));
			// The nested settings are filled in place rather than replaced. This instance
			// therefore never shares a settings object with source, and no PropertyChanged is
			// raised for HoleFilling or Despeckle. Both nested settings of this must be non-null.
			this.Despeckle.CopyContent(source.Despeckle);
			this.HoleFilling.CopyContent(source.HoleFilling);
			this.Invert = source.Invert;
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
				// Raises PropertyChanged only when the value actually differs.
				if (_id != value)
					{
					_id = value;
					this.RaisePropertyChanged(nameof(Id));
					}
				}
			}


		/// <summary>Gets or sets a value indicating whether the graphics is inverted.</summary>
		[DataMember]
		public Boolean Invert
			{
			get { return _invert; }
			set
				{
				if (_invert != value)
					{
					_invert = value;
					this.RaisePropertyChanged(nameof(Invert));
					}
				}
			}


		/// <summary>Gets or sets the hole filling setting.</summary>
		[DataMember]
		public LantavoDespeckleSetting HoleFilling
			{
			get { return _holeFilling; }
			set
				{
				// This is a reference comparison. Assigning another instance with equal content
				// still raises PropertyChanged, while changes made inside the current instance are
				// not reported here. Null is accepted.
				if (!ReferenceEquals(_holeFilling, value))
					{
					_holeFilling = value;
					this.RaisePropertyChanged(nameof(HoleFilling));
					}
				}
			}


		/// <summary>Gets or sets the despeckle setting.</summary>
		[DataMember]
		public LantavoDespeckleSetting Despeckle
			{
			get { return _despeckle; }
			set
				{
				if (!ReferenceEquals(_despeckle, value))
					{
					_despeckle = value;
					this.RaisePropertyChanged(nameof(Despeckle));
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
			// Invert raises PropertyChanged only if it was true. The nested settings are reset in
			// place, so their references stay the same.
			this.Invert = false;
			this.HoleFilling.Reset();
			this.Despeckle.Reset();
			}


		/// <summary>Gets a value indicating whether the content of this instance is equal to the content of <paramref name="other"/>.</summary>
		/// <param name="other">The object that will be compared with <c>this</c>.</param>
		/// <param name="ignoreId">If set to <see langword="true"/>, this instance's value of the <see cref="Id"/> property will be not compared to the <paramref name="other"/>'s.</param>
		/// <remarks>This method will iterate through the object graph of entities and recognizes equality of referenced graphs.</remarks>
		public bool ContentEquals(LantavoFilterModifyMonochrome other, Boolean ignoreId)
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
			if (this.Invert != other.Invert) return false;

			// complex properties
			if (this.HoleFilling == null ? other.HoleFilling != null : !this.HoleFilling.ContentEquals(other.HoleFilling)) return false;
			// As with HoleFilling above, a null setting here matches only a null setting in other.
			// The nested comparison uses the single-argument ContentEquals, so ignoreId is not
			// passed down, unlike in ValueEquals.
			if (this.Despeckle == null ? other.Despeckle != null : !this.Despeckle.ContentEquals(other.Despeckle)) return false;

			// all tests passed -> return true
			return true;
			}


		/// <summary>Returns a string that represents this instance.</summary>
		/// <returns>A value equalling the concatenation of typenames and properties.</returns>
		public override string ToString()
			{
			// Invariant culture keeps the text independent of the current culture. A null setting
			// formats as empty parentheses, e.g. "HoleFill=()".
			return string.Format(CultureInfo.InvariantCulture, "Inv={0}, HoleFill=({1}), Despeckle=({2})", this.Invert, this.HoleFilling, this.Despeckle);
			}

		#endregion


		#region initializer

		private void AdditionalLantavoFilterModifyMonochromeInitialization()
			{
			// Called only from the parameterless constructor, before any handler can be attached.
			this.Reset();
			}

		#endregion


		#region entity members

		/// <summary>Replaces a temporary (non-positive) <see cref="Id"/> with a newly generated one.</summary>
		public virtual void FixTemporaryIdsOnObjectGraph()
			{
			// Zero counts as temporary, as do negative values. Only this instance's Id is checked;
			// the nested settings are not visited.
			if (this.Id <= 0L)
				{
				this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoFilterModifyMonochrome>();
				}
			}


		/// <summary>Gets a value indicating whether all values of this instance are equal to the values of <paramref name="other"/>.</summary>
		/// <param name="other">The object that will be compared with <c>this</c>.</param>
		/// <param name="ignoreId">If set to <see langword="true"/>, the <see cref="Id"/> values will not be compared.</param>
		public virtual bool ValueEquals(LantavoFilterModifyMonochrome other, Boolean ignoreId)
			{
			if (other == null) return false;
			if (ReferenceEquals(other, this)) return true;
			if (other.GetType() != this.GetType()) return false;
			if (this.Id != other.Id && !ignoreId) return false;

			if (this.Invert != other.Invert) return false;
			// Unlike ContentEquals, ignoreId is passed on to the nested settings.
			if (this.HoleFilling == null ? other.HoleFilling != null : !this.HoleFilling.ValueEquals(other.HoleFilling, ignoreId)) return false;
			if (this.Despeckle == null ? other.Despeckle != null : !this.Despeckle.ValueEquals(other.Despeckle, ignoreId)) return false;

			return true;
			}


		/// <summary>Sets all values of this instance to the values of <paramref name="other"/>.</summary>
		/// <param name="other">The instance whose values are taken over.</param>
		/// <param name="actionWhenRemoved">An action called for removed objects.</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="other"/> is <see langword="null"/>.</exception>
		public void ValueEqualizeTo(LantavoFilterModifyMonochrome other, Action<object> actionWhenRemoved)
			{
			if (other == null) throw new ArgumentNullException(nameof(other));

			this.Invert = other.Invert;
			// Equalizes in place, so HoleFilling and Despeckle keep their current objects and must
			// be non-null on this. actionWhenRemoved is not forwarded to them.
			this.HoleFilling.ValueEqualizeTo(other.HoleFilling, null);
			this.Despeckle.ValueEqualizeTo(other.Despeckle, null);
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
		/// therefore true while the property setters run, and those setters still raise
		/// PropertyChanged.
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
