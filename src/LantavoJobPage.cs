/*
 * Models one page of a job file in a serializable object graph, linked up to a job file and job
 * item and down to its job areas; fixup methods keep both ends of each link in step, but pause
 * while the data contract serializer fills fields. Property change events drive most behaviour:
 * Data_PropertyChanged reacts to JobFile, PlaceholderSetting, IsInkedArea and PageDetail by
 * re-slotting the page in its job item, checking file indexes, recomputing Dimension and checking
 * fonts. Preview paths, PageDetail and Dimension fill lazily on first read. After deserialization,
 * InitializeManuallyRecursively rebuilds children first, then the page; Cleanup removes the areas
 * and drops the main subscription.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Text;
using System.Reflection;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading;
using De.Lantavo.Common;

using System.Collections.Generic;


namespace De.Lantavo.Common.Model
{
    [KnownType(typeof(LantavoJobFile))]
    [KnownType(typeof(LantavoJobItem))]
    [KnownType(typeof(LantavoJobArea))]
    [DataContract(IsReference = true)]
    public partial class LantavoJobPage : LantavoUnitaryJobPropertiesBase,
                              ILantavoJobCreationListItem,
                              ILantavoCleanup,
                              ILantavoJobDefinitionEntity<LantavoJobPage>
    {
        #region Properties
        /// <summary>
        /// Property name constants are used both when raising notifications and when
        /// Data_PropertyChanged matches e.PropertyName, so renaming a property means changing its
        /// constant too or the reactions silently stop.
        /// </summary>
        public const string JobFilePropertyName = "JobFile";
        public const string JobAreasPropertyName = "JobAreas";
        public const string IsInkedAreaPropertyName = "IsInkedArea";
        public const string PageIndexPropertyName = "PageIndex";

        /// <summary>
        /// This is a constant ThumbnailSize for LANTAVO LantavoJobPage. Changing this constant requires a complete rework 
        /// of our application, you've been warned!
        /// </summary>
        public const LantavoStandardPreviewSize ThumbnailSize = LantavoStandardPreviewSize.Thumbnail;

        /// <summary>
        /// This is a constant SimplePreviewSize for LANTAVO LantavoJobPage. Changing this constant requires a complete rework 
        /// of our applications, you've been warned!
        /// </summary>
        public const LantavoStandardPreviewSize SimplePreviewSize = LantavoStandardPreviewSize.Preview;

        /// <summary>
        /// Besides joining missing font names, this separator also joins the parts of ToString, so
        /// changing it changes both outputs.
        /// </summary>
        private const string MISSING_FONTS_SEPARATOR = ", ";

        private LantavoJobItem _jobItem;
        /// <summary>
        /// Serialized with the page; the matching JobPages list on the item is kept in step by
        /// FixupJobItem, but not while deserializing.
        /// </summary>
        [DataMember]
        public LantavoJobItem JobItem
        {
            get
            {
                return _jobItem;
            }
            set
            {
                // The reference check stops a re-assignment of the same item from running the
                // fixup and raising a change event again.
                if (!ReferenceEquals(_jobItem, value))
                {
                    LantavoJobItem previousValue = _jobItem;
                    _jobItem = value;
                    FixupJobItem(previousValue);
                    RaisePropertyChanged("JobItem");
                }
            }
        }
        /// <summary>
        /// Moves this page from the old item's JobPages to the new one's; the Contains checks keep
        /// the page from being listed twice and stop the add or remove from looping back through a
        /// collection fixup that sets JobItem again.
        /// </summary>
        private void FixupJobItem(LantavoJobItem previousValue)
        {
            // During deserialization the serializer sets both ends of the link itself, so touching
            // the collections here would add duplicates or work on half-built objects.
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.JobPages.Contains(this))
            {
                previousValue.JobPages.Remove(this);
            }

            if (JobItem != null)
            {
                if (!JobItem.JobPages.Contains(this))
                {
                    JobItem.JobPages.Add(this);
                }
            }
        }

        /// <summary>
        /// Falls back to None when the page has no file or the file has no item, so CheckFonts
        /// still runs its checks for pages that are not yet attached.
        /// </summary>
        private LantavoJobTypes JobType
        {
            get { return JobFile?.JobItem?.JobType ?? LantavoJobTypes.None; }
        }

        /// <summary>
        /// Remembers which JobFile instance JobFile_PropertyChanged is attached to, so the handler
        /// can be detached from that exact instance after JobFile has already been replaced.
        /// </summary>
        private LantavoJobFile _lastRegisteredJobFile;

        /// <summary>
        /// Flag for InitializeJobValidation: Interlocked.Exchange sets it to 1 and returns the old
        /// value, so only the first caller sees 0 and links the area validation lists.
        /// </summary>
        private int _jobValidationsInitialized = 0; // 0 == false, 1 == true (we need an int because of Interlocked.Exchange)
        private object _jobValidationsLock;
        private object JobValidationsLock
        {
            // Created on demand, so an instance built by the serializer without running its
            // constructor still gets a lock object.
            get { return _jobValidationsLock ?? (_jobValidationsLock = new object()); }
        }
        private LantavoSimpleCheckCollection _jobValidations;
        public LantavoSimpleCheckCollection JobValidations
        {
            get
            {
                // Double-checked locking: the outer null test avoids taking the lock on every
                // read, the inner one stops two threads that both passed the outer test from each
                // building a collection.
                if (_jobValidations == null)
                {
                    lock (JobValidationsLock)
                    {
                        if (_jobValidations == null)
                        {
                            // The collection takes the DisplayName current at first access and
                            // starts with one missing-fonts check, which CheckFonts later looks up
                            // by its type to write its result.
                            _jobValidations = new LantavoSimpleCheckCollection(DisplayName, this) { LantavoSimpleCheckFactory.CreateSimpleCheckMissingFonts() };
                        }
                    }
                }
                return _jobValidations;
            }
        }
        public const string IsPlaceholderItemPropertyName = "IsPlaceholderItem";
        public const string PlaceholderSettingPropertyName = "PlaceholderSetting";

        /// <summary>
        /// Derived state only: the PlaceholderSetting setter is the one place that changes it,
        /// setting it to true exactly when a setting is present.
        /// </summary>
        public bool IsPlaceholderItem { get; private set; }
        private LantavoJobPagePlaceholderSetting _placeholderSetting;
        public LantavoJobPagePlaceholderSetting PlaceholderSetting
        {
            get
            {
                return _placeholderSetting;
            }
            set
            {
                // Assigning the same instance again returns early, so the handler is not attached
                // twice and no events are raised.
                if (ReferenceEquals(_placeholderSetting, value))
                {
                    return;
                }
                
                // Detaching before replacing matters: a still-attached old setting would keep
                // calling PlaceholderSetting_PropertyChanged for a page it no longer belongs to.
                if (_placeholderSetting != null)
                {
                    _placeholderSetting.PropertyChanged -= PlaceholderSetting_PropertyChanged;
                }

                _placeholderSetting = value;
                
                if (_placeholderSetting != null)
                {
                    _placeholderSetting.PropertyChanged += PlaceholderSetting_PropertyChanged;
                }

                bool isPlaceholderItemChanged = false;
                // Example: assigning a setting to a normal page flips this to true, so both
                // PlaceholderSetting and IsPlaceholderItem are raised; swapping one setting for
                // another raises only PlaceholderSetting.
                bool isPlaceholderItem = _placeholderSetting != null;

                if (IsPlaceholderItem != isPlaceholderItem)
                {
                    IsPlaceholderItem = isPlaceholderItem;
                    isPlaceholderItemChanged = true;
                }

                OnPropertyChanged(PlaceholderSettingPropertyName);
                if (isPlaceholderItemChanged)
                {
                    OnPropertyChanged(IsPlaceholderItemPropertyName);
                }
            }
        }

        public const string ThumbnailPathPropertyName = "ThumbnailPath";
        private string _thumbnailPath;
        public string ThumbnailPath
        {
            get 
            {
                // Each read with a provider and a file detail asks for a preview again; the
                // callback goes through the private setter, so bindings are told when the real
                // path arrives.
                if (Providers?.PreviewProvider != null)
                {
                    if (JobFile != null && JobFile.FileDetail != null)
                    {
                        Providers.PreviewProvider.RequestPreview(JobFile.FileDetail,
                                                                 PageIndex,
                                                                 ThumbnailSize, //un-synchronize GetPreviewPath with the default settings for "ThumbnailSize".
                                                                 path => ThumbnailPath = path);
                    }

                    // no preview available
                    if (_thumbnailPath == null)
                    {
                        _thumbnailPath = Providers.PreviewProvider.GetDefaultPreviewPath(ThumbnailSize);
                    }
                }

                return _thumbnailPath; 
            }
            private set
            {
                if (_thumbnailPath != value)
                {
                    _thumbnailPath = value;
                    RaisePropertyChanged(ThumbnailPathPropertyName);
                }
            }
        }

        public const string SimplePreviewPathPropertyName = "SimplePreviewPath";
        private string _simplePreviewPath;
        public string SimplePreviewPath
        {
            get 
            {
                // Unlike ThumbnailPath, a new preview is only requested while the path is empty,
                // whitespace or still the default one, compared case-insensitively; once a real
                // path is stored, reads just return it.
                if (Providers?.PreviewProvider != null)
                {
                    // ReSharper disable once InvertIf
                    if (string.IsNullOrWhiteSpace(_simplePreviewPath) ||
                        string.Equals(_simplePreviewPath, Providers.PreviewProvider.GetDefaultPreviewPath(SimplePreviewSize), StringComparison.OrdinalIgnoreCase))
                    {
                        if (JobFile?.FileDetail != null)
                        {
                            Providers.PreviewProvider.RequestPreview(JobFile.FileDetail,
                                                                     PageIndex,
                                                                     SimplePreviewSize, //un-synchronize GetPreviewPath with the default settings for "SimplePreviewSize".
                                                                     path => SimplePreviewPath = path);
                        }

                        // no preview available
                        if (_simplePreviewPath == null)
                        {
                            // Stored without notification, like the thumbnail fallback; a later
                            // callback replaces it through the setter and raises the change.
                            _simplePreviewPath = Providers.PreviewProvider.GetDefaultPreviewPath(SimplePreviewSize);
                        }
                    }
                }

                return _simplePreviewPath; 
            }
            private set
            {
                if (_simplePreviewPath != value)
                {
                    _simplePreviewPath = value;
                    RaisePropertyChanged(SimplePreviewPathPropertyName);
                }
            }
        }

        
        public const string DimensionPropertyName = "Dimension";
        LantavoMillimeterSize _dimension;
        /// <summary>
        /// Returns the size of the JobPage. If the page is declared as InkedArea, then the size of the InkedArea will
        /// be returned. If we deal with a placeholder and don't have a concrete PageSetting, then we return us a 
        /// default size for placeholders.
        /// </summary>
        public LantavoMillimeterSize Dimension
        {
            get
            {
                // Computed only when the field is null; later changes come from
                // Data_PropertyChanged and JobFile_PropertyChanged, which write a fresh value
                // through the private setter.
                _dimension = _dimension ?? CurrentDimension();
                return _dimension;
            }
            private set
            {
                // Reference comparison, so a newly built size object raises a change even when its
                // width and height match the old one.
                if (!ReferenceEquals(_dimension, value))
                {
                    _dimension = value;
                    OnPropertyChanged(DimensionPropertyName);
                }
            }
        }

        public const string PageDetailPropertyName = "PageDetail";
        LantavoPageDetail _pageDetail;
        /// <summary>
        /// Returns the PageDetail for the PageIndex of this JobPage. 
        /// If we deal with a placeholder and don't have a concrete PageSetting, then we return <code>null</code>.
        /// </summary>
        public LantavoPageDetail PageDetail
        {
            get
            {
                // Lazy lookup by PageIndex in the file detail; a null result is not cached, so
                // each read retries until the file and its detail exist.
                _pageDetail = _pageDetail ?? CurrentPageDetail();
                return _pageDetail;
            }
            private set
            {
                // The change event is what makes Data_PropertyChanged recompute Dimension and
                // rerun CheckFonts, so PageDetail must be set through this setter rather than
                // through the field.
                if (!ReferenceEquals(_pageDetail, value))
                {
                    _pageDetail = value;
                    OnPropertyChanged(PageDetailPropertyName);
                }
            }
        }

        /// <summary>
        /// This method is used to refresh the PageDetail property of us, after we got a new LantavoFileDetail of our 
        /// JobFile property. Be aware, that this method doesn't register to property changes of the LantavoJobFile,
        /// so both (LantavoFileDetail and LantavoJobFile) must be changed via the GUI thread, because the WPF Binding 
        /// mechanism triggers a property changed event and we update us.
        /// </summary>
        public void RefreshPageDetail()
        {
            // Goes through the private setter, so a changed reference raises PageDetail and
            // triggers the Dimension and font updates.
            PageDetail = CurrentPageDetail();
        }

        public const string PagePositionPropertyName = "PagePosition";
        private int _pagePosition;
        /// <summary>
        /// This property is used to track the number of the JobPage, after a worksheet creation.
        /// This will be used, if we produce more than one worksheet per LantavoJobFile.
        /// </summary>
        public int PagePosition
        {
            get
            {
                return _pagePosition;
            }
            set
            {
                // Only a real change raises the event, so writing the same position again is free.
                if (_pagePosition != value)
                {
                    _pagePosition = value;
                    RaisePropertyChanged(PagePositionPropertyName);
                }
            }
        }

        /// <summary>
        /// This property is used by the EntityDictionaryGenerator to build a dictionary and will be used to generate meaningful 
        /// replacement strings for page 1. It has no functionality in the application, so it just returns the job panels of the first job area.
        /// </summary>
        public LantavoTrackableCollection<LantavoJobPanel> FirstJobAreaJobPanels
        {
            get
            {
                // Returns the panels of the first area, or null when the page has no areas.
                var jobAreaList = JobAreas;
                return jobAreaList == null ? default : jobAreaList.FirstOrDefault()?.JobPanels;
            }
        }

        public const string MissingLocalFontsPropertyName = "MissingLocalFonts";
        private string _missingLocalFonts;
        public string MissingLocalFonts
        {
            get
            {
                return _missingLocalFonts;
            }
            private set
            {
                if (_missingLocalFonts != value)
                {
                    _missingLocalFonts = value;
                    RaisePropertyChanged(MissingLocalFontsPropertyName);
                }
            }
        }

        /// <summary>
        /// Plain flag with no logic here; it is not marked as a data member, so it is not part of
        /// the serialized contract.
        /// </summary>
        public bool MissingLocalFontsSeen { get; set; } = false;

        /// <summary>
        /// Used currently only for PSD in view model scpjobvalidationtryprintingviewmodel to check if the warning was shown tu user or not. Can't be placed under Precheck because of serialisation.
        /// </summary>
        public bool UnsupportedFileFormatForHighResolutionPreviewSeen { get; set; } = false;

        #endregion // Properties

        /// <summary>
        /// Parent and Children let the base class walk the tree: the job file above and the job
        /// areas below.
        /// </summary>
        public override ILantavoJobCreationListItem Parent
        {
            get { return JobFile; }
        }

        /// <summary>
        /// Tells the base class which property change marks a new parent; it has to match the name
        /// JobFile raises.
        /// </summary>
        protected override string ActualParentPropertyName
        {
            get { return JobFilePropertyName; }
        }

        public override IEnumerable<ILantavoJobCreationListItem> Children
        {
            get { return JobAreas; }
        }

        protected override string ActualChildrenPropertyName
        {
            get { return JobAreasPropertyName; }
        }

        /// <summary>
        /// Hooks Data_PropertyChanged, which drives most reactions in this class; the area
        /// collection handler is hooked only when job validation is enabled, matching the check
        /// inside it.
        /// </summary>
        protected override void SubscribeAdditionalChildrenRelatedEvents()
        {
            base.SubscribeAdditionalChildrenRelatedEvents();
            PropertyChanged += Data_PropertyChanged;
            if (LantavoServerSetting.ApplicationDoesJobValidation)
            {
                JobAreas.CollectionChanged += JobAreas_CollectionChanged;
            }
        }

        /// <summary>
        /// Routes base class notifications into this class's event, so Data_PropertyChanged also
        /// sees property changes raised by the base.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        public void InitializeManuallyRecursively()
        {
            // A default StreamingContext is passed for callers outside a real deserialization.
            InitializeManuallyRecursively(new StreamingContext());
        }

        public void InitializeManuallyRecursively(StreamingContext context)
        {
            // Areas are initialized before the page, so their JobValidations lists are ready when
            // InitializeJobValidation links them as children.
            foreach (var jobArea in JobAreas)
            {
              jobArea.InitializeManuallyRecursively(context);
            }

            InitializeManually(context);
        }

        public virtual void InitializeManually(StreamingContext context)
        {
            // Virtual so subclasses can extend the post-deserialization setup; the work runs
            // inside AdditionalDeserializedMethod, which traces exceptions instead of throwing
            // them.
            AdditionalDeserializedMethod(context);
        }

        public IEnumerable<LantavoJobPanel> AllJobPanels()
        {
            // Flattens area by area, so panels come out in area order and, within an area, in
            // panel order.
            return JobAreas.SelectMany(x => x.JobPanels);
        }

        public IEnumerable<LantavoJobObject> AllJobObjects()
        {
            // Two levels of flattening: areas to panels, then panels to objects, keeping
            // collection order at each level.
            return JobAreas.SelectMany(x => x.JobPanels).SelectMany(x => x.JobObjects);
        }

        /// <summary>
        /// Checks, whether a thumbnail for this page is available in the local cache directory.
        /// It does not check, whether a thumbnail exists on the controller.
        /// </summary>
        /// <returns></returns>
        public bool IsThumbnailAvailable()
        {
            // A path counts as available only when it is set and differs from the default path,
            // compared with ordinary string equality; without a provider the default cannot be
            // compared, so the result is false.
            return _thumbnailPath != null && 
                   Providers?.PreviewProvider != null && 
                   _thumbnailPath != Providers.PreviewProvider.GetDefaultPreviewPath(LantavoStandardPreviewSize.Thumbnail);
        }

        /// <summary>
        /// Checks, whether a simple preview for this page is available in the local cache directory.
        /// It does not check, whether a simple preview exists on the controller.
        /// </summary>
        /// <returns></returns>
        public bool IsSimplePreviewAvailable()
        {
            // Same rule as IsThumbnailAvailable, applied to the preview-sized path.
            return _simplePreviewPath != null && 
                   Providers?.PreviewProvider != null && 
                   _simplePreviewPath != Providers.PreviewProvider.GetDefaultPreviewPath(LantavoStandardPreviewSize.Preview);
        }

        public void SetSimplePreviewPathToDefaultPath()
        {
            if (Providers?.PreviewProvider != null)
            {
                // Goes through the private setter, so bindings get a change event; a later
                // SimplePreviewPath read then asks for a real preview again, because the default
                // path counts as no preview.
                SimplePreviewPath = Providers.PreviewProvider.GetDefaultPreviewPath(SimplePreviewSize);
            }
            else
            {
                LantavoTracer.TraceWarning("Can't set simple preview path to the default path, because the preview provider isn't available.");
            }
        }
        
        /// <summary>
        /// Sets our content (PageDetail, DisplayName) to the content of the <code>jobFile</code>.
        /// This method is currently used to copy the content of a template to us.
        /// The jobFile is a template and we copy the complete page and the structure of all areas and panels.
        /// </summary>
        /// <param name="jobFile">The job file of our JobItem</param>
        public void ApplyTemplateContentFrom(LantavoJobFile jobFile)
        {
            if (jobFile == null)
            {
                throw new ArgumentNullException("jobFile");
            }

            // while importing templates there is an inconsistency when changing also the JobPages.
            // according to that, that we have only one template page, we use the first and only one
            var fromPage = jobFile.JobPages.Single();
            // and also in the area (there is always only one area)
            var fromArea = fromPage.JobAreas.Single();
            var fromFirstPanel = fromArea.JobPanels.Single();

            // copy the job page itself
            CopyContentFrom(fromPage, LantavoCopyContentMode.FromTemplate);

            // now we copy the area (without the job panel objects)
            foreach (var jobArea in JobAreas)
            {
                // Every area of this page copies the one template area, and every panel copies the
                // one template panel; example: two areas with three panels each receive two area
                // copies and six panel copies.
                jobArea.CopyContentFrom(fromArea, LantavoCopyContentMode.FromTemplate);

                //for each area we need a copy of the whole job panels 
                foreach (var jobPanel in jobArea.JobPanels)
                {
                    jobPanel.CopyContentFrom(fromFirstPanel, LantavoCopyContentMode.FromTemplate);
                }
            }
        }

        public void CopyContentFrom(LantavoJobPage source)
        {
            CopyContentFrom(source, LantavoCopyContentMode.All);
        }

        public void CopyContentFrom(LantavoJobPage source, LantavoCopyContentMode copyMode)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Any mode other than FromTemplate copies the identity fields, so All and any further
            // modes behave alike here.
            if (copyMode != LantavoCopyContentMode.FromTemplate)
            {
                DisplayName = source.DisplayName;
                DisplayNumber = source.DisplayNumber;
                PageIndex = source.PageIndex;
                Title = source.Title;                
            }

            // Changing IsInkedArea raises its notification, and Data_PropertyChanged then
            // recomputes Dimension.
            IsInkedArea = source.IsInkedArea;
            
            if (copyMode != LantavoCopyContentMode.FromTemplate)
            {
                // Id and JobAreas are never copied, so the target keeps its identity and its own
                // area structure.
                OrderIndex = source.OrderIndex;                
            }
        }

        public int FileIndexResolved()
        {
            // A real job file wins over a placeholder setting when both exist; CheckFileIndex
            // traces when their indexes differ.
            if (JobFile != null)
            {
                 return JobFile.FileIndex;
            }
            else if (PlaceholderSetting != null)
            {
                return PlaceholderSetting.FileIndex;
            }

            LantavoTracer.TraceWarning("Cannot determine the FileIndex for a JobPage. DisplayName: {0}", DisplayName);

            // int.MaxValue sorts pages with no resolvable file index after all others in
            // AdjustJobItemJobPages.
            return int.MaxValue;
        }

        public static LantavoJobPage CreatePlaceholderJobPage(string displayName, int pageIndex, ILantavoProviders providers)
        {
            // Assigning PlaceholderSetting runs its setter, which sets IsPlaceholderItem to true;
            // a null name becomes an empty string.
            return new LantavoJobPage
            {
                DisplayName = displayName ?? string.Empty,
                Title = string.Empty,
                PageIndex = pageIndex,
                PlaceholderSetting = new LantavoJobPagePlaceholderSetting(), // Even possible placeholder page, we change the IsPlaceholderItem through the PageSetting
                Providers = providers                
            };
        }

        private void InitializeJobValidation()
        {
            //Test criterion to avoid missing check results in OperatorConsole
            if (LantavoServerSetting.ApplicationDoesJobValidation && Interlocked.Exchange(ref _jobValidationsInitialized, 1) == 0)
            {
                foreach (LantavoJobArea jobArea in JobAreas)
                {
                    // The area lists become child lists of the page's JobValidations, so area
                    // results show up under the page.
                    JobValidations.TryAddChildList(jobArea.JobValidations); //fails if is already part of child list
                }
            }
        }

        private void CheckFonts()
        {// We need to distinguish between server and client, where the CPS is running
                // on server jobs will be checks locally
                // on client files will be checked remotely

            //Test if job checks are enabled
            if (LantavoServerSetting.ApplicationDoesJobValidation)
            {

                if (Providers?.FontPresetProvider != null) // this test is only possible in configto immediate printing context
                {
                    // Jobs flagged for immediate-printing precheck skip both font checks; the
                    // previous results stay as they were.
                    if (!JobType.HasAny(LantavoJobTypes.PreCheckImmediatePrinting))
                    {

                        // Built once from the page fonts and shared by the controller and local
                        // checks, so both report the same sorted, deduplicated names.
                        List<string> usedFonts = null;

                        var missingControllerFontsCheck = JobValidations.GetValue(typeof(LantavoSimpleCheckMissingFonts));

                        if (missingControllerFontsCheck != null)
                        {
                            // Only PDF page details carry a font list; for any other or a null
                            // page detail, neither result is touched.
                            if (PageDetail is LantavoPdfPageDetail pdfPageDetail)
                            {
                                var missingFonts = new StringBuilder();

                                var pageDetailFonts = pdfPageDetail.Fonts;
                                if (pageDetailFonts != null && pageDetailFonts.Count > 0)
                                {
                                    if (usedFonts == null)
                                    {
                                        // The HashSet drops names that differ only in case,
                                        // keeping the first one seen; example: Arial, arial and
                                        // Helvetica give Arial and Helvetica.
                                        usedFonts = new List<string>(new HashSet<string>(pageDetailFonts.Select(x => x.Name).ToList(), StringComparer.OrdinalIgnoreCase));
                                        // Sorting on the upper-case form makes the order
                                        // independent of case, so the missing-fonts text stays
                                        // stable across runs.
                                        usedFonts.Sort((x, y) => string.CompareOrdinal(x.ToUpperInvariant(), y.ToUpperInvariant()));
                                    }

                                    foreach (var item in usedFonts)
                                    {
                                        if (!Providers.FontPresetProvider.CheckIfGSRelatedFontIsInstalledOnController(item))
                                        {
                                            // Each missing name is quoted and followed by the
                                            // separator; example: missing Arial and Helvetica
                                            // build "Arial", "Helvetica", with a trailing
                                            // separator.
                                            missingFonts.AppendFormat(CultureInfo.InvariantCulture, "\"{0}\"{1}", item, MISSING_FONTS_SEPARATOR);
                                        }
                                    }
                                }

                                // A non-empty builder always holds at least one separator, so this
                                // test means at least one font is missing; the trailing separator
                                // is then cut off.
                                if (missingFonts.Length >= MISSING_FONTS_SEPARATOR.Length)
                                {
                                    var missingFontsString = missingFonts.ToString();
                                    missingControllerFontsCheck.ResultDataInformation = missingFontsString.Substring(0, missingFontsString.Length - MISSING_FONTS_SEPARATOR.Length);
                                    LantavoTracer.TraceWarning(String.Format(CultureInfo.InvariantCulture, "\"{0}\"-{1} Missing controller fonts: {2}!", Parent != null ? Parent.DisplayName : string.Empty, DisplayName, missingControllerFontsCheck.ResultDataInformation));
                                    // A missing controller font marks the check as a warning, not
                                    // an error; with none missing the result is set back to Ok
                                    // with empty detail.
                                    missingControllerFontsCheck.ResultBase = LantavoSimpleCheckResult.Warning;
                                }
                                else
                                {
                                    missingControllerFontsCheck.ResultDataInformation = string.Empty;
                                    LantavoTracer.TraceInfo(String.Format(CultureInfo.InvariantCulture, "\"{0}\"-{1} No missing fonts found", Parent != null ? Parent.DisplayName : string.Empty, DisplayName));
                                    missingControllerFontsCheck.ResultBase = LantavoSimpleCheckResult.Ok;
                                }
                            }
                        }

                        // Same test on the local machine; instead of a check result it writes the
                        // MissingLocalFonts property, which raises a change event when the text
                        // differs.
                        if (Providers?.FontPresetProvider != null) // this test is offered in config & preview context
                        {
                            if (PageDetail is LantavoPdfPageDetail pdfPageDetail)
                            {
                                var missingFonts = new StringBuilder();

                                var pageDetailFonts = pdfPageDetail.Fonts;
                                if (pageDetailFonts != null && pageDetailFonts.Count > 0)
                                {
                                    if (usedFonts == null)
                                    {
                                        usedFonts = new List<string>(new HashSet<string>(pageDetailFonts.Select(x => x.Name).ToList(), StringComparer.OrdinalIgnoreCase));
                                        usedFonts.Sort((x, y) => string.CompareOrdinal(x.ToUpperInvariant(), y.ToUpperInvariant()));
                                    }

                                    foreach (var item in usedFonts)
                                    {
                                        if (!Providers.FontPresetProvider.CheckIfGSRelatedFontIsInstalledLocally(item))
                                        {
                                            missingFonts.AppendFormat(CultureInfo.InvariantCulture, "\"{0}\"{1}", item, MISSING_FONTS_SEPARATOR);
                                        }
                                    }
                                }

                                if (missingFonts.Length >= MISSING_FONTS_SEPARATOR.Length)
                                {
                                    var missingFontsString = missingFonts.ToString();
                                    MissingLocalFonts = missingFontsString.Substring(0, missingFontsString.Length - MISSING_FONTS_SEPARATOR.Length);
                                    LantavoTracer.TraceWarning(string.Format(CultureInfo.InvariantCulture, "\"{0}\"-{1} Missing local fonts: {2}!", Parent != null ? Parent.DisplayName : string.Empty, DisplayName, MissingLocalFonts));
                                }
                                else
                                {
                                    // Empty rather than null, so readers can tell a finished check
                                    // with no missing fonts from one that never ran.
                                    MissingLocalFonts = string.Empty;
                                    LantavoTracer.TraceInfo(string.Format(CultureInfo.InvariantCulture, "\"{0}\"-{1} No missing fonts found", Parent != null ? Parent.DisplayName : string.Empty, DisplayName));
                                }
                            }
                        }
                    }
                }
            }
        }

        private LantavoPageDetail CurrentPageDetail()
        {
            // Returns null when the page has no file or the file has no detail yet; the lookup is
            // then retried on the next PageDetail read.
            var jobFile = JobFile;
            if (jobFile == null)
            {         
                return null;
            }

            var fileDetail = jobFile.FileDetail;
            if (fileDetail == null)
            {
                return null;
            }

            var pageDetail = fileDetail.GetPageDetailByIndex(PageIndex);
            return pageDetail;
        }

        private LantavoMillimeterSize CurrentDimension()
        {
            if (PageDetail != null)
            {
                // Inked area size only when the page asks for it and the detail has one; example:
                // a sheet with an inked area and IsInkedArea true returns the inked area size,
                // with IsInkedArea false the full page size.
                if (PageDetail.InkedArea != null && IsInkedArea)
                {
                    return PageDetail.InkedArea.Size;
                }
                else
                {
                    return PageDetail.Size;
                }
            }
            else if (PlaceholderSetting != null) // use a default width and height for placeholders
            {
                // A new object each call, so every recompute raises a Dimension change for
                // placeholders because of the reference check in the setter.
                return new LantavoMillimeterSize(100, 75);
            }
            else
            {
                return null;
            }
        }

        private void AdjustJobItemJobPages()
        {
            if (JobFile?.JobItem != null)
            {
                // Locks on the job item's page list so the position search and the insert happen
                // as one step against other code that locks the same list.
                lock (JobFile.JobItem.JobPages)
                {
                    var jobItem = JobFile.JobItem;

                    int positionToInsert = 0; // default insert at the beginning
                    LantavoJobPage previousPage = null;
                    bool insertAfter = false;

                    if (jobItem.JobPages.Any())
                    {
                        var reverseImportOrder = jobItem.ReverseImportOrder;

                        // The sorted copy is only used to pick a neighbouring page by file index
                        // and page index; the insert position is then measured in the unsorted
                        // list.
                        var orderedJobPages = jobItem.JobPages
                                                    .OrderBy(p => p.FileIndexResolved())
                                                    .ThenBy(p => p.PageIndex)
                                                    .ToList();

                        // First choice: the last page of the same file at or before this page
                        // index. Example: pages (file 1: 0,1) and (file 2: 0,2), new page file 2
                        // index 1; the anchor is file 2 page 0 and, in normal order, the page goes
                        // right after it.
                        previousPage = orderedJobPages.LastOrDefault(p => p.FileIndexResolved() == JobFile.FileIndex && p.PageIndex <= PageIndex);
                        insertAfter = reverseImportOrder == false; // true == false == false; false == false == true;

                        if (previousPage == null)
                        {
                            // Second choice: the first page of the same file after this index,
                            // with the page placed before it in normal order.
                            previousPage = orderedJobPages.FirstOrDefault(p => p.FileIndexResolved() == JobFile.FileIndex && p.PageIndex > PageIndex);
                            insertAfter = reverseImportOrder == true; // true == true == true; false == true == false
                        }

                        if (previousPage == null)
                        {
                            // Third and fourth choices fall back to the last page of an earlier
                            // file, then the first of a later file; in a non-empty list every
                            // page's file index is lower, equal or higher, so one of the four
                            // lookups always finds an anchor.
                            previousPage = orderedJobPages.LastOrDefault(p => p.FileIndexResolved() < JobFile.FileIndex);
                            insertAfter = reverseImportOrder == false; // true == false == false; false == false == true;

                            if (previousPage == null)
                            {
                                previousPage = orderedJobPages.FirstOrDefault(p => p.FileIndexResolved() > JobFile.FileIndex);
                                insertAfter = reverseImportOrder == true; // true == true == true; false == true == false
                            }
                        }

                        // IndexOf is measured in the real list; with reverse import order each
                        // insertAfter choice flips, so pages of a file end up in the opposite
                        // direction.
                        positionToInsert = jobItem.JobPages.IndexOf(previousPage) + (insertAfter ? 1 : 0);
                    }

                    jobItem.JobPages.Insert(positionToInsert, this);

                    // The anchor is removed only when it is the placeholder of this file and page,
                    // so a real page takes over its placeholder's slot. Example: a placeholder for file 3 page 0 anchors
                    // an arriving real file 3 page 0; the real page is inserted right after it,
                    // and the placeholder is then removed. Inserting before removing keeps the
                    // computed index valid, because the anchor still sits where the index was
                    // measured.
                    if (previousPage != null && previousPage.PlaceholderSetting != null
                        && previousPage.FileIndexResolved() == JobFile.FileIndex && previousPage.PageIndex == PageIndex)
                    {
                        // Remove placeholder, because normal page is there
                        jobItem.JobPages.Remove(previousPage);
                    }
                }
            }
            else
            {
                // JobFile was set to null => Cleanup
                JobItem = null;
            }
        }

        private void CheckFileIndex()
        {
            // Only checked when both the job file and the placeholder setting exist; a mismatch is
            // traced and nothing else changes.
            if (JobFile != null && PlaceholderSetting != null && JobFile.FileIndex != PlaceholderSetting.FileIndex)
            {
                LantavoTracer.TraceWarning("FileIndex mismatch: JobFile.FileIndex == {0} != {1} == PlaceholderSetting.FileIndex [JobPage #{2}: {3}]", JobFile.FileIndex, PlaceholderSetting.FileIndex, Id, DisplayName);
                // Don't throw exception here, because otherwise JobEdit would fail!
            }
        }

        void JobAreas_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (LantavoServerSetting.ApplicationDoesJobValidation)
                {
                    // Old areas' validation lists are removed before new ones are added, so a
                    // replace in one event swaps the child lists.
                    if (e.OldItems != null)
                    {
                        foreach (LantavoJobArea jobArea in e.OldItems.OfType<LantavoJobArea>())
                        {
                            JobValidations.RemoveChildList(jobArea.JobValidations);
                        }
                    }

                    if (e.NewItems != null)
                    {
                        foreach (LantavoJobArea jobArea in e.NewItems.OfType<LantavoJobArea>())
                        {
                            // Exceptions here are traced and swallowed so a failing validation
                            // list does not break the collection change that raised the event.
                            JobValidations.TryAddChildList(jobArea.JobValidations); //fails if is already part of child list
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        void PlaceholderSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // A placeholder's file index change is checked against the real file; a switch to
                // Error status replaces both previews with the provider's error images via the
                // private setters, which raise change events.
                if (e.PropertyName == "FileIndex")
                {
                    CheckFileIndex();
                }
                else if (e.PropertyName == "Status" && PlaceholderSetting.Status == LantavoPlaceholderState.Error)
                {
                    if (Providers?.PreviewProvider != null)
                    {
                        SimplePreviewPath = Providers.PreviewProvider.GetErrorPreviewPath(LantavoStandardPreviewSize.Preview);
                        ThumbnailPath = Providers.PreviewProvider.GetErrorPreviewPath(LantavoStandardPreviewSize.Thumbnail);
                    }
                    else
                    {
                        LantavoTracer.TraceWarning("Preview provider isn't available.");
                    }
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == PlaceholderSettingPropertyName)
                {
                    CheckFileIndex();
                }
                else if (e.PropertyName == JobFilePropertyName)
                {
                    // The page is placed in the job item first, then the file index check runs,
                    // then the event subscription moves to the new file; with a null file the
                    // first step clears JobItem.
                    AdjustJobItemJobPages();
                    CheckFileIndex();
                    if (_lastRegisteredJobFile != null)
                    {
                        _lastRegisteredJobFile.PropertyChanged -= JobFile_PropertyChanged;
                        _lastRegisteredJobFile = null;
                    }
                    if (JobFile != null)
                    {
                        JobFile.PropertyChanged += JobFile_PropertyChanged;
                        _lastRegisteredJobFile = JobFile;
                    }
                }
                else if (e.PropertyName == IsInkedAreaPropertyName)
                {
                    // IsInkedArea picks between page size and inked area size, so the size is
                    // recomputed when it flips.
                    Dimension = CurrentDimension();
                }
                else if (e.PropertyName == PageDetailPropertyName)
                {
                    Dimension = CurrentDimension();
                    // A new page detail can bring a new font list, so both font checks rerun after
                    // the size.
                    CheckFonts();
                }

            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        void JobFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "FileDetail")
                {
                    // Setting PageDetail raises its event, which already recomputes Dimension; the
                    // explicit recompute also covers a detail whose PageDetail reference did not
                    // change, where the setter raises nothing.
                    PageDetail = CurrentPageDetail();
                    Dimension = CurrentDimension();
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }
        //
        // nice related thread: http://social.msdn.microsoft.com/Forums/en-US/wcf/thread/a1f30d99-dec3-4ba7-859a-723a0f40a4d0
        //
        public void Cleanup()
        {
            if (JobAreas != null)
            {
                // A snapshot list is iterated because removing from JobAreas while enumerating it
                // directly would throw; each removal also runs the fixup that clears the area's
                // JobPage.
                foreach (LantavoJobArea jobArea in JobAreas.ToList())
                {
                    jobArea.Cleanup();
                    this.JobAreas.Remove(jobArea);
                }
            }

            // Only Data_PropertyChanged is detached; the job file and placeholder handlers stay
            // attached.
            PropertyChanged -= Data_PropertyChanged;
        }

        public override string ToString()
        {
            // Joins the available parts with a comma and a space; example: a page named Page 1 in
            // file plan.pdf of job Job A gives Page 1, plan.pdf, Job A.
            return DisplayName +
                   (JobFile == null ? "" : MISSING_FONTS_SEPARATOR + JobFile.DisplayName) +
                   (JobFile?.JobItem == null ? "" : MISSING_FONTS_SEPARATOR + JobFile.JobItem.JobTitle);
        }
    }

    partial class LantavoJobPage 
    {
        public LantavoJobPage()
        {
            this._isInkedArea = false;
            // OrderIndex starts at -1 so a page that was never ordered can be told apart from the
            // first position, 0.
            this._orderIndex = -1;
            this._jobAreas = new LantavoTrackableCollection<LantavoJobArea>();
            // The fixup handler keeps each area's JobPage pointing back at this page as areas are
            // added or removed.
            this._jobAreas.CollectionChanged += FixupOnJobAreasCollectionChanged;
            // A fresh id per instance; FixTemporaryIdsOnObjectGraph only replaces ids that are
            // zero or negative.
            this._id = LantavoIdGenerator.GenerateNewInt64<LantavoJobPage>();
            AdditionalLantavoJobPageInitialization();
        }
        private void AdditionalLantavoJobPageInitialization()
        {
            _displayName = string.Empty;
            _title = string.Empty;
        }

        #region Primitive Properties
    
        [DataMember]
        public long Id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }
        private long _id;
    
        [DataMember]
        public bool IsInkedArea
        {
            get
            {
                return _isInkedArea;
            }
            set
            {
                if (_isInkedArea != value)
                {
                    _isInkedArea = value;
                    RaisePropertyChanged(IsInkedAreaPropertyName);
                }
            }
        }
        private bool _isInkedArea;
    
        [DataMember]
        public int DisplayNumber
        {
            get
            {
                return _displayNumber;
            }
            set
            {
                if (_displayNumber != value)
                {
                    _displayNumber = value;
                    RaisePropertyChanged("DisplayNumber");
                }
            }
        }
        private int _displayNumber;
    
        [DataMember]
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }
        private string _displayName;
    
        [DataMember]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    RaisePropertyChanged("Title");
                }
            }
        }
        private string _title;
    
        [DataMember]
        public int PageIndex
        {
            get
            {
                return _pageIndex;
            }
            set
            {
                if (_pageIndex != value)
                {
                    _pageIndex = value;
                    RaisePropertyChanged(PageIndexPropertyName);
                }
            }
        }
        private int _pageIndex;
    
        [DataMember]
        public int OrderIndex
        {
            get
            {
                return _orderIndex;
            }
            set
            {
                if (_orderIndex != value)
                {
                    _orderIndex = value;
                    RaisePropertyChanged("OrderIndex");
                }
            }
        }
        private int _orderIndex;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public LantavoTrackableCollection<LantavoJobArea> JobAreas
        {
            get
            {
                // Data contract deserialization does not run constructors, so a collection missing
                // after it is created here with the same fixup handler the constructor attaches.
                if (_jobAreas == null)
                {
                    _jobAreas = new LantavoTrackableCollection<LantavoJobArea>();
                    _jobAreas.CollectionChanged += FixupOnJobAreasCollectionChanged;
                }
                return _jobAreas;
            }
            set
            {
                // Null is refused, so the getter's lazy branch is reached only when the field was
                // never set, such as on a deserialized instance.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (!ReferenceEquals(_jobAreas, value))
                {
                    if (_jobAreas != null)
                    {
                        // Moving the handler to the new collection matters: the old one would
                        // otherwise keep rewriting JobPage on areas that no longer belong here.
                        _jobAreas.CollectionChanged -= FixupOnJobAreasCollectionChanged;
                    }
                    _jobAreas = value;
                    if (_jobAreas != null)
                    {
                        _jobAreas.CollectionChanged += FixupOnJobAreasCollectionChanged;
                    }
                    RaisePropertyChanged(JobAreasPropertyName);
                }
            }
        }
        private LantavoTrackableCollection<LantavoJobArea> _jobAreas;
    
        [DataMember]
        public LantavoJobFile JobFile
        {
            get
            {
                return _jobFile;
            }
            set
            {
                if (!ReferenceEquals(_jobFile, value))
                {
                    var previousValue = _jobFile;
                    _jobFile = value;
                    // The fixup runs before the change event, so handlers of JobFile, such as
                    // AdjustJobItemJobPages, already see the page in the new file's list.
                    FixupJobFile(previousValue);
                    RaisePropertyChanged(JobFilePropertyName);
                }
            }
        }

        /// <summary>
        /// Same pattern as FixupJobItem: removes the page from the old file's JobPages and adds it
        /// to the new one's, with Contains checks against duplicates and loops.
        /// </summary>
        private void FixupJobFile(LantavoJobFile previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.JobPages.Contains(this))
            {
                previousValue.JobPages.Remove(this);
            }

            if (JobFile != null)
            {
                if (!JobFile.JobPages.Contains(this))
                {
                    JobFile.JobPages.Add(this);
                }
            }
        }
    
        private LantavoJobFile _jobFile;

        #endregion

        #region AssociationFixup
    
        private void FixupOnJobAreasCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // A move only reorders the same areas, so their JobPage links stay valid and nothing
            // needs fixing.
            if (e == null || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            // Because we set all relations in the other way around, we only need create/move/remove logic here

            if (e.NewItems != null)
            {
              // New areas point back at this page; the area side's own fixup is expected to keep
              // the collections consistent.
              foreach (var newItem in e.NewItems)
              {
                 ((LantavoJobArea)newItem).JobPage = this;
              }
            }

            if (e.OldItems != null)
            {
              foreach (LantavoJobArea oldItem in e.OldItems)
              {
                 // An old area is detached only if it still points here and is not also among the
                 // new items, so replacing an area with itself keeps its link.
                 if (ReferenceEquals(oldItem.JobPage, this) && (e.NewItems == null || !e.NewItems.Contains(oldItem)))
                 {
                    oldItem.JobPage = null;
                 }
              }
            }
        }
                    
        #endregion
    }
    partial class LantavoJobPage : ILantavoEntityId, ILantavoEntityId<long>
    {
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            // Ids of zero or below count as temporary and get a newly generated one; positive ids
            // are kept.
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobPage>();
            }
            
		    // Runs down the tree, so every area and its own children also get real ids.
		    JobAreas.CallOnItems(item => 
		    {
                item.FixTemporaryIdsOnObjectGraph();
		    });
        }

        /// <summary>
        /// Compares job pages by their Id.
        /// </summary>
        public static readonly IEqualityComparer<LantavoJobPage> IdComparer =
            new LantavoTransformationComparer<LantavoJobPage, long>(key => key.Id);

        /// <summary>
        /// Compares field by field, stopping at the first difference; the exact runtime type must
        /// match, so a subclass never equals its base class instance.
        /// </summary>
        public virtual bool ValueEquals(LantavoJobPage other, bool ignoreId)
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
                return false; // other is of another type, even not a sub type
            }
            
            // With ignoreId true, two copies of the same page with different ids still compare
            // equal, and the flag is passed on to the area comparison.
            if (!ignoreId && Id != other.Id)
            {
                return false;
            }

            if (IsInkedArea != other.IsInkedArea)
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

            if (Title != other.Title)
            {
                return false;
            }

            if (PageIndex != other.PageIndex)
            {
                return false;
            }

            if (OrderIndex != other.OrderIndex)
            {
                return false;
            }

            // Areas are compared item by item in order; JobFile, placeholder state and preview
            // paths are not part of the comparison.
            if (JobAreas == null ? other.JobAreas != null : !JobAreas.ValueEqualsItemWise(other.JobAreas, ignoreId))
            {
                return false;
            }

            return true;
        }

        public void ValueEqualizeTo(LantavoJobPage other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            // Scalar fields go through their setters, so each real change raises its own
            // notification.
            IsInkedArea = other.IsInkedArea;
            DisplayNumber = other.DisplayNumber;
            DisplayName = other.DisplayName;
            Title = other.Title;
            PageIndex = other.PageIndex;
            OrderIndex = other.OrderIndex;

            // Areas are matched by Id; matched areas are updated in place recursively, and
            // actionWhenRemoved is passed both to the recursive calls and to the collection
            // update.
            JobAreas.UpdateFrom(other.JobAreas, LantavoJobArea.IdComparer,
                                (x, y) =>
                                {
                                    x.ValueEqualizeTo(y, actionWhenRemoved);
                                },
                                null,
                                actionWhenRemoved,
                                null);
            // No need for the positions, because they are serialized as a version in us and in JobItem, see LantavoJobPage and LantavoJobItem attributes
        }
    }

    partial class LantavoJobPage
    {
        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction,
                                              Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
                                              Action<ILantavoJobDefinitionEntity> finalAction,
                                              Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // An excluded page is skipped entirely, together with all its areas and their
            // descendants.
            if (exclusion?.Invoke(this) ?? false)
            {
                return;
            }

            // initialAction runs on the way down, parentAction pairs the page with its job file,
            // the areas follow, and finalAction runs on the way back up after all descendants.
            initialAction?.Invoke(this);
            parentAction?.Invoke(this, JobFile);
            JobAreas.CallOnItems(item =>
            {
                item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            });
            finalAction?.Invoke(this);
        }

        public static string ParentNavigationPropertyNameStatic { get; } = "JobFile";

        public virtual string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } =
            new List<string>
            {
                "JobAreas"
            };

        /// <summary>
        /// Both variants return the same list, since a page holds no file detail navigation of its
        /// own.
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

        /// <summary>
        /// Dotted paths of every navigation reachable from a page through its areas, listing each
        /// intermediate level as well as the leaves.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } =
            new List<string>
            {
                "JobAreas",
                "JobAreas.JobPanels",
                "JobAreas.JobPanels.JobObjects",
                "JobAreas.JobPanels.JobObjects.CostTrackingData",
                "JobAreas.JobPanels.JobObjects.CostTrackingData.PlaneCoverages",
                "JobAreas.HpglSetting",
                "JobAreas.HpglSetting.HpglPens",
                "JobAreas.PrintQualitySetting",
                "JobAreas.PrintQualitySetting.FilterChainGray",
                "JobAreas.PrintQualitySetting.FilterChainGray.ColorExchange",
                "JobAreas.PrintQualitySetting.FilterChainGray.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainGray.GreyCorrection",
                "JobAreas.PrintQualitySetting.FilterChainGray.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainGray.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainGray.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainGray.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainGray.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainGray.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainGray.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainGray.SharpSmooth",
                "JobAreas.PrintQualitySetting.FilterChainBlack",
                "JobAreas.PrintQualitySetting.FilterChainBlack.ColorExchange",
                "JobAreas.PrintQualitySetting.FilterChainBlack.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainBlack.GreyCorrection",
                "JobAreas.PrintQualitySetting.FilterChainBlack.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainBlack.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainBlack.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainBlack.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainBlack.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainBlack.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainBlack.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainBlack.SharpSmooth",
                "JobAreas.PrintQualitySetting.FilterChainRgb",
                "JobAreas.PrintQualitySetting.FilterChainRgb.ColorExchange",
                "JobAreas.PrintQualitySetting.FilterChainRgb.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainRgb.GreyCorrection",
                "JobAreas.PrintQualitySetting.FilterChainRgb.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainRgb.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainRgb.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainRgb.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainRgb.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainRgb.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainRgb.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainRgb.SharpSmooth",
                "JobAreas.PrintQualitySetting.FilterChainCmyk",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.ColorExchange",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.GreyCorrection",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.SharpSmooth",
                "JobAreas.PrintQualitySetting.FilterChainLab",
                "JobAreas.PrintQualitySetting.FilterChainLab.ColorExchange",
                "JobAreas.PrintQualitySetting.FilterChainLab.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainLab.GreyCorrection",
                "JobAreas.PrintQualitySetting.FilterChainLab.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainLab.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainLab.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainLab.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainLab.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainLab.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainLab.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainLab.SharpSmooth",
                "JobAreas.PsSetting",
            };

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

        /// <summary>
        /// Holds only the deepest paths: each entry of the full list that no longer entry extends,
        /// such as a filter chain's ColorExchanges but not its ColorExchange.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } =
            new List<string>
            {
                "JobAreas.JobPanels.JobObjects.CostTrackingData.PlaneCoverages",
                "JobAreas.HpglSetting.HpglPens",
                "JobAreas.PrintQualitySetting.FilterChainGray.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainGray.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainGray.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainGray.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainGray.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainGray.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainGray.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainGray.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainGray.SharpSmooth",
                "JobAreas.PrintQualitySetting.FilterChainBlack.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainBlack.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainBlack.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainBlack.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainBlack.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainBlack.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainBlack.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainBlack.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainBlack.SharpSmooth",
                "JobAreas.PrintQualitySetting.FilterChainRgb.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainRgb.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainRgb.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainRgb.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainRgb.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainRgb.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainRgb.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainRgb.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainRgb.SharpSmooth",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainCmyk.SharpSmooth",
                "JobAreas.PrintQualitySetting.FilterChainLab.ColorExchange.ColorExchanges",
                "JobAreas.PrintQualitySetting.FilterChainLab.GreyCorrection.GreyCorrections",
                "JobAreas.PrintQualitySetting.FilterChainLab.ModifyMonochrome",
                "JobAreas.PrintQualitySetting.FilterChainLab.SnapGrey",
                "JobAreas.PrintQualitySetting.FilterChainLab.SnapBlackWhite",
                "JobAreas.PrintQualitySetting.FilterChainLab.AutoThreshold",
                "JobAreas.PrintQualitySetting.FilterChainLab.GammaAdjust",
                "JobAreas.PrintQualitySetting.FilterChainLab.BlackWhitePoint",
                "JobAreas.PrintQualitySetting.FilterChainLab.SharpSmooth",
                "JobAreas.PsSetting",
            };

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;
    }

    partial class LantavoJobPage : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Raises only when at least one handler is attached.
            PropertyChanged?.Raise(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    partial class LantavoJobPage
    {
        /// <summary>
        /// True between the serializer's OnDeserializing and OnDeserialized callbacks; the fixup
        /// methods test it to leave the back-references alone while fields are being filled.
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
        
        private void AdditionalDeserializedMethod(StreamingContext context)
        {
            try
            {
                // Runs the base initialization first, then links the area validation lists; any
                // exception is traced, so a failure leaves the page partly initialized instead of
                // stopping the caller.
                InitializePropertiesAndFields(true);
                InitializeJobValidation();
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }
    }
}
