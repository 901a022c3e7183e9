/*
 * Keeps a list of tag-keyed accounting values for one user SID and derives Valid and DisplayName
 * from them, using the AccountingValidationProvider reached through Providers. The constructor
 * creates the collection, assigns a generated Id and subscribes to collection and item changes.
 * Each add, remove, replace or value edit then reruns CheckValidity and UpdateDisplayName.
 * CopyContentFrom and ValueEqualizeTo pull state from another instance: the first matches items by
 * TagId, the second by Id. Providers must be set before Refresh for the derived values to reflect
 * the provider, and CallOnObjectGraph and FixTemporaryIdsOnObjectGraph walk down into each value.
 */
namespace De.Lantavo.Common.Model
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.ComponentModel;
	using System.Collections.Specialized;
	
    [DataContract(IsReference = true)]
	[KnownType(typeof(LantavoAccountingValue))]
    public class LantavoAccountingSetting : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoAccountingSetting>
    {
	    public const int USER_ID_NONE = -1;
	    /// <summary>
	    /// Written into UserSid when initialization finds it null or empty, and by ClearContent, so
	    /// "-1" rather than an empty string stands for no user.
	    /// </summary>
	    public const string USER_SID_NONE = "-1";
	    public const string USER_SID_SYSTEM = "0";

		/// <summary>
		/// This comparer is supposed to be used with sets (like join, intersect).
		/// </summary>
		public static readonly IEqualityComparer<LantavoAccountingSetting> IdComparer = new LantavoTransformationComparer<LantavoAccountingSetting, long>(x => x.Id);
		
		public LantavoAccountingSetting()
		{
			this._accountingValues = new LantavoTrackableCollection<LantavoAccountingValue>();
			this._accountingValues.CollectionChanged += FixupOnAccountingValuesCollectionChanged;
			// A fresh Id is drawn here, so even unsaved instances differ under IdComparer;
			// FixTemporaryIdsOnObjectGraph replaces only Ids of zero or below.
			this._id = LantavoIdGenerator.GenerateNewInt64<LantavoAccountingSetting>();
			// Runs after the collection exists because initialization subscribes to it and walks
			// its items.
			AdditionalLantavoAccountingSettingInitialization();
		}

		private void AdditionalLantavoAccountingSettingInitialization()
		{
			InitializePropertiesAndFields();
        }
        
        #region Initialization of properties and fields

        private bool _valid;

		public const string ValidPropertyName = "Valid";

		/// <summary>
		/// Written only by CheckValidity; it starts false and keeps its current value while no
		/// validation provider is available.
		/// </summary>
		public bool Valid
		{
			get { return _valid; }
			private set
			{
				if (_valid != value)
				{
					_valid = value;
					RaisePropertyChanged(ValidPropertyName);
				}
			}
		}

		/// <summary>
		/// Starts empty and is rewritten by UpdateDisplayName after every collection or item
		/// change; it can become null if the matching item's Value is null.
		/// </summary>
		private string _displayName = "";

		public const string DisplayNamePropertyName = "DisplayName";

		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			private set
			{
				if (_displayName != value)
				{
					_displayName = value;
					RaisePropertyChanged(DisplayNamePropertyName);
				}
			}
		}
		
		public const string ProvidersPropertyName = "Providers";

		private ILantavoProviders _providers;

		/// <summary>
		///     Providers that provide further information about the accounting setting.
		/// </summary>
		public ILantavoProviders Providers
		{
			get { return this._providers; }
			// Changing the providers does not itself recompute Valid or DisplayName; Refresh does
			// that.
			set
			{
				if (this._providers != value)
				{
					this._providers = value;
					RaisePropertyChanged(ProvidersPropertyName);
				}
			}
		}

        /// <summary>
        /// Runs from the constructor and from InitializeManually. The OnDeserialized handler does
        /// not call it, so a deserialized instance has no item handlers and no derived values until
        /// InitializeManually is called. Handlers are removed before they are added, so they are
        /// subscribed once however often it runs.
        /// </summary>
        private void InitializePropertiesAndFields()
        {
            AccountingValues.CollectionChanged -= AccountingValues_CollectionChanged;
            AccountingValues.CollectionChanged += AccountingValues_CollectionChanged;
            foreach (LantavoAccountingValue item in this.AccountingValues)
            {
                item.PropertyChanged -= AccountingValue_PropertyChanged;
                item.PropertyChanged += AccountingValue_PropertyChanged;
            }

			// Derived values are computed before UserSid is defaulted; with no provider yet, Valid
			// keeps its value and DisplayName becomes empty.
			CheckValidity();
			UpdateDisplayName();

            if (string.IsNullOrEmpty(UserSid))
            {
                UserSid = LantavoAccountingSetting.USER_SID_NONE;
            }
        }

		/// <summary>
		/// Keeps item subscriptions in step with the collection: new items get the handler, removed
		/// items lose it, and every add, remove or replace recomputes the derived values.
		/// </summary>
		private void AccountingValues_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (object item in e.NewItems)
					{
						(item as LantavoAccountingValue).PropertyChanged += AccountingValue_PropertyChanged;
					}
					CheckValidity();
					UpdateDisplayName();
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (object item in e.OldItems)
					{
						(item as LantavoAccountingValue).PropertyChanged -= AccountingValue_PropertyChanged;
					}
					CheckValidity();
					UpdateDisplayName();
					break;
				case NotifyCollectionChangedAction.Replace:
					foreach (object item in e.OldItems)
					{
						(item as LantavoAccountingValue).PropertyChanged -= AccountingValue_PropertyChanged;
					}
					foreach (object item in e.NewItems)
					{
						(item as LantavoAccountingValue).PropertyChanged += AccountingValue_PropertyChanged;
					}
					CheckValidity();
					UpdateDisplayName();
					break;
				case NotifyCollectionChangedAction.Reset:
					// A reset event lists no old items, so handlers on the cleared items cannot be
					// detached here; only a warning is traced, and Valid and DisplayName are not
					// recomputed.
					LantavoTracer.TraceWarning("The collection was reset without being able to unregister the event-handler.");
					break;
				case NotifyCollectionChangedAction.Move:
					// A move keeps the same items, so subscriptions stay as they are.
					break;
			}
		}

		/// <summary>
		/// Any property change on an item, including Id or TagId, triggers a full recomputation.
		/// </summary>
		private void AccountingValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			CheckValidity();
			UpdateDisplayName();
		}

		/// <summary>
		/// Walks the provider's AccountingFields rather than the values, so a field with no
		/// matching value is checked as an empty string. Example: fields with tags 3 and 5 and only
		/// a value for tag 3 give Valid = ok(value3, 3) &amp;&amp; ok("", 5).
		/// </summary>
		private void CheckValidity()
		{
			bool valid = true;

			if (Providers?.AccountingValidationProvider != null)
			{
				// This is valid if all accounting values (strings) are valid.
				foreach (int tag in Providers.AccountingValidationProvider.AccountingFields.Select(x => x.TagId))
				{
					string value = string.Empty;

					// With duplicate tags only the first matching value is checked.
					LantavoAccountingValue thisValue = this.AccountingValues.FirstOrDefault(x => x.TagId == tag);
					if (thisValue != null)
					{
						value = thisValue.Value;
					}

					// Once valid is false, && skips the provider call for every remaining tag.
					valid = valid && Providers.AccountingValidationProvider.AccountingValueValid(value, tag);
				}

				Valid = valid;
			}
		}

		/// <summary>
		/// Example: fields ordered 7 then 2, with values for tags 2 and 7, give the tag 7 value.
		/// With no fields, FirstOrDefault yields 0, so a value with TagId 0 is used if present;
		/// with no provider the name is empty.
		/// </summary>
		private void UpdateDisplayName()
		{
			// Display-Name is the value of the first AccountingValue container.
			string displayName = string.Empty;

			if (Providers?.AccountingValidationProvider != null)
			{
				int firstTag = Providers.AccountingValidationProvider.AccountingFields.Select(x => x.TagId).FirstOrDefault();

				LantavoAccountingValue thisValue = this.AccountingValues.FirstOrDefault(x => x.TagId == firstTag);
				if (thisValue != null)
				{
					displayName = thisValue.Value;
				}
			}

			DisplayName = displayName;
		}

		/// <summary>
		/// Reruns InitializePropertiesAndFields through AdditionalDeserializedMethod with a default
		/// StreamingContext, which ignores it; useful after deserialization once Providers is set.
		/// </summary>
		public void InitializeManually()
		{
			AdditionalDeserializedMethod(default(StreamingContext));
		}

	    /// <summary>
	    /// Providers and UserSid are copied first so the recomputations fired by each removal and
	    /// addition already use the source's provider. Example: this holding tags 1 and 2 and the
	    /// source holding 2 and 3 ends with tag 2 (value copied) and a new tag 3 item with a
	    /// freshly generated Id; tag 1 is removed.
	    /// </summary>
	    public void CopyContentFrom(LantavoAccountingSetting source)
	    {
		    if (source == null)
		    {
			    throw new ArgumentNullException("source");
		    }
		    
			// Case: Direct items here or children items.
			Providers = source.Providers;
			UserSid = source.UserSid;

			// NOTE: ToList is important because we remove items inside the foreach loop.
			foreach (LantavoAccountingValue item in this.AccountingValues.ToList())
			{
				LantavoAccountingValue other = source.AccountingValues.FirstOrDefault(x => x.TagId == item.TagId);
				if (other == null)
				{
					this.AccountingValues.Remove(item);
				}
				else
				{
					item.Value = other.Value;
				}	
			}

			foreach (LantavoAccountingValue item in source.AccountingValues)
			{
				if (!this.AccountingValues.Any(x => x.TagId == item.TagId))
				{
					this.AccountingValues.Add(new LantavoAccountingValue()
					{
						TagId = item.TagId,
						Value = item.Value,
					});
				}
			}

			// Recomputes even when no item event fired, e.g. when only Providers changed.
			Refresh();
    	}

	    /// <summary>
	    /// Keeps every item and its tag but empties each Value; recomputation comes only through
	    /// the item handlers, not through an explicit Refresh.
	    /// </summary>
	    public void ClearContent()
	    {
		    UserSid = USER_SID_NONE;
		    foreach (LantavoAccountingValue accountingValue in this.AccountingValues)
		    {
			    accountingValue.Value = string.Empty;
		    }
	    }

		/// <summary>
		/// Public entry to recompute Valid and DisplayName; needed after Providers changes, since
		/// the Providers setter does not recompute them.
		/// </summary>
		public void Refresh()
		{
			CheckValidity();
			UpdateDisplayName();
		}

        #endregion


        /// <summary>
        /// To provide consistent unique ID's.
        /// </summary>
		private long _id;

		public const string UserSidPropertyName = "UserSid";

		[DataMember]
	    public long Id
	    {
		    get
		    {
			    return _id;
		    }
		    set
		    {
                if (_id != value)
			    {
				    _id = value;
				    RaisePropertyChanged("Id");
			    }
		    }
	    }

	    private string _userSid;

	    [DataMember]
	    public string UserSid
	    {
		    get
		    {
			    return _userSid;
		    }
		    set
		    {
                if (_userSid != value)
			    {
				    _userSid = value;
				    RaisePropertyChanged(UserSidPropertyName);
			    }
		    }
	    }

	    private LantavoTrackableCollection<LantavoAccountingValue> _accountingValues;

	    [DataMember]
	    public LantavoTrackableCollection<LantavoAccountingValue> AccountingValues
	    {
		    get
		    {
			    // Recreated lazily when the field is null and given the fixup handler, as in the
			    // constructor.
			    if (this._accountingValues == null)
			    {
				    this._accountingValues = new LantavoTrackableCollection<LantavoAccountingValue>();
				    this._accountingValues.CollectionChanged += FixupOnAccountingValuesCollectionChanged;
			    }
			    return this._accountingValues;
		    }
		    // Null is rejected. Only the fixup handler moves to the new collection; the handlers
		    // that keep Valid and DisplayName current are attached only by
		    // InitializePropertiesAndFields.
		    set
		    {
			    if (value == null)
			    {
				    throw new ArgumentNullException("value");
			    }
			    if (this._accountingValues != value)
			    {
				    if (this._accountingValues != null)
				    {
					    this._accountingValues.CollectionChanged -= FixupOnAccountingValuesCollectionChanged;
				    }
				    this._accountingValues = value;
                    if (this._accountingValues != null)
				    {
					    this._accountingValues.CollectionChanged += FixupOnAccountingValuesCollectionChanged;
				    }
				    RaisePropertyChanged("AccountingValues");
			    }
		    }
	    }

	    private void FixupOnAccountingValuesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
	    {
	    }

	    #region ILantavoJobDefinitionEntity<T> Members

        /// <remarks>
        /// Either this method is called after the complete object graph (that is to be stored) 
        /// has been set up, or (at least) before the complete object graph is "attached" to another object graph.
        /// </remarks>
        public virtual void FixTemporaryIdsOnObjectGraph()
		{
			// An Id of zero or below counts as temporary and is replaced; positive Ids are kept.
			if (this.Id <= 0)
			{
				this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoAccountingSetting>();
			}

			// Case: Direct items.
			this.AccountingValues.CallOnItems(item => item.FixTemporaryIdsOnObjectGraph());
        }
		
		/// <remarks>
        /// Attention: The name of the argument to reference myself must be "other".
		/// </remarks>
        public virtual bool ValueEquals(LantavoAccountingSetting other, bool ignoreId)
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

            
            if (!ignoreId)
            {
                if (this.Id != other.Id)
                {
                    return false;
                }
            }

            // Beyond Id, only UserSid and the items are compared; Providers, Valid and DisplayName
            // play no part.
            if (this.UserSid != other.UserSid)
            {
                return false;
            }

			// Case: Direct items.
			if (((this.AccountingValues == null) && (other.AccountingValues != null)) || !LantavoEqualityTools.ValueEqualsItemWise(this.AccountingValues, other.AccountingValues, ignoreId))
	        {
		        return false;
	        }

            return true;
        }

        /// <summary>
        /// After calling, the ValueEquals must return true. 
        /// </summary>
        /// <remarks>
        /// Attention: The name of the argument to reference myself must be "other".
        /// </remarks>
        public void ValueEqualizeTo(LantavoAccountingSetting other, Action<object> actionWhenRemoved)
        {
            // Unlike CopyContentFrom, Providers is left alone, and items are matched by Id through
            // LantavoAccountingValue.IdComparer and then equalized with ValueEqualizeTo.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Case: Direct items here or children items.
            UserSid = other.UserSid;

			// Case: Direct items.
            LantavoNewToolsPortable.UpdateFrom(this.AccountingValues, other.AccountingValues, LantavoAccountingValue.IdComparer, (x, y) => x.ValueEqualizeTo(y, actionWhenRemoved), null, actionWhenRemoved, null);
		}

		/// <summary>
		/// Visits this setting with initialAction, then each accounting value, then finalAction, so
		/// finalAction runs after the children; parentAction is only handed down to the values. If
		/// exclusion returns true for this setting, none of the steps runs.
		/// </summary>
		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
		{
            if (exclusion?.Invoke(this) == true)
			{
				return;
			}

            initialAction?.Invoke(this);

			// Case: Direct items.
			this.AccountingValues.CallOnItems(item => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));
			
            finalAction?.Invoke(this);
		}

		public virtual string ParentNavigationPropertyName
		{
			get
			{
				return ParentNavigationPropertyNameStatic;
			}
		}

		/// <summary>
		/// Both the with- and the without-file-detail variants return the same static list, which
		/// names AccountingValues as the only navigation child.
		/// </summary>
		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
		{
			get
			{
				return NonParentNavigationPropertyNamesStatic;
			}
		}

		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
		{
			get
			{
				return NonParentNavigationPropertyNamesStatic;
			}
		}

		public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
		{
			get
			{
				return NonParentNavigationPropertyPathsStatic;
			}
		}

		public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
		{
			get
			{
				return NonParentNavigationPropertyPathsReducedStatic;
			}
		}

	    #endregion
	    
	    #region Tools

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

		/// <summary>
		/// True only between the OnDeserializing and OnDeserialized callbacks.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		#region Static Properties with Dependency of DataContext, e.g. to be used in XAML to reference values without instance of this class.

		public static string ParentNavigationPropertyNameStatic { get; } = null;

		public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>() { "AccountingValues" };

		public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>() { "AccountingValues" };

		public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>() { "AccountingValues" };

		#endregion

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
        }

		private void AdditionalDeserializedMethod(StreamingContext context)
        {
            InitializePropertiesAndFields();
        }
	    #endregion


    }
}
