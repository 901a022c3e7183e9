/*
 * Computes how an image is scaled, rotated, placed and positioned on printer media, in
 * millimetres, and publishes the results through output properties. A caller sets the input
 * properties and calls DoCalculate. DoCalculate validates the inputs, resets every output, copies
 * the settings into private working objects and turns those settings to match the reference and
 * image rotation. It then runs scaling, placement, offset, the printability check, media
 * positioning and final extraction in that fixed order. Each stage reads and writes one shared
 * LantavoMillimeterStackedRectangles instance, so every stage depends on the rectangles the
 * previous one left behind. Static helpers map output borders back to the input, compare settings
 * and rotate anchors.
 */
namespace De.Lantavo.Common.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Instances hold state between calls: the stacked rectangles, the working copies of the
    /// settings and the output objects are created once and overwritten by each DoCalculate.
    /// Outputs are therefore only meaningful after a completed DoCalculate and reflect the most
    /// recent call.
    /// </summary>
    public class LantavoScalingPlacementProvider
    {
        private const double DEFAULT_SIZING_THRESHOLD_IN_MM = 0;
        private const int DEFAULT_VERSION = 2;
        private const LantavoOrientation DEFAULT_ORIENTATION = LantavoOrientation.Portrait;

        /// <summary>
        /// A page size id with this value makes GetPageSize build the page from the millimetre
        /// PageSize carried in the setting instead of looking the id up in the page size provider.
        /// </summary>
        public const int CUSTOM_PAGE_SIZE_ID = -2;

        /// <summary>
        /// Tolerance that widens the media rectangle on each side when DoCalculateOutputPrintable
        /// decides whether the output page fits. It is also passed on to FinalizeCalculation. With
        /// the default of zero the output page must lie exactly within the media.
        /// </summary>
        public double SizingThresholdInMM { get; set; }

        public string IdentifierString { get; set; } = string.Empty;

        /// <summary>
        /// Only 1 and 2 pass CheckInput. The value selects how DoCalculateScaleToPage builds the
        /// scaling page: version 1 keeps the requested page size and anchors the image in it, while
        /// any other accepted value sizes the page to the scaled image.
        /// </summary>
        public int Version { get; set; } = DEFAULT_VERSION;

        /// <summary>
        /// Set in DoCalculate before any stage runs. CreateOrientatedPageSize uses it as the
        /// fallback when a reference rectangle's orientation has to be decided automatically.
        /// </summary>
        private LantavoOrientation _defaultOrientation;

        private readonly ILantavoPageSizeProvider _pageSizeProvider;

        /// <summary>
        /// Decides which media rectangle DoCalculateJobSettings passes to FinalizeCalculation as
        /// the destination. The constructor rejects None, so one of the other selector values is
        /// always stored.
        /// </summary>
        private readonly LantavoReferenceRectangleSelector _referenceMediaRectangleSelector;

        /// <summary>
        /// The single working model all calculation stages share. Image, inked, scaling page,
        /// placement page, output page and the two media rectangles live here, and each stage
        /// builds on the rectangles the stage before it left.
        /// </summary>
        private readonly LantavoMillimeterStackedRectangles _stackedRectangles;
        public LantavoMillimeterStackedRectangles StackedRectangles
        {
            get
            {
                return this._stackedRectangles;
            }
        }

        /// <summary>
        /// Top-left corner of the media rectangle chosen for scaling and placement, captured in
        /// InitRectangles. The image, the scaling page and the placement page are all positioned
        /// relative to it.
        /// </summary>
        private readonly LantavoMillimeterPosition _referencePosition;

        /// <summary>
        /// Roll anchor actually applied, chosen in InitRectangles from the placement setting or
        /// CurrentDefaultAnchorRoll. If it ends up None, DoCalculate skips every stage after
        /// InitRectangles.
        /// </summary>
        private LantavoAnchorRoll _usedAnchorRoll;

        /// <summary>
        /// Working copy of ScalingSetting filled by CopyContent in DoCalculate. All rotation
        /// adjustments and the fit-to-page override write to this object, not to the public
        /// ScalingSetting property.
        /// </summary>
        private readonly LantavoScalingSetting _scalingSetting;

        private readonly LantavoPlacementSetting _placementSetting;

        /// <summary>
        /// Input only: DoCalculate reads it once through CopyContent, and CheckInput requires it to
        /// be non-null.
        /// </summary>
        public LantavoScalingSetting ScalingSetting { get; set; }

        public LantavoPlacementSetting PlacementSetting { get; set; }

        public LantavoMillimeterSize OriginalSize { get; set; }

        /// <summary>
        /// Optional input; when null, the inked area is the whole image rectangle.
        /// </summary>
        public LantavoMillimeterRectangle InkedRectangle { get; set; }

        /// <summary>
        /// Rotation applied to the image in InitRectangles. CheckInput accepts only the four
        /// quarter-turn values.
        /// </summary>
        public LantavoRotation CurrentRotation { get; set; }

        public LantavoMirroring CurrentMirroring { get; set; }

        public LantavoMillimeterSize CurrentMediaSize { get; set; }

        public LantavoMillimeterBorder CurrentPrinterBorder { get; set; }

        public LantavoAnchorRoll CurrentDefaultAnchorRoll { get; set; }

        public double EffectiveScalingFactor { get; private set; }

        /// <summary>
        /// Get-only outputs are allocated once in the constructor and later updated in place
        /// through Reset and CopyContent. A reference taken by a caller therefore shows the values
        /// of the latest DoCalculate.
        /// </summary>
        public LantavoMillimeterBorder OutputWhiteBorder { get; }

        public LantavoMillimeterBorder OutputCropBorder { get; }

        public LantavoMillimeterBorder OutputCropInkedBorder { get; }

        public LantavoMillimeterRectangle OutputImageInkedRectangle { get; }

        public LantavoMillimeterSize OutputPrintSize { get; }

        public LantavoMillimeterSize OutputImageSize { get; }

        public LantavoMillimeterBorder BorderByPlacement { get; }

        public LantavoMillimeterSize ImageSizeAfterSizing { get; }

        /// <summary>
        /// Copied from the roll anchor DoCalculate actually used, so it shows the resolved value
        /// rather than Default.
        /// </summary>
        public LantavoAnchorRoll OutputAnchorRoll { get; private set; }

        public LantavoRotation OutputRotation { get; private set; }

        public LantavoMillimeterBorder ImageToPageBorder { get; }

        public LantavoMillimeterBorder PageToMediumBorder { get; }

        public double OutputVisibleImageRelation { get; private set; }

        public double OutputPlacementPageToMediaCoverage { get; private set; }

        public double OutputMediaHeight { get; private set; }

        public LantavoMillimeterSize EffectiveOriginalSize { get; }

        /// <summary>
        /// True only when the output page fits both horizontally and vertically, as decided by
        /// DoCalculateOutputPrintable.
        /// </summary>
        public bool OutputPrintable
        {
            get
            {
                return this.OutputPrintableHorizontal && this.OutputPrintableVertical;
            }

            // Assigning one value sets both directions at once; Reset uses this to clear both
            // flags to false.
            private set
            {
                this.OutputPrintableHorizontal = value;
                this.OutputPrintableVertical = value;
            }
        }

        public bool OutputPrintableHorizontal { get; private set; }

        public bool OutputPrintableVertical { get; private set; }

        /// <summary>
        /// Rejects a None selector and a null page size provider, then allocates every working
        /// rectangle and output object exactly once. Later calls reset and refill these objects
        /// instead of replacing them.
        /// </summary>
        public LantavoScalingPlacementProvider(ILantavoPageSizeProvider pageSizeProvider, LantavoReferenceRectangleSelector referenceMediaRectangleSelector)
        {
            if (referenceMediaRectangleSelector == LantavoReferenceRectangleSelector.None)
            {
                throw new ArgumentException("Invalid value", "referenceMediaRectangleSelector");
            }

            this._pageSizeProvider = pageSizeProvider ?? throw new ArgumentNullException("pageSizeProvider");
            this._referenceMediaRectangleSelector = referenceMediaRectangleSelector;
            this._stackedRectangles = new LantavoMillimeterStackedRectangles();
            this._referencePosition = new LantavoMillimeterPosition();
            this._scalingSetting = new LantavoScalingSetting();
            this._placementSetting = new LantavoPlacementSetting();
            this.OutputWhiteBorder = new LantavoMillimeterBorder();
            this.OutputCropBorder = new LantavoMillimeterBorder();
            this.OutputCropInkedBorder = new LantavoMillimeterBorder();
            this.OutputImageInkedRectangle = new LantavoMillimeterRectangle();
            this.OutputPrintSize = new LantavoMillimeterSize();
            this.OutputImageSize = new LantavoMillimeterSize();
            this.BorderByPlacement = new LantavoMillimeterBorder();
            this.ImageSizeAfterSizing = new LantavoMillimeterSize();
            this.EffectiveOriginalSize = new LantavoMillimeterSize();
            this.ImageToPageBorder = new LantavoMillimeterBorder();
            this.PageToMediumBorder = new LantavoMillimeterBorder();
        }

        /// <summary>
        /// When cropping on printer margins is enabled, scaling and placement use the whole media,
        /// so content may reach into the margins. Otherwise they are limited to the printable area
        /// inside the printer border.
        /// </summary>
        private LantavoMillimeterRectangle MediaRectangleForScalingPlacement
        {
            get
            {
                if(this._placementSetting.DoCropOnPrinterMargins)
                {
                    return this._stackedRectangles.TotalMediaRectangle;
                }

                return this._stackedRectangles.PrintableMediaRectangle;
            }
        }

        /// <summary>
        /// First calculation stage. It derives the total and printable media rectangles from the
        /// inputs and builds the image and inked rectangles from OriginalSize and InkedRectangle.
        /// It then applies mirroring, moves the image to the reference position and applies
        /// CurrentRotation, in that order. It also resolves the roll anchor that every later stage
        /// relies on.
        /// </summary>
        private void InitRectangles()
        {
            this._stackedRectangles.TotalMediaRectangle.Size.Width = this.CurrentMediaSize.Width;
            this._stackedRectangles.TotalMediaRectangle.Size.Height = this.CurrentMediaSize.Height;
            // The printable area is inset by the printer border. For example, media 610 × 1000
            // with a 5 mm border on every side gives a printable position of (5, 5) and a width of
            // 600.
            this._stackedRectangles.PrintableMediaRectangle.Position.Left = this._stackedRectangles.TotalMediaRectangle.Position.Left + this.CurrentPrinterBorder.Left;
            this._stackedRectangles.PrintableMediaRectangle.Position.Top = this._stackedRectangles.TotalMediaRectangle.Position.Top + this.CurrentPrinterBorder.Top;
            this._stackedRectangles.PrintableMediaRectangle.Size.Width = this._stackedRectangles.TotalMediaRectangle.Size.Width - (this.CurrentPrinterBorder.Left + this.CurrentPrinterBorder.Right);
            // In cut sheet mode the top and bottom borders also reduce the height (1000 becomes
            // 990 in the example above). On a roll only the position moves down by the top border
            // and the height stays at the full media height, because DoCalculatePlacementOnPrinter
            // later recomputes the height from the output page.
            if(this.CurrentMediaSize.IsCutSheetMode)
            {
                this._stackedRectangles.PrintableMediaRectangle.Size.Height = this._stackedRectangles.TotalMediaRectangle.Size.Height - (this.CurrentPrinterBorder.Top + this.CurrentPrinterBorder.Bottom);
            }
            else
            {
                this._stackedRectangles.PrintableMediaRectangle.Size.Height = this._stackedRectangles.TotalMediaRectangle.Size.Height;
            }

            // Must follow the media setup, because which rectangle is chosen depends on
            // DoCropOnPrinterMargins and on the positions computed just above.
            this._referencePosition.CopyContent(this.MediaRectangleForScalingPlacement.Position);

            this._stackedRectangles.ImageRectangle.Position.Left = 0;
            this._stackedRectangles.ImageRectangle.Position.Top = 0;
            // The image starts at the origin with the original size. The inked rectangle starts as
            // the whole image and is narrowed to the given inked area only when one was supplied.
            this._stackedRectangles.ImageRectangle.Size.CopyContent(this.OriginalSize);
            this._stackedRectangles.InkedRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
            if(this.InkedRectangle != null)
            {
                this._stackedRectangles.InkedRectangle.Intersect(this.InkedRectangle);
            }

            // Mirroring is applied while the image still sits at the origin and before rotation.
            // The final orientation therefore depends on this order.
            if(this.CurrentMirroring == LantavoMirroring.Horizontally)
            {
                this._stackedRectangles.Mirror(LantavoStackedRectangleId.Image, true, false);
            }

            this._stackedRectangles.Move(LantavoStackedRectangleId.Image, this._referencePosition);
            this._stackedRectangles.Rotate(LantavoStackedRectangleId.Image, this.CurrentRotation);

            // Read after the rotation step, so this size describes the image as it is oriented
            // after CurrentRotation.
            this.EffectiveOriginalSize.Width = this._stackedRectangles.ImageRectangle.Size.Width;
            this.EffectiveOriginalSize.Height = this._stackedRectangles.ImageRectangle.Size.Height;

            // Desktop scaling always uses placement aligned on the scaling page, whatever
            // placement mode the caller chose, so the anchor roll branch below follows from it.
            if(this._scalingSetting.ScaleBy == LantavoScaleBy.Desktop)
            {
                this._placementSetting.PlacementMode = LantavoPlacementMode.AlignedOnScalingPage;
            }

            // Only aligned-on-scaling-page placement honours an explicit anchor roll from the
            // placement setting; Default and every other placement mode fall back to
            // CurrentDefaultAnchorRoll.
            if(this._placementSetting.PlacementMode == LantavoPlacementMode.AlignedOnScalingPage)
            {
                if(this._placementSetting.AnchorRoll == LantavoAnchorRoll.Default)
                {
                    this._usedAnchorRoll = this.CurrentDefaultAnchorRoll;
                }
                else
                {
                    this._usedAnchorRoll = this._placementSetting.AnchorRoll;
                }
            }
            else
            {
                this._usedAnchorRoll = this.CurrentDefaultAnchorRoll;
            }
        }

        /// <summary>
        /// Converts scaling settings expressed for one orientation into the orientation after
        /// rotationCounter quarter turns. DoCalculate calls it once through AdjustSettings for the
        /// reference rotation, and DoCalculateScaling calls it again for the image's own rotation.
        /// </summary>
        private void AdjustScalingSettings(int rotationCounter)
        {
            switch(this._scalingSetting.ScaleBy)
            {
                case LantavoScaleBy.Width:
                    // An odd counter means a quarter turn, so the target width becomes the target
                    // height. For example, ScaleBy Width with Width 200 and Height 150 becomes
                    // ScaleBy Height, Height 200 and Width 150.
                    if(rotationCounter % 2 == 1) // if 90 or 270 degrees
                    {
                        this._scalingSetting.ScaleBy = LantavoScaleBy.Height;
                        var _tempWidth = this._scalingSetting.Width;
                        this._scalingSetting.Width = this._scalingSetting.Height;
                        this._scalingSetting.Height = _tempWidth;
                    }

                    break;
                case LantavoScaleBy.Height:
                    if(rotationCounter % 2 == 1) // if 90 or 270 degrees
                    {
                        this._scalingSetting.ScaleBy = LantavoScaleBy.Width;
                        var _tempWidth = this._scalingSetting.Width;
                        this._scalingSetting.Width = this._scalingSetting.Height;
                        this._scalingSetting.Height = _tempWidth;
                    }

                    break;
                // For a custom page, an odd turn flips an explicit Landscape or Portrait
                // orientation; automatic orientations are left unchanged. The anchor is then
                // turned clockwise once per quarter turn, so a counter of 2 moves it twice.
                case LantavoScaleBy.Custom:
                    if(rotationCounter % 2 == 1) // if 90 or 270 degrees
                    {
                        if(this._scalingSetting.PageSizeOrientation == LantavoOrientation.Landscape)
                        {
                            this._scalingSetting.PageSizeOrientation = LantavoOrientation.Portrait;
                        }
                        else if(this._scalingSetting.PageSizeOrientation == LantavoOrientation.Portrait)
                        {
                            this._scalingSetting.PageSizeOrientation = LantavoOrientation.Landscape;
                        }
                    }

                    for(var i = 0; i < rotationCounter; i++)
                    {
                        this._scalingSetting.Anchor = this._scalingSetting.Anchor.RotateAnchorPageBy90CW();
                    }

                    break;
            }
        }

        /// <summary>
        /// Second stage: resizes the image according to the scaling setting and leaves the scaling
        /// page rectangle set. For the direct modes the scaling page is simply the scaled image.
        /// Desktop and Custom delegate to DoCalculateScaleToPage, which may also rotate the image.
        /// </summary>
        private void DoCalculateScaling()
        {
            // Uses the rotation counter the stacked rectangles hold after InitRectangles, so a
            // target width given for an upright image applies to the rotated one.
            this.AdjustScalingSettings(this._stackedRectangles.RotationCounter);

            switch(this._scalingSetting.ScaleBy)
            {
                // The factor is used as given; AdjustScalingFactor can only cap it when ScaleBy is
                // Custom, so here it passes through unchanged.
                case LantavoScaleBy.Factor:
                    {
                        var tempEffectiveScalingFactor = this._scalingSetting.Factor;
                        this.AdjustScalingFactor(ref tempEffectiveScalingFactor);
                        this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, tempEffectiveScalingFactor);
                        this._stackedRectangles.ScalingPageRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
                    }

                    break;
                case LantavoScaleBy.Width:
                    {
                        // Guards the division: a zero-width image leaves the image unscaled and
                        // the scaling page rectangle untouched. The Height, LongEdge and ShortEdge
                        // cases use the same guard for their own measure.
                        if(this._stackedRectangles.ImageRectangle.Size.Width > 0)
                        {
                            // Factor equals target divided by current size; a target width of 200
                            // mm on a 400 mm wide image gives 0.5.
                            var tempEffectiveScalingFactor = this._scalingSetting.Width / this._stackedRectangles.ImageRectangle.Size.Width;
                            this.AdjustScalingFactor(ref tempEffectiveScalingFactor);
                            this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, tempEffectiveScalingFactor);
                            this._stackedRectangles.ScalingPageRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
                        }
                    }

                    break;
                case LantavoScaleBy.Height:
                    {
                        if(this._stackedRectangles.ImageRectangle.Size.Height > 0)
                        {
                            var tempEffectiveScalingFactor = this._scalingSetting.Height / this._stackedRectangles.ImageRectangle.Size.Height;
                            this.AdjustScalingFactor(ref tempEffectiveScalingFactor);
                            this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, tempEffectiveScalingFactor);
                            this._stackedRectangles.ScalingPageRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
                        }
                    }

                    break;
                case LantavoScaleBy.LongEdge:
                    {
                        if(this._stackedRectangles.ImageRectangle.Size.LongEdge > 0)
                        {
                            var tempEffectiveScalingFactor = this._scalingSetting.LongEdge / this._stackedRectangles.ImageRectangle.Size.LongEdge;
                            this.AdjustScalingFactor(ref tempEffectiveScalingFactor);
                            this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, tempEffectiveScalingFactor);
                            this._stackedRectangles.ScalingPageRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
                        }
                    }

                    break;
                case LantavoScaleBy.ShortEdge:
                    {
                        if(this._stackedRectangles.ImageRectangle.Size.ShortEdge > 0)
                        {
                            var tempEffectiveScalingFactor = this._scalingSetting.ShortEdge / this._stackedRectangles.ImageRectangle.Size.ShortEdge;
                            this.AdjustScalingFactor(ref tempEffectiveScalingFactor);
                            this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, tempEffectiveScalingFactor);
                            this._stackedRectangles.ScalingPageRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
                        }
                    }

                    break;
                // Desktop scaling sizes the image from the media itself rather than from a setting
                // value.
                case LantavoScaleBy.Desktop:
                    {
                        // On cut sheets the image is fitted inside the media without cropping,
                        // anchored top-left. Rotation is allowed unless the maximum scale mode is
                        // Width.
                        if(this.CurrentMediaSize.IsCutSheetMode)
                        {
                            this.DoCalculateScaleToPage(doScaleSmallerRelativeSide: false, allowRotate: this._scalingSetting.MaximumScaleMode != LantavoMaximumScaleMode.Width, anchor: LantavoAnchorPage.TopLeft, pageSize: this.MediaRectangleForScalingPlacement.Size);
                        }
                        else
                        {
                            // On a roll only the media width is bounded, so every mode scales one
                            // image measure to that width.
                            var mediaWidth = this.MediaRectangleForScalingPlacement.Size.Width;
                            switch(this._scalingSetting.MaximumScaleMode)
                            {
                                case LantavoMaximumScaleMode.Width:
                                    {
                                        if(this._stackedRectangles.ImageRectangle.Size.Width > 0)
                                        {
                                            var tempEffectiveScalingFactor = mediaWidth / this._stackedRectangles.ImageRectangle.Size.Width;
                                            this.AdjustScalingFactor(ref tempEffectiveScalingFactor);
                                            this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, tempEffectiveScalingFactor);
                                            this._stackedRectangles.ScalingPageRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
                                        }
                                    }

                                    break;
                                case LantavoMaximumScaleMode.LongEdge:
                                    {
                                        if(this._stackedRectangles.ImageRectangle.Size.LongEdge > 0)
                                        {
                                            // The long edge is scaled to the media width and, if
                                            // it is not already the width, the image is turned a
                                            // quarter turn afterwards. For example, a 100 × 300
                                            // image on 600 mm media gets factor 2, becomes 200 ×
                                            // 600 and is turned to 600 × 200.
                                            var tempEffectiveScalingFactor = mediaWidth / this._stackedRectangles.ImageRectangle.Size.LongEdge;
                                            var rotate = this._stackedRectangles.ImageRectangle.Size.LongEdge != this._stackedRectangles.ImageRectangle.Size.Width;
                                            this.AdjustScalingFactor(ref tempEffectiveScalingFactor);
                                            this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, tempEffectiveScalingFactor);
                                            if(rotate)
                                            {
                                                this._stackedRectangles.Rotate(LantavoStackedRectangleId.Image, 1);
                                            }

                                            this._stackedRectangles.ScalingPageRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
                                        }
                                    }

                                    break;
                                case LantavoMaximumScaleMode.ShortEdge:
                                    {
                                        if(this._stackedRectangles.ImageRectangle.Size.ShortEdge > 0)
                                        {
                                            // Same as LongEdge, but the short edge is brought to
                                            // the media width, and the image is turned when the
                                            // short edge currently lies vertically.
                                            var tempEffectiveScalingFactor = mediaWidth / this._stackedRectangles.ImageRectangle.Size.ShortEdge;
                                            var rotate = this._stackedRectangles.ImageRectangle.Size.ShortEdge != this._stackedRectangles.ImageRectangle.Size.Width;
                                            this.AdjustScalingFactor(ref tempEffectiveScalingFactor);
                                            this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, tempEffectiveScalingFactor);
                                            if(rotate)
                                            {
                                                this._stackedRectangles.Rotate(LantavoStackedRectangleId.Image, 1);
                                            }

                                            this._stackedRectangles.ScalingPageRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
                                        }
                                    }

                                    break;
                            }
                        }
                    }

                    break;
                // Custom scaling fits the image to a named or custom page size, oriented by the
                // setting. CreateOrientatedPageSize reports a bad orientation as
                // ArgumentException, which is raised again as InvalidOperationException.
                case LantavoScaleBy.Custom:
                    {
                        var pageSize = this.GetPageSize(this._scalingSetting.PageSizeId, this._scalingSetting.PageSize);
                        // If the id is not found, no scaling is done and the scaling page
                        // rectangle is left as this method found it.
                        if(pageSize != null)
                        {
                            LantavoMillimeterSize orientatedPageSize;
                            try
                            {
                                orientatedPageSize = LantavoScalingPlacementProvider.CreateOrientatedPageSize(pageSize, this._stackedRectangles.ImageRectangle, this._scalingSetting.PageSizeOrientation, this._defaultOrientation);
                            }
                            catch(ArgumentException e)
                            {
                                throw new InvalidOperationException("Invalid page size orientation in scaling -or- placement setting", e);
                            }

                            this.DoCalculateScaleToPage(this._scalingSetting.DoCrop, this._scalingSetting.AllowRotate, this._scalingSetting.Anchor, orientatedPageSize);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns a page built from the given millimetre size when the id is CUSTOM_PAGE_SIZE_ID.
        /// Any other id is looked up through the page size provider, and whatever the lookup gives,
        /// possibly null, is returned.
        /// </summary>
        private LantavoPageSize GetPageSize(int pageSizeId, LantavoMillimeterSize pageMillimeterSize)
        {
            LantavoPageSize pageSize = null;

            if(pageSizeId == CUSTOM_PAGE_SIZE_ID)
            {
                pageSize = new LantavoPageSize
                {
                    Width = pageMillimeterSize.Width,
                    Height = pageMillimeterSize.Height,
                    DisplayName = "custom",
                    IsActive = true,
                    IsVisible = true,
                };
            }
            else
            {
                pageSize = this._pageSizeProvider.PageSizeHelperProvider.FindAllListEntryById(pageSizeId);
            }

            return pageSize;
        }

        /// <summary>
        /// Caps enlargement at 1 only for custom scaling that fits to the placement page with
        /// reducing-only set. For example, a computed factor of 1.8 becomes 1, while 0.7 stays 0.7.
        /// </summary>
        private void AdjustScalingFactor(ref double effectiveScalingFactor)
        {
            if(this._scalingSetting.ScaleBy == LantavoScaleBy.Custom && this._scalingSetting.DoFitToPlacementPage && this._scalingSetting.DoReducingOnly && effectiveScalingFactor > 1)
            {
                effectiveScalingFactor = 1;
            }
        }

        /// <summary>
        /// Computes one factor that fits the image into pageSize (doScaleSmallerRelativeSide false)
        /// or fills it, overflowing one side (true). When allowed, it first turns the image so its
        /// orientation matches the page. It then lets Version decide how the scaling page rectangle
        /// and the image are laid out.
        /// </summary>
        private void DoCalculateScaleToPage(bool doScaleSmallerRelativeSide, bool allowRotate, LantavoAnchorPage anchor, LantavoMillimeterSize pageSize)
        {
            // Both the image and the page need positive width and height; otherwise nothing is
            // scaled, which also prevents division by zero in the aspect ratios.
            if(Math.Min(this._stackedRectangles.ImageRectangle.Size.Width, this._stackedRectangles.ImageRectangle.Size.Height) > 0 && Math.Min(pageSize.Width, pageSize.Height) > 0)
            {
                bool shouldRotate;
                double tempWidth, tempHeight;
                // The rotation is only decided here. Width and height are swapped in temporaries
                // so the aspect comparison below sees the image as it will be after rotation.
                if(allowRotate)
                {
                    shouldRotate = this._stackedRectangles.ImageRectangle.Size.Orientation != pageSize.Orientation;
                    if(shouldRotate)
                    {
                        tempWidth = this._stackedRectangles.ImageRectangle.Size.Height;
                        tempHeight = this._stackedRectangles.ImageRectangle.Size.Width;
                    }
                    else
                    {
                        tempWidth = this._stackedRectangles.ImageRectangle.Size.Width;
                        tempHeight = this._stackedRectangles.ImageRectangle.Size.Height;
                    }
                }
                else
                {
                    shouldRotate = false;
                    tempWidth = this._stackedRectangles.ImageRectangle.Size.Width;
                    tempHeight = this._stackedRectangles.ImageRectangle.Size.Height;
                }

                var pageAspectRatio = pageSize.Width / pageSize.Height;
                var imageAspectRatio = tempWidth / tempHeight;
                double effectiveScalingFactor;
                // Worked case: image 300 × 200 (aspect 1.5) on page 200 × 100 (aspect 2). The
                // image is relatively narrower, so fitting uses the height, 100/200 = 0.5, giving
                // 150 × 100 inside the page. Filling uses the width, 200/300 ≈ 0.667, giving 200 ×
                // 133 overflowing the height. Equal aspect ratios take the else branch.
                if(imageAspectRatio > 1)
                {
                    if(imageAspectRatio < pageAspectRatio)
                    {
                        if(doScaleSmallerRelativeSide)
                        {
                            effectiveScalingFactor = pageSize.Width / tempWidth;
                        }
                        else
                        {
                            effectiveScalingFactor = pageSize.Height / tempHeight;
                        }
                    }
                    else
                    {
                        if(doScaleSmallerRelativeSide)
                        {
                            effectiveScalingFactor = pageSize.Height / tempHeight;
                        }
                        else
                        {
                            effectiveScalingFactor = pageSize.Width / tempWidth;
                        }
                    }
                }
                else
                {
                    if(imageAspectRatio > pageAspectRatio)
                    {
                        if(doScaleSmallerRelativeSide)
                        {
                            effectiveScalingFactor = pageSize.Height / tempHeight;
                        }
                        else
                        {
                            effectiveScalingFactor = pageSize.Width / tempWidth;
                        }
                    }
                    else
                    {
                        if(doScaleSmallerRelativeSide)
                        {
                            effectiveScalingFactor = pageSize.Width / tempWidth;
                        }
                        else
                        {
                            effectiveScalingFactor = pageSize.Height / tempHeight;
                        }
                    }
                }

                // The cap applies before the destination size is computed, so the page size in
                // version 2 matches the capped image.
                this.AdjustScalingFactor(ref effectiveScalingFactor);
                double destinationWidth, destinationHeight;
                // The destination size uses the unrotated image size multiplied by the factor,
                // swapped when the image will be turned, so it describes the image after Scale and
                // Rotate.
                if(shouldRotate)
                {
                    destinationWidth = this._stackedRectangles.ImageRectangle.Size.Height * effectiveScalingFactor;
                    destinationHeight = this._stackedRectangles.ImageRectangle.Size.Width * effectiveScalingFactor;
                }
                else
                {
                    destinationWidth = this._stackedRectangles.ImageRectangle.Size.Width * effectiveScalingFactor;
                    destinationHeight = this._stackedRectangles.ImageRectangle.Size.Height * effectiveScalingFactor;
                }

                switch(this.Version)
                {
                    case 1:
                        // used from legacy JD1.7.
                        // Does not recalculate the scaling page rectangle.
                        // Use the page size, even if it is too small.
                        // In CalculateScalingPageRectAndVisibleImageRect uses anchor to center the image inside page,
                        // even if the image is larger than the page size.
                        this.CalculateScalingPageRectAndVisibleImageRectVersion1(pageSize, anchor, effectiveScalingFactor, shouldRotate, destinationWidth, destinationHeight);
                        break;
                    default: // 2
                             // Calculate the scaling page rectangle again and use it.
                             // The anchor will not affect the image position.
                        this.CalculateScalingPageRectAndVisibleImageRectVersion2(effectiveScalingFactor, shouldRotate, destinationWidth, destinationHeight);
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps the requested page as the scaling page and positions the image in it by the
        /// anchor. Free space is page minus scaled image and may be negative when the image is
        /// larger. For example, page height 100 and image height 130 with a Bottom anchor gives Top
        /// −30, so the image overhangs the top.
        /// </summary>
        private void CalculateScalingPageRectAndVisibleImageRectVersion1(LantavoMillimeterSize pageSize, LantavoAnchorPage anchor, double effectiveScalingFactor, bool doImageRotate, double destinationWidth, double destinationHeight)
        {
            LantavoMillimeterPosition imagePosition = new LantavoMillimeterPosition();

            var freeVerticalSpace = pageSize.Height - destinationHeight;

            switch(anchor)
            {
                case LantavoAnchorPage.Bottom:
                case LantavoAnchorPage.BottomLeft:
                case LantavoAnchorPage.BottomRight:
                    imagePosition.Top = freeVerticalSpace;
                    break;
                case LantavoAnchorPage.Center:
                case LantavoAnchorPage.LeftCenter:
                case LantavoAnchorPage.RightCenter:
                    imagePosition.Top = freeVerticalSpace / 2;
                    break;
                case LantavoAnchorPage.Top:
                case LantavoAnchorPage.TopLeft:
                case LantavoAnchorPage.TopRight:
                default:
                    break;
            }

            var freeHorizontalSpace = pageSize.Width - destinationWidth;

            switch(anchor)
            {
                case LantavoAnchorPage.BottomRight:
                case LantavoAnchorPage.RightCenter:
                case LantavoAnchorPage.TopRight:
                    imagePosition.Left = freeHorizontalSpace;
                    break;
                case LantavoAnchorPage.Bottom:
                case LantavoAnchorPage.Center:
                case LantavoAnchorPage.Top:
                    imagePosition.Left = freeHorizontalSpace / 2;
                    break;
                case LantavoAnchorPage.BottomLeft:
                case LantavoAnchorPage.LeftCenter:
                case LantavoAnchorPage.TopLeft:
                default:
                    break;
            }

            // The page is placed at the reference position before the image is scaled, turned and
            // then moved by the anchor offset; the move comes last so it applies to the final
            // image size.
            this._stackedRectangles.ScalingPageRectangle.Position.CopyContent(this._referencePosition);
            this._stackedRectangles.ScalingPageRectangle.Size.CopyContent(pageSize);
            this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, effectiveScalingFactor);
            if(doImageRotate)
            {
                this._stackedRectangles.Rotate(LantavoStackedRectangleId.Image, 1);
            }

            this._stackedRectangles.Move(LantavoStackedRectangleId.Image, imagePosition);
        }

        /// <summary>
        /// The scaling page is exactly the destination size at the reference position, so the
        /// anchor has no effect and the image fills the page.
        /// </summary>
        private void CalculateScalingPageRectAndVisibleImageRectVersion2(double effectiveScalingFactor, bool doImageRotate, double destinationWidth, double destinationHeight)
        {
            this._stackedRectangles.ScalingPageRectangle.Position.CopyContent(this._referencePosition);
            this._stackedRectangles.ScalingPageRectangle.Size.Width = destinationWidth;
            this._stackedRectangles.ScalingPageRectangle.Size.Height = destinationHeight;
            this._stackedRectangles.Scale(LantavoStackedRectangleId.Image, effectiveScalingFactor);
            if(doImageRotate)
            {
                this._stackedRectangles.Rotate(LantavoStackedRectangleId.Image, 1);
            }
        }

        /// <summary>
        /// Only a customized placement page carries orientation and anchor values that depend on
        /// rotation; other modes are left as they are. The orientation flip and the clockwise
        /// anchor steps follow the same rules as AdjustScalingSettings.
        /// </summary>
        private void AdjustPlacementSettings(int rotationCounter)
        {
            switch(this._placementSetting.PlacementMode)
            {
                case LantavoPlacementMode.CustomizedPlacementPage:
                    if(rotationCounter % 2 == 1) // if 90 or 270 degrees
                    {
                        if(this._placementSetting.PageSizeOrientation == LantavoOrientation.Landscape)
                        {
                            this._placementSetting.PageSizeOrientation = LantavoOrientation.Portrait;
                        }
                        else if(this._placementSetting.PageSizeOrientation == LantavoOrientation.Portrait)
                        {
                            this._placementSetting.PageSizeOrientation = LantavoOrientation.Landscape;
                        }
                    }

                    for(var i = 0; i < rotationCounter; i++)
                    {
                        this._placementSetting.AnchorPage = this._placementSetting.AnchorPage.RotateAnchorPageBy90CW();
                    }

                    break;
            }
        }

        /// <summary>
        /// Turns the offset vector by the rotation counter modulo 4. With horizontal 10 and
        /// vertical 5: 90 degrees gives horizontal −5 and vertical 10, 180 gives −10 and −5, and
        /// 270 gives 5 and −10.
        /// </summary>
        private void AdjustOffsetPlacementSettings(int rotationCounter)
        {
            switch(rotationCounter % 4)
            {
                case 1: // 90 deg
                    {
                        var tempVertical = this._placementSetting.Offset.Vertical;
                        this._placementSetting.Offset.Vertical = this._placementSetting.Offset.Horizontal;
                        this._placementSetting.Offset.Horizontal = -tempVertical;
                    }

                    break;
                case 2: // 180deg
                    this._placementSetting.Offset.Vertical = -this._placementSetting.Offset.Vertical;
                    this._placementSetting.Offset.Horizontal = -this._placementSetting.Offset.Horizontal;
                    break;
                case 3: // 270 deg
                    {
                        var tempVertical = this._placementSetting.Offset.Vertical;
                        this._placementSetting.Offset.Vertical = -this._placementSetting.Offset.Horizontal;
                        this._placementSetting.Offset.Horizontal = tempVertical;
                    }

                    break;
            }
        }

        /// <summary>
        /// Third stage: sets the placement page rectangle from the scaling page according to the
        /// placement mode. Aligned copies the scaling page, customized puts it on a named page at
        /// the anchor, and AddBorder grows it by the border. An unlisted mode leaves the placement
        /// page unchanged.
        /// </summary>
        private void DoCalculatePlacement(bool allowRotate)
        {
            this.AdjustPlacementSettings(this._stackedRectangles.RotationCounter);

            switch(this._placementSetting.PlacementMode)
            {
                case LantavoPlacementMode.AlignedOnScalingPage:
                    this._stackedRectangles.PlacementPageRectangle.CopyContent(this._stackedRectangles.ScalingPageRectangle);
                    break;
                case LantavoPlacementMode.CustomizedPlacementPage:
                    {
                        // As with scaling, an unknown page id leaves the placement page untouched,
                        // and an invalid orientation becomes InvalidOperationException.
                        var pageSize = this.GetPageSize(this._placementSetting.PageSizeId, this._placementSetting.PageSize);
                        if(pageSize != null)
                        {
                            LantavoMillimeterSize orientatedPageSize;
                            try
                            {
                                orientatedPageSize = LantavoScalingPlacementProvider.CreateOrientatedPageSize(pageSize, this._stackedRectangles.ScalingPageRectangle, this._placementSetting.PageSizeOrientation, this._defaultOrientation);
                            }
                            catch(ArgumentException e)
                            {
                                throw new InvalidOperationException("Invalid page size orientation in placement setting", e);
                            }

                            // The page is only turned when the caller allows it and the
                            // orientations differ.
                            if(allowRotate && this._stackedRectangles.ScalingPageRectangle.Size.Orientation != orientatedPageSize.Orientation)
                            {
                                this._stackedRectangles.Rotate(LantavoStackedRectangleId.Page, 1);
                            }

                            // Both rectangles must have positive width and height before the
                            // anchor offsets are computed.
                            if(Math.Min(this._stackedRectangles.ScalingPageRectangle.Size.Width, this._stackedRectangles.ScalingPageRectangle.Size.Height) > 0 && Math.Min(orientatedPageSize.Width, orientatedPageSize.Height) > 0)
                            {
                                this._stackedRectangles.PlacementPageRectangle.Position.CopyContent(this._referencePosition);
                                this._stackedRectangles.PlacementPageRectangle.Size.CopyContent(orientatedPageSize);

                                // Free space on the placement page, which may be negative.
                                // Placement page 210 × 297 with scaling page 150 × 100 gives (60,
                                // 197); a Center anchor then moves by (30, 98.5).
                                var offset = new LantavoMillimeterSize(this._stackedRectangles.PlacementPageRectangle.Size.Width - this._stackedRectangles.ScalingPageRectangle.Size.Width, this._stackedRectangles.PlacementPageRectangle.Size.Height - this._stackedRectangles.ScalingPageRectangle.Size.Height);

                                LantavoMillimeterPosition addonPosition = new LantavoMillimeterPosition();

                                switch(this._placementSetting.AnchorPage)
                                {
                                    case LantavoAnchorPage.LeftCenter:
                                    case LantavoAnchorPage.Center:
                                    case LantavoAnchorPage.RightCenter:
                                        addonPosition.Top = offset.Height / 2;
                                        break;
                                    case LantavoAnchorPage.BottomLeft:
                                    case LantavoAnchorPage.Bottom:
                                    case LantavoAnchorPage.BottomRight:
                                        addonPosition.Top = offset.Height;
                                        break;
                                    case LantavoAnchorPage.TopLeft:
                                    case LantavoAnchorPage.Top:
                                    case LantavoAnchorPage.TopRight:
                                    default:
                                        break;
                                }

                                switch(this._placementSetting.AnchorPage)
                                {
                                    case LantavoAnchorPage.Top:
                                    case LantavoAnchorPage.Center:
                                    case LantavoAnchorPage.Bottom:
                                        addonPosition.Left = offset.Width / 2;
                                        break;
                                    case LantavoAnchorPage.TopRight:
                                    case LantavoAnchorPage.RightCenter:
                                    case LantavoAnchorPage.BottomRight:
                                        addonPosition.Left = offset.Width;
                                        break;
                                    case LantavoAnchorPage.TopLeft:
                                    case LantavoAnchorPage.LeftCenter:
                                    case LantavoAnchorPage.BottomLeft:
                                    default:
                                        break;
                                }

                                this._stackedRectangles.Move(LantavoStackedRectangleId.Page, addonPosition);
                            }
                        }
                    }

                    break;
                // The placement page is the scaling page enlarged by the border's Width and
                // Height, and the content is shifted by its Left and Top. For example, a 100 × 50
                // page with 10 mm left and right and 5 mm top and bottom becomes 120 × 60 and
                // moves by (10, 5).
                case LantavoPlacementMode.AddBorder:
                    {
                        this._stackedRectangles.PlacementPageRectangle.Position.CopyContent(this._referencePosition);
                        this._stackedRectangles.PlacementPageRectangle.Size.Width = this._stackedRectangles.ScalingPageRectangle.Size.Width + this._placementSetting.Border.Width;
                        this._stackedRectangles.PlacementPageRectangle.Size.Height = this._stackedRectangles.ScalingPageRectangle.Size.Height + this._placementSetting.Border.Height;
                        var moveLogic = new LantavoMillimeterPosition(this._placementSetting.Border.Left, this._placementSetting.Border.Top);
                        this._stackedRectangles.Move(LantavoStackedRectangleId.Page, moveLogic);
                    }

                    break;
            }
        }

        /// <summary>
        /// Fourth stage: the output page starts as the placement page and is shifted by the user
        /// offset, after the offset has been turned for the image's rotation.
        /// </summary>
        private void DoCalculateOffset()
        {
            this.AdjustOffsetPlacementSettings(this._stackedRectangles.RotationCounter);

            LantavoMillimeterPosition offsetPosition = new LantavoMillimeterPosition();
            this._stackedRectangles.OutputPageRectangle.CopyContent(this._stackedRectangles.PlacementPageRectangle);
            offsetPosition.Left = this._placementSetting.Offset.Horizontal;
            offsetPosition.Top = this._placementSetting.Offset.Vertical;
            this._stackedRectangles.Move(LantavoStackedRectangleId.Output, offsetPosition);
        }

        /// <summary>
        /// Decides whether the output page fits the media chosen for scaling, widened by
        /// SizingThresholdInMM on each side. For example, media left 0, width 600 and threshold 2
        /// accept left edges from −2 to 602.
        /// </summary>
        private void DoCalculateOutputPrintable()
        {
            LantavoMillimeterRectangle tempMediaRectangle;
            // On a roll the width is widened but not the height. The vertical test only requires
            // the output to start at or below the media top, because the roll length is set later
            // from the output.
            if(!this.CurrentMediaSize.IsCutSheetMode)
            {
                tempMediaRectangle = new LantavoMillimeterRectangle(this.MediaRectangleForScalingPlacement);
                tempMediaRectangle.Position.Left = tempMediaRectangle.Position.Left - this.SizingThresholdInMM;
                tempMediaRectangle.Position.Top = tempMediaRectangle.Position.Top - this.SizingThresholdInMM;
                tempMediaRectangle.Size.Width = tempMediaRectangle.Size.Width + (2 * this.SizingThresholdInMM);

                this.OutputPrintableHorizontal = this._stackedRectangles.OutputPageRectangle.Left >= tempMediaRectangle.Left
                    && this._stackedRectangles.OutputPageRectangle.Left <= tempMediaRectangle.Right
                    && this._stackedRectangles.OutputPageRectangle.Right >= tempMediaRectangle.Left
                    && this._stackedRectangles.OutputPageRectangle.Right <= tempMediaRectangle.Right;
                this.OutputPrintableVertical = this._stackedRectangles.OutputPageRectangle.Top >= tempMediaRectangle.Top
                    && this._stackedRectangles.OutputPageRectangle.Bottom >= tempMediaRectangle.Top;
            }
            else
            {
                // In cut sheet mode every edge must lie within the widened media rectangle in both
                // directions.
                tempMediaRectangle = new LantavoMillimeterRectangle(this.MediaRectangleForScalingPlacement);
                tempMediaRectangle.Position.Left = tempMediaRectangle.Position.Left - this.SizingThresholdInMM;
                tempMediaRectangle.Position.Top = tempMediaRectangle.Position.Top - this.SizingThresholdInMM;
                tempMediaRectangle.Size.Width = tempMediaRectangle.Size.Width + (2 * this.SizingThresholdInMM);
                tempMediaRectangle.Size.Height = tempMediaRectangle.Size.Height + (2 * this.SizingThresholdInMM);

                this.OutputPrintableHorizontal = this._stackedRectangles.OutputPageRectangle.Left >= tempMediaRectangle.Left
                    && this._stackedRectangles.OutputPageRectangle.Left <= tempMediaRectangle.Right
                    && this._stackedRectangles.OutputPageRectangle.Right >= tempMediaRectangle.Left
                    && this._stackedRectangles.OutputPageRectangle.Right <= tempMediaRectangle.Right;
                this.OutputPrintableVertical = this._stackedRectangles.OutputPageRectangle.Top >= tempMediaRectangle.Top
                    && this._stackedRectangles.OutputPageRectangle.Top <= tempMediaRectangle.Bottom
                    && this._stackedRectangles.OutputPageRectangle.Bottom >= tempMediaRectangle.Top
                    && this._stackedRectangles.OutputPageRectangle.Bottom <= tempMediaRectangle.Bottom;
            }
        }

        /// <summary>
        /// Fifth stage. A printable output is moved across the media by the roll anchor and, on a
        /// roll, the media length is trimmed to end at the output's bottom edge. A non-printable
        /// output instead has the media rectangles rebuilt around the output page.
        /// </summary>
        private void DoCalculatePlacementOnPrinter()
        {
            if(this.OutputPrintable)
            {
                LantavoMillimeterPosition finalMoveLogic = new LantavoMillimeterPosition();
                // Only horizontal free space counts. Media width 610 with output width 400 leaves
                // 210: Center moves by 105, Outside by 210, and Inside or any other value does not
                // move.
                LantavoMillimeterSize offsetToMedia = new LantavoMillimeterSize { Width = this.MediaRectangleForScalingPlacement.Size.Width - this._stackedRectangles.OutputPageRectangle.Size.Width, Height = 0 };

                finalMoveLogic.Reset();
                switch(this._usedAnchorRoll)
                {
                    case LantavoAnchorRoll.Center:
                        finalMoveLogic.Left = offsetToMedia.Width / 2;
                        break;
                    case LantavoAnchorRoll.Outside:
                        finalMoveLogic.Left = offsetToMedia.Width;
                        break;
                    case LantavoAnchorRoll.Inside:
                    default:
                        break;
                }

                this._stackedRectangles.Move(LantavoStackedRectangleId.Medium, finalMoveLogic);

                // The media height is set so the media ends where the output page ends. Crop mode
                // sizes the total media first and derives the printable height from it; otherwise
                // the printable height comes first and the borders are added back.
                if(!this.CurrentMediaSize.IsCutSheetMode)
                {
                    if(this._placementSetting.DoCropOnPrinterMargins)
                    {
                        this._stackedRectangles.TotalMediaRectangle.Size.Height = this._stackedRectangles.OutputPageRectangle.Position.Top + this._stackedRectangles.OutputPageRectangle.Size.Height - this._stackedRectangles.TotalMediaRectangle.Position.Top;
                        this._stackedRectangles.PrintableMediaRectangle.Size.Height = this._stackedRectangles.TotalMediaRectangle.Size.Height - (this.CurrentPrinterBorder.Top + this.CurrentPrinterBorder.Bottom);
                    }
                    else
                    {
                        this._stackedRectangles.PrintableMediaRectangle.Size.Height = this._stackedRectangles.OutputPageRectangle.Position.Top + this._stackedRectangles.OutputPageRectangle.Size.Height - this._stackedRectangles.PrintableMediaRectangle.Position.Top;
                        this._stackedRectangles.TotalMediaRectangle.Size.Height = this._stackedRectangles.PrintableMediaRectangle.Size.Height + (this.CurrentPrinterBorder.Top + this.CurrentPrinterBorder.Bottom);
                    }
                }
            }
            else
            {
                // Not printable: the media is rebuilt from the output page. With cropping the
                // output page becomes the total media and the printable area is inset by the
                // border; without cropping it becomes the printable area and the total media is
                // grown by the border.
                if(this._placementSetting.DoCropOnPrinterMargins)
                {
                    this._stackedRectangles.TotalMediaRectangle.CopyContent(this._stackedRectangles.OutputPageRectangle);
                    this._stackedRectangles.PrintableMediaRectangle.Position.Left = this._stackedRectangles.TotalMediaRectangle.Position.Left + this.CurrentPrinterBorder.Left;
                    this._stackedRectangles.PrintableMediaRectangle.Position.Top = this._stackedRectangles.TotalMediaRectangle.Position.Top + this.CurrentPrinterBorder.Top;
                    this._stackedRectangles.PrintableMediaRectangle.Size.Width = this._stackedRectangles.TotalMediaRectangle.Size.Width - (this.CurrentPrinterBorder.Left + this.CurrentPrinterBorder.Right);
                    this._stackedRectangles.PrintableMediaRectangle.Size.Height = this._stackedRectangles.TotalMediaRectangle.Size.Height - (this.CurrentPrinterBorder.Top + this.CurrentPrinterBorder.Bottom);
                }
                else
                {
                    this._stackedRectangles.PrintableMediaRectangle.CopyContent(this._stackedRectangles.OutputPageRectangle);
                    this._stackedRectangles.TotalMediaRectangle.Position.Left = this._stackedRectangles.PrintableMediaRectangle.Position.Left - this.CurrentPrinterBorder.Left;
                    this._stackedRectangles.TotalMediaRectangle.Position.Top = this._stackedRectangles.PrintableMediaRectangle.Position.Top - this.CurrentPrinterBorder.Top;
                    this._stackedRectangles.TotalMediaRectangle.Size.Width = this._stackedRectangles.PrintableMediaRectangle.Size.Width + (this.CurrentPrinterBorder.Left + this.CurrentPrinterBorder.Right);
                    this._stackedRectangles.TotalMediaRectangle.Size.Height = this._stackedRectangles.PrintableMediaRectangle.Size.Height + (this.CurrentPrinterBorder.Top + this.CurrentPrinterBorder.Bottom);
                }
            }
        }

        /// <summary>
        /// Clears every output and working object before a calculation, so values from an earlier
        /// call cannot leak in. The scaling factor returns to 1 and the rotation to Clockwise0.
        /// </summary>
        private void Reset()
        {
            this.EffectiveScalingFactor = 1;
            this.OutputRotation = LantavoRotation.Clockwise0;
            this.OutputCropBorder.Reset();
            this.OutputCropInkedBorder.Reset();
            this.OutputImageInkedRectangle.Reset();
            this.OutputWhiteBorder.Reset();
            this.OutputImageSize.Reset();
            this.OutputPrintSize.Reset();
            this.OutputPlacementPageToMediaCoverage = 0;
            this.OutputVisibleImageRelation = 0;
            this.OutputMediaHeight = 0;
            this.BorderByPlacement.Reset();
            this.ImageSizeAfterSizing.Reset();
            this.EffectiveOriginalSize.Reset();
            this.ImageToPageBorder.Reset();
            this.PageToMediumBorder.Reset();
            this._stackedRectangles.Reset();
            this._referencePosition.Reset();
            this._scalingSetting.Reset();
            this._placementSetting.Reset();
            // Clears both printability flags through the combined setter.
            this.OutputPrintable = false;
        }

        /// <summary>
        /// Checks the inputs in a fixed order and stops at the first failure. When throwException
        /// is true it throws an ArgumentException naming the property; otherwise it returns false.
        /// InkedRectangle is not checked because it is optional.
        /// </summary>
        private bool CheckInput(bool throwException)
        {
            if(this.Version < 1 || this.Version > 2)
            {
                if(throwException)
                {
                    throw new ArgumentException("Version");
                }

                return false;
            }

            if(this.ScalingSetting == null)
            {
                if(throwException)
                {
                    throw new ArgumentException("ScalingSetting");
                }

                return false;
            }

            if(this.PlacementSetting == null)
            {
                if(throwException)
                {
                    throw new ArgumentException("PlacementSetting");
                }

                return false;
            }

            if(this.OriginalSize == null)
            {
                if(throwException)
                {
                    throw new ArgumentException("OriginalSize");
                }

                return false;
            }

            // The media size must be present and satisfy IsGreaterEqualZero.
            if(this.CurrentMediaSize == null || !this.CurrentMediaSize.IsGreaterEqualZero)
            {
                if(throwException)
                {
                    throw new ArgumentException("CurrentMediaSize");
                }

                return false;
            }

            if(this.CurrentPrinterBorder == null)
            {
                if(throwException)
                {
                    throw new ArgumentException("CurrentPrinterBorder");
                }

                return false;
            }

            // Default is not accepted here, so the fallback roll anchor used in InitRectangles is
            // always Inside, Center or Outside.
            if(this.CurrentDefaultAnchorRoll != LantavoAnchorRoll.Inside && this.CurrentDefaultAnchorRoll != LantavoAnchorRoll.Center && this.CurrentDefaultAnchorRoll != LantavoAnchorRoll.Outside)
            {
                if(throwException)
                {
                    throw new ArgumentException("CurrentDefaultAnchorRoll");
                }

                return false;
            }

            if(this.CurrentRotation != LantavoRotation.Clockwise0 && this.CurrentRotation != LantavoRotation.Clockwise90 && this.CurrentRotation != LantavoRotation.Clockwise180 && this.CurrentRotation != LantavoRotation.Clockwise270)
            {
                if(throwException)
                {
                    throw new ArgumentException("CurrentRotation");
                }

                return false;
            }

            if(this.CurrentMirroring != LantavoMirroring.Normal && this.CurrentMirroring != LantavoMirroring.Horizontally)
            {
                if(throwException)
                {
                    throw new ArgumentException("CurrentMirroring");
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Last stage: hands the destination media rectangle, roll anchor, crop flag and threshold
        /// to FinalizeCalculation. It then copies the values that call produces into the public
        /// output objects.
        /// </summary>
        private void DoCalculateJobSettings()
        {
            var destinationRectangleId = 0;

            // Total maps to 0 and Printable to 1. CropUsedForScalingPlacement follows the crop
            // flag, giving the same rectangle MediaRectangleForScalingPlacement chose.
            switch(this._referenceMediaRectangleSelector)
            {
                case LantavoReferenceRectangleSelector.Total:
                    destinationRectangleId = 0;
                    break;
                case LantavoReferenceRectangleSelector.Printable:
                    destinationRectangleId = 1;
                    break;
                case LantavoReferenceRectangleSelector.CropUsedForScalingPlacement:
                    destinationRectangleId = this._placementSetting.DoCropOnPrinterMargins ? 0 : 1;
                    break;
            }

            this._stackedRectangles.FinalizeCalculation(this._usedAnchorRoll, destinationRectangleId, this._placementSetting.DoCropOnPrinterMargins, this.SizingThresholdInMM);

            this.EffectiveScalingFactor = this._stackedRectangles.TotalScalingFactor;
            // The rotation counter times 90 is converted to a rotation, so a counter of 3 yields
            // the rotation for 270 degrees.
            this.OutputRotation = (this._stackedRectangles.RotationCounter * 90).AngleToRotation();
            this.OutputWhiteBorder.CopyContent(this._stackedRectangles.WhiteBorder);
            this.OutputCropBorder.CopyContent(this._stackedRectangles.ImageBorder);
            // The crop borders are published with the opposite sign of the stacked rectangle
            // borders, by scaling with −1.
            this.OutputCropBorder.Scale(-1);
            this.OutputCropInkedBorder.CopyContent(this._stackedRectangles.InkedBorderReferringPrintableMedia);
            this.OutputCropInkedBorder.Scale(-1);
            this.OutputImageInkedRectangle.CopyContent(this._stackedRectangles.InkedRectangle);
            this.OutputImageSize.CopyContent(this._stackedRectangles.ImageRectangleRaw.Size);
            this.OutputPrintSize.CopyContent(this._stackedRectangles.OutputRectangle.Size);
            this.OutputAnchorRoll = this._usedAnchorRoll;
            this.OutputPlacementPageToMediaCoverage = this._stackedRectangles.OutputPageToMediaCoverage;
            // Bottom edge of the total media, so after roll trimming it is the position where the
            // media ends rather than only its height.
            this.OutputMediaHeight = this._stackedRectangles.TotalMediaRectangle.Position.Top + this._stackedRectangles.TotalMediaRectangle.Size.Height;
            this.OutputVisibleImageRelation = this._stackedRectangles.VisiblePlacementPageRelation;
            this.BorderByPlacement.CopyContent(this._stackedRectangles.WhiteBorderByPlacement);
            // The image-to-page and page-to-media borders are written straight into their output
            // objects.
            this._stackedRectangles.ImageRectangleRaw.CalculateBorder(this._stackedRectangles.PlacementPageRectangleRaw, this.ImageToPageBorder);
            this._stackedRectangles.PlacementPageRectangleRaw.CalculateBorder(this._stackedRectangles.TotalMediaRectangle, this.PageToMediumBorder);
            this.ImageSizeAfterSizing.CopyContent(this._stackedRectangles.ImageRectangleAfterScaling.Size);
        }

        /// <summary>
        /// Writes the inputs and outputs to the debug trace under the given header, unless tracing
        /// is globally disabled. It logs the private setting copies, which after DoCalculate hold
        /// the rotated and overridden settings rather than the caller's originals.
        /// </summary>
        public void TraceValues(string header)
        {
            if(LantavoScalingPlacementSuperProvider.TraceValuesDisabled)
            {
                return;
            }

            header = header ?? string.Empty;

            LantavoTracer.TraceDebug("========= {0} LantavoScalingPlacementProvider INPUT: ==========", header);
            LantavoTracer.TraceDebug("Provider:                           {0}", this.IdentifierString ?? "null");
            LantavoTracer.TraceDebug("Version:                            {0}", this.Version);
            if(this._scalingSetting != null)
            {
                LantavoTracer.TraceDebug("ScalingSetting:");
                this._scalingSetting.TraceValues("                                    ");
            }
            else
            {
                LantavoTracer.TraceDebug("ScalingSetting:                     null");
            }

            if(this._placementSetting != null)
            {
                LantavoTracer.TraceDebug("PlacementSetting:");
                this._placementSetting.TraceValues("                                    ");
            }
            else
            {
                LantavoTracer.TraceDebug("PlacementSetting:                   null");
            }

            // This is called on the instance before and after calculation. It dereferences the
            // required inputs directly, so they must be set when tracing is enabled; the optional
            // InkedRectangle may be null.
            LantavoTracer.TraceDebug("OriginalSize:                       {0}", this.OriginalSize.GetRepresentation());
            LantavoTracer.TraceDebug("InkedRectangle:                     {0}", this.InkedRectangle?.GetRepresentation() ?? "null");
            LantavoTracer.TraceDebug("CurrentMaximumPrintSize:            {0}", this.CurrentMediaSize.GetRepresentation());
            LantavoTracer.TraceDebug("CurrentPrinterBorder:               {0}", this.CurrentPrinterBorder.GetRepresentation());
            LantavoTracer.TraceDebug("CurrentDefaultAnchorRoll:           {0}", this.CurrentDefaultAnchorRoll);
            LantavoTracer.TraceDebug("CurrentRotation:                    {0}", this.CurrentRotation);
            LantavoTracer.TraceDebug("CurrentMirroring:                   {0}", this.CurrentMirroring);

            LantavoTracer.TraceDebug("========= {0} LantavoScalingPlacementProvider OUTPUT: =========", header);
            LantavoTracer.TraceDebug("EffectiveOriginalSize:              {0}", this.EffectiveOriginalSize.GetRepresentation());
            LantavoTracer.TraceDebug("EffectiveScalingFactor:             {0}", this.EffectiveScalingFactor);
            LantavoTracer.TraceDebug("OutputPrintableHorizontal:          {0}", this.OutputPrintableHorizontal);
            LantavoTracer.TraceDebug("OutputPrintableVertical:            {0}", this.OutputPrintableVertical);
            LantavoTracer.TraceDebug("OutputPrintable:                    {0}", this.OutputPrintable);
            LantavoTracer.TraceDebug("OutputWhiteBorder:                  {0}", this.OutputWhiteBorder.GetRepresentation());
            LantavoTracer.TraceDebug("OutputCropBorder:                   {0}", this.OutputCropBorder.GetRepresentation());
            LantavoTracer.TraceDebug("OutputCropInkedBorder:              {0}", this.OutputCropInkedBorder.GetRepresentation());
            LantavoTracer.TraceDebug("OutputImageSize:                    {0}", this.OutputImageSize.GetRepresentation());
            LantavoTracer.TraceDebug("OutputPrintSize:                    {0}", this.OutputPrintSize.GetRepresentation());
            LantavoTracer.TraceDebug("OutputAnchorRoll:                   {0}", this.OutputAnchorRoll);
            LantavoTracer.TraceDebug("OutputRotation:                     {0}", this.OutputRotation);
            LantavoTracer.TraceDebug("BorderByPlacement:                  {0}", this.BorderByPlacement.GetRepresentation());
            LantavoTracer.TraceDebug("ImageSizeAfterSizing:               {0}", this.ImageSizeAfterSizing.GetRepresentation());
            LantavoTracer.TraceDebug("OutputVisibleImageRelation:         {0}", this.OutputVisibleImageRelation);
            LantavoTracer.TraceDebug("OutputMediaHeight:                  {0}", this.OutputMediaHeight);
            LantavoTracer.TraceDebug("OutputPlacementPageToMediaCoverage: {0}", this.OutputPlacementPageToMediaCoverage);
            LantavoTracer.TraceDebug("ImageToPageBorder:                  {0}", this.ImageToPageBorder.GetRepresentation());
            LantavoTracer.TraceDebug("PageToMediumBorder:                 {0}", this.PageToMediumBorder.GetRepresentation());
            LantavoTracer.TraceDebug("========= {0} =============================================", header);
        }

        /// <summary>
        /// Logs the arguments and result of CreateInputBorderFromOutputBorder, unless tracing is
        /// disabled.
        /// </summary>
        private static void TraceValues(LantavoMillimeterBorder outputImageBorder, double scaling, LantavoRotation rotation, LantavoMillimeterBorder inputImageBorder)
        {
            if(LantavoScalingPlacementSuperProvider.TraceValuesDisabled)
            {
                return;
            }

            LantavoTracer.TraceDebug("========= CreateInputBorderFromOutputBorder INPUT: ====");
            LantavoTracer.TraceDebug("OutputImageBorder: {0}", outputImageBorder);
            LantavoTracer.TraceDebug("Scaling:           {0}", scaling);
            LantavoTracer.TraceDebug("Rotation:          {0}", rotation);

            LantavoTracer.TraceDebug("========= CreateInputBorderFromOutputBorder OUTPUT: ===");
            LantavoTracer.TraceDebug("InputImageBorder:  {0}", inputImageBorder);
            LantavoTracer.TraceDebug("=======================================================");
        }

        /// <summary>
        /// Resolves the orientation for a page size. Landscape and Portrait are used as given,
        /// Automatic takes the reference rectangle's orientation, and AntivegetativeAutomatic takes
        /// the opposite. Both automatic cases fall back to defaultOrientation when the reference
        /// orientation is undecided.
        /// </summary>
        private static LantavoMillimeterSize CreateOrientatedPageSize(LantavoPageSize pageSize, LantavoMillimeterRectangle referenceRectangle, LantavoOrientation orientation, LantavoOrientation defaultOrientation)
        {
            LantavoOrientation retOrientation;

            switch(orientation)
            {
                case LantavoOrientation.Landscape:
                case LantavoOrientation.Portrait:
                    retOrientation = orientation;
                    break;
                case LantavoOrientation.Automatic:
                    retOrientation = referenceRectangle.GetOrientation(defaultOrientation);
                    break;
                case LantavoOrientation.AntivegetativeAutomatic:
                    switch(referenceRectangle.GetOrientation(defaultOrientation))
                    {
                        case LantavoOrientation.Landscape:
                            retOrientation = LantavoOrientation.Portrait;
                            break;
                        case LantavoOrientation.Portrait:
                            retOrientation = LantavoOrientation.Landscape;
                            break;
                        default:
                            retOrientation = defaultOrientation;
                            break;
                    }

                    break;
                default:
                    // Any other orientation value throws ArgumentException; both callers raise it
                    // again as InvalidOperationException with their own message.
                    throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("Unknown value: {0}", orientation), nameof(orientation));
            }

            return new LantavoMillimeterSize(pageSize.Width, pageSize.Height, retOrientation);
        }

        /// <summary>
        /// Swaps 90 and 270 so the settings are turned by the inverse of the reference rotation. A
        /// reference of Clockwise90 therefore turns them three quarter turns clockwise, which
        /// equals one turn back.
        /// </summary>
        private void NormalizeSettings(LantavoRotation referenceRotation)
        {
            if(referenceRotation == LantavoRotation.Clockwise90)
            {
                referenceRotation = LantavoRotation.Clockwise270;
            }
            else if(referenceRotation == LantavoRotation.Clockwise270)
            {
                referenceRotation = LantavoRotation.Clockwise90;
            }

            this.AdjustSettings(referenceRotation);
        }

        /// <summary>
        /// Applies one rotation to the scaling, placement and offset settings together, so all
        /// three stay consistent. None skips every adjustment.
        /// </summary>
        private void AdjustSettings(LantavoRotation referenceRotation)
        {
            if(referenceRotation != LantavoRotation.None)
            {
                var rotationCounter = LantavoMillimeterStackedRectangles.RotationToRotationCounter(referenceRotation);
                this.AdjustScalingSettings(rotationCounter);
                this.AdjustPlacementSettings(rotationCounter);
                this.AdjustOffsetPlacementSettings(rotationCounter);
            }
        }

        /// <summary>
        /// Runs the full calculation: validation, reset, copying the settings, the fit-to-page
        /// override, normalization to the reference rotation, the default orientation choice, then
        /// InitRectangles and the later stages. A square original gets Portrait as default
        /// orientation at 0 or 180 degrees and Landscape at 90 or 270; non-square originals always
        /// get Portrait.
        /// </summary>
        public void DoCalculate(LantavoRotation referenceRotation)
        {
            try
            {
                // Validation failures reach the caller as InvalidOperationException wrapping the
                // ArgumentException from CheckInput.
                this.CheckInput(true);
            }
            catch(ArgumentException e)
            {
                throw new InvalidOperationException("Properties invalid", e);
            }

            // Reset must come first, because the settings are then copied into the same objects it
            // clears.
            this.Reset();

            this._scalingSetting.CopyContent(this.ScalingSetting);
            this._placementSetting.CopyContent(this.PlacementSetting);

            //  special case: Fit to page is used in printer mode so it should rotate with it
            if(this._placementSetting.PlacementMode == LantavoPlacementMode.CustomizedPlacementPage && this._scalingSetting.DoFitToPlacementPage)
            {
                // When fitting to a customized placement page, the scaling takes the placement
                // page's id, size and orientation and becomes Custom scaling. The later rotation
                // adjustments then turn both settings the same way.
                this._scalingSetting.PageSizeId = this._placementSetting.PageSizeId;
                this._scalingSetting.PageSize.CopyContent(this._placementSetting.PageSize);
                this._scalingSetting.PageSizeOrientation = this._placementSetting.PageSizeOrientation;
                this._scalingSetting.ScaleBy = LantavoScaleBy.Custom;
            }

            // Normalization must happen after the override above, so the copied page settings are
            // turned too.
            this.NormalizeSettings(referenceRotation);

            // determine default orientation
            this._defaultOrientation = this.OriginalSize.IsSquare ? this.CurrentRotation == LantavoRotation.Clockwise0 || this.CurrentRotation == LantavoRotation.Clockwise180 ? LantavoOrientation.Portrait : LantavoOrientation.Landscape : LantavoOrientation.Portrait;

            // calculate
            this.InitRectangles();
            // Passed to the stacked rectangles before any later stage uses them.
            this._stackedRectangles.IsCutSheetMode = this.CurrentMediaSize.IsCutSheetMode;

            // Reached only when an aligned placement asked explicitly for an anchor roll of None;
            // then every output keeps its reset value.
            if(this._usedAnchorRoll != LantavoAnchorRoll.None)
            {
                // Invalid settings make the stage pass the rectangle through unchanged, so the
                // later stages always have a scaling page and a placement page to work on.
                if(this._scalingSetting.IsValid())
                {
                    this.DoCalculateScaling();
                }
                else
                {
                    this._stackedRectangles.ScalingPageRectangle.CopyContent(this._stackedRectangles.ImageRectangle);
                }

                if(this._placementSetting.IsValid())
                {
                    this.DoCalculatePlacement(allowRotate: false);
                }
                else
                {
                    this._stackedRectangles.PlacementPageRectangle.CopyContent(this._stackedRectangles.ScalingPageRectangle);
                }

                // Offset, printability, media positioning and finalization must run in this order:
                // each reads the output page or flags set by the previous step.
                this.DoCalculateOffset();

                this.DoCalculateOutputPrintable();

                this.DoCalculatePlacementOnPrinter();

                this.DoCalculateJobSettings();
            }
        }

        /// <summary>
        /// Maps a border measured on the output back onto the original image. The steps undo the
        /// forward transform in reverse: divide by the scale, rotate counterclockwise, then mirror.
        /// Example: a 10 mm output border at a scaling of 2 becomes 5 mm on the input before
        /// mirroring and rotation. A scaling of zero or less is rejected, since 1/scaling would be
        /// infinite or flip the sign.
        /// </summary>
        public static LantavoMillimeterBorder CreateInputBorderFromOutputBorder(LantavoMillimeterBorder outputImageBorder, double scaling, LantavoRotation rotation, LantavoMirroring mirroring)
        {
            if(outputImageBorder == null)
            {
                throw new ArgumentNullException(nameof(outputImageBorder));
            }

            if(scaling <= 0)
            {
                throw new ArgumentException("Scaling is not larger than zero", nameof(scaling));
            }

            // Only the four quarter-turn values pass; any other LantavoRotation value throws.
            if(rotation != LantavoRotation.Clockwise0 && rotation != LantavoRotation.Clockwise90 && rotation != LantavoRotation.Clockwise180 && rotation != LantavoRotation.Clockwise270)
            {
                throw new ArgumentException("Invalid value", nameof(rotation));
            }

            if(mirroring != LantavoMirroring.Normal && mirroring != LantavoMirroring.Horizontally)
            {
                throw new ArgumentException("Invalid value", nameof(mirroring));
            }

            var inputImageBorder = new LantavoMillimeterBorder(outputImageBorder);

            inputImageBorder.Scale(1 / scaling);
            inputImageBorder.RotateCounterclockwise(rotation);
            inputImageBorder.Mirror(mirroring);

            TraceValues(outputImageBorder, scaling, rotation, inputImageBorder);

            return inputImageBorder;
        }

        /// <summary>
        /// Tells whether two setting pairs produce the same calculation. Any null argument throws
        /// ArgumentNullException, and placement settings are compared first.
        /// </summary>
        public static bool ContentEquals(LantavoScalingSetting scalingSettingOne, LantavoScalingSetting scalingSettingTwo, LantavoPlacementSetting placementSettingOne, LantavoPlacementSetting placementSettingTwo)
        {
            if(scalingSettingOne == null)
            {
                throw new ArgumentNullException(nameof(scalingSettingOne));
            }

            if(scalingSettingTwo == null)
            {
                throw new ArgumentNullException(nameof(scalingSettingTwo));
            }

            if(placementSettingOne == null)
            {
                throw new ArgumentNullException(nameof(placementSettingOne));
            }

            if(placementSettingTwo == null)
            {
                throw new ArgumentNullException(nameof(placementSettingTwo));
            }

            if(!placementSettingOne.ContentEquals(placementSettingTwo))
            {
                return false;
            }


            // With a customized placement page and fit-to-page on, DoCalculate replaces the
            // scaling page, orientation and mode from the placement setting. Only the
            // scale-to-page base and the reducing-only flag are then compared; the fit flags
            // themselves must match.
            if(placementSettingOne.PlacementMode == LantavoPlacementMode.CustomizedPlacementPage)
            {
                if(scalingSettingOne.DoFitToPlacementPage != scalingSettingTwo.DoFitToPlacementPage)
                {
                    return false;
                }

                if(scalingSettingOne.DoFitToPlacementPage)
                {
                    if(!scalingSettingOne.CheckContentEqualsScaleToPageBase(scalingSettingTwo))
                    {
                        return false;
                    }

                    if(scalingSettingOne.DoReducingOnly != scalingSettingTwo.DoReducingOnly)
                    {
                        return false;
                    }
                }
                else
                {
                    if(!scalingSettingOne.ContentEquals(scalingSettingTwo))
                    {
                        return false;
                    }
                }
            }
            else
            {
                if(!scalingSettingOne.ContentEquals(scalingSettingTwo))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Turns an anchor by the rotation's quarter-turn count, clockwise or counterclockwise. For
        /// example, a rotation giving a counter of 2 applies two single steps in the chosen
        /// direction.
        /// </summary>
        public static LantavoAnchorPage RotateAnchorPage(LantavoRotation rotation, LantavoAnchorPage anchorPage, bool rotateCCW)
        {
            var retVal = anchorPage;
            var rotationCounter = LantavoMillimeterStackedRectangles.RotationToRotationCounter(rotation);

            if(rotateCCW)
            {
                for(var i = 0; i < rotationCounter; i++)
                {
                    retVal = retVal.RotateAnchorPageBy90CCW();
                }
            }
            else
            {
                for(var i = 0; i < rotationCounter; i++)
                {
                    retVal = retVal.RotateAnchorPageBy90CW();
                }
            }

            return retVal;
        }
    }
}
