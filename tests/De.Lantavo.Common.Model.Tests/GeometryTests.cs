using System;
using De.Lantavo.Common.Model;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    public class GeometryTests
    {
        private const double Precision = 6;

        /// <summary>
        /// A provider for an unmirrored, unrotated image on a printer with 5 mm side and 10 mm top
        /// and bottom margins and the Center anchor as its default; a new placement setting
        /// anchors Inside.
        /// </summary>
        private static LantavoScalingPlacementProvider CreateProvider(LantavoScalingSetting scaling, LantavoMillimeterSize image, LantavoMillimeterSize media)
        {
            return new LantavoScalingPlacementProvider(new TestPageSizeProvider(), LantavoReferenceRectangleSelector.Printable)
            {
                ScalingSetting = scaling,
                PlacementSetting = new LantavoPlacementSetting(),
                OriginalSize = image,
                CurrentRotation = LantavoRotation.Clockwise0,
                CurrentMirroring = LantavoMirroring.Normal,
                CurrentMediaSize = media,
                CurrentPrinterBorder = new LantavoMillimeterBorder(10, 5, 10, 5),
                CurrentDefaultAnchorRoll = LantavoAnchorRoll.Center,
            };
        }

        /// <summary>
        /// A super provider for a landscape A1 drawing (841 x 594, factor 1) with autorotation,
        /// offered a 914 and a 610 mm roll on the printer of <see cref="CreateProvider"/>.
        /// </summary>
        private static LantavoScalingPlacementSuperProvider CreateSuperProvider(LantavoAutoRotation autorotation)
        {
            var super = new LantavoScalingPlacementSuperProvider(new TestPageSizeProvider(), LantavoReferenceRectangleSelector.Printable)
            {
                ScalingSetting = new LantavoScalingSetting(),
                PlacementSetting = new LantavoPlacementSetting(),
                OriginalSize = new LantavoMillimeterSize(841, 594),
                CurrentRotation = LantavoRotation.AutoRotation,
                CurrentAutorotation = autorotation,
                CurrentMirroring = LantavoMirroring.Normal,
                CurrentPrinterBorder = new LantavoMillimeterBorder(10, 5, 10, 5),
                CurrentDefaultAnchorRoll = LantavoAnchorRoll.Center,
            };
            super.AddCurrentMediaSizes(new LantavoMillimeterSize(914, 0), new LantavoMillimeterSize(610, 0));
            return super;
        }

        [Fact]
        public void B1_ScalesAndPlacesAPageOnARoll()
        {
            // A4 fitted with its long edge across a 914 mm roll (904 mm printable): factor 904/297,
            // turned a quarter, 904 x 639.19, and the roll cut after the 20 mm of margins.
            var roll = CreateProvider(new LantavoScalingSetting { ScaleBy = LantavoScaleBy.Desktop, MaximumScaleMode = LantavoMaximumScaleMode.LongEdge },
                new LantavoMillimeterSize(210, 297), new LantavoMillimeterSize(914, 0));
            roll.DoCalculate(LantavoRotation.None);

            Assert.Equal(904.0 / 297, roll.EffectiveScalingFactor, Precision);
            Assert.Equal(LantavoRotation.Clockwise90, roll.OutputRotation);
            Assert.True(roll.OutputPrintable);
            Assert.Equal(904, roll.OutputPrintSize.Width, Precision);
            Assert.Equal(210 * 904.0 / 297, roll.OutputPrintSize.Height, Precision);
            Assert.Equal(210 * 904.0 / 297 + 20, roll.OutputMediaHeight, Precision);
            Assert.Equal(LantavoAnchorRoll.Inside, roll.OutputAnchorRoll);
            Assert.Equal(0, roll.OutputWhiteBorder.Left, Precision);
            Assert.Equal(0, roll.OutputCropBorder.Bottom, Precision);

            // On an A3 sheet (287 x 400 printable) the A4 page fits by its height, factor 400/297,
            // and the printer's Center anchor leaves (287 - 282.83) / 2 on either side.
            var sheet = CreateProvider(new LantavoScalingSetting { ScaleBy = LantavoScaleBy.Desktop, MaximumScaleMode = LantavoMaximumScaleMode.Width },
                new LantavoMillimeterSize(210, 297), new LantavoMillimeterSize(297, 420));
            sheet.PlacementSetting.AnchorRoll = LantavoAnchorRoll.Default;
            sheet.DoCalculate(LantavoRotation.None);

            double side = 5 + (287 - 210 * 400.0 / 297) / 2;
            Assert.Equal(400.0 / 297, sheet.EffectiveScalingFactor, Precision);
            Assert.Equal(LantavoRotation.Clockwise0, sheet.OutputRotation);
            Assert.Equal(LantavoAnchorRoll.Center, sheet.OutputAnchorRoll);
            Assert.Equal(400, sheet.OutputPrintSize.Height, Precision);
            Assert.Equal(side, sheet.PageToMediumBorder.Left, Precision);
            Assert.Equal(side, sheet.PageToMediumBorder.Right, Precision);
            Assert.Equal(10, sheet.PageToMediumBorder.Top, Precision);
            Assert.Equal(420, sheet.OutputMediaHeight, Precision);
        }

        [Fact]
        public void B2_SuperProviderPicksTheBestMediumAndFoldingMapping()
        {
            // A landscape A1 (841 x 594) on a 610 and a 914 roll with autorotation: only turned does
            // it fit the 610 roll, and that result covers more of its medium than the 914 one.
            var super = CreateSuperProvider(LantavoAutoRotation.AutorotationCommon);
            super.DoCalculate(LantavoRotation.None);

            Assert.Equal(610, super.OutputMediaSize.Width);
            Assert.Equal(LantavoRotation.Clockwise90, super.OutputRotation);
            Assert.True(super.OutputPrintable);
            Assert.Equal(594, super.OutputPrintSize.Width, Precision);
            Assert.Equal(841 + 20, super.TotalMediaRectangle.Size.Height, Precision);
            Assert.Null(super.OutputRollWidthMapping);

            // Folding: the first mapping whose roll takes the page is used, and the print length
            // snaps up to the next listed length (841 to 900), the 59 mm split on top and bottom.
            var mapping = new LantavoRollWidthMapping { RollWidth = 914, Alignment = LantavoAnchorRoll.Center, FoldingProgramNumber = 7, SnapToLength = "1189; 900" };
            super.FoldingPreset = new LantavoFoldingPreset { DoFolding = true };
            super.FoldingPreset.RollWidthMappings.Add(mapping);
            super.OriginalSize = new LantavoMillimeterSize(594, 841);
            super.CurrentRotation = LantavoRotation.NoRotation;
            super.DoCalculate(LantavoRotation.None);

            Assert.Same(mapping, super.OutputRollWidthMapping);
            Assert.Equal(7, super.OutputFoldingProgramNumber);
            Assert.Equal(914, super.OutputMediaSize.Width);
            Assert.Equal(LantavoRotation.NoRotation, super.OutputRotation);
            Assert.Equal(900, super.OutputPrintSize.Height, Precision);
            Assert.Equal(29.5, super.OutputWhiteBorder.Top, Precision);
            Assert.Equal(29.5, super.OutputWhiteBorder.Bottom, Precision);
        }

        [Fact]
        public void WithoutAutorotationAnUnrotatedResultWinsOverBetterCoverage()
        {
            // The same drawing and rolls as in B2: the turned 610 result covers more, but without
            // autorotation the unrotated 914 result wins once both are fully visible.
            var super = CreateSuperProvider(LantavoAutoRotation.NoAutorotation);
            super.DoCalculate(LantavoRotation.None);

            Assert.Equal(914, super.OutputMediaSize.Width);
            Assert.Equal(LantavoRotation.Clockwise0, super.OutputRotation);
            Assert.Equal(841, super.OutputPrintSize.Width, Precision);
        }

        [Fact]
        public void FoldingTurnsALandscapePageByTheLandscapeFallback()
        {
            // The 610 mapping turns landscape pages a quarter and leaves portrait ones: the 841 x 594
            // drawing is landscape, so it is turned to 594 wide and folded on that roll.
            var super = CreateSuperProvider(LantavoAutoRotation.AutorotationCommon);
            var mapping = new LantavoRollWidthMapping { RollWidth = 610, Alignment = LantavoAnchorRoll.Center, FallbackRotationPortrait = LantavoRotation.NoRotation, FallbackRotationLandscape = LantavoRotation.Clockwise90 };
            super.FoldingPreset = new LantavoFoldingPreset { DoFolding = true };
            super.FoldingPreset.RollWidthMappings.Add(mapping);
            super.DoCalculate(LantavoRotation.None);

            Assert.Same(mapping, super.OutputRollWidthMapping);
            Assert.Equal(LantavoRotation.Clockwise90, super.OutputRotation);
            Assert.Equal(594, super.OutputPrintSize.Width, Precision);
        }

        [Fact]
        public void B3_MapsAnOutputBorderBackOntoTheInputImage()
        {
            // Halved (scaling 2), turned back counterclockwise, then left and right swapped back:
            // output (top 10, left 20, bottom 30, right 40) gives input (top 20, left 15, bottom 10, right 5).
            var input = LantavoScalingPlacementSuperProvider.CreateInputBorderFromOutputBorder(
                new LantavoMillimeterBorder(10, 20, 30, 40), 2, LantavoRotation.Clockwise90, LantavoMirroring.Horizontally);

            Assert.Equal(20, input.Top);
            Assert.Equal(15, input.Left);
            Assert.Equal(10, input.Bottom);
            Assert.Equal(5, input.Right);
        }

        [Theory]
        [InlineData(LantavoMirroring.Normal)]
        [InlineData(LantavoMirroring.Horizontally)]
        public void AnInkedBorderMapsBackToTheSideItCameFrom(LantavoMirroring mirroring)
        {
            // The right 20 mm of a 100 x 50 image are blank. Turned a quarter onto a roll as wide as
            // the turned image, the blank border the rectangles report maps back to the right.
            var provider = CreateProvider(new LantavoScalingSetting(), new LantavoMillimeterSize(100, 50), new LantavoMillimeterSize(60, 0));
            provider.CurrentRotation = LantavoRotation.Clockwise90;
            provider.CurrentMirroring = mirroring;
            provider.InkedRectangle = new LantavoMillimeterRectangle(0, 0, 80, 50);
            provider.DoCalculate(LantavoRotation.None);

            var input = LantavoScalingPlacementProvider.CreateInputBorderFromOutputBorder(provider.OutputCropInkedBorder, 1, provider.OutputRotation, mirroring);
            Assert.Equal(20, input.Right, Precision);
            Assert.Equal(0, input.Left, Precision);
        }

        [Fact]
        public void B4_SettingsValidateCompareCopyAndRescale()
        {
            var scaling = new LantavoScalingSetting { ScaleBy = LantavoScaleBy.Width, Width = 200, Factor = 2 };
            var copy = new LantavoScalingSetting(scaling);
            Assert.True(scaling.IsValid());
            Assert.True(copy.ContentEquals(scaling));

            // Rescaling from factor 2 to 3 multiplies the active value by 1.5.
            copy.Rescale(3);
            Assert.Equal(300, copy.Width);
            Assert.False(copy.ContentEquals(scaling));

            // ApplyContent takes only the values of the source's mode.
            var target = new LantavoScalingSetting { Height = 50 };
            target.ApplyContent(copy);
            Assert.Equal(LantavoScaleBy.Width, target.ScaleBy);
            Assert.Equal(300, target.Width);
            Assert.Equal(50, target.Height);

            // A page placement without a page size is refused; with one it is valid.
            var placement = new LantavoPlacementSetting { PlacementMode = LantavoPlacementMode.CustomizedPlacementPage };
            Assert.False(placement.IsValid());
            placement.PageSizeId = TestPageSizeProvider.A3Id;
            Assert.True(placement.IsValid());

            var preset = new LantavoScalingPlacementPreset();
            Assert.True(preset.CopyContentFrom(new LantavoScalingPlacementPreset(), false));
            preset.Setting.ScalingSetting.CopyContent(scaling);
            preset.Setting.PlacementSetting.CopyContent(placement);
            var other = new LantavoScalingPlacementPreset();
            other.CopyContentFrom(preset, false);
            Assert.True(other.ContentEquals(preset));
            Assert.True(LantavoScalingPlacementProvider.ContentEquals(other.Setting.ScalingSetting, scaling, other.Setting.PlacementSetting, placement));
        }

        [Fact]
        public void B5_MillimeterGeometry()
        {
            var rectangle = new LantavoMillimeterRectangle(0, 0, 100, 50);
            rectangle.Intersect(new LantavoMillimeterRectangle(20, 10, 100, 100));
            Assert.True(rectangle.IsEqualContent(new LantavoMillimeterRectangle(20, 10, 80, 40)));

            // A quarter turn about its own centre keeps the centre (10, 5).
            var turned = new LantavoMillimeterRectangle(0, 0, 20, 10);
            turned.Rotate90Degrees(LantavoAnchorPage.CenterCenter);
            Assert.True(turned.IsEqualContent(new LantavoMillimeterRectangle(5, -5, 10, 20)));

            var mirrored = new LantavoMillimeterRectangle(10, 0, 20, 5);
            mirrored.Mirror(true, false, new LantavoMillimeterPosition(0, 0));
            Assert.True(mirrored.IsEqualContent(new LantavoMillimeterRectangle(-30, 0, 20, 5)));

            var border = new LantavoMillimeterBorder(1, 2, 3, 4);
            border.RotateClockwise(LantavoRotation.Clockwise90);
            Assert.Equal("2 3 4 1", string.Join(" ", border.Top, border.Left, border.Bottom, border.Right));
            border.Add(new LantavoMillimeterBorder(1));
            Assert.Equal(6, border.Width);

            var range = new LantavoMillimeterRange(10, 20, LantavoRangeValueState.Included, LantavoRangeValueState.Excluded);
            Assert.True(range.IsValidAndInRange(10));
            Assert.False(range.IsInRange(20));
            Assert.Equal("[10...20[", range.ToString());
            Assert.False(new LantavoMillimeterRange(20, 10, LantavoRangeValueState.Included, LantavoRangeValueState.Included).IsValid);

            Assert.Equal(LantavoAnchorPage.TopRight, LantavoScalingPlacementProvider.RotateAnchorPage(LantavoRotation.Clockwise90, LantavoAnchorPage.TopLeft, false));
            Assert.Equal(LantavoAnchorPage.BottomLeft, LantavoScalingPlacementProvider.RotateAnchorPage(LantavoRotation.Clockwise90, LantavoAnchorPage.TopLeft, true));

            var stacked = new LantavoMillimeterStackedRectangles();
            stacked.Scale(LantavoMillimeterStackedRectangles.TOTAL_MEDIA_RECTANGLE_INDEX, 2);
            Assert.Equal(2, stacked.TotalScalingFactor);
        }

        [Fact]
        public void B6_PixelRelativeAndResolutionGeometry()
        {
            var resolution = new LantavoResolution(600, 300);
            Assert.Equal(2, resolution.AspectRatio);
            Assert.Equal("600/300", resolution.ToInformation());
            Assert.Equal("1200", new LantavoResolution(1200, 1199).ToInformation());

            var relative = new LantavoRelativeRectangle(0.1, 0.2, 0.3, 0.4);
            relative.RotateForward(LantavoRotation.Clockwise90);
            Assert.Equal(0.2, relative.Position.Left, Precision);
            Assert.Equal(0.6, relative.Position.Top, Precision);
            Assert.Equal(0.4, relative.Size.Width, Precision);
            relative.RotateBackward(LantavoRotation.Clockwise90);
            Assert.Equal(0.1, relative.Position.Left, Precision);
            Assert.Equal(0.2, relative.Position.Top, Precision);

            var preview = new LantavoPixelSizeWithScaling(new LantavoPixelSize(1001, 750), 2.0, new LantavoRelativeRectangle(0, 0, 1, 1), false, false, null);
            Assert.Equal(500, preview.TargetSize.Width);
            Assert.Equal(375, preview.TargetSize.Height);

            Assert.True(new LantavoFloatQuad(1, 1, 3, 3).AllSameValue(2));
            Assert.False(new LantavoFloatQuad(1, 1, 3, 3).AllSameValue(3));
        }

        [Fact]
        public void B7_SplitsAnImageIntoPanelsByCountAndOverlap()
        {
            // 1000 wide from x = 100, three panels overlapping by 50: each (1000 + 2 * 50) / 3 wide.
            var panels = new LantavoPanelSetting { HorizontalPanelMode = LantavoPanelMode.ByCountAndHorizontalOverlap, HorizontalCount = 3, HorizontalOverlap = 50 };
            var image = new LantavoMillimeterRectangle(100, 20, 1000, 600);
            var result = panels.CalculatePanels(image);

            double width = 1100.0 / 3;
            Assert.Equal(3, result.Count);
            Assert.Equal(new[] { 100, 100 + width - 50, 100 + 2 * (width - 50) }, new[] { result[0].Left, result[1].Left, result[2].Left });
            Assert.Equal(width, result[2].Size.Width, Precision);
            Assert.Equal(1100, result[2].Right, Precision);
            Assert.Equal(20, result[1].Top);

            // Automatic: the fewest panels no wider than 400, ceiling(950 / 350) = 3.
            var automatic = new LantavoPanelSetting { HorizontalPanelMode = LantavoPanelMode.AutomaticHorizontal, HorizontalOverlap = 50 };
            Assert.False(automatic.IsValid(image));
            var effective = automatic.EffectivePanelSetting(new LantavoMillimeterSize(400, 0), image.Size);
            Assert.Equal(LantavoPanelMode.ByCountAndHorizontalOverlap, effective.HorizontalPanelMode);
            Assert.Equal(3, effective.HorizontalCount);
        }

        [Fact]
        public void B7_PanelsByWidthStayInsideTheImage()
        {
            // Panels of 400 overlapping by 50 from x = 100: lefts 100, 450, 800; the last is 300 wide.
            var panels = new LantavoPanelSetting { HorizontalPanelMode = LantavoPanelMode.ByPanelWidthAndHorizontalOverlap, PanelWidth = 400, HorizontalOverlap = 50 };
            var result = panels.CalculatePanels(new LantavoMillimeterRectangle(100, 0, 1000, 600));

            Assert.Equal(new double[] { 100, 450, 800 }, new[] { result[0].Left, result[1].Left, result[2].Left });
            Assert.Equal(300, result[2].Size.Width);
        }

        [Theory]
        [InlineData(0, 100)]   // no count
        [InlineData(40, 0)]    // 25 mm panels are below the minimum of 100
        public void PanelCountsWithoutPanelsOfAtLeast100AreRefused(int count, double overlap)
        {
            var panels = new LantavoPanelSetting { HorizontalPanelMode = LantavoPanelMode.ByCountAndHorizontalOverlap, HorizontalCount = count, HorizontalOverlap = overlap };

            Assert.False(panels.IsValid(new LantavoMillimeterRectangle(0, 0, 1000, 600)));
        }

        [Fact]
        public void CustomScalingLooksThePageSizeUpAndCentresVersion1()
        {
            // Scaled to the A3 page of the page size provider, a 200 x 297 page fits by its height
            // (420 / 297); version 1 keeps the whole 297 x 420 page and centres the image on it.
            var scaling = new LantavoScalingSetting { ScaleBy = LantavoScaleBy.Custom, PageSizeId = TestPageSizeProvider.A3Id, PageSizeOrientation = LantavoOrientation.Automatic, Anchor = LantavoAnchorPage.Center };
            var provider = CreateProvider(scaling, new LantavoMillimeterSize(200, 297), new LantavoMillimeterSize(914, 0));
            provider.Version = 1;
            provider.DoCalculate(LantavoRotation.None);

            Assert.Equal(420.0 / 297, provider.EffectiveScalingFactor, Precision);
            Assert.Equal(297, provider.OutputPrintSize.Width, Precision);
            Assert.Equal((297 - 200 * 420.0 / 297) / 2, provider.OutputWhiteBorder.Left, Precision);
            Assert.Equal(0, provider.OutputWhiteBorder.Top, Precision);
        }

        [Fact]
        public void InvisibleOutputPageHasNoVisibleRelation()
        {
            // The output page lies below and right of the medium: both overlaps are negative, so
            // nothing of it is visible and it collapses to zero size.
            var stacked = new LantavoMillimeterStackedRectangles { IsCutSheetMode = true };
            stacked.TotalMediaRectangle.Size.Update(100, 100);
            stacked.PrintableMediaRectangle.Size.Update(100, 100);
            stacked.OutputPageRectangle.CopyContent(new LantavoMillimeterRectangle(150, 150, 50, 50));
            stacked.PlacementPageRectangle.CopyContent(stacked.OutputPageRectangle);
            stacked.ScalingPageRectangle.CopyContent(stacked.OutputPageRectangle);
            stacked.ImageRectangle.CopyContent(stacked.OutputPageRectangle);
            stacked.InkedRectangle.CopyContent(stacked.OutputPageRectangle);

            stacked.FinalizeCalculation(LantavoAnchorRoll.InTheMiddle, LantavoMillimeterStackedRectangles.TOTAL_MEDIA_RECTANGLE_INDEX, false, 0);

            Assert.Equal(0, stacked.VisiblePlacementPageRelation);
            Assert.Equal(0, stacked.OutputPageRectangle.Area);
            Assert.Equal(0, stacked.OutputPageToMediaCoverage);
        }

        [Fact]
        public void InvalidInputsAreRefused()
        {
            var provider = CreateProvider(new LantavoScalingSetting(), new LantavoMillimeterSize(210, 297), new LantavoMillimeterSize(914, 0));
            provider.CurrentRotation = LantavoRotation.AutoRotation;
            Assert.Throws<InvalidOperationException>(() => provider.DoCalculate(LantavoRotation.None));

            var super = new LantavoScalingPlacementSuperProvider(new TestPageSizeProvider(), LantavoReferenceRectangleSelector.Printable) { CurrentRotation = LantavoRotation.NoRotation, CurrentAutorotation = LantavoAutoRotation.NoAutorotation };
            Assert.Throws<InvalidOperationException>(() => super.DoCalculate(LantavoRotation.None));
            Assert.Throws<ArgumentException>(() => new LantavoScalingPlacementSuperProvider(new TestPageSizeProvider(), LantavoReferenceRectangleSelector.All));
            Assert.Throws<ArgumentException>(() => LantavoScalingPlacementProvider.CreateInputBorderFromOutputBorder(new LantavoMillimeterBorder(1), 0, LantavoRotation.Clockwise0, LantavoMirroring.Normal));
            Assert.Throws<ArgumentException>(() => LantavoScalingPlacementProvider.CreateInputBorderFromOutputBorder(new LantavoMillimeterBorder(1), 1, LantavoRotation.Clockwise0, LantavoMirroring.Vertical));
        }
}
}
