/*
 * Holds the monitor-side view of one job page: its Id, display number and name, a link to a parent
 * file subset, an optional item subset, and a tracked collection of area subsets. Assigning either
 * parent link also adds this page to the new parent's JobPageSubsets and removes it from the old
 * one. Changes to the area collection set or clear each area's back-reference. All of these fixups
 * are skipped while IsDeserializing is true, which the serializer callbacks set and clear around
 * deserialization. The update methods copy the scalar values, merge area subsets by Id, and then
 * re-run InitializePropertiesAndFields(true).
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so the cyclic
    /// links between a page, its file subset and its area subsets serialize as references instead
    /// of recursing forever.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof (LantavoJobFileSubset))]
    [KnownType(typeof (LantavoJobAreaSubset))]
    [KnownType(typeof (LantavoJobItemSubset))]
    public class LantavoJobPageSubset : LantavoUnitaryJobSubsetPropertiesBase, INotifyPropertyChanged,
                                    ILantavoJobDefinitionEntity<LantavoJobPageSubset>, ILantavoValueEquatable<LantavoJobPageSubset>,
                                    ILantavoValueEqualizable<LantavoJobPageSubset>, ILantavoEntityId, ILantavoEntityId<long>,
                                    ILantavoJobMonitorListItem, ILantavoUpdateFrom<LantavoJobPageSubset>, ILantavoUpdateFrom<LantavoJobPage>
    {
        private long _id;
        private int _displayNumber;
        private string _displayName;
        private LantavoJobFileSubset _jobFileSubset;
        private LantavoTrackableCollection<LantavoJobAreaSubset> _jobAreaSubsets;
        public const string JobFileSubsetPropertyName = "JobFileSubset";
        public const string JobAreaSubsetsPropertyName = "JobAreaSubsets";
        private LantavoJobItemSubset _jobItemSubset;
        
        /// <summary>
        /// Matches pages by Id alone, so two instances with Id 5 compare equal even when their
        /// names differ; collection merges use the matching comparer of the child type.
        /// </summary>
        public static readonly IEqualityComparer<LantavoJobPageSubset> IdComparer =
            new LantavoTransformationComparer<LantavoJobPageSubset, long>(x => x.Id);

        /// <summary>
        /// The collection exists before any caller touches it, and its handler is attached, so
        /// areas added later get their JobPageSubset back-reference set to this page.
        /// </summary>
        public LantavoJobPageSubset()
        {
            _jobAreaSubsets = new LantavoTrackableCollection<LantavoJobAreaSubset>();
            _jobAreaSubsets.CollectionChanged += FixupOnJobAreaSubsetsCollectionChanged;
        }

        /// <summary>
        /// Copies the values and builds area subsets from the page, then calls
        /// InitializeUnitaryProperties; UpdateFrom has already run
        /// InitializePropertiesAndFields(true) by then.
        /// </summary>
        public LantavoJobPageSubset(LantavoJobPage jobPage) : this()
        {
            if (jobPage == null)
            {
                throw new ArgumentNullException("jobPage");
            }
            UpdateFrom(jobPage);
            InitializeUnitaryProperties();
        }

        #region Primitive Properties

        [DataMember]
        public long Id
        {
            get { return _id; }
            set
            {
                // Each setter raises PropertyChanged only on a real change; assigning 5 to an Id
                // that is already 5 raises nothing.
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }
        [DataMember]
        public int DisplayNumber
        {
            get { return _displayNumber; }
            set
            {
                if (_displayNumber != value)
                {
                    _displayNumber = value;
                    RaisePropertyChanged("DisplayNumber");
                }
            }
        }
        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // String != compares by value, so assigning equal text held in a different
                // instance raises no notification.
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }
        [DataMember]
        public LantavoJobFileSubset JobFileSubset
        {
            get { return _jobFileSubset; }
            set
            {
                // The old parent is captured before the field is overwritten, because
                // FixupJobFileSubset needs it to remove this page from the old parent's
                // collection.
                if (!ReferenceEquals(_jobFileSubset, value))
                {
                    var previousValue = _jobFileSubset;
                    _jobFileSubset = value;
                    FixupJobFileSubset(previousValue);
                    RaisePropertyChanged(JobFileSubsetPropertyName);
                }
            }
        }
        [DataMember]
        public LantavoTrackableCollection<LantavoJobAreaSubset> JobAreaSubsets
        {
            // The data contract serializer does not run constructors, so after deserialization the
            // field can be null; the getter then creates the collection and attaches the fixup
            // handler, and it never returns null.
            get
            {
                if (_jobAreaSubsets == null)
                {
                    _jobAreaSubsets = new LantavoTrackableCollection<LantavoJobAreaSubset>();
                    _jobAreaSubsets.CollectionChanged += FixupOnJobAreaSubsetsCollectionChanged;
                }
                return _jobAreaSubsets;
            }
            set
            {
                // The handler moves from the old collection to the new one, so the old
                // collection's changes stop rewriting area back-references; areas already in the
                // new collection keep their current JobPageSubset, and only later changes to it
                // are fixed up.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (!ReferenceEquals(_jobAreaSubsets, value))
                {
                    if (_jobAreaSubsets != null)
                    {
                        _jobAreaSubsets.CollectionChanged -= FixupOnJobAreaSubsetsCollectionChanged;
                    }
                    _jobAreaSubsets = value;
                    if (_jobAreaSubsets != null)
                    {
                        _jobAreaSubsets.CollectionChanged += FixupOnJobAreaSubsetsCollectionChanged;
                    }
                    RaisePropertyChanged(JobAreaSubsetsPropertyName);
                }
            }
        }
        [DataMember]
        public LantavoJobItemSubset JobItemSubset
        {
            get { return _jobItemSubset; }
            set
            {
                if (!ReferenceEquals(_jobItemSubset, value))
                {
                    var previousValue = _jobItemSubset;
                    _jobItemSubset = value;
                    FixupJobItemSubset(previousValue);
                    RaisePropertyChanged("JobItemSubset");
                }
            }
        }

        #endregion

        #region Association Fixup

        /// <summary>
        /// Keeps both sides of the page-to-file link in step. The Contains checks stop this page
        /// from being added twice, and they end the cycle if the parent's collection handler
        /// assigns JobFileSubset back to this page, because the setter then sees the same
        /// reference.
        /// </summary>
        private void FixupJobFileSubset(LantavoJobFileSubset previousValue)
        {
            // During deserialization both ends of the link come from the stream, so adjusting the
            // collections here would double them up.
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.JobPageSubsets.Contains(this))
            {
                previousValue.JobPageSubsets.Remove(this);
            }

            if (JobFileSubset != null)
            {
                if (!JobFileSubset.JobPageSubsets.Contains(this))
                {
                    JobFileSubset.JobPageSubsets.Add(this);
                }
            }
        }

        /// <summary>
        /// Works the same way for the item subset link; the item subset's JobPageSubsets collection
        /// gets this page added or removed.
        /// </summary>
        private void FixupJobItemSubset(LantavoJobItemSubset previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.JobPageSubsets.Contains(this))
            {
                previousValue.JobPageSubsets.Remove(this);
            }

            if (JobItemSubset != null)
            {
                if (!JobItemSubset.JobPageSubsets.Contains(this))
                {
                    JobItemSubset.JobPageSubsets.Add(this);
                }
            }
        }

        /// <summary>
        /// Move only reorders the items, so it changes no membership and is ignored. Every new item
        /// is pointed at this page. An old item is detached only when it still points here and is
        /// not also among the new items, so replacing area A with A itself leaves A attached.
        /// </summary>
        private void FixupOnJobAreaSubsetsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e == null || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (LantavoJobAreaSubset item in e.NewItems)
                {
                    item.JobPageSubset = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (LantavoJobAreaSubset item in e.OldItems)
                {
                    if (ReferenceEquals(item.JobPageSubset, this) && (e.NewItems == null || !e.NewItems.Contains(item)))
                    {
                        item.JobPageSubset = null;
                    }
                }
            }

        }

        #endregion

        #region ILantavoJobMonitorListItem

        /// <summary>
        /// The name overrides return the same strings the JobFileSubset and JobAreaSubsets setters
        /// raise, so a notification with either name stands for a change of Parent or Children.
        /// </summary>
        public override ILantavoJobMonitorListItem Parent
        {
            get { return JobFileSubset; }
        }

        protected override string ActualParentPropertyName
        {
            get { return JobFileSubsetPropertyName; }
        }

        public override IEnumerable<ILantavoJobMonitorListItem> Children
        {
            get { return JobAreaSubsets; }
        }

        protected override string ActualChildrenPropertyName
        {
            get { return JobAreaSubsetsPropertyName; }
        }

        #endregion

        #region Update

        /// <summary>
        /// Copies another subset's values and merges its areas by Id, updating each matched area
        /// through its own UpdateFrom.
        /// </summary>
        public virtual void UpdateFrom(LantavoJobPageSubset other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            UpdateInstanceAndChildren(other, (child, otherChild) => child.UpdateFrom(otherChild));
        }

        public void UpdateFrom(LantavoJobPage other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            Id = other.Id;
            DisplayName = other.DisplayName;
            DisplayNumber = other.DisplayNumber;

            // Select is lazy, so the new area subsets are built only while the collection merge
            // enumerates them, and each is matched by Id against the existing areas.
            var jobAreaSubsets = other.JobAreas.Select(child => new LantavoJobAreaSubset(child));
            JobAreaSubsets.UpdateFrom(jobAreaSubsets, LantavoJobAreaSubset.IdComparer);

            // Runs after the areas are merged, so initialization sees the updated children.
            InitializePropertiesAndFields(true);
        }

        /// <summary>
        /// The shared extension receives UpdateInstanceAndChildrenIfNecessary as its callback, and
        /// that callback passes LantavoJobAreaSubset.UpdateIfNecessaryFrom down, so the same policy
        /// applies at every level.
        /// </summary>
        public static void UpdateIfNecessaryFrom(LantavoJobPageSubset current, LantavoJobPageSubset other)
        {
            LantavoJobDefinitionExtensions.UpdateIfNecessaryFrom<LantavoJobPageSubset>(current, other, UpdateInstanceAndChildrenIfNecessary);
        }

        private static void UpdateInstanceAndChildrenIfNecessary(LantavoJobPageSubset current, LantavoJobPageSubset other)
        {
            current.UpdateInstanceAndChildren(other, LantavoJobAreaSubset.UpdateIfNecessaryFrom);
        }

        /// <summary>
        /// This body is shared by the plain and the if-necessary update; the order is scalars, then
        /// children, then InitializePropertiesAndFields(true).
        /// </summary>
        private void UpdateInstanceAndChildren(LantavoJobPageSubset other, Action<LantavoJobAreaSubset, LantavoJobAreaSubset> childUpdater)
        {
            Id = other.Id;
            DisplayName = other.DisplayName;
            DisplayNumber = other.DisplayNumber;

            JobAreaSubsets.UpdateFrom(other.JobAreaSubsets, LantavoJobAreaSubset.IdComparer, childUpdater);

            InitializePropertiesAndFields(true);
        }

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// Sends base-class notifications through this class's PropertyChanged event.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Returns DisplayName as is, so the result is null when no name is set.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        #endregion

        #region Recursive initialization

        public void InitializeManuallyRecursively()
        {
            InitializeManuallyRecursively(default(StreamingContext));
        }

        /// <summary>
        /// Initializes the children first, so each area subset is ready before this page's
        /// InitializeManually runs.
        /// </summary>
        public void InitializeManuallyRecursively(StreamingContext context)
        {
            foreach (var jobAreaSubset in this.JobAreaSubsets)
            {
                jobAreaSubset.InitializeManuallyRecursively(context);
            }
            InitializeManually(context);
        }

        public virtual void InitializeManually(StreamingContext context)
        {
            AdditionalDeserializedMethod(context);
        }

        #endregion
        
        /// <summary>
        /// An Id of zero or below counts as temporary: Id 0 gets a generated value, while Id 42 is
        /// kept. The walk then continues into every area subset.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobPageSubset>();
            }

            this.JobAreaSubsets.CallOnItems(item =>
            {
                item.FixTemporaryIdsOnObjectGraph();
            });

        }
        
        #region IValueEquatable
        /// <summary>
        /// Compares the exact runtime type, the Id unless ignoreId is set, the display number and
        /// name, and the areas item by item. Neither parent link is compared, which keeps the
        /// comparison from climbing back up the graph. Two pages that differ only in Id are equal
        /// when ignoreId is true.
        /// </summary>
        public virtual bool ValueEquals(LantavoJobPageSubset other, bool ignoreId)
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

            if (this.Id != other.Id && !ignoreId)
            {
                return false;
            }

            if (this.DisplayNumber != other.DisplayNumber)
            {
                return false;
            }

            if (this.DisplayName != other.DisplayName)
            {
                return false;
            }

            if (this.JobAreaSubsets == null ? (other.JobAreaSubsets != null) : !this.JobAreaSubsets.ValueEqualsItemWise(other.JobAreaSubsets, ignoreId))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Value Equalize To
        /// <summary>
        /// Copies the display number and name but not the Id, and merges the areas by Id. Matched
        /// pairs are equalized recursively, and actionWhenRemoved is passed down for the items the
        /// merge drops.
        /// </summary>
        public void ValueEqualizeTo(LantavoJobPageSubset other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            this.DisplayNumber = other.DisplayNumber;

            this.DisplayName = other.DisplayName;

            this.JobAreaSubsets.UpdateFrom(
                other.JobAreaSubsets,
                LantavoJobAreaSubset.IdComparer,
                (x, y) => x.ValueEqualizeTo(y, actionWhenRemoved),
                null,
                actionWhenRemoved);

        }

        #endregion

        #region Visiting
        /// <summary>
        /// Depth-first walk. When exclusion returns true, this page and its whole subtree are
        /// skipped. Otherwise initialAction runs before the children, parentAction gets this page
        /// and its JobFileSubset (which may be null), and finalAction runs after all the children.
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

            if (parentAction != null)
            {
                parentAction(this, this.JobFileSubset);
            }

            this.JobAreaSubsets.CallOnItems(item =>
            {
                item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            });

            if (finalAction != null)
            {
                finalAction(this);
            }
        }
        #endregion

        #region Navigation properties

        public virtual string ParentNavigationPropertyName
        {
            get { return ParentNavigationPropertyNameStatic; }
        }

        /// <summary>
        /// The with- and without-file-detail variants return the same list for this type.
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
        {
            get { return NonParentNavigationPropertyPathsStatic; }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
        {
            get { return NonParentNavigationPropertyPathsReducedStatic; }
        }

        public static string ParentNavigationPropertyNameStatic { get; } = "JobFileSubset";

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } =
            new List<string> { "JobAreaSubsets" };

        /// <summary>
        /// Lists every prefix of the deepest include path; the reduced list below keeps only that
        /// deepest path.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } =
            new List<string>
            {
                "JobAreaSubsets",
                "JobAreaSubsets.JobPanelSubsets",
                "JobAreaSubsets.JobPanelSubsets.JobObjectSubsets"
            };

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } =
            new List<string> { "JobAreaSubsets.JobPanelSubsets.JobObjectSubsets" };

        #endregion
        
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;



        /// <summary>
        /// Every setter and OnPropertyChanged funnel their notifications through here.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Serialization
        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks, which the serializer
        /// calls around member population; the fixup methods test it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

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

        /// <summary>
        /// OnDeserializedMethod does not call this method; it is reached through
        /// InitializeManually.
        /// </summary>
        private void AdditionalDeserializedMethod(StreamingContext context)
        {
            InitializePropertiesAndFields(true);
        }

        #endregion

    }

}
