/*
 * Keeps a set of aggregate "Unitary" values on a parent list item, derived from its child items:
 * statuses and waiting reasons are OR-combined, object counts are summed, progress is averaged,
 * the finish time is the latest one, and target and media values go through a unitary aggregator
 * with a null fallback. Each value sits behind a setter that raises PropertyChanged only when the
 * value actually changes. When a child raises PropertyChanged, a dictionary keyed by property name
 * picks the matching Update method, which recomputes that one value over all children through a
 * virtual Calculate...ForUpdate method. InitializeAdditionalPropertiesAndFields must run before
 * any subscription, because subscribing reads the counters object and the mapping dictionaries
 * that it creates. A full refresh recomputes every value in a fixed order, and some values read
 * others that come earlier in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// IsReference makes the DataContract serializer write each shared object once and refer back
    /// to it afterwards, so parent and child items that point at each other can be serialized.
    /// </summary>
    [DataContract(IsReference = true)]
    public abstract class LantavoUnitaryJobSubsetPropertiesBase : LantavoParentChildrenBase<ILantavoJobMonitorListItem, ILantavoJobMonitorListItem>, ILantavoUnitaryJobSubsetProperties, ILantavoUnitaryJobCommonProperties
    {
        #region Providers

        public const string ProvidersPropertyName = nameof(Providers);
        private ILantavoProviders _providers;

        /// <summary>
        /// The reference check means assigning the same instance again raises no notification. The
        /// media info subset calculation reads this value.
        /// </summary>
        public ILantavoProviders Providers
        {
            get { return _providers; }
            set
            {
                if (ReferenceEquals(_providers, value)) return;
                _providers = value;
                OnPropertyChanged(ProvidersPropertyName);
            }
        }

        #endregion

        #region UnitaryStatus

        public const string UnitaryStatusPropertyName = nameof(UnitaryStatus);
        private LantavoProcessingStatuses _unitaryStatus;

        /// <summary>
        /// Only UpdateUnitaryStatus sets this value. Child statuses are OR-combined into it, so the
        /// enum is used as a set of flags.
        /// </summary>
        public LantavoProcessingStatuses UnitaryStatus
        {
            get { return _unitaryStatus; }
            private set
            {
                if (_unitaryStatus == value) return;
                _unitaryStatus = value;
                OnPropertyChanged(UnitaryStatusPropertyName);
            }
        }

        #endregion

        #region UnitaryDisplayStatus

        public const string UnitaryDisplayStatusPropertyName = nameof(UnitaryDisplayStatus);
        private LantavoProcessingStatuses _unitaryDisplayStatus;

        /// <summary>
        /// The setter is public, but the value is recomputed from UnitaryStatus after every status
        /// change and on every refresh, so an outside assignment lasts only until the next one of
        /// those.
        /// </summary>
        public LantavoProcessingStatuses UnitaryDisplayStatus
        {
            get { return _unitaryDisplayStatus; }
            set
            {
                if (_unitaryDisplayStatus == value) return;
                _unitaryDisplayStatus = value;
                OnPropertyChanged(UnitaryDisplayStatusPropertyName);
            }
        }

        #endregion

        #region UnitaryWaitingReason

        public const string UnitaryWaitingReasonPropertyName = nameof(UnitaryWaitingReason);
        private LantavoWaitingReasons _unitaryWaitingReason;

        /// <summary>
        /// Recomputed as the OR of all children's waiting reasons whenever a child raises this
        /// property name.
        /// </summary>
        public LantavoWaitingReasons UnitaryWaitingReason
        {
            get { return _unitaryWaitingReason; }
            set
            {
                if (_unitaryWaitingReason == value) return;
                _unitaryWaitingReason = value;
                OnPropertyChanged(UnitaryWaitingReasonPropertyName);
            }
        }

        #endregion

        #region UnitaryCompletedObjects

        public const string UnitaryCompletedObjectsPropertyName = nameof(UnitaryCompletedObjects);
        /// <summary>
        /// One instance is kept for the object's lifetime. Its Total and Completed are written in
        /// place, and handlers stay attached to this same instance.
        /// </summary>
        private LantavoCompletedMultipleJobObject _unitaryCompletedObjects;

        /// <summary>
        /// There is no setter, so this class never raises PropertyChanged under this name. Count
        /// changes show up only through the counters object's own PropertyChanged event.
        /// </summary>
        public LantavoCompletedMultipleJobObject UnitaryCompletedObjects => _unitaryCompletedObjects;

        #endregion

        #region UnitaryOverallProgress

        public const string UnitaryOverallProgressPropertyName = nameof(UnitaryOverallProgress);
        private double _unitaryOverallProgress;

        /// <summary>
        /// The equality check uses exact double comparison, so any recomputed average that differs
        /// even slightly raises a notification.
        /// </summary>
        public double UnitaryOverallProgress
        {
            get { return _unitaryOverallProgress; }
            private set
            {
                if (_unitaryOverallProgress == value) return;
                _unitaryOverallProgress = value;
                OnPropertyChanged(UnitaryOverallProgressPropertyName);
            }
        }

        #endregion

        #region UnitaryFinishedAt

        public const string UnitaryFinishedAtPropertyName = nameof(UnitaryFinishedAt);
        private DateTime? _unitaryFinishedAt;

        /// <summary>
        /// Holds the latest finish time among children that have one, or null when none do.
        /// </summary>
        public DateTime? UnitaryFinishedAt
        {
            get { return _unitaryFinishedAt; }
            private set
            {
                if (_unitaryFinishedAt == value) return;
                _unitaryFinishedAt = value;
                OnPropertyChanged(UnitaryFinishedAtPropertyName);
            }
        }

        #endregion

        #region UnitaryTarget

        public const string UnitaryTargetPropertyName = nameof(UnitaryTarget);
        private ILantavoTarget _unitaryTarget;
        /// <summary>
        /// Given to the unitary aggregator as the result to use when it produces no single target.
        /// </summary>
        public const ILantavoTarget NonUnitaryTarget = null;

        public ILantavoTarget UnitaryTarget
        {
            get { return _unitaryTarget; }
            private set
            {
                if (ReferenceEquals(_unitaryTarget, value)) return;
                _unitaryTarget = value;
                OnPropertyChanged(UnitaryTargetPropertyName);
            }
        }

        #endregion

        #region UnitaryMediaInfoSubset

        public const string UnitaryMediaInfoSubsetPropertyName = nameof(UnitaryMediaInfoSubset);
        private LantavoMediaInfoSubset _unitaryMediaInfoSubset;
        /// <summary>
        /// Also the result when no provider or no target is available.
        /// </summary>
        public const LantavoMediaInfoSubset NonUnitaryMediaInfoSubset = null;

        public LantavoMediaInfoSubset UnitaryMediaInfoSubset
        {
            get { return _unitaryMediaInfoSubset; }
            private set
            {
                if (ReferenceEquals(_unitaryMediaInfoSubset, value)) return;
                _unitaryMediaInfoSubset = value;
                OnPropertyChanged(UnitaryMediaInfoSubsetPropertyName);
            }
        }

        #endregion

        #region UnitaryNeededMediaSize

        public const string UnitaryNeededMediaSizePropertyName = nameof(UnitaryNeededMediaSize);
        private LantavoMediaSize _unitaryNeededMediaSize;
        /// <summary>
        /// Shared fallback for both the needed and the used media size aggregations.
        /// </summary>
        public const LantavoMediaSize NonUnitaryMediaSize = null;

        public LantavoMediaSize UnitaryNeededMediaSize
        {
            get { return _unitaryNeededMediaSize; }
            private set
            {
                if (ReferenceEquals(_unitaryNeededMediaSize, value)) return;
                _unitaryNeededMediaSize = value;
                OnPropertyChanged(UnitaryNeededMediaSizePropertyName);
            }
        }

        #endregion

        #region UnitaryUsedMediaSize

        public const string UnitaryUsedMediaSizePropertyName = nameof(UnitaryUsedMediaSize);
        private LantavoMediaSize _unitaryUsedMediaSize;

        public LantavoMediaSize UnitaryUsedMediaSize
        {
            get { return _unitaryUsedMediaSize; }
            private set
            {
                if (ReferenceEquals(_unitaryUsedMediaSize, value)) return;
                _unitaryUsedMediaSize = value;
                OnPropertyChanged(UnitaryUsedMediaSizePropertyName);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Passes false, so this constructor asks the base not to subscribe children-related
        /// events.
        /// </summary>
        protected LantavoUnitaryJobSubsetPropertiesBase()
            : this(false)
        {

        }

        protected LantavoUnitaryJobSubsetPropertiesBase(bool subscribeChildrenRelatedEvents)
            : base(subscribeChildrenRelatedEvents)
        {
        }
        #endregion

        #region Updaters
        /// <summary>
        /// Each Update method follows the same pattern: the Calculate method gives the new value,
        /// and a setter lambda is passed to the helper. The setter's equality check then decides
        /// whether a notification is raised.
        /// </summary>
        protected void UpdateUnitaryStatus()
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryStatus = v, CalculateUnitaryStatusForUpdate());
        }

        protected void UpdateUnitaryDisplayStatus()
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryDisplayStatus = v, CalculateUnitaryDisplayStatusForUpdate());
        }

        protected void UpdateUnitaryWaitingReason()
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryWaitingReason = v, CalculateUnitaryWaitingReasonForUpdate());
        }

        protected void UpdateUnitaryCompletedObjects()
        {
            // The Calculate call has already written Total and Completed into the kept instance.
            // The two calls below pass the same values on through the helper, Total first.
            var unitaryCompletedObjects = CalculateUnitaryCompletedObjectsForUpdate();
            if (unitaryCompletedObjects == null)
                return;
            UpdateUnitaryCompletedObjectsTotal(unitaryCompletedObjects.Total);
            UpdateUnitaryCompletedObjectsCompleted(unitaryCompletedObjects.Completed);
        }

        protected void UpdateUnitaryCompletedObjectsTotal(int value)
        {
            // This writes straight into the shared counters object, so any notification comes from
            // that object rather than from this class.
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryCompletedObjects.Total = v, value);
        }

        /// <summary>
        /// Used as the mapping action when a child raises Total. Only Total is recomputed here, not
        /// Completed.
        /// </summary>
        private void UpdateUnitaryCompletedObjectsTotal()
        {
            UpdateUnitaryCompletedObjectsTotal(CalculateUnitaryCompletedObjectsTotalForUpdate());
        }

        protected void UpdateUnitaryCompletedObjectsCompleted(int value)
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryCompletedObjects.Completed = v, value);
        }

        private void UpdateUnitaryCompletedObjectsCompleted()
        {
            UpdateUnitaryCompletedObjectsCompleted(CalculateUnitaryCompletedObjectsCompletedForUpdate());
        }

        protected void UpdateUnitaryOverallProgress()
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryOverallProgress = v, CalculateUnitaryOverallProgressForUpdate());
        }

        protected void UpdateUnitaryFinishedAt()
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryFinishedAt = v, CalculateUnitaryFinishedAtForUpdate());
        }

        protected void UpdateUnitaryTarget()
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryTarget = v, CalculateUnitaryTargetForUpdate());
        }

        protected void UpdateUnitaryMediaInfoSubset()
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryMediaInfoSubset = v, CalculateUnitaryMediaInfoSubsetForUpdate());
        }

        protected void UpdateUnitaryNeededMediaSize()
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryNeededMediaSize = v, CalculateUnitaryNeededMediaSizeForUpdate());
        }

        protected void UpdateUnitaryUsedMediaSize()
        {
            LantavoUnitaryPropertiesHelpers.UpdateUnitaryPropertyWithoutBackup(v => UnitaryUsedMediaSize = v, CalculateUnitaryUsedMediaSizeForUpdate());
        }
        #endregion

        #region CalculatorsForUpdate
        protected virtual LantavoProcessingStatuses CalculateUnitaryStatusForUpdate()
        {
            // Starts from the enum default and ORs in each child's status. For example, children
            // with flag values 1 and 4 give 5.
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(Children,
                children => children.Aggregate<ILantavoJobMonitorListItem, LantavoProcessingStatuses>(default, (agg, c) => agg | c.UnitaryStatus));
        }

        private LantavoProcessingStatuses CalculateUnitaryDisplayStatusForUpdate()
        {
            // Reads UnitaryStatus as it is already stored, so UpdateUnitaryStatus must run before
            // this for the result to be current.
            return UnitaryStatus.DisplayStatus();
        }

        protected virtual LantavoWaitingReasons CalculateUnitaryWaitingReasonForUpdate()
        {
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(Children,
                children => children.Aggregate<ILantavoJobMonitorListItem, LantavoWaitingReasons>(default, (agg, c) => agg | c.UnitaryWaitingReason));
        }

        private LantavoCompletedMultipleJobObject CalculateUnitaryCompletedObjectsForUpdate()
        {
            // Writes in place instead of creating a new object, so handlers attached to the
            // instance are kept.
            _unitaryCompletedObjects.Total = CalculateUnitaryCompletedObjectsTotalForUpdate();
            _unitaryCompletedObjects.Completed = CalculateUnitaryCompletedObjectsCompletedForUpdate();
            return _unitaryCompletedObjects;
        }

        protected virtual int CalculateUnitaryCompletedObjectsTotalForUpdate()
        {
            // Sums the children's totals. For example, children with totals 3 and 5 give 8.
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(Children, children => children.Sum(c => c.UnitaryCompletedObjects.Total));
        }

        protected virtual int CalculateUnitaryCompletedObjectsCompletedForUpdate()
        {
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(Children, children => children.Sum(c => c.UnitaryCompletedObjects.Completed));
        }

        protected virtual double CalculateUnitaryOverallProgressForUpdate()
        {
            // Delegates to CalculateAverageOverallProgress, which skips children with no objects.
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator(Children, children => CalculateAverageOverallProgress(children));
        }

        protected virtual DateTime? CalculateUnitaryFinishedAtForUpdate()
        {
            return LantavoUnitaryPropertiesHelpers.GeneralAggregator<ILantavoJobMonitorListItem, DateTime?>(Children, children => DetermineMaximumFinishedAt(children));
        }

        protected virtual ILantavoTarget CalculateUnitaryTargetForUpdate()
        {
            // Each child's UnitaryTarget goes to the unitary aggregator, with NonUnitaryTarget as
            // the fallback.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(Children, c => c.UnitaryTarget, NonUnitaryTarget);
        }

        protected virtual LantavoMediaInfoSubset CalculateUnitaryMediaInfoSubsetForUpdate()
        {
            // Needs both a media info subset provider and a current UnitaryTarget, otherwise the
            // result is null. It reads the stored UnitaryTarget, which is why UpdateUnitaryTarget
            // comes before this in the refresh order. The ?? adds the null fallback constant.
            return
                (Providers?.MediaInfoSubsetProvider != null && UnitaryTarget != null
                    ? LantavoSubsetsHelpers.DetermineUnitaryMediaInfoSubset(Children, Providers.MediaInfoSubsetProvider.GetMediaInfoSubsetsForTarget(UnitaryTarget.Id))
                    : (LantavoMediaInfoSubset)null
                ) ?? NonUnitaryMediaInfoSubset;
        }

        protected virtual LantavoMediaSize CalculateUnitaryNeededMediaSizeForUpdate()
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(Children, c => c.UnitaryNeededMediaSize, NonUnitaryMediaSize);
        }

        protected virtual LantavoMediaSize CalculateUnitaryUsedMediaSizeForUpdate()
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(Children, c => c.UnitaryUsedMediaSize, NonUnitaryMediaSize);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Values are reset and the counters object is created before the mappings are built. Later
        /// subscriptions dereference both.
        /// </summary>
        protected override void InitializeAdditionalPropertiesAndFields()
        {
            base.InitializeAdditionalPropertiesAndFields();
            InitializeUnitaryProperties();
            CreateUnitaryPropertyChangedMappings();
            CreateUnitaryCompletedObjectsPropertyChangedMappings();
        }

        /// <summary>
        /// Removing each handler before adding it keeps this method from attaching a handler twice
        /// if it is called more than once.
        /// </summary>
        protected override void SubscribeAdditionalChildrenRelatedEvents()
        {
            base.SubscribeAdditionalChildrenRelatedEvents();
            // Subscribing through the interface lets this object listen to its own notifications,
            // so a UnitaryStatus change can cascade into UnitaryDisplayStatus.
            var me = (INotifyPropertyChanged)this;
            me.PropertyChanged -= OwnUnitary_PropertyChanged;
            me.PropertyChanged += OwnUnitary_PropertyChanged;
            // Throws if UnitaryCompletedObjects is still null, that is, if initialization has not
            // run yet.
            UnitaryCompletedObjects.PropertyChanged -= OwnUnitaryCompletedObjects_PropertyChanged;
            UnitaryCompletedObjects.PropertyChanged += OwnUnitaryCompletedObjects_PropertyChanged;
        }

        protected override void SubscribeAdditionalChildEvents(ILantavoJobMonitorListItem child)
        {
            // A null child is rejected. The child's UnitaryCompletedObjects must also be non-null,
            // or the subscription below throws.
            if (child == null) throw new ArgumentNullException(nameof(child));
            base.SubscribeAdditionalChildEvents(child);
            child.PropertyChanged += ChildUnitary_PropertyChanged;
            child.UnitaryCompletedObjects.PropertyChanged += ChildUnitaryCompletedObjects_PropertyChanged;
        }

        /// <summary>
        /// This mirrors the subscription exactly, so a removed child stops triggering
        /// recalculations on this parent.
        /// </summary>
        protected override void UnsubscribeAdditionalChildEvents(ILantavoJobMonitorListItem child)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            base.UnsubscribeAdditionalChildEvents(child);
            child.PropertyChanged -= ChildUnitary_PropertyChanged;
            child.UnitaryCompletedObjects.PropertyChanged -= ChildUnitaryCompletedObjects_PropertyChanged;
        }

        /// <summary>
        /// The order matters: DisplayStatus reads the status computed just before it, and
        /// MediaInfoSubset reads the target computed before it.
        /// </summary>
        protected override void UpdateAdditionalChildrenRelatedProperties()
        {
            base.UpdateAdditionalChildrenRelatedProperties();
            UpdateUnitaryStatus();
            UpdateUnitaryDisplayStatus();
            UpdateUnitaryWaitingReason();
            UpdateUnitaryCompletedObjects();
            UpdateUnitaryOverallProgress();
            UpdateUnitaryFinishedAt();
            UpdateUnitaryTarget();
            UpdateUnitaryMediaInfoSubset();
            UpdateUnitaryNeededMediaSize();
            UpdateUnitaryUsedMediaSize();
        }
        #endregion

        #region UnitaryProperties
        /// <summary>
        /// Backing fields are assigned directly, so resetting raises no PropertyChanged events.
        /// </summary>
        public void InitializeUnitaryProperties()
        {
            _unitaryStatus = default;
            _unitaryDisplayStatus = default;
            if (_unitaryCompletedObjects == null)
            {
                _unitaryCompletedObjects = LantavoCompletedMultipleJobObject.CreateUnknown();
            }
            else
            {
                // UpdateFrom copies the unknown state into the existing instance, so handlers
                // attached to it survive a re-initialization.
                _unitaryCompletedObjects.UpdateFrom(LantavoCompletedMultipleJobObject.CreateUnknown());
            }
            _unitaryOverallProgress = 0;
            _unitaryFinishedAt = null;
            _unitaryTarget = null;
            _unitaryMediaInfoSubset = null;
        }

        /// <summary>
        /// Recomputes every aggregate from the current children, raising notifications only for
        /// values that change.
        /// </summary>
        public void RefreshUnitaryProperties()
        {
            UpdateAdditionalChildrenRelatedProperties();
        }
        #endregion

        #region PropertyChanged mappings

        /// <summary>
        /// The two "own" dictionaries are created empty. Own notifications therefore act only
        /// through the explicit status check in OwnUnitary_PropertyChanged.
        /// </summary>
        private Dictionary<string, Action> _ownUnitaryPropertyChangedActionsByPropertyName;
        private Dictionary<string, Action> _ownUnitaryCompletedObjectsPropertyChangedActionsByPropertyName;
        private Dictionary<string, Action> _childUnitaryPropertyChangedActionsByPropertyName;
        private Dictionary<string, Action> _childUnitaryCompletedObjectsPropertyChangedActionsByPropertyName;

        private void CreateUnitaryPropertyChangedMappings()
        {
            _ownUnitaryPropertyChangedActionsByPropertyName = new Dictionary<string, Action>();

            // A child property name maps to the same-named aggregate on this object. The keys are
            // this class's name constants, so children must raise exactly these names. Each child
            // change recomputes that single aggregate across all children.
            _childUnitaryPropertyChangedActionsByPropertyName = new Dictionary<string, Action>
            {
                { UnitaryStatusPropertyName, UpdateUnitaryStatus },
                { UnitaryDisplayStatusPropertyName, UpdateUnitaryDisplayStatus },
                { UnitaryWaitingReasonPropertyName, UpdateUnitaryWaitingReason },
                { UnitaryCompletedObjectsPropertyName, UpdateUnitaryCompletedObjects },
                { UnitaryOverallProgressPropertyName, UpdateUnitaryOverallProgress },
                { UnitaryFinishedAtPropertyName, UpdateUnitaryFinishedAt },
                { UnitaryTargetPropertyName, UpdateUnitaryTarget },
                { UnitaryMediaInfoSubsetPropertyName, UpdateUnitaryMediaInfoSubset },
                { UnitaryNeededMediaSizePropertyName, UpdateUnitaryNeededMediaSize },
                { UnitaryUsedMediaSizePropertyName, UpdateUnitaryUsedMediaSize }
            };
        }

        private void CreateUnitaryCompletedObjectsPropertyChangedMappings()
        {
            _ownUnitaryCompletedObjectsPropertyChangedActionsByPropertyName = new Dictionary<string, Action>();

            // Keys are taken from nameof on the model, so they match the names raised by
            // LantavoCompletedMultipleJobObject as long as it uses nameof or the same literals.
            _childUnitaryCompletedObjectsPropertyChangedActionsByPropertyName = new Dictionary<string, Action>
            {
                { nameof(LantavoCompletedMultipleJobObject.Total), UpdateUnitaryCompletedObjectsTotal },
                { nameof(LantavoCompletedMultipleJobObject.Completed), UpdateUnitaryCompletedObjectsCompleted }
            };
        }
        #endregion

        #region Private Helpers
        private static double CalculateAverageOverallProgress(IEnumerable<ILantavoUnitaryJobSubsetProperties> collection)
        {
            // Children with a Total of 0 are left out of the average. For example, (Total 0,
            // progress 0.9), (Total 4, 0.5) and (Total 2, 0.3) give (0.5 + 0.3) / 2 = 0.4.
            var tmp = collection.Where(x => x.UnitaryCompletedObjects.Total > 0).Select(x => x.UnitaryOverallProgress);
            // With no counted children the result is 0, which avoids Average throwing on an empty
            // sequence.
            return tmp.Any() ? tmp.Average() : 0;
        }

        private static DateTime? DetermineMaximumFinishedAt(IEnumerable<ILantavoUnitaryJobSubsetProperties> collection)
        {
            // Children without a finish time are ignored. If none have one, the result is null
            // rather than a default DateTime.
            var tmp = collection.Where(x => x.UnitaryFinishedAt != null).Select(x => x.UnitaryFinishedAt.Value);
            return tmp.Any() ? tmp.Max() : (DateTime?)null;
        }

        private void OwnUnitary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events without arguments are ignored.
            if (e == null) return;
            LantavoUnitaryPropertiesHelpers.CallMethodByPropertyName(e.PropertyName, _ownUnitaryPropertyChangedActionsByPropertyName);
            // Any change to UnitaryStatus, whatever caused it, makes UnitaryDisplayStatus follow.
            if (e.PropertyName == UnitaryStatusPropertyName)
                UpdateUnitaryDisplayStatus();
        }

        private void OwnUnitaryCompletedObjects_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null) return;
            LantavoUnitaryPropertiesHelpers.CallMethodByPropertyName(e.PropertyName, _ownUnitaryCompletedObjectsPropertyChangedActionsByPropertyName);
        }

        /// <summary>
        /// The sender is not used. The mapped action recomputes over all children, not just the one
        /// that changed.
        /// </summary>
        private void ChildUnitary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null) return;
            LantavoUnitaryPropertiesHelpers.CallMethodByPropertyName(e.PropertyName, _childUnitaryPropertyChangedActionsByPropertyName);
        }

        /// <summary>
        /// Reacts to Total or Completed changes in any child's counters object through the
        /// two-entry map.
        /// </summary>
        private void ChildUnitaryCompletedObjects_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null) return;
            LantavoUnitaryPropertiesHelpers.CallMethodByPropertyName(e.PropertyName, _childUnitaryCompletedObjectsPropertyChangedActionsByPropertyName);
        }
        #endregion
    }
}
