/*
 * Covers print-quality filter chains and presets, adaptive black and white points computed from
 * histograms, scan and file-output presets, confirm-on-submission comparison, ICC and PostScript
 * settings, and colour-value arithmetic. Small helpers build the shared inputs: a colour
 * print-quality setting with its filters already created, a three-channel histogram with two
 * occupied levels per channel, and a black/white-point filter with both points adaptive. Each test
 * creates fresh objects. Equality is checked with ContentEquals or ValueEquals under a given
 * colour mode, colour space or handling, because which chains and values count depends on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using De.Lantavo.Common;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    /// <summary>
    /// Jobs C6-C9, C12 and C17: filter chains, print and scan quality, adaptive black and white
    /// points, file output, ICC and PostScript settings, colour values.
    /// </summary>
    public class FilterQualityTests
    {
        #region helpers

        private static LantavoPrintQualitySetting ColorSetting(LantavoColorManagementColorSpace colorSpace)
        {
            var setting = new LantavoPrintQualitySetting { ColorMode = LantavoColorMode.Color, ColorManagementColorSpace = colorSpace };
            // Filters must exist before any chain is read or compared, so they are created right
            // after mode and colour space are set.
            setting.CreateFilters();
            return setting;
        }

        private static Dictionary<byte, int> Levels(byte dark, byte light)
        {
            // Two equally filled levels of 5000 pixels each, 10000 pixels per channel.
            return new Dictionary<byte, int> { { dark, 5000 }, { light, 5000 } };
        }

        private static LantavoHistogramRgb Histogram()
        {
            // 10000 pixels per channel: the threshold of 1/10000 is one pixel, so the first and
            // the last occupied level are the points.
            var histogram = new LantavoHistogramRgb();
            // Each channel uses a different pair of levels so per-channel and neutral results can
            // be told apart.
            histogram.RedChannel.SetHistogramData(Levels(20, 240));
            histogram.GreenChannel.SetHistogramData(Levels(30, 220));
            histogram.BlueChannel.SetHistogramData(Levels(40, 200));
            return histogram;
        }

        /// <summary>
        /// Both points are adaptive; colorized decides whether each channel gets its own value or
        /// all get a neutral one.
        /// </summary>
        private static LantavoFilterBlackWhitePoint AdaptiveFilter(bool colorized)
        {
            var filter = new LantavoFilterBlackWhitePoint();
            filter.BlackPoint.IsAdaptive = true;
            filter.WhitePoint.IsAdaptive = true;
            filter.BlackPoint.IsColorized = colorized;
            filter.WhitePoint.IsColorized = colorized;
            return filter;
        }

        #endregion

        #region C6 filter chains

        [Fact]
        public void C6_CreatesFilterChainsPerColorSpace()
        {
            var setting = ColorSetting(LantavoColorManagementColorSpace.Rgb);

            // Every chain gets its filters; the black and white points follow the colour space.
            Assert.NotNull(setting.FilterChainBlack.SharpSmooth);
            Assert.Equal(128, setting.FilterChainLab.BlackWhitePoint.WhitePoint.Value.Value2);

            // A copy is equal; in Color with Rgb only the RGB chain counts.
            var copy = new LantavoPrintQualitySetting(setting);
            // In Color with Rgb a change to the Lab chain goes unnoticed, while one to the RGB
            // chain makes the settings differ.
            copy.FilterChainLab.GammaAdjust.Brightness = 0.3;
            Assert.True(setting.ContentEquals(copy));
            copy.FilterChainRgb.GammaAdjust.Brightness = 0.3;
            Assert.False(setting.ContentEquals(copy));

            // An adaptive point needs a calculation once its calculated value is cleared.
            setting.FilterChainRgb.BlackWhitePoint.BlackPoint.IsAdaptive = true;
            // Right after IsAdaptive is set no calculation is asked for; BlackWhite stays false
            // even after clearing, as its check does not look at the changed RGB point.
            Assert.False(setting.NeedAdaptiveCalculation(LantavoColorMode.Color));
            setting.ClearCalculatedAdaptiveValues();
            Assert.True(setting.NeedAdaptiveCalculation(LantavoColorMode.Color));
            Assert.False(setting.NeedAdaptiveCalculation(LantavoColorMode.BlackWhite));
        }

        [Theory]
        [InlineData(LantavoColorMode.GrayScale, false)]
        [InlineData(LantavoColorMode.BlackWhite, true)]
        [InlineData(LantavoColorMode.Hightlight, true)]
        public void ContentEquals_ComparesTheChainsOfTheColorMode(LantavoColorMode colorMode, bool grayChainCounts)
        {
            // GrayScale compares the black chain, BlackWhite the gray chain, Hightlight all five.
            var setting = ColorSetting(LantavoColorManagementColorSpace.Rgb);
            setting.ColorMode = colorMode;
            var copy = new LantavoPrintQualitySetting(setting);
            // Only the gray chain is changed, so the result shows whether the mode compares it.
            copy.FilterChainGray.ModifyMonochrome.Invert = true;

            Assert.Equal(!grayChainCounts, setting.ContentEquals(copy));
        }

        [Fact]
        public void FilterChains_OfAnotherColorSpaceAreNeverEqual()
        {
            var rgb = new LantavoPrintFilterChainRgb().CreateFilters(LantavoColorManagementColorSpace.Rgb);
            var gray = new LantavoPrintFilterChainGray().CreateFilters(LantavoColorManagementColorSpace.Rgb);

            // Chains of different types are never equal even when built for the same colour space;
            // a null chain compares unequal, and CopyContentFrom with null as second argument
            // returns null.
            Assert.False(rgb.ValueEquals(gray, true));
            Assert.False(rgb.ContentEquals(gray));
            Assert.False(LantavoFilterChain.FilterChainContentEquals(rgb, null));
            Assert.Null(LantavoFilterChain.CopyContentFrom(rgb, null));
        }

        [Fact]
        public void CopyContentFrom_JobReconstructionKeepsTheColorMode()
        {
            var source = ColorSetting(LantavoColorManagementColorSpace.Lab);
            source.FilterChainLab.GammaAdjust.Contrast = 0.5;
            var target = new LantavoPrintQualitySetting { ColorMode = LantavoColorMode.GrayScale };

            // Job reconstruction copies the filters, here the Lab contrast 0.5, but keeps the
            // target's GrayScale mode; a copy from a template takes everything, so both settings
            // become equal.
            target.CopyContentFrom(source, LantavoCopyContentMode.DuringJobReconstruction);
            Assert.Equal(LantavoColorMode.GrayScale, target.ColorMode);
            Assert.Equal(0.5, target.FilterChainLab.GammaAdjust.Contrast);

            target.CopyContentFrom(source, LantavoCopyContentMode.FromTemplate);
            Assert.True(target.ContentEquals(source));
        }

        #endregion

        #region C7 print-quality presets

        [Fact]
        public void C7_AppliesPrintQualityPresetAndFindsItFitting()
        {
            var preset = new LantavoPrintQualityPreset { PrintModeTagId = 5 };
            preset.IccSetting.RgbInputProfileId = 3;
            preset.FilterChainRgb.GammaAdjust.Brightness = 0.2;
            preset.FilterChainLab.GammaAdjust.Brightness = 0.2;

            var setting = new LantavoPrintQualitySetting { ColorMode = LantavoColorMode.Color };
            // Applying copies the ICC values and gives the setting new chain objects instead of
            // sharing the preset's.
            preset.ApplySettingTo(setting);

            Assert.Equal(3, setting.IccSetting.RgbInputProfileId);
            Assert.NotSame(preset.FilterChainRgb, setting.FilterChainRgb);
            // IsFitting also needs the print-mode tag id to match, so 5 fits and 6 does not.
            Assert.True(preset.IsFitting(setting, 5));
            Assert.False(preset.IsFitting(setting, 6));

            // The multi-selection shows the brightness the Rgb and Lab chains share.
            setting.ColorManagementColorSpace = LantavoColorManagementColorSpace.Rgb;
            var unitary = new LantavoUnitaryPrintQualitySetting();
            unitary.Update(setting, LantavoColorMode.Color);
            Assert.Equal(0.2, unitary.Brightness);

            // A preset taken back from a job area keeps its values but no calculated adaptive value.
            var jobArea = new LantavoJobArea { PrintQualitySetting = setting };
            jobArea.PrintModeIdentifier.TagId = 7;
            // Marking the point adaptive here does not make the area's setting ask for a
            // calculation.
            setting.FilterChainRgb.BlackWhitePoint.BlackPoint.IsAdaptive = true;
            // Extraction takes tag id 7 from the area's print-mode identifier and the ICC and
            // filter values from its setting; the preset's adaptive point loses its calculated
            // value while the area's keeps it.
            var extracted = LantavoPrintQualityPreset.ExtractPrintQualityPreset(jobArea);
            Assert.Equal(new[] { 7, 3 }, new[] { extracted.PrintModeTagId, extracted.IccSetting.RgbInputProfileId });
            Assert.Equal(0.2, extracted.FilterChainRgb.GammaAdjust.Brightness);
            Assert.False(setting.FilterChainRgb.BlackWhitePoint.NeedAdaptiveCalculation());
            Assert.True(extracted.FilterChainRgb.BlackWhitePoint.NeedAdaptiveCalculation());
        }

        [Fact]
        public void UnitaryPrintQuality_ReadsTheChainOfTheEffectiveColorMode()
        {
            // Gray reads the black chain and GrayPlain the gray chain; a colour space other than
            // Lab or Rgb leaves every value open.
            var setting = new LantavoPrintQualitySetting { ColorManagementColorSpace = LantavoColorManagementColorSpace.Cmyk };
            setting.CreateFilters();
            // Invert is set only in the gray chain, so GrayPlain gives true, Gray gives the black
            // chain's false and Color leaves it null.
            setting.FilterChainGray.ModifyMonochrome.Invert = true;
            var unitary = new LantavoUnitaryPrintQualitySetting();

            unitary.Update(setting, LantavoColorMode.GrayPlain);
            Assert.Equal(true, unitary.Invert);
            Assert.Null(unitary.Brightness);
            unitary.Update(setting, LantavoColorMode.Gray);
            Assert.Equal(false, unitary.Invert);
            unitary.Update(setting, LantavoColorMode.Color);
            Assert.Null(unitary.Invert);
        }

        [Fact]
        public void PrintQualityPreset_FitsOnlyWhileTheIccValuesOfItsColorSpaceMatch()
        {
            var preset = new LantavoPrintQualityPreset { PrintModeTagId = 5, ColorManagementColorSpace = LantavoColorManagementColorSpace.Lab };
            var setting = new LantavoPrintQualitySetting();
            preset.ApplySettingTo(setting);
            Assert.True(preset.IsFitting(setting, 5));

            // With Lab, the fast-colour flag is one of the compared ICC values, so the preset no
            // longer fits.
            setting.IccSetting.UseFastColor = true;
            Assert.False(preset.IsFitting(setting, 5));

            // Cmyk compares no ICC values at all.
            setting.ColorManagementColorSpace = preset.ColorManagementColorSpace = LantavoColorManagementColorSpace.Cmyk;
            Assert.True(preset.IsFitting(setting, 5));
        }

        [Fact]
        public void PrintQualityPreset_EqualsItsCopy()
        {
            var preset = new LantavoPrintQualityPreset { PrintModeTagId = 5 };
            var copy = new LantavoPrintQualityPreset();
            Assert.True(copy.CopyContentFrom(preset, false));

            Assert.True(preset.ContentEquals(copy));
            // The Cmyk chain counts in preset equality, so changing its contrast alone breaks it.
            copy.FilterChainCmyk.GammaAdjust.Contrast = 0.5;
            Assert.False(preset.ContentEquals(copy));
        }

        [Fact]
        public void RollSizeInfoHelper_SortsByWidthWhenFeederAndIdMatch()
        {
            var a4 = new LantavoRollSizeInfoHelper(LantavoFeederType.Sheet, 3, true, 210, 297, "A4");
            var wider = new LantavoRollSizeInfoHelper(LantavoFeederType.Sheet, 3, true, 420, 297, "A3");

            // Both sizes share feeder type Sheet and id 3, so width decides: 210 sorts before 420.
            Assert.True(a4.CompareWith(wider) < 0);
        }

        #endregion

        #region C8 adaptive black and white point

        [Fact]
        public void C8_ComputesBlackAndWhitePointFromHistogram()
        {
            var filter = AdaptiveFilter(true);
            // Adaptive points without calculated values need a pre-scan; setting the points from a
            // histogram removes that need.
            Assert.True(LantavoFilterManager.FilterNeedsPreScan(filter));

            LantavoFilterManager.SetBlackAndWhitePointOnFilter(filter, Histogram());

            Assert.False(LantavoFilterManager.FilterNeedsPreScan(filter));
            // Colorized points are taken per channel, the first occupied level as black and the
            // last as white: red 20 and 240, green 30 and 220, blue 40 and 200.
            Assert.Equal(new short[] { 20, 30, 40 }, new[] { filter.BlackPoint.Value.Value0, filter.BlackPoint.Value.Value1, filter.BlackPoint.Value.Value2 });
            Assert.Equal(new short[] { 240, 220, 200 }, new[] { filter.WhitePoint.Value.Value0, filter.WhitePoint.Value.Value1, filter.WhitePoint.Value.Value2 });
        }

        [Fact]
        public void NeutralAdaptivePoints_KeepTheChannelRatioOfWhite()
        {
            // White becomes its maximum 240 in every channel; black is white scaled by the smallest
            // ratio 20/240, so 20 in every channel.
            var filter = AdaptiveFilter(false);
            LantavoFilterManager.SetBlackAndWhitePointOnFilter(filter, Histogram());

            Assert.Equal(new short[] { 20, 20, 20 }, new[] { filter.BlackPoint.Value.Value0, filter.BlackPoint.Value.Value1, filter.BlackPoint.Value.Value2 });
            Assert.True(filter.WhitePoint.Value.IsAllTheSame);
            Assert.Equal(240, filter.WhitePoint.Value.Value0);
        }

        [Fact]
        public void AdaptivePoints_AreLimited_AndOnlyRgbHistogramsAreAccepted()
        {
            // Dark pixels at 140 and light ones at 150: black is capped at 100, white raised to 155.
            var histogram = new LantavoHistogramRgb();
            foreach (var channel in new[] { histogram.RedChannel, histogram.GreenChannel, histogram.BlueChannel })
            {
                channel.SetHistogramData(Levels(140, 150));
            }
            var points = histogram.CalculateBlackWhitePointsForPicker();
            Assert.Equal(100, points.BlackPoint.ValueR);
            Assert.Equal(155, points.WhitePoint.ValueR);

            var filter = AdaptiveFilter(true);
            // Only RGB histograms are accepted; a Lab histogram throws ArgumentException.
            Assert.Throws<ArgumentException>(() => LantavoFilterManager.SetBlackAndWhitePointOnFilter(filter, new LantavoHistogramLab()));
            // The neutral reset sets white to 255 and black to 0 in every channel.
            LantavoFilterManager.SetAdaptiveBlackAndWhitePointOnFilterToNeutral(filter);
            Assert.True(filter.WhitePoint.Value.IsAll255);
            Assert.True(filter.BlackPoint.Value.IsAll0);
        }

        [Fact]
        public void Histograms_ComputeChannelAndLabStatistics()
        {
            var channel = new LantavoHistogramChannel();
            channel.SetHistogramData(new Dictionary<byte, int> { { 10, 2 }, { 20, 2 } });

            // Two pixels at 10 and two at 20 give mean 15 and, with each deviating by 5, a
            // standard deviation of 5; the peak is 10, the lower of the two tied levels.
            Assert.Equal(15, channel.MeanValue());
            Assert.Equal(5, channel.StandardDeviation());
            Assert.Equal(10, channel.PeakValue());
            // Counting up, the total reaches 3 at level 20 (2, then 4), so the black point is 20;
            // counting down it reaches 3 at 10, so the white point is 10.
            Assert.Equal(20, channel.CumulatedBlackPoint(3));
            Assert.Equal(10, channel.CumulativeWhitePoint(3));
            Assert.Equal(0, channel.ThresholdBlackPoint(2));

            var lab = new LantavoHistogramLab();
            lab.LChannel.SetHistogramData(new Dictionary<byte, int> { { 100, 1 } });
            lab.AChannel.SetHistogramData(new Dictionary<byte, int> { { 124, 1 }, { 132, 1 } });
            lab.BChannel.SetHistogramData(new Dictionary<byte, int> { { 200, 1 } });
            // A and B come out relative to 128: levels 124 and 132 centre on 128, giving 0, and
            // 200 gives 72, while L stays 100.
            var median = lab.CalculateMedianColor();
            Assert.Equal(100, median.ValueL);
            Assert.Equal(0, median.ValueA);
            Assert.Equal(72, median.ValueB);
            Assert.Equal(4, lab.CalculateRadius());
        }

        #endregion

        #region C9 scan settings, file output, confirm on submission

        [Fact]
        public void C9_AppliesAndExtractsScanQualityPreset()
        {
            // The preset switches colour off, picks Gray for black-and-white-or-gray and inverts
            // its mono chain.
            var preset = new LantavoScanQualityPreset { ScannerId = 7, ColorActive = false, BlackAndWhiteOrGrayMode = LantavoColorMode.Gray };
            preset.FilterChainMono.ModifyMonochrome.Invert = true;
            var scanSetting = new LantavoScanSetting().CreateFilters();
            scanSetting.ColorMode = LantavoColorMode.Color;

            preset.ApplySettingTo(scanSetting);

            // Applying the preset turns the Color scan setting into Greyscale at 8 bits, and the
            // setting then fits the preset.
            Assert.Equal(LantavoColorMode.Greyscale, scanSetting.ColorMode);
            Assert.Equal(LantavoColorDepths.Bit8, scanSetting.CurrentColorDepths());
            Assert.True(preset.IsFitting(scanSetting));

            // The preset extracted from a job holding this scan setting equals the one that was
            // applied.
            var extracted = LantavoScanQualityPreset.ExtractScanQualityPreset(new LantavoJobFile { ScanSetting = scanSetting });
            Assert.True(extracted.ContentEquals(preset));
        }

        [Theory]
        [InlineData(ConfirmOnSubmissionHandling.AlwaysBaseOnValues, false)]
        [InlineData(ConfirmOnSubmissionHandling.BaseOnValuesUnlessOneIsConfirmed, true)]
        [InlineData(ConfirmOnSubmissionHandling.IncludeProperty, false)]
        public void ContentEquals_OfConfirmOnSubmissionValues_FollowsTheHandling(ConfirmOnSubmissionHandling handling, bool equalUnlessConfirmed)
        {
            // 80 and 90, both to be confirmed on submission.
            var jpeg80 = new LantavoFileFormatOutputSetting { ImageDataFormat = LantavoImageDataOutputFormat.Tiff };
            jpeg80.Compression.Method = LantavoFileCompressionMethod.JPEG;
            jpeg80.Compression.Value = 80;
            jpeg80.Compression.ConfirmOnSubmission = true;
            var jpeg90 = new LantavoFileFormatOutputSetting();
            // UpdateFrom copies format, method, value and flag, after which only the value is
            // changed.
            jpeg90.UpdateFrom(jpeg80);
            jpeg90.Compression.Value = 90;
            // AlwaysBaseOnValues and IncludeProperty see 80 against 90 as different;
            // BaseOnValuesUnlessOneIsConfirmed treats them as equal because a value is still to be
            // confirmed.
            Assert.Equal(equalUnlessConfirmed, jpeg80.ContentEquals(jpeg90, handling));
            // One side to be confirmed is enough.
            jpeg90.Compression.ConfirmOnSubmission = false;
            Assert.Equal(equalUnlessConfirmed, jpeg80.ContentEquals(jpeg90, handling));

            var text = new LantavoStringValueConfirmOnSubmission { Value = "a", ConfirmOnSubmission = true };
            var otherText = new LantavoStringValueConfirmOnSubmission { Value = "b", ConfirmOnSubmission = true };
            // The same rule holds for string and boolean values to be confirmed.
            Assert.Equal(equalUnlessConfirmed, text.ContentEquals(otherText, handling));

            var flag = new LantavoBooleanValueConfirmOnSubmission { Value = true, ConfirmOnSubmission = true };
            var otherFlag = new LantavoBooleanValueConfirmOnSubmission { Value = false, ConfirmOnSubmission = true };
            Assert.Equal(equalUnlessConfirmed, flag.ContentEquals(otherFlag, handling));
        }

        [Fact]
        public void FileFormatOutputPreset_FollowsItsSettingAndKeepsValuesToConfirm()
        {
            var preset = new LantavoFileFormatOutputPreset();
            preset.Setting.ImageDataFormat = LantavoImageDataOutputFormat.PlotterSpecificFormat;
            // IconKey follows the setting's image format, so the plotter-specific format shows the
            // HPGL icon.
            Assert.Equal(LantavoOutputFileTypeIconKey.Hpgl, preset.IconKey);

            // A fixed-properties update keeps a value left to be confirmed; a lossless method
            // ignores value and flag.
            var source = new LantavoFileFormatOutputSetting { ImageDataFormat = LantavoImageDataOutputFormat.Pdf };
            source.Compression.Method = LantavoFileCompressionMethod.ZIP;
            source.Compression.Value = 6;
            source.Compression.ConfirmOnSubmission = true;
            preset.Setting.UpdateFixedPropertiesFrom(source);
            // The value left to be confirmed is not taken over, so the preset's compression value
            // is null.
            Assert.Null(preset.Setting.Compression.Value);

            var lzw = new LantavoFileFormatOutputCompression { Method = LantavoFileCompressionMethod.LZW, Value = 1 };
            // LZW compares equal whether or not a value is set, even under IncludeProperty.
            Assert.True(lzw.ContentEquals(new LantavoFileFormatOutputCompression { Method = LantavoFileCompressionMethod.LZW }, ConfirmOnSubmissionHandling.IncludeProperty));

            // Read back from storage, the preset still follows its setting.
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(LantavoFileFormatOutputPreset));
            // The using declaration disposes the stream when the test method ends.
            using var stream = new System.IO.MemoryStream();
            serializer.WriteObject(stream, preset);
            stream.Position = 0;
            var read = (LantavoFileFormatOutputPreset)serializer.ReadObject(stream);
            // Changing the format of the read-back preset's setting still changes its IconKey, so
            // the link survives deserialization.
            read.Setting.ImageDataFormat = LantavoImageDataOutputFormat.Tiff;
            Assert.Equal(LantavoOutputFileTypeIconKey.Tiff, read.IconKey);
        }

        #endregion

        #region C12 ICC and PostScript

        [Fact]
        public void C12_SetsIccValuesIntoRipContainerAndValidatesPostScript()
        {
            var profiles = new TestListEntryProvider<LantavoColorProfile>(
                new LantavoColorProfile { Id = 1, IsActive = true, FileName = "srgb.icc" },
                new LantavoColorProfile { Id = 2, IsActive = false, FileName = "fogra.icc" });
            var icc = new LantavoIccSetting { RgbInputProfileId = 1, CmykInputProfileId = 2, UseFastColor = true };
            var container = new LantavoIccContainer();

            // Profile ids resolve to file names through the provider: active profile 1 gives its
            // file name, inactive profile 2 gives null, and the fast-colour flag is taken over.
            container.SetValuesFrom(icc, profiles, "job.icc");

            Assert.Equal("srgb.icc", container.RgbInputIccProfileFileName);
            Assert.Null(container.CmykInputIccProfileFileName);
            Assert.True(container.UseFastColor);

            var ps = new LantavoPsSetting { DitherPPI = LantavoPsSetting.DefaultDitherPPI, ScreenFrequency = LantavoPsSetting.DefaultScreenFrequency };
            // With the three enum values below still at their defaults the setting is invalid;
            // setting each to 1 makes it valid.
            Assert.False(ps.IsValid());
            ps.MinFeatureSize = (LantavoPostscriptMinFeatureSize)1;
            ps.MinLineWidth = (LantavoPostscriptMinLineWidth)1;
            ps.DitherMode = (LantavoPostscriptDitherModeEx)1;
            Assert.True(ps.IsValid());

            // The preset's copy of the setting goes to a multi-selection.
            var preset = new LantavoPsPreset();
            preset.Setting.CopyContent(ps);
            var unitary = LantavoUnitaryPsSetting.CreateNonUnitary();
            // Applying the preset fills the all-mixed multi-selection, whose whole setting then
            // equals the PostScript setting.
            preset.ApplySettingTo(unitary);
            Assert.True(unitary.PsSetting().ContentEquals(ps));
        }

        [Fact]
        public void IccSetting_ComparedWithAUnitarySetting_ComparesOnlySetFlags()
        {
            var icc = new LantavoIccSetting();
            var unitary = new LantavoUnitaryIccSetting();
            // Update copies every flag, so both compare equal under RgbNative.
            unitary.Update(icc);
            Assert.True(icc.ContentEquals(unitary, LantavoColorManagementColorSpace.RgbNative));

            unitary.UseX3Profile = null;
            // With UseX3Profile cleared in the multi-selection, Rgb still matches, while
            // RgbNative, which compares that flag, does not.
            Assert.True(icc.ContentEquals(unitary, LantavoColorManagementColorSpace.Rgb));
            Assert.False(icc.ContentEquals(unitary, LantavoColorManagementColorSpace.RgbNative));
        }

        #endregion

        #region C17 colour values

        [Fact]
        public void C17_ComputesRgbAndLabColorValues()
        {
            var rgb = new LantavoRgbColorValue(10, -1, 20);
            // Negative components count as unset: max 20 and min -1 look at all three, but the
            // average 15 takes only 10 and 20, an empty value averages to -1, and the -1 makes the
            // value invalid.
            Assert.Equal(20, rgb.MaxValue());
            Assert.Equal(-1, rgb.MinValue());
            Assert.Equal(15, rgb.AverageValue());
            Assert.False(rgb.IsValid());
            Assert.True(new LantavoRgbColorValue().IsEmpty());
            Assert.Equal(-1, new LantavoRgbColorValue().AverageValue());

            // The copy with green 255 is valid and compares above the original; comparing with
            // null gives 1.
            var valid = new LantavoRgbColorValue(rgb) { ValueG = 255 };
            Assert.True(valid.IsValid());
            Assert.True(valid.CompareWith(rgb) > 0);
            Assert.Equal(1, valid.CompareWith(null));

            var lab = new LantavoLabColorValue(50, -20, 30);
            Assert.True(lab.ContentEquals(new LantavoLabColorValue(lab), true));
            Assert.False(lab.ValueEquals(new LantavoLabColorValue(50, -20, 31), true));

            var quad = new LantavoColorQuad(10, 20, 31, 7);
            // ToAverage sets the first three components to their truncated average, (10 + 20 + 31)
            // / 3 = 20, and leaves the fourth at 7.
            quad.ToAverage();
            Assert.True(quad.IsAllTheSame);
            Assert.Equal(20, quad.Value0);
            Assert.Equal(7, quad.Value3);
            var white = new LantavoColorQuad(255, 255, 255, 0);
            // FixIfWhite changes pure white 255, 255, 255 so that the second component becomes
            // 254.
            white.FixIfWhite();
            Assert.Equal(254, white.Value1);
        }

        #endregion
    }
}
