/*
 * Adds the hand-written behaviour of the job object on top of its generated persisted properties.
 * It holds display state (a placeholder flag, a display name and a waiting reason) that raises
 * PropertyChanged only on real changes. It plugs into the base class's parent/children scheme by
 * treating JobPanel as the parent and reporting no children. It also forwards the base class's
 * change notifications, runs manual initialization through AdditionalDeserializedMethod, copies
 * content between jobs, and detaches from the panel for cleanup and cloning. Every change to
 * JobPanel goes through its setter, so FixupJobPanel keeps the panel's JobObjects list in step
 * with this object.
 */
namespace De.Lantavo.Common.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines a job object, which is not organized further.
    /// </summary>
    public partial class LantavoJobObject
        : LantavoUnitaryJobPropertiesBase
            , ILantavoJobCreationListItem
            , ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem>
            , INotifyPropertyChanged, ILantavoCleanup
        , ILantavoDeepCloneWithoutParent<LantavoJobObject>
        , ILantavoJobDefinitionEntity<LantavoJobObject>
        , ILantavoValueEqualizable<LantavoJobObject>
    {
        #region properties

        /// <summary>
        /// Always returns null, so callers get no validation collection for this type.
        /// </summary>
        public LantavoSimpleCheckCollection JobValidations => null;

        public const string IsPlaceholderItemPropertyName = "IsPlaceholderItem";
        private bool _isPlaceholderItem = false;

        /// <summary>
        /// Sets and gets the IsPlaceholderItem property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public bool IsPlaceholderItem
        {
            get
            {
                return _isPlaceholderItem;
            }

            private set
            {
                // Returning early on an equal value means PropertyChanged is raised only when the
                // flag actually flips.
                if (_isPlaceholderItem == value)
                {
                    return;
                }

                _isPlaceholderItem = value;
                RaisePropertyChanged(IsPlaceholderItemPropertyName);
            }
        }

        #endregion

        #region DisplayName property (not persisted property)

        /// <summary>Name of <see cref="DisplayName" /> property.</summary>
        public const string DisplayNamePropertyName = "DisplayName";

        private string _displayName;

        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            // Only code inside the class can set this; CopyContentFrom assigns it from the source
            // job.
            private set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged(DisplayNamePropertyName);
                }
            }
        }

        #endregion

        #region WaitingReason property (not persisted property)

        /// <summary>Name of <see cref="WaitingReason" /> property.</summary>
        public const string WaitingReasonPropertyName = "WaitingReason";

        private De.Lantavo.Common.LantavoWaitingReasons _waitingReason;

        [DataMember]
        public De.Lantavo.Common.LantavoWaitingReasons WaitingReason
        {
            get { return _waitingReason; }
            set
            {
                if (_waitingReason != value)
                {
                    _waitingReason = value;
                    RaisePropertyChanged(WaitingReasonPropertyName);
                }
            }
        }

        #endregion

        #region parent/children unification

        /// <inheritdoc />
        public override ILantavoJobCreationListItem Parent
        {
            get
            {
                // The panel is the only parent, so Parent, ParentId and ParentObject all report
                // the same JobPanel, or null when the object is detached.
                return JobPanel;
            }
        }

        /// <inheritdoc />
        protected override string ActualParentPropertyName
        {
            get
            {
                return JobPanelPropertyName;
            }
        }

        /// <inheritdoc />
        public override IEnumerable<ILantavoJobCreationListItem> Children
        {
            get
            {
                // A job object has no children: both Children and ActualChildrenPropertyName
                // return null rather than an empty sequence, so callers must check for null.
                return null;
            }
        }

        /// <inheritdoc />
        protected override string ActualChildrenPropertyName
        {
            get
            {
                return null;
            }
        }

        /// <inheritdoc />
        protected override void SubscribeAdditionalChildrenRelatedEvents()
        {
            base.SubscribeAdditionalChildrenRelatedEvents();
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(string propertyName)
        {
            // Notifications from the base class are routed into this class's PropertyChanged
            // event.
            RaisePropertyChanged(propertyName);
        }

        /// <inheritdoc />
        public void InitializeManuallyRecursively()
        {
            // With no serializer involved, a default StreamingContext is passed down.
            InitializeManuallyRecursively(default(StreamingContext));
        }

        /// <inheritdoc />
        public void InitializeManuallyRecursively(StreamingContext context)
        {
            InitializeManually(context);
        }

        /// <inheritdoc />
        public virtual void InitializeManually(StreamingContext context)
        {
            // AdditionalDeserializedMethod runs InitializePropertiesAndFields(true) and only
            // traces any exception, so a failed initialization does not reach the caller.
            AdditionalDeserializedMethod(context);
        }
        #endregion

        #region content copy

        /// <summary>
        /// Copies the job layout to this object.
        /// </summary>
        /// <param name="source">The source to copy layout information from.</param>
        public void CopyContentFrom(LantavoJobObject source)
        {
            CopyContentFrom(source, LantavoCopyContentMode.All);
        }

        /// <summary>
        /// Copies the job layout to this object.
        /// </summary>
        /// <param name="source">The source to copy layout information from.</param>
        /// <param name="copyMode">The copy mode.</param>
        public void CopyContentFrom(LantavoJobObject source, LantavoCopyContentMode copyMode)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // In reconstruction mode the blocked flag is only added with a bitwise OR. For
            // example, if this Status is Waiting and the source carries ProcessingBlockedByUser,
            // the result is Waiting | ProcessingBlockedByUser, and no other property changes.
            if (copyMode == LantavoCopyContentMode.DuringJobReconstruction)
            {
                // Only copy ProcessingBlockedByUser Flag
                if (source.Status.HasAny(LantavoProcessingStatuses.ProcessingBlockedByUser))
                {
                    Status |= LantavoProcessingStatuses.ProcessingBlockedByUser;
                }

                return;
            }

            // A full copy replaces Status outright and leaves PrintTaskId, FinishedAt,
            // UsedFeederMediaSizeId and UsedMonochromeColorant untouched.
            DisplayName = source.DisplayName;

            DisplayNumber = source.DisplayNumber;

            CopyNumber = source.CopyNumber;

            SetNumber = source.SetNumber;

            AttachedTargetId = source.AttachedTargetId;

            EffectiveRotation = source.EffectiveRotation;

            Status = source.Status;

            // An existing CostTrackingData is kept as it is, not taken from the source; this step
            // only guarantees the property is not null.
            if (CostTrackingData == null)
            {
                CostTrackingData = new LantavoCostTrackingData();
            }
        }

        #endregion

        /// <inheritdoc />
        public void Cleanup()
        {
            // Because the assignment goes through the setter, FixupJobPanel removes this object
            // from the former panel's JobObjects unless IsDeserializing is set.
            JobPanel = null;
        }

        #region ILantavoObjectGraphItem implementation

        /// <summary>Name of the foreign key column referencing the parent.</summary>
        public const string ParentForeignKeyStatic = "JobPanel_Id";

        /// <inheritdoc />
        public string ParentForeignKey => ParentForeignKeyStatic;

        /// <inheritdoc />
        public long? ParentId => JobPanel?.Id;

        /// <inheritdoc />
        public object ParentObject => JobPanel;

        #endregion

        /// <inheritdoc />
        public LantavoJobObject DeepCloneWithoutParent()
        {
            // The parent is detached so the clone does not pull in the panel. Clearing goes
            // through the setter, which removes this object from the panel's JobObjects; it is
            // put back at its former index.
            var parentBackup = JobPanel;
            var index = parentBackup?.JobObjects.IndexOf(this) ?? -1;
            JobPanel = null;

            var result = LantavoNewTools.DeepClone(this);
            if (index >= 0)
            {
                // The object is reinserted before the parent is restored. When the setter's
                // FixupJobPanel then finds the object already in JobObjects, it skips its Add,
                // which would otherwise append it at the end, so the original position is kept.
                parentBackup.JobObjects.Insert(index, this);
            }
            JobPanel = parentBackup;

            return result;
        }

        /// <inheritdoc />
        public LantavoJobObject DeepCloneWithParentStub()
        {
            // The clone has a null JobPanel, and this object is back in its panel with its list
            // position kept.
            var result = DeepCloneWithoutParent();
            if (result != null)
            {
                if (JobPanel != null)
                {
                    // The stub carries only the panel's Id, so the clone's ParentId matches the
                    // original's. Assigning it through the setter also adds the clone to the
                    // stub's JobObjects.
                    result.JobPanel = new LantavoJobPanel { Id = JobPanel.Id };
                }
            }

            return result;
        }
    }
}
