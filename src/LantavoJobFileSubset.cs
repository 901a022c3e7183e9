/*
 * A serializable, change-notifying node that summarizes one job file between a parent item subset
 * and a collection of page subsets. It can be built from a full LantavoJobFile, refreshed from
 * another subset, compared by value, or equalized to another subset, and in each case child pages
 * are matched by Id. Setters raise PropertyChanged only when the value really changes. Setting
 * JobItemSubset or editing JobPageSubsets keeps the references on both sides in step, except while
 * data-contract deserialization is running. Once Data_PropertyChanged is subscribed, scan status
 * changes feed the inherited status, count, progress and finish-time calculations. After
 * deserialization, InitializeManuallyRecursively initializes the pages first and then this node.
 */
using De.Lantavo.Common;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoJobItemSubset))]
    [KnownType(typeof(LantavoJobPageSubset))]
    public partial class LantavoJobFileSubset : LantavoUnitaryJobSubsetPropertiesBase, INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoJobFileSubset>, ILantavoJobMonitorListItem, ILantavoUpdateFrom<LantavoJobFileSubset>, ILantavoUpdateFrom<LantavoJobFile>
    {
        /// <summary>
        /// Progress weights per scan status, read in order by
        /// CalculateUnitaryOverallProgressForUpdate. The weights add up to 100, so a status's
        /// progress is the sum of all weights before it plus its own, divided by 100. ScanRunning
        /// gives (0+20)/100 = 0.2, ScanCompletedWithErrors gives (40+20)/100 = 0.6, and
        /// ScanCompletedFully gives (80+20)/100 = 1.0. The order of entries therefore matters.
        /// </summary>
        private static readonly Tuple<LantavoProcessingStatuses, int>[] _weightedProgressTable = new []
        {
            new Tuple<LantavoProcessingStatuses, int>(LantavoProcessingStatuses.Initialized, 0),
            new Tuple<LantavoProcessingStatuses, int>(LantavoProcessingStatuses.ScanReady, 0),
            new Tuple<LantavoProcessingStatuses, int>(LantavoProcessingStatuses.ScanRunning, 20),
            new Tuple<LantavoProcessingStatuses, int>(LantavoProcessingStatuses.ScanCompletedWithScanConfirmationProblems, 20),
            new Tuple<LantavoProcessingStatuses, int>(LantavoProcessingStatuses.ScanCompletedWithErrors, 20),
            new Tuple<LantavoProcessingStatuses, int>(LantavoProcessingStatuses.ScanCompletedWithWarnings, 20),
            new Tuple<LantavoProcessingStatuses, int>(LantavoProcessingStatuses.ScanCompletedFully, 20),
            new Tuple<LantavoProcessingStatuses, int>(LantavoProcessingStatuses.ScanConfirmed, 0)
        };

        /// <summary>
        /// Treats two subsets as equal when their Id values match and ignores every other property.
        /// </summary>
        public static readonly IEqualityComparer<LantavoJobFileSubset> IdComparer
            = new LantavoTransformationComparer<LantavoJobFileSubset, long>(x => x.Id);

        private long _id;
        private int _displayNumber;
        private string _displayName;
        private LantavoProcessingStatuses _scanStatus;
        private DateTime? _scanFinishedAt;
        private string _fileFingerprint;
        private string _filePoolFileName;
        private long _fileSizeInBytes;
        private string _scanFileName;
        /// <summary>
        /// Parent back-reference. FixupJobItemSubset keeps it in step with the parent's
        /// JobFileSubsets.
        /// </summary>
        private LantavoJobItemSubset _jobItemSubset;
        /// <summary>
        /// Child pages. Its CollectionChanged handler sets each page's JobFileSubset
        /// back-reference.
        /// </summary>
        private LantavoTrackableCollection<LantavoJobPageSubset> _jobPageSubsets;

        public LantavoJobFileSubset()
        {
            // The handler is attached here so that pages added later, including by UpdateFrom, get
            // this node as their parent.
            _jobPageSubsets = new LantavoTrackableCollection<LantavoJobPageSubset>();
            _jobPageSubsets.CollectionChanged += FixupOnJobPageSubsetsCollectionChanged;
        }

        [DataMember]
        public long Id
        {
            get { return _id; }
            set
            {
                // String comparison with != compares values, so assigning an equal string raises
                // no event.
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged(nameof(Id));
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
                    RaisePropertyChanged(nameof(DisplayNumber));
                }
            }
        }

        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged(nameof(DisplayName));
                }
            }
        }

        [DataMember]
        public LantavoProcessingStatuses ScanStatus
        {
            get { return _scanStatus; }
            set
            {
                if (_scanStatus != value)
                {
                    _scanStatus = value;
                    // Uses the constant that Data_PropertyChanged compares against, so a status
                    // change triggers recalculation.
                    RaisePropertyChanged(ScanStatusPropertyName);
                }
            }
        }

        [DataMember]
        public DateTime? ScanFinishedAt
        {
            get { return _scanFinishedAt; }
            set
            {
                if (_scanFinishedAt != value)
                {
                    _scanFinishedAt = value;
                    RaisePropertyChanged(nameof(ScanFinishedAt));
                }
            }
        }

        [DataMember]
        public string FileFingerprint
        {
            get { return _fileFingerprint; }
            set
            {
                if (_fileFingerprint != value)
                {
                    _fileFingerprint = value;
                    RaisePropertyChanged(nameof(FileFingerprint));
                }
            }
        }

        [DataMember]
        public string FilePoolFileName
        {
            get { return _filePoolFileName; }
            set
            {
                if (_filePoolFileName != value)
                {
                    _filePoolFileName = value;
                    RaisePropertyChanged(nameof(FilePoolFileName));
                }
            }
        }

        [DataMember]
        public long FileSizeInBytes
        {
            get { return _fileSizeInBytes; }
            set
            {
                if (_fileSizeInBytes != value)
                {
                    _fileSizeInBytes = value;
                    RaisePropertyChanged(nameof(FileSizeInBytes));
                }
            }
        }

        [DataMember]
        public string ScanFileName
        {
            get { return _scanFileName; }
            set
            {
                if (_scanFileName != value)
                {
                    _scanFileName = value;
                    RaisePropertyChanged(nameof(ScanFileName));
                }
            }
        }

        [DataMember]
        public LantavoJobItemSubset JobItemSubset
        {
            get { return _jobItemSubset; }
            set
            {
                // Compares by reference, so a different but value-equal parent still counts as a
                // change and triggers the fixup.
                if (!ReferenceEquals(_jobItemSubset, value))
                {
                    var previousValue = _jobItemSubset;
                    _jobItemSubset = value;
                    // The fixup runs before the notification, so listeners already see this node
                    // in the new parent's collection.
                    FixupJobItemSubset(previousValue);
                    RaisePropertyChanged(JobItemSubsetPropertyName);
                }
            }
        }

        public const string JobItemSubsetPropertyName = nameof(JobItemSubset);

        [DataMember]
        public LantavoTrackableCollection<LantavoJobPageSubset> JobPageSubsets
        {
            get
            {
                // The data contract serializer does not run constructors, so after deserialization
                // the field can be null. It is created lazily here, and the fixup handler is
                // attached to it.
                if (_jobPageSubsets == null)
                {
                    _jobPageSubsets = new LantavoTrackableCollection<LantavoJobPageSubset>();
                    _jobPageSubsets.CollectionChanged += FixupOnJobPageSubsetsCollectionChanged;
                }
                return _jobPageSubsets;
            }
            set
            {
                // Rejects null, so callers can rely on the getter never handing back a null
                // collection.
                if (value == null) throw new ArgumentNullException(nameof(value));
                if (!ReferenceEquals(_jobPageSubsets, value))
                {
                    // Detaches from the old collection, so later edits to it no longer rewrite
                    // page parents to this node.
                    if (_jobPageSubsets != null)
                    {
                        _jobPageSubsets.CollectionChanged -= FixupOnJobPageSubsetsCollectionChanged;
                    }
                    _jobPageSubsets = value;
                    if (_jobPageSubsets != null)
                    {
                        _jobPageSubsets.CollectionChanged += FixupOnJobPageSubsetsCollectionChanged;
                    }
                    RaisePropertyChanged(JobPageSubsetsPropertyName);
                }
            }
        }

        public const string JobPageSubsetsPropertyName = nameof(JobPageSubsets);

        /// <summary>
        /// Removes this node from the previous parent's JobFileSubsets and adds it to the new
        /// parent's. The Contains checks keep it from being listed twice.
        /// </summary>
        private void FixupJobItemSubset(LantavoJobItemSubset previousValue)
        {
            // The parent reference and the child collections are both data members, so the
            // serializer fills them in directly and no fixup must run in that window.
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null
                && previousValue.JobFileSubsets.Contains(this))
            {
                previousValue.JobFileSubsets.Remove(this);
            }

            if (JobItemSubset != null
                && !JobItemSubset.JobFileSubsets.Contains(this))
            {
                JobItemSubset.JobFileSubsets.Add(this);
            }
        }

        private void FixupOnJobPageSubsetsCollectionChanged
            (object sender,
            NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // A Move keeps the same membership, so no parent reference needs changing.
            if (e == null
                || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (LantavoJobPageSubset item in e.NewItems)
                {
                    // Every added page is pointed at this node, even if it belonged to another
                    // file subset.
                    item.JobFileSubset = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (LantavoJobPageSubset item in e.OldItems)
                {
                    // A page loses its parent only if it still points here and was not put back in
                    // the same event, as a Replace with the same item would do. A Reset event
                    // without OldItems clears no parent references.
                    if (ReferenceEquals(item.JobFileSubset, this) && (e.NewItems == null || !e.NewItems.Contains(item)))
                    {
                        item.JobFileSubset = null;
                    }
                }
            }
        }

        /// <summary>
        /// An Id of zero or less is treated as temporary and replaced by a newly generated one. The
        /// same is then done for every page, recursively.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (!(Id > 0))
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobFileSubset>();
            }

            JobPageSubsets.CallOnItems(item =>
            {
                item.FixTemporaryIdsOnObjectGraph();
            });
        }

        /// <inheritdoc />
        public virtual bool ValueEquals(LantavoJobFileSubset other, bool ignoreId)
        {
            // Checks run from cheapest to most specific. The runtime types must match exactly, so
            // a derived instance never equals a base instance. The parent JobItemSubset is not
            // compared.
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
            // With ignoreId set, two subsets differing only in Id can still be equal. The same
            // flag is passed down to the child comparison.
            if ((Id != other.Id) && !ignoreId)
            {
                return false;
            }
            if (DisplayNumber != other.DisplayNumber)
            {
                return false;
            }
            if (DisplayName != other.DisplayName)
            {
                return false;
            }
            if (ScanStatus != other.ScanStatus)
            {
                return false;
            }
            if (ScanFinishedAt != other.ScanFinishedAt)
            {
                return false;
            }
            if (FileFingerprint != other.FileFingerprint)
            {
                return false;
            }
            if (FilePoolFileName != other.FilePoolFileName)
            {
                return false;
            }
            if (FileSizeInBytes != other.FileSizeInBytes)
            {
                return false;
            }
            if (ScanFileName != other.ScanFileName)
            {
                return false;
            }
            // Pages are compared item by item through ValueEqualsItemWise, using the same
            // ignoreId.
            if (JobPageSubsets == null
                ? other.JobPageSubsets != null
                : !JobPageSubsets.ValueEqualsItemWise(other.JobPageSubsets, ignoreId))
            {
                return false;
            }
            return true;
        }

        /// <inheritdoc />
        public void ValueEqualizeTo(LantavoJobFileSubset other, Action<object> actionWhenRemoved)
        {
            // Copies every scalar property except Id, so this node keeps its identity.
            if (other == null) throw new ArgumentNullException(nameof(other));

            DisplayNumber = other.DisplayNumber;
            DisplayName = other.DisplayName;
            ScanStatus = other.ScanStatus;
            ScanFinishedAt = other.ScanFinishedAt;
            FileFingerprint = other.FileFingerprint;
            FilePoolFileName = other.FilePoolFileName;
            FileSizeInBytes = other.FileSizeInBytes;
            ScanFileName = other.ScanFileName;
            // Pages are matched by Id. Matched pages are equalized recursively, and
            // actionWhenRemoved is handed both to the nested calls and to the collection update.
            JobPageSubsets.UpdateFrom
                (other.JobPageSubsets,
                LantavoJobPageSubset.IdComparer,
                (x, y) =>
                {
                    x.ValueEqualizeTo(y, actionWhenRemoved);
                },
                null,
                actionWhenRemoved);
        }

        /// <inheritdoc />
        public virtual void CallOnObjectGraph
            (Action<ILantavoJobDefinitionEntity> initialAction,
            Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction,
            Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // An excluded node is skipped together with its whole subtree. Not even finalAction
            // runs for it.
            if ((exclusion != null) && exclusion(this))
            {
                return;
            }
            initialAction?.Invoke(this);

            // The parent passed here can be null when this node is not attached to an item subset.
            parentAction?.Invoke(this, JobItemSubset);            

            // Children are visited depth-first between initialAction and finalAction, so
            // finalAction runs post-order: after all descendants.
            JobPageSubsets.CallOnItems(item =>
            {
                item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            });

            finalAction?.Invoke(this);
        }

        /// <inheritdoc />
        public static string ParentNavigationPropertyNameStatic { get; } = JobItemSubsetPropertyName;

        /// <inheritdoc />
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; }
            = new List<string>
            (
                new string[]
                {
                    JobPageSubsetsPropertyName,
                });

        /// <inheritdoc />
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; }
            = new List<string>
            (
                new string[]
                {
                    $"{JobPageSubsetsPropertyName}",
                    $"{JobPageSubsetsPropertyName}.JobAreaSubsets",
                    $"{JobPageSubsetsPropertyName}.JobAreaSubsets.JobPanelSubsets",
                    $"{JobPageSubsetsPropertyName}.JobAreaSubsets.JobPanelSubsets.JobObjectSubsets",
                });

        /// <inheritdoc />
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; }
            = new List<string>
            (
                new string[]
                {
                    $"{JobPageSubsetsPropertyName}.JobAreaSubsets.JobPanelSubsets.JobObjectSubsets",
                });

        /// <inheritdoc />
        public virtual string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

        /// <inheritdoc />
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <inheritdoc />
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <inheritdoc />
        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

        /// <inheritdoc />
        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both this class's setters and the inherited OnPropertyChanged route through here, so all
        /// notifications go out on one event.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise
                (this,
                new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. During that window
        /// both fixup methods return at once.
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
        /// Not bound to a serialization attribute. It runs only through InitializeManually.
        /// </summary>
        private void AdditionalDeserializedMethod(StreamingContext context)
        {
            InitializePropertiesAndFields(true);
        }

        /// <summary>
        /// Exposes the parent and child pages to the inherited monitor-list logic.
        /// </summary>
        public override ILantavoJobMonitorListItem Parent => JobItemSubset;

        protected override string ActualParentPropertyName => JobItemSubsetPropertyName;

        public override IEnumerable<ILantavoJobMonitorListItem> Children => JobPageSubsets;

        protected override string ActualChildrenPropertyName => JobPageSubsetsPropertyName;
    }

    public partial class LantavoJobFileSubset
    {
        /// <summary>
        /// Chains to the parameterless constructor, so the page collection and its handler exist
        /// before UpdateFrom fills them.
        /// </summary>
        public LantavoJobFileSubset(LantavoJobFile jobFile) : this()
        {
            if (jobFile == null) throw new ArgumentNullException(nameof(jobFile));

            UpdateFrom(jobFile);
            InitializeUnitaryProperties();
        }

        /// <summary>
        /// A full update. Every page matched by Id is itself fully updated, unlike
        /// UpdateIfNecessaryFrom, which uses the page type's conditional update.
        /// </summary>
        public virtual void UpdateFrom(LantavoJobFileSubset other)
        {
            if (other is null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            UpdateInstanceAndChildren(other, (child, otherChild) => child.UpdateFrom(otherChild));
        }

        public void UpdateFrom(LantavoJobFile other)
        {
            if (other is null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            // File details are required, but a missing ScanSetting is allowed and handled below.
            if (other.FileDetail is null)
            {
                throw new ArgumentException($"{nameof(other.FileDetail)} is null", nameof(other));
            }

            Id = other.Id;
            DisplayName = other.DisplayName;
            DisplayNumber = other.DisplayNumber;
            FileFingerprint = other.FileDetail.FileFingerprint;

            if (other.ScanSetting != null)
            {
                ScanStatus = other.ScanSetting.ScanStatus;
                ScanFinishedAt = other.ScanSetting.FinishedAt;
                // Keeps the scan file's base name but takes the output format's extension. For
                // example, "page.tif" with ".pdf" becomes "page.pdf".
                ScanFileName = Path.ChangeExtension
                    (other.ScanSetting.FileName,
                    other.ScanSetting.FileFormatOutputSetting.DefaultExtension);
            }
            else
            {
                // Without scan settings the status becomes ScanNoItems. ScanFinishedAt keeps
                // whatever value it had.
                ScanStatus = LantavoProcessingStatuses.ScanNoItems;
                ScanFileName = string.Empty;
            }

            FilePoolFileName = other.FileDetail.FilePoolFileName;
            FileSizeInBytes = other.FileDetail.FileSizeInBytes;

            // Builds one new page subset per job page. UpdateFrom then matches them to existing
            // pages by Id.
            var subsets = other.JobPages.Select(child => new LantavoJobPageSubset(child));

            JobPageSubsets.UpdateFrom(subsets, LantavoJobPageSubset.IdComparer);

            InitializePropertiesAndFields(true);
        }

        /// <summary>
        /// Unsubscribing first means repeated calls leave exactly one subscription.
        /// </summary>
        protected override void SubscribeAdditionalChildrenRelatedEvents()
        {
            base.SubscribeAdditionalChildrenRelatedEvents();
            PropertyChanged -= Data_PropertyChanged;
            PropertyChanged += Data_PropertyChanged;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Combines the inherited status flags with the scan status flags using bitwise OR.
        /// </summary>
        protected override LantavoProcessingStatuses CalculateUnitaryStatusForUpdate()
        {
            return base.CalculateUnitaryStatusForUpdate()
                | ScanStatus;
        }

        protected override int CalculateUnitaryCompletedObjectsTotalForUpdate()
        {
            // Counts at least one object whenever the scan status lacks the ScanNoItems flag. With
            // a base total of 0 and ScanRunning, the result is 1.
            return Math.Max(base.CalculateUnitaryCompletedObjectsTotalForUpdate(), ScanStatus.HasNo(LantavoProcessingStatuses.ScanNoItems) ? 1 : 0);
        }

        protected override int CalculateUnitaryCompletedObjectsCompletedForUpdate()
        {
            // Only a fully completed scan counts as done. Completion with errors or warnings falls
            // through to the base count.
            if (ScanStatus.HasAny(LantavoProcessingStatuses.ScanCompletedFully))
            {
                return 1;
            }

            return base.CalculateUnitaryCompletedObjectsCompletedForUpdate();
        }

        protected override double CalculateUnitaryOverallProgressForUpdate()
        {
            // Only an exact ScanNoItems value skips the table. A combined flag value goes into the
            // table lookup and, finding no entry, gives 0.
            if (ScanStatus == LantavoProcessingStatuses.ScanNoItems)
            {
                return base.CalculateUnitaryOverallProgressForUpdate();
            }
            else
            {
                var progressTotal = 0.0;
                var weightTotal = 0;
                var weightTotalPrevious = 0;
                var weight = -1;
                // One pass records the total of the weights before the matching entry and also
                // sums every weight, which ends at 100.
                for (var i = 0; i < _weightedProgressTable.Length; i++)
                {
                    var item = _weightedProgressTable[i];
                    if (item.Item1 == ScanStatus)
                    {
                        weight = item.Item2;
                        weightTotalPrevious = weightTotal;
                    }
                    weightTotal += item.Item2;
                }
                // If no entry equals ScanStatus, scan progress stays 0.
                if (weight != -1)
                {
                    progressTotal = (double)(weightTotalPrevious + weight) / weightTotal;
                }

                // When errors are flagged, only the scan part counts. For ScanCompletedWithErrors
                // that is 0.6.
                if (UnitaryStatus.HasAny(LantavoProcessingStatuses.ErrorsHaveOccurred))
                {
                    return progressTotal;
                }
                else
                {
                    // Otherwise the result averages the inherited progress with the scan progress.
                    // A base of 0.4 and ScanRunning give (0.4+0.2)/2 = 0.3.
                    return (base.CalculateUnitaryOverallProgressForUpdate() + progressTotal) / 2;
                }
            }
        }

        protected override DateTime? CalculateUnitaryFinishedAtForUpdate()
        {
            // Takes the later of the scan finish time and the inherited finish time, skipping
            // whichever is null.
            var dates = new List<DateTime?>()
            {
                ScanFinishedAt,
                base.CalculateUnitaryFinishedAtForUpdate(),
            }
                .Where(x => x.HasValue)
                .Select(x => x.Value);

            // Returns null only when neither time is set.
            if (!dates.Any())
            {
                return null;
            }
            else
            {
                return dates.Max();
            }
        }
    }

    public partial class LantavoJobFileSubset
    {
        /// <summary>
        /// Delegates to the inherited UpdateIfNecessaryFrom and passes the routine that does the
        /// actual copy.
        /// </summary>
        public static void UpdateIfNecessaryFrom
            (LantavoJobFileSubset current,
            LantavoJobFileSubset other)
        {
            current.UpdateIfNecessaryFrom
                (other,
                UpdateInstanceAndChildrenIfNecessary);
        }

        private static void UpdateInstanceAndChildrenIfNecessary
            (LantavoJobFileSubset current,
            LantavoJobFileSubset other)
        {
            // Child pages are updated through the page type's UpdateIfNecessaryFrom, so the
            // conditional update also applies one level down.
            current.UpdateInstanceAndChildren
                (other,
                LantavoJobPageSubset.UpdateIfNecessaryFrom);
        }

        private void UpdateInstanceAndChildren
            (LantavoJobFileSubset other,
            Action<LantavoJobPageSubset, LantavoJobPageSubset> childUpdater)
        {
            // Copies identity, names, scan status, scan file name and fingerprint. ScanFinishedAt,
            // FilePoolFileName and FileSizeInBytes are left as they are.
            Id = other.Id;
            DisplayName = other.DisplayName;
            DisplayNumber = other.DisplayNumber;
            ScanStatus = other.ScanStatus;
            ScanFileName = other.ScanFileName;
            FileFingerprint = other.FileFingerprint;

            JobPageSubsets.UpdateFrom
                (other.JobPageSubsets,
                LantavoJobPageSubset.IdComparer,
                childUpdater);

            // Runs after the pages are updated, so the recalculated values see the new child set.
            InitializePropertiesAndFields(true);
        }

        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                var propertyName = e.PropertyName;
                // Only scan status changes trigger recalculation of status and completed counts.
                if (propertyName == ScanStatusPropertyName)
                {
                    UpdateUnitaryStatus();
                    UpdateUnitaryCompletedObjects();
                }
            }
            catch (Exception exception)
            {
                // Exceptions are traced and swallowed, so whoever raised PropertyChanged never
                // sees a failure from the recalculation.
                LantavoTracer.TraceException(exception);
            }
        }

        public override string ToString()
        {
            // Returns DisplayName, which can be null.
            return DisplayName;
        }

        /// <summary>
        /// Compared in Data_PropertyChanged and used by the ScanStatus setter.
        /// </summary>
        public const string ScanStatusPropertyName = nameof(ScanStatus);
    }

    public partial class LantavoJobFileSubset
    {
        public void InitializeManuallyRecursively()
        {
            // Uses a default StreamingContext for calls made outside serialization.
            InitializeManuallyRecursively(new StreamingContext());
        }

        public void InitializeManuallyRecursively(StreamingContext context)
        {
            // Pages are initialized before this node's own initialization runs.
            foreach (var jobPage in JobPageSubsets)
            {
                jobPage.InitializeManuallyRecursively(context);
            }
            InitializeManually(context);
        }

        /// <summary>
        /// Runs the same initialization, InitializePropertiesAndFields(true), that
        /// AdditionalDeserializedMethod performs.
        /// </summary>
        public virtual void InitializeManually(StreamingContext context)
        {
            AdditionalDeserializedMethod(context);
        }
    }
}
