/*
 * Holds a flattened, observable snapshot of one job for monitoring: scalar job data plus a tree of
 * file subsets and a flat list of page subsets, with change notification on every property.
 * Instances are filled either from a LantavoJobItem, which builds new file subsets and then reuses
 * their page instances for JobPageSubsets, or from another LantavoJobItemSubset through a shared
 * copy routine that can update children fully or only when needed. Two collection-changed handlers
 * keep each child's JobItemSubset back-reference pointing at this object. The handlers stay idle
 * while IsDeserializing is set, because the serializer restores references itself. ValueEquals,
 * ValueEqualizeTo and CallOnObjectGraph walk the file-subset tree recursively.
 */
using De.Lantavo.Common;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model {
	/// <summary>
	/// IsReference makes the data contract serializer keep object identity, so page subsets
	/// reachable both through JobFileSubsets and JobPageSubsets stay shared instances after a round
	/// trip.
	/// </summary>
	[DataContract(IsReference = true)]
	[KnownType(typeof(LantavoJobFileSubset))]
	[KnownType(typeof(LantavoJobPageSubset))]
	public class LantavoJobItemSubset:LantavoUnitaryJobSubsetPropertiesBase, INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoJobItemSubset>, ILantavoValueEquatable<LantavoJobItemSubset>, ILantavoValueEqualizable<LantavoJobItemSubset>, ILantavoEntityId<long>, ILantavoJobMonitorListItem, ILantavoUnitaryJobSubsetProperties, ILantavoUnitaryJobCommonProperties, ILantavoParentChildren<ILantavoJobMonitorListItem, ILantavoJobMonitorListItem>, ILantavoUpdateFrom<LantavoJobItemSubset>, ILantavoUpdateFrom<LantavoJobItem> {
		private long _id;

		[DataMember]
		public long Id {
			get { return _id; }
			set {
				// Every setter in this class follows the same pattern: PropertyChanged is raised
				// only when the value actually differs, so assigning the same value during
				// repeated syncs produces no notifications.
				if (_id != value) {
					_id = value;
					RaisePropertyChanged("Id");
				}
			}
		}

		private int _displayNumber;

		[DataMember]
		public int DisplayNumber {
			get { return _displayNumber; }
			set {
				if (_displayNumber != value) {
					_displayNumber = value;
					RaisePropertyChanged("DisplayNumber");
				}
			}
		}

		private string _jobTitle;

		[DataMember]
		public string JobTitle {
			get { return _jobTitle; }
			set {
				if (_jobTitle != value) {
					_jobTitle = value;
					RaisePropertyChanged("JobTitle");
				}
			}
		}

		private string _displayName;

		[DataMember]
		public string DisplayName {
			get => _displayName;
			set {
				if (_displayName != value) {
					_displayName = value;
					RaisePropertyChanged("DisplayName");
				}
			}
		}

		private DateTime _lastSubmittedAt;

		[DataMember]
		public DateTime LastSubmittedAt {
			get => _lastSubmittedAt;
			// The setter is private, so outside code can change LastSubmittedAt only through the
			// UpdateFrom and ValueEqualizeTo paths of this class.
			private set {
				if (_lastSubmittedAt != value) {
					_lastSubmittedAt = value;
					RaisePropertyChanged("LastSubmittedAt");
				}
			}
		}

		private LantavoPendingJobPriority _jobPriority;

		[DataMember]
		public LantavoPendingJobPriority JobPriority {
			get => _jobPriority;
			set {
				if (_jobPriority != value) {
					_jobPriority = value;
					RaisePropertyChanged("JobPriority");
				}
			}
		}

		private string _jobOwner;

		[DataMember]
		public string JobOwner {
			get => _jobOwner;
			set {
				if (_jobOwner != value) {
					_jobOwner = value;
					RaisePropertyChanged("JobOwner");
				}
			}
		}

		private LantavoJobTypes _jobType;

		[DataMember]
		public LantavoJobTypes JobType {
			get => _jobType;
			set {
				if (_jobType != value) {
					_jobType = value;
					RaisePropertyChanged("JobType");
				}
			}
		}

		private string _userSid;

		[DataMember]
		public string UserSid {
			get => _userSid;
			set {
				if (_userSid != value) {
					_userSid = value;
					RaisePropertyChanged("UserSid");
				}
			}
		}

		private string _securePrintingToken;

		[DataMember]
		public string SecurePrintingToken {
			get => _securePrintingToken;
			set {
				if (_securePrintingToken != value) {
					_securePrintingToken = value;
					RaisePropertyChanged("SecurePrintingToken");
				}
			}
		}

		private LantavoSecurePrintingMode _securePrintingMode;

		[DataMember]
		public LantavoSecurePrintingMode SecurePrintingMode {
			get => _securePrintingMode;
			set {
				if (_securePrintingMode != value) {
					_securePrintingMode = value;
					RaisePropertyChanged("SecurePrintingMode");
				}
			}
		}

		private LantavoClientTypes _jobCreatorType;

		[DataMember]
		public LantavoClientTypes JobCreatorType {
			get => _jobCreatorType;
			set {
				if (_jobCreatorType != value) {
					_jobCreatorType = value;
					RaisePropertyChanged("JobCreatorType");
				}
			}
		}

		private int _setCount;

		[DataMember]
		public int SetCount {
			get => _setCount;
			set {
				if (_setCount != value) {
					_setCount = value;
					RaisePropertyChanged("SetCount");
				}
			}
		}

		private string _accountingProject;

		[DataMember]
		public string AccountingProject {
			get => _accountingProject;
			set {
				if (_accountingProject != value) {
					_accountingProject = value;
					RaisePropertyChanged("AccountingProject");
				}
			}
		}

		private string _accountingDepartment;

		[DataMember]
		public string AccountingDepartment {
			get => _accountingDepartment;
			set {
				if (_accountingDepartment != value) {
					_accountingDepartment = value;
					RaisePropertyChanged("AccountingDepartment");
				}
			}
		}

		private TimeSpan _printingTime;

		[DataMember]
		public TimeSpan PrintingTime {
			get => _printingTime;
			set {
				if (_printingTime != value) {
					_printingTime = value;
					RaisePropertyChanged("PrintingTime");
				}
			}
		}

		#region Navigation Properties

		private LantavoTrackableCollection<LantavoJobFileSubset> _jobFileSubsets;

		/// <summary>
		/// Subscribing here means any item added through the collection later gets its
		/// back-reference set by the fixup handler.
		/// </summary>
		public LantavoJobItemSubset() {
			_jobFileSubsets = new LantavoTrackableCollection<LantavoJobFileSubset>();
			_jobFileSubsets.CollectionChanged += FixupOnJobFileSubsetsCollectionChanged;
		}

		[DataMember]
		public LantavoTrackableCollection<LantavoJobFileSubset> JobFileSubsets {
			get {
				// Lazily recreates and subscribes the collection for instances built without
				// running the constructor, as the data contract serializer does.
				if (_jobFileSubsets == null) {
					_jobFileSubsets = new LantavoTrackableCollection<LantavoJobFileSubset>();
					_jobFileSubsets.CollectionChanged += FixupOnJobFileSubsetsCollectionChanged;
				}
				return _jobFileSubsets;
			}
			set {
				// Unlike JobPageSubsets, this collection can never be set to null.
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				// The fixup handler is moved from the old collection to the new one, so only the
				// current collection rewires parents. Items already inside an assigned collection
				// are not reparented by the assignment itself, only by later changes.
				if (!ReferenceEquals(_jobFileSubsets, value)) {
					var previousValue = _jobFileSubsets;
					_jobFileSubsets = value;
					if (previousValue != null) {
						previousValue.CollectionChanged -= FixupOnJobFileSubsetsCollectionChanged;
					}
					if (_jobFileSubsets != null) {
						_jobFileSubsets.CollectionChanged += FixupOnJobFileSubsetsCollectionChanged;
					}
					RaisePropertyChanged(JobFileSubsetsPropertyName);
				}
			}
		}

		public const string JobFileSubsetsPropertyName = "JobFileSubsets";

		private void FixupOnJobFileSubsetsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// While deserializing, back-references arrive from the serialized graph, so touching
			// them here would be redundant.
			if (IsDeserializing) {
				return;
			}
			// A Move only reorders items, and their parent stays the same.
			if (e == null
			    || e.Action == NotifyCollectionChangedAction.Move) {
				return;
			}
			if (e.NewItems != null) {
				foreach (LantavoJobFileSubset item in e.NewItems) {
					item.JobItemSubset = this;
				}
			}
			if (e.OldItems != null) {
				foreach (LantavoJobFileSubset item in e.OldItems) {
					// An old item is detached only if it still points here and is not also among
					// the new items. For example, a Replace of item A by the same A lists A in
					// both, so its parent is kept.
					if (ReferenceEquals(item.JobItemSubset, this) && (e.NewItems == null || !e.NewItems.Contains(item))) {
						item.JobItemSubset = null;
					}
				}
			}
		}

		#endregion Navigation Properties

		#region Generic interfaces support

		public virtual void FixTemporaryIdsOnObjectGraph() {
			// An Id of zero or below counts as temporary and gets a generated one. The recursion
			// reaches the file tree only, not the separate JobPageSubsets list.
			if (Id <= 0) {
				Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobItemSubset>();
			}
			JobFileSubsets.CallOnItems(n=> n.FixTemporaryIdsOnObjectGraph());
		}

		public virtual bool ValueEquals(LantavoJobItemSubset other, bool ignoreId) {
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			// The exact runtime type must match, so a derived instance never equals a base one
			// even with identical values.
			if (other.GetType() != this.GetType()) {
				return false;
			}
			// With ignoreId set, two copies that differ only in their Id compare equal. The flag
			// is passed on to the item-wise comparison of children too.
			if (Id != other.Id && !ignoreId) {
				return false;
			}
			if (DisplayNumber != other.DisplayNumber) {
				return false;
			}
			if (JobTitle != other.JobTitle) {
				return false;
			}
			if (DisplayName != other.DisplayName) {
				return false;
			}
			if (LastSubmittedAt != other.LastSubmittedAt) {
				return false;
			}
			if (JobPriority != other.JobPriority) {
				return false;
			}
			if (JobOwner != other.JobOwner) {
				return false;
			}
			if (JobType != other.JobType) {
				return false;
			}
			if (UserSid != other.UserSid) {
				return false;
			}
			if (SecurePrintingToken != other.SecurePrintingToken) {
				return false;
			}
			if (SecurePrintingMode != other.SecurePrintingMode) {
				return false;
			}
			if (JobCreatorType != other.JobCreatorType) {
				return false;
			}
			if (SetCount != other.SetCount) {
				return false;
			}
			if (AccountingProject != other.AccountingProject) {
				return false;
			}
			if (AccountingDepartment != other.AccountingDepartment) {
				return false;
			}
			if (PrintingTime != other.PrintingTime) {
				return false;
			}
			// Only the file-subset tree is compared; JobPageSubsets does not take part in value
			// equality.
			if (JobFileSubsets == null ? other.JobFileSubsets != null : !LantavoEqualityTools.ValueEqualsItemWise(JobFileSubsets, other.JobFileSubsets, ignoreId)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copies every scalar except Id, so the target keeps its identity. JobPageSubsets is left
		/// untouched.
		/// </summary>
		public void ValueEqualizeTo(LantavoJobItemSubset other, Action<object> actionWhenRemoved) {
			if (other == null) {
				throw new ArgumentNullException(nameof(other));
			}
			DisplayNumber = other.DisplayNumber;
			JobTitle = other.JobTitle;
			DisplayName = other.DisplayName;
			LastSubmittedAt = other.LastSubmittedAt;
			JobPriority = other.JobPriority;
			JobOwner = other.JobOwner;
			JobType = other.JobType;
			UserSid = other.UserSid;
			SecurePrintingToken = other.SecurePrintingToken;
			SecurePrintingMode = other.SecurePrintingMode;
			JobCreatorType = other.JobCreatorType;
			SetCount = other.SetCount;
			AccountingProject = other.AccountingProject;
			AccountingDepartment = other.AccountingDepartment;
			PrintingTime = other.PrintingTime;
			// File subsets are matched by Id. Matched pairs are equalized recursively, and
			// actionWhenRemoved is passed both to those nested calls and to the collection update.
			LantavoNewToolsPortable.UpdateFrom(JobFileSubsets, other.JobFileSubsets, LantavoJobFileSubset.IdComparer, (x, y)=> x.ValueEqualizeTo(y, actionWhenRemoved), null, actionWhenRemoved, null);
		}

		public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion) {
			// An excluded node is skipped together with its whole subtree.
			if (exclusion?.Invoke(this) ?? false) {
				return;
			}
			// initialAction runs before the children and finalAction after them, so callers get
			// pre-order and post-order visits. parentAction is never invoked at this level, only
			// forwarded.
			initialAction?.Invoke(this);
			JobFileSubsets.CallOnItems(item => {
				item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			});
			finalAction?.Invoke(this);
		}

		/// <summary>
		/// Null marks this type as the root of its graph, with no parent navigation property.
		/// </summary>
		public static string ParentNavigationPropertyNameStatic { get; } = null;

		public virtual string ParentNavigationPropertyName {
			get { return ParentNavigationPropertyNameStatic; }
		}

		/// <summary>
		/// Only JobFileSubsets is listed. The flat JobPageSubsets collection is not treated as a
		/// navigation property here.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string> { "JobFileSubsets" };

		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail {
			get { return NonParentNavigationPropertyNamesStatic; }
		}

		public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail {
			get { return NonParentNavigationPropertyNamesStatic; }
		}

		/// <summary>
		/// Lists every level of the subset tree from files down to objects. Each entry extends the
		/// previous one by one segment.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string> { "JobFileSubsets",
			"JobFileSubsets.JobPageSubsets", "JobFileSubsets.JobPageSubsets.JobAreaSubsets", "JobFileSubsets.JobPageSubsets.JobAreaSubsets.JobPanelSubsets",
			"JobFileSubsets.JobPageSubsets.JobAreaSubsets.JobPanelSubsets.JobObjectSubsets" };

		public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths {
			get { return NonParentNavigationPropertyPathsStatic; }
		}

		/// <summary>
		/// Holds only the deepest path of the full list. Every other entry of the full list is a
		/// prefix of it.
		/// </summary>
		public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string> {
			"JobFileSubsets.JobPageSubsets.JobAreaSubsets.JobPanelSubsets.JobObjectSubsets" };

		public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced {
			get { return NonParentNavigationPropertyPathsReducedStatic; }
		}

		/// <summary>
		/// Equality and hash are based on Id alone, so two distinct instances with the same Id
		/// count as the same element when collections are merged.
		/// </summary>
		public static readonly IEqualityComparer<LantavoJobItemSubset> IdComparer = new LantavoTransformationComparer<LantavoJobItemSubset, long>(x => x.Id);

		#endregion Generic interfaces support

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Also serves as the target of the base class's OnPropertyChanged override below.
		/// </summary>
		protected void RaisePropertyChanged(string propertyName) => PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));

		#endregion INotifyPropertyChanged

		#region Custom Implementation

		/// <summary>
		/// Set for the span between OnDeserializing and OnDeserialized. Both fixup handlers check
		/// it first.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		[System.Runtime.Serialization.OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context) {
			IsDeserializing = true;
		}

		[System.Runtime.Serialization.OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context) {
			IsDeserializing = false;
		}

		/// <summary>
		/// This method carries no serialization attribute, so it runs only when called through
		/// InitializeManually.
		/// </summary>
		private void AdditionalDeserializedMethod(StreamingContext context) {
			InitializePropertiesAndFields(true);
		}

		#endregion Custom Implementation
		#region Navigation Properties

		/// <summary>
		/// Flat list of page subsets for the whole job. UpdateFrom(LantavoJobItem) fills it with
		/// the same instances that sit inside the file subsets, so a page appears in both places.
		/// </summary>
		private LantavoTrackableCollection<LantavoJobPageSubset> _jobPageSubsets;

		[DataMember]
		public LantavoTrackableCollection<LantavoJobPageSubset> JobPageSubsets {
			get {
				if (_jobPageSubsets == null) {
					_jobPageSubsets = new LantavoTrackableCollection<LantavoJobPageSubset>();
					_jobPageSubsets.CollectionChanged += FixupJobPageSubsets;
				}
				return _jobPageSubsets;
			}
			set {
				// Unlike JobFileSubsets, null is accepted here, and the getter then recreates an
				// empty collection on next access.
				if (!ReferenceEquals(_jobPageSubsets, value)) {
					var previousValue = _jobPageSubsets;
					_jobPageSubsets = value;
					if (previousValue != null) {
						previousValue.CollectionChanged -= FixupJobPageSubsets;
					}
					if (_jobPageSubsets != null) {
						_jobPageSubsets.CollectionChanged += FixupJobPageSubsets;
					}
					RaisePropertyChanged("JobPageSubsets");
				}
			}
		}

		/// <summary>
		/// Mirrors the file-subset fixup, so pages in this list get this object as their direct
		/// JobItemSubset. Unlike that handler, it does not check e for null.
		/// </summary>
		private void FixupJobPageSubsets(object sender, NotifyCollectionChangedEventArgs e) {
			if (IsDeserializing) {
				return;
			}
			if (e.Action == NotifyCollectionChangedAction.Move) {
				return;
			}

			if (e.NewItems != null) {
				foreach (LantavoJobPageSubset item in e.NewItems) {
					item.JobItemSubset = this;
				}
			}
			if (e.OldItems != null) {
				foreach (LantavoJobPageSubset item in e.OldItems) {
					if (ReferenceEquals(item.JobItemSubset, this) && (e.NewItems == null || !e.NewItems.Contains(item))) {
						item.JobItemSubset = null;
					}
				}
			}
		}

		#endregion Navigation Properties

		#region LantavoUnitaryJobSubsetProperties

		public override ILantavoJobMonitorListItem Parent => null;

		protected override string ActualParentPropertyName => null;

		/// <summary>
		/// Exposes the file subsets as the children for the base class. Pages and deeper levels are
		/// reached only through them.
		/// </summary>
		public override IEnumerable<ILantavoJobMonitorListItem> Children {
			get {
				return JobFileSubsets;
			}
		}

		protected override string ActualChildrenPropertyName => JobFileSubsetsPropertyName;

		/// <summary>
		/// Routes notifications raised by the base class through this class's own PropertyChanged
		/// event.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName) {
			RaisePropertyChanged(propertyName);
		}

		#endregion LantavoUnitaryJobSubsetProperties

		/// <summary>
		/// Chaining to this() ensures the file collection exists and is subscribed before
		/// UpdateFrom fills it.
		/// </summary>
		public LantavoJobItemSubset([NotNull] LantavoJobItem jobItem) : this() {
			if (jobItem == null) {
				throw new ArgumentNullException(nameof(jobItem));
			}
			UpdateFrom(jobItem);
			InitializeUnitaryProperties();
			// For print job types, every area subset gets its target and media identifiers set to
			// zero and its colorant type set to PrintingSide1, discarding what was copied from the
			// job item.
			if (JobType.HasAny(LantavoJobTypes.AsynchronousPrint | LantavoJobTypes.SynchronousPrint)) {
				foreach (var jobAreaSubset in AllJobAreaSubsets()) {
					jobAreaSubset.TargetId = 0;
					jobAreaSubset.MediaIdentifier.MediaId = 0;
					jobAreaSubset.MediaIdentifier.MediaGroupId = 0;
					jobAreaSubset.MediaIdentifier.ColorantType = LantavoColorantTypes.PrintingSide1;
				}
			}
		}

		#region Updater and UpdateFromFinished

		public event EventHandler<EventArgs> UpdateFromFinished;

		protected void OnUpdateFromFinished() => UpdateFromFinished.Raise(this, EventArgs.Empty);

		/// <summary>
		/// Updater always copies, while UpdaterIfNecessary goes through the conditional path. Both
		/// fit APIs that take an update delegate per matched element.
		/// </summary>
		public static readonly Action<LantavoJobItemSubset, LantavoJobItemSubset> Updater = (current, other)=> current.UpdateFrom(other);

		public static readonly Action<LantavoJobItemSubset, LantavoJobItemSubset> UpdaterIfNecessary = UpdateIfNecessaryFrom;

		public virtual void UpdateFrom(LantavoJobItemSubset other) {
			if (other == null) {
				throw new ArgumentNullException(nameof(other));
			}
			// The child updater calls UpdateFrom, so the whole file tree is copied
			// unconditionally, each level raising its own UpdateFromFinished.
			UpdateInstanceAndChildren(other, (child, otherChild)=> child.UpdateFrom(otherChild));
			OnUpdateFromFinished();
		}

		public void UpdateFrom(LantavoJobItem other) {
			if (other == null) {
				throw new ArgumentNullException(nameof(other));
			}
			// Id is taken from the job item, so the subset shares its identity with the item it
			// mirrors.
			Id = other.Id;
			DisplayName = other.DisplayName;
			DisplayNumber = other.DisplayNumber;
			JobOwner = other.JobOwner;
			SecurePrintingToken = other.SecurePrintingToken;
			SecurePrintingMode = other.SecurePrintingMode;
			JobTitle = other.JobTitle;
			JobPriority = other.JobPriority;
			LastSubmittedAt = other.LastSubmittedAt;
			// PrintingTime is not taken from the job item; every sync from a LantavoJobItem
			// resets it to zero.
			PrintingTime = default(TimeSpan);
			JobType = other.JobType;
			JobCreatorType = other.JobCreatorType;
			SetCount = other.SetCount;
			// UserSid and the accounting fields come only from the accounting setting. That
			// setting is dereferenced directly, so it must not be null.
			SetAccountingData(other.AccountingSetting);
			// A new file subset is built for every job file, and the merge matches them to
			// existing ones by Id.
			IEnumerable<LantavoJobFileSubset> otherJobFileSubsets = from child in other.JobFiles
				select new LantavoJobFileSubset(child);
			LantavoNewToolsPortable.UpdateFrom(JobFileSubsets, otherJobFileSubsets, LantavoJobFileSubset.IdComparer);
			// ToArray takes the page instances once, so each lookup below searches a fixed array
			// instead of re-running the nested query.
			var allJobPageSubsets = JobFileSubsets.SelectMany(jobFileSubset => jobFileSubset.JobPageSubsets).ToArray();
			// Each job page is mapped to the page instance already inside the file subsets with
			// the same Id, keeping the order of other.JobPages. First throws
			// InvalidOperationException if a job page has no counterpart there.
			IEnumerable<LantavoJobPageSubset> otherJobPageSubsets = from child in other.JobPages
				select allJobPageSubsets.First(jobPageSubset => jobPageSubset.Id == child.Id);
			LantavoNewToolsPortable.UpdateCollectionFrom(JobPageSubsets, otherJobPageSubsets, LantavoJobPageSubset.IdComparer);
			InitializePropertiesAndFields(true);
			OnUpdateFromFinished();
		}

		public static void UpdateIfNecessaryFrom([NotNull] LantavoJobItemSubset current, LantavoJobItemSubset other) {
			// The instance overload decides whether anything changed. UpdateFromFinished fires
			// only when it reports a change, so unchanged syncs stay silent.
			var changed = current.UpdateIfNecessaryFrom(other, UpdateInstanceAndChildrenIfNecessary);
			if (changed) {
				current.OnUpdateFromFinished();
			}
		}

		private static void UpdateInstanceAndChildrenIfNecessary(LantavoJobItemSubset current, LantavoJobItemSubset other) {
			// Same copy as UpdateFrom, but children go through
			// LantavoJobFileSubset.UpdateIfNecessaryFrom.
			current.UpdateInstanceAndChildren(other, LantavoJobFileSubset.UpdateIfNecessaryFrom);
		}

		#endregion Updater and UpdateFromFinished

		/// <summary>
		/// Copies all scalars, including Id and PrintingTime, and UserSid directly rather than
		/// through accounting data. Pages are merged by Id without a per-item updater.
		/// </summary>
		private void UpdateInstanceAndChildren(LantavoJobItemSubset other, Action<LantavoJobFileSubset, LantavoJobFileSubset> childUpdater) {
			AccountingDepartment = other.AccountingDepartment;
			AccountingProject = other.AccountingProject;
			DisplayName = other.DisplayName;
			DisplayNumber = other.DisplayNumber;
			Id = other.Id;
			JobCreatorType = other.JobCreatorType;
			JobOwner = other.JobOwner;
			JobPriority = other.JobPriority;
			JobTitle = other.JobTitle;
			JobType = other.JobType;
			LastSubmittedAt = other.LastSubmittedAt;
			PrintingTime = other.PrintingTime;
			SecurePrintingToken = other.SecurePrintingToken;
			SecurePrintingMode = other.SecurePrintingMode;
			SetCount = other.SetCount;
			UserSid = other.UserSid;
			LantavoNewToolsPortable.UpdateFrom(JobFileSubsets, other.JobFileSubsets, LantavoJobFileSubset.IdComparer, childUpdater);
			LantavoNewToolsPortable.UpdateCollectionFrom(JobPageSubsets, other.JobPageSubsets, LantavoJobPageSubset.IdComparer);
			// Runs last, after both collections are merged.
			InitializePropertiesAndFields(true);
		}

		private void SetAccountingData(LantavoAccountingSetting accountingSetting) {
			UserSid = accountingSetting.UserSid;
			// Both fields are cleared first, so a value from an earlier sync does not survive when
			// its tag is missing now.
			AccountingProject = string.Empty;
			AccountingDepartment = string.Empty;
			foreach (LantavoAccountingValue accountingValue in accountingSetting.AccountingValues) {
				// Other tag ids are ignored. If a tag repeats, the last one wins: Project "A" then
				// Project "B" leaves "B".
				switch (accountingValue.TagId) {
					case (int)LantavoAccountingTagIds.Project:
						AccountingProject = accountingValue.Value;
						break;
					case (int)LantavoAccountingTagIds.Department:
						AccountingDepartment = accountingValue.Value;
						break;
				}
			}
		}

		public override string ToString() {
			// May return null when DisplayName has not been set.
			return DisplayName;
		}

		#region Manual Methods

		/// <summary>
		/// These helpers walk the file tree, not the JobPageSubsets list, with deferred execution,
		/// so each enumeration reflects the current collections.
		/// </summary>
		public IEnumerable<LantavoJobPageSubset> AllJobPageSubsets()
			=> JobFileSubsets.SelectMany(x => x.JobPageSubsets);

		public IEnumerable<LantavoJobAreaSubset> AllJobAreaSubsets()
			=> JobFileSubsets.SelectMany(x => x.JobPageSubsets).SelectMany(x => x.JobAreaSubsets);

		public IEnumerable<LantavoJobPanelSubset> AllJobPanelSubsets()
			=> JobFileSubsets.SelectMany(x => x.JobPageSubsets).SelectMany(x => x.JobAreaSubsets).SelectMany(x => x.JobPanelSubsets);

		public IEnumerable<LantavoJobObjectSubset> AllJobObjectSubsets()
			=> JobFileSubsets.SelectMany(x => x.JobPageSubsets).SelectMany(x => x.JobAreaSubsets).SelectMany(x => x.JobPanelSubsets).SelectMany(x => x.JobObjectSubsets);

		/// <summary>
		/// Uses a default StreamingContext, for callers outside deserialization.
		/// </summary>
		public void InitializeManuallyRecursively() {
			InitializeManuallyRecursively(default(StreamingContext));
		}

		public void InitializeManuallyRecursively(StreamingContext context) {
			// Children are initialized before the parent, so this object's initialization sees
			// already initialized file subsets.
			foreach (LantavoJobFileSubset jobFileSubset in JobFileSubsets) {
				jobFileSubset.InitializeManuallyRecursively(context);
			}
			InitializeManually(context);
		}

		/// <summary>
		/// Performs the extra initialization that deserialization alone does not run, through
		/// AdditionalDeserializedMethod.
		/// </summary>
		public virtual void InitializeManually(System.Runtime.Serialization.StreamingContext context) {
			AdditionalDeserializedMethod(context);
		}

		#endregion Manual Methods
	}
}
