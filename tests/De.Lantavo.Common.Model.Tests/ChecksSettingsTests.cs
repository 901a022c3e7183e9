/*
 * Exercises the model's validation checks, check preferences, font entries and the HPGL, stamp,
 * label, email, hot-folder, setup-string, finishing and cost-tracking settings, asserting how each
 * computes results, compares, copies, merges or serializes. Every test builds its own objects, so
 * tests share no state. The one shared helper, RoundTrip, serializes a value through
 * DataContractSerializer in memory and returns both the read-back copy and the written XML. Order
 * matters in several tests: checks join a named collection before their results are read, since
 * the collection's name prefixes each result string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using De.Lantavo.Common.Model;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    public class ChecksSettingsTests
    {
        /// <summary>
        /// Writes a value with the DataContractSerializer and reads it back.
        /// </summary>
        private static T RoundTrip<T>(T value, out string xml)
        {
            // The serializer is built for the declared type T, so the read-back object is cast
            // back to that same type.
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // The XML is captured from the bytes before reading back, so callers can assert
                // what the stored form does or does not contain, such as a password in plain text.
                xml = Encoding.UTF8.GetString(stream.ToArray());
                // Rewinding is required: after WriteObject the stream sits at its end and
                // ReadObject would find nothing to read.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        #region B10 simple checks

        [Fact]
        public void B10_ReportsAClippedPage()
        {
            var check = LantavoSimpleCheckFactory.CreateSimpleCheckPageClipping();
            // Adding the check to a named collection before it runs makes "Area 1" the prefix of
            // its result string and lets the collection's Result follow the check.
            var checks = new LantavoSimpleCheckCollection("Area 1") { check };
            check.Enabled = true;
            // The border holds a negative right edge, so AreAllNullOrPositive is false and the
            // function returns Failed.
            check.Data = new LantavoMillimeterBorderPlain { Left = 5, Top = 0, Right = -2, Bottom = 1 };
            check.Function = border => border.AreAllNullOrPositive ? LantavoSimpleCheckResult.Ok : LantavoSimpleCheckResult.Failed;

            check.Update();

            // Although the function returns Failed, the enabled check reports Error and the
            // collection takes it on; the border is listed in the order T, L, B, R, so Top 0, Left
            // 5, Bottom 1, Right -2 reads "(T:0, L:5, B:1, R:-2)".
            Assert.Equal(LantavoSimpleCheckResult.Error, check.Result);
            Assert.Equal("Error: Area 1: Page clipping-(T:0, L:5, B:1, R:-2)", check.ResultString);
            Assert.Equal("_JobValidation_PageClipping_Error", check.ResultInformation.LocalizationKey);
            Assert.Equal(LantavoSimpleCheckResult.Error, checks.Result);

            // Disabling turns the same check back to OK without another Update: the border suffix
            // and the result information disappear and the collection returns to Ok.
            check.Enabled = false;

            Assert.Equal("OK: Area 1: Page clipping", check.ResultString);
            Assert.False(check.HasResultInformation);
            Assert.Equal(LantavoSimpleCheckResult.Ok, checks.Result);

            // A new check runs until it is disabled.
            var fresh = LantavoSimpleCheckFactory.CreateSimpleCheckMissingFonts();
            // The fresh check was neither enabled explicitly nor added to a collection, yet its
            // ResultBase shows through unchanged as Result.
            fresh.ResultBase = LantavoSimpleCheckResult.Warning;
            Assert.Equal(LantavoSimpleCheckResult.Warning, fresh.Result);
        }

        [Fact]
        public void SimpleCheck_IgnoredWarningBecomesInfo()
        {
            var check = LantavoSimpleCheckFactory.CreateSimpleCheckMissingFonts();
            // The collection is kept only as owner of the check, which supplies the "Page 1"
            // prefix of the result string.
            new LantavoSimpleCheckCollection("Page 1") { check };
            check.Enabled = true;
            check.ResultBase = LantavoSimpleCheckResult.Warning;

            Assert.True(check.CanIgnoreWarning);

            // Ignoring turns the Warning into Info with an "Ignored:" prefix and drops the result
            // information.
            check.IgnoreWarning = true;

            Assert.Equal(LantavoSimpleCheckResult.Info, check.Result);
            Assert.Equal("Ignored: Page 1: Missing fonts", check.ResultString);
            Assert.Null(check.ResultInformation);
        }

        #endregion

        #region C5 preferences

        [Fact]
        public void C5_FiltersEnabledChecksByPreferences()
        {
            var preferences = new LantavoPreferenceCollection();
            var checks = new LantavoSimpleCheckCollection("Area 1");
            // The enabled view is built over still empty collections; the assertions below show
            // that it reflects preferences and checks added afterwards.
            var enabledChecks = new LantavoEnabledSimpleCheckCollection(checks, preferences, true);
            var switchedOff = new List<bool>();
            // The image-clipping preference starts off and records each change of its value in
            // switchedOff through the callback; the other two preferences pass no callback.
            preferences.Add(LantavoPreferenceFactory.CreateSimpleCheckImageClippingPreference(false, switchedOff.Add));
            preferences.Add(LantavoPreferenceFactory.CreateSimpleCheckPageClippingPreference(true, null));
            preferences.Add(LantavoPreferenceFactory.CreateSimpleCheckMediaFixedPreference(true, null));
            var imageClipping = LantavoSimpleCheckFactory.CreateSimpleCheckImageClipping();
            var pageClipping = LantavoSimpleCheckFactory.CreateSimpleCheckPageClipping();
            var mediaFixed = LantavoSimpleCheckFactory.CreateSimpleCheckMediaFixed();
            checks.Add(imageClipping);
            checks.Add(pageClipping);
            checks.Add(mediaFixed);

            imageClipping.ResultBase = LantavoSimpleCheckResult.Failed;
            pageClipping.ResultBase = LantavoSimpleCheckResult.Ok;
            mediaFixed.ResultBase = LantavoSimpleCheckResult.Info;

            // Preferences are looked up by the type of the check they control.
            var pageClippingPreference = preferences.GetValue(typeof(LantavoSimpleCheckPageClipping));
            Assert.Equal("Page clipping", pageClippingPreference.DisplayName);
            Assert.Equal("_JobValidationPreference_PageClipping_Name", pageClippingPreference.LocalizationKey);
            Assert.Equal("Page clipping (LantavoSimpleCheckPageClipping) is enabled", pageClippingPreference.ResultString);
            // Added after its preference, the image-clipping check is already disabled by it.
            Assert.False(imageClipping.Enabled);
            // Only the media-fixed check is listed: image clipping is switched off, and page
            // clipping, whose result is Ok, does not appear although its preference is on.
            Assert.Equal(new LantavoSimpleCheckBase[] { mediaFixed }, enabledChecks);
            Assert.Equal(LantavoSimpleCheckResult.Info, enabledChecks.Result);
            // An Info result reads "Ignored:", the same prefix an ignored warning gets.
            Assert.Equal("Ignored: Area 1: Media fixed", enabledChecks.ResultString);

            preferences.GetValue(typeof(LantavoSimpleCheckImageClipping)).Enabled = true;
            // Switching the preference on reports the new value exactly once through its callback.
            Assert.Equal(new[] { true }, switchedOff);
        }

        #endregion

        #region B12 fonts

        [Fact]
        public void B12_ParsesFontStrings()
        {
            // The three-word form: weight, style and stretch, where a named weight or style wins over Normal.
            var parsed = LantavoFontEntry.ParseFontString("ADOBE#Arial,Bold Italic Normal");
            // The entry's properties are the parsed "Medium" joined by the delimiter to the three
            // parsed words, and the name keeps its part before '#'.
            var entry = new LantavoFontEntry
            {
                Name = parsed.Item2,
                FontProperties = LantavoFontEntry.ParseFontProperty("Medium") + LantavoFontEntry.FONT_PROPERTIES_DELIMITER + parsed.Item3
            };

            // The part before the comma becomes the name and the three words after it become
            // tab-separated properties.
            Assert.Equal("ADOBE#Arial", parsed.Item2);
            Assert.Equal("Bold\tItalic\tNormal", parsed.Item3);
            // The match ignores case and the part before '#' of the stored name, and the extra
            // leading property part does not stop it.
            Assert.True(LantavoFontEntry.IsFontIdentical(entry, "arial", "bold\titalic\tnormal"));

            // a substituted font: the replacement name is taken over and compared case-sensitively
            var font = new LantavoFont { Name = "Arial", ReplaceFontName = "Helvetica" };
            var copy = new LantavoFont();
            // ValueEqualizeTo copies the replacement name along with the other values.
            copy.ValueEqualizeTo(font, null);
            Assert.Equal("Helvetica", copy.ReplaceFontName);
            Assert.True(copy.ValueEquals(font, true));
            // Only the case differs now, which is enough for ValueEquals to report a difference.
            copy.ReplaceFontName = "helvetica";
            Assert.False(copy.ValueEquals(font, true));
        }

        [Fact]
        public void FontStrings_WithoutOneCommaAreAllName_AndIdenticalFontsNeedNameAndProperties()
        {
            var entry = new LantavoFontEntry { Name = "ADOBE#Arial", FontProperties = LantavoFontEntry.ParseFontProperty("Bold") };

            // With two commas the whole string is taken as the name, the properties fall back to
            // Normal three times, and Item1 is still true.
            Assert.Equal(Tuple.Create(true, "A,B,C", "Normal\tNormal\tNormal"), LantavoFontEntry.ParseFontString("A,B,C"));
            // A matching name with other properties is not identical.
            Assert.False(LantavoFontEntry.IsFontIdentical(entry, "Arial", LantavoFontEntry.ParseFontProperty("Italic")));
            // The part before '#' alone does not match the name.
            Assert.False(LantavoFontEntry.IsFontIdentical(entry, "ADOBE", LantavoFontEntry.ParseFontProperty("Bold")));
        }

        #endregion

        #region B13 HPGL

        [Fact]
        public void B13_ValidatesComparesAndAppliesHpglSettings()
        {
            var preset = new LantavoHpglPreset();
            preset.Setting.Merge = true;
            // Pen 2 is added first, so after copying, the second pen in the list is pen 1.
            preset.Setting.HpglPens.Add(new LantavoHpglPen { PenNumber = 2, Width = 0.35, Color = new LantavoRgbColorValue(0, 0, 255) });
            preset.Setting.HpglPens.Add(new LantavoHpglPen { PenNumber = 1, Width = 0.5, Color = new LantavoRgbColorValue(255, 0, 0) });
            var copy = new LantavoHpglSetting();
            // CopyContentFrom keeps the pen order, which the index-based comparison below depends
            // on.
            copy.CopyContentFrom(preset.Setting);

            Assert.True(preset.Setting.IsValid());
            Assert.True(copy.ContentEquals(preset.Setting));
            Assert.True(copy.HpglPens[1].CompareWith(copy.HpglPens[0]) < 0);

            // A single negative pen width makes the whole setting invalid and breaks content
            // equality with the preset.
            copy.HpglPens[0].Width = -1;
            Assert.False(copy.IsValid());
            Assert.False(copy.ContentEquals(preset.Setting));

            // Starting from an all-mixed multi-selection, applying the preset fills every value,
            // so nothing stays mixed and the content matches the preset's setting.
            var unitary = LantavoUnitaryHpglSetting.CreateNonUnitary();
            preset.ApplySettingTo(unitary);

            Assert.False(unitary.AnythingNonUnitary());
            Assert.True(unitary.HasSameContent(preset.Setting));
        }

        #endregion

        #region B11 labels and stamps

        [Fact]
        public void B11_ComparesAndCopiesStampsAndTechnicalLabels()
        {
            var preset = new LantavoStampPreset { DisplayName = "Draft" };
            // A new preset's setting has no content until a value such as the text is set.
            Assert.False(preset.Setting.HasContent);
            preset.Setting.TextContent = "DRAFT";
            preset.Setting.Border.Left = 3;
            var copy = new LantavoStampPreset { DisplayName = "Other name" };

            // CopyContentFrom reports true, and the copy's content then equals the preset's apart
            // from the case change made below.
            Assert.True(copy.CopyContentFrom(preset, true));

            // The text compares ignoring case in ContentEquals only.
            copy.Setting.TextContent = "draft";
            Assert.True(copy.Setting.HasContent);
            Assert.True(copy.ContentEquals(preset));
            Assert.False(copy.Setting.ValueEquals(preset.Setting, true));

            // The position of a technical label counts only once it shows a field.
            var label = new LantavoTechnicalLabel { LabelFields = LantavoTechnicalLabelFields.None, Position = (LantavoLabelPosition)1 };
            // The copy constructor takes over the label, and then only the position is changed.
            var other = new LantavoTechnicalLabel(label) { Position = (LantavoLabelPosition)2 };
            // The positions differ, but with no field shown the labels still count as equal.
            Assert.True(label.ContentEquals(other));
            label.LabelFields = (LantavoTechnicalLabelFields)1;
            // CopyContentFrom makes the labels equal again, position included.
            other.CopyContentFrom(label);
            Assert.True(label.ValueEquals(other, false));
            other.Position = (LantavoLabelPosition)2;
            Assert.False(label.ContentEquals(other));
        }

        #endregion

        #region B14 preview requests

        [Fact]
        public void B14_AdjustsTheStampForPreview()
        {
            // The stamp's image path is relative and the stamp scales with its image.
            var stamp = new LantavoStampSetting { ImagePath = "logos\\lantavo.png", ScaleWithImage = true };
            // Apart from the stamp, the arguments are nulls, defaults and fixed sizes that this
            // test does not assert on.
            var container = new LantavoTilePreviewFilterContainer(null, null, "scanner.icc", stamp, null, null, 0.5, default(LantavoRotation), new LantavoMillimeterRectangle(0, 0, 210, 297), default(LantavoColorMode), new LantavoJobFile());

            // The adjusted stamp is a separate object: its path is resolved through the provider,
            // ScaleWithImage is off and ScalePositionWithImage on, while the job's stamp keeps its
            // own values.
            var adjusted = container.AdjustStampForPreview(new TestStampPresetProvider());

            Assert.Equal("C:\\Stamps\\logos\\lantavo.png", adjusted.ImagePath);
            Assert.False(adjusted.ScaleWithImage);
            Assert.True(adjusted.ScalePositionWithImage);
            // The job's own stamp is left as it is; without a provider the path stays unresolved.
            Assert.True(stamp.ScaleWithImage);
            Assert.Equal("logos\\lantavo.png", container.AdjustStampForPreview(null).ImagePath);

            // The output file name joins the tile's name and extension with a dot, so "tile_0_0"
            // and "png" give "tile_0_0.png".
            var tile = new De.Lantavo.GraphicsEngine.LantavoGffPreviewTile(new LantavoPixelRectangle(0, 0, 256, 256), 0.5, "tile_0_0", "png");
            Assert.Equal("tile_0_0.png", tile.OutputFileName);
        }

        private class TestStampPresetProvider : TestListEntryProvider<LantavoStampPreset>, ILantavoStampPresetProvider
        {
            /// <summary>
            /// Resolves a stamp image by putting a fixed root folder in front of the relative
            /// subpath, so the adjusted path can be checked exactly.
            /// </summary>
            public string ResolveImagePath(string imageSubpathName)
            {
                return "C:\\Stamps\\" + imageSubpathName;
            }
        }

        #endregion

        #region C10 email print

        [Fact]
        public void C10_KeepsEmailPrintSettings()
        {
            var setting = new LantavoEmailPrintSetting();

            // A new setting starts on port 110 with default keyword texts and stays invalid until
            // server, user name and address are filled in.
            Assert.Equal(110, setting.PortNumber);
            Assert.Equal("Pages", setting.EmailSendCustomKeywordDictionary[LantavoEmailSendCustomKeyword.Pages].Value);
            Assert.False(setting.IsValid());

            setting.ServerName = "mail.example.com";
            setting.UserName = "printer";
            setting.EmailAddress = "printer@example.com";
            Assert.True(setting.IsValid());

            // For IMAP over SSL, GetDefaultPort gives 993, the well-known port for that pair.
            setting.ServerType = LantavoEmailSendServerType.IMAP;
            setting.ConnectionSecurityType = LantavoEmailSendConnectionSecurityType.SSL;
            setting.PortNumber = LantavoEmailPrintSetting.GetDefaultPort(setting.ServerType, setting.ConnectionSecurityType);
            Assert.Equal(993, setting.PortNumber);
            // The IMAP setting is invalid again until it has an inbox folder and a password.
            Assert.False(setting.IsValid());
            setting.InboxFolder = LantavoEmailPrintSetting.GetDefaultInboxFolder(setting.ServerType);
            setting.Password = "s3cret";
            Assert.True(setting.IsValid());

            // The password does not appear as plain text in the written XML, yet reads back
            // unchanged, and the read-back setting equals the original.
            var readBack = RoundTrip(setting, out var xml);

            Assert.DoesNotContain("s3cret", xml);
            Assert.Equal("s3cret", readBack.Password);
            Assert.True(readBack.ContentEquals(setting));
            var copy = new LantavoEmailPrintSetting();
            // CopyContent gives a copy that ValueEquals accepts as equal to the source.
            copy.CopyContent(setting);
            Assert.True(copy.ValueEquals(setting, false));
        }

        #endregion

        #region C11 hot folder

        [Fact]
        public void C11_KeepsHotFolderSettings()
        {
            var preset = new LantavoHotFolderPreset();
            var setting = preset.Setting;
            // A new hot-folder preset's setting is invalid until folder, user name and password
            // are all set.
            Assert.False(setting.IsValid());
            setting.Folder = "\\\\server\\scans";
            setting.Username = "scanner";
            setting.Password = "pa55";
            Assert.True(setting.IsValid());

            var readBack = RoundTrip(setting, out var xml);

            // As with the email setting, the password is not written as plain text but still reads
            // back.
            Assert.DoesNotContain("pa55", xml);
            Assert.Equal("pa55", readBack.Password);
            var copy = new LantavoHotFolderSetting();
            copy.CopyContent(setting);
            Assert.True(copy.ContentEquals(setting));
            // The password takes part in ContentEquals, so changing it alone breaks equality.
            copy.Password = "other";
            Assert.False(copy.ContentEquals(setting));
        }

        #endregion

        #region C13 multi-selection settings

        [Fact]
        public void C13_MarksMixedValuesOfASelection()
        {
            // Only the second area merges HPGL, so Merge is mixed across the pair.
            var first = new LantavoJobArea { HpglSetting = new LantavoHpglSetting() };
            var second = new LantavoJobArea { HpglSetting = new LantavoHpglSetting { Merge = true } };
            var areas = new[] { first, second };
            foreach (var area in areas)
            {
                // Both areas share the panel mode, so only the horizontal count differs.
                area.PanelSetting.HorizontalPanelMode = LantavoPanelMode.SpecifyHorizontalCount;
            }
            first.PrintSetting.NestingMode = LantavoNestMode.Nest2Up;
            second.PrintSetting.NestingMode = LantavoNestMode.Off;
            first.PanelSetting.HorizontalCount = 2;
            second.PanelSetting.HorizontalCount = 3;
            first.PlacementSetting.AnchorRoll = LantavoAnchorRoll.Inside;
            second.PlacementSetting.AnchorRoll = LantavoAnchorRoll.Outside;

            // Each Calculate call folds the selection into one multi-selection value; a mixed
            // value is marked as NestNone, NonUnitaryHorizontalCount, NonUnitary or null, and the
            // matching accessor then returns null instead of a whole setting.
            var print = areas.CalculateUnitaryPrintSetting();
            var panel = LantavoJobItemHelperStatic.CalculateUnitaryPanelSetting(areas);
            var placement = LantavoJobItemHelperStatic.CalculateUnitaryPlacementSettingForUpdate(areas);
            var hpgl = LantavoJobItemHelperStatic.CalculateUnitaryHpglSetting(areas);

            Assert.Equal(LantavoNestMode.NestNone, print.NestingMode);
            Assert.Null(print.PrintSetting());
            Assert.Equal(LantavoUnitaryPanelSetting.NonUnitaryHorizontalCount, panel.HorizontalCount);
            Assert.Null(panel.PanelSetting());
            Assert.Equal(LantavoAnchorRoll.NonUnitary, placement.AnchorRoll);
            Assert.Null(placement.PlacementSetting());
            Assert.Null(hpgl.Merge);
            Assert.Null(hpgl.HpglSetting());

            // Once the values agree, each multi-selection gives back a whole setting, even where
            // values its mode does not use (save-paper-cut without nesting, borders on a roll) differ.
            first.PrintSetting.NestingMode = LantavoNestMode.Off;
            first.PrintSetting.SavePaperCut = true;
            second.PanelSetting.HorizontalCount = 2;
            second.PlacementSetting.AnchorRoll = LantavoAnchorRoll.Inside;
            first.PlacementSetting.Border.Left = 5;
            second.PlacementSetting.Border.Left = 10;
            // The first area keeps its default Merge, and false on the second makes the two agree.
            second.HpglSetting.Merge = false;

            // With all values agreeing, each accessor returns a whole setting that carries the
            // shared value.
            Assert.Equal(LantavoNestMode.Off, areas.CalculateUnitaryPrintSetting().PrintSetting().NestingMode);
            Assert.Equal(2, LantavoJobItemHelperStatic.CalculateUnitaryPanelSetting(areas).PanelSetting().HorizontalCount);
            placement = LantavoJobItemHelperStatic.CalculateUnitaryPlacementSettingForUpdate(areas);
            // The placement matches the first area's, though the two left borders are 5 and 10.
            Assert.True(placement.HasSameContent(first.PlacementSetting));
            Assert.Equal(LantavoAnchorRoll.Inside, placement.PlacementSetting().AnchorRoll);
            Assert.True(LantavoJobItemHelperStatic.CalculateUnitaryHpglSetting(areas).HpglSetting().ContentEquals(first.HpglSetting));

            // A new area has no HPGL, PS or print-quality setting: it makes HPGL mixed and the
            // others are computed without it.
            var withNewArea = new[] { first, second, new LantavoJobArea() };
            Assert.Null(LantavoJobItemHelperStatic.CalculateUnitaryHpglSetting(withNewArea).HpglSetting());
            Assert.Null(withNewArea.CalculateUnitaryPsSetting().PsSetting());
            // Unlike HPGL and PS, print quality still yields a value with the new area in the
            // selection.
            Assert.NotNull(LantavoJobItemHelperStatic.CalculateUnitaryPrintQualitySetting(withNewArea));
        }

        [Fact]
        public void Finishing_ResolvesItsFoldingOnce()
        {
            var foldings = new CountingFoldingPresetProvider();
            var providers = new LantavoProviders { FoldingPresetProvider = foldings };
            var foldingChanges = 0;

            var finishing = new LantavoFinishing(7, LantavoExitTrayLocation.MainStacker, providers);
            finishing.PropertyChanged += (sender, e) => { if (e.PropertyName == LantavoFinishing.FoldingPropertyName) foldingChanges++; };
            // The test expects two lookups in all and a single Folding change event for the new id
            // 8; the handler is attached only after construction.
            finishing.FoldingId = 8;

            Assert.Equal(2, foldings.Lookups);
            Assert.Equal(1, foldingChanges);
            Assert.Equal(8, finishing.Folding.Id);
        }

        /// <summary>
        /// Hands out a new copy of a folding preset on each lookup, as the provider contract says.
        /// </summary>
        private class CountingFoldingPresetProvider : TestListEntryProvider<LantavoFoldingPreset>, ILantavoListEntryProvider<LantavoFoldingPreset>
        {
            /// <summary>
            /// Counts lookups so the test can see how often the finishing resolves its folding.
            /// </summary>
            public int Lookups { get; private set; }

            /// <summary>
            /// The method hides the base one with new; because the class names the interface again,
            /// calls through the interface map to this method, so those lookups are counted.
            /// </summary>
            public new LantavoFoldingPreset FindActiveListEntryById(int id)
            {
                Lookups++;
                return new LantavoFoldingPreset { Id = id, IsActive = true };
            }
        }

        #endregion

        #region C16 setup strings

        [Fact]
        public void C16_ParsesSetupStrings()
        {
            var data = new LantavoSetupStringData();
            // Spaces around '=' are allowed, a quoted value keeps its spaces, and "--" starts a
            // comment for the rest of the line.
            data.ParseParameter("/Color = red /File=\"C:\\a b\\c.pdf\" /A=\"x\"y -- comment /Ignored=1");

            // GetTempFileName creates an empty file, and the finally block removes it even when
            // parsing throws.
            var path = Path.GetTempFileName();
            try
            {
                // A line may hold several parameters, and a parameter with nothing after '=' is
                // still kept with an empty value.
                File.WriteAllLines(path, new[] { "/COPIES=2", "/color=blue /Empty=" });
                data.ParseFile(path);
            }
            finally
            {
                File.Delete(path);
            }

            // "A" is rejected (text after the closing quote), "Ignored" is in the comment, and
            // "color" from the file overwrites "Color".
            Assert.Equal(4, data.Count());
            // Lookups ignore case: "COLOR", "file" and "Copies" find keys written as color, File
            // and COPIES.
            Assert.Equal("blue", data.GetValue("COLOR"));
            Assert.Equal("C:\\a b\\c.pdf", data.GetValue("file"));
            Assert.True(data.TryGetValue("Copies", out var copies));
            Assert.Equal("2", copies);
            Assert.True(data.ContainsKey("empty"));

            // Keys that differ only in case, as deserialized data can hold, are told apart exactly.
            data.SetupStringKeyValues.Add(new LantavoSetupStringKeyValue { Key = "COLOR", Value = "green" });
            // With two keys differing only in case, GetValue returns the value stored under
            // exactly "COLOR" rather than the earlier parsed one.
            Assert.Equal("green", data.GetValue("COLOR"));

            // The same entries under another owner are equal when ids are ignored.
            var first = new LantavoSetupStringData();
            first.ParseParameter("/Copies=2");
            var second = new LantavoSetupStringData();
            second.ParseParameter("/Copies=2");
            Assert.True(first.ValueEquals(second, true));
        }

        #endregion

        #region C15 cost tracking

        [Fact]
        public void C15_MergesCostTrackingData()
        {
            // The casts give three distinct colorant values without relying on named members.
            var cyan = (LantavoColorantColor)1;
            var magenta = (LantavoColorantColor)2;
            var yellow = (LantavoColorantColor)3;
            var current = new LantavoCostTrackingData { Id = 7, Coverage = 0.1 };
            current.PlaneCoverages.Add(new LantavoPlaneCoverage { PlaneColor = cyan, Coverage = 0.2 });
            current.PlaneCoverages.Add(new LantavoPlaneCoverage { PlaneColor = magenta, Coverage = 0.3 });
            // Held to show that merging updates a matching plane coverage in place instead of
            // replacing it.
            var kept = current.PlaneCoverages[1];
            var printed = new DateTime(2026, 1, 2);
            var update = new LantavoCostTrackingData { Id = 9, Coverage = 0.5, LastPrintedAt = printed };
            update.PlaneCoverages.Add(new LantavoPlaneCoverage { PlaneColor = magenta, Coverage = 0.6 });
            update.PlaneCoverages.Add(new LantavoPlaneCoverage { PlaneColor = yellow, Coverage = 0.7 });

            // Merge keeps current's Id but takes Coverage and LastPrintedAt from update, and
            // matches plane coverages by PlaneColor: cyan is removed, magenta goes from 0.3 to 0.6
            // and yellow is added with 0.7.
            current.Merge(update);

            Assert.Equal(7, current.Id);
            Assert.Equal(0.5, current.Coverage);
            Assert.Equal(printed, current.LastPrintedAt);
            // Cyan is gone, magenta keeps its object with the new coverage, yellow is a new object
            // that belongs to current, not to update.
            Assert.Equal(new[] { magenta, yellow }, current.PlaneCoverages.Select(x => x.PlaneColor));
            Assert.Same(kept, current.PlaneCoverages[0]);
            Assert.Equal(0.6, kept.Coverage);
            Assert.Equal(0.7, current.PlaneCoverages[1].Coverage);
            Assert.Same(current, current.PlaneCoverages[1].CostTrackingData);
            Assert.Same(update, update.PlaneCoverages[1].CostTrackingData);
        }

        #endregion
    }
}
