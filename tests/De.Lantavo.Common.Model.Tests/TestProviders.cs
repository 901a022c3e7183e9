/*
 * These are fixed provider implementations that tests hand to the model library: a generic
 * list-entry provider over a fixed set of entries, page sizes built on it, a target holding one
 * configured installed printer, and a preview provider that answers at once. The page-size and
 * target providers build all their data in their constructors, so each new instance starts from
 * the same values. Reads from the list provider filter the stored entries on every call, so a
 * later change to an entry's IsActive shows in the next lookup.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using De.Lantavo.Common.Model;
using Xunit;

// The A6 test sets the process-wide LantavoServerSetting.ApplicationDoesJobValidation and
// LantavoJobArea.MaximumImageLength, which the job pages, files and areas of every test class read.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace De.Lantavo.Common.Model.Tests
{
    /// <summary>
    /// A list entry provider over a fixed list, as the caller of the library hands one in.
    /// </summary>
    public class TestListEntryProvider<T> : ILantavoListEntryProvider<T> where T : ILantavoListEntry
    {
        private readonly List<T> _entries;

        public TestListEntryProvider(params T[] entries)
        {
            // ToList copies the params array into a new list, so later changes to the caller's
            // array do not reach the provider, though the entry objects themselves are shared.
            _entries = entries.ToList();
        }

        public ReadOnlyObservableCollection<T> ActiveListEntries
        {
            // Each get builds a new collection from the entries active at that moment; a
            // collection read earlier does not follow later IsActive changes, and it is empty when
            // no entry is active.
            get { return new ReadOnlyObservableCollection<T>(new ObservableCollection<T>(_entries.Where(e => e.IsActive))); }
        }

        public T FindActiveListEntryById(int id)
        {
            // Yields default(T), which is null for reference types, when no active entry has the
            // id; with duplicate ids the first in constructor order wins.
            return _entries.FirstOrDefault(e => e.IsActive && e.Id == id);
        }

        public T FindAllListEntryById(int id)
        {
            // Same lookup as above but ignoring IsActive, so inactive entries are found too.
            return _entries.FirstOrDefault(e => e.Id == id);
        }
    }

    /// <summary>
    /// Page sizes for tests: A4 (id 4) and A3 (id 3), both active.
    /// </summary>
    public class TestPageSizeProvider : ILantavoPageSizeProvider
    {
        public const int A4Id = 4;
        public const int A3Id = 3;

        public TestPageSizeProvider()
        {
            PageSizeHelperProvider = new TestListEntryProvider<LantavoPageSizeHelper>(
                new LantavoPageSizeHelper { Id = A4Id, DisplayName = "A4", Width = 210, Height = 297, IsActive = true, IsVisible = true },
                new LantavoPageSizeHelper { Id = A3Id, DisplayName = "A3", Width = 297, Height = 420, IsActive = true, IsVisible = true });
            // The group and main-group providers hold no entries, so their lookups yield default
            // and their active collections are empty.
            PageSizeGroupHelperProvider = new TestListEntryProvider<LantavoPageSizeGroupHelper>();
            PageSizeMainGroupProvider = new TestListEntryProvider<LantavoPageSizeMainGroup>();
        }

        public ILantavoListEntryProvider<LantavoPageSizeHelper> PageSizeHelperProvider { get; }

        public ILantavoListEntryProvider<LantavoPageSizeGroupHelper> PageSizeGroupHelperProvider { get; }

        public ILantavoListEntryProvider<LantavoPageSizeMainGroup> PageSizeMainGroupProvider { get; }
    }

    /// <summary>
    /// Target provider with one installed printer (Id 1, 1067 mm wide) that knows a 610 and a 914 mm roll,
    /// has media "42" loaded as a 914 mm roll in its roll feeder, and margins of both types.
    /// </summary>
    public class TestTargetProvider : ILantavoTargetProvider
    {
        public TestTargetProvider()
        {
            var printer = new De.Lantavo.Printer.LantavoInstalledPrinter
            {
                Id = 1,
                Placement = new LantavoPlacement { AnchorRoll = LantavoAnchorRoll.Center, AutoRotation = LantavoAutoRotation.NoAutorotation, MaximumWastage = 50 }
            };
            // The 1067 mm width matches the roll feeder's MaximumWidth below, and both known roll
            // widths, 610 and 914, fit within it.
            printer.MaximumSize.X = 1067;
            printer.MaximumSize.Y = 15000;
            printer.PrinterStateInfo.MediaSizes.MediaSizes.Add(new LantavoMediaSize { Id = 1, X = 610, Y = 0, DisplayName = "610 mm roll" });
            printer.PrinterStateInfo.MediaSizes.MediaSizes.Add(new LantavoMediaSize { Id = 2, X = 914, Y = 0, DisplayName = "914 mm roll" });

            var rollFeeder = new LantavoFeeder { FeederType = LantavoFeederType.Roll, MaximumWidth = 1067 };
            rollFeeder.Installed.Installed = true;
            rollFeeder.LoadedMedia.MediaIdBidi.MediaId = "42";
            // Index 1 is the 914 mm entry added second above, so this line must stay after those
            // Adds; the loaded roll takes that size.
            rollFeeder.LoadedMedia.MediaSize.Merge(printer.PrinterStateInfo.MediaSizes.MediaSizes[1]);
            printer.PrinterStateInfo.Feeders.Add(rollFeeder);

            // Both margin types are filled so that a test can use either one.
            printer.PrinterMillimeterBorders[LantavoMarginType.StandardMargin] = new LantavoMillimeterBorderPlain { Left = 5, Top = 5, Right = 5, Bottom = 5 };
            printer.PrinterMillimeterBorders[LantavoMarginType.SeparateMargin] = new LantavoMillimeterBorderPlain { Left = 3, Top = 10, Right = 3, Bottom = 10 };
            HostPrinter = printer;
        }

        /// <summary>
        /// Set only in the constructor, so the printer stays the same for the provider's lifetime.
        /// </summary>
        public De.Lantavo.Printer.LantavoInstalledPrinter HostPrinter { get; private set; }

        public event System.EventHandler<System.EventArgs> HostPrinterChanged;
    }

    /// <summary>
    /// Preview provider that answers a request at once with "file#page-size"; default and error
    /// previews are "default-size" and "error-size".
    /// </summary>
    public class TestPreviewProvider : ILantavoPreviewProvider
    {
        public string GetDefaultPreviewPath(LantavoStandardPreviewSize standardPreviewSize)
        {
            // Concatenation writes the enum value's name, so the result is "default-" followed by
            // that name.
            return "default-" + standardPreviewSize;
        }

        public string GetErrorPreviewPath(LantavoStandardPreviewSize standardPreviewSize)
        {
            return "error-" + standardPreviewSize;
        }

        public void RequestPreview(LantavoFileDetail fileDetail, int pageIndex, LantavoStandardPreviewSize standardPreviewSize, System.Action<string> previewCallback)
        {
            // The callback runs synchronously before RequestPreview returns; for file "plan.pdf"
            // and page 0 the path is "plan.pdf#0-" followed by the size name.
            previewCallback(fileDetail.OriginalFileName + "#" + pageIndex + "-" + standardPreviewSize);
        }

        public void RequestPreview(LantavoFileDetail fileDetail, int pageIndex, LantavoPixelSize previewSize, System.Action<string> previewCallback)
        {
        }

        public void CancelPreviewRequest(IEnumerable<string> fileIdentifiers)
        {
        }

        public void CancelTilePreviewRequest(IEnumerable<string> fileIdentifiers)
        {
        }

        public void RequestTilePreview(LantavoFileDetail fileDetail, int pageIndex, IEnumerable<LantavoGffPreviewTileWithCallback> tilesWithCallbacks, LantavoPixelSizeWithScaling previewSizeWithScaling, LantavoTilePreviewFilterContainer filterContainer)
        {
        }

        public bool DeletePreviewSubdirectory(string subdirectory)
        {
            return false;
        }
    }
}
