/*
 * Holds a set of key–value setup entries as a serializable object graph that raises change
 * notifications. Each entry carries the owner's Id in SetupStringDataId, and the owner keeps that
 * link current by listening to its collection. Entries added outside deserialization are stamped
 * with the owner's Id. FixTemporaryIdsOnObjectGraph replaces non-positive Ids and stamps the
 * entries again. ValueEquals and ValueEqualizeTo compare and synchronize two such graphs,
 * CallOnObjectGraph walks the owner and then its entries, and the static name lists describe the
 * single child navigation to generic callers.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
	/// <summary>
	/// IsReference = true makes the DataContract serializer write a shared object once and refer
	/// back to it, so an object reachable twice is not duplicated. The KnownType attributes list
	/// further types the serializer must accept inside this graph.
	/// </summary>
	[DataContract(IsReference = true)]
	[KnownType(typeof(LantavoGraphicsEngineError))]
	[KnownType(typeof(LantavoFileGraphicsEngineError))]
	[KnownType(typeof(LantavoPageGraphicsEngineError))]
	[KnownType(typeof(LantavoSetupStringKeyValue))]
	public class LantavoSetupStringData : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoSetupStringData>
	{
		/// <summary>
		/// Matches owners by Id alone through the x =&gt; x.Id projection, so two objects with
		/// different content but the same Id count as the same.
		/// </summary>
		public static readonly IEqualityComparer<LantavoSetupStringData> IdComparer = new LantavoTransformationComparer<LantavoSetupStringData, Int64>(x => x.Id);

		private Int64 _id;
		[DataMember]
		public Int64 Id
		{
			get { return _id; }
			set
			{
				// Notifies only on a real change, so assigning the current Id again raises
				// nothing. Changing the Id does not stamp the entries already in the collection
				// again; FixTemporaryIdsOnObjectGraph does that.
				if (_id != value)
				{
					_id = value;
					RaisePropertyChanged("Id");
				}
			}
		}

		private LantavoTrackableCollection<LantavoSetupStringKeyValue> _setupStringKeyValues;
		[DataMember]
		public LantavoTrackableCollection<LantavoSetupStringKeyValue> SetupStringKeyValues
		{
			get
			{
				// Created lazily because DataContract deserialization does not run the
				// constructor, so the getter still returns an empty collection that listens for
				// changes instead of null.
				if (_setupStringKeyValues == null)
				{
					_setupStringKeyValues = new LantavoTrackableCollection<LantavoSetupStringKeyValue>();
					_setupStringKeyValues.CollectionChanged += new NotifyCollectionChangedEventHandler(FixupOnSetupStringKeyValuesCollectionChanged);
				}
				return _setupStringKeyValues;
			}
			set
			{
				// Null is rejected and assigning the same instance does nothing. For a new
				// instance the handler moves from the old collection to the new one, so edits to
				// the detached collection no longer touch this owner. Entries already inside the
				// assigned collection are not stamped, because the handler only sees later
				// changes.
				if (value == null) { throw new ArgumentNullException("value"); }
				if (!Object.ReferenceEquals(_setupStringKeyValues, value))
				{
					if (_setupStringKeyValues != null)
					{
						// Removing a newly built delegate works because delegates with the same
						// target and method compare equal.
						_setupStringKeyValues.CollectionChanged -= new NotifyCollectionChangedEventHandler(FixupOnSetupStringKeyValuesCollectionChanged);
					}
					_setupStringKeyValues = value;
					if (_setupStringKeyValues != null)
					{
						_setupStringKeyValues.CollectionChanged += new NotifyCollectionChangedEventHandler(FixupOnSetupStringKeyValuesCollectionChanged);
					}
					RaisePropertyChanged("SetupStringKeyValues");
				}
			}
		}


		/// <summary>
		/// The collection is wired up before the Id is generated. No entry can be stamped with the
		/// zero default, and entries added afterwards receive the generated Id.
		/// </summary>
		public LantavoSetupStringData()
		{
			_setupStringKeyValues = new LantavoTrackableCollection<LantavoSetupStringKeyValue>();
			_setupStringKeyValues.CollectionChanged += FixupOnSetupStringKeyValuesCollectionChanged;
			_id = LantavoIdGenerator.GenerateNewInt64<LantavoSetupStringData>();
		}

		private void FixupOnSetupStringKeyValuesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// While deserializing, nothing is stamped, so SetupStringDataId values read from the
			// stream are kept as written.
			if (IsDeserializing) { return; }

			// Move only reorders existing entries, so no link needs to change.
			if (e == null || e.Action == NotifyCollectionChangedAction.Move) { return; }

			if (e.NewItems != null)
			{
				// Any action that carries NewItems, such as Add or Replace, stamps the incoming
				// entries. Example: an owner with Id 42 receives an entry whose SetupStringDataId
				// is 7, and after the Add the entry reads 42.
				foreach (LantavoSetupStringKeyValue item in e.NewItems)
				{
					item.SetupStringDataId = this.Id;
				}
			}
			if (e.OldItems != null)
			{
				foreach (LantavoSetupStringKeyValue item in e.OldItems)
				{
				}
			}
		}

		/// <summary>
		/// An Id of zero or below is replaced by a generated one. Then each entry visited by
		/// CallOnItems is pointed at this Id and asked to fix its own Id. Example: owner Id -3
		/// becomes a generated N, and every such entry gets SetupStringDataId N even if it held -3.
		/// </summary>
		public virtual void FixTemporaryIdsOnObjectGraph()
		{
			if (this.Id <= 0) { this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoSetupStringData>(); }

			SetupStringKeyValues.CallOnItems(item =>
			{
				item.SetupStringDataId = this.Id;
				item.FixTemporaryIdsOnObjectGraph();
			});
		}

		/// <summary>
		/// Equality requires the exact same runtime type, so a subclass never equals its base.
		/// Entries are compared item by item with ignoreId passed on, so with ignoreId true only
		/// their Key and Value decide.
		/// </summary>
		public virtual bool ValueEquals(LantavoSetupStringData other, bool ignoreId)
		{
			if (other == null) { return false; }
			if (object.ReferenceEquals(other, this)) { return true; }
			if (other.GetType() != this.GetType()) { return false; }

			if (!ignoreId && this.Id != other.Id) { return false; }

			if (this.SetupStringKeyValues == null ? other.SetupStringKeyValues != null :
				!LantavoEqualityTools.ValueEqualsItemWise<LantavoSetupStringKeyValue>(this.SetupStringKeyValues, other.SetupStringKeyValues, ignoreId)) { return false; }

			return true;
		}

		/// <summary>
		/// Copies content, not identity: this.Id stays unchanged. Entries are paired by Id through
		/// LantavoSetupStringKeyValue.IdComparer, and each matched pair is equalized by the entry's
		/// own ValueEqualizeTo. actionWhenRemoved is handed both to the collection update and to
		/// each entry.
		/// </summary>
		public void ValueEqualizeTo(LantavoSetupStringData other, Action<object> actionWhenRemoved)
		{
			if (other == null) { throw new ArgumentNullException("other"); }

			this.SetupStringKeyValues.UpdateFrom(other.SetupStringKeyValues, LantavoSetupStringKeyValue.IdComparer, (x, y) => { x.ValueEqualizeTo(y, actionWhenRemoved); }, null, actionWhenRemoved, null);
		}

		/// <summary>
		/// The walk runs before and after the children. If exclusion returns true, this owner and
		/// all its entries are skipped. Otherwise initialAction sees the owner before any entry and
		/// finalAction sees it after the last. A null delegate is simply not called.
		/// </summary>
		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
		{
			if (exclusion?.Invoke(this) ?? false) { return; }

			initialAction?.Invoke(this);

			this.SetupStringKeyValues.CallOnItems(item =>
			{
				item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			});

			finalAction?.Invoke(this);
		}

		/// <summary>
		/// No parent navigation: the owner is the root of this graph, and SetupStringKeyValues is
		/// the only child navigation in each list below.
		/// </summary>
		public static string ParentNavigationPropertyNameStatic { get; } = null;
		public virtual string ParentNavigationPropertyName { get { return ParentNavigationPropertyNameStatic; } }

		public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>() { "SetupStringKeyValues" };
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

		public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>() { "SetupStringKeyValues" };
		public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyPathsStatic; } }

		public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>() { "SetupStringKeyValues" };
		public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyPathsReducedStatic; } }


		public event PropertyChangedEventHandler PropertyChanged;
		protected void RaisePropertyChanged(String propertyName)
		{
			LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Set only by the two serialization callbacks below; while it is true, the collection
		/// handler leaves entry links untouched.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context) { this.IsDeserializing = true; }

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context) { this.IsDeserializing = false; }
	}

	/// <summary>
	/// A single key–value setup entry. It belongs to a LantavoSetupStringData through
	/// SetupStringDataId.
	/// </summary>
	[DataContract(IsReference = true)]
	public class LantavoSetupStringKeyValue : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoSetupStringKeyValue>
	{
		/// <summary>
		/// Entries are matched by Id only, which is how the owner's ValueEqualizeTo pairs existing
		/// entries with incoming ones.
		/// </summary>
		public static readonly IEqualityComparer<LantavoSetupStringKeyValue> IdComparer = new LantavoTransformationComparer<LantavoSetupStringKeyValue, Int64>(x => x.Id);

		private Int64 _id;
		[DataMember]
		public Int64 Id
		{
			get { return _id; }
			set
			{
				if (_id != value)
				{
					_id = value;
					RaisePropertyChanged("Id");
				}
			}
		}

		private String _key;
		[DataMember]
		public String Key
		{
			get { return _key; }
			set
			{
				if (_key != value)
				{
					_key = value;
					RaisePropertyChanged("Key");
				}
			}
		}
		private String _value;
		[DataMember]
		public String Value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					_value = value;
					RaisePropertyChanged("Value");
				}
			}
		}

		/// <summary>
		/// Id of the owning LantavoSetupStringData. The owner writes it when the entry enters its
		/// collection and again in FixTemporaryIdsOnObjectGraph.
		/// </summary>
		private Int64 _setupStringDataId;
		[DataMember]
		public Int64 SetupStringDataId
		{
			get { return _setupStringDataId; }
			set
			{
				if (_setupStringDataId != value)
				{
					_setupStringDataId = value;
					RaisePropertyChanged("SetupStringDataId");
				}
			}
		}

		/// <summary>
		/// Every new entry gets a generated Id at once. SetupStringDataId stays 0 until an owner
		/// stamps it.
		/// </summary>
		public LantavoSetupStringKeyValue()
		{
			_id = LantavoIdGenerator.GenerateNewInt64<LantavoSetupStringKeyValue>();
		}

		public virtual void FixTemporaryIdsOnObjectGraph()
		{
			// Fixes only this entry's Id; the owner sets SetupStringDataId before calling this.
			if (this.Id <= 0) { this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoSetupStringKeyValue>(); }
		}

		/// <summary>
		/// Key and Value are compared ordinally and case-sensitively. SetupStringDataId is compared
		/// like the Id, so identical entries under different owners are equal when ignoreId is true.
		/// </summary>
		public virtual bool ValueEquals(LantavoSetupStringKeyValue other, bool ignoreId)
		{
			if (other == null) { return false; }
			if (object.ReferenceEquals(other, this)) { return true; }
			if (other.GetType() != this.GetType()) { return false; }

			if (!ignoreId && this.Id != other.Id) { return false; }

			if (this.Key != other.Key) { return false; }
			if (this.Value != other.Value) { return false; }
			// Example: two entries with Key "k" and Value "v" under owners 1 and 2 are unequal
			// when ignoreId is false.
			if (!ignoreId && this.SetupStringDataId != other.SetupStringDataId) { return false; }

			return true;
		}

		/// <summary>
		/// Copies Key, Value and the owner link but keeps this.Id, so the entry still pairs with
		/// its counterpart through IdComparer.
		/// </summary>
		public void ValueEqualizeTo(LantavoSetupStringKeyValue other, Action<object> actionWhenRemoved)
		{
			if (other == null) { throw new ArgumentNullException("other"); }

			this.Key = other.Key;
			this.Value = other.Value;
			this.SetupStringDataId = other.SetupStringDataId;
		}

		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
		{
			// Leaf of the walk: with no children, initialAction and finalAction run back to back
			// unless exclusion rejects the entry.
			if (exclusion != null && exclusion.Invoke(this)) { return; }

			if (initialAction != null) { initialAction.Invoke(this); }

			if (finalAction != null) { finalAction.Invoke(this); }
		}

		public static string ParentNavigationPropertyNameStatic { get; } = null;
		public virtual string ParentNavigationPropertyName { get { return ParentNavigationPropertyNameStatic; } }

		/// <summary>
		/// Empty lists, because an entry has no child navigations.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>() { };
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

		public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>() { };
		public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyPathsStatic; } }

		public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>() { };
		public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyPathsReducedStatic; } }


		public event PropertyChangedEventHandler PropertyChanged;
		protected void RaisePropertyChanged(String propertyName)
		{
			LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
		}

		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context) { this.IsDeserializing = true; }

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context) { this.IsDeserializing = false; }
	}
}
