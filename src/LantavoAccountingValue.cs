/*
 * Holds one accounting entry: a TagId paired with a string Value, with its own generated Id and
 * change notification for each property. LantavoAccountingSetting matches these entries by TagId
 * when copying and validating, and by Id through IdComparer when equalizing. As a leaf of the
 * object graph it has no navigation children, so graph traversal visits only the entry itself.
 */
namespace De.Lantavo.Common.Model
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class LantavoAccountingValue : System.ComponentModel.INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoAccountingValue>
    {
        /// <summary>
        /// This comparer is supposed to be used with sets (like join, intersect).
        /// </summary>
        public static readonly IEqualityComparer<LantavoAccountingValue> IdComparer = new LantavoTransformationComparer<LantavoAccountingValue, long>(x => x.Id);

		public LantavoAccountingValue()
        {
			// Every new entry, including one built to copy another, gets a new Id rather than the
			// source's.
			this._id = LantavoIdGenerator.GenerateNewInt64<LantavoAccountingValue>();
        }

        #region Backing store

		private long _id;

		[DataMember]
        public long Id
        {
            get { return this._id; }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

		private int _tagId;

		/// <summary>
		/// Key that links the entry to a field of the validation provider; a setting looks entries
		/// up by it with FirstOrDefault, so with duplicates only the first counts.
		/// </summary>
		[DataMember]
        public int TagId
        {
            get { return this._tagId; }
            set
            {
                if (this._tagId != value)
                {
                    this._tagId = value;
                    RaisePropertyChanged("TagId");
                }
            }
        }

		private string _value;

		/// <summary>
		/// Null until set, because the backing field has no initializer. Setting it raises
		/// PropertyChanged, which a subscribed setting uses to recompute Valid and DisplayName.
		/// </summary>
		[DataMember]
        public string Value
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

        #endregion

        #region ILantavoJobDefinitionEntity<T> Members

		public virtual void FixTemporaryIdsOnObjectGraph()
        {
            // An Id of zero or below counts as temporary and is replaced; other Ids stay.
            if (this.Id <= 0)
            {
                this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoAccountingValue>();
            }
        }

        /// <remarks>
        /// Attention: The name of the argument to reference myself must be "other".
        /// </remarks>
		public virtual bool ValueEquals(LantavoAccountingValue other, bool ignoreId)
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

			if (this.TagId != other.TagId)
			{
				return false;
			}

			// String != compares ordinally and case-sensitively, and null equals only null.
			if (this.Value != other.Value)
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
        public void ValueEqualizeTo(LantavoAccountingValue other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Id is left as it is; only TagId and Value are taken over.
            TagId = other.TagId;
            Value = other.Value;
        }

		/// <summary>
		/// Has no children, so, unless excluded, it calls initialAction and then finalAction on
		/// itself; parentAction is never used.
		/// </summary>
		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
		{
			if (exclusion != null && exclusion(this))
			{
				return;
			}

			if (initialAction != null)
			{
				initialAction(this);
			}

			if (finalAction != null)
			{
				finalAction(this);
			}
		}

		public virtual string ParentNavigationPropertyName
		{
			get
			{
				return ParentNavigationPropertyNameStatic;
			}
		}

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

        /// <summary>
        /// The entry exposes no navigation properties, so all three lists are empty.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>() { };

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>() { };

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>() { };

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
        #endregion
    }
}
