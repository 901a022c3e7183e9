/*
 * Holds the job-level settings of a print job as a data-contract model with change notification,
 * and keeps its tree of files, pages and accounting data consistent while it is edited. Setters
 * store a value only when it differs, then raise PropertyChanged. Collection handlers set or clear
 * each file's and page's back reference, renumber pages, drop pages of removed files and recompute
 * preparation status. While deserializing, IsDeserializing mutes these handlers, and
 * InitializeManually(Recursively) must run afterwards to finish setup. Comparison,
 * synchronisation, copying and traversal walk the same graph that the static path lists name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>Represents user settings for a job.</summary>
    [KnownType(typeof(LantavoJobPage))]
    [KnownType(typeof(LantavoJobFile))]
    [KnownType(typeof(LantavoAccountingSetting))]
    [DataContract(IsReference = true)]
    public class LantavoJobItem : LantavoUnitaryJobPropertiesBase, ILantavoJobCreationListItem,
        ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem>, INotifyPropertyChanged, ILantavoCleanup,
        ILantavoDeepCloneWithoutParent<LantavoJobItem>, ILantavoJobDefinitionEntity<LantavoJobItem>, ILantavoJobDefinitionEntity,
        ILantavoValueEquatable<LantavoJobItem>, ILantavoValueEqualizable<LantavoJobItem>, ILantavoEntityId, ILantavoEntityId<long>
    {
        #region Constructors

        /// <summary>Creates a new instance of the LantavoJobItem class.</summary>
        public LantavoJobItem()
        {
            // The print setting is created here, so a constructed item never starts with a null
            // PrintSetting; ValueEqualizeTo and CopyContentFrom call into it without checking. A
            // data-contract serializer does not run constructors, so a deserialized item gets this
            // field only from the serialized data.
            _printSetting = new LantavoPrintSetting();

            // The job files collection is created and wired to FixupOnJobFilesCollectionChanged at
            // once, so any file added later gets its JobItem back reference set to this item. The
            // JobFiles getter repeats this wiring when the field is still null, which covers
            // instances built without this constructor.
            _jobFiles = new LantavoTrackableCollection<LantavoJobFile>();
            _jobFiles.CollectionChanged += FixupOnJobFilesCollectionChanged;

            // A fresh Id is taken from the generator at construction. FixTemporaryIdsOnObjectGraph
            // replaces any Id of zero or below later, so code that assigns Id directly can rely on
            // that step to give the item a new one.
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoJobItem>();
        }

        #endregion

        /// <summary>
        /// Backing fields for the serialized properties below. Each setter compares the incoming
        /// value with its field and raises PropertyChanged only on a real change. Writing these
        /// fields directly bypasses notification and the handlers that listen to it.
        /// </summary>
        private long _id;
        private int _displayNumber;
        private int _setCount;
        private string _sessionId;
        private bool _setCollate;
        private bool _deleteWhenFinished;
        private DateTime _lastSubmittedAt;
        private string _jobTitle;
        private string _jobOwner;
        private string _displayName;
        private bool _isVisible;
        private LantavoPendingJobPriority _jobPriority;
        private LantavoJobTypes _jobType;
        private bool _doPrintJobSeparator;
        private bool _doPrintSetSeparator;
        private string _securePrintingToken;
        private LantavoSecurePrintingMode _securePrintingMode;
        private LantavoClientTypes _jobCreatorType;
        private LantavoJobOrdering _jobOrdering;
        private LantavoMediaSizeGroup _mediaSizeGroup;
        private bool _concurrentPrint;
        private int _presetId;
        private LantavoPrintSetting _printSetting;
        private LantavoTrackableCollection<LantavoJobFile> _jobFiles;
        private LantavoAccountingSetting _accountingSetting;

        /// <summary>Id of the Job</summary>
        [DataMember]
        public long Id
        {
            get { return _id; }
            set
            {
                // An equal value returns without raising, so assigning the same Id again produces
                // no notification. Every scalar setter in this class follows this
                // compare-then-raise pattern.
                if (_id != value)
                {
                    _id = value;
                    // Some setters raise with a string literal and others with a public constant.
                    // Both must match the property name exactly, because handlers compare
                    // PropertyName by string.
                    RaisePropertyChanged("Id");
                }
            }
        }

        /// <summary>Unique fixed number. Displayed to orientate the client in the order</summary>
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
        ///     The running number of copies required for this job
        /// </summary>
        [DataMember]
        public int SetCount
        {
            get { return _setCount; }
            set
            {
                if (_setCount != value)
                {
                    _setCount = value;
                    // A change here also feeds the collation rule in
                    // LantavoJobItem_PropertyChanged.
                    RaisePropertyChanged(SetCountPropertyName);
                }
            }
        }

        /// <summary>Id for jobs that automatically split large numbers of copies into multiple jobs</summary>
        [DataMember]
        public string SessionId
        {
            get { return _sessionId; }
            set
            {
                // String inequality here compares by value, ordinal and case-sensitive, so
                // assigning an equal string held in a different instance does not raise. A change
                // in letter case does raise.
                if (_sessionId != value)
                {
                    _sessionId = value;
                    RaisePropertyChanged("SessionId");
                }
            }
        }

        /// <summary>Indicates whether the job should be collated while printing.</summary>
        [DataMember]
        public bool SetCollate
        {
            get { return _setCollate; }
            set
            {
                if (_setCollate != value)
                {
                    _setCollate = value;
                    // LantavoJobItem_PropertyChanged may write this property to false after a
                    // SetCount change. Such a write raises its own notification through this
                    // setter.
                    RaisePropertyChanged(SetCollatePropertyName);
                }
            }
        }

        /// <summary>Gets or sets if a job should be deleted instead of archived when it is finished.</summary>
        [DataMember]
        public bool DeleteWhenFinished
        {
            get { return _deleteWhenFinished; }
            set
            {
                if (_deleteWhenFinished != value)
                {
                    _deleteWhenFinished = value;
                    RaisePropertyChanged("DeleteWhenFinished");
                }
            }
        }

        /// <summary>Timestamp, when this job was submitted last time.</summary>
        [DataMember]
        public DateTime LastSubmittedAt
        {
            get { return _lastSubmittedAt; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in
                // DateTimeKind counts as unchanged. In that case the field keeps the old Kind and
                // no notification is raised.
                if (_lastSubmittedAt != value)
                {
                    _lastSubmittedAt = value;
                    RaisePropertyChanged("LastSubmittedAt");
                }
            }
        }

        /// <summary>Job title specified by the user via WebAccess or by scripts.</summary>
        [DataMember]
        public string JobTitle
        {
            get { return _jobTitle; }
            set
            {
                if (_jobTitle != value)
                {
                    _jobTitle = value;
                    // CalculateDefaultJobTitle assigns this when the title is null, empty or
                    // whitespace. ToString embeds it, and CopyContentFrom copies it unless the
                    // copy mode is FromTemplate.
                    RaisePropertyChanged(JobTitlePropertyName);
                }
            }
        }

        /// <summary>Name of the computer from which the job was created.</summary>
        [DataMember]
        public string JobOwner
        {
            get { return _jobOwner; }
            set
            {
                if (_jobOwner != value)
                {
                    _jobOwner = value;
                    RaisePropertyChanged("JobOwner");
                }
            }
        }

        /// <summary>Display Name or Job Title specified by the user via WebAccess or by scripts.</summary>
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

        /// <summary>Show or not this job for WebAccess User</summary>
        [DataMember]
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    RaisePropertyChanged("IsVisible");
                }
            }
        }

        /// <summary>Priority for pending jobs.</summary>
        [DataMember]
        public LantavoPendingJobPriority JobPriority
        {
            get { return _jobPriority; }
            set
            {
                if (_jobPriority != value)
                {
                    _jobPriority = value;
                    // The constant JobPriorityPropertyName is raised here, so listeners can switch
                    // on the constant rather than on a literal.
                    RaisePropertyChanged(JobPriorityPropertyName);
                }
            }
        }

        /// <summary>
        /// Obsolete: Colors &amp; Quality Type of the Job. Use separate settings.
        /// Still needed when submitting an order.
        /// </summary>
        [DataMember]
        public LantavoJobTypes JobType
        {
            get { return _jobType; }
            set
            {
                if (_jobType != value)
                {
                    // JobType is treated as a flag set elsewhere in this class. The SetCount rule
                    // tests it for Laminate, Trim or Stitch, InitializeJobValidation skips
                    // TemplateFile jobs, and CopyContentFrom adds or removes the TemplateFile and
                    // JobPreviewFile bits.
                    _jobType = value;
                    RaisePropertyChanged("JobType");
                }
            }
        }

        /// <summary>Indicates whether to print a separator sheet between this and the next job.</summary>
        [DataMember]
        public bool DoPrintJobSeparator
        {
            get { return _doPrintJobSeparator; }
            set
            {
                if (_doPrintJobSeparator != value)
                {
                    _doPrintJobSeparator = value;
                    RaisePropertyChanged(DoPrintJobSeparatorPropertyName);
                }
            }
        }

        /// <summary>
        ///     Indicates whether to print a separator sheet between individual sets of this job.
        /// </summary>
        [DataMember]
        public bool DoPrintSetSeparator
        {
            get { return _doPrintSetSeparator; }
            set
            {
                if (_doPrintSetSeparator != value)
                {
                    _doPrintSetSeparator = value;
                    RaisePropertyChanged(DoPrintSetSeparatorPropertyName);
                }
            }
        }

        /// <summary>Indicates user token required to release this job at given printer.</summary>
        [DataMember]
        public string SecurePrintingToken
        {
            get { return _securePrintingToken; }
            set
            {
                if (_securePrintingToken != value)
                {
                    _securePrintingToken = value;
                    // The token is copied by CopyContentFrom in every mode. ValueEquals compares
                    // it, so two jobs that differ only in their release token are not value-equal.
                    RaisePropertyChanged(SecurePrintingTokenPropertyName);
                }
            }
        }

        /// <summary>Indicates whether SecurePrinting shall be printed automatically, i.e. upon token submission ('Dry'), deleted without printing ('Kill') or stay in queue ('Manual')</summary>
        [DataMember]
        public LantavoSecurePrintingMode SecurePrintingMode
        {
            get { return _securePrintingMode; }
            set
            {
                if (_securePrintingMode != value)
                {
                    _securePrintingMode = value;
                    RaisePropertyChanged(SecurePrintingModePropertyName);
                }
            }
        }

        /// <summary>Client type of the client that submitted this job.</summary>
        [DataMember]
        public LantavoClientTypes JobCreatorType
        {
            get { return _jobCreatorType; }
            set
            {
                if (_jobCreatorType != value)
                {
                    _jobCreatorType = value;
                    RaisePropertyChanged("JobCreatorType");
                }
            }
        }

        /// <summary>
        ///     What ordering online and hold are to be done.
        ///     This setting decides wether print jobs shall be ordered by page or
        ///     trimbook, or none of both (it's initialised to None while deserialising)
        /// </summary>
        [DataMember]
        public LantavoJobOrdering JobOrdering
        {
            get { return _jobOrdering; }
            set
            {
                if (_jobOrdering != value)
                {
                    _jobOrdering = value;
                    // JobOrdering is compared, equalized and copied like the other scalars.
                    // Nothing in this class reorders pages when it changes; only
                    // SetReverseJobOrder reorders JobPages.
                    RaisePropertyChanged(JobOrderingPropertyName);
                }
            }
        }

        /// <summary>Name of the media size group to which the job belongs.</summary>
        [DataMember]
        public LantavoMediaSizeGroup MediaSizeGroup
        {
            get { return _mediaSizeGroup; }
            set
            {
                if (_mediaSizeGroup != value)
                {
                    _mediaSizeGroup = value;
                    RaisePropertyChanged(MediaSizeGroupPropertyName);
                }
            }
        }

        /// <summary>Indicates whether the job may be printed concurrently.</summary>
        [DataMember]
        public bool ConcurrentPrint
        {
            get { return _concurrentPrint; }
            set
            {
                if (_concurrentPrint != value)
                {
                    _concurrentPrint = value;
                    RaisePropertyChanged("ConcurrentPrint");
                }
            }
        }

        /// <summary>Id of the preset, this job is based on if applicable</summary>
        [DataMember]
        public int PresetId
        {
            get { return _presetId; }
            set
            {
                if (_presetId != value)
                {
                    _presetId = value;
                    RaisePropertyChanged("PresetId");
                }
            }
        }

        /// <summary>Job Level Settings fo print</summary>
        [DataMember]
        public LantavoPrintSetting PrintSetting
        {
            get { return _printSetting; }
            set
            {
                // Reference comparison means that assigning a different instance with equal
                // content still counts as a change and raises. Null is accepted here, but
                // ValueEqualizeTo and CopyContentFrom call members of PrintSetting directly, so
                // both require it to be non-null.
                if (!ReferenceEquals(_printSetting, value))
                {
                    _printSetting = value;
                    RaisePropertyChanged("PrintSetting");
                }
            }
        }

        /// <summary>
        ///     All JobFiles for this job.
        /// </summary>
        [DataMember]
        public LantavoTrackableCollection<LantavoJobFile> JobFiles
        {
            get
            {
                // The collection is created lazily when the field is null, for example on an item
                // whose constructor was not run. Because of this the getter never returns null,
                // and callers such as Cleanup and CalculatePreparationStatus can use it without a
                // check.
                if (_jobFiles == null)
                {
                    _jobFiles = new LantavoTrackableCollection<LantavoJobFile>();
                    _jobFiles.CollectionChanged += FixupOnJobFilesCollectionChanged;
                }
                return _jobFiles;
            }
            set
            {
                // Null is rejected here, unlike the JobPages setter, so the non-null rule of the
                // getter also holds after an assignment.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (!ReferenceEquals(_jobFiles, value))
                {
                    if (_jobFiles != null)
                    {
                        // The fixup handler is detached from the outgoing collection first.
                        // Otherwise later edits to that collection would keep rewriting JobItem on
                        // its files to point at this item.
                        _jobFiles.CollectionChanged -= FixupOnJobFilesCollectionChanged;
                    }
                    _jobFiles = value;
                    if (_jobFiles != null)
                    {
                        _jobFiles.CollectionChanged += FixupOnJobFilesCollectionChanged;
                    }
                    // Swapping the collection only moves the fixup handler and raises the
                    // notification. Files already inside the new collection do not get JobItem
                    // assigned here; only later add, remove or replace events on it do that.
                    RaisePropertyChanged(JobFilesPropertyName);
                }
            }
        }

        [DataMember]
        public LantavoAccountingSetting AccountingSetting
        {
            get { return _accountingSetting; }
            set
            {
                if (!ReferenceEquals(_accountingSetting, value))
                {
                    // The previous reference is captured before the field is overwritten, so
                    // FixupAccountingSetting can still see the replaced instance. As with
                    // PrintSetting, the comparison is by reference, not by content.
                    var previousValue = _accountingSetting;
                    _accountingSetting = value;
                    FixupAccountingSetting(previousValue);
                    RaisePropertyChanged("AccountingSetting");
                }
            }
        }

        #region Model Helpers

        private void FixupAccountingSetting(LantavoAccountingSetting previousValue)
        {
        }

        /// <summary>Used internally by CallOnJobFilesCollection events to set up relationships.</summary>
        /// <param name="sender">Reference to the changed collection.</param>
        /// <param name="e">NotifyCollectionChangedEventArgs.</param>
        private void FixupOnJobFilesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Skipped while the serializer is populating the object, so filling the collection
            // from stored data does not rewrite JobItem on each file. IsDeserializing is set in
            // OnDeserializingMethod and cleared in OnDeserializedMethod.
            if (IsDeserializing)
            {
                return;
            }

            // in this case, only the ordering in the list has changed, so no back references need to be fixed
            if ((e == null) || (e.Action == NotifyCollectionChangedAction.Move))
            {
                return;
            }

            // Add and Replace events list the incoming files in NewItems. Each incoming file gets
            // its back reference set to this item, which takes it over even if it pointed at
            // another job before.
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.Cast<LantavoJobFile>())
                {
                    item.JobItem = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.Cast<LantavoJobFile>())
                {
                    // A removed file loses its back reference only if it still points here and
                    // does not reappear in NewItems of the same event. Replacing file A with the
                    // same instance A therefore keeps A.JobItem set. An event without OldItems
                    // leaves the back references of departing files untouched. Cleanup removes
                    // files one at a time, so each removal arrives here with OldItems filled.
                    if (ReferenceEquals(item.JobItem, this) && (e.NewItems == null || !e.NewItems.Contains(item)))
                    {
                        item.JobItem = null;
                    }
                }
            }
        }

        /// <summary>
        /// An Id of zero or below is treated as temporary and replaced from the generator. For
        /// example, an item with Id -3 gets a new Id, while Id 42 is kept. The same fix is then
        /// passed down to the accounting setting, if present, and to every job file. The item's own
        /// Id is fixed before its children's.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobItem>();
            }
            if (AccountingSetting != null) AccountingSetting.FixTemporaryIdsOnObjectGraph();
            JobFiles.CallOnItems(item => item.FixTemporaryIdsOnObjectGraph());
        }

        /// <summary>
        /// Checks run cheapest first. A null other gives false, the same instance gives true, and
        /// any difference in runtime type gives false, so a subclass never equals a base instance.
        /// ignoreId skips only the Id test at this level and is passed down to the nested
        /// comparisons. Not compared: JobPages, ReverseImportOrder, ExcludedCount,
        /// PreparationCount, PreparationStatus and IsPlaceholderItem.
        /// </summary>
        public virtual bool ValueEquals(LantavoJobItem other, bool ignoreId)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (other.GetType() != GetType()) return false;
            // With ignoreId true this passes for any Ids. With ignoreId false, Ids 5 and 6 return
            // false here before any other field is looked at.
            if (!(Id == other.Id || ignoreId)) return false;
            if (DisplayNumber != other.DisplayNumber) return false;
            if (SetCount != other.SetCount) return false;
            if (SessionId != other.SessionId) return false;
            if (SetCollate != other.SetCollate) return false;
            if (DeleteWhenFinished != other.DeleteWhenFinished) return false;
            if (LastSubmittedAt != other.LastSubmittedAt) return false;
            if (JobTitle != other.JobTitle) return false;
            if (JobOwner != other.JobOwner) return false;
            if (DisplayName != other.DisplayName) return false;
            if (IsVisible != other.IsVisible) return false;
            if (JobPriority != other.JobPriority) return false;
            if (JobType != other.JobType) return false;
            if (DoPrintJobSeparator != other.DoPrintJobSeparator) return false;
            if (DoPrintSetSeparator != other.DoPrintSetSeparator) return false;
            if (SecurePrintingToken != other.SecurePrintingToken) return false;
            if (SecurePrintingMode != other.SecurePrintingMode) return false;
            if (JobCreatorType != other.JobCreatorType) return false;
            if (JobOrdering != other.JobOrdering) return false;
            if (MediaSizeGroup != other.MediaSizeGroup) return false;
            if (ConcurrentPrint != other.ConcurrentPrint) return false;
            if (PresetId != other.PresetId) return false;
            // Both sides null counts as equal, and this side null with the other set counts as
            // different. When only this side has a value, the result is left to the nested
            // ValueEquals receiving null.
            if (!(PrintSetting == null ? other.PrintSetting == null : PrintSetting.ValueEquals(other.PrintSetting, ignoreId))) return false;
            if (!(AccountingSetting == null ? other.AccountingSetting == null : AccountingSetting.ValueEquals(other.AccountingSetting, ignoreId))) return false;
            // The JobFiles getter never yields null, so the item-wise comparison always runs, and
            // ignoreId is passed to it as well.
            if (!(JobFiles == null ? other.JobFiles == null : JobFiles.ValueEqualsItemWise(other.JobFiles, ignoreId))) return false;
            return true;
        }

        /// <summary>
        /// Makes this item match other in value while keeping its own Id and object identity. Each
        /// scalar goes through its setter, so only fields that actually change raise notifications.
        /// Nested objects are updated in place or matched by Id instead of being replaced
        /// wholesale. actionWhenRemoved is passed on for accounting and files but not for
        /// PrintSetting.
        /// </summary>
        public void ValueEqualizeTo(LantavoJobItem other, Action<object> actionWhenRemoved)
        {
            if (other == null) throw new ArgumentNullException("other");
            DisplayNumber = other.DisplayNumber;
            SetCount = other.SetCount;
            SessionId = other.SessionId;
            // SetCount is assigned before SetCollate. If the SetCount rule forces SetCollate to
            // false, this line still leaves the item with other's SetCollate value.
            SetCollate = other.SetCollate;
            DeleteWhenFinished = other.DeleteWhenFinished;
            LastSubmittedAt = other.LastSubmittedAt;
            JobTitle = other.JobTitle;
            JobOwner = other.JobOwner;
            DisplayName = other.DisplayName;
            IsVisible = other.IsVisible;
            JobPriority = other.JobPriority;
            JobType = other.JobType;
            DoPrintJobSeparator = other.DoPrintJobSeparator;
            DoPrintSetSeparator = other.DoPrintSetSeparator;
            SecurePrintingToken = other.SecurePrintingToken;
            SecurePrintingMode = other.SecurePrintingMode;
            JobCreatorType = other.JobCreatorType;
            JobOrdering = other.JobOrdering;
            MediaSizeGroup = other.MediaSizeGroup;
            ConcurrentPrint = other.ConcurrentPrint;
            PresetId = other.PresetId;
            // PrintSetting is equalized in place, so listeners holding the existing PrintSetting
            // instance keep a live reference. A null is passed as its removal callback.
            PrintSetting.ValueEqualizeTo(other.PrintSetting, null);
            // The accounting setting is matched by Id through LantavoAccountingSetting.IdComparer.
            // The instance that GetValueEqualized returns is assigned back through the setter,
            // which raises only if the reference differs from the current one.
            AccountingSetting = LantavoEqualityTools.GetValueEqualized(AccountingSetting, other.AccountingSetting, LantavoAccountingSetting.IdComparer, actionWhenRemoved);
            // Files are matched by LantavoJobFile.IdComparer, and each matched pair is equalized
            // recursively with the same actionWhenRemoved. This happens on the existing
            // collection, so the fixup handlers see every membership change it makes.
            JobFiles.UpdateFrom(other.JobFiles, LantavoJobFile.IdComparer, (x, y) => x.ValueEqualizeTo(y, actionWhenRemoved), null, actionWhenRemoved, null);
        }

        /// <summary>
        /// Depth-first traversal. If exclusion returns true for this item, the whole subtree is
        /// skipped and neither action runs for it. Otherwise initialAction runs first, then the
        /// accounting subtree, then each file in collection order, and finalAction runs last. With
        /// accounting A and files F1, F2 the order is initial(item), A, F1, F2, final(item).
        /// parentAction is never invoked for this item itself; it is only passed down.
        /// </summary>
        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if (exclusion != null && exclusion(this)) return;

            initialAction?.Invoke(this);
            AccountingSetting?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            JobFiles.CallOnItems(item => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));
            finalAction?.Invoke(this);
        }

        /// <summary>
        /// The job item is the root of the definition graph, so it reports no parent navigation
        /// property (the static value is null).
        /// </summary>
        public virtual string ParentNavigationPropertyName
        {
            get { return ParentNavigationPropertyNameStatic; }
        }

        /// <summary>
        /// This returns the same static list as the WithoutFileDetail variant. At this level both
        /// name only JobFiles and AccountingSetting as child navigations.
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }

        /// <summary>
        /// These lists are static and shared by all instances, so they describe the type, not a
        /// particular job's content.
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
        {
            get { return NonParentNavigationPropertyPathsStatic; }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
        {
            get { return NonParentNavigationPropertyPathsReducedStatic; }
        }

        /// <summary>
        /// These strings must stay equal to the property names. They are passed to
        /// RaisePropertyChanged, compared against PropertyName in the change handlers, and used as
        /// the roots of the navigation path lists.
        /// </summary>
        public const string JobPagesPropertyName = "JobPages";
        public const string JobFilesPropertyName = "JobFiles";
        public const string JobTitlePropertyName = "JobTitle";
        public const string SetCountPropertyName = "SetCount";
        public const string SetCollatePropertyName = "SetCollate";
        public const string JobPriorityPropertyName = "JobPriority";
        public const string JobOrderingPropertyName = "JobOrdering";
        public const string DoPrintJobSeparatorPropertyName = "DoPrintJobSeparator";
        public const string DoPrintSetSeparatorPropertyName = "DoPrintSetSeparator";
        public const string SecurePrintingModePropertyName = "SecurePrintingMode";
        public const string SecurePrintingTokenPropertyName = "SecurePrintingToken";
        public const string MediaSizeGroupPropertyName = "MediaSizeGroup";

        /// <summary>
        /// A flat list of pages held directly on the job, separate from the pages each
        /// LantavoJobFile holds. The constructor does not create it; the getter creates it on first
        /// use.
        /// </summary>
        private LantavoTrackableCollection<LantavoJobPage> _jobPages;
        
        [DataMember]
        public LantavoTrackableCollection<LantavoJobPage> JobPages
        {
            get
            {
                // Lazy creation also attaches FixupJobPages, so the getter never returns null and
                // every page added through it gets numbered and back-linked.
                if (_jobPages == null)
                {
                    _jobPages = new LantavoTrackableCollection<LantavoJobPage>();
                    _jobPages.CollectionChanged += FixupJobPages;
                }
                return _jobPages;
            }
            set
            {
                // Unlike JobFiles, this setter accepts null. The next read of JobPages then
                // creates a new empty collection, so assigning null effectively clears the list
                // without raising change events for the old pages.
                if (!ReferenceEquals(_jobPages, value))
                {
                    if (_jobPages != null)
                    {
                        _jobPages.CollectionChanged -= FixupJobPages;
                    }
                    _jobPages = value;
                    if (_jobPages != null)
                    {
                        _jobPages.CollectionChanged += FixupJobPages;
                    }
                    RaisePropertyChanged(JobPagesPropertyName);
                }
            }
        }

        /// <summary>
        /// Every change, including Move, renumbers all pages by their current list order, starting
        /// at 0. For example, moving P3 to the front of [P1, P2, P3] gives P3 position 0, P1
        /// position 1 and P2 position 2. A Move changes no membership, so back references are set
        /// or cleared only for the other actions.
        /// </summary>
        private void FixupJobPages(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            var index = 0;
            foreach (var jobPage in JobPages)
            {
                jobPage.PagePosition = index;
                index++;
            }

            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                foreach (LantavoJobPage jobPage in e.NewItems)
                {
                    jobPage.JobItem = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (LantavoJobPage jobPage in e.OldItems)
                {
                    // A removed page loses its back reference only if it still points at this
                    // item, so a page already taken over by another job keeps its new owner.
                    if (ReferenceEquals(jobPage.JobItem, this))
                    {
                        jobPage.JobItem = null;
                    }
                }
            }
        }


        /// <summary>
        /// This is the lock object for the double-checked creation in JobValidations. It is created
        /// on first use rather than in the constructor, so it also exists on deserialized
        /// instances.
        /// </summary>
        private object _jobValidationsLock;
        private object JobValidationsLock
        {
            get { return _jobValidationsLock ?? (_jobValidationsLock = new object()); }
        }

        /// <summary>
        /// Once flag for InitializeJobValidation: 0 means not yet done, and 1 means done. It is
        /// read and written only through Interlocked.Exchange.
        /// </summary>
        private int _jobValidationsInitialized;

        private LantavoSimpleCheckCollection _jobValidations;

        public LantavoSimpleCheckCollection JobValidations
        {
            get
            {
                // Checked once outside and again inside the lock, so the lock is needed only until
                // the collection exists. Both getters are passed as null because this collection
                // only gathers the child lists of the job files.
                if (_jobValidations == null)
                {
                    lock (JobValidationsLock)
                    {
                        if (_jobValidations == null)
                        {
                            _jobValidations = new LantavoSimpleCheckCollection(
                                propertyValueGetter: null,
                                comparedObjectGetter: null);
                        }
                    }
                }
                return _jobValidations;
            }
        }

        /// <summary>
        /// describes if whole job is containing only placeholder items. so the job itself is virtual not real
        /// </summary>
        private bool _isPlaceholderItem;
        /// <summary>
        /// The setter is private, so only this class can change the flag. Like the other setters,
        /// it raises only on a real change.
        /// </summary>
        public bool IsPlaceholderItem
        {
            get { return _isPlaceholderItem; }
            private set
            {
                if (_isPlaceholderItem == value) return;
                _isPlaceholderItem = value;
                RaisePropertyChanged(IsPlaceholderItemPropertyName);
            }
        }
        public const string IsPlaceholderItemPropertyName = "IsPlaceholderItem";

        private int _excludedCount;

        /// <summary>
        /// must not be Serialized
        /// </summary>
        public int ExcludedCount
        {
            get { return _excludedCount; }
            set
            {
                if (_excludedCount != value)
                {
                    _excludedCount = value;
                    RaisePropertyChanged(ExcludedCountPropertyName);
                }
            }
        }
        public const string ExcludedCountPropertyName = "ExcludedCount";

        private Tuple<int, int> _preparationCount;
        /// <summary>
        /// Item1 ... # prepared items
        /// Item2 ... # basis items
        /// </summary>
        public Tuple<int, int> PreparationCount
        {
            get { return _preparationCount; }
            set
            {
                if (!ReferenceEquals(_preparationCount, value))
                {
                    _preparationCount = value;
                    RaisePropertyChanged(PreparationCountPropertyName);
                }
            }
        }
        public const string PreparationCountPropertyName = "PreparationCount";

        private LantavoPreparationStatuses _preparationStatus;
        /// <summary>
        /// Holds the OR of all file statuses from CalculatePreparationStatus. It is not a
        /// [DataMember], so after deserialization it has to be recomputed, which
        /// AdditionalDeserializedMethod does.
        /// </summary>
        public LantavoPreparationStatuses PreparationStatus
        {
            get { return _preparationStatus; }
            set
            {
                if (_preparationStatus != value)
                {
                    _preparationStatus = value;
                    RaisePropertyChanged(PreparationStatusPropertyName);
                }
            }
        }
        public const string PreparationStatusPropertyName = "PreparationStatus";

        /// <summary>
        /// defines if the global job order should be inverted: ascending vs. descending
        /// </summary>
        private bool _reverseImportOrder;
        /// <summary>
        /// defines if the global job order should be inverted: ascending vs. descending
        /// </summary>
        public bool ReverseImportOrder
        {
            get { return _reverseImportOrder; }
            set
            {
                if (_reverseImportOrder != value)
                {
                    _reverseImportOrder = value;
                    RaisePropertyChanged(ReverseImportOrderPropertyName);
                }
            }
        }
        public const string ReverseImportOrderPropertyName = "ReverseImportOrder";

        /// <summary>
        /// The job item is the top of the hierarchy, so it reports no parent. This agrees with
        /// ParentForeignKey, ParentId and ParentObject, which also return null.
        /// </summary>
        public override ILantavoJobCreationListItem Parent
        {
            get { return null; }
        }

        protected override string ActualParentPropertyName
        {
            get { return null; }
        }

        public const string ParentForeignKeyStatic = null;

        /// <summary>
        /// The live JobFiles collection is returned, not a copy, so anything walking Children sees
        /// later additions and removals.
        /// </summary>
        public override IEnumerable<ILantavoJobCreationListItem> Children
        {
            get { return JobFiles; }
        }

        protected override string ActualChildrenPropertyName
        {
            get { return JobFilesPropertyName; }
        }

        /// <summary>
        /// Routes change notifications raised by the base class through this class's
        /// PropertyChanged event, so subscribers see one event stream for both levels.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// A null child is rejected before the base class subscribes anything. Each child
        /// additionally feeds ChildNonUnitary_PropertyChanged, which keeps the aggregated
        /// preparation status current.
        /// </summary>
        protected override void SubscribeAdditionalChildEvents(ILantavoJobCreationListItem child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            base.SubscribeAdditionalChildEvents(child);

            child.PropertyChanged += ChildNonUnitary_PropertyChanged;
        }

        /// <summary>
        /// Mirrors SubscribeAdditionalChildEvents handler for handler. If either side changes
        /// without the other, a removed child keeps triggering status recalculation on this item.
        /// </summary>
        protected override void UnsubscribeAdditionalChildEvents(ILantavoJobCreationListItem child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            base.UnsubscribeAdditionalChildEvents(child);

            child.PropertyChanged -= ChildNonUnitary_PropertyChanged;
        }

        protected override void SubscribeAdditionalChildrenRelatedEvents()
        {
            base.SubscribeAdditionalChildrenRelatedEvents();

            // JobFiles_CollectionChanged is attached to the collection instance current at the
            // time of this call. It runs alongside FixupOnJobFilesCollectionChanged, which the
            // constructor and the setter attach.
            JobFiles.CollectionChanged += JobFiles_CollectionChanged;
        }

        /// <summary>
        /// This handler is attached only in AdditionalDeserializedMethod, so the rule is active
        /// only after InitializeManually has run. When SetCount becomes 1 and HasAny finds
        /// Laminate, Trim or Stitch in JobType, collation is switched off. For example, SetCount
        /// going from 3 to 1 on a Trim job sets SetCollate to false, while going from 1 to 2 leaves
        /// it as is. Errors are traced and not rethrown.
        /// </summary>
        private void LantavoJobItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == SetCountPropertyName)
                {
                    if (SetCount == 1 && JobType.HasAny(LantavoJobTypes.Laminate | LantavoJobTypes.Trim | LantavoJobTypes.Stitch))
                    {
                        SetCollate = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        private void JobFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (e.Action != NotifyCollectionChangedAction.Move)
                {
                    // Pages of the removed files are gathered into an array first. Removing them
                    // from JobPages raises that collection's events, and the snapshot keeps this
                    // loop independent of those changes. Pages of newly added files are not added
                    // to JobPages here.
                    var jobPages = e?.OldItems?.OfType<LantavoJobFile>().SelectMany(jf => jf.JobPages).ToArray();
                    if (jobPages != null)
                    {
                        foreach (var jobPage in jobPages)
                        {
                            // Each removal triggers FixupJobPages, which renumbers the remaining
                            // pages. For example, with JobPages [a1, a2, b1], removing file A
                            // leaves b1 at position 0.
                            JobPages.Remove(jobPage);
                        }
                    }


                    // Validation lists of files join the job's collection only when the server
                    // setting enables job validation. Removed files are detached first, then added
                    // files are attached.
                    if (LantavoServerSetting.ApplicationDoesJobValidation)
                    {
                        if (e.OldItems != null)
                        {
                            foreach (var jobFile in e.OldItems.OfType<LantavoJobFile>())
                            {
                                JobValidations.RemoveChildList(jobFile.JobValidations);
                            }
                        }

                        if (e.NewItems != null)
                        {
                            foreach (var jobFile in e.NewItems.OfType<LantavoJobFile>())
                            {
                                JobValidations.TryAddChildList(jobFile.JobValidations);
                            }
                        }
                    }

                    // Recomputed on every non-Move change, so status and counts follow file
                    // additions and removals. A Move leaves the set of files the same, so the
                    // result could not differ.
                    CalculatePreparationStatus();
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        private void ChildNonUnitary_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only PreparationStatus changes on a child trigger recalculation, matched by this
                // class's constant. A child property must therefore carry exactly that name for
                // the job to follow it.
                if (e.PropertyName == PreparationStatusPropertyName)
                {
                    CalculatePreparationStatus();
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        private void InitializeJobValidation()
        {
            if (!LantavoServerSetting.ApplicationDoesJobValidation)
            {
                return;
            }

            // Template jobs never collect validations. Because the once flag below is not set in
            // that case, a later call after the TemplateFile bit is cleared can still initialize.
            if (JobType.HasFlag(LantavoJobTypes.TemplateFile))
            {
                return;
            }

            // Exchange returns the previous value, so only the first caller that finds 0 adds the
            // current files' lists. Files added later are joined through
            // JobFiles_CollectionChanged instead.
            if (Interlocked.Exchange(ref _jobValidationsInitialized, 1) == 0)
            {
                foreach (var jobFile in JobFiles)
                {
                    JobValidations.TryAddChildList(jobFile.JobValidations);
                }
            }
        }

        private void CalculatePreparationStatus()
        {
            // ORs every file's status into a seed of NotManaged0, so the job shows the union of
            // all file states. An empty job ends with the seed itself and a count of (0, 0). With
            // files Prepared, NotManaged0 and a third file in any other state, PreparationCount
            // becomes (2, 3).
            PreparationStatus = JobFiles.Aggregate(LantavoPreparationStatuses.NotManaged0, (agg, jf) => agg | jf.PreparationStatus);
            PreparationCount = new Tuple<int, int>(JobFiles.Count(x => x.PreparationStatus == LantavoPreparationStatuses.Prepared || x.PreparationStatus == LantavoPreparationStatuses.NotManaged0), JobFiles.Count);
        }

        /// <summary>
        /// sets the importorder and reorders all jobPages
        /// </summary>
        /// <param name="reverseImportOrder"></param>
        public void SetReverseJobOrder(bool reverseImportOrder)
        {
            // Nothing happens when the requested order is already set, so repeated calls with the
            // same value do not reverse the pages again. Toggling twice reverses JobPages twice,
            // which returns it to its starting order.
            if (ReverseImportOrder != reverseImportOrder)
            {
                ReverseImportOrder = reverseImportOrder;
                JobPages.ReverseCollection(restoreOrderProperty: false);
            }
        }

        public void CalculateDefaultJobTitle()
        {
            // Only a null, empty or whitespace title is replaced, so a title set by the user or a
            // script is never overwritten here.
            if (string.IsNullOrWhiteSpace(JobTitle))
            {
                try
                {
                    // Uses the first non-placeholder page of the flat JobPages list. If that list
                    // is empty, or any link down to OriginalFileName is null, the title stays
                    // blank. Path.GetFileName keeps only the last segment, so a path ending in
                    // \scans\plan.pdf gives "plan.pdf".
                    var jobFilePath = JobPages.FirstOrDefault(x => !x.IsPlaceholderItem)?.JobFile?.FileDetail?.OriginalFileName;
                    if (!string.IsNullOrEmpty(jobFilePath))
                    {
                        JobTitle = System.IO.Path.GetFileName(jobFilePath);
                    }
                }
                catch (Exception ex)
                {
                    // Failures, such as a file name that Path.GetFileName rejects, are only logged
                    // as a warning with the job Id. The title stays blank and no exception reaches
                    // the caller.
                    LantavoTracer.TraceWarning(
                        "Could not determine the job title for job {0}. Error Message: {1}.",
                        Id,
                        ex.Message);
                }
            }
        }

        public void ClearCalculatedAdaptiveValues()
        {
            // Every job area's PrintQualitySetting is cleared without a null check, so areas are
            // expected to always carry one. Scan settings, by contrast, are optional and are
            // filtered for null below.
            foreach (var area in AllJobAreas())
            {
                area.PrintQualitySetting.ClearCalculatedAdaptiveValues();
            }

            foreach (var jobFile in JobFiles.Where(x => x.ScanSetting != null))
            {
                jobFile.ScanSetting.ClearCalculatedAdaptiveValues();
            }
        }

        public void InitializeManuallyRecursively()
        {
            // A default StreamingContext is passed for callers outside serialization, such as
            // after building or cloning a job in code.
            InitializeManuallyRecursively(default(StreamingContext));
        }

        public void InitializeManuallyRecursively(StreamingContext context)
        {
            // Children are initialized first, then the accounting setting, and this item last. The
            // item's own step recalculates preparation status from files that have already
            // finished their initialization.
            foreach (var jobFile in JobFiles)
            {
                jobFile.InitializeManuallyRecursively(context);
            }
            AccountingSetting?.InitializeManually();
            InitializeManually(context);
        }

        /// <summary>Used for initialization after deserializing or cloning</summary>
        /// <param name="context">The streaming context.</param>
        public virtual void InitializeManually(StreamingContext context)
        {
            // OnDeserializedMethod only clears the IsDeserializing flag. The status calculation,
            // the SetCount rule handler and the validation setup happen only when this method is
            // called explicitly.
            AdditionalDeserializedMethod(context);
        }

        /// <summary>Provides a flat list of all JobPages</summary>
        /// <returns>A list of JobPages.</returns>
        public IEnumerable<LantavoJobPage> AllJobPages()
        {
            // Walks the pages held by each file, not the job's own JobPages list. The query is
            // deferred, so it reflects the collections at the moment it is enumerated.
            return JobFiles.SelectMany(x => x.JobPages);
        }

        /// <summary>Provides a flat list of all JobAreas</summary>
        /// <returns>A list of JobAreas.</returns>
        public IEnumerable<LantavoJobArea> AllJobAreas()
        {
            // Areas are flattened in file order, then page order within each file. Like the other
            // All* helpers, this query is evaluated lazily on each enumeration.
            return JobFiles.SelectMany(x => x.JobPages).SelectMany(x => x.JobAreas);
        }

        /// <summary>Provides a flat list of all JobPanels</summary>
        /// <returns>A list of JobPanels.</returns>
        public IEnumerable<LantavoJobPanel> AllJobPanels()
        {
            return JobFiles.SelectMany(x => x.JobPages).SelectMany(x => x.JobAreas).SelectMany(x => x.JobPanels);
        }

        /// <summary>Provides a flat list of all JobObjects.</summary>
        /// <returns>A list of JobObjects.</returns>
        public IEnumerable<LantavoJobObject> AllJobObjects()
        {
            return
                JobFiles.SelectMany(x => x.JobPages)
                    .SelectMany(x => x.JobAreas)
                    .SelectMany(x => x.JobPanels)
                    .SelectMany(x => x.JobObjects);
        }

        public void CopyContentFrom(LantavoJobItem source)
        {
            // Shorthand for a full copy: mode All with the template flag not preserved.
            CopyContentFrom(source, LantavoCopyContentMode.All);
        }

        public void CopyContentFrom(LantavoJobItem source, LantavoCopyContentMode copyMode)
        {
            CopyContentFrom(source, copyMode, preserveTemplate: false);
        }

        /// <summary>
        /// Copies job settings but never Id, SessionId, DeleteWhenFinished, LastSubmittedAt,
        /// IsVisible, JobPriority, JobCreatorType, PresetId, files or pages. FromTemplate keeps
        /// this item's JobOwner, JobTitle and accounting. DuringJobReconstruction leaves JobType
        /// alone. AllExceptAccounting copies everything except accounting. A null source throws
        /// before anything is changed.
        /// </summary>
        public void CopyContentFrom(
            LantavoJobItem source,
            LantavoCopyContentMode copyMode,
            bool preserveTemplate)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (copyMode != LantavoCopyContentMode.FromTemplate)
            {
                JobOwner = source.JobOwner;
                JobTitle = source.JobTitle;
            }
            DisplayName = source.DisplayName;
            DisplayNumber = source.DisplayNumber;
            SetCount = source.SetCount;
            SetCollate = source.SetCollate;
            ConcurrentPrint = source.ConcurrentPrint;
            JobOrdering = source.JobOrdering;
            // Only the flag is copied; the page order is not reversed to match. Use
            // SetReverseJobOrder where the pages must follow.
            ReverseImportOrder = source.ReverseImportOrder;
            DoPrintJobSeparator = source.DoPrintJobSeparator;
            DoPrintSetSeparator = source.DoPrintSetSeparator;
            MediaSizeGroup = source.MediaSizeGroup;
            // PrintSetting is updated in place rather than replaced, so references to this item's
            // PrintSetting stay valid.
            PrintSetting.UpdateFrom(source.PrintSetting);
            SecurePrintingToken = source.SecurePrintingToken;
            SecurePrintingMode = source.SecurePrintingMode;

            if (copyMode != LantavoCopyContentMode.DuringJobReconstruction)
            {
                // With preserveTemplate, the TemplateFile bit comes from this item while the other
                // bits come from the source. If the target is a template and the source is not,
                // the result is source | TemplateFile. If the target is not a template and the
                // source is, the bit is cleared.
                if (!preserveTemplate)
                {
                    JobType = source.JobType;
                }
                else if (JobType.HasFlag(LantavoJobTypes.TemplateFile))
                {
                    JobType = source.JobType | LantavoJobTypes.TemplateFile;
                }
                else
                {
                    JobType = source.JobType & ~LantavoJobTypes.TemplateFile;
                }

                // JobPreviewFile is always cleared after the copy, whatever the source carried and
                // whichever branch ran above.
                JobType &= ~LantavoJobTypes.JobPreviewFile;
            }

            if (copyMode != LantavoCopyContentMode.FromTemplate)
            {
                JobTitle = source.JobTitle;
                if (copyMode != LantavoCopyContentMode.AllExceptAccounting)
                {
                    // An accounting setting is created when missing and given this item's
                    // Providers. It receives the source's content only when the source has one;
                    // otherwise the new or existing setting keeps its own values.
                    if (AccountingSetting == null)
                    {
                        AccountingSetting = new LantavoAccountingSetting();
                    }
                    AccountingSetting.Providers = Providers;
                    if (source.AccountingSetting != null)
                    {
                        AccountingSetting.CopyContentFrom(source.AccountingSetting);
                    }
                }
            }
        }

        /// <summary>
        ///     Clean up all dependencies on the job for garbage collection.
        /// </summary>
        public void Cleanup()
        {
            // Detaches the SetCount rule handler that AdditionalDeserializedMethod attached, so
            // later property changes no longer adjust SetCollate.
            PropertyChanged -= LantavoJobItem_PropertyChanged;

            if (JobFiles != null)
            {
                // Iterates over a snapshot because the loop removes from JobFiles. Each single
                // removal runs the fixup handler, which clears JobItem on the file, and
                // JobFiles_CollectionChanged, which drops that file's pages from JobPages. Only
                // then is the file's own Cleanup called.
                foreach (var jobFile in JobFiles.ToList())
                {
                    JobFiles.Remove(jobFile);
                    jobFile.Cleanup();
                }
            }
        }
        #endregion

        /// <summary>
        /// All three parent accessors return null because the job item is the root of the graph.
        /// </summary>
        public string ParentForeignKey
        {
            get { return null; }
        }

        public long? ParentId
        {
            get { return null; }
        }

        public object ParentObject
        {
            get { return null; }
        }

        public LantavoJobItem DeepCloneWithoutParent()
        {
            // The clone comes from LantavoNewTools.DeepClone, cast back to this type. With no
            // parent above a job item, there is nothing to strip.
            return (LantavoJobItem) LantavoNewTools.DeepClone(this);
        }

        public LantavoJobItem DeepCloneWithParentStub()
        {
            // A root has no parent to stub, so this returns the same kind of clone as
            // DeepCloneWithoutParent.
            return DeepCloneWithoutParent();
        }

        public override string ToString()
        {
            // A null JobTitle concatenates as an empty string, so Id 42 with no title gives "
            // (JobID=42)".
            return JobTitle + " (JobID=" + Id + ")";
        }

        #region ILantavoEntity

        /// <summary>
        /// Two items count as equal here when their Ids match, regardless of content.
        /// Synchronisation code can use it to pair up jobs.
        /// </summary>
        public static readonly IEqualityComparer<LantavoJobItem> IdComparer =
            new LantavoTransformationComparer<LantavoJobItem, Int64>(x => x.Id);

        #endregion

        #region NonPersistent Properties

        public static string ParentNavigationPropertyNameStatic { get; } = null;

        /// <summary>
        /// Lists the direct child navigations of the root. nameof keeps AccountingSetting in step
        /// with renames of the property.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>
        {
            JobFilesPropertyName,
            nameof(AccountingSetting),
        };

        /// <summary>
        /// Gives dotted navigation paths from this root, listing every intermediate level
        /// separately, for example "JobFiles.JobPages.JobAreas" before its longer extensions.
        /// nameof keeps each segment tied to the real property names. The job's own JobPages list
        /// is not among them; pages are reached through JobFiles.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>
        {
            JobFilesPropertyName,
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.JobPanels),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.JobPanels) + "." + nameof(LantavoJobPanel.JobObjects),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.JobPanels) + "." + nameof(LantavoJobPanel.JobObjects) + "." + nameof(LantavoJobObject.CostTrackingData),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.JobPanels) + "." + nameof(LantavoJobPanel.JobObjects) + "." + nameof(LantavoJobObject.CostTrackingData) + "." + nameof(LantavoCostTrackingData.PlaneCoverages),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.HpglSetting),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.HpglSetting) + "." + nameof(LantavoHpglSetting.HpglPens),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.ColorExchange),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.GreyCorrection),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.ColorExchange),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.GreyCorrection),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.ColorExchange),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.GreyCorrection),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.ColorExchange),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.GreyCorrection),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.ColorExchange),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.GreyCorrection),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PsSetting),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail) + "." + nameof(LantavoFileDetail.PageDetails),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail) + "." + nameof(LantavoFileDetail.PageDetails) + "." + nameof(LantavoPageDetail.ColorSpaceInfos),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail) + "." + nameof(LantavoFileDetail.PageDetails) + "." + nameof(LantavoPageDetail.PageGraphicsEngineError),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail) + "." + nameof(LantavoFileDetail.PageDetails) + "." + nameof(LantavoPageDetail.PageGraphicsEngineError) + "." + nameof(LantavoGraphicsEngineError.SetupStringKeyValues),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail) + "." + nameof(LantavoFileDetail.FileGraphicsEngineError),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail) + "." + nameof(LantavoFileDetail.FileGraphicsEngineError) + "." + nameof(LantavoGraphicsEngineError.SetupStringKeyValues),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.ColorExchange),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.GreyCorrection),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.ColorExchange),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.GreyCorrection),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.SharpSmooth),
            nameof(AccountingSetting),
            nameof(AccountingSetting) + "." + nameof(LantavoAccountingSetting.AccountingValues)
        };

        /// <summary>
        /// Holds only paths that end a branch of the full list, such as
        /// "AccountingSetting.AccountingValues" instead of both it and "AccountingSetting". The
        /// shorter prefixes are left implied by the longer paths.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>
        {
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.JobPanels) + "." + nameof(LantavoJobPanel.JobObjects) + "." + nameof(LantavoJobObject.CostTrackingData) + "." + nameof(LantavoCostTrackingData.PlaneCoverages),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.HpglSetting) + "." + nameof(LantavoHpglSetting.HpglPens),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainGray) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainBlack) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainRgb) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainCmyk) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PrintQualitySetting) + "." + nameof(LantavoPrintQualitySetting.FilterChainLab) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.JobPages) + "." + nameof(LantavoJobPage.JobAreas) + "." + nameof(LantavoJobArea.PsSetting),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail) + "." + nameof(LantavoFileDetail.PageDetails) + "." + nameof(LantavoPageDetail.ColorSpaceInfos),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail) + "." + nameof(LantavoFileDetail.PageDetails) + "." + nameof(LantavoPageDetail.PageGraphicsEngineError) + "." + nameof(LantavoGraphicsEngineError.SetupStringKeyValues),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.FileDetail) + "." + nameof(LantavoFileDetail.FileGraphicsEngineError) + "." + nameof(LantavoGraphicsEngineError.SetupStringKeyValues),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainColor) + "." + nameof(LantavoFilterChain.SharpSmooth),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.ColorExchange) + "." + nameof(LantavoFilterColorExchange.ColorExchanges),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.GreyCorrection) + "." + nameof(LantavoFilterGreyCorrection.GreyCorrections),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.ModifyMonochrome),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.SnapGrey),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.SnapBlackWhite),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.AutoThreshold),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.GammaAdjust),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.BlackWhitePoint),
            JobFilesPropertyName + "." + nameof(LantavoJobFile.ScanSetting)+ "." + nameof(LantavoScanSetting.FilterChainMono) + "." + nameof(LantavoFilterChain.SharpSmooth),
            nameof(AccountingSetting) + "." + nameof(LantavoAccountingSetting.AccountingValues)
        };

        #endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Each notification goes through the Raise extension with this item as sender and a
            // new PropertyChangedEventArgs carrying the given name.
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Serialization Helpers

        /// <summary>
        /// This is the guard read by FixupOnJobFilesCollectionChanged and FixupJobPages. The
        /// private setter lets only the serialization callbacks below change it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // OnDeserializing runs before the serializer assigns any member, so the fixup handlers
            // are muted while collections are filled from stored data.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Only clears the flag. Status, handlers and validations still need InitializeManually
            // or InitializeManuallyRecursively.
            IsDeserializing = false;
        }

        private void AdditionalDeserializedMethod(StreamingContext context)
        {
            try
            {
                // The base-class initialization runs first, so the later steps work on fully
                // set-up properties and fields.
                InitializePropertiesAndFields(true);

                CalculatePreparationStatus();

                // The SetCount rule handler is attached here and removed in Cleanup.
                PropertyChanged += LantavoJobItem_PropertyChanged;

                InitializeJobValidation();
            }
            catch (Exception ex)
            {
                // Any failure is traced and swallowed, and it skips the steps after it. For
                // example, an exception in CalculatePreparationStatus leaves the SetCount rule
                // handler unattached and the validations uninitialized.
                LantavoTracer.TraceException(ex);
            }
        }
        #endregion
    }
}
