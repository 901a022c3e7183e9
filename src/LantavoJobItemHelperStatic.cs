using De.Lantavo.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Helps to deal with <c>LantavoJobItem</c> instances.
    /// </summary>
    /// <remarks>Of course it references <c>LantavoJobItem</c>.
    /// It must be moved together with it.</remarks>
    public static partial class LantavoJobItemHelperStatic
    {
        /// <summary>
        /// General color mode to be used for monochrome vector graphics.
        /// </summary>
        public const LantavoColorMode ColorModeForMonochromeVector = LantavoColorMode.Monochrome;

        /// <summary>
        /// Creates a fresh jobitem structure with default values.
        /// No areas, panels, etc
        /// </summary>
        /// <returns>The new and prepared jobitem structure.</returns>
        public static LantavoJobItem CreateJobItemStructure()
        {
            LantavoJobItem jobItem = new LantavoJobItem();

            // Every other value below is a default for a new job; areas, panels and objects are
            // added later by the structure methods.
            jobItem.IsVisible = true;

            // the id is set to be the secure session id - must be different for each session because used by windows datastream cache
            jobItem.SessionId = DateTime.Now.ToString("dd.MM. HH:mm:ss.ffff", CultureInfo.InvariantCulture);

            jobItem.JobTitle = string.Empty;
            jobItem.JobOwner = string.Empty;
            jobItem.DisplayName = string.Empty;

            jobItem.SetCount = 1;
            jobItem.SetCollate = false;

            jobItem.JobPriority = LantavoPendingJobPriority.Normal;

            jobItem.DoPrintJobSeparator = false;
            jobItem.DoPrintSetSeparator = false;

            jobItem.SecurePrintingMode = LantavoSecurePrintingMode.None;
            jobItem.SecurePrintingToken = string.Empty;

            jobItem.AccountingSetting = new LantavoAccountingSetting();
            // A fresh item gets "-1" as its UserSid instead of a real user.
            jobItem.AccountingSetting.UserSid = "-1";

            jobItem.JobOrdering = LantavoJobOrdering.Off;
            jobItem.ReverseImportOrder = false;
            jobItem.MediaSizeGroup = LantavoMediaSizeGroup.Auto;

            jobItem.PrintSetting.NestingMode = LantavoNestMode.Off;

            //** keine Areas, Panels, usw **

            return jobItem;
        }

        /// <summary>
        /// Creates a "fresh" jobitem structure distributed on JobFiles, JobPages, etc. with a portion of the original content.
        /// </summary>
        /// <param name="originalJobItem">PDF DD must be initialized.</param>
        /// <param name="onlyNotPrintedItems">If true only pages selected which had not been printed until now with SetCount of max contained copycount -,
        /// otherwise set to the original job item.</param>
        /// <remarks>LANTAVO GUI has FileContent exclusively</remarks>
        public static LantavoJobItem CreateJobItemStructureFromExisting(LantavoJobItem originalJobItem, bool onlyNotPrintedItems)
        {
            if (originalJobItem == null)
            {
                throw new ArgumentNullException("originalJobItem");
            }

            LantavoJobItem partialJobItem = CreateJobItemStructure();
            partialJobItem.CopyContentFrom(originalJobItem, LantavoCopyContentMode.All, false);

            if (onlyNotPrintedItems)
            {
                // When nothing is on Hold or Unprinted, no JobFiles are added, so the result holds
                // only the item-level content copied above.
                if (originalJobItem.GetStatuses().HasAny(LantavoProcessingStatuses.Hold | LantavoProcessingStatuses.Unprinted))
                {
                    // Set count needs to reflect max. number of copies of all contained JobObjects
                    int setCountMax = 0;

                    foreach (LantavoJobFile jobFile in originalJobItem.JobFiles)
                    {
                        LantavoJobFile partialJobFile = LantavoJobItemHelperStatic.CreateJobFileStructure(jobFile);
                        partialJobItem.JobFiles.Add(partialJobFile);

                        // With collated sets the set count comes from the distinct SetNumbers
                        // below, so the per-page maximum is worked out only for uncollated jobs.
                        if (!partialJobItem.SetCollate)
                        {
                            foreach (LantavoJobPage jobPage in jobFile.JobPages)
                            {
                                var allJobObjects = jobPage.AllJobObjects();
                                // Counts only objects still on Hold or Unprinted; this count is
                                // what the page's set count is worked out from.
                                var countAllJobObjects = allJobObjects.Count(jo => jo.Status.HasAny(LantavoProcessingStatuses.Hold | LantavoProcessingStatuses.Unprinted));
                                int pageSetCountMax;

                                if (allJobObjects.Any())
                                {
                                    // Calculation: current number of copies for Panel divided (ganzahlig) to Number of Copies for the Page (without copies calculated by setNumber)
                                    // Per panel: ceiling of its pending objects / partialCopyCount,
                                    // e.g. 7 pending objects at 3 copies per set give 2 remainder 1,
                                    // so 3 sets; the page takes the largest panel value. A panel
                                    // with zero Copies makes the modulo throw DivideByZeroException.
                                    pageSetCountMax = allJobObjects.GroupBy(jo => jo.JobPanel).Max(panelObjects =>
                                    {
                                        int partialCopyCount = panelObjects.Key.Copies;
                                        int countPanelJobObjects = panelObjects.Count(jo => jo.Status.HasAny(LantavoProcessingStatuses.Hold | LantavoProcessingStatuses.Unprinted));
                                        return (countPanelJobObjects % partialCopyCount == 0) ? (countPanelJobObjects / partialCopyCount) : countPanelJobObjects / partialCopyCount + 1;
                                    });
                                }
                                else
                                {
                                    pageSetCountMax = 0;
                                }

                                setCountMax = Math.Max(setCountMax, pageSetCountMax);

                                // A page with nothing left to print still gets its structure
                                // copied; its objects are put on Hold so the later steps keep them
                                // out of the new job.
                                if (countAllJobObjects == 0)
                                {
                                    // Setze alle JobObjects mit dem Status Hold, damit alle Seiten, die schon gedruckt worden sind,
                                    // innerhalb ConsolidateJobObjects nicht mehr gedruckt werden
                                    foreach (LantavoJobObject pdfJobObject in partialJobFile.JobPages[jobFile.JobPages.IndexOf(jobPage)].AllJobObjects().ToList())
                                    {
                                        pdfJobObject.Status = LantavoProcessingStatuses.Hold;
                                    }
                                }
                            }
                        }
                    }

                    // Must run after all JobFiles are added, because it matches files, pages,
                    // areas and panels to the original by position and takes each panel's Copies
                    // from it.
                    ConsolidateJobObjects(partialJobItem, originalJobItem);
                    // Runs after consolidation so that the newly created JobObjects also get the
                    // original's content, again matched by position.
                    FillJobItem(partialJobItem, originalJobItem, false);

                    //Adding this condition for making print layouts print properly. Otherwise in print hold the set count is currently calculated
                    //wrong if setcolate is checked
                    if (!partialJobItem.SetCollate)
                    {
                        // Overwrites whatever SetCount FillJobItem copied from the original.
                        partialJobItem.SetCount = setCountMax;
                    }
                    else
                    {
                        // One set for each distinct SetNumber that still has Hold or Unprinted
                        // objects; e.g. sets 0 and 2 pending give SetCount 2.
                        partialJobItem.SetCount = originalJobItem.AllJobObjects().Where(jo => jo.Status.HasAny(LantavoProcessingStatuses.Hold | LantavoProcessingStatuses.Unprinted)).Select(jo => jo.SetNumber).Distinct().Count();
                    }
                }
            }
            else
            {
                foreach (LantavoJobFile jobFile in originalJobItem.JobFiles)
                {
                    LantavoJobFile partialJobFile = LantavoJobItemHelperStatic.CreateJobFileStructure(jobFile);
                    partialJobItem.JobFiles.Add(partialJobFile);
                }

                ConsolidateJobObjects(partialJobItem, originalJobItem);
                FillJobItem(partialJobItem, originalJobItem, false);
            }

            // Reorder is applied to both branches, so callers always get the item back in
            // reordered form.
            return partialJobItem.Reorder();
        }

        /// <summary>
        /// Little helper: calls <c>LantavoJobItemHelperStatic.CreateJobFileStructure</c> and then <c>set_ItemProviders</c>.
        /// </summary>
        public static LantavoJobFile CreateJobFileStructureWithInitialization(LantavoJobFile jobFile, ILantavoProviders providers)
        {
            if (jobFile == null)
            {
                throw new ArgumentNullException("jobFile");
            }

            if (providers == null)
            {
                throw new ArgumentNullException("providers");
            }

            // Uses the file's own FileDetail and name, with the same file as template, so the copy
            // mirrors the original page layout.
            LantavoJobFile partialJobFile = CreateJobFileStructure(jobFile.FileDetail, jobFile.OriginalFileName, jobFile);

            // Providers are set before InitializeManuallyRecursively, so the initialization can
            // already use them.
            partialJobFile.SetProvidersRecursively(providers);

            partialJobFile.InitializeManuallyRecursively();

            return partialJobFile;
        }

        /// <summary>
        /// Creates a PDFJob file structure from the original one.
        /// </summary>
        /// <param name="jobFile">The original structure.</param>
        /// <returns>LantavoJobFile PDF Structure.</returns>
        public static LantavoJobFile CreateJobFileStructure(LantavoJobFile jobFile)
        {
            if (jobFile == null)
            {
                throw new ArgumentNullException("jobFile");
            }

            return CreateJobFileStructure(jobFile.FileDetail, jobFile.OriginalFileName, jobFile);
        }

        /// <summary>
        /// Creates a PDFJob file structure from the binary file structure.
        /// </summary>
        /// <param name="fileDetail">The binary file structure.</param>
        /// <param name="filePath">Origin filepath.</param>
        /// <param name="templateFile">JobFile used like a template for initializing</param>
        /// <returns>LantavoJobFile PDF Structure.</returns>
        public static LantavoJobFile CreateJobFileStructure(LantavoFileDetail fileDetail, string filePath, LantavoJobFile templateFile)
        {
            if (templateFile == null)
            {
                throw new ArgumentNullException("templateFile");
            }

            LantavoJobFile jobFile = new LantavoJobFile();

            if (filePath != null)
            {
                jobFile.OriginalFileName = filePath;
                jobFile.DisplayName = Path.GetFileName(filePath);
            }
            else
            {
                jobFile.DisplayName = string.Empty;
                LantavoTracer.TraceWarning("'filePath' is null. Does not get applied to 'jobFile.OriginalFileName'.");

                // The file was just created, so this test only changes anything if the
                // LantavoJobFile constructor leaves OriginalFileName null.
                if (jobFile.OriginalFileName == null)
                {
                    jobFile.OriginalFileName = string.Empty;
                    LantavoTracer.TraceWarning("'jobFile.OriginalFileName' is null. Set to String.Empty now.");
                }
            }

            // Filled with the template in template mode, so every target element takes the first
            // element of each template collection. At this point the file has no pages yet, so
            // only the file-level content is copied here.
            FillJobFile(jobFile, templateFile, true);

            if (fileDetail == null)
            {
                jobFile.FileDetail = null;
                jobFile.FileFingerprint = string.Empty;
            }
            else
            {
                jobFile.FileDetail = fileDetail;
                jobFile.FileFingerprint = fileDetail.FileFingerprint;

                if (fileDetail.PageDetails != null)
                {
                    // PageDetails is locked so the list cannot change while the pages are
                    // enumerated and looked up.
                    lock (fileDetail.PageDetails)
                    {
                        // A page index that appears several times gives only one JobPage, built
                        // from its first PageDetail.
                        foreach (int pageIndex in fileDetail.PageDetails.Select(x => x.PageIndex).Distinct().ToList())
                        {
                            LantavoPageDetail pageDetail = fileDetail.PageDetails.First(x => x.PageIndex == pageIndex);
                            // Falls back to the template's first page when no page has the same
                            // index; a template without pages makes First() throw.
                            LantavoJobPage templatePage = templateFile.JobPages.FirstOrDefault(y => y.PageIndex == pageIndex) ?? templateFile.JobPages.First();
                            LantavoJobPage jobPage = LantavoJobItemHelperStatic.CreateJobPageStructure(pageDetail, templatePage);

                            jobFile.JobPages.Add(jobPage);
                        }
                    }
                }
            }

            return jobFile;
        }

        /// <summary>
        /// Little helper: creates one JobPage.
        /// </summary>
        public static LantavoJobPage CreateJobPageStructure(LantavoPageDetail pageDetail, LantavoJobPage templatePage)
        {
            if (pageDetail == null)
            {
                throw new ArgumentNullException("pageDetail");
            }

            if (templatePage == null)
            {
                throw new ArgumentNullException("templatePage");
            }

            LantavoJobPage jobPage = new LantavoJobPage() { Title = pageDetail.Title, PageIndex = pageDetail.PageIndex };
            jobPage.DisplayNumber = jobPage.PageIndex + 1;
            jobPage.DisplayName = LantavoNewToolsPortable.InvariantFormat("Page {0}", jobPage.DisplayNumber);
            jobPage.IsInkedArea = templatePage.IsInkedArea;

            //One area is used. 
            LantavoJobArea jobArea = new LantavoJobArea { HpglSetting = new LantavoHpglSetting(), PsSetting = new LantavoPsSetting(), PrintQualitySetting = new LantavoPrintQualitySetting() };

            //PrintQuality with Fiters field will used by all of the print infos and their ForApplication-method. Filter can also be
            //set before but only once.
            jobArea.PrintQualitySetting.CreateFilters();

            jobArea.PrintQualitySetting.ClearCalculatedAdaptiveValues();

            //Sets the same number of panels as the template.
            LantavoJobArea templateArea = templatePage.JobAreas.First();

            foreach (LantavoJobPanel templatePanel in templateArea.JobPanels)
            {
                LantavoJobPanel partialJobPanel = new LantavoJobPanel();
                jobArea.JobPanels.Add(partialJobPanel);

                //One JobObject is constructed
                LantavoJobObject jobObject = ConstructOneJobObject();
                partialJobPanel.JobObjects.Add(jobObject);
            }

            // Fills in template mode, which leaves out the absolute and effective rectangles; the
            // relative rectangle is then set to the full page below.
            FillJobArea(jobArea, templateArea, true);

            jobArea.DisplayNumber = 1;
            jobArea.DisplayName = LantavoNewToolsPortable.InvariantFormat("Area {0}", jobArea.DisplayNumber);

            // Relative coordinates, so 0,0 with size 1,1 means the area covers the whole page.
            jobArea.Rectangle.Position.Left = 0.0;
            jobArea.Rectangle.Position.Top = 0.0;
            jobArea.Rectangle.Size.Width = 1.0;
            jobArea.Rectangle.Size.Height = 1.0;

            //MakeBounds
            for (int panelIndex = 0; panelIndex < jobArea.JobPanels.Count; panelIndex++)
            {
                LantavoJobPanel jobPanel = jobArea.JobPanels[panelIndex];
                jobPanel.DisplayNumber = panelIndex + 1;
                jobPanel.DisplayName = LantavoNewToolsPortable.InvariantFormat("Panel {0}", jobPanel.DisplayNumber);
            }

            jobPage.JobAreas.Add(jobArea);

            return jobPage;
        }

        /// <summary>
        /// JobObject gets new identity (now), it starts with status NotPrinted, and its copy counter is zero.
        /// </summary>
        public static LantavoJobObject ConstructOneJobObject()
        {
            LantavoJobObject jobObject = new LantavoJobObject();

            jobObject.Status = LantavoProcessingStatuses.NotScheduledForPrinting;
            // -1 means no feeder media size has been used yet.
            jobObject.UsedFeederMediaSizeId = -1;

            //Costtracking-Data is initialized with the creation date instead of null
            jobObject.CostTrackingData = new LantavoCostTrackingData() { LastPrintedAt = DateTime.Now };

            return jobObject;
        }

        /// <summary>
        /// Updates an existing job template.
        /// </summary>
        /// <param name="templateJobItem">The template job item to be update.</param>
        /// <param name="referenceJobItem">The reference job item.</param>
        /// <param name="referenceJobFile">The reference job file.</param>
        /// <param name="referenceJobPage">The reference job page.</param>
        public static void UpdateJobTemplateFromJobItem(LantavoJobItem templateJobItem, LantavoJobItem referenceJobItem, LantavoJobFile referenceJobFile, LantavoJobPage referenceJobPage)
        {
            LantavoJobItem targetJobItem = templateJobItem;
            if (targetJobItem == null)
            {
                throw new ArgumentNullException("templateJobItem");
            }

            // A template must have exactly one file and one page; that single page is the one
            // updated from the reference.
            LantavoJobFile targetJobFile = (targetJobItem.JobFiles.Count == 1) ? targetJobItem.JobFiles.First() : null;
            if (targetJobFile == null)
            {
                throw new ArgumentException("No or more than one target JobFile.", "templateJobItem");
            }

            LantavoJobPage targetJobPage = (targetJobFile.JobPages.Count == 1) ? targetJobFile.JobPages.First() : null;
            if (targetJobPage == null)
            {
                throw new ArgumentException("No or more than one target JobPage.", "templateJobItem");
            }

            if (!targetJobItem.JobType.HasFlag(LantavoJobTypes.Template))
            {
                throw new ArgumentException("Missing Template-flag in target JobItem.", "templateJobItem");
            }

            LantavoJobItem sourceJobItem = referenceJobItem;
            if (sourceJobItem == null)
            {
                throw new ArgumentNullException("referenceJobItem");
            }

            // Falls back to the item's first JobPage and then to the first of AllJobPages; a
            // source with no pages at all is rejected below.
            LantavoJobPage sourceJobPage = referenceJobPage ?? sourceJobItem.JobPages.FirstOrDefault();

            //If no JobPage/JobFile exists inside a JobItem the first JobPage will taken from JobItem.AllJobPages()
            sourceJobPage = sourceJobPage ?? sourceJobItem.AllJobPages().FirstOrDefault();

            if (sourceJobPage == null)
            {
                throw new ArgumentException("No source JobPage.", "referenceJobItem");
            }

            // The file is taken from the chosen page when none is given, so the page's own JobFile
            // must be set.
            LantavoJobFile sourceJobFile = referenceJobFile ?? sourceJobPage.JobFile;

            if (sourceJobFile == null)
            {
                // Names the parameter that led to the missing file: the given page, or otherwise
                // the item.
                throw new ArgumentException("No source JobFile.", (referenceJobPage != null) ? "referenceJobPage" : "referenceJobItem");
            }

            // Copies everything except accounting, so the template never takes on the reference's
            // accounting data.
            targetJobItem.CopyContentFrom(sourceJobItem, LantavoCopyContentMode.AllExceptAccounting, true);

            if (sourceJobFile.ScanSetting != null)
            {
                if (targetJobFile.ScanSetting == null)
                {
                    targetJobFile.ScanSetting = new LantavoScanSetting();
                }
                targetJobFile.ScanSetting.CopyContentFrom(sourceJobFile.ScanSetting);

                // A FileNameForTemplate that is set replaces the copied scan FileName in the
                // template.
                if (!String.IsNullOrEmpty(sourceJobFile.ScanSetting.FileNameForTemplate))
                {
                    targetJobFile.ScanSetting.FileName = sourceJobFile.ScanSetting.FileNameForTemplate;
                }
            }

            FillJobPage(targetJobPage, sourceJobPage, true);

            // Resets every status to NotScheduledForPrinting, except Failed and Hold, which are
            // kept.
            AdjustStatuses(targetJobItem);
        }

        /// <summary>
        /// Fills the template jobItem.
        /// </summary>
        /// <remarks>Is used by LANTAVO GUI</remarks>
        public static void FillJobItemFromJobTemplate(LantavoJobItem targetJobItem, LantavoJobItem sourceJobItem)
        {
            if (targetJobItem == null) { throw new ArgumentNullException(nameof(targetJobItem)); }
            if (sourceJobItem == null) { throw new ArgumentNullException(nameof(sourceJobItem)); }
            if (!sourceJobItem.JobType.HasFlag(LantavoJobTypes.Template)) { throw new ArgumentException("Missing Template-flag in source JobItem.", nameof(sourceJobItem)); }

            FillJobItem(targetJobItem, sourceJobItem, true);

            AdjustStatuses(targetJobItem);
        }

        private static void AdjustStatuses(LantavoJobItem targetJobItem)
        {
            // The predicate picks which statuses get overwritten; Failed and Hold stay as they
            // are.
            targetJobItem.SetStatuses(
                LantavoProcessingStatuses.NotScheduledForPrinting,
                status => status != LantavoProcessingStatuses.Failed && status != LantavoProcessingStatuses.Hold);
        }

        /// <summary>
        /// Fills the job item from a source job item.
        /// </summary>
        private static void FillJobItem(LantavoJobItem targetJobItem, LantavoJobItem sourceJobItem, bool sourceIsTemplate)
        {
            // A template copy (FromTemplate) keeps the target's names, indexes and paths, leaves
            // out accounting and passes sourceIsTemplate on, so the copy works one-to-many all
            // the way down.
            targetJobItem.CopyContentFrom(sourceJobItem, sourceIsTemplate ? LantavoCopyContentMode.FromTemplate : LantavoCopyContentMode.All, sourceIsTemplate);

            FillCollection(targetJobItem.JobFiles, sourceJobItem.JobFiles, sourceIsTemplate, FillJobFile);
        }

        /// <summary>
        /// Fills the job file from a source job file.
        /// </summary>
        private static void FillJobFile(LantavoJobFile targetJobFile, LantavoJobFile sourceJobFile, bool sourceIsTemplate)
        {
            targetJobFile.CopyContentFrom(sourceJobFile, sourceIsTemplate ? LantavoCopyContentMode.FromTemplate : LantavoCopyContentMode.All);

            FillCollection(targetJobFile.JobPages, sourceJobFile.JobPages, sourceIsTemplate, FillJobPage);
        }

        /// <summary>
        /// Fills the job page from a source job page.
        /// </summary>
        private static void FillJobPage(LantavoJobPage targetJobPage, LantavoJobPage sourceJobPage, bool sourceIsTemplate)
        {
            targetJobPage.CopyContentFrom(sourceJobPage, sourceIsTemplate ? LantavoCopyContentMode.FromTemplate : LantavoCopyContentMode.All);

            FillCollection(targetJobPage.JobAreas, sourceJobPage.JobAreas, sourceIsTemplate, FillJobArea);
        }

        /// <summary>
        /// Fills the job area from a source job area.
        /// </summary>
        private static void FillJobArea(LantavoJobArea targetJobArea, LantavoJobArea sourceJobArea, bool sourceIsTemplate)
        {
            targetJobArea.CopyContentFrom(sourceJobArea, sourceIsTemplate ? LantavoCopyContentMode.FromTemplate : LantavoCopyContentMode.All);

            if (!sourceIsTemplate)
            {
                // The effective placement is copied only between matching areas; a template's
                // placement would not fit the page of the target area. The absolute rectangles
                // are computed from it and the page, so they are not copied.
                targetJobArea.EffectiveScalingPlacement.CopyContent(sourceJobArea.EffectiveScalingPlacement);
            }

            FillCollection(targetJobArea.JobPanels, sourceJobArea.JobPanels, sourceIsTemplate, FillJobPanel);
        }

        /// <summary>
        /// Fills the job panel from a source job panel.
        /// </summary>
        private static void FillJobPanel(LantavoJobPanel targetJobPanel, LantavoJobPanel sourceJobPanel, bool sourceIsTemplate)
        {
            targetJobPanel.CopyContentFrom(sourceJobPanel, sourceIsTemplate ? LantavoCopyContentMode.FromTemplate : LantavoCopyContentMode.All);

            FillCollection(targetJobPanel.JobObjects, sourceJobPanel.JobObjects, sourceIsTemplate, FillJobObject);
        }

        /// <summary>
        /// Fills the job object from a source job object.
        /// </summary>
        private static void FillJobObject(LantavoJobObject targetJobObject, LantavoJobObject sourceJobObject, bool sourceIsTemplate)
        {
            targetJobObject.CopyContentFrom(sourceJobObject, sourceIsTemplate ? LantavoCopyContentMode.FromTemplate : LantavoCopyContentMode.All);
        }

        /// <summary>
        /// Fills a collection in a fitting manner for filling.
        /// </summary>
        private static void FillCollection<T>(LantavoTrackableCollection<T> targetCollection, LantavoTrackableCollection<T> sourceCollection, bool sourceIsTemplate, Action<T, T, bool> fillElement)
        {
            // Not from a template: elements are paired by index. A count mismatch is traced, and
            // the surplus on either side is left as it is.
            if (!sourceIsTemplate) // has one to one
            {
                if (targetCollection.Count != sourceCollection.Count)
                {
                    LantavoTracer.TraceError("There are {1} targets but {2} sources of type {0}.", typeof(T).Name, targetCollection.Count, sourceCollection.Count);
                }

                int count = Math.Min(targetCollection.Count, sourceCollection.Count);

                for (int i = 0; i < count; i++)
                {
                    fillElement(targetCollection[i], sourceCollection[i], false);
                }
            }
            else // has one to many
            {
                // From a template: every target element is filled from the template's first
                // element. An empty template fills nothing and only traces an error.
                if (sourceCollection.Any())
                {
                    foreach (T targetElement in targetCollection)
                    {
                        fillElement(targetElement, sourceCollection[0], true);
                    }
                }
                else
                {
                    LantavoTracer.TraceError("There is no template of type {0}.", typeof(T).Name);
                }
            }

        }

        /// <summary>
        /// Constructs a set of new job objects.
        /// </summary>
        /// <param name="sampleJobObject">The sample job object.</param>
        /// <param name="copyCount">The copy count.</param>
        /// <param name="setCount">The set count.</param>
        /// <returns>The array of new job objects.</returns>
        public static List<LantavoJobObject> CreateNewJobObjects(LantavoJobObject sampleJobObject, int copyCount, int setCount)
        {
            if (sampleJobObject == null)
            {
                throw new ArgumentNullException("sampleJobObject");
            }

            // The filter always passes, so copyCount × setCount objects are created, e.g. 2 copies
            // × 3 sets gives 6.
            return CreateNewJobObjects(sampleJobObject, copyCount, setCount, (copyNumber, setNumber) => true);
        }

        /// <summary>
        /// Recalculates the job panels based on the media sizes.
        /// </summary>
        public static void ConsolidateJobPanels(LantavoJobItem jobItem, ILantavoTargetProvider targetProvider, bool callInitializeManually)
        {
            if (jobItem != null)
            {
                foreach (LantavoJobFile jobFile in jobItem.JobFiles)
                {
                    ConsolidateJobPanels(jobFile, targetProvider, callInitializeManually);
                }
            }
        }
        /// <summary>
        /// Recalculates the job panels based on the media sizes.
        /// </summary>
        public static void ConsolidateJobPanels(LantavoJobFile jobFile, ILantavoTargetProvider targetProvider, bool callInitializeManually)
        {
            if (jobFile != null)
            {
                foreach (LantavoJobPage jobPage in jobFile.JobPages)
                {
                    ConsolidateJobPanels(jobPage, targetProvider, callInitializeManually);
                }
            }
        }

        /// <summary>
        /// Recalculates the job panels based on the media sizes.
        /// </summary>
        public static void ConsolidateJobPanels(LantavoJobPage jobPage, ILantavoTargetProvider targetProvider, bool callInitializeManually)
        {
            if (jobPage != null)
            {
                foreach (LantavoJobArea jobArea in jobPage.JobAreas)
                {
                    ConsolidateJobPanels(jobArea, targetProvider, callInitializeManually);
                }
            }
        }

        /// <summary>
        /// Recalculates the job panels based on the media sizes.
        /// </summary>
        public static void ConsolidateJobPanels(LantavoJobArea jobArea, ILantavoTargetProvider targetProvider, bool callInitializeManually)
        {
            if (jobArea != null)
            {
                // The area's own providers come first; the passed targetProvider is used only when
                // the area has none.
                targetProvider = jobArea.Providers?.TargetProvider ?? targetProvider;

                LantavoMillimeterSize effectiveAbsoluteSize = jobArea.EffectiveScalingPlacement.OutputImageSize;
                // A zero-sized output image cannot be split into panels, so the existing panels
                // are left as they are.
                if (effectiveAbsoluteSize.Area == 0)
                {
                    LantavoTracer.TraceDebug("Job area {0} has zero sized effective rectangle!", jobArea.Id);
                    return;
                }

                LantavoJobPanel referencePanel = jobArea.JobPanels.FirstOrDefault();
                LantavoJobObject referenceObject = (referencePanel != null) ? referencePanel.JobObjects.FirstOrDefault() : null;

                // Only traced; the calculation still runs, and new panels are then created empty,
                // without copied content or a JobObject.
                if (referencePanel == null)
                {
                    LantavoTracer.TraceError("JobArea without JobPanel!");
                }
                else if (referenceObject == null)
                {
                    LantavoTracer.TraceError("JobArea with JobPanel without JobObject!");
                }

                // Without a provider, or if it returns null, an empty default size is passed on to
                // the panel setting.
                LantavoMillimeterSize paperSize = ((targetProvider != null) ? targetProvider.GetMaximumSize(jobArea.TargetId, jobArea.MediaIdentifier, jobArea.RequestedFeederMediaSizeId, jobArea.RequestedFeederType, jobArea.PlacementSetting.DoCropOnPrinterMargins) : null) ?? new LantavoMillimeterSize();
                LantavoMillimeterRectangle paperSheet = new LantavoMillimeterRectangle(0, 0, effectiveAbsoluteSize.Width, effectiveAbsoluteSize.Height);

                try
                {
                    var newPanels = jobArea.PanelSetting.EffectivePanelSetting(paperSize, paperSheet.Size).CalculatePanels(paperSheet);

                    // An empty result keeps the old panels unchanged instead of removing them all.
                    if (newPanels.Any())
                    {
                        // create new panels
                        for (int i = jobArea.JobPanels.Count; i < newPanels.Count; i++)
                        {
                            var newPanel = new LantavoJobPanel();

                            if (referencePanel != null && referenceObject != null)
                            {
                                LantavoJobObject newObject = CloneOneJobObject(referenceObject);
                                newObject.Providers = referenceObject.Providers;

                                newPanel.CopyContentFrom(referencePanel);
                                newPanel.Providers = referencePanel.Providers;
                                newPanel.JobObjects.Add(newObject);
                            }

                            newPanel.DisplayNumber = i + 1;
                            newPanel.DisplayName = LantavoNewToolsPortable.InvariantFormat("Panel {0}", newPanel.DisplayNumber);

                            if (callInitializeManually)
                            {
                                newPanel.InitializeManuallyRecursively();
                            }

                            jobArea.JobPanels.Add(newPanel);
                        }

                        for (int i = 0; i < newPanels.Count; i++)
                        {
                            var jobPanel = jobArea.JobPanels[i];
                            var panelRectangle = newPanels[i];
                            // Clips the tile to the sheet before converting it to relative
                            // coordinates, so the edge tiles stay within 0..1.
                            panelRectangle.Intersect(paperSheet);

                            LantavoRelativeRectangle rect = LantavoMillimeterRectangle.CreateRelativeRectangle(paperSheet, panelRectangle);

                            // JobPanel-Rectangle gets adjusted when the OutputRotation has to be changed.
                            if (jobArea.EffectiveScalingPlacement.OutputRotation == LantavoRotation.Deg90 || jobArea.EffectiveScalingPlacement.OutputRotation == LantavoRotation.Deg270)
                            {
                                rect.SimpleRotate();
                            }

                            jobPanel.Rectangle.CopyContentFrom(rect);

                            LantavoTracer.TraceInfo("Calculated panel #{0}: {1}x{2} mm at offset x={3}, y={4}",
                                i, panelRectangle.Size.Width, panelRectangle.Size.Height, panelRectangle.Position.Left, panelRectangle.Position.Top);
                        }

                        // remove old or extra panels
                        for (int i = jobArea.JobPanels.Count - 1; i >= newPanels.Count; i--)
                        {
                            jobArea.JobPanels.RemoveAt(i);
                        }
                    }
                }
                catch (ArgumentException)
                {
                    LantavoTracer.TraceError("Panel calculation failed due to invalid EffectiveAbsoluteRectangle");
                }
                catch (InvalidOperationException)
                {
                    LantavoTracer.TraceError("Panel calculation failed due to invalid panel settings");
                }
            }
        }

        /// <summary>
        /// Recalculates the number of job objects based on copy and set count settings.
        /// </summary>
        /// <param name="jobItem">The job item.</param>
        public static void ConsolidateJobObjects(LantavoJobItem jobItem)
        {
            if (jobItem != null)
            {
                int setCount = jobItem.SetCount;

                foreach (LantavoJobPanel jobPanel in jobItem.AllJobPanels())
                {
                    ConsolidateJobObjects(jobPanel, setCount);
                }
            }
        }

        /// <summary>
        /// Recalculates the number of job objects based on copy and set count settings taken from a reference job item.
        /// </summary>
        /// <param name="jobItem">The job item.</param>
        public static void ConsolidateJobObjects(LantavoJobItem jobItem, LantavoJobItem referenceJobItem)
        {
            if (jobItem != null)
            {
                ConsolidateJobObjects(jobItem, referenceJobItem, jobItem.SetCount);
            }
        }

        private static void ConsolidateJobObjects(LantavoJobItem jobItem, LantavoJobItem referenceJobItem, int setCount)
        {
            // Every panel below uses this same set count, while the copy count comes from each
            // panel.
            jobItem.SetCount = setCount;

            ConsolidateJobObjects(jobItem.JobFiles, referenceJobItem?.JobFiles, setCount, ConsolidateJobObjects);
        }

        private static void ConsolidateJobObjects(LantavoJobFile jobFile, LantavoJobFile referenceJobFile, int setCount)
        {
            ConsolidateJobObjects(jobFile.JobPages, referenceJobFile?.JobPages, setCount, ConsolidateJobObjects);
        }

        private static void ConsolidateJobObjects(LantavoJobPage jobPage, LantavoJobPage referenceJobPage, int setCount)
        {
            ConsolidateJobObjects(jobPage.JobAreas, referenceJobPage?.JobAreas, setCount, ConsolidateJobObjects);
        }

        private static void ConsolidateJobObjects(LantavoJobArea jobArea, LantavoJobArea referenceJobArea, int setCount)
        {
            ConsolidateJobObjects(jobArea.JobPanels, referenceJobArea?.JobPanels, setCount, ConsolidateJobObjects);
        }

        private static void ConsolidateJobObjects(LantavoJobPanel jobPanel, LantavoJobPanel referenceJobPanel, int setCount)
        {
            // Without a matching reference panel, the panel keeps its own Copies.
            if (referenceJobPanel != null)
            {
                jobPanel.Copies = referenceJobPanel.Copies;
            }

            ConsolidateJobObjects(jobPanel, setCount);
        }

        private static void ConsolidateJobObjects(LantavoJobPanel jobPanel, int setCount)
        {
            int copyCount = jobPanel.Copies;

            var referenceObject = jobPanel.JobObjects.FirstOrDefault();
            // A panel always has at least one JobObject; it serves as the sample for all the
            // clones.
            if (referenceObject == null)
            {
                LantavoTracer.TraceError("JobPanel without JobObjects! (=> constructing one JobObject)");

                referenceObject = ConstructOneJobObject();
                referenceObject.SetNumber = 0;
                referenceObject.CopyNumber = 0;
                jobPanel.JobObjects.Add(referenceObject);
            }

            // remove superfluous job objects (plausibility check is allowed because it happens between transactions)
            ReduceJobObjects(jobPanel, jobObject => jobObject.SetNumber >= setCount);
            ReduceJobObjects(jobPanel, jobObject => jobObject.CopyNumber >= copyCount);

            // add new job objects to job panel
            foreach (var newJobObject in CreateNewJobObjects(referenceObject, copyCount, setCount, (copyNumber, setNumber) => !jobPanel.JobObjects.Any(jobObject => jobObject.SetNumber == setNumber && jobObject.CopyNumber == copyNumber)))
            {
                jobPanel.JobObjects.Add(newJobObject);
            }
        }

        /// <summary>
        /// Constructs a set of new job objects.
        /// </summary>
        /// <param name="sampleJobObject">The sample job object.</param>
        /// <param name="copyCount">The copy count.</param>
        /// <param name="setCount">The set count.</param>
        /// <param name="doCreate">A filter test for contructing.</param>
        /// <returns>The array of new job objects.</returns>
        private static List<LantavoJobObject> CreateNewJobObjects(LantavoJobObject sampleJobObject, int copyCount, int setCount, Func<int, int, bool> doCreate)
        {
            List<LantavoJobObject> newJobObjects = new List<LantavoJobObject>();

            // Zero or negative counts create no objects.
            for (int setNumber = 0; setNumber <= setCount - 1; setNumber++)
            {
                for (int copyNumber = 0; copyNumber <= copyCount - 1; copyNumber++)
                {
                    if (doCreate(copyNumber, setNumber))
                    {
                        LantavoJobObject newJobObject = CloneOneJobObject(sampleJobObject);
                        newJobObject.SetNumber = setNumber;
                        newJobObject.CopyNumber = copyNumber;

                        newJobObjects.Add(newJobObject);
                    }
                }
            }

            return newJobObjects;
        }

        /// <summary>
        /// Consolidates a collection.
        /// </summary>
        /// <typeparam name="T">The type to consolidate.</typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="referenceCollection">The reference collection. May be null.</param>
        /// <param name="consolidateElement">The delegate to call.</param>
        private static void ConsolidateJobObjects<T>(LantavoTrackableCollection<T> collection, LantavoTrackableCollection<T> referenceCollection, int setCount, Action<T, T, int> consolidateElement)
            where T : class
        {
            // Without a reference every element is consolidated alone; when counts differ, the
            // extra elements get a null reference.
            if (referenceCollection == null)
            {
                foreach (T element in collection)
                {
                    consolidateElement(element, null, setCount);
                }
            }
            else
            {
                if (collection.Count != referenceCollection.Count)
                {
                    LantavoTracer.TraceWarning("There are {1} job elements but {2} references of type {0}.", typeof(T).Name, collection.Count, referenceCollection.Count);
                }

                int jobCount = Math.Min(collection.Count, referenceCollection.Count);

                for (int index = 0; index < jobCount; index++)
                {
                    consolidateElement(collection[index], referenceCollection[index], setCount);
                }

                // Elements beyond the reference count are still consolidated, just without a
                // reference.
                for (int index = jobCount; index < collection.Count; index++)
                {
                    consolidateElement(collection[index], null, setCount);
                }
            }
        }

        /// <summary>
        /// Reduces jobObjects in jobPanel which match the predicate.
        /// </summary>
        /// <param name="jobPanel">The JobPanel.</param>
        /// <param name="predicate">Condition to reduce by.</param>
        private static void ReduceJobObjects(LantavoJobPanel jobPanel, Func<LantavoJobObject, bool> predicate)
        {
            // ToList copies the matches first, so removing items does not change the collection
            // while it is enumerated.
            foreach (var jobObject in jobPanel.JobObjects.Where(predicate).ToList())
            {
                jobPanel.JobObjects.Remove(jobObject);
            }
        }

        /// <summary>
        /// Constructs a clone of an existing job object.
        /// </summary>
        private static LantavoJobObject CloneOneJobObject(LantavoJobObject originalJobObject)
        {
            LantavoJobObject jobObject = new LantavoJobObject();

            // The clone takes only Status and LastPrintedAt; Set and Copy numbers and the rest are
            // set by the caller or stay at their defaults.
            jobObject.Status = originalJobObject.Status;

            jobObject.CostTrackingData = new LantavoCostTrackingData();

            if (originalJobObject.CostTrackingData != null)
            {
                jobObject.CostTrackingData.LastPrintedAt = originalJobObject.CostTrackingData.LastPrintedAt;
            }


            return jobObject;
        }

        /// <summary>
        /// Checks whether a <c>LantavoJobPanel</c> has the right status to be printed.
        /// </summary>
        /// <param name="jobPanel">LantavoJobPanel</param>
        /// <param name="hostPrinterSetting"><c>LantavoHostPrinterSetting</c></param>
        /// <returns>True if all conditions are satisfied.</returns>
        public static bool IsPrintable(LantavoJobPanel jobPanel, LantavoHostPrinterSetting hostPrinterSetting)
        {
            if (jobPanel == null) { throw new ArgumentNullException(nameof(jobPanel)); }
            if (hostPrinterSetting == null) { throw new ArgumentNullException(nameof(hostPrinterSetting)); }

            // Only the first JobObject's status counts: Hold blocks printing, and a panel with no
            // objects is not blocked.
            bool isPrintable = jobPanel.JobObjects?.FirstOrDefault()?.Status.HasAny(LantavoProcessingStatuses.Hold) != true;

            if (isPrintable)
            {
                LantavoMillimeterRectangle rect = jobPanel.ScaledAbsoluteOutputRectangle;
                // A missing or empty output rectangle is never printable.
                isPrintable = rect != null && rect.Area > 0;

                // The length limit applies only when it is positive and the behavior for longer
                // images is NotAvailable.
                if (isPrintable && hostPrinterSetting.MaximumImageLength > 0 && hostPrinterSetting.MaximumImageLengthBehavior == LantavoMaximumImageLengthBehavior.NotAvailable)
                {
                    // OutputRotation respektieren wie in PanelSetting.OutputImageSize...
                    bool dimensionFlip = jobPanel.JobArea.EffectiveScalingPlacement.OutputRotation == LantavoRotation.Deg90 || jobPanel.JobArea.EffectiveScalingPlacement.OutputRotation == LantavoRotation.Deg270;
                    // At 90 or 270 degrees the width runs along the media length, so the width is
                    // compared instead of the height.
                    isPrintable = hostPrinterSetting.MaximumImageLength >= (dimensionFlip ? rect.Size.Width : rect.Size.Height);
                }
            }

            return isPrintable;
        }
    }
}
