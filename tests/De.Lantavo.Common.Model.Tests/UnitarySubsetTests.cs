using System.Collections.Generic;
using System.Linq;
using De.Lantavo.Common.Model;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    public class UnitarySubsetTests
    {
        #region Helpers

        /// <summary>
        /// A fresh job item with one file (with a file detail) and one page holding the given
        /// number of areas; each area has one panel with the given copies and objects.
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
                var area = new LantavoJobArea();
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
            Assert.Equal(4, item.CalculateUnitaryCopyCount());

            // Mirroring and rotation, read through the item as the selection.
            areas[0].Mirroring = LantavoMirroring.Mirrored;
            areas[0].UserRotation = LantavoRotation.Clockwise90;
            Assert.Equal(LantavoMirroring.UnitaryUndefinedValue, LantavoJobItemHelperStatic.CalculateUnitaryMirroring(item));
            Assert.Equal(LantavoRotation.UnitaryUndefinedValue, LantavoJobItemHelperStatic.CalculateUnitaryUserRotation(item));
            LantavoJobItemHelperStatic.PropagateUnitaryMirroring(areas, LantavoMirroring.Mirrored);
            LantavoJobItemHelperStatic.PropagateUserRotation(areas, LantavoRotation.Clockwise180);
            Assert.Equal(LantavoMirroring.Mirrored, LantavoJobItemHelperStatic.CalculateUnitaryMirroring(item));
            Assert.Equal(LantavoRotation.Clockwise180, areas.CalculateUnitaryUserRotation());
        }

        [Fact]
        public void A8_TheMixedMarkerComingBackDoesNotOverwriteTheAreas()
        {
            var item = BuildItem(2, 1, LantavoProcessingStatuses.Waiting);
            var areas = item.AllJobAreas().ToList();
            var panels = item.AllJobPanels().ToList();
            areas[0].Mirroring = LantavoMirroring.Mirrored;
            panels[1].Copies = 3;

            LantavoJobItemHelperStatic.PropagateUnitaryMirroring(areas, LantavoJobItemHelperStatic.CalculateUnitaryMirroring(item));
            LantavoJobItemHelperStatic.PropagateCopies(panels, item.CalculateUnitaryCopyCount());
            LantavoJobItemHelperStatic.PropagateCopies(panels, 0);

            Assert.Equal(new[] { LantavoMirroring.Mirrored, LantavoMirroring.NoMirroring }, areas.Select(a => a.Mirroring));
            Assert.Equal(new[] { 1, 3 }, panels.Select(p => p.Copies));
        }

        [Fact]
        public void A8_ScalingSettingKeepsSharedValuesAndMarksMixedOnes()
        {
            var item = BuildItem(3, 1, LantavoProcessingStatuses.Waiting);
            var areas = item.AllJobAreas().ToList();
            areas[2].ScalingSetting.Factor = 2.0;

            var unitary = LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingForUpdate(item);

            Assert.Equal(LantavoUnitaryScalingSetting.NonUnitaryFactor, unitary.Factor);
            Assert.Equal(areas[0].ScalingSetting.Anchor, unitary.Anchor);
            Assert.Equal(areas[0].ScalingSetting.ScaleBy, unitary.ScaleBy);
            Assert.Equal(false, unitary.DoCrop);

            // An empty selection gives a setting in which every value is mixed.
            var empty = LantavoJobItemHelperStatic.CalculateUnitaryScalingSettingForUpdate(new List<LantavoJobArea>());
            Assert.Equal(LantavoUnitaryScalingSetting.NonUnitaryScaleBy, empty.ScaleBy);
            Assert.Null(empty.DoCrop);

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
            Assert.Equal(0.0, monitor.UnitaryOverallProgress);
            var objectSubsets = monitor.AllJobObjectSubsets().ToList();
            Assert.Equal(2, objectSubsets.Count);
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
        }

        #endregion
    }
}
