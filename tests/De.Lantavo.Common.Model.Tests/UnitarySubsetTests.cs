using System.Linq;
using System.Reflection;
using De.Lantavo.Common.Model;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    public class UnitarySubsetTests
    {
        #region Helpers

        /// <summary>
        /// A fresh job item with one file (with a file detail) and one page holding the given
        /// number of areas; each area has one panel with the given copies and objects. The areas
        /// get their settings as CreateJobPageStructure gives them.
        /// </summary>
        private static LantavoJobItem BuildItem(int areas, int copies, params LantavoProcessingStatuses[] objectStatuses)
        {
            var item = LantavoJobItemHelperStatic.CreateJobItemStructure();
            var file = new LantavoJobFile { OriginalFileName = "plan.pdf", FileDetail = new LantavoFileDetail() };
            item.JobFiles.Add(file);
            var page = new LantavoJobPage();
            file.JobPages.Add(page);
            for (int a = 0; a < areas; a++)
            {
                var area = new LantavoJobArea { HpglSetting = new LantavoHpglSetting(), PsSetting = new LantavoPsSetting(), PrintQualitySetting = new LantavoPrintQualitySetting() };
                page.JobAreas.Add(area);
                var panel = new LantavoJobPanel { Copies = copies };
                area.JobPanels.Add(panel);
                foreach (var status in objectStatuses)
                {
                    panel.JobObjects.Add(new LantavoJobObject { Status = status });
                }
            }
            return item;
        }

        /// <summary>
        /// A job item made as the program makes it: one file from a file detail with the given
        /// number of pages, shaped like the file of <see cref="BuildItem"/>.
        /// </summary>
        private static LantavoJobItem BuildFromFileDetail(int pages)
        {
            var templateFile = BuildItem(1, 1, LantavoProcessingStatuses.Waiting).JobFiles[0];
            var fileDetail = new LantavoFileDetail { FileFingerprint = "fp-1" };
            for (int i = 0; i < pages; i++)
            {
                fileDetail.PageDetails.Add(new LantavoPdfPageDetail { PageIndex = i, Title = "sheet " + i, Size = new LantavoMillimeterSize(210, 297) });
            }
            var item = LantavoJobItemHelperStatic.CreateJobItemStructure();
            item.JobFiles.Add(LantavoJobItemHelperStatic.CreateJobFileStructure(fileDetail, System.IO.Path.Combine("in", "plan.pdf"), templateFile));
            return item;
        }

        /// <summary>
        /// The handlers on the PropertyChanged of a summary and of its completed objects, on the
        /// media identifier of an area summary, and so on for every summary below it.
        /// </summary>
        private static int Handlers(ILantavoJobMonitorListItem summary)
        {
            int Count(object o, string name = "PropertyChanged") => ((System.Delegate)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o)).GetInvocationList().Length;
            var media = summary is LantavoJobAreaSubset area ? Count(area.MediaIdentifier, nameof(LantavoMediaIdentifier.ComplexUpdateOccurred)) : 0;
            return Count(summary) + Count(summary.UnitaryCompletedObjects) + media + summary.Children.Sum(Handlers);
        }

        #endregion

        #region A2 job structure

        [Fact]
        public void A2_CreatesAJobStructureFromAFileDetailAndConsolidatesObjects()
        {
            var item = BuildFromFileDetail(3);
            var file = item.JobFiles.Single();

            Assert.Equal("fp-1", file.FileFingerprint);
            // The file keeps the name and path it is given, not the template's.
            Assert.Equal(("plan.pdf", System.IO.Path.Combine("in", "plan.pdf")), (file.DisplayName, file.OriginalFileName));
            Assert.Equal(new[] { "Page 1", "Page 2", "Page 3" }, file.JobPages.Select(p => p.DisplayName));
            Assert.Equal(new[] { "sheet 0", "sheet 1", "sheet 2" }, file.JobPages.Select(p => p.Title));
            // The objects take the status of the template's object.
            Assert.All(item.AllJobObjects(), o => Assert.Equal(LantavoProcessingStatuses.Waiting, o.Status));

            // 2 sets of 3 copies give 6 objects per panel, one for each set and copy number.
            item.SetCount = 2;
            foreach (var panel in item.AllJobPanels())
            {
                panel.Copies = 3;
            }
            LantavoJobItemHelperStatic.ConsolidateJobObjects(item);
            var firstPanel = item.AllJobPanels().First();
            Assert.Equal(18, item.AllJobObjects().Count());

            // Fewer copies remove the objects with the higher copy numbers.
            foreach (var panel in item.AllJobPanels())
            {
                panel.Copies = 1;
            }
            LantavoJobItemHelperStatic.ConsolidateJobObjects(item);
            Assert.Equal(new[] { (0, 0), (1, 0) }, firstPanel.JobObjects.Select(o => (o.SetNumber, o.CopyNumber)).OrderBy(x => x));
        }

        [Fact]
        public void StructureFromExisting_OnlyNotPrintedObjectsGoIntoTheNewJob()
        {
            var original = BuildFromFileDetail(1);
            original.SetCount = 2;
            original.AllJobPanels().Single().Copies = 2;
            LantavoJobItemHelperStatic.ConsolidateJobObjects(original);
            foreach (var jobObject in original.AllJobObjects())
            {
                jobObject.Status = jobObject.SetNumber == 1 && jobObject.CopyNumber == 1 ? LantavoProcessingStatuses.Unprinted : LantavoProcessingStatuses.Done;
            }

            var reprint = LantavoJobItemHelperStatic.CreateJobItemStructureFromExisting(original, true);

            // One pending object at 2 copies per set makes one set.
            Assert.Equal(1, reprint.SetCount);
            Assert.Equal(2, reprint.AllJobPanels().Single().Copies);
            Assert.Equal(new[] { LantavoProcessingStatuses.Done, LantavoProcessingStatuses.Done, LantavoProcessingStatuses.Done, LantavoProcessingStatuses.Unprinted },
                reprint.AllJobObjects().OrderBy(o => o.SetNumber).ThenBy(o => o.CopyNumber).Select(o => o.Status));

            // A page tiled into two panels: the sets come from each panel's pending objects, not
            // from their sum.
            original.AllJobAreas().Single().JobPanels.Add(new LantavoJobPanel { Copies = 2 });
            LantavoJobItemHelperStatic.ConsolidateJobObjects(original);
            foreach (var jobObject in original.AllJobObjects())
            {
                jobObject.Status = LantavoProcessingStatuses.Unprinted;
            }
            Assert.Equal(2, LantavoJobItemHelperStatic.CreateJobItemStructureFromExisting(original, true).SetCount);

            // Nothing pending: no files at all.
            foreach (var jobObject in original.AllJobObjects())
            {
                jobObject.Status = LantavoProcessingStatuses.Done;
            }
            Assert.Empty(LantavoJobItemHelperStatic.CreateJobItemStructureFromExisting(original, true).JobFiles);
        }

        [Fact]
        public void IsPrintable_APanelWhoseFirstObjectIsOnHoldIsNotPrintable()
        {
            var panel = BuildItem(1, 1, LantavoProcessingStatuses.Hold).AllJobPanels().Single();

            Assert.False(LantavoJobItemHelperStatic.IsPrintable(panel, new LantavoHostPrinterSetting()));
        }

        #endregion

        #region A3 templates

        [Fact]
        public void A3_UpdatesATemplateAndFillsANewJobFromIt()
        {
            var source = BuildItem(1, 2, LantavoProcessingStatuses.Done);
            source.JobType = LantavoJobTypes.Template;
            source.JobTitle = "Poster";
            source.SetCount = 3;
            source.AccountingSetting.UserSid = "S-1-5-21-7";
            source.AllJobAreas().Single().Mirroring = LantavoMirroring.Mirrored;
            var template = BuildItem(1, 1, LantavoProcessingStatuses.Waiting);
            template.JobType = LantavoJobTypes.Template;

            LantavoJobItemHelperStatic.UpdateJobTemplateFromJobItem(template, source, null, null);

            Assert.Equal("Poster", template.JobTitle);
            Assert.Equal("-1", template.AccountingSetting.UserSid);
            Assert.Equal(LantavoMirroring.Mirrored, template.AllJobAreas().Single().Mirroring);
            // The copied status goes back to "not scheduled".
            Assert.Equal(LantavoProcessingStatuses.NotScheduledForPrinting, template.AllJobObjects().Single().Status);

            // Every area of the new job is filled from the template's one area.
            var job = BuildFromFileDetail(2);
            LantavoJobItemHelperStatic.FillJobItemFromJobTemplate(job, template);
            // The pages and the file keep their own names, indexes and path.
            Assert.Equal(new[] { ("Page 1", 0), ("Page 2", 1) }, job.JobFiles[0].JobPages.Select(p => (p.DisplayName, p.PageIndex)));
            Assert.Equal(System.IO.Path.Combine("in", "plan.pdf"), job.JobFiles[0].OriginalFileName);
            Assert.Equal(3, job.SetCount);
            Assert.Equal(new[] { LantavoMirroring.Mirrored, LantavoMirroring.Mirrored }, job.AllJobAreas().Select(a => a.Mirroring));
            Assert.Equal(new[] { 2, 2 }, job.AllJobPanels().Select(p => p.Copies));
            Assert.All(job.AllJobObjects(), o => Assert.Equal(LantavoProcessingStatuses.NotScheduledForPrinting, o.Status));

            // A page takes the template page's content but keeps its own name.
            var page = job.JobFiles[0].JobPages[0];
            page.DisplayName = "Page 7";
            template.JobFiles[0].JobPages[0].IsInkedArea = true;
            page.ApplyTemplateContentFrom(template.JobFiles[0]);
            Assert.True(page.IsInkedArea);
            Assert.Equal("Page 7", page.DisplayName);

            // An area without settings of its own takes them all from the source.
            var blankArea = new LantavoJobArea();
            blankArea.CopyContentFrom(job.AllJobAreas().First());
            Assert.NotNull(blankArea.PrintQualitySetting);

            // Content copy with and without the accounting data.
            var copyAll = LantavoJobItemHelperStatic.CreateJobItemStructure();
            copyAll.CopyContentFrom(source, LantavoCopyContentMode.All);
            var copyExcept = LantavoJobItemHelperStatic.CreateJobItemStructure();
            copyExcept.CopyContentFrom(source, LantavoCopyContentMode.AllExceptAccounting);
            Assert.Equal("S-1-5-21-7", copyAll.AccountingSetting.UserSid);
            Assert.Equal("-1", copyExcept.AccountingSetting.UserSid);
        }

        [Theory]
        [InlineData(LantavoProcessingStatuses.Hold)]
        [InlineData(LantavoProcessingStatuses.Failed)]
        public void TemplateFill_HoldAndFailedStatusesSurviveTheTemplateFill(LantavoProcessingStatuses status)
        {
            var template = BuildItem(1, 1, status);
            template.JobType = LantavoJobTypes.Template;
            var job = BuildItem(1, 1, LantavoProcessingStatuses.Done);

            LantavoJobItemHelperStatic.FillJobItemFromJobTemplate(job, template);

            Assert.Equal(status, job.AllJobObjects().Single().Status);
        }

        [Fact]
        public void TemplateFill_AFillFromAJobThatIsNoTemplateIsRefused()
        {
            var notATemplate = BuildItem(1, 1, LantavoProcessingStatuses.Done);

            Assert.Throws<System.ArgumentException>(() => LantavoJobItemHelperStatic.FillJobItemFromJobTemplate(BuildItem(1, 1), notATemplate));
            Assert.Throws<System.ArgumentException>(() => LantavoJobItemHelperStatic.UpdateJobTemplateFromJobItem(notATemplate, notATemplate, null, null));
        }

        #endregion

        #region A8 unitary settings

        [Fact]
        public void A8_ReadsAndWritesAUnitarySetting()
        {
            var item = BuildItem(3, 2, LantavoProcessingStatuses.Waiting);
            var areas = item.AllJobAreas().ToList();
            var panels = item.AllJobPanels().ToList();

            // Copies: common value, mixed value, a new value for all.
            Assert.Equal(2, item.CalculateUnitaryCopyCount());
            panels[2].Copies = 5;
            Assert.Equal(-1, item.CalculateUnitaryCopyCount());
            LantavoJobItemHelperStatic.PropagateCopies(areas, 4);
            Assert.Equal(new[] { 4, 4, 4 }, panels.Select(p => p.Copies));

            // Mirroring, read through the item as the selection.
            areas[0].Mirroring = LantavoMirroring.Mirrored;
            Assert.Equal(LantavoMirroring.UnitaryUndefinedValue, LantavoJobItemHelperStatic.CalculateUnitaryMirroring(item));
            LantavoJobItemHelperStatic.PropagateUnitaryMirroring(areas, LantavoMirroring.Mirrored);
            Assert.Equal(LantavoMirroring.Mirrored, LantavoJobItemHelperStatic.CalculateUnitaryMirroring(item));

            // Active: what is written to the areas is read back from their page.
            LantavoJobItemHelperStatic.PropagateUnitaryActive(areas, LantavoProcessState.Disabled);
            Assert.Equal(LantavoProcessState.Disabled, LantavoJobItemHelperStatic.CalculateUnitaryActive(item.JobFiles[0].JobPages[0]));
        }

        [Fact]
        public void Propagate_TheMixedMarkerComingBackDoesNotOverwriteTheAreas()
        {
            var item = BuildItem(2, 1, LantavoProcessingStatuses.Waiting);
            var areas = item.AllJobAreas().ToList();
            var panels = item.AllJobPanels().ToList();
            areas[0].Mirroring = LantavoMirroring.Mirrored;
            panels[1].Copies = 3;

            LantavoJobItemHelperStatic.PropagateUnitaryMirroring(areas, LantavoJobItemHelperStatic.CalculateUnitaryMirroring(item));
            LantavoJobItemHelperStatic.PropagateCopies(panels, item.CalculateUnitaryCopyCount());

            Assert.Equal(new[] { LantavoMirroring.Mirrored, LantavoMirroring.NoMirroring }, areas.Select(a => a.Mirroring));
            Assert.Equal(new[] { 1, 3 }, panels.Select(p => p.Copies));
        }

        [Fact]
        public void ScalingSetting_WritingBackKeepsSharedValuesAndLeavesMixedFlagsAlone()
        {
            var item = BuildItem(3, 1, LantavoProcessingStatuses.Waiting);
            var areas = item.AllJobAreas().ToList();
            areas[2].ScalingSetting.Factor = 2.0;

            var unitary = LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingForUpdate(item);

            Assert.Equal(LantavoUnitaryScalingSetting.NonUnitaryFactor, unitary.Factor);
            Assert.Equal(false, unitary.DoCrop);

            // Writing back: mixed nullable flags are left alone, the others go to every area.
            areas[0].ScalingSetting.DoCrop = true;
            unitary.Factor = 1.5;
            unitary.DoCrop = null;
            LantavoJobItemHelperStatic.PropagateUnitaryScalingSetting(areas, unitary);
            Assert.Equal(new[] { 1.5, 1.5, 1.5 }, areas.Select(a => a.ScalingSetting.Factor));
            Assert.Equal(new[] { true, false, false }, areas.Select(a => a.ScalingSetting.DoCrop));
        }

        #endregion

        #region A10 job-monitor subsets

        [Fact]
        public void A10_SubsetTreeFollowsStatusAndProgress()
        {
            var item = BuildItem(1, 2, LantavoProcessingStatuses.Waiting, LantavoProcessingStatuses.Waiting);
            var monitor = new LantavoJobItemSubset(item);
            monitor.InitializeManuallyRecursively();

            // A file without a scan setting adds ScanNoItems to the statuses of its objects.
            Assert.Equal(LantavoProcessingStatuses.Waiting | LantavoProcessingStatuses.ScanNoItems, monitor.UnitaryStatus);
            Assert.Equal("0 / 2", monitor.UnitaryCompletedObjects.FormattedProgress);
            var objectSubsets = monitor.AllJobObjectSubsets().ToList();
            Assert.Same(monitor.AllJobPanelSubsets().Single(), objectSubsets[0].Parent);

            // The server sends a new summary; the client merges it into the one it shows.
            item.AllJobObjects().First().Status = LantavoProcessingStatuses.Done;
            var update = new LantavoJobItemSubset(item);
            update.InitializeManuallyRecursively();
            LantavoJobItemSubset.UpdaterIfNecessary(monitor, update);

            Assert.Equal(LantavoProcessingStatuses.Waiting | LantavoProcessingStatuses.Done | LantavoProcessingStatuses.ScanNoItems, monitor.UnitaryStatus);
            Assert.Equal(LantavoProcessingStatuses.Waiting, monitor.UnitaryDisplayStatus);
            Assert.Equal("1 / 2", monitor.UnitaryCompletedObjects.FormattedProgress);
            Assert.Equal(0.5, monitor.UnitaryOverallProgress);
            Assert.Same(objectSubsets[0], monitor.AllJobObjectSubsets().First());

            // The server's values taken over by one object subset roll up to the summary.
            var finishedAt = new System.DateTime(2026, 1, 2);
            objectSubsets[1].ValueEqualizeTo(new LantavoJobObjectSubset { Status = LantavoProcessingStatuses.Done, WaitingReason = LantavoWaitingReasons.WaitingForConfirmation, FinishedAt = finishedAt }, null);
            Assert.Equal(LantavoProcessingStatuses.Done | LantavoProcessingStatuses.ScanNoItems, monitor.UnitaryStatus);
            Assert.Equal("2 / 2", monitor.UnitaryCompletedObjects.FormattedProgress);
            Assert.Equal(1.0, monitor.UnitaryOverallProgress);
            Assert.Equal(LantavoWaitingReasons.WaitingForConfirmation, monitor.UnitaryWaitingReason);
            Assert.Equal(finishedAt, monitor.UnitaryFinishedAt);

            // Merging again attaches no handler a second time.
            var handlers = Handlers(monitor);
            LantavoJobItemSubset.Updater(monitor, update);
            Assert.Equal(handlers, Handlers(monitor));
        }

        [Fact]
        public void SubsetUpdate_AnUnchangedSummaryIsNotMergedAgain()
        {
            var item = BuildItem(1, 1, LantavoProcessingStatuses.Waiting);
            var monitor = new LantavoJobItemSubset(item);
            monitor.InitializeManuallyRecursively();
            var finished = 0;
            monitor.UpdateFromFinished += (s, e) => finished++;

            var same = new LantavoJobItemSubset(item);
            same.InitializeManuallyRecursively();
            LantavoJobItemSubset.UpdaterIfNecessary(monitor, same);
            Assert.Equal(0, finished);

            LantavoJobItemSubset.Updater(monitor, same);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void SubsetProgress_APanelWhoseFirstObjectIsNotPrintedCountsNoObjects()
        {
            var item = BuildItem(2, 2, LantavoProcessingStatuses.DoNotPrint, LantavoProcessingStatuses.Done);
            var monitor = new LantavoJobItemSubset(item);
            monitor.InitializeManuallyRecursively();

            // Only the first object decides whether the panel counts: each panel expects 0 objects.
            Assert.Equal(0, monitor.UnitaryCompletedObjects.Total);
        }

        #endregion
    }
}
