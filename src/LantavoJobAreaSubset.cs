/*
 * Holds one job area as a serializable, change-notifying subset that sits between a parent page
 * subset and a list of child panel subsets. Field values come in through UpdateFrom, from a
 * LantavoJobArea or from another subset, or through ValueEqualizeTo; each pass copies the scalars,
 * updates the media identifier in place and merges the panels by Id. Each property setter raises
 * PropertyChanged only on a real change. Once SubscribeAdditionalChildrenRelatedEvents has run, a
 * change to TargetId or NeededMediaSizeId, or a complex media identifier update, recomputes the
 * matching unitary data. Both-way parent links are kept by the fixup handlers, which stay idle
 * while IsDeserializing is true; after deserialization, InitializeManuallyRecursively must be
 * called to initialize panels first, then the area.
 */
namespace De.Lantavo.Common.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Xml.Serialization;

    /// <summary>
    /// With IsReference set, the data contract serializer writes shared objects once and refers to
    /// them afterwards. The page-to-area-to-panel graph links in both directions, so this keeps
    /// object identity across a round trip.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoJobPageSubset))]
    [KnownType(typeof(LantavoJobPanelSubset))]
    public class LantavoJobAreaSubset : LantavoUnitaryJobSubsetPropertiesBase, INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoJobAreaSubset>, ILantavoJobMonitorListItem, ILantavoUpdateFrom<LantavoJobAreaSubset>, ILantavoUpdateFrom<LantavoJobArea>
    {
        /// <summary>
        /// These constants are both the names passed to PropertyChanged and the case labels in
        /// Data_PropertyChanged, so they must stay equal to the property names.
        /// </summary>
        public const string TargetIdPropertyName = "TargetId";
        public const string NeededMediaSizeIdPropertyName = "NeededMediaSizeId";

        #region Primitive Properties

        /// <summary>
        /// An Id of zero or less counts as temporary for FixTemporaryIdsOnObjectGraph; IdComparer
        /// and the panel merges elsewhere match by Id.
        /// </summary>
        private long _id;
        [DataMember]
        public long Id
        {
            get { return _id; }
            set
            {
                // Every setter in this class compares before assigning, so writing an unchanged
                // value raises no event and triggers no recomputation in Data_PropertyChanged.
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        private string _displayName;
        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        private int _displayNumber;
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

        /// <summary>
        /// Once Data_PropertyChanged is subscribed, a change here calls UpdateUnitaryTarget, which
        /// is where the area's target gets re-resolved.
        /// </summary>
        private long _targetId;
        [DataMember]
        public long TargetId
        {
            get { return _targetId; }
            set
            {
                if (_targetId != value)
                {
                    _targetId = value;
                    RaisePropertyChanged(TargetIdPropertyName);
                }
            }
        }

        /// <summary>
        /// Unlike TargetId, a change here only notifies listeners and starts no recomputation.
        /// </summary>
        private long _usedTargetId;
        [DataMember]
        public long UsedTargetId
        {
            get { return _usedTargetId; }
            set
            {
                if (_usedTargetId != value)
                {
                    _usedTargetId = value;
                    RaisePropertyChanged("UsedTargetId");
                }
            }
        }

        private LantavoFeederType _requestedFeederType;
        [DataMember]
        public LantavoFeederType RequestedFeederType
        {
            get { return _requestedFeederType; }
            set
            {
                if (_requestedFeederType != value)
                {
                    _requestedFeederType = value;
                    RaisePropertyChanged("RequestedFeederType");
                }
            }
        }

        /// <summary>
        /// This Id is turned into a media size by RequestedFeederMediaSize on every read; nothing
        /// is cached.
        /// </summary>
        private int _requestedFeederMediaSizeId;
        [DataMember]
        public int RequestedFeederMediaSizeId
        {
            get { return _requestedFeederMediaSizeId; }
            set
            {
                if (_requestedFeederMediaSizeId != value)
                {
                    _requestedFeederMediaSizeId = value;
                    RaisePropertyChanged("RequestedFeederMediaSizeId");
                }
            }
        }

        /// <summary>
        /// Once Data_PropertyChanged is subscribed, a change here calls
        /// UpdateUnitaryNeededMediaSize.
        /// </summary>
        private int _neededMediaSizeId;
        [DataMember]
        public int NeededMediaSizeId
        {
            get { return _neededMediaSizeId; }
            set
            {
                if (_neededMediaSizeId != value)
                {
                    _neededMediaSizeId = value;
                    RaisePropertyChanged(NeededMediaSizeIdPropertyName);
                }
            }
        }

        private LantavoMediaIdentifier _mediaIdentifier;
        [DataMember]
        public LantavoMediaIdentifier MediaIdentifier
        {
            get { return _mediaIdentifier; }
            set
            {
                // The comparison is by reference: a new but equal-valued instance still raises the
                // event, while changes inside the current instance are reported only through its
                // ComplexUpdateOccurred event. The setter does not move that subscription;
                // SubscribeAdditionalChildrenRelatedEvents attaches to whichever instance is
                // current when it runs.
                if (!ReferenceEquals(_mediaIdentifier, value))
                {
                    _mediaIdentifier = value;
                    RaisePropertyChanged("MediaIdentifier");
                }
            }
        }

        #endregion Primitive Properties

        #region Navigation Properties
        /// <summary>
        /// Parent link; the setter keeps the parent's JobAreaSubsets list in step through
        /// FixupJobPageSubset.
        /// </summary>
        private LantavoJobPageSubset _jobPageSubset;
        public const string JobPageSubsetPropertyName = "JobPageSubset";
        [DataMember]
        public LantavoJobPageSubset JobPageSubset
        {
            get
            {
                return _jobPageSubset;
            }
            set
            {
                if (!ReferenceEquals(_jobPageSubset, value))
                {
                    // The old parent is kept before overwriting so the fixup can remove this area
                    // from that parent's list.
                    var previousValue = _jobPageSubset;
                    _jobPageSubset = value;
                    FixupJobPageSubset(previousValue);
                    RaisePropertyChanged(JobPageSubsetPropertyName);
                }
            }
        }

        private LantavoTrackableCollection<LantavoJobPanelSubset> _jobPanelSubsets;
        public const string JobPanelSubsetsPropertyName = "JobPanelSubsets";
        [DataMember]
        public LantavoTrackableCollection<LantavoJobPanelSubset> JobPanelSubsets
        {
            get
            {
                // The constructor already creates the collection, but a data contract deserializer
                // does not run constructors, so the getter also creates and hooks one when the
                // field is still null.
                if (_jobPanelSubsets == null)
                {
                    _jobPanelSubsets = new LantavoTrackableCollection<LantavoJobPanelSubset>();
                    _jobPanelSubsets.CollectionChanged += FixupOnJobPanelSubsetsCollectionChanged;
                }
                return _jobPanelSubsets;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                // The old collection is unhooked so its later changes no longer re-parent panels.
                // Items already in the new collection are not re-parented by this setter; only
                // later adds and removes are.
                if (!ReferenceEquals(_jobPanelSubsets, value))
                {
                    if (_jobPanelSubsets != null)
                    {
                        _jobPanelSubsets.CollectionChanged -= FixupOnJobPanelSubsetsCollectionChanged;
                    }
                    _jobPanelSubsets = value;
                    if (_jobPanelSubsets != null)
                    {
                        _jobPanelSubsets.CollectionChanged += FixupOnJobPanelSubsetsCollectionChanged;
                    }
                    RaisePropertyChanged(JobPanelSubsetsPropertyName);
                }
            }
        }

        /// <summary>
        /// Removes this area from the previous parent's list and adds it to the new parent's list.
        /// The Contains checks keep duplicates out and make a repeated call a no-op; setting the
        /// parent to null only detaches.
        /// </summary>
        private void FixupJobPageSubset(LantavoJobPageSubset previousValue)
        {
            // During deserialization the parent reference and the parent's list are both restored
            // from the stream, so adding here could insert duplicates or touch a list that is not
            // yet filled.
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.JobAreaSubsets.Contains(this))
            {
                previousValue.JobAreaSubsets.Remove(this);
            }

            if (JobPageSubset != null)
            {
                if (!JobPageSubset.JobAreaSubsets.Contains(this))
                {
                    JobPageSubset.JobAreaSubsets.Add(this);
                }
            }
        }
        /// <summary>
        /// Keeps each panel's JobAreaSubset equal to the area whose list holds it. Move is ignored
        /// because membership does not change. An event that carries neither NewItems nor OldItems
        /// changes nothing.
        /// </summary>
        private void FixupOnJobPanelSubsetsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (e == null || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            // New items are handled before old ones. If a Replace puts the same panel back, it is
            // first set to this area, and the check below then leaves it attached because it is
            // among the new items.
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems.Cast<LantavoJobPanelSubset>())
                {
                    newItem.JobAreaSubset = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems.Cast<LantavoJobPanelSubset>())
                {
                    // A removed panel is detached only if it still points here and is not among
                    // the new items. Example: panel P was reassigned to area B and is then removed
                    // from this list; P.JobAreaSubset is B, so it is left as is.
                    if (ReferenceEquals(oldItem.JobAreaSubset, this) && (e.NewItems == null || !e.NewItems.Contains(oldItem)))
                    {
                        oldItem.JobAreaSubset = null;
                    }
                }
            }
        }
        #endregion Navigation Properties

        #region ConventionalMethods

        /// <summary>
        /// Ersetzt temporäre IDs in dem gesamten Objektgraph.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            // Temporary Ids are replaced with generated ones; the assignment raises
            // PropertyChanged for Id. Each panel then does its own check, so an area with Id 0 and
            // two new panels ends up with three generated Ids.
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobAreaSubset>();
            }
            JobPanelSubsets.CallOnItems(item => { item.FixTemporaryIdsOnObjectGraph(); });
        }

        /// <summary>
        /// Compares exact runtime types, so an instance of a derived type never equals a base
        /// instance. The parent JobPageSubset is not compared, so equal areas under different pages
        /// match. ignoreId skips this Id and is handed on to the media identifier and the item-wise
        /// panel comparison.
        /// </summary>
        public virtual bool ValueEquals(LantavoJobAreaSubset other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (other.GetType() != GetType())
            {
                return false;
            }
            if (Id != other.Id && !ignoreId)
            {
                return false;
            }
            if (DisplayName != other.DisplayName)
            {
                return false;
            }
            if (DisplayNumber != other.DisplayNumber)
            {
                return false;
            }
            if (TargetId != other.TargetId)
            {
                return false;
            }
            if (UsedTargetId != other.UsedTargetId)
            {
                return false;
            }
            if (RequestedFeederType != other.RequestedFeederType)
            {
                return false;
            }
            if (RequestedFeederMediaSizeId != other.RequestedFeederMediaSizeId)
            {
                return false;
            }
            if (NeededMediaSizeId != other.NeededMediaSizeId)
            {
                return false;
            }
            if (MediaIdentifier == null
                ? other.MediaIdentifier != null
                : !MediaIdentifier.ValueEquals(other.MediaIdentifier, ignoreId))
            {
                return false;
            }
            if (JobPanelSubsets == null
                ? other.JobPanelSubsets != null
                : !LantavoEqualityTools.ValueEqualsItemWise(JobPanelSubsets, other.JobPanelSubsets, ignoreId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies values but not Id, and calls no InitializePropertiesAndFields, unlike UpdateFrom.
        /// </summary>
        public void ValueEqualizeTo(LantavoJobAreaSubset other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            DisplayName = other.DisplayName;
            DisplayNumber = other.DisplayNumber;
            TargetId = other.TargetId;
            UsedTargetId = other.UsedTargetId;
            RequestedFeederType = other.RequestedFeederType;
            RequestedFeederMediaSizeId = other.RequestedFeederMediaSizeId;
            NeededMediaSizeId = other.NeededMediaSizeId;
            // The media identifier is equalized in place rather than replaced, so the
            // ComplexUpdateOccurred handler attached to it stays in effect.
            MediaIdentifier.ValueEqualizeTo(other.MediaIdentifier, null);
            // Panels are paired by panel Id; each pair is equalized recursively, and
            // actionWhenRemoved is handed both to that recursion and to the collection update.
            JobPanelSubsets.UpdateFrom(other.JobPanelSubsets, LantavoJobPanelSubset.IdComparer,
                (x, y) => { x.ValueEqualizeTo(y, actionWhenRemoved); }, null, actionWhenRemoved, null);
        }

        /// <summary>
        /// Führt eine Aktion –wie zum Beispiel Bereinigen– für den gesamten Objektgraph aus.
        /// Ob eine Aktion für ein Element ausgeführt wird, entscheidet die exclusion.
        /// Eine null-Aktion wird ignoriert.
        /// </summary>
        /// <param name="exclusion">Die Bedinung / Ausschluss für das Element. Wird eine Aktion ausgeschlossen, dann auch alle Kindelemente.</param>
        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // An excluded area runs no actions at all, not even finalAction, and its panels are
            // skipped. Otherwise the order is initial, parent, the whole subtree of each panel,
            // then final. Example for panels P1 and P2: initial(A), parent(A, page), P1 subtree,
            // P2 subtree, final(A).
            if (exclusion?.Invoke(this) == true)
            {
                return;
            }
            initialAction?.Invoke(this);
            // The parent passed here is JobPageSubset, which may be null for a detached area.
            parentAction?.Invoke(this, JobPageSubset);
            JobPanelSubsets.CallOnItems(item => { item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion); });
            finalAction?.Invoke(this);
        }

        public virtual string ParentNavigationPropertyName { get { return ParentNavigationPropertyNameStatic; } }

        /// <summary>
        /// This string equals JobPageSubsetPropertyName and must keep matching the property's name.
        /// </summary>
        public static string ParentNavigationPropertyNameStatic { get; } = "JobPageSubset";

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        /// <summary>
        /// The with- and without-file-detail variants return the same single list.
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>
        {
            "JobPanelSubsets"
        };

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyPathsStatic; } }

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>
        {
            "JobPanelSubsets",
            "JobPanelSubsets.JobObjectSubsets"
        };

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyPathsReducedStatic; } }

        /// <summary>
        /// The reduced list keeps only the path of which "JobPanelSubsets" is a prefix.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>
        {
            "JobPanelSubsets.JobObjectSubsets"
        };

        /// <summary>
        /// EqualityComparer für die ID.
        /// </summary>
        public static readonly IEqualityComparer<LantavoJobAreaSubset> IdComparer = new LantavoTransformationComparer<LantavoJobAreaSubset, long>(x => x.Id);
        #endregion ConventionalMethods

        #region Notification
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both outside listeners and this class's own Data_PropertyChanged subscription receive
        /// events raised here.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Notification

        #region IDeserializationCallback

        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks; during that span both
        /// fixup handlers return at once.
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
        /// It has no serializer callback attribute, so it runs only through InitializeManually.
        /// </summary>
        private void AdditionalDeserializedMethod(StreamingContext context)
        {
            InitializePropertiesAndFields(true);
        }
        #endregion IDeserializationCallback

        #region Additional Members


        /// <summary>
        /// Parent and Children expose the live page reference and the live panel collection to the
        /// monitor list; no copies are made.
        /// </summary>
        public override ILantavoJobMonitorListItem Parent
        {
            get { return JobPageSubset; }
        }

        protected override string ActualParentPropertyName
        {
            get { return JobPageSubsetPropertyName; }
        }

        public override IEnumerable<ILantavoJobMonitorListItem> Children
        {
            get { return JobPanelSubsets; }
        }

        protected override string ActualChildrenPropertyName
        {
            get { return JobPanelSubsetsPropertyName; }
        }

        public LantavoMediaSize RequestedFeederMediaSize
        {
            get
            {
                // The size is resolved on each read. It is null when the unitary target is not an
                // installed printer or when no listed size has the Id. Example: with
                // RequestedFeederMediaSizeId 5 and printer sizes 3 and 5, the size with Id 5 is
                // returned.
                var printer = UnitaryTarget as De.Lantavo.Printer.LantavoInstalledPrinter;
                if (printer != null)
                {
                    return printer.PrinterStateInfo.MediaSizes.MediaSizes.FirstOrDefault(x => x.Id == RequestedFeederMediaSizeId);
                }
                return null;
            }
        }
        #endregion Additional Members

        public LantavoJobAreaSubset()
        {
            _mediaIdentifier = new LantavoMediaIdentifier();
            // The collection is hooked before anything is added, so panels added later, including
            // in the copying constructor, get their parent set by the handler.
            _jobPanelSubsets = new LantavoTrackableCollection<LantavoJobPanelSubset>();
            _jobPanelSubsets.CollectionChanged += FixupOnJobPanelSubsetsCollectionChanged;
        }

        /// <summary>
        /// this() runs first so the hooked collection exists when UpdateFrom merges panels.
        /// InitializeUnitaryProperties follows the full copy.
        /// </summary>
        public LantavoJobAreaSubset(LantavoJobArea jobArea)
            : this()
        {
            if (jobArea == null)
            {
                throw new ArgumentNullException(nameof(jobArea));
            }
            UpdateFrom(jobArea);
            InitializeUnitaryProperties();
        }

        public virtual void UpdateFrom(LantavoJobAreaSubset other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            // Full update: every matched panel is updated with its own UpdateFrom.
            UpdateInstanceAndChildren(other,
                (child, otherChild) => child.UpdateFrom(otherChild));
        }

        public void UpdateFrom(LantavoJobArea other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            // The Id is copied too, so this subset takes over the area's identity.
            Id = other.Id;
            DisplayName = other.DisplayName;
            DisplayNumber = other.DisplayNumber;
            TargetId = other.TargetId;
            UsedTargetId = other.UsedTargetId;
            MediaIdentifier.UpdateFrom(other.MediaIdentifier);
            RequestedFeederMediaSizeId = other.RequestedFeederMediaSizeId;
            NeededMediaSizeId = other.NeededMediaSizeId;
            RequestedFeederType = other.RequestedFeederType;
            // Each JobPanel is wrapped in a new panel subset. Select is lazy, so the wrappers are
            // built only as the merge enumerates them, and they are matched to existing panels by
            // Id.
            var otherJobPanelSubsets =
                other.JobPanels.Select(child => new LantavoJobPanelSubset(child));
            JobPanelSubsets.UpdateFrom(otherJobPanelSubsets, LantavoJobPanelSubset.IdComparer);
            // This runs last so initialization sees every copied field and the merged panels.
            InitializePropertiesAndFields(true);
        }

        protected override ILantavoTarget CalculateUnitaryTargetForUpdate()
        {
            // The null-conditional chain yields null instead of throwing when no providers or no
            // target provider are set.
            return Providers?.TargetProvider?.GetTargetById(TargetId);
        }

        protected override LantavoMediaInfoSubset CalculateUnitaryMediaInfoSubsetForUpdate()
        {
            // The lookup is keyed by both TargetId and the current MediaIdentifier, so a change to
            // either calls for a new lookup.
            return Providers?.MediaInfoSubsetProvider?.GetMediaInfoSubsetForTargetByIdentifier(TargetId, MediaIdentifier);
        }

        protected override LantavoMediaSize CalculateUnitaryNeededMediaSizeForUpdate()
        {
            // Same lookup as RequestedFeederMediaSize, but by NeededMediaSizeId.
            var printer = UnitaryTarget as De.Lantavo.Printer.LantavoInstalledPrinter;
            if (printer != null)
            {
                return printer.PrinterStateInfo.MediaSizes.MediaSizes.FirstOrDefault(x => x.Id == NeededMediaSizeId);
            }
            return null;
        }

        protected override void SubscribeAdditionalChildrenRelatedEvents()
        {
            base.SubscribeAdditionalChildrenRelatedEvents();
            // Removing before adding keeps a single subscription when this runs more than once, so
            // each change triggers one recomputation.
            PropertyChanged -= Data_PropertyChanged;
            PropertyChanged += Data_PropertyChanged;
            MediaIdentifier.ComplexUpdateOccurred -= MediaIdentifier_ComplexUpdateOccurred;
            MediaIdentifier.ComplexUpdateOccurred += MediaIdentifier_ComplexUpdateOccurred;
        }

        /// <summary>
        /// Notifications raised by the base type go through this class's event, so
        /// Data_PropertyChanged receives them as well.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// current is dereferenced directly and must not be null.
        /// UpdateInstanceAndChildrenIfNecessary is passed as the update step.
        /// </summary>
        public static void UpdateIfNecessaryFrom(LantavoJobAreaSubset current,
            LantavoJobAreaSubset other)
        {
            current.UpdateIfNecessaryFrom(other, UpdateInstanceAndChildrenIfNecessary);
        }

        private static void UpdateInstanceAndChildrenIfNecessary(LantavoJobAreaSubset current,
            LantavoJobAreaSubset other)
        {
            // Same field copy, but each panel is updated through its own UpdateIfNecessaryFrom
            // rather than a full UpdateFrom.
            current.UpdateInstanceAndChildren(other,
                (child, otherChild) => LantavoJobPanelSubset.UpdateIfNecessaryFrom(child, otherChild));
        }

        /// <summary>
        /// The same field copy as UpdateFrom(LantavoJobArea), but panels are updated through
        /// childUpdater, so each caller chooses between a full update and an update only when
        /// needed.
        /// </summary>
        private void UpdateInstanceAndChildren(LantavoJobAreaSubset other,
            Action<LantavoJobPanelSubset, LantavoJobPanelSubset> childUpdater)
        {
            // Unlike ValueEqualizeTo, the Id is copied.
            Id = other.Id;
            DisplayName = other.DisplayName;
            DisplayNumber = other.DisplayNumber;
            TargetId = other.TargetId;
            UsedTargetId = other.UsedTargetId;
            MediaIdentifier.UpdateFrom(other.MediaIdentifier);
            RequestedFeederMediaSizeId = other.RequestedFeederMediaSizeId;
            RequestedFeederType = other.RequestedFeederType;
            NeededMediaSizeId = other.NeededMediaSizeId;
            JobPanelSubsets.UpdateFrom(other.JobPanelSubsets, LantavoJobPanelSubset.IdComparer,
                childUpdater);
            // Runs after the panel merge so initialization sees the final panel list.
            InitializePropertiesAndFields(true);
        }

        /// <summary>
        /// The handler runs inside a setter's RaisePropertyChanged, so a throw here would surface
        /// at the property assignment. Exceptions are traced and swallowed instead, and the new
        /// value stays assigned.
        /// </summary>
        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case TargetIdPropertyName:
                        UpdateUnitaryTarget();
                        break;
                    case NeededMediaSizeIdPropertyName:
                        UpdateUnitaryNeededMediaSize();
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        /// <summary>
        /// Recomputes the media info whenever the identifier reports a complex update. Failures are
        /// traced and swallowed, as in Data_PropertyChanged.
        /// </summary>
        private void MediaIdentifier_ComplexUpdateOccurred(object sender, EventArgs e)
        {
            try
            {
                UpdateUnitaryMediaInfoSubset();
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        public override string ToString()
        {
            // Returns null when DisplayName is unset.
            return DisplayName;
        }

        public void InitializeManuallyRecursively()
        {
            // Uses a default StreamingContext for calls made outside deserialization.
            InitializeManuallyRecursively(new StreamingContext());
        }

        /// <summary>
        /// Panels are initialized before the area, so the area's own initialization runs on
        /// already-initialized children. Call this after deserializing, because the initialization
        /// step is not wired as a serializer callback.
        /// </summary>
        public void InitializeManuallyRecursively(StreamingContext context)
        {
            foreach (var item in JobPanelSubsets)
            {
                item.InitializeManuallyRecursively(context);
            }

            InitializeManually(context);
        }

        /// <summary>
        /// Virtual hook that runs the area's own initialization without touching panels;
        /// InitializeManuallyRecursively calls it last.
        /// </summary>
        public virtual void InitializeManually(StreamingContext context)
        {
            AdditionalDeserializedMethod(context);
        }
    }
}
