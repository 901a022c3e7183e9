using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using De.Lantavo.Common.Model;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    public class JobTreeTests
    {
        #region Helpers

        /// <summary>
        /// An item with the given number of files, each with the given number of pages, each page
        /// with one area, one panel and one object, collected and initialized.
        /// </summary>
        private static LantavoJobItem BuildTree(int files, int pagesPerFile)
        {
            var item = new LantavoJobItem();
            for (short f = 0; f < files; f++)
            {
                var file = new LantavoJobFile { FileIndex = f, OriginalFileName = "file" + f + ".pdf" };
                item.JobFiles.Add(file);
                for (int p = 0; p < pagesPerFile; p++)
                {
                    var page = new LantavoJobPage { PageIndex = p };
                    file.JobPages.Add(page);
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
            var item = BuildTree(2, 2);
            var file1 = item.JobFiles[1];
            var page = file1.JobPages[0];
            var jobObject = page.JobAreas[0].JobPanels[0].JobObjects[0];

            // Back-references were set by the collections.
            Assert.Same(page.JobAreas[0].JobPanels[0], jobObject.JobPanel);
            Assert.Same(file1, page.JobFile);
            Assert.Same(item, page.JobItem);
            Assert.Same(file1, jobObject.GetAncestor<LantavoJobFile>(false));
            Assert.Same(item, jobObject.GetAncestor<LantavoJobItem>(false));
            Assert.Same(item.JobFiles[0].JobPages[0].JobAreas[0].JobPanels[0].JobObjects[0], item.GetFirstDescendant<LantavoJobObject>(false));
            Assert.Equal(2, item.ChildrenCount);
            Assert.True(page.HasSingleChild);
            Assert.Equal(4, item.AllJobObjects().Count());
            // The item's page list holds every page in file order.
            Assert.Equal(item.AllJobPages(), item.JobPages);
            Assert.Equal(new[] { 0, 1, 2, 3 }, item.JobPages.Select(p => p.PagePosition));

            page.MoveWithinSiblings(1, false);
            Assert.Same(page, file1.JobPages[1]);

            item.Cleanup();
            Assert.Empty(item.JobFiles);
            Assert.Empty(item.JobPages);
            Assert.Null(file1.JobItem);
        }

        #endregion

        #region A4 compare, equalize, clone

        [Fact]
        public void A4_ClonesComparesEqualizesAndRenumbersAJobGraph()
        {
            var item = BuildTree(1, 2);
            var clone = item.DeepCloneWithoutParent();
            Assert.NotSame(item, clone);
            Assert.True(clone.ValueEquals(item, false));

            var clonedPanel = clone.JobFiles[0].JobPages[1].JobAreas[0].JobPanels[0];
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
            item.FixTemporaryIdsOnObjectGraph();
            Assert.True(newObject.Id > 0);
            Assert.Equal(keptId, jobObject.Id);

            var visited = new List<ILantavoJobDefinitionEntity>();
            item.CallOnObjectGraph(visited.Add, null, null, e => e is LantavoJobPage page && page.PageIndex == 0);
            // Item, file, then page 1 with its area, panel and two objects; page 0 is excluded.
            Assert.Equal(7, visited.Count);
            Assert.DoesNotContain(item.JobFiles[0].JobPages[0].JobAreas[0], visited);
        }

        #endregion

        #region A5 serialization

        [Fact]
        public void A5_SerializesAJobItemAndRewiresItAfterReading()
        {
            var item = BuildTree(2, 1);
            var serializer = new DataContractSerializer(typeof(LantavoJobItem));
            LantavoJobItem read;
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, item);
                stream.Position = 0;
                read = (LantavoJobItem)serializer.ReadObject(stream);
            }
            read.InitializeManuallyRecursively();

            Assert.True(read.ValueEquals(item, false));
            var file = read.JobFiles[1];
            var panel = file.JobPages[0].JobAreas[0].JobPanels[0];
            Assert.Same(read, file.JobItem);
            Assert.Same(panel, panel.JobObjects[0].JobPanel);
            Assert.Equal(read.AllJobPages(), read.JobPages);

            // The handlers work again: removing a file takes its pages out of the item's list.
            read.JobFiles.RemoveAt(0);
            Assert.Equal(1, read.ChildrenCount);
            Assert.Equal(new[] { file.JobPages[0] }, read.JobPages);
        }

        #endregion

        #region A9 statuses and actions

        [Fact]
        public void A9_AppliesStatusTransitionsAndActionRules()
        {
            var item = BuildTree(1, 2);
            var objects = item.AllJobObjects().ToList();
            objects[0].Status = LantavoProcessingStatuses.Opened;
            objects[1].Status = LantavoProcessingStatuses.Done;

            // Only the Opened object moves to Waiting.
            Assert.Equal(1, item.SetStatusesWaitingFromOpened());
            Assert.Equal(LantavoProcessingStatuses.Waiting | LantavoProcessingStatuses.Done, item.GetStatuses());
            Assert.Equal(LantavoProcessingStatuses.Waiting, item.GetStatuses().DisplayStatus());
            Assert.True(item.CanPutOnHold());
            Assert.False(item.CanResume());

            objects[0].Status = LantavoProcessingStatuses.OnHold;
            Assert.False(item.CanPutOnHold());
            Assert.True(item.CanResume());
            Assert.False(item.CanDelete());
            Assert.True(item.CanRemove());

            objects[1].Status = LantavoProcessingStatuses.Opened;
            Assert.False(item.CanResume());
            Assert.False(item.CanRemove());
            Assert.Equal(1, item.SetStatusesPausedFromOpened());
            Assert.True(item.CanResume());

            objects[1].WaitingReason = LantavoWaitingReasons.WaitingForConfirmation;
            Assert.Equal(LantavoWaitingReasons.WaitingForConfirmation, item.GetWaitingReasons());

            // A file whose preparation finished counts as prepared.
            item.JobFiles[0].SetPreparationStatusFinished();
            Assert.Equal(LantavoPreparationStatuses.FileFinished, item.PreparationStatus);
            Assert.Equal(Tuple.Create(1, 1), item.PreparationCount);
        }

        [Theory]
        [InlineData(LantavoProcessingStatuses.Opened | LantavoProcessingStatuses.Waiting, true)]
        [InlineData(LantavoProcessingStatuses.JobNew | LantavoProcessingStatuses.DoNotPrint, true)]
        [InlineData(LantavoProcessingStatuses.Paused | LantavoProcessingStatuses.Done, false)]
        public void A9_MovesOnlyJobsNotYetPrinting(LantavoProcessingStatuses status, bool canMove)
        {
            var item = BuildTree(1, 1);
            item.AllJobObjects().Single().Status = status;
            var subset = new LantavoJobItemSubset(item);
            Assert.Equal(canMove, subset.CanMove());
        }

        #endregion

        #region A16 progress counter

        [Fact]
        public void A16_FormatsAndUpdatesProgress()
        {
            var progress = new LantavoCompletedMultipleJobObject(10, 3);
            var unknown = LantavoCompletedMultipleJobObject.CreateUnknown();
            Assert.Equal("3 / 10", progress.FormattedProgress);
            Assert.Equal("? / ?", unknown.ToString());

            var raised = new List<string>();
            unknown.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
            unknown.UpdateFrom(progress);

            Assert.Equal("3 / 10", unknown.FormattedProgress);
            Assert.Equal(progress, unknown);
            // Total first ("? / 10"), then Completed ("3 / 10"): each change re-formats the text.
            Assert.Equal(new[] { "Total", "FormattedProgress", "Completed", "FormattedProgress" }, raised);
        }

        #endregion

        #region A17 tags

        [Fact]
        public void A17_ComparesAndCopiesTags()
        {
            var red = new LantavoTag { Id = 1, DisplayName = "Red", TagType = LantavoTagType.User, IsActive = true, IsVisible = true, Order = 2, UserSid = "S-1" };
            var upper = new LantavoTag { Id = 2, DisplayName = "RED" };

            // Content is the display name only, ignoring case; value equality is exact.
            Assert.True(red.ContentEquals((ILantavoListEntry)upper));
            Assert.False(red.ValueEquals(upper, true));

            var copy = new LantavoTag { Id = 5, LocalizationKey = "key" };
            Assert.True(copy.CopyContentFrom((ILantavoListEntry)red, true));
            Assert.Equal(5, copy.Id);
            Assert.True(copy.ValueEquals((ILantavoListEntry)red, true, false));
            Assert.False(copy.ValueEquals((ILantavoListEntry)red, false, false));
            // The list-entry copy leaves LocalizationKey, which the tag's own ValueEquals compares.
            Assert.False(copy.ValueEquals(red, true));
            Assert.False(copy.CopyContentFrom((LantavoTag)null, true));
            Assert.Throws<ArgumentNullException>(() => copy.ContentEquals((LantavoTag)null));
        }

        [Fact]
        public void A17_KeepsItsFirstLockAndReleasesItAfterSerializing()
        {
            var tagLock = new ReaderWriterLockSlim();
            var tag = new LantavoTag { Id = 3, DisplayName = "Blue", ReaderWriterLock = tagLock };
            tag.ReaderWriterLock = new ReaderWriterLockSlim();
            Assert.Same(tagLock, tag.ReaderWriterLock);

            var serializer = new DataContractSerializer(typeof(LantavoTag));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, tag);
                Assert.Equal(0, tagLock.CurrentReadCount);
                stream.Position = 0;
                var read = (LantavoTag)serializer.ReadObject(stream);
                Assert.True(read.ValueEquals(tag, false));
            }
        }

        #endregion
    }
}
