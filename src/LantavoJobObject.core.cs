namespace De.Lantavo.Common.Model
{
    using De.Lantavo.Common;
    using De.Lantavo.Common.Model;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoJobPanel))]
    [KnownType(typeof(LantavoCostTrackingData))]
    public partial class LantavoJobObject
    {

        /// <summary>Initializes a new instance of <see cref="LantavoJobObject" />.</summary>
        public LantavoJobObject()
        {
            // Every new instance gets a generated id. FixTemporaryIdsOnObjectGraph replaces only
            // ids of zero or below.
            this._id = LantavoIdGenerator.GenerateNewInt64<LantavoJobObject>();
        }

        /// <summary> Gets or sets a comparer for <see cref="Id" />. </summary>
        public static readonly IEqualityComparer<LantavoJobObject> IdComparer = new LantavoTransformationComparer<LantavoJobObject, long>(x => x.Id);

        /// <summary>
        /// A <see cref="string"/> that contains the name of the
        /// navigation property representing the parent.
        /// </summary>
        public static string ParentNavigationPropertyNameStatic { get; } = "JobPanel";

        private long _id;

        [DataMember]
        public long Id
        {
            get
            {
                return this._id;
            }
            set
            {
                // As in all setters here, the event is raised only when the value actually
                // changes.
                if (this._id != value)
                {
                    this._id = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// the following three numbers allow unambiguous distinction inside a job; they are reset to 1 for each new displayed sheet, so that different patches (either job parts or auto distributed) can access their type by using the numbers
        /// </summary>
        private int _displayNumber;

        /// <summary>
        /// integer % _numberOfSlices = index
        /// </summary>
        [DataMember]
        public int DisplayNumber
        {
            get
            {
                return this._displayNumber;
            }
            set
            {
                if (this._displayNumber != value)
                {
                    this._displayNumber = value;
                    this.RaisePropertyChanged("DisplayNumber");
                }
            }
        }

        private int _setNumber;

        /// <summary>
        /// with each new set the number is increased by 1; (every set includes all _numberOfCombinedSets similar slices; this allow side identification)
        /// </summary>
        [DataMember]
        public int SetNumber
        {
            get
            {
                return this._setNumber;
            }
            set
            {
                if (this._setNumber != value)
                {
                    this._setNumber = value;
                    this.RaisePropertyChanged("SetNumber");
                }
            }
        }

        private int _copyNumber;

        /// <summary>
        /// if more than 1 copy is produced; each full set is distinguished by its own copy number
        /// </summary>
        [DataMember]
        public int CopyNumber
        {
            get
            {
                return this._copyNumber;
            }
            set
            {
                if (this._copyNumber != value)
                {
                    this._copyNumber = value;
                    this.RaisePropertyChanged("CopyNumber");
                }
            }
        }

        private Nullable<System.DateTime> _finishedAt;

        [DataMember]
        public Nullable<System.DateTime> FinishedAt
        {
            get
            {
                return this._finishedAt;
            }
            set
            {
                // Nullable comparison: two nulls are equal, and null differs from any value.
                if (this._finishedAt != value)
                {
                    this._finishedAt = value;
                    this.RaisePropertyChanged("FinishedAt");
                }
            }
        }

        /// <summary>Name of <see cref="Status" /> property.</summary>
        public const string StatusPropertyName = "Status";

        private LantavoProcessingStatuses _status;

        [DataMember]
        public LantavoProcessingStatuses Status
        {
            get
            {
                return this._status;
            }
            set
            {
                if (this._status != value)
                {
                    this._status = value;
                    this.RaisePropertyChanged(StatusPropertyName);
                }
            }
        }
        
        private long _attachedTargetId;

        [DataMember]
        public long AttachedTargetId
        {
            get
            {
                return this._attachedTargetId;
            }
            set
            {
                if (this._attachedTargetId != value)
                {
                    this._attachedTargetId = value;
                    this.RaisePropertyChanged("AttachedTargetId");
                }
            }
        }

        private long _printTaskId;

        [DataMember]
        public long PrintTaskId
        {
            get
            {
                return this._printTaskId;
            }
            set
            {
                if (this._printTaskId != value)
                {
                    this._printTaskId = value;
                    this.RaisePropertyChanged("PrintTaskId");
                }
            }
        }

        private LantavoRotation _effectiveRotation;

        [DataMember]
        public LantavoRotation EffectiveRotation
        {
            get
            {
                return this._effectiveRotation;
            }
            set
            {
                if (this._effectiveRotation != value)
                {
                    this._effectiveRotation = value;
                    this.RaisePropertyChanged("EffectiveRotation");
                }
            }
        }
        
        private int _usedFeederMediaSizeId;

        [DataMember]
        public int UsedFeederMediaSizeId
        {
            get
            {
                return this._usedFeederMediaSizeId;
            }
            set
            {
                if (this._usedFeederMediaSizeId != value)
                {
                    this._usedFeederMediaSizeId = value;
                    this.RaisePropertyChanged("UsedFeederMediaSizeId");
                }
            }
        }

        private LantavoColorantColor _usedMonochromeColorant;

        [DataMember]
        public LantavoColorantColor UsedMonochromeColorant
        {
            get
            {
                return this._usedMonochromeColorant;
            }
            set
            {
                if (this._usedMonochromeColorant != value)
                {
                    this._usedMonochromeColorant = value;
                    this.RaisePropertyChanged("UsedMonochromeColorant");
                }
            }
        }

        /// <summary>Name of <see cref="JobPanel" /> property.</summary>
        public const string JobPanelPropertyName = "JobPanel";

        private LantavoJobPanel _jobPanel;

        /// <summary>
        /// Gets or sets the JobPanel for this association.
        /// </summary>
        [DataMember]
        public LantavoJobPanel JobPanel
        {
            get
            {
                return this._jobPanel;
            }
            set
            {
                // Compares by reference. Assigning a different instance with the same content
                // still runs the fixup and raises the event.
                if (!object.ReferenceEquals(this._jobPanel, value))
                {
                    var previousValue = this._jobPanel;
                    this._jobPanel = value;
                    // The fixup runs before the event, so listeners see the panels' JobObjects
                    // already updated.
                    this.FixupJobPanel(previousValue);
                    this.RaisePropertyChanged(JobPanelPropertyName);
                }
            }
        }

        private LantavoCostTrackingData _costTrackingData;

        /// <summary>
        /// Gets or sets the CostTrackingData for this association.
        /// </summary>
        [DataMember]
        public LantavoCostTrackingData CostTrackingData
        {
            get
            {
                return this._costTrackingData;
            }
            set
            {
                if (!object.ReferenceEquals(this._costTrackingData, value))
                {
                    var previousValue = this._costTrackingData;
                    this._costTrackingData = value;
                    this.FixupCostTrackingData(previousValue);
                    this.RaisePropertyChanged("CostTrackingData");
                }
            }
        }

        private void FixupJobPanel(LantavoJobPanel previousValue)
        {
            // While deserializing, the panel's JobObjects is restored from the stream, so no
            // syncing is done here.
            if (this.IsDeserializing)
            {
                return;
            }

            // The Contains checks keep this step idempotent. Repeated or mutual fixups never
            // remove twice or add a duplicate.
            if ((previousValue != null) && previousValue.JobObjects.Contains(this))
            {
                previousValue.JobObjects.Remove(this);
            }

            if ((this.JobPanel != null) && (this.JobPanel.JobObjects.Contains(this) == false))
            {
                this.JobPanel.JobObjects.Add(this);
            }
        }

        /// <summary>
        /// Intentionally empty. Cost tracking keeps no back-reference that would need syncing.
        /// </summary>
        private void FixupCostTrackingData(LantavoCostTrackingData previousValue)
        {
        }

        /// <summary> Replaces all temporary ids by negative sequence numbers. </summary>
        /// <remarks> For example repeated calls set -10, -9, -8,... </remarks>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            // Zero counts as temporary as well. A positive id is always kept.
            if (this.Id <= 0)
            {
                this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobObject>();
            }
            // Recurses into owned data only. The parent panel is not visited.
            this.CostTrackingData?.FixTemporaryIdsOnObjectGraph();
        }

        /// <summary>
        /// A <see cref="string" /> that contains the non-parent navigation property
        /// paths for querying child data (for example by LINQ).
        /// Paths are separated with '.'s.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string> { "CostTrackingData" };

        /// <summary>
        /// A <see cref="string" /> that contains the non-parent navigation property
        /// paths for querying child data (for example by LINQ).
        /// Paths are separated with '.'s.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string> { "CostTrackingData", "CostTrackingData.PlaneCoverages" };
        
        /// <summary>
        /// similar to 
        /// <see cref="NonParentNavigationPropertyPathsStatic"/>
        /// but with proper "reduced style" vertical chain paths;
        /// for example 
        /// "CostTrackingData.PlaneCoverages" is in
        /// "CostTrackingData"
        /// and hence omitted
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string> { "CostTrackingData.PlaneCoverages" };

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

        /// <summary> Performs a value-based equality test (deep equality) on all persisted properties between this and another object. All navigation properties are recursively compared. Ignores properties not loaded from the database. </summary>
        /// <param name="other">Other object to compare to.</param>
        /// <param name="ignoreId">TRUE to ignore identity properties, e.g. primary keys; FALSE otherwise.</param>
        /// <returns>TRUE if all persisted properties are equal; otherwise false.</returns>
        public virtual bool ValueEquals(LantavoJobObject other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(other, this))
            {
                return true;
            }

            // Exact type match, so a derived instance never equals a base instance.
            if (other.GetType() != this.GetType())
            {
                return false;
            }

            // ignoreId skips only identity values. It is also passed on to the cost tracking
            // comparison.
            if ((this.Id != other.Id) && !ignoreId)
            {
                return false;
            }

            // DisplayName, WaitingReason, IsPlaceholderItem and JobPanel are not part of the
            // comparison.
            if (this._displayNumber != other.DisplayNumber)
            {
                return false;
            }

            if (this._setNumber != other.SetNumber)
            {
                return false;
            }

            if (this._copyNumber != other.CopyNumber)
            {
                return false;
            }

            if (this._finishedAt != other.FinishedAt)
            {
                return false;
            }

            if (this._status != other.Status)
            {
                return false;
            }

            if (this._attachedTargetId != other.AttachedTargetId)
            {
                return false;
            }

            if (this._printTaskId != other.PrintTaskId)
            {
                return false;
            }

            if (this._effectiveRotation != other.EffectiveRotation)
            {
                return false;
            }

            if (this._usedFeederMediaSizeId != other.UsedFeederMediaSizeId)
            {
                return false;
            }

            if (this._usedMonochromeColorant != other.UsedMonochromeColorant)
            {
                return false;
            }

            // Two null cost tracking objects are equal. A null on this side with a value on the
            // other is not.
            if (this.CostTrackingData == null) { if (other.CostTrackingData != null) return false; }
            else if (!this.CostTrackingData.ValueEquals(other.CostTrackingData, ignoreId)) return false;

            return true;
        }

        /// <summary> Sets all persisted properties to match the other object. The original object's 'IdentityProperties' are ignored (e.g. primary keys). All navigation properties are recursively assigned. </summary>
        /// <param name="other">The original object.</param>
        /// <param name="actionWhenRemoved">Required action for entities that are removed while 'value equalizing'.</param>
        public void ValueEqualizeTo(LantavoJobObject other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Id, DisplayName, WaitingReason and JobPanel are left untouched. Each setter raises
            // its event only on change.
            this.DisplayNumber = other.DisplayNumber;
            this.SetNumber = other.SetNumber;
            this.CopyNumber = other.CopyNumber;
            this.FinishedAt = other.FinishedAt;
            this.Status = other.Status;
            this.AttachedTargetId = other.AttachedTargetId;
            this.PrintTaskId = other.PrintTaskId;
            this.EffectiveRotation = other.EffectiveRotation;
            this.UsedFeederMediaSizeId = other.UsedFeederMediaSizeId;
            this.UsedMonochromeColorant = other.UsedMonochromeColorant;

            // The id-based comparer is passed along with actionWhenRemoved, which receives any
            // cost tracking object dropped from this graph.
            this.CostTrackingData = LantavoEqualityTools.GetValueEqualized(this.CostTrackingData, other.CostTrackingData, LantavoCostTrackingData.IdComparer, actionWhenRemoved);
        }

        ///<inheritdoc/>
        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // An excluded node runs none of the actions, and its cost tracking is not visited
            // either.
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
                // The panel passed here may be null for a detached object.
                parentAction(this, this.JobPanel);
            }

            // Order per node: initial action, parent action, owned children, then final action.
            this.CostTrackingData?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

            if (finalAction != null)
            {
                finalAction(this);
            }
        }
    }
}
