/*
 * Holds one accounting field: its restriction, display name, localization key and tag id, plus
 * every item and the subset of items that are active, all raising change notifications for data
 * binding. A container is built either empty or from a LantavoAccountingTag and filled with
 * AddItem. Later, Merge brings it in line with a fresher copy: it overwrites the four scalar
 * values, updates Items by item id and then rebuilds ActiveItems from the merged Items. Merge
 * reports what changed in a LantavoAccountingFieldContainerMergeResult. The two
 * ...UpdatedSuccessfully events are raised only when a caller invokes their On... methods.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Linq;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    [DataContract]
    public class LantavoAccountingFieldContainer : INotifyPropertyChanged
    {
        #region Restriction
        public const string RestrictionPropertyName = "Restriction";

        /// <summary>
        /// Starts as Allowed, and the tag constructor leaves it that way, so a container built from
        /// a tag stays allowed until Merge or the setter changes it.
        /// </summary>
        private LantavoAccountingFieldRestriction _restriction = LantavoAccountingFieldRestriction.Allowed;
        [DataMember]
        public LantavoAccountingFieldRestriction Restriction
        {
            get { return _restriction; }
            set
            {
                // Assigning the value already held raises no PropertyChanged, so bindings are told
                // only about real changes; every setter in this class follows the same rule.
                if (value != _restriction)
                {
                    _restriction = value;
                    this.OnPropertyChanged(RestrictionPropertyName);
                }
            }
        }
        #endregion

        #region DisplayName
        public const string DisplayNamePropertyName = "DisplayName";
        
        private string _displayName;
        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (value != _displayName)
                {
                    _displayName = value;
                    this.OnPropertyChanged(DisplayNamePropertyName);
                }
            }
        }
        #endregion
        #region LocalizationKey
        public const string LocalizationKeyPropertyName = "LocalizationKey";

        private string _localizationKey;
        [DataMember]
        public string LocalizationKey
        {
            get { return _localizationKey; }
            // With a protected setter, outside code can change this value only through the tag
            // constructor or Merge.
            protected set
            {
                if (value != _localizationKey)
                {
                    _localizationKey = value;
                    this.OnPropertyChanged(LocalizationKeyPropertyName);
                }
            }
        }
        #endregion
        #region TagId
        public const string TagIdPropertyName = "TagId";

        private int _tagId;
        [DataMember]
        public int TagId
        {
            get { return _tagId; }
            protected set
            {
                if (value != _tagId)
                {
                    _tagId = value;
                    this.OnPropertyChanged(TagIdPropertyName);
                }
            }
        }
        #endregion

        #region Items
        [DataMember]
        public ObservableCollection<LantavoAccountingItem> Items { get; private set; } = new ObservableCollection<LantavoAccountingItem>();
        #endregion

        #region ActiveItems
        /// <summary>
        /// ActiveItems is stored rather than computed. AddItem and Merge are the only members here
        /// that keep it in step with the items' IsActive values, so an item switched on or off
        /// later shows up here only after the next Merge.
        /// </summary>
        [DataMember]
        public ObservableCollection<LantavoAccountingItem> ActiveItems { get; private set; } = new ObservableCollection<LantavoAccountingItem>();
        #endregion

        public LantavoAccountingFieldContainer()
        {
            // Defaults:
            // ---------
            // * "Restriction" is "Allowed"
            // * All observable collections are empty
            // * All strings are null
        }

        public LantavoAccountingFieldContainer(LantavoAccountingTag tag)
        {
            // A null tag throws before any property is set, so no half-initialized container is
            // produced.
            if (tag == null) { throw new ArgumentNullException("tag"); }

            // These setters raise PropertyChanged, but during construction no handler can be
            // attached yet, so nobody receives those notifications.
            this.DisplayName = tag.DisplayName;
            this.LocalizationKey = tag.LocalizationKey;
            this.TagId = tag.Id;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #region AddItem
        public void AddItem(LantavoAccountingItem item)
        {
            if (item == null) { throw new ArgumentNullException("item"); }

            this.Items.Add(item);
            // Whether an item is in ActiveItems is decided once, when it is added. Adding the same
            // item twice puts it into both collections twice.
            if (item.IsActive == true) { this.ActiveItems.Add(item); }
        }
        #endregion

        #region Merge
        public LantavoAccountingFieldContainerMergeResult Merge(LantavoAccountingFieldContainer other)
        {
            if (other == null) { throw new ArgumentNullException("other"); }

            var result = new LantavoAccountingFieldContainerMergeResult();

            // Each comparison is made before the assignment below it, because afterwards the
            // values would already match. The OR keeps ContainerUpdated true once any of the four
            // values differed. For example, if only DisplayName differs, the flag becomes true at
            // that step and the later equal TagId leaves it true.
            result.ContainerUpdated = result.ContainerUpdated || (this.Restriction != other.Restriction);
            this.Restriction = other.Restriction;

            result.ContainerUpdated = result.ContainerUpdated || (this.DisplayName != other.DisplayName);
            this.DisplayName = other.DisplayName;

            result.ContainerUpdated = result.ContainerUpdated || (this.LocalizationKey != other.LocalizationKey);
            this.LocalizationKey = other.LocalizationKey;

            result.ContainerUpdated = result.ContainerUpdated || (this.TagId != other.TagId);
            this.TagId = other.TagId;
            
            // Merge the items:
            {
                // Items are paired by IdComparer. For each pair, the lambda copies content only
                // when ContentEquals reports a difference, and its return value tells whether that
                // existing entry was changed.
                result.ItemsUpdated = this.Items.UpdateFrom(
                    other.Items,
                    LantavoAccountingItem.IdComparer,
                    (LantavoAccountingItem entry, LantavoAccountingItem otherEntry) =>
                    {
                        var updated = !entry.ContentEquals(otherEntry, false, false);
                        if (updated) { entry.CopyContentFrom(otherEntry, false, false); }
                        return updated;
                    }
                );
            }

            // Merge the active items:
            {
                // This runs after the item merge so the filter sees the IsActive values just
                // copied from other. Where is deferred, so Items is read only when
                // UpdateCollectionFrom enumerates it.
                var activeItems = this.Items.Where(x => x.IsActive);
                result.ActiveItemsUpdated = this.ActiveItems.UpdateCollectionFrom(activeItems, LantavoAccountingItem.IdComparer);
            }

            return result;
        }
        #endregion

        #region ItemsUpdatedSuccessfully
        public event EventHandler<EventArgs> ItemsUpdatedSuccessfully;
        public void OnItemsUpdatedSuccessfully() { this.ItemsUpdatedSuccessfully.Raise(this, EventArgs.Empty); }
        #endregion

        #region ActiveItemsUpdatedSuccessfully
        public event EventHandler<EventArgs> ActiveItemsUpdatedSuccessfully;
        public void OnActiveItemsUpdatedSuccessfully() { this.ActiveItemsUpdatedSuccessfully.Raise(this, EventArgs.Empty); }
        #endregion
    }

    /// <summary>
    /// Three independent flags filled by Merge: ContainerUpdated covers the scalar values,
    /// ItemsUpdated comes from the item merge and ActiveItemsUpdated from rebuilding ActiveItems.
    /// </summary>
    public class LantavoAccountingFieldContainerMergeResult
    {
        public bool ContainerUpdated { get; set; }
        public bool ItemsUpdated { get; set; }
        public bool ActiveItemsUpdated { get; set; }

        public LantavoAccountingFieldContainerMergeResult()
        {
            // Defaults:
            // ---------
            // * "ContainerUpdated" is "false"
            // * "ItemsUpdated" is "false"
            // * "ActiveItemsUpdated" is "false"

            this.ContainerUpdated = false;
            this.ItemsUpdated = false;
            this.ActiveItemsUpdated = false;
        }
    }
}
