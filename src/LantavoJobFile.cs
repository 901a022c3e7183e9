using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
#if !PORTABLE
using System.ComponentModel.DataAnnotations.Schema;
#endif
using System.Linq;
using System.Threading;
using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// LantavoJobFile object.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoJobPage))]
    [KnownType(typeof(LantavoJobItem))]
    [KnownType(typeof(LantavoFileDetail))]
    [KnownType(typeof(LantavoScanSetting))]
    public class LantavoJobFile : LantavoUnitaryJobPropertiesBase, ILantavoJobCreationListItem, ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem>,
        INotifyPropertyChanged, ILantavoCleanup, ILantavoDeepCloneWithoutParent<LantavoJobFile>, ILantavoJobDefinitionEntity<LantavoJobFile>, ILantavoJobDefinitionEntity,
        ILantavoValueEquatable<LantavoJobFile>, ILantavoValueEqualizable<LantavoJobFile>, ILantavoEntityId, ILantavoEntityId<long>
    {
        private const char DirectorySeparatorChar = '\\';
        private bool _originalFileNameSimpleBlockGuard;

        #region Portable Members

        #region Member Declarations

        public const string JobItemPropertyName = "JobItem";
        public const string JobPagesPropertyName = "JobPages";
        public const string FileDetailPropertyName = "FileDetail";
        public const string ScanSettingPropertyName = "ScanSetting";

        private int _jobValidationsInitialized;
        private object _jobValidationsLock = null;
        private LantavoSimpleCheckCollection _jobValidations;

        public const string IsPlaceholderItemPropertyName = "IsPlaceholderItem";
        private bool _isPlaceholderItem = false;
        private string _thumbnailPathForFile;

        public const string ThumbnailPathForFilePropertyName = "ThumbnailPathForFile";

        private int _preparationProgress = 0;

        public const string PreparationProgressPropertyName = "PreparationProgress";
        private LantavoPreparationStatuses _preparationStatus;
        public const string PreparationStatusPropertyName = "PreparationStatus";
        private LantavoCompletedMultipleJobObject _completedPageDetails;
        public const string CompletedPageDetailsPropertyName = "CompletedPageDetails";
        private string _simplePreviewPathForFile;

        public const string SimplePreviewPathForFilePropertyName = "SimplePreviewPathForFile";
        private bool _cleanedUp = false;
        public const string CleanedUpPropertyName = "CleanedUp";

        private string _originalFileNameOnly;
        public const string OriginalFileNameOnlyPropertyName = "OriginalFileNameOnly";

        private string _originalFileExtensionOnly;
        public const string OriginalFileExtensionOnlyPropertyExtension = "OriginalFileExtensionOnly";

        private string _originalDirectoryNameOnly;
        public const string OriginalDirectoryNameOnlyPropertyName = "OriginalDirectoryNameOnly";

        public const string ParentForeignKeyStatic = "JobItem_Id";

        #endregion

        #region Member Properties

        private object JobValidationsLock
        {
            get { return _jobValidationsLock ?? (_jobValidationsLock = new object()); }
        }

        public LantavoSimpleCheckCollection JobValidations
        {
            get
            {
                if (_jobValidations == null)
                {
                    lock (JobValidationsLock)
                    {
                        if (_jobValidations == null)
                        {
                            _jobValidations = new LantavoSimpleCheckCollection(DisplayName);
                        }
                    }
                }
                return _jobValidations;
            }
        }

        public bool IsPlaceholderItem
        {
            get { return _isPlaceholderItem; }
            private set
            {
                if (_isPlaceholderItem != value)
                {
                    _isPlaceholderItem = value;
                    RaisePropertyChanged(IsPlaceholderItemPropertyName);
                }
            }
        }

        public string ThumbnailPathForFile
        {
            get
            {
                var providers = Providers;
                if (providers?.PreviewProvider != null && FileDetail != null)
                {
                    providers.PreviewProvider.RequestPreview(FileDetail, 0, LantavoStandardPreviewSize.Page, path => { ThumbnailPathForFile = path; });
                    if (_thumbnailPathForFile == null)
                    {
                        _thumbnailPathForFile = providers.PreviewProvider.GetDefaultPreviewPath(LantavoStandardPreviewSize.Page);
                    }
                }
                return _thumbnailPathForFile;
            }
            private set
            {
                if (_thumbnailPathForFile != value)
                {
                    _thumbnailPathForFile = value;
                    RaisePropertyChanged(ThumbnailPathForFilePropertyName);
                }
            }
        }

        public int PreparationProgress
        {
            get { return _preparationProgress; }
            set
            {
                if (_preparationProgress != value)
                {
                    _preparationProgress = value;
                    RaisePropertyChanged(PreparationProgressPropertyName);
                }
            }
        }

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

        public LantavoCompletedMultipleJobObject CompletedPageDetails
        {
            get
            {
                if (_completedPageDetails == null)
                {
                    _completedPageDetails = LantavoCompletedMultipleJobObject.CreateUnknown();
                }
                return _completedPageDetails;
            }
            set
            {
                if (value != null)
                {
                    _completedPageDetails = value;
                    RaisePropertyChanged(CompletedPageDetailsPropertyName);
                }
            }
        }

        public string SimplePreviewPathForFile
        {
            get
            {
                var providers = Providers;
                if (providers?.PreviewProvider != null && FileDetail != null && string.IsNullOrWhiteSpace(_simplePreviewPathForFile))
                {
                    providers.PreviewProvider.RequestPreview(FileDetail, 0, LantavoStandardPreviewSize.Simple, path => { SimplePreviewPathForFile = path; });
                    if (_simplePreviewPathForFile == null)
                    {
                        _simplePreviewPathForFile = providers.PreviewProvider.GetDefaultPreviewPath(LantavoStandardPreviewSize.Simple);
                    }
                }
                return _simplePreviewPathForFile;
            }
            private set
            {
                if (_simplePreviewPathForFile != value)
                {
                    _simplePreviewPathForFile = value;
                    RaisePropertyChanged(SimplePreviewPathForFilePropertyName);
                }
            }
        }

        public bool CleanedUp
        {
            get { return _cleanedUp; }
            private set
            {
                if (_cleanedUp != value)
                {
                    _cleanedUp = value;
                    RaisePropertyChanged(CleanedUpPropertyName);
                }
            }
        }

        public string OriginalFileNameOnly
        {
            get { return _originalFileNameOnly; }
            set
            {
                if (_originalFileNameOnly != value)
                {
                    _originalFileNameOnly = value;
                    RaisePropertyChanged(OriginalFileNameOnlyPropertyName);
                }
            }
        }

        public string OriginalFileExtensionOnly
        {
            get { return _originalFileExtensionOnly; }
            set
            {
                if (_originalFileExtensionOnly != value)
                {
                    _originalFileExtensionOnly = value;
                    RaisePropertyChanged(OriginalFileExtensionOnlyPropertyExtension);
                }
            }
        }

        public string OriginalDirectoryNameOnly
        {
            get { return _originalDirectoryNameOnly; }
            set
            {
                if (_originalDirectoryNameOnly != value)
                {
                    _originalDirectoryNameOnly = value;
                    RaisePropertyChanged(OriginalDirectoryNameOnlyPropertyName);
                }
            }
        }

        public override ILantavoJobCreationListItem Parent => JobItem;

        protected override string ActualParentPropertyName => JobItemPropertyName;

        public override System.Collections.Generic.IEnumerable<ILantavoJobCreationListItem> Children => JobPages;

        protected override string ActualChildrenPropertyName => JobPagesPropertyName;

        #endregion

        #region Member Methods

        protected override void InitializeAdditionalPropertiesAndFields()
        {
            base.InitializeAdditionalPropertiesAndFields();
            _completedPageDetails = LantavoCompletedMultipleJobObject.CreateUnknown();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        protected override void SubscribeAdditionalChildrenRelatedEvents()
        {
            base.SubscribeAdditionalChildrenRelatedEvents();

            if (LantavoServerSetting.ApplicationDoesJobValidation)
            {
                JobPages.CollectionChanged += JobPages_CollectionChanged;
            }
            PropertyChanged += Data_PropertyChanged;
        }

        private void UpdateFromOriginalFileName()
        {
            if (!_originalFileNameSimpleBlockGuard)
            {
                try
                {
                    _originalFileNameSimpleBlockGuard = true;
                    if (!string.IsNullOrWhiteSpace(OriginalFileName))
                    {
                        OriginalFileExtensionOnly = System.IO.Path.GetExtension(OriginalFileName);
                        OriginalFileNameOnly = System.IO.Path.GetFileNameWithoutExtension(OriginalFileName);
                        OriginalDirectoryNameOnly = System.IO.Path.GetDirectoryName(OriginalFileName);
                    }
                }
                finally
                {
                    _originalFileNameSimpleBlockGuard = false;
                }
            }
        }

        private void UpdateToOriginalFileName()
        {
            if (!_originalFileNameSimpleBlockGuard)
            {
                try
                {
                    _originalFileNameSimpleBlockGuard = true;
                    OriginalFileName = OriginalDirectoryNameOnly + DirectorySeparatorChar + OriginalFileNameOnly + OriginalFileExtensionOnly;
                }
                finally
                {
                    _originalFileNameSimpleBlockGuard = false;
                }
            }
        }

        private void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case OriginalFileNameOnlyPropertyName:
                    case OriginalDirectoryNameOnlyPropertyName:
                    case OriginalFileExtensionOnlyPropertyExtension:
                        {
                            UpdateToOriginalFileName();
                            break;
                        }
                    case nameof(OriginalFileName):
                        {
                            UpdateFromOriginalFileName();
                            break;
                        }
                    case PreparationStatusPropertyName:
                        {
                            if (PreparationStatus == LantavoPreparationStatuses.FileFinished && JobPages != null)
                            {
                                foreach (var p in JobPages)
                                {
                                    if (p?.JobAreas != null)
                                    {
                                        foreach (var a in p.JobAreas)
                                        {
                                            a.CalculateEffectiveScalingPlacement(true);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case ScanSettingPropertyName:
                    case ProvidersPropertyName:
                        {
                            if (ScanSetting != null)
                            {
                                ScanSetting.Providers = Providers;
                            }
                            break;
                        }
                }
            }
            catch (System.Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        private void JobPages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (LantavoServerSetting.ApplicationDoesJobValidation)
                {
                    if (e.OldItems != null)
                    {
                        foreach (var jobPage in e.OldItems.OfType<LantavoJobPage>())
                        {
                            JobValidations.RemoveChildList(jobPage.JobValidations);
                        }
                    }
                    if (e.NewItems != null)
                    {
                        foreach (var jobPage in e.NewItems.OfType<LantavoJobPage>())
                        {
                            JobValidations.TryAddChildList(jobPage.JobValidations);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        public void InitializeManuallyRecursively()
        {
            InitializeManuallyRecursively(default(StreamingContext));
        }

        public void InitializeManuallyRecursively(StreamingContext context)
        {
            foreach (LantavoJobPage jobPage in JobPages)
            {
                jobPage.InitializeManuallyRecursively(context);
            }
            InitializeManually(context);
        }

        public virtual void InitializeManually(StreamingContext context)
        {
            AdditionalDeserializedMethod(context);
        }

        public IEnumerable<LantavoJobArea> AllJobAreas()
        {
            return JobPages.SelectMany(x => x.JobAreas);
        }

        public IEnumerable<LantavoJobPanel> AllJobPanels()
        {
            return JobPages.SelectMany(x => x.JobAreas).SelectMany(x => x.JobPanels);
        }

        public IEnumerable<LantavoJobObject> AllJobObjects()
        {
            return JobPages.SelectMany(x => x.JobAreas).SelectMany(x => x.JobPanels).SelectMany(x => x.JobObjects);
        }

        public void MergeJobFileIntoJobFile(LantavoJobFile newJobFile)
        {
            if (newJobFile == null)
            {
                throw new ArgumentNullException(nameof(newJobFile));
            }
            DisplayName = newJobFile.DisplayName;
            if (newJobFile.OriginalFileName != null)
            {
                OriginalFileName = newJobFile.OriginalFileName;
            }
            else
            {
                LantavoTracer.TraceWarning($"'{nameof(newJobFile)}.{nameof(OriginalFileName)}' is null. value does not get applied to '{nameof(OriginalFileName)}'.");
            }
            FileFingerprint = newJobFile.FileFingerprint;
            FileDetail = newJobFile.FileDetail;
            foreach (var newJobPage in newJobFile.JobPages.ToArray())
            {
                if (!JobPages.Any(x => x.PageIndex == newJobPage.PageIndex))
                {
                    JobPages.Add(newJobPage);
                }
            }
            FixJobPagesCollection();
            AdjustPreparationProgressRelatedPropertiesFromFileDetail();
        }

        public void MergeJobPageIntoJobFile(LantavoJobPage newJobPage, LantavoPageDetail newPageDetail)
        {
            if (newPageDetail != null)
            {
                FileDetail.PageDetails.Add(newPageDetail);
            }
            if (!JobPages.Any(x => x.PageIndex == newJobPage.PageIndex))
            {
                JobPages.Add(newJobPage);
            }
            FixJobPagesCollection();
            AdjustPreparationProgressRelatedPropertiesFromFileDetail();
        }

        private void FixJobPagesCollection()
        {
            //Make sure there are no placeholder pages after (possibly) real pages.
            var placeholderPages = JobPages.Where(x => x.PlaceholderSetting != null).ToList();
            if (placeholderPages.Count() < JobPages.Count)
            {
                foreach (var placeholderPage in placeholderPages)
                {
                    JobPages.Remove(placeholderPage);
                }
            }
        }

        public void AdjustPreparationProgressRelatedPropertiesFromFileDetail()
        {
            if (FileDetail != null)
            {
                CompletedPageDetails.Total = FileDetail.TotalNumberOfPages;
                CompletedPageDetails.Completed = FileDetail.PageDetails.Count;
                var pagesFraction = (CompletedPageDetails.Total == 0) ? 1.0 : (double)CompletedPageDetails.Completed / CompletedPageDetails.Total;
                PreparationProgress = 50 + (int)(50.0 * pagesFraction);
            }
            else
            {
                CompletedPageDetails.Total = -1;
                CompletedPageDetails.Completed = 0;
                PreparationProgress = 0;
            }
        }

        public bool SetPreparationStatusFinished()
        {
            PreparationStatus = LantavoPreparationStatuses.FileFinished;
            return true;
        }

        #region ICopyWithMode Members

        public void CopyContentFrom(LantavoJobFile source)
        {
            CopyContentFrom(source, LantavoCopyContentMode.All);
        }

        public void CopyContentFrom(LantavoJobFile source, LantavoCopyContentMode copyMode)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }
            if (copyMode != LantavoCopyContentMode.FromTemplate)
            {
                DisplayName = source.DisplayName;
                DisplayNumber = source.DisplayNumber;
            }
            DoContinuousPrint = source.DoContinuousPrint;
            if (copyMode != LantavoCopyContentMode.DuringJobReconstruction)
            {
                if (copyMode != LantavoCopyContentMode.FromTemplate)
                {
                    if (source.OriginalFileName != null)
                    {
                        OriginalFileName = source.OriginalFileName;
                    }
                    else
                    {
                        LantavoTracer.TraceWarning($"'{nameof(source)}.{nameof(OriginalFileName)}' is null. value does not get applied to '{nameof(OriginalFileName)}'.");
                    }
                    FileFingerprint = source.FileFingerprint;
                }
                FileIndex = source.FileIndex;
            }
            if (source.CompletedPageDetails != null)
            {
                if (CompletedPageDetails == null)
                {
                    CompletedPageDetails = LantavoCompletedMultipleJobObject.CreateUnknown();
                }
                CompletedPageDetails.UpdateFrom(source.CompletedPageDetails);
            }
            if (source.ScanSetting != null)
            {
                if (ScanSetting == null)
                {
                    ScanSetting = new LantavoScanSetting();
                }
                ScanSetting.CopyContentFrom(source.ScanSetting);
            }
        }

        #endregion

        #region ILantavoCleanup members

        public void Cleanup()
        {
            if (JobPages != null)
            {
                var pageSnapshot = JobPages.ToList();
                CleanedUp = true;
                foreach (LantavoJobPage jobPage in pageSnapshot)
                {
                    jobPage.Cleanup();
                    JobPages.Remove(jobPage);
                }
            }
            PropertyChanged -= Data_PropertyChanged;
        }

        #endregion

        #region ILantavoJobDefinitionEntity Members

        public string ParentForeignKey => ParentForeignKeyStatic;

        public long? ParentId => JobItem?.Id;

        public object ParentObject => JobItem;

        #endregion

        #region ILantavoDeepClone Members

        public LantavoJobFile DeepCloneWithoutParent()
        {
            // Leaving the item takes this file's pages out of JobItem.JobPages; the file and those
            // pages are put back at their former indexes, so the original stays as it was.
            var parent = JobItem;
            var fileIndex = parent?.JobFiles.IndexOf(this) ?? -1;
            var jobPages = parent?.JobPages.ToList();
            JobItem = null;
            var res = this.DeepClone();
            if (fileIndex >= 0)
            {
                parent.JobFiles.Insert(fileIndex, this);
                for (var i = 0; i < jobPages.Count; i++)
                {
                    if (!parent.JobPages.Contains(jobPages[i]))
                    {
                        parent.JobPages.Insert(i, jobPages[i]);
                    }
                }
            }
            JobItem = parent;
            return res;
        }

        public LantavoJobFile DeepCloneWithParentStub()
        {
            var res = DeepCloneWithoutParent();
            if (res != null && JobItem != null)
            {
                res.JobItem = new LantavoJobItem { Id = JobItem.Id };
            }
            return res;
        }

        #endregion

        #endregion

        #region Portable Methods

        public override string ToString()
        {
            return DisplayName + (JobItem == null ? "" : (", " + JobItem.ToString()));
        }

        private void InitializeJobValidation()
        {
            if (LantavoServerSetting.ApplicationDoesJobValidation && Interlocked.Exchange(ref _jobValidationsInitialized, 1) == 0)
            {
                foreach (LantavoJobPage jobPage in JobPages)
                {
                    JobValidations.TryAddChildList(jobPage.JobValidations);
                }
            }
        }

        #endregion
        #endregion
        #region Database Members

        public static readonly IEqualityComparer<LantavoJobFile> IdComparer = new LantavoTransformationComparer<LantavoJobFile, long>(x => x.Id);

        public LantavoJobFile()
        {
            _jobPages = new LantavoTrackableCollection<LantavoJobPage>();
            _jobPages.CollectionChanged += FixupOnJobPagesCollectionChanged;
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoJobFile>();
            AdditionalLantavoJobFileInitialization();
        }

        private void AdditionalLantavoJobFileInitialization()
        {
            _displayName = string.Empty;
            _originalFileName = string.Empty;
        }

        #region zTemplate_LantavoDatabaseLayer

        public static string ParentNavigationPropertyNameStatic { get; } = JobItemPropertyName;

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string> { JobPagesPropertyName, FileDetailPropertyName, ScanSettingPropertyName };

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetailStatic { get; } = new List<string> { JobPagesPropertyName, ScanSettingPropertyName };

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>
        {
            "JobPages",
            "JobPages.JobAreas",
            "JobPages.JobAreas.JobPanels",
            "JobPages.JobAreas.JobPanels.JobObjects",
            "JobPages.JobAreas.JobPanels.JobObjects.CostTrackingData",
            "JobPages.JobAreas.JobPanels.JobObjects.CostTrackingData.PlaneCoverages",
            "JobPages.JobAreas.HpglSetting",
            "JobPages.JobAreas.HpglSetting.HpglPens",
            "JobPages.JobAreas.PrintQualitySetting",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ColorExchange",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GreyCorrection",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SharpSmooth",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ColorExchange",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GreyCorrection",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SharpSmooth",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ColorExchange",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GreyCorrection",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SharpSmooth",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ColorExchange",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GreyCorrection",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SharpSmooth",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ColorExchange",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GreyCorrection",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SharpSmooth",
            "JobPages.JobAreas.PsSetting",
            "FileDetail",
            "FileDetail.PageDetails",
            "FileDetail.PageDetails.ColorSpaceInfos",
            "FileDetail.PageDetails.PageGraphicsEngineError",
            "FileDetail.PageDetails.PageGraphicsEngineError.SetupStringKeyValues",
            "FileDetail.FileGraphicsEngineError",
            "FileDetail.FileGraphicsEngineError.SetupStringKeyValues",
            "ScanSetting",
            "ScanSetting.FilterChainColor",
            "ScanSetting.FilterChainColor.ColorExchange",
            "ScanSetting.FilterChainColor.ColorExchange.ColorExchanges",
            "ScanSetting.FilterChainColor.GreyCorrection",
            "ScanSetting.FilterChainColor.GreyCorrection.GreyCorrections",
            "ScanSetting.FilterChainColor.ModifyMonochrome",
            "ScanSetting.FilterChainColor.SnapGrey",
            "ScanSetting.FilterChainColor.SnapBlackWhite",
            "ScanSetting.FilterChainColor.AutoThreshold",
            "ScanSetting.FilterChainColor.GammaAdjust",
            "ScanSetting.FilterChainColor.BlackWhitePoint",
            "ScanSetting.FilterChainColor.SharpSmooth",
            "ScanSetting.FilterChainMono",
            "ScanSetting.FilterChainMono.ColorExchange",
            "ScanSetting.FilterChainMono.ColorExchange.ColorExchanges",
            "ScanSetting.FilterChainMono.GreyCorrection",
            "ScanSetting.FilterChainMono.GreyCorrection.GreyCorrections",
            "ScanSetting.FilterChainMono.ModifyMonochrome",
            "ScanSetting.FilterChainMono.SnapGrey",
            "ScanSetting.FilterChainMono.SnapBlackWhite",
            "ScanSetting.FilterChainMono.AutoThreshold",
            "ScanSetting.FilterChainMono.GammaAdjust",
            "ScanSetting.FilterChainMono.BlackWhitePoint",
            "ScanSetting.FilterChainMono.SharpSmooth"
            };

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>
        {
            "JobPages.JobAreas.JobPanels.JobObjects.CostTrackingData.PlaneCoverages",
            "JobPages.JobAreas.HpglSetting.HpglPens",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainGray.SharpSmooth",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainBlack.SharpSmooth",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainRgb.SharpSmooth",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainCmyk.SharpSmooth",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ColorExchange.ColorExchanges",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GreyCorrection.GreyCorrections",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.ModifyMonochrome",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SnapGrey",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SnapBlackWhite",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.AutoThreshold",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.GammaAdjust",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.BlackWhitePoint",
            "JobPages.JobAreas.PrintQualitySetting.FilterChainLab.SharpSmooth",
            "JobPages.JobAreas.PsSetting",
            "FileDetail.PageDetails.ColorSpaceInfos",
            "FileDetail.PageDetails.PageGraphicsEngineError.SetupStringKeyValues",
            "FileDetail.FileGraphicsEngineError.SetupStringKeyValues",
            "ScanSetting.FilterChainColor.ColorExchange.ColorExchanges",
            "ScanSetting.FilterChainColor.GreyCorrection.GreyCorrections",
            "ScanSetting.FilterChainColor.ModifyMonochrome",
            "ScanSetting.FilterChainColor.SnapGrey",
            "ScanSetting.FilterChainColor.SnapBlackWhite",
            "ScanSetting.FilterChainColor.AutoThreshold",
            "ScanSetting.FilterChainColor.GammaAdjust",
            "ScanSetting.FilterChainColor.BlackWhitePoint",
            "ScanSetting.FilterChainColor.SharpSmooth",
            "ScanSetting.FilterChainMono.ColorExchange.ColorExchanges",
            "ScanSetting.FilterChainMono.GreyCorrection.GreyCorrections",
            "ScanSetting.FilterChainMono.ModifyMonochrome",
            "ScanSetting.FilterChainMono.SnapGrey",
            "ScanSetting.FilterChainMono.SnapBlackWhite",
            "ScanSetting.FilterChainMono.AutoThreshold",
            "ScanSetting.FilterChainMono.GammaAdjust",
            "ScanSetting.FilterChainMono.BlackWhitePoint",
            "ScanSetting.FilterChainMono.SharpSmooth"
            };
        #endregion

        #region Member Properties

        private long _id;
        [DataMember]
        public long Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        private bool _doContinuousPrint;
        [DataMember]
        public bool DoContinuousPrint
        {
            get { return _doContinuousPrint; }
            set
            {
                if (_doContinuousPrint != value)
                {
                    _doContinuousPrint = value;
                    RaisePropertyChanged(nameof(DoContinuousPrint));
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
                    RaisePropertyChanged(nameof(DisplayNumber));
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
                    RaisePropertyChanged(nameof(DisplayName));
                }
            }
        }

        private short _fileIndex;
        [DataMember]
        public short FileIndex
        {
            get { return _fileIndex; }
            set
            {
                if (_fileIndex != value)
                {
                    _fileIndex = value;
                    RaisePropertyChanged(nameof(FileIndex));
                }
            }
        }

        private string _originalFileName;
        [DataMember]
        public string OriginalFileName
        {
            get { return _originalFileName; }
            set
            {
                if (_originalFileName != value)
                {
                    _originalFileName = value;
                    RaisePropertyChanged(nameof(OriginalFileName));
                }
            }
        }

        private string _fileFingerprint;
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

        private LantavoTrackableCollection<LantavoJobPage> _jobPages;
        [DataMember]
        public LantavoTrackableCollection<LantavoJobPage> JobPages
        {
            get
            {
                if (_jobPages == null)
                {
                    _jobPages = new LantavoTrackableCollection<LantavoJobPage>();
                    _jobPages.CollectionChanged += FixupOnJobPagesCollectionChanged;
                }
                return _jobPages;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                if (!ReferenceEquals(_jobPages, value))
                {
                    if (_jobPages != null)
                    {
                        _jobPages.CollectionChanged -= FixupOnJobPagesCollectionChanged;
                    }
                    _jobPages = value;
                    if (_jobPages != null)
                    {
                        _jobPages.CollectionChanged += FixupOnJobPagesCollectionChanged;
                    }

                    RaisePropertyChanged(JobPagesPropertyName);
                }
            }
        }

        private LantavoJobItem _jobItem;
        [DataMember]
        public LantavoJobItem JobItem
        {
            get { return _jobItem; }
            set
            {
                if (!ReferenceEquals(_jobItem, value))
                {
                    var previousValue = _jobItem;
                    _jobItem = value;
                    FixupJobItem(previousValue);
                    RaisePropertyChanged(JobItemPropertyName);
                }
            }
        }

        private LantavoFileDetail _fileDetail;
        [DataMember]
        public LantavoFileDetail FileDetail
        {
            get { return _fileDetail; }
            set
            {
                if (!ReferenceEquals(_fileDetail, value))
                {
                    var previousValue = _fileDetail;
                    _fileDetail = value;
                    FixupFileDetail(previousValue);
                    RaisePropertyChanged(FileDetailPropertyName);
                }
            }
        }

        private LantavoScanSetting _scanSetting;
        [DataMember]
        public LantavoScanSetting ScanSetting
        {
            get { return _scanSetting; }
            set
            {
                if (!ReferenceEquals(_scanSetting, value))
                {
                    var previousValue = _scanSetting;
                    _scanSetting = value;
                    FixupScanSetting(previousValue);
                    RaisePropertyChanged(ScanSettingPropertyName);
                }
            }
        }

        #endregion

        #region Member Methods

        private void FixupJobItem(LantavoJobItem previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
            if (previousValue != null && previousValue.JobFiles.Contains(this))
            {
                previousValue.JobFiles.Remove(this);
            }
            if (JobItem != null && !JobItem.JobFiles.Contains(this))
            {
                JobItem.JobFiles.Add(this);
            }
        }

        private void FixupFileDetail(LantavoFileDetail previousValue)
        {
        }

        private void FixupScanSetting(LantavoScanSetting previousValue)
        {
        }

        private void FixupOnJobPagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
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
                foreach (LantavoJobPage item in e.NewItems)
                {
                    item.JobFile = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (LantavoJobPage item in e.OldItems)
                {
                    if (ReferenceEquals(item.JobFile, this) && (e.NewItems == null || !e.NewItems.Contains(item)))
                    {
                        item.JobFile = null;
                    }
                }
            }
        }

        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (Id <= 0L)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobFile>();
            }
            if (FileDetail != null)
            {
                FileDetail.FixTemporaryIdsOnObjectGraph();
            }
            if (ScanSetting != null)
            {
                ScanSetting.FixTemporaryIdsOnObjectGraph();
            }
            JobPages.CallOnItems(item => item.FixTemporaryIdsOnObjectGraph());
        }

        public virtual bool ValueEquals(LantavoJobFile other, bool ignoreId)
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
            if (!ignoreId && Id != other.Id)
            {
                return false;
            }
            if (DoContinuousPrint != other.DoContinuousPrint)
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
            if (FileIndex != other.FileIndex)
            {
                return false;
            }
            if (OriginalFileName != other.OriginalFileName)
            {
                return false;
            }
            if (FileFingerprint != other.FileFingerprint)
            {
                return false;
            }
            if (FileDetail == null ? other.FileDetail != null : !FileDetail.ValueEquals(other.FileDetail, ignoreId))
            {
                return false;
            }
            if (ScanSetting == null ? other.ScanSetting != null : !ScanSetting.ValueEquals(other.ScanSetting, ignoreId))
            {
                return false;
            }
            if (JobPages == null ? other.JobPages != null : !LantavoEqualityTools.ValueEqualsItemWise(JobPages, other.JobPages, ignoreId))
            {
                return false;
            }
            return true;
        }

        public void ValueEqualizeTo(LantavoJobFile other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            DoContinuousPrint = other.DoContinuousPrint;
            DisplayNumber = other.DisplayNumber;
            DisplayName = other.DisplayName;
            FileIndex = other.FileIndex;
            OriginalFileName = other.OriginalFileName;
            FileFingerprint = other.FileFingerprint;
            FileDetail = LantavoEqualityTools.GetValueEqualized(FileDetail, other.FileDetail, LantavoFileDetail.IdComparer, actionWhenRemoved);
            ScanSetting = LantavoEqualityTools.GetValueEqualized(ScanSetting, other.ScanSetting, LantavoScanSetting.IdComparer, actionWhenRemoved);
            JobPages.UpdateFrom(other.JobPages, LantavoJobPage.IdComparer, (x, y) => x.ValueEqualizeTo(y, actionWhenRemoved), actionWhenRemovedForItemToBeRemoved: actionWhenRemoved);
        }

        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if (exclusion?.Invoke(this) ?? false)
            {
                return;
            }
            initialAction?.Invoke(this);
            parentAction?.Invoke(this, JobItem);
            FileDetail?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            ScanSetting?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            JobPages.CallOnItems(item => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));
            finalAction?.Invoke(this);
        }

        #endregion

        #region zTemplate_Navigation

        public virtual string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesWithoutFileDetailStatic;

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;

        #endregion

        #region zTemplate_INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region zTemplate_Deserialization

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

        private void AdditionalDeserializedMethod(StreamingContext context)
        {
            try
            {
                InitializePropertiesAndFields(true);
                ScanSetting?.InitializeManually(context);
                InitializeJobValidation();
                UpdateFromOriginalFileName();
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        #endregion

        #endregion
    }
}
