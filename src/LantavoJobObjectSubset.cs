/*
 * Keeps the job-monitor summary of one job object in step with the monitor. An instance is built
 * from a LantavoJobObject or refreshed from another subset, and each value goes through a setter
 * that raises PropertyChanged only on a real change. The object subscribes to its own
 * PropertyChanged, so a change of Status, WaitingReason or FinishedAt leads to a recompute of the
 * matching unitary values. The Calculate...ForUpdate overrides supply these per-object values from
 * the object's own fields. Setting JobPanelSubset also keeps the panel's JobObjectSubsets list in
 * step with the link, except while the serializer is filling the object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Job-monitor summary of one job object, the leaf of the subset tree. Its status, waiting
    /// reason, finish time and completed-object count feed the roll-up of its panel subset.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoJobPanelSubset))]
    public class LantavoJobObjectSubset : LantavoUnitaryJobSubsetPropertiesBase, INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoJobObjectSubset>, ILantavoJobMonitorListItem, ILantavoUpdateFrom<LantavoJobObjectSubset>, ILantavoUpdateFrom<LantavoJobObject>
    {
        #region Fields

        private long _id;
        private int _displayNumber;
        private string _displayName;
        private LantavoProcessingStatuses _status;
        private LantavoWaitingReasons _waitingReason;
        private DateTime? _finishedAt;
        /// <summary>
        /// The parent panel. FixupJobPanelSubset keeps it and the panel's JobObjectSubsets list
        /// pointing at each other.
        /// </summary>
        private LantavoJobPanelSubset _jobPanelSubset;
        /// <summary>
        /// Used as the change-notification name of JobPanelSubset, as
        /// ParentNavigationPropertyNameStatic and as ActualParentPropertyName, so it must stay
        /// equal to the property's name.
        /// </summary>
        public const string JobPanelSubsetPropertyName = "JobPanelSubset";

        /// <summary>
        /// Two object subsets are equal under this comparer when their Ids match.
        /// </summary>
        public static readonly IEqualityComparer<LantavoJobObjectSubset> IdComparer = new LantavoTransformationComparer<LantavoJobObjectSubset, long>(x => x.Id);

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every value at its default; Id 0 counts as temporary until
        /// FixTemporaryIdsOnObjectGraph replaces it.
        /// </summary>
        public LantavoJobObjectSubset()
        {
        }

        /// <summary>
        /// The values are copied first, then the unitary values are set to their start values, as
        /// in the sibling subsets.
        /// </summary>
        public LantavoJobObjectSubset(LantavoJobObject jobObject)
            : this()
        {
            if (jobObject == null)
            {
                throw new ArgumentNullException(nameof(jobObject));
            }
            // UpdateFrom already calls InitializePropertiesAndFields(true) after copying; only
            // then are the unitary values put to their start values.
            UpdateFrom(jobObject);
            InitializeUnitaryProperties();
        }

        #endregion

        #region Primitive Properties

        [DataMember]
        public long Id
        {
            get { return _id; }
            set
            {
                // Comparing first means that assigning the same value raises no notification and
                // so starts no recompute of the unitary values.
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
        public LantavoProcessingStatuses Status
        {
            get { return _status; }
            set
            {
                // A real change raises Status, and Data_PropertyChanged then recomputes status,
                // completed-object counts and progress.
                if (_status != value)
                {
                    _status = value;
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }

        [DataMember]
        public LantavoWaitingReasons WaitingReason
        {
            get { return _waitingReason; }
            set
            {
                if (_waitingReason != value)
                {
                    _waitingReason = value;
                    RaisePropertyChanged(nameof(WaitingReason));
                }
            }
        }

        [DataMember]
        public DateTime? FinishedAt
        {
            get { return _finishedAt; }
            set
            {
                // Lifted comparison of nullable values: null against a time counts as a change,
                // null against null does not.
                if (_finishedAt != value)
                {
                    _finishedAt = value;
                    RaisePropertyChanged(nameof(FinishedAt));
                }
            }
        }

        #endregion

        #region Navigation Properties

        [DataMember]
        public LantavoJobPanelSubset JobPanelSubset
        {
            get { return _jobPanelSubset; }
            set
            {
                // Reference comparison, so moving the object to a different panel object counts as
                // a change.
                if (!ReferenceEquals(_jobPanelSubset, value))
                {
                    var previousValue = _jobPanelSubset;
                    _jobPanelSubset = value;
                    // The panel lists are fixed up before the notification, so listeners already
                    // see the object in its new panel's list.
                    FixupJobPanelSubset(previousValue);
                    RaisePropertyChanged(JobPanelSubsetPropertyName);
                }
            }
        }

        private void FixupJobPanelSubset(LantavoJobPanelSubset previousValue)
        {
            // The serializer fills both ends of the link itself.
            if (IsDeserializing)
            {
                return;
            }

            // The Contains checks keep the object from being listed twice in a panel and skip the
            // removal when the old panel no longer lists it.
            if (previousValue != null && previousValue.JobObjectSubsets.Contains(this))
            {
                previousValue.JobObjectSubsets.Remove(this);
            }

            if (JobPanelSubset != null && !JobPanelSubset.JobObjectSubsets.Contains(this))
            {
                JobPanelSubset.JobObjectSubsets.Add(this);
            }
        }

        #endregion

        #region Entity methods

        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            // An Id of 0 or below marks a temporary id; for example, a new default instance with
            // Id 0 gets the next id counted for this type.
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobObjectSubset>();
            }
        }

        public virtual bool ValueEquals(LantavoJobObjectSubset other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Exact type match, so an instance of a derived type never equals a base instance,
            // even with the same values.
            if (other.GetType() != GetType())
            {
                return false;
            }
            if (!ignoreId && Id != other.Id)
            {
                return false;
            }
            // Only these five values are compared; the panel link and the unitary values are left
            // out.
            return DisplayNumber == other.DisplayNumber
                && DisplayName == other.DisplayName
                && Status == other.Status
                && WaitingReason == other.WaitingReason
                && FinishedAt == other.FinishedAt;
        }

        /// <summary>
        /// The Id is not copied. An object subset has no children, so nothing is removed.
        /// </summary>
        public void ValueEqualizeTo(LantavoJobObjectSubset other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            // Each assignment goes through its setter, so a changed Status or FinishedAt here also
            // triggers the recompute of the unitary values.
            DisplayNumber = other.DisplayNumber;
            DisplayName = other.DisplayName;
            Status = other.Status;
            WaitingReason = other.WaitingReason;
            FinishedAt = other.FinishedAt;
        }

        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // Comparing with true treats a null exclusion, whose call yields null, as excluding
            // nothing.
            if (exclusion?.Invoke(this) == true)
            {
                return;
            }
            initialAction?.Invoke(this);
            // The parent passed on may be null when the object is not attached to a panel.
            parentAction?.Invoke(this, JobPanelSubset);
            finalAction?.Invoke(this);
        }

        public static string ParentNavigationPropertyNameStatic { get; } = JobPanelSubsetPropertyName;

        public virtual string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

        /// <summary>
        /// The object subset is the leaf of the subset tree, so all lists are empty.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>();

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyNamesStatic;

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyNamesStatic;

        #endregion

        #region Notification

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        protected override void SubscribeAdditionalChildrenRelatedEvents()
        {
            base.SubscribeAdditionalChildrenRelatedEvents();
            // The object listens to its own notifications, as the file subset does, so that a
            // change of its values rolls up.
            PropertyChanged -= Data_PropertyChanged;
            // Removing the handler before adding it leaves exactly one subscription when this runs
            // more than once, so each change is recomputed once.
            PropertyChanged += Data_PropertyChanged;
        }

        /// <summary>
        /// Status, WaitingReason and FinishedAt feed the unitary values, and these are recomputed
        /// here.
        /// </summary>
        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                var propertyName = e.PropertyName;
                // Status feeds three values; for example, Status turning Done on a counted object
                // makes the completed count and the progress 1.
                if (propertyName == nameof(Status))
                {
                    UpdateUnitaryStatus();
                    UpdateUnitaryCompletedObjects();
                    UpdateUnitaryOverallProgress();
                }
                else if (propertyName == nameof(WaitingReason))
                {
                    UpdateUnitaryWaitingReason();
                }
                else if (propertyName == nameof(FinishedAt))
                {
                    UpdateUnitaryFinishedAt();
                }
            }
            catch (Exception exception)
            {
                // The exception is traced and not rethrown, so a failing recompute does not escape
                // from the property setter that raised the event.
                LantavoTracer.TraceException(exception);
            }
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// True between OnDeserializingMethod and OnDeserializedMethod; FixupJobPanelSubset does
        /// nothing during that time.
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

        public void InitializeManuallyRecursively()
        {
            InitializeManuallyRecursively(new StreamingContext());
        }

        public void InitializeManuallyRecursively(StreamingContext context)
        {
            InitializeManually(context);
        }

        /// <summary>
        /// For objects built without the serializer: runs the same property and field setup with
        /// true.
        /// </summary>
        public virtual void InitializeManually(StreamingContext context)
        {
            InitializePropertiesAndFields(true);
        }

        #endregion

        #region ILantavoJobMonitorListItem

        public override ILantavoJobMonitorListItem Parent => JobPanelSubset;

        protected override string ActualParentPropertyName => JobPanelSubsetPropertyName;

        /// <summary>
        /// The leaf has no children; the shared empty array avoids allocating a new list on each
        /// call.
        /// </summary>
        public override IEnumerable<ILantavoJobMonitorListItem> Children => Array.Empty<ILantavoJobMonitorListItem>();

        protected override string ActualChildrenPropertyName => null;

        #endregion

        #region Update

        public virtual void UpdateFrom(LantavoJobObjectSubset other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            UpdateInstance(other);
        }

        public void UpdateFrom(LantavoJobObject other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            // Unlike ValueEqualizeTo, this copy takes over the Id as well.
            Id = other.Id;
            DisplayNumber = other.DisplayNumber;
            DisplayName = other.DisplayName;
            Status = other.Status;
            WaitingReason = other.WaitingReason;
            FinishedAt = other.FinishedAt;
            InitializePropertiesAndFields(true);
        }

        /// <summary>
        /// current must not be null. The update runs only when the monitor values differ.
        /// </summary>
        public static void UpdateIfNecessaryFrom(LantavoJobObjectSubset current, LantavoJobObjectSubset other)
        {
            // The lambda gives the base check access to the private UpdateInstance, which runs
            // only when the monitor values differ.
            current.UpdateIfNecessaryFrom(other, (c, o) => c.UpdateInstance(o));
        }

        /// <summary>
        /// Same steps as UpdateFrom(LantavoJobObject), Id included, ending with
        /// InitializePropertiesAndFields(true).
        /// </summary>
        private void UpdateInstance(LantavoJobObjectSubset other)
        {
            Id = other.Id;
            DisplayNumber = other.DisplayNumber;
            DisplayName = other.DisplayName;
            Status = other.Status;
            WaitingReason = other.WaitingReason;
            FinishedAt = other.FinishedAt;
            InitializePropertiesAndFields(true);
        }

        /// <summary>
        /// An object marked DoNotPrint is not printed, so it does not count toward the total of
        /// completed objects.
        /// </summary>
        public bool CountsForTotalCompletedObjects()
        {
            return Status.HasNo(LantavoProcessingStatuses.DoNotPrint);
        }

        #endregion

        #region CalculatorsForUpdate

        protected override LantavoProcessingStatuses CalculateUnitaryStatusForUpdate()
        {
            return Status;
        }

        protected override LantavoWaitingReasons CalculateUnitaryWaitingReasonForUpdate()
        {
            return WaitingReason;
        }

        protected override int CalculateUnitaryCompletedObjectsTotalForUpdate()
        {
            // For example, a status with DoNotPrint gives 0 here and in the completed count, while
            // any other status gives a total of 1.
            return CountsForTotalCompletedObjects() ? 1 : 0;
        }

        protected override int CalculateUnitaryCompletedObjectsCompletedForUpdate()
        {
            // A counted object with Done gives 1; a counted object still processing gives a total
            // of 1 and a completed count of 0.
            return CountsForTotalCompletedObjects() && Status.HasAny(LantavoProcessingStatuses.Done) ? 1 : 0;
        }

        /// <summary>
        /// 1 for a counted object that is done, otherwise 0.
        /// </summary>
        protected override double CalculateUnitaryOverallProgressForUpdate()
        {
            // A single object has no partial progress: it is 0 or 1, taken from the completed
            // count.
            return CalculateUnitaryCompletedObjectsCompletedForUpdate();
        }

        protected override DateTime? CalculateUnitaryFinishedAtForUpdate()
        {
            return FinishedAt;
        }

        #endregion

        public override string ToString()
        {
            // Returns null when DisplayName is null.
            return DisplayName;
        }
    }
}
