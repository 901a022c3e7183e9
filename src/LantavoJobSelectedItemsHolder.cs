/*
 * Three change-notifying model types support selecting job items and describing job templates. The
 * first holder keeps a live observable collection of selected items: it listens to that collection
 * and to its own property notifications, recomputes two editability flags whenever either changes,
 * and forwards collection changes as its own event. The second holder is fed whole selections
 * through UpdateSelectedItems, keeps either the pages or the panels from them, and derives pages,
 * areas, panels, job id and flags from that choice before raising one SelectedItems notification.
 * The third type is a data-contract summary of a template whose setters raise notifications only
 * on real changes.
 */
using De.Lantavo.Common.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Root of a selection tree: it has no parent, its children are the selected items, and it
    /// keeps IsEditable and IsCopiesEditable in step with the current collection.
    /// </summary>
    public class LantavoJobSelectedItemsHolder
        : LantavoUnitaryJobPropertiesBase, INotifyPropertyChanged
    {
        #region Selected Items

        public const string SelectedItemsPropertyName = "SelectedItems";

        /// <summary>
        /// Created up front so the constructor can subscribe to it; a later replacement is
        /// subscribed by the setter instead.
        /// </summary>
        private LantavoObservableCollection<ILantavoJobCreationListItem> _selectedItems = new LantavoObservableCollection<ILantavoJobCreationListItem>();

        /// <summary>
        /// Carries both in-place edits of the collection and whole-collection replacements, the
        /// latter as a Replace action.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> SelectedItemsChanged;

        public LantavoObservableCollection<ILantavoJobCreationListItem> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                // Only a different collection instance triggers the swap; reassigning the same one
                // raises nothing.
                if (_selectedItems != value)
                {
                    // Both sides are copied to arrays before the field changes, so the Replace
                    // event can carry the old and the new contents; a null side becomes an empty
                    // array.
                    var oldValue = _selectedItems?.ToArray() ?? Array.Empty<object>();
                    var newValue = value?.ToArray() ?? Array.Empty<object>();

                    // Unsubscribing keeps later edits to the discarded collection from recomputing
                    // flags or raising events here.
                    if ( _selectedItems != null )
                        _selectedItems.CollectionChanged -= SelectedItems_CollectionChanged;

                    _selectedItems = value;

                    if ( _selectedItems != null )
                        _selectedItems.CollectionChanged += SelectedItems_CollectionChanged;

                    // Raised before SelectedItemsChanged so that This_PropertyChanged recomputes
                    // the flags first and SelectedItemsChanged listeners see updated values.
                    OnPropertyChanged(SelectedItemsPropertyName);

                    OnSelectedItemsChanged(
                        new NotifyCollectionChangedEventArgs(
                            action: NotifyCollectionChangedAction.Replace,
                            oldItems: oldValue as IList,
                            newItems: newValue as IList,
                            startingIndex: 0));
                }
            }
        }

        /// <summary>
        /// Null parent, together with the null parent property name below, marks this holder as a
        /// root.
        /// </summary>
        public override ILantavoJobCreationListItem Parent => null;

        protected override string ActualParentPropertyName => null;

        public override IEnumerable<ILantavoJobCreationListItem> Children
        {
            get { return SelectedItems; }
        }

        /// <summary>
        /// Names the property that backs Children, so it matches the name raised when the
        /// collection is replaced.
        /// </summary>
        protected override string ActualChildrenPropertyName
        {
            get { return SelectedItemsPropertyName; }
        }

        #endregion

        public const string IsEditablePropertyName = "IsEditable";
        private bool _isEditable = false;

        public const string IsCopiesEditablePropertyName = "IsCopiesEditable";
        private bool _isCopiesEditable = false;

        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            private set
            {
                if (_isEditable == value)
                {
                    return;
                }

                _isEditable = value;
                OnPropertyChanged(IsEditablePropertyName);
            }
        }

        /// <summary>
        /// Publicly settable, but any value set from outside is overwritten the next time the
        /// selection changes and the flags are recomputed.
        /// </summary>
        public bool IsCopiesEditable
        {
            get
            {
                return _isCopiesEditable;
            }
            set
            {
                if (_isCopiesEditable == value)
                {
                    return;
                }

                _isCopiesEditable = value;
                OnPropertyChanged(IsCopiesEditablePropertyName);
            }
        }

        public LantavoJobSelectedItemsHolder(ILantavoProviders providers)
            : base(true, providers)
        {
            // The holder listens to its own PropertyChanged so that replacing the collection
            // recomputes the flags, and to the initial collection, as the setter does for later ones.
            PropertyChanged += This_PropertyChanged;
            _selectedItems.CollectionChanged += SelectedItems_CollectionChanged;
        }

        /// <summary>
        /// Shared by the setter, which passes a Replace event, and by the collection handler, which
        /// forwards the collection's own event unchanged.
        /// </summary>
        private void OnSelectedItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            SelectedItemsChanged.Raise(this, e);
        }

        /// <summary>
        /// IsEditable needs at least one item that is neither a panel nor an object, and no
        /// placeholder anywhere; for example [page, panel] gives true, [panel] gives false, and an
        /// empty selection gives false. IsCopiesEditable admits panels too, so [panel] gives true
        /// for it, while any placeholder makes both false.
        /// </summary>
        private void UpdateIsEditable()
        {
            IsEditable =
                SelectedItems.Any(x => !(x is LantavoJobPanel)
                    && !(x is LantavoJobObject))
                    && !SelectedItems.Any(x => x.IsPlaceholderItem);

            IsCopiesEditable =
                SelectedItems.Any(x => !(x is LantavoJobObject))
                    && !SelectedItems.Any(x => x.IsPlaceholderItem);
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            try
            {
                // Flags are recomputed before the event is forwarded, so handlers of
                // SelectedItemsChanged read the new values.
                UpdateIsEditable();

                OnSelectedItemsChanged(e);
            }
            catch ( Exception ex )
            {
                // Exceptions from recomputing or from handlers are traced instead of rethrown, so
                // a failing listener does not propagate into code that changed the collection.
                LantavoTracer.TraceException(ex);
            }

        }

        private void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only a whole-collection replacement needs handling here; edits inside the
                // collection reach UpdateIsEditable through SelectedItems_CollectionChanged.
                switch ( e.PropertyName )
                {
                    case SelectedItemsPropertyName:
                        {
                            UpdateIsEditable();
                        }
                        break;
                }
            }
            catch ( Exception ex )
            {
                // An exception from recomputing, for example Any throwing on a collection that was
                // set to null, is traced rather than rethrown, so the setter still goes on to
                // raise SelectedItemsChanged.
                LantavoTracer.TraceException(ex);
            }
        }


        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion // INotifyPropertyChanged Members


    }


    /// <summary>
    /// Snapshot-based variant: instead of watching a live collection, it replaces all derived lists
    /// on each UpdateSelectedItems call and exposes them read-only.
    /// </summary>
    public class LantavoJobSelectedItemsHolder2 : INotifyPropertyChanged
    {
        #region Selected Items

        public static readonly string SelectedItemsPropertyName = "SelectedItems";

        /// <summary>
        /// Starts empty rather than null, so the flag queries in UpdateIsEditableAndHasChildren
        /// work before the first update.
        /// </summary>
        public IReadOnlyList<ILantavoJobCreationListItem> SelectedItems { get; private set; } = new List<ILantavoJobCreationListItem>();
        private bool _isEditable = false;

        public static readonly string IsEditablePropertyName = "IsEditable";
        public const string IsCopiesEditablePropertyName = "IsCopiesEditable";
        private bool _isCopiesEditable = false;

        public static readonly string SelectedJobPagesPropertyName = "SelectedJobPages";
        public IReadOnlyCollection<LantavoJobPage> SelectedJobPages { get; private set; } = new List<LantavoJobPage>();

        public static readonly string SelectedJobAreasPropertyName = "SelectedJobAreas";
        public IReadOnlyCollection<LantavoJobArea> SelectedJobAreas { get; private set; } = new List<LantavoJobArea>();

        public static readonly string SelectedJobPanelsPropertyName = "SelectedJobPanels";
        public IReadOnlyCollection<LantavoJobPanel> SelectedJobPanels { get; private set; } = new List<LantavoJobPanel>();

        public static readonly string SelectionCategoryPropertyName = "SelectionCategory";
        /// <summary>
        /// Like the derived lists, this is set without its own notification; listeners learn of it
        /// through the SelectedItems notification raised at the end of UpdateSelectedItems.
        /// </summary>
        public LantavoSelectionCategory SelectionCategory
        {
            get; private set;
        }

        public static readonly string HasChildrenPropertyName = "HasChildren";
        /// <summary>
        /// True whenever the kept selection has at least one item, which after an update means at
        /// least one page or one panel.
        /// </summary>
        public bool HasChildren
        {
            get { return _hasChildren; }
            private set
            {
                if (_hasChildren != value)
                {
                    _hasChildren = value;
                    // With no argument, CallerMemberName supplies "HasChildren", which matches
                    // HasChildrenPropertyName.
                    OnPropertyChanged();
                }
            }
        }
        private bool _hasChildren = false;

        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            private set
            {
                if (_isEditable != value)
                {
                    _isEditable = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsCopiesEditable
        {
            get
            {
                return _isCopiesEditable;
            }
            set
            {
                if (_isCopiesEditable == value)
                {
                    return;
                }

                _isCopiesEditable = value;
                OnPropertyChanged(IsCopiesEditablePropertyName);
            }
        }

        public static readonly string JobIdPropertyName = "JobId";
        /// <summary>
        /// Set to -1 when nothing is selected or the first page's chain up to its job item is
        /// incomplete.
        /// </summary>
        public long JobId
        {
            get { return _jobId; }
            private set
            {
                if (_jobId != value)
                {
                    _jobId = value;
                    OnPropertyChanged();
                }
            }
        }
        private long _jobId;

        public LantavoJobSelectedItemsHolder2()
        {
        }

        /// <summary>
        /// Pages take precedence over panels, and items of any other type are discarded. For
        /// example, [page P1, panel X] yields category JobPage, SelectedItems [P1], and panels
        /// taken from P1's areas, so X is kept only if it belongs to one of them. The input is
        /// enumerated more than once, so it should yield the same items each time.
        /// </summary>
        public void UpdateSelectedItems(IEnumerable<ILantavoJobCreationListItem> newSelectedItems)
        {
            // A null or empty input clears everything to empty lists, category None and job id -1.
            if (newSelectedItems == null || newSelectedItems.Any() == false )
            {
                SelectionCategory = LantavoSelectionCategory.None;
                SelectedItems = new List<ILantavoJobCreationListItem>();
                SelectedJobPages = new List<LantavoJobPage>();
                SelectedJobAreas = new List<LantavoJobArea>();
                SelectedJobPanels = new List<LantavoJobPanel>();
                JobId = -1;
            }
            else
            {
                // Page selection derives downward: every area of every selected page, then every
                // panel of those areas.
                var selectedJobPages = newSelectedItems.Where(x => x is LantavoJobPage).ToList();
                if (selectedJobPages != null && selectedJobPages.Any())
                {
                    SelectionCategory = LantavoSelectionCategory.JobPage;
                    SelectedItems = new List<ILantavoJobCreationListItem>(selectedJobPages.Cast<LantavoJobPage>());
                    SelectedJobPages = new List<LantavoJobPage>(selectedJobPages.Cast<LantavoJobPage>());
                    SelectedJobAreas = new List<LantavoJobArea>(SelectedJobPages.SelectMany(x => x.JobAreas));
                    SelectedJobPanels = new List<LantavoJobPanel>(SelectedJobAreas.SelectMany(x => x.JobPanels));
                    // The job id comes from the first selected page only; any missing link along
                    // the chain gives -1.
                    JobId = SelectedJobPages?.FirstOrDefault()?.JobFile?.JobItem?.Id ?? -1;
                }
                else
                {
                    // Panel selection derives upward: each panel's area and each area's page, with
                    // Distinct so that several panels in one area give that area once.
                    var selectedJobPanels = newSelectedItems.Where(x => x is LantavoJobPanel).ToList();
                    if (selectedJobPanels != null && selectedJobPanels.Any())
                    {
                        SelectionCategory = LantavoSelectionCategory.JobPanel;
                        SelectedItems = new List<ILantavoJobCreationListItem>(selectedJobPanels.Cast<LantavoJobPanel>());
                        SelectedJobPanels = new List<LantavoJobPanel>(selectedJobPanels.Cast<LantavoJobPanel>());
                        SelectedJobAreas = new List<LantavoJobArea>(SelectedJobPanels.Select(x => x.JobArea).Distinct());
                        SelectedJobPages = new List<LantavoJobPage>(SelectedJobAreas.Select(x => x.JobPage).Distinct());
                        JobId = SelectedJobPages?.FirstOrDefault()?.JobFile?.JobItem?.Id ?? -1;
                    }
                    else
                    {
                        // A non-empty input holding neither pages nor panels is cleared exactly
                        // like an empty one.
                        SelectionCategory = LantavoSelectionCategory.None;
                        SelectedItems = new List<ILantavoJobCreationListItem>();
                        SelectedJobPages = new List<LantavoJobPage>();
                        SelectedJobAreas = new List<LantavoJobArea>();
                        SelectedJobPanels = new List<LantavoJobPanel>();
                        JobId = -1;
                    }
                }
            }
            // Flags are updated before the SelectedItems notification, so listeners reacting to it
            // read current flag values.
            UpdateIsEditableAndHasChildren();
            OnPropertyChanged(SelectedItemsPropertyName);
        }

        /// <summary>
        /// Re-raises the SelectedItems notification without changing any state, letting listeners
        /// refresh from the current values.
        /// </summary>
        public void SendSelectedItemsChanged()
        {
            OnPropertyChanged(SelectedItemsPropertyName);
        }

        /// <summary>
        /// Uses the same editability rules as the first holder; because only pages or panels are
        /// kept, IsEditable is true only for a page selection without placeholders, and
        /// IsCopiesEditable for either kind without placeholders.
        /// </summary>
        private void UpdateIsEditableAndHasChildren()
        {
            IsEditable =
                SelectedItems.Any(x => !(x is LantavoJobPanel) && !(x is LantavoJobObject))
                    && !SelectedItems.Any(x => x.IsPlaceholderItem);

            IsCopiesEditable =
                SelectedItems.Any(x => !(x is LantavoJobObject))
                    && !SelectedItems.Any(x => x.IsPlaceholderItem);
            HasChildren = SelectedItems.Any();
        }
        #endregion // Selected Items

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged.Raise(this, e);
        }

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion // INotifyPropertyChanged Members
    }

    /// <summary>
    /// DataContractSerializer creates instances without running either constructor, so deserialized
    /// objects fill the data-member properties directly, private setters included.
    /// </summary>
    [DataContract]
    public class LantavoJobTemplateSubset : INotifyPropertyChanged
    {
        private Guid _id;
        public const string IdPropertyName = "Id";

        private string _userSid;
        public const string UserSidPropertyName = "UserSid";

        private string _displayName;
        public const string DisplayNamePropertyName = "DisplayName";

        private string _name;
        public const string NamePropertyName = "Name";

        private LantavoTemplateType _templateType;
        public const string TemplateTypePropertyName = "TemplateType";

        private LantavoJobTypes _jobType;
        public const string JobTypePropertyName = "JobType";

        private bool _isPrivate;
        public const string IsPrivatePropertyName = "IsPrivate";

        /// <summary>
        /// Built from a selector that returns Id, so comparisons key on that Guid.
        /// </summary>
        public static readonly IEqualityComparer<LantavoJobTemplateSubset> IdComparer =
            new LantavoTransformationComparer<LantavoJobTemplateSubset, Guid>(t => t.Id);


        /// <summary>
        /// The template is null-checked, but its JobItem and AccountingSetting are dereferenced
        /// directly, so either being null throws a NullReferenceException.
        /// </summary>
        public LantavoJobTemplateSubset(LantavoJobTemplate jobTemplate)
        {
            if (jobTemplate == null)
                throw new ArgumentNullException(nameof(jobTemplate));

            Id = jobTemplate.Id;
            DisplayName = jobTemplate.DisplayName;
            Name = jobTemplate.DisplayName;
            TemplateType = jobTemplate.TemplateType;
            JobType = jobTemplate.JobItem.JobType;
            UserSid = jobTemplate.JobItem.AccountingSetting.UserSid;
            // IsPrivate mirrors the Private flag of the job type; a job type of Private combined
            // with other flags still gives true.
            IsPrivate = jobTemplate.JobItem.JobType.HasFlag(LantavoJobTypes.Private);
        }

        /// <summary>
        /// Takes every value as given, with no checks; null strings are stored as null.
        /// </summary>
        public LantavoJobTemplateSubset(Guid id, string displayName, string name, LantavoTemplateType templateType, LantavoJobTypes jobType, string userSid, bool isPrivate)
        {
            Id = id;
            DisplayName = displayName;
            Name = name;
            TemplateType = templateType;
            JobType = jobType;
            UserSid = userSid;
            IsPrivate = isPrivate;
        }

        [DataMember]
        public Guid Id
        {
            get { return _id; }
            private set
            {
                if (value != _id)
                {
                    _id = value;
                    OnPropertyChanged(IdPropertyName);
                }
            }
        }

        [DataMember]
        public string UserSid
        {
            get { return _userSid; }
            private set
            {
                if (value != _userSid)
                {
                    _userSid = value;
                    OnPropertyChanged(UserSidPropertyName);
                }
            }
        }

        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (value != _displayName)
                {
                    _displayName = value;
                    OnPropertyChanged(DisplayNamePropertyName);
                }
            }
        }

        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                if (value != _name)
                {
                    _name = value;
                    OnPropertyChanged(NamePropertyName);
                }
            }
        }

        [DataMember]
        public LantavoTemplateType TemplateType
        {
            get { return _templateType; }
            set
            {
                if (value != _templateType)
                {
                    _templateType = value;
                    OnPropertyChanged(TemplateTypePropertyName);
                }
            }
        }

        [DataMember]
        public LantavoJobTypes JobType
        {
            get { return _jobType; }
            private set
            {
                if (value != _jobType)
                {
                    _jobType = value;
                    OnPropertyChanged(JobTypePropertyName);
                }
            }
        }

        [DataMember]
        public bool IsPrivate
        {
            get { return _isPrivate; }
            private set
            {
                if (value != _isPrivate)
                {
                    _isPrivate = value;
                    OnPropertyChanged(IsPrivatePropertyName);
                }
            }
        }

        /// <summary>
        /// Every setter raises a notification only when its value differs, so copying from an equal
        /// subset raises nothing, while copying one with a different Id raises at least the Id
        /// notification.
        /// </summary>
        public void CopyContentFrom(LantavoJobTemplateSubset other)
        {
            if (other == null)
                throw new ArgumentNullException(nameof(other));

            Id = other.Id;
            DisplayName = other.DisplayName;
            Name = other.Name;
            TemplateType = other.TemplateType;
            JobType = other.JobType;
            UserSid = other.UserSid;
            IsPrivate = other.IsPrivate;
        }

        /// <summary>
        /// Returns DisplayName, which may be null if a null was supplied or copied in.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual so a derived class can intercept notifications raised with ready-made event
        /// arguments.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged.Raise(this, e);
        }

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // Used by every setter above with its matching property-name constant.
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion // INotifyPropertyChanged Members
    }
}
