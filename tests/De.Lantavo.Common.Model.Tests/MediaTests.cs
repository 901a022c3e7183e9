/*
 * xUnit tests that pin down how the Lantavo media model behaves: printer-target sizes and borders,
 * media and print-mode lookup, merging and updating catalogue subsets, walking and cloning file
 * and page details, and picking media and sizes for a feeder. Static helpers build small
 * catalogues. PrintMode makes print modes, Media wraps them into a media, and Subsets turns media
 * into the subset lists that most tests feed to the model. Feeder and Sizes supply a 1067 roll
 * feeder loaded with a 914 roll, plus three known roll sizes. Each test builds its own objects, so
 * no state is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using De.Lantavo.Common.Model;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    public class MediaTests
    {
        #region catalogue helpers

        /// <summary>
        /// builds a print mode named "Mode " + id with one version per id, each at 300 render dpi
        /// and 600 by 1200, e.g. PrintMode(5, 1, 2) gives version 1 inactive and version 2 active;
        /// with no ids the loop never runs and Last() is never called, and with a repeated last id
        /// such as (5, 2, 2) both versions come out active.
        /// </summary>
        private static LantavoPrintMode PrintMode(int id, params int[] versionIds)
        {
            var printMode = new LantavoPrintMode { Id = id, DisplayName = "Mode " + id };
            foreach (int versionId in versionIds)
            {
                // the last version is the active one
                printMode.PrintModeVersions.Add(new LantavoPrintModeVersion { Id = versionId, IsActive = versionId == versionIds.Last(), RenderDpi = 300, ResolutionX = 600, ResolutionY = 1200 });
            }
            return printMode;
        }

        /// <summary>
        /// builds media with exactly one version (Id 1) typed mediaType/"std", holding one
        /// PrintingSide1 compatibility with the given print modes in order; with no print modes the
        /// compatibility is still added, only empty.
        /// </summary>
        private static LantavoMediaInfo Media(long mediaId, string mediaType, params LantavoPrintMode[] printModes)
        {
            // PhysicalPath, e.g. "media42.xml", is what Subsets passes on when creating the
            // subsets.
            var mediaInfo = new LantavoMediaInfo { MediaId = mediaId, DisplayName = "Media " + mediaId, PhysicalPath = "media" + mediaId + ".xml" };
            var version = new LantavoMediaInfoVersion { Id = 1, MediaType = new LantavoMediaType { MediaTypeParameter = mediaType, MediaSubTypeParameter = "std" } };
            var compatibility = new LantavoMediaColorantCompatibility { ColorantTypes = LantavoColorantTypes.PrintingSide1 };
            foreach (LantavoPrintMode printMode in printModes)
            {
                compatibility.PrintModes.Add(printMode);
            }
            version.MediaColorantCompatibilities.Add(compatibility);
            mediaInfo.MediaInfoVersions.Add(version);
            // system tag 3 matches the tag with Id 3 that the virtual-subset tests build, which is
            // why virtual media and print modes can be made from these objects.
            mediaInfo.SystemTags.Add(3);
            return mediaInfo;
        }

        /// <summary>
        /// flattens the subsets of every media in argument order, passing each media's physical
        /// path and 1; tests index the result by position, e.g. in C14 subsets[3] is taken as media
        /// 44's second version.
        /// </summary>
        private static List<LantavoMediaInfoSubset> Subsets(params LantavoMediaInfo[] mediaInfos)
        {
            return mediaInfos.SelectMany(x => LantavoMediaInfoSubset.CreateMediaInfoSubsets(x, x.PhysicalPath, 1)).ToList();
        }

        #endregion

        #region A7 printer target

        [Fact]
        public void A7_QueriesAPrinterTarget()
        {
            // printer 1 is the provider's host printer and 99 is an unknown id; the widths below
            // follow the 1067 printer, the loaded 914 roll and the 610 roll.
            var provider = new TestTargetProvider();
            var loadedMedia = new LantavoMediaIdentifier { MediaId = 42 };

            // the lookup must return the same HostPrinter instance, not a copy.
            Assert.Same(provider.HostPrinter, provider.GetTargetById(1));
            // loaded 914 roll caps the 1067 printer
            Assert.Equal(914, provider.GetMaximumSize(1, loadedMedia).Width);
            // explicit 610 roll, cropped on the separate margins (3 + 3)
            Assert.Equal(604, provider.GetMaximumSize(1, loadedMedia, 1, LantavoFeederType.Roll, true).Width);
            // passing -1 as the last argument gives only the loaded 914 roll.
            Assert.Equal(new double[] { 914 }, provider.GetSizes(1, loadedMedia, LantavoFeederType.Roll, -1).Select(x => x.Width));
            // loaded: only the 914 roll (size 2); possible: every known roll the roll feeder takes
            Assert.Equal(new double[] { 914 }, provider.GetAvailableSizes(1, loadedMedia, LantavoFeederType.Roll).Select(x => x.Width));
            // naming an explicit size (1) makes the available-size query return null rather than
            // an empty list.
            Assert.Null(provider.GetAvailableSizes(1, loadedMedia, LantavoFeederType.Roll, 1));
            // possible sizes come in ascending width, 610 then 914.
            Assert.Equal(new double[] { 610, 914 }, provider.GetPossibleSizes(1, LantavoFeederType.Roll).Select(x => x.Width));
            // a sheet query on this roll printer yields an empty sequence, not null, unlike the
            // explicit-size case above.
            Assert.Empty(provider.GetPossibleSizes(1, LantavoFeederType.Sheet));
            LantavoMillimeterBorder border = provider.GetPrinterBorder(1, LantavoMarginType.Printable);
            // the border is read as Top, Left, Bottom, Right; the 3 mm sides are what the explicit
            // 610 roll lost above, 610 − 3 − 3 = 604.
            Assert.Equal(new double[] { 10, 3, 10, 3 }, new[] { border.Top, border.Left, border.Bottom, border.Right });
            Assert.Equal(LantavoAnchorRoll.Center, provider.GetPlacement(1).AnchorRoll);

            // unknown printer id: the code's fallbacks
            Assert.Equal(LantavoAnchorRoll.UseRollEnd, provider.GetPlacement(99).AnchorRoll);
            // without an explicit roll the unknown printer yields a zero-width size, while the
            // overload with an explicit roll returns null.
            Assert.Equal(0, provider.GetMaximumSize(99, loadedMedia).Width);
            Assert.Null(provider.GetMaximumSize(99, loadedMedia, 1, LantavoFeederType.Roll, true));
            Assert.Equal(0, provider.GetPrinterBorder(99, LantavoMarginType.Overall).Left);
        }

        [Fact]
        public void MaximumSize_WithoutExplicitRoll_UsesWidestLoadedRollAndStandardMargins()
        {
            // compare with the A7 test: passing true and roll 1 gave 610 − 3 − 3, here false and
            // -1 give 914 − 5 − 5.
            var provider = new TestTargetProvider();

            // no roll chosen: the widest loaded roll (914) caps, minus 5 + 5
            Assert.Equal(904, provider.GetMaximumSize(1, new LantavoMediaIdentifier { MediaId = 42 }, -1, LantavoFeederType.Roll, false).Width);
        }

        #endregion

        #region A14 media and print-mode lookup

        [Fact]
        public void A14_FindsCompatibleMediaAndPrintModeVersion()
        {
            // glossy 42 has mode 5 with versions 1 and 2 (2 active); matte 43 has mode 6 with
            // version 1 only.
            LantavoMediaInfo glossy = Media(42, "glossy", PrintMode(5, 1, 2));
            LantavoMediaInfo matte = Media(43, "matte", PrintMode(6, 1));
            // the second glossy version (Id 2) gets no media type, and its compatibility holds a
            // separate mode 5 whose versions are 7 and 8, with 8 active.
            glossy.MediaInfoVersions.Add(new LantavoMediaInfoVersion { Id = 2 });
            glossy.MediaInfoVersions[1].MediaColorantCompatibilities.Add(new LantavoMediaColorantCompatibility { ColorantTypes = LantavoColorantTypes.PrintingSide1 });
            glossy.MediaInfoVersions[1].MediaColorantCompatibilities[0].PrintModes.Add(PrintMode(5, 7, 8));
            List<LantavoMediaInfoSubset> subsets = Subsets(glossy, matte);

            // "42" is not of the loaded type, so the first matte media is chosen
            subsets.FindCompatibleMedia("42", null, true, "matte", "std", out IEnumerable<LantavoMediaInfoSubset> compatible, out LantavoMediaInfoSubset chosen);
            // only matte media count as compatible, so glossy 42 is dropped even though it is the
            // requested id.
            Assert.Equal(new[] { "43" }, compatible.Select(x => x.Identifier.GetMediaIdAsString()));
            // chosen must be the very subset instance that is last in the list, i.e. the matte
            // one, since glossy's subsets come first.
            Assert.Same(subsets.Last(), chosen);

            // the loaded media reports id 99, which no subset has, but a glossy/std type, so
            // AdjustMediaId is expected to switch to 42, the glossy media.
            var loaded = new LantavoLoadedMedia();
            loaded.MediaIdBidi.MediaId = "99";
            loaded.MediaTypeBidi.MediaTypeParameter = "glossy";
            loaded.MediaTypeBidi.MediaSubTypeParameter = "std";
            loaded.AdjustMediaId(subsets);
            Assert.Equal("42", loaded.MediaIdBidi.MediaId);

            var identifier = new LantavoMediaPrintModeIdentifier { MediaVersionId = 1, ColorantType = LantavoColorantTypes.PrintingSide1, PrintModeId = 5, PrintModeVersionId = 1 };
            // media version 1 and print-mode version 1 select the mode 5 object of the first media
            // version, not the mode 5 held by version 2.
            Assert.Same(glossy.MediaInfoVersions[0].MediaColorantCompatibilities[0].PrintModes[0], glossy.PrintModeByIdentifier(identifier));
            // the newest media version (2) and its active print-mode version (8)
            Assert.Equal(8, glossy.CorrespondingPrintModeVersion(LantavoColorantTypes.PrintingSide1, 5).Id);

            // filter-chain setup: a filter already there is kept, the missing ones come with the colour space's points
            var gamma = new LantavoFilterGammaAdjust { Brightness = 0.4 };
            // CreateFilters keeps the gamma filter passed in and fills the other filters for CMYK.
            var chain = new LantavoPrintFilterChainCmyk { GammaAdjust = gamma }.CreateFilters(LantavoColorManagementColorSpace.Cmyk);
            Assert.Same(gamma, chain.GammaAdjust);
            // for CMYK the test expects a black point whose Value3 is 255 and a white point whose
            // Value0 is 0.
            Assert.Equal(new short[] { 255, 0 }, new[] { chain.BlackWhitePoint.BlackPoint.Value.Value3, chain.BlackWhitePoint.WhitePoint.Value.Value0 });
            chain.NullifyFilters();
            // all three filters must be null afterwards, the kept gamma filter included.
            Assert.True(chain.GammaAdjust == null && chain.BlackWhitePoint == null && chain.SnapGrey == null);
        }

        [Fact]
        public void AdjustMediaId_WithoutCompatibleMedia_SetsMinusOne()
        {
            var loaded = new LantavoLoadedMedia();
            loaded.MediaIdBidi.MediaId = "42";
            loaded.MediaTypeBidi.MediaTypeParameter = "canvas";

            // media 42 exists, but only as glossy; the canvas type finds nothing, so the id is
            // expected to become "-1" instead of staying "42".
            loaded.AdjustMediaId(Subsets(Media(42, "glossy")));

            Assert.Equal("-1", loaded.MediaIdBidi.MediaId);
        }

        [Fact]
        public void CorrespondingPrintModeVersion_WithoutActiveVersion_TakesTheFirst()
        {
            LantavoMediaInfo media = Media(42, "glossy", PrintMode(5, 1, 2));
            // switching off version 2 leaves mode 5 with no active version at all.
            media.MediaInfoVersions[0].MediaColorantCompatibilities[0].PrintModes[0].PrintModeVersions[1].IsActive = false;

            // with nothing active the first version (Id 1) is expected; a mode id the media lacks
            // (9) gives null.
            Assert.Equal(1, media.CorrespondingPrintModeVersion(LantavoColorantTypes.PrintingSide1, 5).Id);
            Assert.Null(media.CorrespondingPrintModeVersion(LantavoColorantTypes.PrintingSide1, 9));
        }

        #endregion

        #region B8 media and print-mode catalogue

        [Fact]
        public void B8_MergesAndUpdatesMediaAndPrintModeSubsets()
        {
            // source 1 offers media 42 with modes 5 and 6, source 2 media 42 with mode 5 and media 43
            List<LantavoMediaInfoSubset> first = Subsets(Media(42, "glossy", PrintMode(5, 2), PrintMode(6, 1)));
            List<LantavoMediaInfoSubset> second = Subsets(Media(42, "glossy", PrintMode(5, 2)), Media(43, "matte", PrintMode(5, 2)));

            // false merges the two sources as a union, true keeps only what both sources offer.
            Collection<LantavoMediaInfoSubset> all = LantavoMediaInfoSubset.MergeMediaInfoSubsets(first, second, false);
            Collection<LantavoMediaInfoSubset> common = LantavoMediaInfoSubset.MergeMediaInfoSubsets(first, second, true);

            // 42 is in both sources, so IsInAllSources is true; 43 comes only from the second, so
            // it is false.
            Assert.Equal(new[] { "42:True", "43:False" }, all.Select(x => x.Identifier.GetMediaIdAsString() + ":" + x.IsInAllSources));
            // mode 5 version 2 is in both copies of media 42, mode 6 version 1 only in the first.
            Assert.Equal(new[] { "5:2:True", "6:1:False" }, all[0].PrintModeSubsets.Select(x => x.Identifier.PrintModeId + ":" + x.Identifier.PrintModeVersionId + ":" + x.IsInAllSources));
            // the common merge keeps media 42 alone, with only its shared mode 5.
            LantavoMediaInfoSubset merged = Assert.Single(common);
            Assert.Equal(new[] { 5 }, merged.PrintModeSubsets.Select(x => x.Identifier.PrintModeId));

            // updating the displayed list: media 43 goes, a renamed media 42 is updated in place
            var displayed = new ObservableCollection<LantavoMediaInfoSubset>(all);
            // same media 42 without mode 6, marked favourite, stands for the new state of the
            // list.
            List<LantavoMediaInfoSubset> renamed = Subsets(Media(42, "glossy", PrintMode(5, 2)));
            renamed[0].IsFavorite = true;
            // true because 43 is removed and 42 changed.
            Assert.True(LantavoMediaInfoSubset.UpdateMediaInfoSubsets(displayed, renamed));
            // the remaining entry is the original all[0] instance, updated in place rather than
            // replaced.
            Assert.Same(all[0], Assert.Single(displayed));
            Assert.True(all[0].IsFavorite);
            // the print-mode subsets follow the new state too, so mode 6 is gone from all[0].
            Assert.Equal(new[] { 5 }, all[0].PrintModeSubsets.Select(x => x.Identifier.PrintModeId));

            // A removal alone is a change too.
            Assert.True(LantavoPrintModeSubset.UpdatePrintModeSubsets(all[0].PrintModeSubsets, new LantavoPrintModeSubset[0]));
            // emptying the list reports a change and leaves the displayed collection empty.
            Assert.True(LantavoMediaInfoSubset.UpdateMediaInfoSubsets(displayed, new LantavoMediaInfoSubset[0]));
            Assert.Empty(displayed);
        }

        [Fact]
        public void B8_PrintModeWithoutActiveVersion_IsCopiedWithoutResolution()
        {
            LantavoPrintMode noActive = PrintMode(7, 1);
            // the only version is made inactive, so the print mode has no active version.
            noActive.PrintModeVersions[0].IsActive = false;
            noActive.SystemTags.Add(3);
            var tag = new LantavoTag { Id = 3, TagType = LantavoTagType.SystemTag, IsVisible = true, DisplayName = "Fine" };
            List<LantavoMediaInfoSubset> media = Subsets(Media(42, "glossy", noActive));

            // the merge copies the print mode subset, the virtual print mode is built from it with the tag
            Assert.Null(Assert.Single(Assert.Single(LantavoMediaInfoSubset.MergeMediaInfoSubsets(media, media, false)).PrintModeSubsets).PrintingResolution);
            // the virtual print mode built for tag 3 keeps a null PrintingResolution as well.
            Assert.Null(Assert.Single(media[0].PrintModeSubsets[0].CreateVirtualPrintModes(new[] { tag })).PrintingResolution);
        }

        [Fact]
        public void MergePrintModes_ClearsIdsOnlyWhenVersionsDiffer()
        {
            // sameVersion and the fresh PrintMode(5, 2) below are equal real modes; tagged1 (5/2)
            // and tagged2 (6/3) differ but share system tag 3.
            var sameVersion = new LantavoPrintModeSubset(PrintMode(5, 2));
            var tagged1 = new LantavoPrintModeSubset(PrintMode(5, 2));
            var tagged2 = new LantavoPrintModeSubset(PrintMode(6, 3));
            var tag = new LantavoTag { Id = 3, TagType = LantavoTagType.SystemTag, IsVisible = true, DisplayName = "Fine" };
            tagged1.SystemTagIds.Add(3);
            tagged2.SystemTagIds.Add(3);

            // two identical real modes merge into one and keep ids 5 and 2.
            LantavoPrintModeSubset real = Assert.Single(LantavoPrintModeSubset.MergePrintModes(new[] { sameVersion }, new[] { new LantavoPrintModeSubset(PrintMode(5, 2)) }, true));
            // the virtual modes from tag 3 merge into one entry even though their source ids
            // differ.
            LantavoPrintModeSubset virtualMode = Assert.Single(LantavoPrintModeSubset.MergePrintModes(tagged1.CreateVirtualPrintModes(new[] { tag }), tagged2.CreateVirtualPrintModes(new[] { tag }), true));

            Assert.Equal(new[] { 5, 2 }, new[] { real.Identifier.PrintModeId, real.Identifier.PrintModeVersionId });
            // since the sources differed (5/2 against 6/3), the merged virtual mode carries -1 for
            // both ids.
            Assert.Equal(new[] { -1, -1 }, new[] { virtualMode.Identifier.PrintModeId, virtualMode.Identifier.PrintModeVersionId });
            // the virtual mode takes the tag's display name.
            Assert.Equal("Fine", virtualMode.DisplayName);
        }

        [Fact]
        public void IsSameMedia_ComparesRealMediaByIdsAndVirtualMediaByTag()
        {
            List<LantavoMediaInfoSubset> real = Subsets(Media(42, "glossy"), Media(43, "glossy"));
            var tag = new LantavoTag { Id = 3, TagType = LantavoTagType.SystemTag, IsVisible = true, DisplayName = "Paper" };
            // each real media yields exactly one virtual subset, for tag 3, which the Media helper
            // added as a system tag.
            LantavoMediaInfoSubset virtual42 = real[0].CreateVirtualMediaSubsets(new[] { tag }).Single();
            LantavoMediaInfoSubset virtual43 = real[1].CreateVirtualMediaSubsets(new[] { tag }).Single();

            // real media compare by ids, so 42 and 43 differ.
            Assert.False(real[0].Identifier.IsSameMedia(real[1].Identifier));
            // virtual media compare by tag, so both virtual subsets count as the same media.
            Assert.True(virtual42.Identifier.IsSameMedia(virtual43.Identifier));
            Assert.False(virtual42.Identifier.IsSameMedia(real[0].Identifier));
            Assert.True(virtual42.HasTag(tag));
            // building virtual subsets from a subset that is already virtual throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => virtual42.CreateVirtualMediaSubsets(new[] { tag }));
        }

        [Fact]
        public void MediaPreset_CopiesItsMediaAndComparesTypesIgnoringCase()
        {
            // the source type is upper case so that the later lower-case copy tests the case rule.
            var source = new LantavoMediaPreset { DisplayName = "Glossy preset", MediaTypeParameter = "GLOSSY", MediaSubTypeParameter = "std" };
            source.MediaInfoSubset.CopyContentFrom(Subsets(Media(42, "glossy"))[0]);
            var copy = new LantavoMediaPreset();

            // copying with false reports true.
            Assert.True(copy.CopyContentFrom(source, false));
            copy.MediaTypeParameter = "glossy";

            // "glossy" against "GLOSSY" still counts as equal content, and the copy carries media
            // 42.
            Assert.True(copy.ContentEquals(source));
            Assert.Equal(42, copy.MediaInfoSubset.Identifier.MediaId);
            copy.MediaSubTypeParameter = "heavy";
            // a different subtype ("heavy" against "std") makes the presets unequal.
            Assert.False(copy.ContentEquals(source));
        }

        #endregion

        #region B9 file and page details

        [Fact]
        public void B9_HandlesTheObjectGraphOfAFileDetail()
        {
            // Id 0 on the file and the font and -5 on the raster page are the ids expected to be
            // replaced; the PDF page's 42 must survive.
            var fileDetail = new LantavoFileDetail { Id = 0, FileType = LantavoFileType.PDF, FileGraphicsEngineError = new LantavoFileGraphicsEngineError() };
            var raster = new LantavoRasterPageDetail { Id = -5, PageIndex = 1, BitsPerSample = 8, Title = "scan" };
            var pdf = new LantavoPdfPageDetail { Id = 42, PageIndex = 2, Title = "plan", Copies = 3 };
            var font = new LantavoFont { Id = 0, Name = "Arial" };
            pdf.Fonts.Add(font);
            raster.PageGraphicsEngineError = new LantavoPageGraphicsEngineError { ExceptionNumber = 17 };
            fileDetail.PageDetails.Add(raster);
            fileDetail.PageDetails.Add(pdf);

            // every id that is zero or negative must end up positive, while 42 is left as it is.
            fileDetail.FixTemporaryIdsOnObjectGraph();
            var visited = new List<object>();
            // only the first callback is used, to record the visit order.
            fileDetail.CallOnObjectGraph(visited.Add, null, null, null);

            Assert.True(fileDetail.Id > 0 && raster.Id > 0 && font.Id > 0);
            Assert.Equal(42, pdf.Id);
            // the walk visits the file, its error, then each page in list order followed by its
            // own error or fonts.
            Assert.Equal(new object[] { fileDetail, fileDetail.FileGraphicsEngineError, raster, raster.PageGraphicsEngineError, pdf, font }, visited);

            // the clone drops its parent but is expected to equal the raster page when compared
            // with true; the original list and parent link stay unchanged.
            LantavoPageDetail clone = raster.DeepCloneWithoutParent();
            Assert.Null(clone.FileDetail);
            Assert.True(clone.ValueEquals(raster, true));
            Assert.Equal(new LantavoPageDetail[] { raster, pdf }, fileDetail.PageDetails);
            Assert.Same(fileDetail, raster.FileDetail);

            // merging a page of the other kind takes over the common values only
            raster.Merge(pdf);
            // page index, title and copies come from the PDF page, while BitsPerSample, which only
            // raster pages have, keeps its 8.
            Assert.Equal(new object[] { 2, "plan", 3, (byte)8 }, new object[] { raster.PageIndex, raster.Title, raster.Copies, raster.BitsPerSample });
        }

        [Fact]
        public void B9_EqualizesAFileDetailWithEachPageKind()
        {
            // builds file 1 with raster page 2 and PDF page 3 holding font 4; only the bits, the
            // font name and the media-box width vary between calls.
            LantavoFileDetail File(byte bits, string font, double width)
            {
                var fileDetail = new LantavoFileDetail { Id = 1 };
                var pdf = new LantavoPdfPageDetail { Id = 3, MediaBox = new LantavoMillimeterRectangle(0, 0, width, 10) };
                pdf.Fonts.Add(new LantavoFont { Id = 4, Name = font });
                fileDetail.PageDetails.Add(new LantavoRasterPageDetail { Id = 2, BitsPerSample = bits });
                fileDetail.PageDetails.Add(pdf);
                return fileDetail;
            }
            // target and source differ in bits (8/1), font (Arial/Helvetica) and media-box width
            // (210/420).
            LantavoFileDetail target = File(8, "Arial", 210), source = File(1, "Helvetica", 420);

            // the raster bits, the font and the PDF media box come from the typed overloads
            target.ValueEqualizeTo(source, null);
            // after equalizing, the comparison with false must find no difference left.
            Assert.True(target.ValueEquals(source, false));
        }

        #endregion

        #region C14 feeder media selection

        /// <summary>
        /// an installed roll feeder 1067 wide whose loaded media has the given id, a Dynamic media
        /// type of loadedMediaType/"std" and size 2 (914, "R914").
        /// </summary>
        private static LantavoFeeder Feeder(string loadedMediaId, string loadedMediaType)
        {
            var feeder = new LantavoFeeder { FeederType = LantavoFeederType.Roll, MaximumWidth = 1067 };
            feeder.Installed.Installed = true;
            feeder.LoadedMedia.MediaIdBidi.MediaId = loadedMediaId;
            feeder.LoadedMedia.MediaTypeBidi.UpdateMode = LantavoUpdateMode.Dynamic;
            feeder.LoadedMedia.MediaTypeBidi.MediaTypeParameter = loadedMediaType;
            feeder.LoadedMedia.MediaTypeBidi.MediaSubTypeParameter = "std";
            feeder.LoadedMedia.MediaSize.Merge(new LantavoMediaSize { Id = 2, X = 914, PrinterSpecificId = "R914" });
            return feeder;
        }

        /// <summary>
        /// three roll sizes with ids 1 to 3; size 2 matches the feeder's loaded size by id, width
        /// and printer id.
        /// </summary>
        private static LantavoMediaSize[] Sizes()
        {
            return new[]
            {
                new LantavoMediaSize { Id = 1, X = 610, PrinterSpecificId = "R610" },
                new LantavoMediaSize { Id = 2, X = 914, PrinterSpecificId = "R914" },
                new LantavoMediaSize { Id = 3, X = 1270, PrinterSpecificId = "R1270" }
            };
        }

        [Fact]
        public void C14_SelectsFeederMediaAndWritesItBack()
        {
            LantavoFeeder feeder = Feeder("43", "matte");
            // media 44 comes in versions 1 and 2
            LantavoMediaInfo media44 = Media(44, "matte");
            // the version of a second Media(44) is added, then renumbered, so media 44 has
            // versions 1 and 2.
            media44.MediaInfoVersions.Add(Media(44, "matte").MediaInfoVersions[0]);
            media44.MediaInfoVersions[1].Id = 2;
            List<LantavoMediaInfoSubset> subsets = Subsets(Media(42, "glossy"), Media(43, "matte"), media44);
            LantavoMediaSize[] sizes = Sizes();

            // the restorables are built from null and true; with them the matte type restricts the
            // choice, unlike the null restorables in the test after this one.
            var info = new LantavoFeederInfo(feeder, subsets, new LantavoFeederInfoMediaRestorables(null, true), sizes);

            // glossy 42 is not selectable; 44 appears once for each version.
            Assert.Equal(new[] { "43", "44", "44" }, info.SelectableMediaInfoSubsets.Select(x => x.Identifier.GetMediaIdAsString()));
            // the selection follows the feeder's loaded id 43.
            Assert.Same(subsets[1], info.SelectedMediaInfoSubset);
            // the 1270 roll is wider than the feeder
            Assert.Equal(new[] { 1, 2 }, info.SelectableSizes.Select(x => x.Id));
            // the selected size is the sizes[1] instance from the catalogue, matched to the loaded
            // size 2.
            Assert.Same(sizes[1], info.SelectedSize);
            Assert.Equal("None", info.Warnings);

            // version 2 and a custom size are written back as selected, not re-selected by the feeder's handlers
            info.SelectedMediaInfoSubset = subsets[3];
            // a negative id marks a custom size that is in no catalogue.
            info.SelectedSize = new LantavoMediaSize { Id = -3, X = 700, Y = 1500 };
            // Cleanup(true) reports true because both the media and the size changed.
            Assert.True(info.Cleanup(true));

            Assert.Equal("44", feeder.LoadedMedia.MediaIdBidi.MediaId);
            // the explicit version-2 choice survives writing back and is not reset to version 1.
            Assert.Same(subsets[3], info.SelectedMediaInfoSubset);
            // the custom size is written with its own values and no printer-specific id.
            Assert.Equal(new object[] { -3, 700d, 1500d, null }, new object[] { feeder.LoadedMedia.MediaSize.Id, feeder.LoadedMedia.MediaSize.X, feeder.LoadedMedia.MediaSize.Y, feeder.LoadedMedia.MediaSize.PrinterSpecificId });
            // the restorables now remember media 44.
            Assert.Equal("44", info.Restorables().SelectedMediaId);
        }

        [Fact]
        public void FeederInfo_FollowsTheFeederUntilCleanup()
        {
            LantavoFeeder feeder = Feeder("43", "matte");
            List<LantavoMediaInfoSubset> subsets = Subsets(Media(43, "matte"), Media(44, "matte"));
            // no restorables are passed here, which is what the first assertion below depends on.
            var info = new LantavoFeederInfo(feeder, subsets, null, Sizes());

            // without restorables a Dynamic media type does not restrict the media
            Assert.False(info.ComplyWithMediaType);
            // while followed, a new loaded id on the feeder moves the selection to media 44.
            feeder.LoadedMedia.MediaIdBidi.MediaId = "44";
            Assert.Same(subsets[1], info.SelectedMediaInfoSubset);

            // same media type and printer id: nothing changed; afterwards the feeder is no longer followed
            Assert.False(info.Cleanup(true));
            // after cleanup a new loaded id no longer moves the selection.
            feeder.LoadedMedia.MediaIdBidi.MediaId = "43";
            Assert.Same(subsets[1], info.SelectedMediaInfoSubset);
        }

        [Fact]
        public void FeederInfo_CustomLoadedSize_GetsItsOwnSelectedSize()
        {
            LantavoFeeder feeder = Feeder("43", "matte");
            // the loaded size becomes a custom 700 by 1000 with id -3.
            feeder.LoadedMedia.MediaSize.Merge(new LantavoMediaSize { Id = -3, X = 700, Y = 1000 });

            var info = new LantavoFeederInfo(feeder, Subsets(Media(43, "matte")), null, Sizes());

            // the custom loaded size is not among the catalogue sizes, yet it is selected with its
            // own id and dimensions.
            Assert.DoesNotContain(info.SelectedSize, info.SelectableSizes);
            Assert.Equal(new[] { -3d, 700, 1000 }, new[] { info.SelectedSize.Id, info.SelectedSize.X, info.SelectedSize.Y });
        }

        #endregion
    }
}
