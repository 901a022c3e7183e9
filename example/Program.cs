/*
 * Builds a one-page print job by hand, works out where that page lands on a roll printer, then
 * writes the job with the DataContractSerializer, reads it back and repeats the calculation on the
 * copy. Main supplies two providers: the page sizes and a printer with one loaded roll. It
 * describes a 594 x 841 mm page and builds a template of page, area, panel and object, which the
 * job item helper turns into a job item. Both the original and the copy are reordered or
 * initialized and then given the providers before their area's placement is computed. Print reads
 * the result from the area afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;
using De.Lantavo.Printer;

namespace De.Lantavo.Example
{
    /// <summary>
    /// A caller of the library: makes a job from an A1 page, places it on a 914 mm roll,
    /// writes the job with the DataContractSerializer, reads it back and prints the figures.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The providers the caller hands in: page sizes and a printer with a roll.
            var providers = new LantavoProviders { PageSizeProvider = new PageSizes(), TargetProvider = new RollPrinter() };

            // The file detail a file interpreter would deliver: one A1 page.
            var fileDetail = new LantavoFileDetail { OriginalFileName = "plan.pdf", FileType = LantavoFileType.PDF, TotalNumberOfPages = 1 };
            // 594 x 841 mm is the A1 entry (Id 1) of PageSizes, so the page matches a known size.
            fileDetail.PageDetails.Add(new LantavoPdfPageDetail { PageIndex = 0, Size = new LantavoMillimeterSize(594, 841) });

            // A template file (page → area → panel → object) to build the job structure from.
            var template = new LantavoJobFile();
            template.JobPages.Add(new LantavoJobPage());
            // TargetId 1 is the Id of the RollPrinter's host printer, which ties this area to that
            // printer.
            template.JobPages[0].JobAreas.Add(new LantavoJobArea
            {
                TargetId = 1,
                Rectangle = new LantavoRelativeRectangle(0, 0, 1, 1),
                HpglSetting = new LantavoHpglSetting(),
                PsSetting = new LantavoPsSetting(),
                PrintQualitySetting = new LantavoPrintQualitySetting()
            });
            template.JobPages[0].JobAreas[0].JobPanels.Add(new LantavoJobPanel());
            template.JobPages[0].JobAreas[0].JobPanels[0].JobObjects.Add(new LantavoJobObject());

            // The job item is empty at first; the file structure is built from the file detail and
            // the template, then added.
            var item = LantavoJobItemHelperStatic.CreateJobItemStructure();
            item.JobFiles.Add(LantavoJobItemHelperStatic.CreateJobFileStructure(fileDetail, "plan.pdf", template));
            // Main reorders, initializes and then sets providers, in that order, before any
            // placement is computed.
            item.Reorder();
            item.InitializeManuallyRecursively();
            item.SetProvidersRecursively(providers);

            // Single throws unless there is exactly one area; the template holds one page with one
            // area.
            var area = item.AllJobAreas().Single();
            area.Rectangle = new LantavoRelativeRectangle(0, 0, 1, 1);
            area.TargetId = 1;
            // Media id 42 is the id the RollPrinter's roll feeder reports as loaded, given there
            // as the string "42".
            area.MediaIdentifier = new LantavoMediaIdentifier { MediaId = 42 };
            area.RequestedFeederType = LantavoFeederType.Roll;
            area.RequestedFeederMediaSizeId = -1;
            // Fills EffectiveScalingPlacement, which Print reads next.
            area.CalculateEffectiveScalingPlacement(true);
            Print("computed", area);

            // Write the job and read it back, as the server hands it to a client.
            var serializer = new DataContractSerializer(typeof(LantavoJobItem));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, item);
            // Rewinds the stream after writing; otherwise ReadObject would start at the end and
            // find nothing to read.
            stream.Position = 0;
            var copy = (LantavoJobItem)serializer.ReadObject(stream);
            // The copy goes through the same initialize and provider steps as the original before
            // it is used.
            copy.InitializeManuallyRecursively();
            copy.SetProvidersRecursively(providers);
            Console.WriteLine("written {0} bytes, read back equal: {1}", stream.Length, copy.ValueEquals(item, false));

            var copyArea = copy.AllJobAreas().Single();
            // Recomputed on the copy so that the two printed lines can be compared figure by
            // figure.
            copyArea.CalculateEffectiveScalingPlacement(true);
            Print("read back", copyArea);
        }

        /// <summary>
        /// Both calls come after CalculateEffectiveScalingPlacement, so the result it reads has
        /// been computed.
        /// </summary>
        private static void Print(string label, LantavoJobArea area)
        {
            var result = area.EffectiveScalingPlacement;
            Console.WriteLine("{0}: page {1} x {2} mm, factor {3}, rotation {4}, output {5} x {6} mm, white border left {7} right {8} mm, anchor {9}, oversized {10}",
                label, area.JobPage.PageDetail.Size.Width, area.JobPage.PageDetail.Size.Height, result.ScalingFactor, result.OutputRotation,
                result.OutputImageSize.Width, result.OutputImageSize.Height, result.OutputWhiteBorder.Left, result.OutputWhiteBorder.Right,
                result.OutputAnchorRoll, result.IsOversized);
        }

        /// <summary>Page sizes A1 and A0.</summary>
        private class PageSizes : ILantavoPageSizeProvider
        {
            /// <summary>
            /// Both entries are active, so ActiveListEntries lists A1 and A0, and lookups by Id 1
            /// or 0 find them.
            /// </summary>
            public ILantavoListEntryProvider<LantavoPageSizeHelper> PageSizeHelperProvider { get; } = new Entries<LantavoPageSizeHelper>(
                new LantavoPageSizeHelper { Id = 1, DisplayName = "A1", Width = 594, Height = 841, IsActive = true, IsVisible = true },
                new LantavoPageSizeHelper { Id = 0, DisplayName = "A0", Width = 841, Height = 1189, IsActive = true, IsVisible = true });

            /// <summary>
            /// The group and main group lists stay empty, so any lookup in them yields null.
            /// </summary>
            public ILantavoListEntryProvider<LantavoPageSizeGroupHelper> PageSizeGroupHelperProvider { get; } = new Entries<LantavoPageSizeGroupHelper>();

            public ILantavoListEntryProvider<LantavoPageSizeMainGroup> PageSizeMainGroupProvider { get; } = new Entries<LantavoPageSizeMainGroup>();
        }

        /// <summary>A fixed list of entries.</summary>
        private class Entries<T> : ILantavoListEntryProvider<T> where T : ILantavoListEntry
        {
            private readonly List<T> _entries;

            public Entries(params T[] entries)
            {
                // ToList copies the params array, so later changes to the caller's array do not
                // reach the list.
                _entries = entries.ToList();
            }

            public ReadOnlyObservableCollection<T> ActiveListEntries
            {
                // Builds a new read-only collection on each get; it is a snapshot and leaves out
                // inactive entries.
                get { return new ReadOnlyObservableCollection<T>(new ObservableCollection<T>(_entries.Where(e => e.IsActive))); }
            }

            public T FindActiveListEntryById(int id)
            {
                // Returns default(T), null for reference types, when no entry has the id or the
                // match is inactive.
                return _entries.FirstOrDefault(e => e.IsActive && e.Id == id);
            }

            public T FindAllListEntryById(int id)
            {
                // Unlike FindActiveListEntryById, this also finds inactive entries.
                return _entries.FirstOrDefault(e => e.Id == id);
            }
        }

        /// <summary>Printer 1 with media 42 loaded as a 914 mm roll and 5 mm margins.</summary>
        private class RollPrinter : ILantavoTargetProvider
        {
            public RollPrinter()
            {
                HostPrinter = new LantavoInstalledPrinter
                {
                    Id = 1,
                    Placement = new LantavoPlacement { AnchorRoll = LantavoAnchorRoll.Center, AutoRotation = LantavoAutoRotation.NoAutorotation }
                };
                // 914 mm is also the roll width and the feeder's MaximumWidth, so the three widths
                // agree.
                HostPrinter.MaximumSize.X = 914;
                HostPrinter.MaximumSize.Y = 15000;
                var roll = new LantavoMediaSize { Id = 2, X = 914, Y = 0, DisplayName = "914 mm roll" };
                HostPrinter.PrinterStateInfo.MediaSizes.MediaSizes.Add(roll);
                // MediaSizePossible accepts the 914 mm roll: X = 914 is above 0 and at most
                // MaximumWidth = 914.
                var feeder = new LantavoFeeder { FeederType = LantavoFeederType.Roll, MaximumWidth = 914 };
                feeder.Installed.Installed = true;
                feeder.LoadedMedia.MediaIdBidi.MediaId = "42";
                feeder.LoadedMedia.MediaSize.Merge(roll);
                HostPrinter.PrinterStateInfo.Feeders.Add(feeder);
                var margin = new LantavoMillimeterBorderPlain { Left = 5, Top = 5, Right = 5, Bottom = 5 };
                // One margin object of 5 mm on each side serves both margin types.
                HostPrinter.PrinterMillimeterBorders[LantavoMarginType.StandardMargin] = margin;
                HostPrinter.PrinterMillimeterBorders[LantavoMarginType.SeparateMargin] = margin;
            }

            public LantavoInstalledPrinter HostPrinter { get; private set; }

            /// <summary>
            /// The accessors are empty, so handlers are dropped and the event is never raised.
            /// </summary>
            public event EventHandler<EventArgs> HostPrinterChanged
            {
                add { }
                remove { }
            }
        }
    }
}
