/*
 * Exercises the job tree model through xUnit facts and theories. A shared helper builds an item of
 * files, pages, areas, panels and objects. Each test then checks one part of the model's behaviour
 * on such a tree: parent links, cloning and value equality, data-contract serialization, scaling
 * placement and validation, status rules, sorting, placeholder merging, unit conversion, selection
 * holders, progress text and tags. The one test that changes static settings restores them in a
 * finally block, so later tests see the original values. Trees read back from a stream are
 * re-initialized before they are navigated or edited.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using De.Lantavo.Common.Model;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    /// <summary>
    /// Each fact builds its own tree, so the tests share no instance state. The only shared state
    /// is the pair of static settings that the placement test changes and then puts back.
    /// </summary>
    public class JobTreeTests
    {
        #region Helpers

        /// <summary>
        /// An item with the given number of files, each with the given number of pages, each page
        /// with one area, one panel and one object, collected and initialized.
        /// </summary>
        private static LantavoJobItem BuildTree(int files, int pagesPerFile)
        {
            // The bare item structure comes from the helper. Files are then appended one by one,
            // so each file's FileIndex matches its position in JobFiles.
            var item = LantavoJobItemHelperStatic.CreateJobItemStructure();
            for (short f = 0; f < files; f++)
            {
                // File sizes grow with the index (1000 for file 0, 2000 for file 1, and so on),
                // which gives the file-size sort a known ascending order of file 0 before file 1.
                var fileDetail = new LantavoFileDetail { OriginalFileName = "file" + f + ".pdf", FileType = LantavoFileType.PDF, TotalNumberOfPages = pagesPerFile, FileSizeInBytes = 1000 * (f + 1) };
                var file = new LantavoJobFile { FileIndex = f, OriginalFileName = fileDetail.OriginalFileName, FileDetail = fileDetail };
                item.JobFiles.Add(file);
                for (int p = 0; p < pagesPerFile; p++)
                {
                    // Every page detail is A4 portrait, 210 by 297 mm. The placement test relies
                    // on this size for its first calculation at factor 1.
                    fileDetail.PageDetails.Add(new LantavoPdfPageDetail { PageIndex = p, Size = new LantavoMillimeterSize(210, 297) });
                    // PageIndex restarts at 0 in each file, so pages of different files share
                    // indexes. The page sort test depends on these ties.
                    var page = new LantavoJobPage { PageIndex = p };
                    file.JobPages.Add(page);
                    // With one area, one panel and one object per page, counts are easy to trace:
                    // f files of p pages give f times p objects, for example 4 for BuildTree(2,
                    // 2).
                    var area = new LantavoJobArea();
                    page.JobAreas.Add(area);
                    var panel = new LantavoJobPanel();
                    area.JobPanels.Add(panel);
                    panel.JobObjects.Add(new LantavoJobObject());
                }
            }
            // As the program does after building: collect the pages, then wire the handlers.
            item.Reorder();
            item.InitializeManuallyRecursively();
            return item;
        }

        #endregion

        #region A1 job tree

        [Fact]
        public void A1_BuildsAndNavigatesAJobTree()
        {
            // Two files of two pages give four pages and four objects, with item.JobPages
            // collected as file 0's pages followed by file 1's pages.
            var item = BuildTree(2, 2);
            var file1 = item.JobFiles[1];
            var page = file1.JobPages[0];
            var jobObject = page.JobAreas[0].JobPanels[0].JobObjects[0];

            // Back-references were set by the collections.
            Assert.Same(page.JobAreas[0].JobPanels[0], jobObject.JobPanel);
            Assert.Same(file1, page.JobFile);
            Assert.Same(item, page.JobItem);
            // GetAncestor climbs several levels, past the areas and the page, to the first
            // ancestor of the requested type.
            Assert.Same(file1, jobObject.GetAncestor<LantavoJobFile>(false));
            Assert.Same(item, jobObject.GetAncestor<LantavoJobItem>(false));
            // The test expects the object under the first file, first page, first area and first
            // panel to be found first.
            Assert.Same(item.JobFiles[0].JobPages[0].JobAreas[0].JobPanels[0].JobObjects[0], item.GetFirstDescendant<LantavoJobObject>(false));
            // Below the leaf there is nothing to find.
            Assert.Null(jobObject.GetFirstDescendant<LantavoJobPage>(true));
            // Asking the item for its own type finds nothing, so the item is not counted as its
            // own descendant.
            Assert.Null(item.GetFirstDescendant<LantavoJobItem>(false));
            // ChildrenCount counts direct children only: the two files, not the four pages beneath
            // them.
            Assert.Equal(2, item.ChildrenCount);
            // HasSingleChild holds because the helper gives each page exactly one area.
            Assert.True(page.HasSingleChild);
            Assert.Equal(4, item.AllJobObjects().Count());
            // The item's page list holds every page in file order.
            Assert.Equal(item.AllJobPages(), item.JobPages);
            // PagePosition numbers the collected pages 0 to 3 across both files, not per file.
            Assert.Equal(new[] { 0, 1, 2, 3 }, item.JobPages.Select(p => p.PagePosition));

            // The page starts at index 0 of file 1; the move leaves it at index 1 of the same
            // file.
            page.MoveWithinSiblings(1, false);
            Assert.Same(page, file1.JobPages[1]);
            // Putting a page back at its own place keeps it in its file.
            file1.JobPages[1] = page;
            Assert.Same(file1, page.JobFile);
            Assert.Same(page, file1.JobPages[1]);

            // Cleanup empties both the file list and the collected page list, and clears the
            // removed file's reference to the item.
            item.Cleanup();
            Assert.Empty(item.JobFiles);
            Assert.Empty(item.JobPages);
            Assert.Null(file1.JobItem);
        }

        #endregion

        #region A2 job structure

        [Fact]
        public void A2_CopiesAJobWhosePlacementWasNeverCalculated()
        {
            // One file with one page gives exactly one area, so the Single() call below finds it.
            var original = BuildTree(1, 1);
            var area = original.AllJobAreas().Single();
            area.HpglSetting = new LantavoHpglSetting();
            area.PsSetting = new LantavoPsSetting();
            area.PrintQualitySetting = new LantavoPrintQualitySetting();
            area.JobPanels[0].Copies = 2;

            // The areas' placement was never calculated (scaling factor 0); the copy still succeeds.
            var copy = LantavoJobItemHelperStatic.CreateJobItemStructureFromExisting(original, false);
            // One set of the panel's 2 copies.
            Assert.Equal(2, copy.AllJobObjects().Count());
        }

        #endregion

        #region A4 compare, equalize, clone

        [Fact]
        public void A4_ClonesComparesEqualizesAndRenumbersAJobGraph()
        {
            var item = BuildTree(1, 2);
            // The clone is a distinct instance that still compares equal by value.
            var clone = item.DeepCloneWithoutParent();
            Assert.NotSame(item, clone);
            Assert.True(clone.ValueEquals(item, false));

            var clonedPanel = clone.JobFiles[0].JobPages[1].JobAreas[0].JobPanels[0];
            // Changing the copies of one nested panel is enough to make the two graphs unequal, so
            // ValueEquals compares down to panel level.
            clonedPanel.Copies = 3;
            Assert.False(clone.ValueEquals(item, false));

            // Equalizing matches the nested objects by Id and updates them in place.
            var panel = item.JobFiles[0].JobPages[1].JobAreas[0].JobPanels[0];
            item.ValueEqualizeTo(clone, null);
            Assert.Equal(3, panel.Copies);
            Assert.True(item.ValueEquals(clone, false));

            // Only temporary ids (0 or below) get a new one.
            var jobObject = panel.JobObjects[0];
            var keptId = jobObject.Id;
            var newObject = new LantavoJobObject { Id = 0 };
            panel.JobObjects.Add(newObject);
            // The renumbering starts at the item and reaches the object that was just added to the
            // panel.
            item.FixTemporaryIdsOnObjectGraph();
            Assert.True(newObject.Id > 0);
            Assert.Equal(keptId, jobObject.Id);

            var visited = new List<ILantavoJobDefinitionEntity>();
            // The fourth argument is a predicate for entities to skip; here it matches page 0 of
            // the only file, so the visit covers page 1 only.
            item.CallOnObjectGraph(visited.Add, null, null, e => e is LantavoJobPage page && page.PageIndex == 0);
            // Page 0 is excluded with its subtree: only page 1's two objects are visited.
            Assert.Equal(2, visited.OfType<LantavoJobObject>().Count());
            Assert.DoesNotContain(item.JobFiles[0].JobPages[0].JobAreas[0], visited);
        }

        [Fact]
        public void A4_CloningWithoutParentLeavesTheOriginalAsItWas()
        {
            // The extra object on the first panel means the clones cover a file with several pages
            // and a panel with several objects.
            var item = BuildTree(2, 2);
            // The lists are snapshotted before cloning, so the asserts can detect any change the
            // clones make to the original's collections.
            var files = item.JobFiles.ToList();
            var pages = item.JobPages.ToList();
            var panel = files[0].JobPages[0].JobAreas[0].JobPanels[0];
            panel.JobObjects.Add(new LantavoJobObject());
            var objects = panel.JobObjects.ToList();

            var fileClone = files[0].DeepCloneWithoutParent();
            var objectClone = objects[0].DeepCloneWithoutParent();

            // The cloned file and object have no parent, and neither do the pages under the cloned
            // file.
            Assert.Null(fileClone.JobItem);
            Assert.All(fileClone.JobPages, p => Assert.Null(p.JobItem));
            Assert.Null(objectClone.JobPanel);
            // The original's files, pages, page positions 0 to 3 and objects are unchanged, and
            // every original page still points at the original item.
            Assert.Equal(files, item.JobFiles);
            Assert.Equal(pages, item.JobPages);
            Assert.All(pages, p => Assert.Same(item, p.JobItem));
            Assert.Equal(new[] { 0, 1, 2, 3 }, pages.Select(p => p.PagePosition));
            Assert.Equal(objects, panel.JobObjects);
        }

        #endregion

        #region A5 serialization

        [Fact]
        public void A5_SerializesAJobItemAndRewiresItAfterReading()
        {
            // Two files of one page each; after file 0 is removed, only file 1's single page
            // should remain in the item's list.
            var item = BuildTree(2, 1);
            var serializer = new DataContractSerializer(typeof(LantavoJobItem));
            LantavoJobItem read;
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, item);
                stream.Position = 0;
                read = (LantavoJobItem)serializer.ReadObject(stream);
            }
            // The tree read back is rewired here, before the checks that use back-references and
            // the collection handlers.
            read.InitializeManuallyRecursively();

            // Value equality across the round trip shows that the serialized form carries every
            // value ValueEquals compares.
            Assert.True(read.ValueEquals(item, false));
            var file = read.JobFiles[1];
            var panel = file.JobPages[0].JobAreas[0].JobPanels[0];
            Assert.Same(read, file.JobItem);
            Assert.Same(panel, panel.JobObjects[0].JobPanel);
            Assert.Equal(read.AllJobPages(), read.JobPages);

            // The handlers work again: removing a file takes its pages out of the item's list.
            read.JobFiles.RemoveAt(0);
            Assert.Equal(1, read.ChildrenCount);
            // The variable file was taken at index 1 before the removal, so its page is the one
            // expected to stay.
            Assert.Equal(new[] { file.JobPages[0] }, read.JobPages);
        }

        #endregion

        #region A6 scaling, placement, validations

        [Fact]
        public void A6_CalculatesAnAreasPlacementAndValidatesIt()
        {
            var item = BuildTree(1, 1);
            var area = item.AllJobAreas().Single();
            // Target 1 with media 42 is the known printer and loaded roll that the later comments
            // refer to; target 99 and media 7 are the unknown cases.
            var target = new TestTargetProvider();
            item.SetProvidersRecursively(new LantavoProviders { PageSizeProvider = new TestPageSizeProvider(), TargetProvider = target });
            // The rectangle spans the whole page, so at factor 1 the output size equals the A4
            // page size.
            area.Rectangle = new LantavoRelativeRectangle(0, 0, 1, 1);
            area.TargetId = 1;
            area.MediaIdentifier = new LantavoMediaIdentifier { MediaId = 42 };
            area.RequestedFeederType = LantavoFeederType.Roll;
            area.RequestedFeederMediaSizeId = -1;

            // Set by the host at start-up; restored for the other tests.
            var doesJobValidation = LantavoServerSetting.ApplicationDoesJobValidation;
            var maximumImageLength = LantavoJobArea.MaximumImageLength;
            // Validation is switched on and the image length limit is fixed, so the validation
            // checks run under known settings inside the try block.
            LantavoServerSetting.ApplicationDoesJobValidation = true;
            LantavoJobArea.MaximumImageLength = 15000;
            try
            {
                // An A4 page at factor 1 on the loaded 914 mm roll: it fits, every check passes,
                // and the best fitting page size of the provider is A4.
                area.CalculateEffectiveScalingPlacement(true);
                Assert.Equal(210, area.EffectiveScalingPlacement.OutputImageSize.Width);
                Assert.Equal(297, area.EffectiveScalingPlacement.OutputImageSize.Height);
                Assert.False(area.EffectiveScalingPlacement.IsOversized);
                Assert.Equal(TestPageSizeProvider.A4Id, area.ScalingSetting.PageSizeId);
                Assert.All(area.JobValidations.Take(5), c => Assert.Equal(LantavoSimpleCheckResult.Ok, c.ResultBase));

                // A page 1200 mm wide is oversized; its factor is lowered to fit the 904 mm the roll
                // prints, and the repeated calculation then places it.
                area.JobPage.PageDetail.Size = new LantavoMillimeterSize(1200, 800);
                area.CalculateEffectiveScalingPlacement(true);
                Assert.True(area.EffectiveScalingPlacement.IsOversized);
                // 904 divided by 1200 is about 0.7533; the factor is compared to six decimal
                // places.
                Assert.Equal(904.0 / 1200, area.ScalingSetting.Factor, 6);
                // The second calculation applies the lowered factor: 1200 mm times 0.7533 gives
                // 904 mm, so the page is no longer oversized.
                area.CalculateEffectiveScalingPlacement2(true);
                Assert.False(area.EffectiveScalingPlacement.IsOversized);
                Assert.Equal(904, area.EffectiveScalingPlacement.OutputImageSize.Width, 6);

                // A media that is not loaded fails its check.
                area.MediaIdentifier = new LantavoMediaIdentifier { MediaId = 7 };
                area.CalculateEffectiveScalingPlacement(true);
                // The paper-type check is looked up by its type in the area's validation
                // collection.
                Assert.Equal(LantavoSimpleCheckResult.Failed, area.JobValidations.GetValue(typeof(LantavoSimpleCheckPaperTypeNotLoaded)).ResultBase);
            }
            finally
            {
                // Restoring in finally keeps a failed assertion from leaking the changed statics
                // into other tests.
                LantavoServerSetting.ApplicationDoesJobValidation = doesJobValidation;
                LantavoJobArea.MaximumImageLength = maximumImageLength;
            }

            // On a printer the provider does not know, the placement page as medium has no size
            // yet: no medium is found, and the page is oversized.
            area.TargetId = 99;
            area.RequestedFeederType = LantavoFeederType.MediaSizeId;
            area.RequestedFeederMediaSizeId = -3;
            // This calculation runs with the original validation settings already restored.
            area.CalculateEffectiveScalingPlacement(true);
            Assert.True(area.EffectiveScalingPlacement.IsOversized);
        }

        [Fact]
        public void A6_SwitchesToSheetFeedingWhenFoldingIsTurnedOff()
        {
            var item = BuildTree(1, 1);
            var noFolding = new LantavoFoldingPreset { Id = 5, DoFolding = false, IsActive = true };
            item.SetProvidersRecursively(new LantavoProviders { FoldingPresetProvider = new TestListEntryProvider<LantavoFoldingPreset>(noFolding) });
            var area = item.AllJobAreas().Single();
            Assert.Equal(LantavoFeederType.Undefined, area.RequestedFeederType);
            // A media size id is set first, so the test can see it reset when folding changes.
            area.RequestedFeederMediaSizeId = 2;

            // Assigning a preset that does no folding switches the feeder to sheet and resets the
            // media size id from 2 to -1.
            area.Finishing.Folding = noFolding;
            Assert.Equal(LantavoFeederType.Sheet, area.RequestedFeederType);
            Assert.Equal(-1, area.RequestedFeederMediaSizeId);
        }

        #endregion

        #region A9 statuses and actions

        [Fact]
        public void A9_AppliesStatusTransitionsAndActionRules()
        {
            // One file of two pages gives two objects, whose statuses are then set one by one.
            var item = BuildTree(1, 2);
            var objects = item.AllJobObjects().ToList();
            objects[0].Status = LantavoProcessingStatuses.Opened;
            objects[1].Status = LantavoProcessingStatuses.Done;

            // Only the Opened object moves to Waiting.
            Assert.Equal(1, item.SetStatusesWaitingFromOpened());
            // GetStatuses combines the flags of all objects: Waiting from the object just moved
            // and Done from the other.
            Assert.Equal(LantavoProcessingStatuses.Waiting | LantavoProcessingStatuses.Done, item.GetStatuses());
            // DisplayStatus picks Waiting out of the combined flags.
            Assert.Equal(LantavoProcessingStatuses.Waiting, item.GetStatuses().DisplayStatus());
            Assert.True(item.CanPutOnHold());
            Assert.False(item.CanResume());

            // With one object on hold and one paused, putting on hold is refused and resuming is
            // allowed; deleting is refused while removing is allowed.
            objects[0].Status = LantavoProcessingStatuses.OnHold;
            objects[1].Status = LantavoProcessingStatuses.Paused;
            Assert.False(item.CanPutOnHold());
            Assert.True(item.CanResume());
            Assert.False(item.CanDelete());
            Assert.True(item.CanRemove());

            // A single Opened object blocks both resume and remove. Pausing it moves one object
            // (the returned count is 1) and makes resume possible again.
            objects[1].Status = LantavoProcessingStatuses.Opened;
            Assert.False(item.CanResume());
            Assert.False(item.CanRemove());
            Assert.Equal(1, item.SetStatusesPausedFromOpened());
            Assert.True(item.CanResume());

            objects[1].WaitingReason = LantavoWaitingReasons.WaitingForConfirmation;
            // The item's waiting reasons reflect the reason set on just one of its objects.
            Assert.Equal(LantavoWaitingReasons.WaitingForConfirmation, item.GetWaitingReasons());

            // A file whose preparation finished counts as prepared.
            item.JobFiles[0].SetPreparationStatusFinished();
            Assert.Equal(LantavoPreparationStatuses.FileFinished, item.PreparationStatus);
            // PreparationCount is a pair of counts; here both are 1 for the single prepared file.
            Assert.Equal(Tuple.Create(1, 1), item.PreparationCount);
        }

        /// <summary>
        /// Each row gives the single object's status and the expected answers. Plain Waiting allows
        /// both actions, an added Opened flag blocks putting on hold but not moving, and OnHold
        /// with Paused blocks both.
        /// </summary>
        [Theory]
        [InlineData(LantavoProcessingStatuses.Waiting, true, true)]
        [InlineData(LantavoProcessingStatuses.Waiting | LantavoProcessingStatuses.Opened, false, true)]
        [InlineData(LantavoProcessingStatuses.OnHold | LantavoProcessingStatuses.Paused, false, false)]
        public void A9_ItemAndSummaryPutOnHoldAndMoveByTheSameRule(LantavoProcessingStatuses status, bool canPutOnHold, bool canMove)
        {
            var item = BuildTree(1, 1);
            item.AllJobObjects().Single().Status = status;
            Assert.Equal(canPutOnHold, item.CanPutOnHold());

            // The summary of a print job answers as its item.
            var monitor = new LantavoJobItemSubset(item);
            Assert.Equal(canPutOnHold, monitor.CanPutOnHold());
            Assert.Equal(canMove, monitor.CanMove());
        }

        #endregion

        #region A11 order and sort

        [Fact]
        public void A11_SortsReordersAndReversesPagesAndFiles()
        {
            // From the helper, file 0 has size 1000 and file 1 has size 2000.
            var item = BuildTree(2, 2);
            var file0 = item.JobFiles[0];
            var file1 = item.JobFiles[1];
            // Every area of file 0 prints 300 mm wide, every area of file 1 100 mm.
            foreach (var area in item.AllJobAreas())
            {
                // Only the output width differs between the two files; every height is 400 mm.
                area.EffectiveScalingPlacement.OutputImageSize = new LantavoMillimeterSize(area.JobPage.JobFile == file0 ? 300 : 100, 400);
            }

            // Ascending by print size puts file 1 (100 by 400) before file 0 (300 by 400).
            item.SortJobFiles(LantavoSortFilesBy.Area_PrintSize, false);
            Assert.Equal(new[] { file1, file0 }, item.JobFiles);
            // Ascending by file size puts file 0 (1000) back before file 1 (2000).
            item.SortJobFiles(LantavoSortFilesBy.Hardcopy_FileSize, false);
            Assert.Equal(new[] { file0, file1 }, item.JobFiles);

            // Descending by page index; pages with the same index keep their order.
            var pages = item.JobPages.ToList();
            item.SortJobPages(LantavoSortPagesBy.Hardcopy_PageIndex, true);
            // The index-1 pages come first in their prior order (file 0's, then file 1's),
            // followed by the index-0 pages in the same way.
            var sorted = new[] { pages[1], pages[3], pages[0], pages[2] };
            Assert.Equal(sorted, item.JobPages);

            // Reversing keeps the order indexes, so a reorder brings the sorted order back.
            item.AdjustOrderIndexes();
            item.SetReverseJobOrder(true);
            Assert.True(item.ReverseImportOrder);
            Assert.Equal(sorted.Reverse(), item.JobPages);
            item.Reorder();
            Assert.Equal(sorted, item.JobPages);

            // Pages whose objects are all active are numbered; an aborted or deactivated one gets 0.
            pages[3].AllJobObjects().Single().Status = LantavoProcessingStatuses.Aborted;
            // Trace: the sorted order is pages 1, 3, 0 and 2. Page 3 is aborted, so the numbering
            // becomes 1, 0, 2, 3.
            item.AdjustDisplayNumbers();
            Assert.Equal(new[] { 1, 0, 2, 3 }, item.JobPages.Select(p => p.DisplayNumber));
            // Disabling page 1's areas zeroes its number as well, and the remaining active pages 0
            // and 2 get 1 and 2.
            LantavoJobItemHelperStatic.PropagateUnitaryActive(pages[1].JobAreas, LantavoProcessState.Disabled);
            item.AdjustDisplayNumbers();
            Assert.Equal(new[] { 0, 0, 1, 2 }, item.JobPages.Select(p => p.DisplayNumber));
        }

        #endregion

        #region A12 placeholders, previews, merge

        [Fact]
        public void A12_ReplacesAPlaceholderPageAndMergesAFile()
        {
            // The test preview provider determines the thumbnail and preview path strings that the
            // asserts expect.
            var providers = new LantavoProviders { PreviewProvider = new TestPreviewProvider() };
            var item = BuildTree(1, 1);
            // The placeholder stands for file 1, which has not arrived yet. It is initialized and
            // then added to the item's page list after file 0's page.
            var placeholder = LantavoJobPage.CreatePlaceholderJobPage("Loading", 0, providers);
            placeholder.PlaceholderSetting.FileIndex = 1;
            placeholder.InitializeManuallyRecursively();
            item.JobPages.Add(placeholder);
            Assert.True(placeholder.IsPlaceholderItem);
            Assert.Equal("default-Thumbnail", placeholder.ThumbnailPath);

            // Entering the error state keeps the message and switches the simple preview path to
            // the error variant.
            placeholder.PlaceholderSetting.SetStatus(LantavoPlaceholderState.Error, LantavoPlaceholderError.Unreadable, "cannot read");
            Assert.Equal("cannot read", placeholder.PlaceholderSetting.ErrorMessage);
            Assert.Equal("error-Preview", placeholder.SimplePreviewPath);

            // File 1 arrives, then its first page, which takes the placeholder's slot.
            var file1 = new LantavoJobFile { FileIndex = 1, OriginalFileName = "file1.pdf", FileDetail = new LantavoFileDetail { OriginalFileName = "file1.pdf", TotalNumberOfPages = 2 } };
            file1.InitializeManuallyRecursively();
            item.JobFiles.Add(file1);
            var realPage = new LantavoJobPage { PageIndex = 0 };
            realPage.InitializeManuallyRecursively();
            // The merged page takes the placeholder's slot: the item's list then shows file 0's
            // page followed by the real page, and the placeholder is gone.
            file1.MergeJobPageIntoJobFile(realPage, new LantavoPdfPageDetail { PageIndex = 0 });
            Assert.Equal(new[] { item.JobFiles[0].JobPages[0], realPage }, item.JobPages);
            // One of the file's two announced pages is now complete.
            Assert.Equal("1 / 2", file1.CompletedPageDetails.FormattedProgress);

            // Once providers are set, the thumbnail path is built from the file name and the page
            // index.
            realPage.Providers = providers;
            Assert.Equal("file1.pdf#0-Thumbnail", realPage.ThumbnailPath);

            // Merging takes over the name and the pages the file does not have yet.
            var update = BuildTree(2, 2).JobFiles[1];
            update.DisplayName = "file1 (complete)";
            file1.MergeJobFileIntoJobFile(update);
            Assert.Equal("file1 (complete)", file1.DisplayName);
            // Page 1 is taken over from the update, while page 0 stays the instance that was
            // merged earlier.
            Assert.Equal(new[] { 0, 1 }, file1.JobPages.Select(p => p.PageIndex));
            Assert.Same(realPage, file1.JobPages[0]);
        }

        [Fact]
        public void A12_KeepsThePlaceholdersOfFilesThatHaveNotArrived()
        {
            // The item starts empty except for a placeholder for file 1; no file has arrived yet.
            var item = LantavoJobItemHelperStatic.CreateJobItemStructure();
            item.InitializeManuallyRecursively();
            var placeholder = LantavoJobPage.CreatePlaceholderJobPage("Loading", 0, null);
            placeholder.PlaceholderSetting.FileIndex = 1;
            item.JobPages.Add(placeholder);

            // The first page of file 0 goes before file 1's placeholder, which stays.
            var file0 = new LantavoJobFile { FileIndex = 0, FileDetail = new LantavoFileDetail() };
            file0.InitializeManuallyRecursively();
            item.JobFiles.Add(file0);
            var page = new LantavoJobPage { PageIndex = 0 };
            page.InitializeManuallyRecursively();
            // The merge accepts a null page detail here.
            file0.MergeJobPageIntoJobFile(page, null);
            Assert.Equal(new[] { page, placeholder }, item.JobPages);
        }

        /// <summary>
        /// Both rows pass an error together with a state other than Error. The expected output
        /// clears the error and empties the message.
        /// </summary>
        [Theory]
        [InlineData(LantavoPlaceholderState.Pending, LantavoPlaceholderError.Unreadable, LantavoPlaceholderError.None, "")]
        [InlineData(LantavoPlaceholderState.Normal, LantavoPlaceholderError.None, LantavoPlaceholderError.None, "")]
        public void A12_KeepsAnErrorAndItsMessageOnlyInTheErrorState(LantavoPlaceholderState state, LantavoPlaceholderError error, LantavoPlaceholderError expectedError, string expectedMessage)
        {
            var setting = new LantavoJobPagePlaceholderSetting();
            setting.SetStatus(state, error, "msg");
            Assert.Equal(expectedError, setting.ErrorStatus);
            Assert.Equal(expectedMessage, setting.ErrorMessage);
        }

        #endregion

        #region A13 unit conversion

        [Fact]
        public void A13_ConvertsRelativePixelAndMillimetreGeometry()
        {
            // The first value applies to horizontal measures and the second to vertical ones: left
            // and width use 300 dpi, top and height use 150 dpi.
            var resolution = new LantavoResolution(300, 150);
            var relative = new LantavoRelativeRectangle(0.25, 0.5, 0.5, 0.25);

            // Each relative value is multiplied by the size and by the factor 2: left 0.25 x 200 x
            // 2 = 100, top 0.5 x 100 x 2 = 100, width 0.5 x 200 x 2 = 200, height 0.25 x 100 x 2 =
            // 50.
            var mm = relative.ToMillimeterRectangle(new LantavoMillimeterSize(200, 100), 2);
            Assert.Equal(new[] { 100.0, 100.0, 200.0, 50.0 }, new[] { mm.Left, mm.Top, mm.Size.Width, mm.Size.Height });

            // 25.4 mm per inch: 100 mm at 300 dpi is 1181.1 px, at 150 dpi 590.6 px.
            var px = mm.ToPixelRectangle(resolution);
            // Values round to the nearest pixel: 590.55 becomes 591, 200 mm at 300 dpi (2362.2)
            // becomes 2362, and 50 mm at 150 dpi (295.3) becomes 295.
            Assert.Equal(new[] { 1181L, 591L, 2362L, 295L }, new[] { px.Position.Left, px.Position.Top, px.Size.Width, px.Size.Height });
            // Converting back shows the rounding loss: 591 px / 150 x 25.4 gives 100.08 mm, and
            // 295 px gives 49.95 mm.
            var back = px.ToMillimeterRectangle(resolution);
            Assert.Equal(99.99, back.Left, 2);
            Assert.Equal(100.08, back.Top, 2);
            Assert.Equal(49.95, back.Size.Height, 2);

            var border = new LantavoMillimeterBorder(10, 5, 20, 1).ToPixelBorder(resolution);
            // 1 mm at 300 dpi is 11.8 px, rounded to 12; 10 mm at 150 dpi and 5 mm at 300 dpi both
            // come to 59 px.
            Assert.Equal(new[] { 59L, 59L, 118L, 12L }, new[] { border.Top, border.Left, border.Bottom, border.Right });

            var fileDetail = new LantavoFileDetail { FileType = LantavoFileType.TIFF };
            fileDetail.PageDetails.Add(new LantavoRasterPageDetail { PageIndex = 1 });
            // A TIFF file counts as raster and not as vector.
            Assert.True(fileDetail.IsRaster());
            Assert.False(fileDetail.IsVector());
            // Lookup goes by PageIndex, not by list position: the only detail has index 1, so
            // index 0 finds nothing.
            Assert.Same(fileDetail.PageDetails[0], fileDetail.GetPageDetailByIndex(1));
            Assert.Null(fileDetail.GetPageDetailByIndex(0));
        }

        [Fact]
        public void A13_RejectsAZeroFactorOrResolution()
        {
            var relative = new LantavoRelativeRectangle(0, 0, 1, 1);
            // A zero factor is rejected as an argument error, and a zero vertical resolution as
            // out of range.
            Assert.Throws<ArgumentException>(() => relative.ToMillimeterRectangle(new LantavoMillimeterSize(200, 100), 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => new LantavoMillimeterSize(10, 10).ToPixelSize(new LantavoResolution(300, 0)));
        }

        #endregion

        #region A15 selection holders

        [Fact]
        public void A15_TracksWhatASelectionAllowsToEdit()
        {
            var item = BuildTree(1, 2);
            var areas = item.AllJobAreas().ToList();
            // Empty providers are enough for the holder in this test.
            var holder = new LantavoJobSelectedItemsHolder(new LantavoProviders());
            var actions = new List<NotifyCollectionChangedAction>();
            // Every change event's action is recorded, so the full sequence can be checked at the
            // end.
            holder.SelectedItemsChanged += (s, e) => actions.Add(e.Action);

            holder.SelectedItems.Add(areas[0]);
            holder.SelectedItems.Add(areas[1]);
            // Two areas make the selection fully editable, copies included, and count as two
            // children.
            Assert.True(holder.IsEditable);
            Assert.True(holder.IsCopiesEditable);
            Assert.Equal(2, holder.ChildrenCount);

            // A panel alone allows copies only; a placeholder in the selection allows nothing.
            holder.SelectedItems = new LantavoObservableCollection<ILantavoJobCreationListItem> { areas[0].JobPanels[0] };
            Assert.False(holder.IsEditable);
            Assert.True(holder.IsCopiesEditable);
            holder.SelectedItems.Add(LantavoJobPage.CreatePlaceholderJobPage("Loading", 2, null));
            Assert.False(holder.IsCopiesEditable);
            // The sequence is two adds for the areas, the replace from assigning the panel
            // collection, and the add for the placeholder.
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Replace, NotifyCollectionChangedAction.Add }, actions);

            // The snapshot holder derives areas and pages from panels, and prefers pages.
            var holder2 = new LantavoJobSelectedItemsHolder2();
            holder2.UpdateSelectedItems(new ILantavoJobCreationListItem[] { areas[1].JobPanels[0], areas[0].JobPanels[0] });
            Assert.Equal(LantavoSelectionCategory.JobPanel, holder2.SelectionCategory);
            // The selected pages follow the order the panels were given: area 1's page before area
            // 0's.
            Assert.Equal(new[] { areas[1].JobPage, areas[0].JobPage }, holder2.SelectedJobPages);
            // JobId comes from the item that owns the selected panels.
            Assert.Equal(item.Id, holder2.JobId);
            Assert.False(holder2.IsEditable);
            Assert.True(holder2.IsCopiesEditable);
            // Mixing a panel with a page makes the category JobPage. The panels then reported are
            // those under the selected page, not the panel that was passed in.
            holder2.UpdateSelectedItems(new ILantavoJobCreationListItem[] { areas[1].JobPanels[0], areas[0].JobPage });
            Assert.Equal(LantavoSelectionCategory.JobPage, holder2.SelectionCategory);
            Assert.Equal(new[] { areas[0].JobPanels[0] }, holder2.SelectedJobPanels);
            Assert.True(holder2.IsEditable);
        }

        #endregion

        #region A16 progress counter

        [Fact]
        public void A16_FormatsAndUpdatesProgress()
        {
            // Total is 10 and completed is 3, as the formatted text shows.
            var progress = new LantavoCompletedMultipleJobObject(10, 3);
            var unknown = LantavoCompletedMultipleJobObject.CreateUnknown();
            Assert.Equal("3 / 10", progress.FormattedProgress);
            Assert.Equal("? / ?", unknown.ToString());

            var raised = new List<string>();
            unknown.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            unknown.UpdateFrom(progress);

            Assert.Equal("3 / 10", unknown.FormattedProgress);
            // After the update, the counter equals its source by value.
            Assert.Equal(progress, unknown);
            // Total first ("? / 10"), then Completed ("3 / 10"): each change re-formats the text.
            Assert.Equal(new[] { "Total", "FormattedProgress", "Completed", "FormattedProgress" }, raised);
        }

        #endregion

        #region A17 tags

        [Fact]
        public void A17_ComparesAndCopiesTags()
        {
            // The two tags differ in id and in every field except the name, which matches only
            // when case is ignored.
            var red = new LantavoTag { Id = 1, DisplayName = "Red", TagType = LantavoTagType.User, IsActive = true, IsVisible = true, Order = 2, UserSid = "S-1" };
            var upper = new LantavoTag { Id = 2, DisplayName = "RED" };

            // Content is the display name only, ignoring case; value equality is exact.
            Assert.True(red.ContentEquals((ILantavoListEntry)upper));
            Assert.False(red.ValueEquals(upper, true));

            var copy = new LantavoTag { Id = 5, LocalizationKey = "key" };
            // The copy reports success and keeps its own Id of 5.
            Assert.True(copy.CopyContentFrom((ILantavoListEntry)red, true));
            Assert.Equal(5, copy.Id);
            // The flags passed to ValueEquals change the outcome for the same pair: true, false
            // passes and false, false fails.
            Assert.True(copy.ValueEquals((ILantavoListEntry)red, true, false));
            Assert.False(copy.ValueEquals((ILantavoListEntry)red, false, false));
            // The list-entry copy leaves LocalizationKey, which the tag's own ValueEquals compares.
            Assert.False(copy.ValueEquals(red, true));
            // A null source makes the copy return false, while a null comparison throws.
            Assert.False(copy.CopyContentFrom((LantavoTag)null, true));
            Assert.Throws<ArgumentNullException>(() => copy.ContentEquals((LantavoTag)null));
        }

        [Fact]
        public void A17_KeepsItsFirstLockAndReleasesItAfterSerializing()
        {
            var tagLock = new ReaderWriterLockSlim();
            // The lock given at construction is kept, and the later assignment is ignored.
            var tag = new LantavoTag { Id = 3, DisplayName = "Blue", ReaderWriterLock = tagLock };
            tag.ReaderWriterLock = new ReaderWriterLockSlim();
            Assert.Same(tagLock, tag.ReaderWriterLock);

            var serializer = new DataContractSerializer(typeof(LantavoTag));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, tag);
                // Writing the tag leaves no read lock held on its lock.
                Assert.Equal(0, tagLock.CurrentReadCount);
                stream.Position = 0;
                var read = (LantavoTag)serializer.ReadObject(stream);
                Assert.True(read.ValueEquals(tag, false));
            }
        }

        #endregion
    }
}
