/*
 * Chooses one scaling-and-placement result for a page by running several
 * LantavoScalingPlacementProvider calculations and keeping the best one. Callers set the public
 * input properties and media sizes, then call DoCalculate. DoCalculate first tries the folding
 * preset's roll width mappings and, only when none is accepted, each listed media size. For every
 * candidate a private pair of providers is calculated unrotated and, under auto-rotation, also
 * turned; the per-candidate winner joins a list ranked by FindBestFittingScalingPlacementPair. The
 * chosen provider is kept in _scalingPlacementProviderResult, and most output properties read
 * through it, giving null, zero, false or default until a calculation succeeds.
 */
namespace De.Lantavo.Common.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Holds both the inputs and the last result. Each DoCalculate replaces the result. A
    /// successful calculation also rewrites CurrentAutorotation with the mode actually used, so the
    /// next call starts from that value.
    /// </summary>
    public class LantavoScalingPlacementSuperProvider
    {
        public const int ScalingPlacementProviderNoRotationIndex = 0;
        public const int ScalingPlacementProviderRotationIndex = 1;
        /// <summary>
        /// Also forced onto folding candidates whose roll width mapping has an active short or long
        /// edge range, in place of SizingThresholdInMM.
        /// </summary>
        public const double DefaultSizingThresholdInMM = 0.0;

        /// <summary>
        /// Initial Version. The value is handed unchanged to every provider pair, whose setter
        /// passes it to both inner providers.
        /// </summary>
        private const int DefaultVersion = 2;
        private readonly ILantavoPageSizeProvider _pageSizeProvider;
        private readonly LantavoReferenceRectangleSelector _referenceMediaRectangleSelect;
        /// <summary>
        /// Winning provider of the last DoCalculate, or null after Reset or when no candidate gave
        /// a result. It is the source for the forwarding output properties.
        /// </summary>
        private LantavoScalingPlacementProvider _scalingPlacementProviderResult;
        /// <summary>
        /// Set by DoCalculate and passed to every inner provider's DoCalculate. Unlike
        /// CurrentRotation, it plays no part in choosing between candidates.
        /// </summary>
        private LantavoRotation _referenceRotation;
        /// <summary>
        /// True when a folding mapping supplied the result. It makes OutputPrintableHorizontal and
        /// OutputPrintableVertical report true whatever the provider's own flags say.
        /// </summary>
        private bool _foldingProgramFound;

        public LantavoScalingPlacementSuperProvider(ILantavoPageSizeProvider pageSizeProvider, LantavoReferenceRectangleSelector referenceMediaRectangleSelect)
        {
            // The All selector is refused here and again by every provider pair, because each pair
            // passes the selector on to two LantavoScalingPlacementProvider instances.
            if (referenceMediaRectangleSelect == LantavoReferenceRectangleSelector.All)
            {
                throw new ArgumentException("Invalid rectangle selection", nameof(referenceMediaRectangleSelect));
            }

            // Checked after the selector, so an All selector is reported first when both arguments
            // are bad.
            this._pageSizeProvider = pageSizeProvider ?? throw new ArgumentNullException(nameof(pageSizeProvider));
            this._referenceMediaRectangleSelect = referenceMediaRectangleSelect;
            this.Version = DefaultVersion;
            this.SizingThresholdInMM = DefaultSizingThresholdInMM;
        }

        /// <summary>
        /// Static, initialised to true, with a private setter. While it stays true, the static
        /// TraceValues overload returns before writing anything.
        /// </summary>
        public static bool TraceValuesDisabled { get; private set; } = true;

        /// <summary>
        /// Copied into each new provider pair for every candidate, so a change takes effect with
        /// the next DoCalculate.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// Used for every media size candidate and for folding mappings that have no active edge
        /// range.
        /// </summary>
        public double SizingThresholdInMM { get; set; }

        /// <summary>
        /// Acts as a template only: its content is copied into the private working settings for
        /// every candidate, and the inner providers receive the working copy, not this instance.
        /// </summary>
        public LantavoScalingSetting ScalingSetting { get; set; }

        public LantavoPlacementSetting PlacementSetting { get; set; }

        public LantavoMillimeterSize OriginalSize { get; set; }

        public LantavoMillimeterRectangle InkedRectangle { get; set; }

        /// <summary>
        /// Must be NoRotation, PositiveRotation, NegativeRotation, Rotation180 or AutoRotation, as
        /// CheckInput enforces. It selects between the fixed and the auto-rotation paths, both when
        /// calculating and when ranking.
        /// </summary>
        public LantavoRotation CurrentRotation { get; set; }

        public LantavoMirroring CurrentMirroring { get; set; }

        /// <summary>
        /// Working copies of ScalingSetting and PlacementSetting. They are refilled through
        /// CopyContent before each candidate and handed to the inner providers, so
        /// DoCalculateForOneMediaSize can set MaximumScaleMode without touching the caller's
        /// ScalingSetting. FindBestFittingScalingPlacementPair reads ScaleBy from this copy,
        /// meaning from the last candidate's refill.
        /// </summary>
        private readonly LantavoScalingSetting _scalingSetting = new LantavoScalingSetting();
        private readonly LantavoPlacementSetting _placementSetting = new LantavoPlacementSetting();
        /// <summary>
        /// Candidate media in insertion order. Order matters because ranking ties keep the earlier
        /// entry. CheckInput demands at least one entry even when a folding preset supplies the
        /// result.
        /// </summary>
        private readonly List<LantavoMillimeterSize> _currentMediaSizes = new List<LantavoMillimeterSize>();

        public IEnumerable<LantavoMillimeterSize> CurrentMediaSizes => this._currentMediaSizes;

        public LantavoMillimeterBorder CurrentPrinterBorder { get; set; }

        /// <summary>
        /// When non-null with DoFolding set, its roll width mappings are tried before the media
        /// size list.
        /// </summary>
        public LantavoFoldingPreset FoldingPreset { get; set; }

        /// <summary>
        /// Read only by each folding mapping's CalculateResultingRotation under AutoRotation.
        /// </summary>
        public LantavoCorner LegendLocation { get; set; }

        /// <summary>
        /// Used for media size candidates; folding candidates use their mapping's Alignment
        /// instead.
        /// </summary>
        public LantavoAnchorRoll CurrentDefaultAnchorRoll { get; set; }

        /// <summary>
        /// May be changed by DoCalculate. A successful result stores the mode used, which for
        /// folding can be AutorotationMediaHeightMinOfTwo instead of the value that was set.
        /// </summary>
        public LantavoAutoRotation CurrentAutorotation { get; set; }

        /// <summary>
        /// Returns zero, not an exception, when no result exists yet or the last calculation found
        /// none.
        /// </summary>
        public double EffectiveScalingFactor
        {
            get
            {
                if (this._scalingPlacementProviderResult == null)
                {
                    return 0.0;
                }

                return this._scalingPlacementProviderResult.EffectiveScalingFactor;
            }
        }

        public LantavoMillimeterBorder OutputWhiteBorder => this._scalingPlacementProviderResult?.OutputWhiteBorder;

        public LantavoMillimeterBorder OutputCropBorder => this._scalingPlacementProviderResult?.OutputCropBorder;

        public LantavoMillimeterRectangle OutputImageInkedRectangle => this._scalingPlacementProviderResult?.OutputImageInkedRectangle;

        public LantavoMillimeterBorder OutputCropInkedBorder => this._scalingPlacementProviderResult?.OutputCropInkedBorder;

        public LantavoMillimeterSize OutputPrintSize => this._scalingPlacementProviderResult?.OutputPrintSize;

        public LantavoMillimeterSize OutputImageSize => this._scalingPlacementProviderResult?.OutputImageSize;

        public LantavoMillimeterBorder ImageToPageBorder => this._scalingPlacementProviderResult?.ImageToPageBorder;

        public LantavoMillimeterBorder PageToMediumBorder => this._scalingPlacementProviderResult?.PageToMediumBorder;

        /// <summary>
        /// Null after Reset, and stays null when no candidate produced a result.
        /// </summary>
        public LantavoMillimeterSize OutputMediaSize { get; private set; }

        /// <summary>
        /// Both axes must fit. With a folding result both halves are forced to true.
        /// </summary>
        public bool OutputPrintable => this.OutputPrintableHorizontal && this.OutputPrintableVertical;

        public bool OutputPrintableHorizontal
        {
            get
            {
                if (this._scalingPlacementProviderResult == null)
                {
                    return false;
                }

                // A folding result has already passed CheckFinalSize, which checked each edge
                // either against an active range or against the provider's printable flag. Here it
                // is reported as printable outright.
                return this._foldingProgramFound ? true : this._scalingPlacementProviderResult.OutputPrintableHorizontal;
            }
        }

        public bool OutputPrintableVertical
        {
            get
            {
                if (this._scalingPlacementProviderResult == null)
                {
                    return false;
                }

                return this._foldingProgramFound ? true : this._scalingPlacementProviderResult.OutputPrintableVertical;
            }
        }

        public LantavoMillimeterBorder BorderByPlacement => this._scalingPlacementProviderResult?.BorderByPlacement;

        public LantavoMillimeterSize ImageSizeAfterSizing => this._scalingPlacementProviderResult?.ImageSizeAfterSizing;

        public LantavoMillimeterSize EffectiveOriginalSize => this._scalingPlacementProviderResult?.EffectiveOriginalSize;

        /// <summary>
        /// Without a result this returns default(LantavoAnchorRoll), the same as OutputRotation
        /// does for its type.
        /// </summary>
        public LantavoAnchorRoll OutputAnchorRoll
        {
            get
            {
                if (this._scalingPlacementProviderResult == null)
                {
                    return default(LantavoAnchorRoll);
                }

                return this._scalingPlacementProviderResult.OutputAnchorRoll;
            }
        }

        public LantavoRotation OutputRotation
        {
            get
            {
                if (this._scalingPlacementProviderResult == null)
                {
                    return default(LantavoRotation);
                }

                return this._scalingPlacementProviderResult.OutputRotation;
            }
        }

        /// <summary>
        /// Null-conditional on both the result and its StackedRectangles, so either being null
        /// yields null.
        /// </summary>
        public LantavoMillimeterRectangle TotalMediaRectangle => this._scalingPlacementProviderResult?.StackedRectangles?.TotalMediaRectangle;

        /// <summary>
        /// Set by GetCalculationResult to the accepted folding mapping. It is null when a media
        /// size from the list won, because those pairs carry no mapping.
        /// </summary>
        public LantavoRollWidthMapping OutputRollWidthMapping { get; private set; }

        /// <summary>
        /// Zero unless a folding mapping won; then copied from that mapping, like
        /// OutputDelayForNextPage.
        /// </summary>
        public int OutputFoldingProgramNumber { get; private set; }

        public int OutputDelayForNextPage { get; private set; }

        /// <summary>
        /// Runs one complete calculation, and the order matters. Reset clears the previous outputs.
        /// CheckInput throws InvalidOperationException for an unknown rotation or auto-rotation
        /// value or an empty media list. Then the folding list is tried, and the media size list
        /// only when folding produced nothing.
        /// </summary>
        public void DoCalculate(LantavoRotation referenceRotation)
        {
            this.Reset();
            this._referenceRotation = referenceRotation;

            this.CheckInput(true);

            // GetCalculationResult writes the result fields in both branches, so the media size
            // branch simply overwrites whatever a failed folding attempt left.
            this._foldingProgramFound = this.DoCalculateForFoldingList();

            if (!this._foldingProgramFound)
            {
                this.DoCalculateForMediaSizeList();
            }

            if (this._scalingPlacementProviderResult != null)
            {
                // The medium given to the winning provider. For a folding result it is the
                // roll-width size with the 99999.0 height built in DoCalculateForFoldingList.
                this.OutputMediaSize = this._scalingPlacementProviderResult.CurrentMediaSize;

                TraceValues(this._scalingPlacementProviderResult, this.CurrentRotation, this.CurrentAutorotation, this.OutputRotation, this.OutputFoldingProgramNumber, this.OutputDelayForNextPage, "Multiple PrintSize / Result");
            }
            else
            {
                // A failed calculation only traces an error. The outputs stay in their reset
                // state, for example EffectiveScalingFactor 0.0 and OutputPrintable false.
                LantavoTracer.TraceError("scalingPlacementProvider: result is null");
            }
        }

        /// <summary>
        /// Appends and never replaces; call ClearCurrentMediaSizes first to start a new list.
        /// Duplicates are kept, and null elements are accepted here but skipped later in
        /// DoCalculateForMediaSizeList. Only a null array throws.
        /// </summary>
        public void AddCurrentMediaSizes(params LantavoMillimeterSize[] millimeterMediaSizes)
        {
            if (millimeterMediaSizes == null)
            {
                throw new ArgumentNullException(nameof(millimeterMediaSizes));
            }

            this._currentMediaSizes.AddRange(millimeterMediaSizes);
        }

        public void ClearCurrentMediaSizes()
        {
            this._currentMediaSizes.Clear();
        }

        /// <summary>
        /// Builds one provider pair per usable media size, each calculated with the caller's
        /// CurrentRotation, CurrentDefaultAnchorRoll and CurrentAutorotation, and lets
        /// GetCalculationResult rank them. If every entry is null or has a width of zero or less,
        /// the list stays empty and the result is null.
        /// </summary>
        private bool DoCalculateForMediaSizeList()
        {
            List<LantavoScalingPlacementProviderPair> scalingPlacementProviderPairs = null;

            if (this._currentMediaSizes.Any())
            {
                scalingPlacementProviderPairs = new List<LantavoScalingPlacementProviderPair>();

                foreach (LantavoMillimeterSize mediaSize in this._currentMediaSizes)
                {
                    // Entries without a positive width are skipped silently; for example, a size
                    // of 0 x 297 never becomes a candidate.
                    if (mediaSize != null && mediaSize.Width > 0)
                    {
                        // A fresh pair per medium keeps each candidate's providers and result
                        // alive for the comparison that follows the loop.
                        LantavoScalingPlacementProviderPair scalingPlacementProviderPair = new LantavoScalingPlacementProviderPair(this._pageSizeProvider, this._referenceMediaRectangleSelect)
                        {
                            Version = this.Version,
                            SizingThresholdInMM = this.SizingThresholdInMM
                        };

                        // The working settings are refilled for each candidate, because
                        // DoCalculateForOneMediaSize writes MaximumScaleMode into them.
                        this._scalingSetting.CopyContent(this.ScalingSetting);
                        this._placementSetting.CopyContent(this.PlacementSetting);
                        this.DoCalculateForOneMediaSize(mediaSize, scalingPlacementProviderPair, this.CurrentRotation, this.CurrentDefaultAnchorRoll, this.CurrentAutorotation);
                        scalingPlacementProviderPairs.Add(scalingPlacementProviderPair);
                    }
                }
            }

            return this.GetCalculationResult(scalingPlacementProviderPairs, this.CurrentAutorotation);
        }

        /// <summary>
        /// Walks the folding preset's roll width mappings in order and accepts the first whose
        /// calculation passes CheckFinalSize; later mappings are not tried. The accepted pair is
        /// the list's only element, so ranking just confirms it. Returns false when the preset is
        /// null, folding is off, or no mapping qualifies.
        /// </summary>
        private bool DoCalculateForFoldingList()
        {
            List<LantavoScalingPlacementProviderPair> scalingPlacementProviderPairs = null;
            LantavoAutoRotation currentAutorotation = this.CurrentAutorotation;

            if (this.FoldingPreset != null && this.FoldingPreset.DoFolding)
            {
                scalingPlacementProviderPairs = new List<LantavoScalingPlacementProviderPair>();

                // Only AutorotationCommon and AutorotationMediaHeightMinOfTwo are kept.
                // NoAutorotation and NoAutorotationAspectOriented become
                // AutorotationMediaHeightMinOfTwo for this folding pass, and GetCalculationResult
                // stores the replacement in CurrentAutorotation on success.
                if (currentAutorotation != LantavoAutoRotation.AutorotationCommon && currentAutorotation != LantavoAutoRotation.AutorotationMediaHeightMinOfTwo)
                {
                    currentAutorotation = LantavoAutoRotation.AutorotationMediaHeightMinOfTwo;
                }

                foreach (LantavoRollWidthMapping rollWidthMapping in this.FoldingPreset.RollWidthMappings)
                {
                    LantavoScalingPlacementProviderPair scalingPlacementProviderPair = new LantavoScalingPlacementProviderPair(this._pageSizeProvider, this._referenceMediaRectangleSelect)
                    {
                        Version = this.Version,
                        RollWidthMapping = rollWidthMapping
                    };

                    // An active short or long edge range forces the threshold to
                    // DefaultSizingThresholdInMM; otherwise the caller's SizingThresholdInMM
                    // applies.
                    if (rollWidthMapping.ShortEdgeRange.IsActive || rollWidthMapping.LongEdgeRange.IsActive)
                    {
                        scalingPlacementProviderPair.SizingThresholdInMM = DefaultSizingThresholdInMM;
                    }
                    else
                    {
                        scalingPlacementProviderPair.SizingThresholdInMM = this.SizingThresholdInMM;
                    }

                    this._scalingSetting.CopyContent(this.ScalingSetting);
                    this._placementSetting.CopyContent(this.PlacementSetting);

                    LantavoRotation rotation = this.CurrentRotation;

                    // Under AutoRotation each mapping fixes its own rotation from legend use,
                    // legend corner, original orientation and mirroring. A mapping whose rotation
                    // is not one of the four fixed values is skipped by the IsRotationDefinite
                    // check below.
                    if (rotation == LantavoRotation.AutoRotation)
                    {
                        rotation = rollWidthMapping.CalculateResultingRotation(this.FoldingPreset.UseLegendPosition, this.LegendLocation, this.OriginalSize.Orientation, this.CurrentMirroring);
                    }

                    // The mapping's Alignment replaces CurrentDefaultAnchorRoll for this
                    // candidate.
                    LantavoAnchorRoll anchorRoll = rollWidthMapping.Alignment;

                    if (IsRotationDefinite(rotation))
                    {
                        // The medium is the mapping's roll width with a fixed 99999.0 height, in
                        // portrait orientation.
                        LantavoMillimeterSize mediaSize = new LantavoMillimeterSize(rollWidthMapping.RollWidth, 99999.0, LantavoOrientation.Portrait);

                        // rotation is fixed here, so only the pair's NoRotation provider is
                        // calculated, with that rotation. currentAutorotation then matters only
                        // for ranking and for what GetCalculationResult stores.
                        this.DoCalculateForOneMediaSize(mediaSize, scalingPlacementProviderPair, rotation, anchorRoll, currentAutorotation);

                        LantavoScalingPlacementProvider scalingPlacementProvider = scalingPlacementProviderPair.ScalingPlacementProviderResult;
                        // A mapping is accepted only when a result exists and CheckFinalSize
                        // passes; otherwise the loop moves on to the next mapping.
                        if (scalingPlacementProvider != null && CheckFinalSize(scalingPlacementProvider, rollWidthMapping))
                        {
                            // The print height is raised to the smallest snap length at least as
                            // large. For example, SnapToLength "297;420" with a height of 350
                            // gives 420, an offset of 70. A height above 420 finds no value and
                            // stays unchanged. With no parsable entry the list holds only the
                            // current height, giving an offset of 0.
                            List<double> snap2Lengths = CreateSortedSnapToLengthList(rollWidthMapping, scalingPlacementProvider.OutputPrintSize.Height);
                            double? snapOutputHeight = GetSameOrNextLargerHeight(scalingPlacementProvider.OutputPrintSize.Height, snap2Lengths);

                            // The outputHeight is aligned to snapHeight. Take the delta (won't be negative) as an offset to the ouput white border
                            if (snapOutputHeight.HasValue == true)
                            {
                                // The offset is added to the print height, and the same amount is
                                // added to the white border, so the border grows with the print
                                // height.
                                double snapToLengthOffset = snapOutputHeight.Value - scalingPlacementProvider.OutputPrintSize.Height;
                                scalingPlacementProvider.OutputPrintSize.Height += snapToLengthOffset;

                                // With legend positioning, the whole offset goes to the legend's
                                // edge: bottom corners enlarge the bottom border, top corners the
                                // top border, and any other value splits it equally. Without
                                // legend positioning the offset is always split, so 70 becomes 35
                                // above and 35 below.
                                if (this.FoldingPreset.UseLegendPosition)
                                {
                                    // if UseLegendPosition is used, this positioning only works if SnapToLength is 1 value only
                                    switch (rollWidthMapping.LegendLocation)
                                    {
                                        case LantavoCorner.BottomLeft:
                                        case LantavoCorner.BottomRight:
                                            scalingPlacementProvider.OutputWhiteBorder.Bottom += snapToLengthOffset;
                                            break;
                                        case LantavoCorner.TopLeft:
                                        case LantavoCorner.TopRight:
                                            scalingPlacementProvider.OutputWhiteBorder.Top += snapToLengthOffset;
                                            break;
                                        default:
                                            scalingPlacementProvider.OutputWhiteBorder.Bottom += snapToLengthOffset / 2;
                                            scalingPlacementProvider.OutputWhiteBorder.Top += snapToLengthOffset / 2;
                                            break;
                                    }
                                }
                                else
                                {
                                    scalingPlacementProvider.OutputWhiteBorder.Bottom += snapToLengthOffset / 2;
                                    scalingPlacementProvider.OutputWhiteBorder.Top += snapToLengthOffset / 2;
                                }
                            }

                            // The first accepted mapping wins. break ends the search, so the
                            // mapping order in the preset decides priority.
                            scalingPlacementProviderPairs.Add(scalingPlacementProviderPair);
                            break;
                        }
                    }
                }
            }

            return this.GetCalculationResult(scalingPlacementProviderPairs, currentAutorotation);
        }

        /// <summary>
        /// Returns the first list value not below referenceHeight, relying on the ascending order
        /// from CreateSortedSnapToLengthList, or null when every value is smaller. For example,
        /// with 297 and 420, a height of 297 returns 297 (equal counts) and a height of 300 returns
        /// 420.
        /// </summary>
        private static double? GetSameOrNextLargerHeight(double referenceHeight, List<double> snap2Lengths)
        {
            foreach (double height in snap2Lengths)
            {
                if (height >= referenceHeight)
                {
                    return height;
                }
            }

            return null;
        }

        /// <summary>
        /// Splits SnapToLength on ';', trims each item, keeps those that double.TryParse accepts
        /// under the current culture, then sorts ascending. Unparsable items are dropped silently
        /// and duplicates stay. When nothing survives, defaultHeight is the only entry, so the snap
        /// step leaves the height unchanged.
        /// </summary>
        private static List<double> CreateSortedSnapToLengthList(LantavoRollWidthMapping rollWidthMapping, double defaultHeight)
        {
            List<double> snapToLengthList = new List<double>();

            if (!string.IsNullOrWhiteSpace(rollWidthMapping.SnapToLength))
            {
                string[] items = rollWidthMapping.SnapToLength.Split(new[] { ';' });
                foreach (string item in items)
                {
                    if (double.TryParse(item.Trim(), out double result))
                    {
                        snapToLengthList.Add(result);
                    }
                }

                snapToLengthList.Sort();
            }

            if (!snapToLengthList.Any())
            {
                snapToLengthList.Add(defaultHeight);
            }

            return snapToLengthList;
        }

        /// <summary>
        /// Publishes the ranked winner into the result field and outputs, or clears them all when
        /// there is none, and returns whether a result exists. Pairs from the media size list have
        /// no RollWidthMapping, hence the zero folding number and delay. On success it also
        /// overwrites CurrentAutorotation with the mode that was used.
        /// </summary>
        private bool GetCalculationResult(IEnumerable<LantavoScalingPlacementProviderPair> scalingPlacementProviderPairs, LantavoAutoRotation currentAutorotation)
        {
            LantavoScalingPlacementProviderPair scalingPlacementProviderPair = this.FindBestFittingScalingPlacementPair(scalingPlacementProviderPairs, currentAutorotation);

            if (scalingPlacementProviderPair != null)
            {
                this._scalingPlacementProviderResult = scalingPlacementProviderPair.ScalingPlacementProviderResult;
                this.OutputRollWidthMapping = scalingPlacementProviderPair.RollWidthMapping;
                this.OutputFoldingProgramNumber = scalingPlacementProviderPair.RollWidthMapping == null ? 0 : scalingPlacementProviderPair.RollWidthMapping.FoldingProgramNumber;
                this.OutputDelayForNextPage = scalingPlacementProviderPair.RollWidthMapping == null ? 0 : scalingPlacementProviderPair.RollWidthMapping.DelayForNextPage;
                this.CurrentAutorotation = currentAutorotation;
            }
            else
            {
                this._scalingPlacementProviderResult = null;
                this.OutputRollWidthMapping = null;
                this.OutputFoldingProgramNumber = 0;
                this.OutputDelayForNextPage = 0;
            }

            return this._scalingPlacementProviderResult != null;
        }

        /// <summary>
        /// Ranks candidates in two stages. If any result is printable, non-printable ones are
        /// excluded; otherwise all non-null results compete. The tie-break order depends on
        /// ScaleBy, CurrentRotation and the auto-rotation mode. Every comparison is strict, so on a
        /// full tie the earlier candidate in list order stays. Returns null for a null or empty
        /// list and when no branch applies.
        /// </summary>
        private LantavoScalingPlacementProviderPair FindBestFittingScalingPlacementPair(IEnumerable<LantavoScalingPlacementProviderPair> scalingPlacementProviderPairs, LantavoAutoRotation currentAutorotation)
        {
            LantavoScalingPlacementProviderPair scalingPlacementProviderPair = null;

            if (scalingPlacementProviderPairs != null && scalingPlacementProviderPairs.Any())
            {
                bool printableAvailable = false;

                foreach (LantavoScalingPlacementProviderPair spp in scalingPlacementProviderPairs)
                {
                    if (spp.ScalingPlacementProviderResult != null && spp.ScalingPlacementProviderResult.OutputPrintable)
                    {
                        printableAvailable = true;
                        break;
                    }
                }

                LantavoScalingPlacementProvider resultScalingPlacementProvider = null;
                LantavoScalingPlacementProvider scalingPlacementProvider = null;

                // PrintArea ranking: higher OutputVisibleImageRelation first, then larger output
                // image area, then higher page-to-media coverage, then an unrotated result over a
                // rotated one.
                if (this._scalingSetting.ScaleBy == LantavoScaleBy.PrintArea)
                {
                    foreach (LantavoScalingPlacementProviderPair spp in scalingPlacementProviderPairs)
                    {
                        scalingPlacementProvider = spp.ScalingPlacementProviderResult;

                        if (scalingPlacementProvider != null)
                        {
                            // A candidate is taken if nothing is printable, or if it is printable
                            // itself.
                            if (!printableAvailable || printableAvailable && scalingPlacementProvider.OutputPrintable)
                            {
                                if (resultScalingPlacementProvider == null ||
                                    scalingPlacementProvider.OutputVisibleImageRelation > resultScalingPlacementProvider.OutputVisibleImageRelation ||
                                    (scalingPlacementProvider.OutputVisibleImageRelation == resultScalingPlacementProvider.OutputVisibleImageRelation && scalingPlacementProvider.OutputImageSize.Area > resultScalingPlacementProvider.OutputImageSize.Area) ||
                                    (scalingPlacementProvider.OutputVisibleImageRelation == resultScalingPlacementProvider.OutputVisibleImageRelation && scalingPlacementProvider.OutputImageSize.Area == resultScalingPlacementProvider.OutputImageSize.Area && scalingPlacementProvider.OutputPlacementPageToMediaCoverage > resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage) ||
                                    (scalingPlacementProvider.OutputVisibleImageRelation == resultScalingPlacementProvider.OutputVisibleImageRelation && scalingPlacementProvider.OutputImageSize.Area == resultScalingPlacementProvider.OutputImageSize.Area && scalingPlacementProvider.OutputPlacementPageToMediaCoverage == resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage && scalingPlacementProvider.OutputRotation == LantavoRotation.NoRotation && resultScalingPlacementProvider.OutputRotation != LantavoRotation.NoRotation))
                                {
                                    resultScalingPlacementProvider = scalingPlacementProvider;
                                    scalingPlacementProviderPair = spp;
                                }
                            }
                        }
                    }
                }
                else if (this.CurrentRotation == LantavoRotation.NoRotation || this.CurrentRotation == LantavoRotation.PositiveRotation || this.CurrentRotation == LantavoRotation.NegativeRotation || this.CurrentRotation == LantavoRotation.Rotation180)
                {
                    // Fixed rotation: higher visible relation, then higher coverage, then the
                    // smaller OutputMediaHeight.
                    foreach (LantavoScalingPlacementProviderPair spp in scalingPlacementProviderPairs)
                    {
                        scalingPlacementProvider = spp.ScalingPlacementProviderResult;

                        if (spp.ScalingPlacementProviderResult != null)
                        {
                            if (!printableAvailable || printableAvailable && spp.ScalingPlacementProviderResult.OutputPrintable)
                            {
                                if (resultScalingPlacementProvider == null ||
                                    spp.ScalingPlacementProviderResult.OutputVisibleImageRelation > resultScalingPlacementProvider.OutputVisibleImageRelation ||
                                    (spp.ScalingPlacementProviderResult.OutputVisibleImageRelation == resultScalingPlacementProvider.OutputVisibleImageRelation && spp.ScalingPlacementProviderResult.OutputPlacementPageToMediaCoverage > resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage) ||
                                    (spp.ScalingPlacementProviderResult.OutputVisibleImageRelation == resultScalingPlacementProvider.OutputVisibleImageRelation && spp.ScalingPlacementProviderResult.OutputPlacementPageToMediaCoverage == resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage && spp.ScalingPlacementProviderResult.OutputMediaHeight < resultScalingPlacementProvider.OutputMediaHeight))
                                {
                                    resultScalingPlacementProvider = spp.ScalingPlacementProviderResult;
                                    scalingPlacementProviderPair = spp;
                                }
                            }
                        }
                    }
                }
                else if (this.CurrentRotation == LantavoRotation.AutoRotation)
                {
                    switch (currentAutorotation)
                    {
                        // NoAutorotation ranks by higher visible relation. On a tie an unrotated
                        // result beats a rotated one, and only results with the same
                        // OutputRotation go on to compare coverage and then the smaller media
                        // height. Two differently rotated results, for example PositiveRotation
                        // against Rotation180, never replace each other on a tie.
                        case LantavoAutoRotation.NoAutorotation:
                            foreach (LantavoScalingPlacementProviderPair spp in scalingPlacementProviderPairs)
                            {
                                scalingPlacementProvider = spp.ScalingPlacementProviderResult;

                                if (scalingPlacementProvider != null)
                                {
                                    if (!printableAvailable || printableAvailable && scalingPlacementProvider.OutputPrintable)
                                    {
                                        if (resultScalingPlacementProvider == null ||
                                            scalingPlacementProvider.OutputVisibleImageRelation > resultScalingPlacementProvider.OutputVisibleImageRelation ||
                                            scalingPlacementProvider.OutputVisibleImageRelation == resultScalingPlacementProvider.OutputVisibleImageRelation && (scalingPlacementProvider.OutputRotation == LantavoRotation.NoRotation && resultScalingPlacementProvider.OutputRotation != LantavoRotation.NoRotation || ((scalingPlacementProvider.OutputRotation != LantavoRotation.NoRotation && resultScalingPlacementProvider.OutputRotation != LantavoRotation.NoRotation || scalingPlacementProvider.OutputRotation == LantavoRotation.NoRotation && resultScalingPlacementProvider.OutputRotation == LantavoRotation.NoRotation) && scalingPlacementProvider.OutputRotation == resultScalingPlacementProvider.OutputRotation && (scalingPlacementProvider.OutputPlacementPageToMediaCoverage > resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage || scalingPlacementProvider.OutputPlacementPageToMediaCoverage == resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage && scalingPlacementProvider.OutputMediaHeight < resultScalingPlacementProvider.OutputMediaHeight))))
                                        {
                                            resultScalingPlacementProvider = scalingPlacementProvider;
                                            scalingPlacementProviderPair = spp;
                                        }
                                    }
                                }
                            }

                            break;
                        // Higher visible relation, then higher coverage, then unrotated over
                        // rotated. When both are unrotated or both are rotated, the smaller
                        // OutputMediaHeight wins, without requiring equal rotations.
                        case LantavoAutoRotation.AutorotationCommon:
                        case LantavoAutoRotation.AutorotationMediaHeightMinOfTwo:
                            foreach (LantavoScalingPlacementProviderPair spp in scalingPlacementProviderPairs)
                            {
                                scalingPlacementProvider = spp.ScalingPlacementProviderResult;

                                if (scalingPlacementProvider != null)
                                {
                                    if (!printableAvailable || printableAvailable && scalingPlacementProvider.OutputPrintable)
                                    {
                                        if (resultScalingPlacementProvider == null ||
                                            scalingPlacementProvider.OutputVisibleImageRelation > resultScalingPlacementProvider.OutputVisibleImageRelation ||
                                            scalingPlacementProvider.OutputVisibleImageRelation == resultScalingPlacementProvider.OutputVisibleImageRelation && (scalingPlacementProvider.OutputPlacementPageToMediaCoverage > resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage || scalingPlacementProvider.OutputPlacementPageToMediaCoverage == resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage && (scalingPlacementProvider.OutputRotation == LantavoRotation.NoRotation && resultScalingPlacementProvider.OutputRotation != LantavoRotation.NoRotation || ((scalingPlacementProvider.OutputRotation != LantavoRotation.NoRotation && resultScalingPlacementProvider.OutputRotation != LantavoRotation.NoRotation || scalingPlacementProvider.OutputRotation == LantavoRotation.NoRotation && resultScalingPlacementProvider.OutputRotation == LantavoRotation.NoRotation) && scalingPlacementProvider.OutputMediaHeight < resultScalingPlacementProvider.OutputMediaHeight))))
                                        {
                                            resultScalingPlacementProvider = scalingPlacementProvider;
                                            scalingPlacementProviderPair = spp;
                                        }
                                    }
                                }
                            }

                            break;
                        // Higher visible relation, then the smaller OutputMediaHeight, then higher
                        // coverage, then unrotated over rotated.
                        case LantavoAutoRotation.NoAutorotationAspectOriented:
                            foreach (LantavoScalingPlacementProviderPair spp in scalingPlacementProviderPairs)
                            {
                                scalingPlacementProvider = spp.ScalingPlacementProviderResult;

                                if (scalingPlacementProvider != null)
                                {
                                    if (!printableAvailable || printableAvailable && scalingPlacementProvider.OutputPrintable)
                                    {
                                        if (resultScalingPlacementProvider == null ||
                                            scalingPlacementProvider.OutputVisibleImageRelation > resultScalingPlacementProvider.OutputVisibleImageRelation ||
                                            scalingPlacementProvider.OutputVisibleImageRelation == resultScalingPlacementProvider.OutputVisibleImageRelation && (scalingPlacementProvider.OutputMediaHeight < resultScalingPlacementProvider.OutputMediaHeight || scalingPlacementProvider.OutputMediaHeight == resultScalingPlacementProvider.OutputMediaHeight && (scalingPlacementProvider.OutputPlacementPageToMediaCoverage > resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage || scalingPlacementProvider.OutputPlacementPageToMediaCoverage == resultScalingPlacementProvider.OutputPlacementPageToMediaCoverage && scalingPlacementProvider.OutputRotation == LantavoRotation.NoRotation && resultScalingPlacementProvider.OutputRotation != LantavoRotation.NoRotation)))
                                        {
                                            resultScalingPlacementProvider = scalingPlacementProvider;
                                            scalingPlacementProviderPair = spp;
                                        }
                                    }
                                }
                            }

                            break;
                    }
                }
            }

            return scalingPlacementProviderPair;
        }

        /// <summary>
        /// Calculates one candidate medium and stores the chosen inner provider in the pair. A
        /// fixed rotation uses only the pair's NoRotation provider, set to that rotation.
        /// AutoRotation always calculates the unrotated variant plus one turned variant and picks
        /// between them. Whenever just one of the two is printable, that one wins; otherwise the
        /// mode's comparison decides.
        /// </summary>
        private void DoCalculateForOneMediaSize(LantavoMillimeterSize mediaSize, LantavoScalingPlacementProviderPair scalingPlacementProviderPair, LantavoRotation currentRotation, LantavoAnchorRoll currentDefaultAnchorRoll, LantavoAutoRotation currentAutorotation)
        {
            scalingPlacementProviderPair.Reset();

            // maximum turn of 90 degrees will be accepted
            if (currentRotation == LantavoRotation.AutoRotation)
            {
                // This mode is written into the shared working settings, which every inner
                // provider for this candidate receives.
                this._scalingSetting.MaximumScaleMode = LantavoMaximumScaleMode.MaximumMediaSizeTurned;
            }
            else
            {
                this._scalingSetting.MaximumScaleMode = LantavoMaximumScaleMode.MaximumMediaSize;
            }

            LantavoScalingPlacementProvider scalingPlacementProviderNoRotation = scalingPlacementProviderPair.ScalingPlacementProviderNoRotation;
            LantavoScalingPlacementProvider scalingPlacementProviderRotation = scalingPlacementProviderPair.ScalingPlacementProviderRotation;
            LantavoScalingPlacementProvider scalingPlacementProviderResult = null;

            switch (currentRotation)
            {
                case LantavoRotation.NoRotation:
                case LantavoRotation.PositiveRotation:
                case LantavoRotation.NegativeRotation:
                case LantavoRotation.Rotation180:
                    // Any fixed rotation, including PositiveRotation and Rotation180, is
                    // calculated on the NoRotation provider; the Rotation provider is not
                    // recalculated for this candidate.
                    this.SetInputs(scalingPlacementProviderNoRotation, currentRotation, mediaSize, currentDefaultAnchorRoll);
                    scalingPlacementProviderNoRotation.DoCalculate(this._referenceRotation);
                    scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                    break;
                case LantavoRotation.AutoRotation:
                    this.SetInputs(scalingPlacementProviderNoRotation, LantavoRotation.NoRotation, mediaSize, currentDefaultAnchorRoll);
                    scalingPlacementProviderNoRotation.DoCalculate(this._referenceRotation);

                    switch (currentAutorotation)
                    {
                        // With equal printability the unrotated result wins ties in visible
                        // relation (>=); for example, relations of 0.8 and 0.8 pick NoRotation.
                        case LantavoAutoRotation.NoAutorotation:
                            this.SetInputs(scalingPlacementProviderRotation, LantavoRotation.PositiveRotation, mediaSize, currentDefaultAnchorRoll);
                            scalingPlacementProviderRotation.DoCalculate(this._referenceRotation);

                            if (scalingPlacementProviderNoRotation.OutputPrintable == scalingPlacementProviderRotation.OutputPrintable)
                            {
                                if (scalingPlacementProviderNoRotation.OutputVisibleImageRelation >= scalingPlacementProviderRotation.OutputVisibleImageRelation)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                                }
                                else
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderRotation;
                                }
                            }
                            else if (scalingPlacementProviderNoRotation.OutputPrintable)
                            {
                                scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                            }
                            else
                            {
                                scalingPlacementProviderResult = scalingPlacementProviderRotation;
                            }

                            break;
                        // Ties in visible relation go to the lower OutputMediaHeight, and the
                        // unrotated result wins when the heights are equal too.
                        case LantavoAutoRotation.NoAutorotationAspectOriented:
                            this.SetInputs(scalingPlacementProviderRotation, LantavoRotation.PositiveRotation, mediaSize, currentDefaultAnchorRoll);
                            scalingPlacementProviderRotation.DoCalculate(this._referenceRotation);

                            if (scalingPlacementProviderNoRotation.OutputPrintable == scalingPlacementProviderRotation.OutputPrintable)
                            {
                                if (scalingPlacementProviderNoRotation.OutputVisibleImageRelation > scalingPlacementProviderRotation.OutputVisibleImageRelation)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                                }
                                else if (scalingPlacementProviderNoRotation.OutputVisibleImageRelation < scalingPlacementProviderRotation.OutputVisibleImageRelation)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderRotation;
                                }
                                else if (scalingPlacementProviderNoRotation.OutputMediaHeight <= scalingPlacementProviderRotation.OutputMediaHeight)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                                }
                                else
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderRotation;
                                }
                            }
                            else if (scalingPlacementProviderNoRotation.OutputPrintable)
                            {
                                scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                            }
                            else
                            {
                                scalingPlacementProviderResult = scalingPlacementProviderRotation;
                            }

                            break;
                        // Ties in visible relation go to the higher page-to-media coverage, and
                        // the unrotated result wins when coverage is equal too.
                        case LantavoAutoRotation.AutorotationCommon:
                            this.SetInputs(scalingPlacementProviderRotation, LantavoRotation.PositiveRotation, mediaSize, currentDefaultAnchorRoll);
                            scalingPlacementProviderRotation.DoCalculate(this._referenceRotation);

                            if (scalingPlacementProviderNoRotation.OutputPrintable == scalingPlacementProviderRotation.OutputPrintable)
                            {
                                if (scalingPlacementProviderNoRotation.OutputVisibleImageRelation > scalingPlacementProviderRotation.OutputVisibleImageRelation)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                                }
                                else if (scalingPlacementProviderNoRotation.OutputVisibleImageRelation < scalingPlacementProviderRotation.OutputVisibleImageRelation)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderRotation;
                                }
                                else if (scalingPlacementProviderNoRotation.OutputPlacementPageToMediaCoverage >= scalingPlacementProviderRotation.OutputPlacementPageToMediaCoverage)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                                }
                                else
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderRotation;
                                }
                            }
                            else if (scalingPlacementProviderNoRotation.OutputPrintable)
                            {
                                scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                            }
                            else
                            {
                                scalingPlacementProviderResult = scalingPlacementProviderRotation;
                            }

                            break;
                        // Same selection as AutorotationCommon, but the second variant is turned
                        // by Rotation180 instead of PositiveRotation.
                        case LantavoAutoRotation.AutorotationMediaHeightMinOfTwo:
                            this.SetInputs(scalingPlacementProviderRotation, LantavoRotation.Rotation180, mediaSize, currentDefaultAnchorRoll);
                            scalingPlacementProviderRotation.DoCalculate(this._referenceRotation);

                            if (scalingPlacementProviderNoRotation.OutputPrintable == scalingPlacementProviderRotation.OutputPrintable)
                            {
                                if (scalingPlacementProviderNoRotation.OutputVisibleImageRelation > scalingPlacementProviderRotation.OutputVisibleImageRelation)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                                }
                                else if (scalingPlacementProviderNoRotation.OutputVisibleImageRelation < scalingPlacementProviderRotation.OutputVisibleImageRelation)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderRotation;
                                }
                                else if (scalingPlacementProviderNoRotation.OutputPlacementPageToMediaCoverage >= scalingPlacementProviderRotation.OutputPlacementPageToMediaCoverage)
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                                }
                                else
                                {
                                    scalingPlacementProviderResult = scalingPlacementProviderRotation;
                                }
                            }
                            else if (scalingPlacementProviderNoRotation.OutputPrintable)
                            {
                                scalingPlacementProviderResult = scalingPlacementProviderNoRotation;
                            }
                            else
                            {
                                scalingPlacementProviderResult = scalingPlacementProviderRotation;
                            }

                            break;
                    }

                    break;
            }

            // Only the chosen reference goes to the pair. Both inner providers keep their
            // calculated state, and the one not chosen is still traced below.
            scalingPlacementProviderPair.ScalingPlacementProviderResult = scalingPlacementProviderResult;

            if (scalingPlacementProviderNoRotation != null)
            {
                scalingPlacementProviderNoRotation.TraceValues("Single MediaSize / NoRotation");
            }

            if (scalingPlacementProviderRotation != null)
            {
                scalingPlacementProviderRotation.TraceValues("Single MediaSize / Rotation");
            }

            if (scalingPlacementProviderResult != null)
            {
                scalingPlacementProviderResult.TraceValues("Single MediaSize / Result");
            }
        }

        /// <summary>
        /// Checks CurrentRotation and CurrentAutorotation against the values this class branches on
        /// and requires a non-empty media size list. With throwException false it returns false
        /// instead of throwing; DoCalculate passes true. The list check counts entries only, so a
        /// list of null sizes passes and then yields no candidates.
        /// </summary>
        private bool CheckInput(bool throwException)
        {
            if (this.CurrentRotation != LantavoRotation.NoRotation && this.CurrentRotation != LantavoRotation.PositiveRotation && this.CurrentRotation != LantavoRotation.NegativeRotation && this.CurrentRotation != LantavoRotation.Rotation180 && this.CurrentRotation != LantavoRotation.AutoRotation)
            {
                if (throwException)
                {
                    throw new InvalidOperationException(LantavoNewToolsPortable.ExceptionFormat("{0} has an invalid value ({1})", nameof(this.CurrentRotation), this.CurrentRotation));
                }

                return false;
            }

            // The auto-rotation mode is checked even when CurrentRotation is fixed.
            if (this.CurrentAutorotation != LantavoAutoRotation.NoAutorotation && this.CurrentAutorotation != LantavoAutoRotation.NoAutorotationAspectOriented && this.CurrentAutorotation != LantavoAutoRotation.AutorotationCommon && this.CurrentAutorotation != LantavoAutoRotation.AutorotationMediaHeightMinOfTwo)
            {
                if (throwException)
                {
                    throw new InvalidOperationException(LantavoNewToolsPortable.ExceptionFormat("{0} has an invalid value ({1})", nameof(this.CurrentAutorotation), this.CurrentAutorotation));
                }

                return false;
            }

            if (this._currentMediaSizes.Count == 0)
            {
                if (throwException)
                {
                    throw new InvalidOperationException(LantavoNewToolsPortable.ExceptionFormat("{0} has no elements", nameof(this._currentMediaSizes)));
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the shared inputs onto one inner provider. Rotation, medium and anchor roll come
        /// from the caller because they differ per candidate and per variant. The working settings
        /// objects are handed on, not the public ScalingSetting and PlacementSetting.
        /// </summary>
        private void SetInputs(LantavoScalingPlacementProvider scalingPlacementProvider, LantavoRotation rotation, LantavoMillimeterSize mediaSize, LantavoAnchorRoll currentDefaultAnchorRoll)
        {
            scalingPlacementProvider.OriginalSize = this.OriginalSize;
            scalingPlacementProvider.InkedRectangle = this.InkedRectangle;
            scalingPlacementProvider.ScalingSetting = this._scalingSetting;
            scalingPlacementProvider.PlacementSetting = this._placementSetting;
            scalingPlacementProvider.CurrentDefaultAnchorRoll = currentDefaultAnchorRoll;
            scalingPlacementProvider.CurrentMediaSize = mediaSize;
            scalingPlacementProvider.CurrentMirroring = this.CurrentMirroring;
            scalingPlacementProvider.CurrentPrinterBorder = this.CurrentPrinterBorder;
            scalingPlacementProvider.CurrentRotation = rotation;
        }

        /// <summary>
        /// Clears the result and the folding outputs at the start of DoCalculate.
        /// OutputRollWidthMapping is left to GetCalculationResult, which sets it once the
        /// calculation gets past CheckInput.
        /// </summary>
        private void Reset()
        {
            this._scalingPlacementProviderResult = null;
            this._foldingProgramFound = false;
            this.OutputFoldingProgramNumber = 0;
            this.OutputMediaSize = null;
            this.OutputDelayForNextPage = 0;
        }

        /// <summary>
        /// Writes a debug block about the winning provider when tracing is enabled. The
        /// auto-rotation mode is listed only under AutoRotation, and the folding fields only for a
        /// program number above zero.
        /// </summary>
        private static void TraceValues(LantavoScalingPlacementProvider scalingPlacementProvider, LantavoRotation currentRotation, LantavoAutoRotation currentAutoRotation, LantavoRotation outputRotation, int foldingProgramNumber, int delayForNextPage, string headerString)
        {
            if (TraceValuesDisabled)
            {
                return;
            }

            headerString = headerString ?? string.Empty;
            LantavoTracer.TraceDebug("========= {0} LantavoScalingPlacementSuperProvider: =========", headerString);
            LantavoTracer.TraceDebug("CurrentRotation:            {0}", currentRotation);

            if (currentRotation == LantavoRotation.AutoRotation)
            {
                LantavoTracer.TraceDebug("CurrentAutoRotation:        {0}", currentAutoRotation);
            }

            LantavoTracer.TraceDebug("OutputRotation:             {0}", outputRotation);
            LantavoTracer.TraceDebug("OutputMediaSize:            {0}", scalingPlacementProvider.CurrentMediaSize != null ? scalingPlacementProvider.CurrentMediaSize.ToString() : "null");

            if (foldingProgramNumber > 0)
            {
                LantavoTracer.TraceDebug("OutputFoldingProgramNumber: {0}", foldingProgramNumber);
                LantavoTracer.TraceDebug("OutputDelayForNextPage: {0}", delayForNextPage);
            }

            LantavoTracer.TraceDebug("========= {0} ===========================================", headerString);
        }

        /// <summary>
        /// Decides whether a folding candidate is acceptable. The print orientation must have a
        /// defined fallback rotation in the mapping; any other orientation fails at once. Then each
        /// edge must either fall inside its active range or, with no range, be printable on its own
        /// axis. For example, a 900 x 600 landscape print with only a long edge range checks 900
        /// against that range and needs OutputPrintableVertical for the 600 edge.
        /// </summary>
        private static bool CheckFinalSize(LantavoScalingPlacementProvider scalingPlacementProvider, LantavoRollWidthMapping rollWidthMapping)
        {
            bool result = true;
            LantavoMillimeterSize printSize = scalingPlacementProvider.OutputPrintSize;

            switch (printSize.Orientation)
            {
                case LantavoOrientation.Portrait:
                    result = rollWidthMapping.FallbackRotationPortrait != LantavoRotation.Undefined;
                    break;
                case LantavoOrientation.Landscape:
                    result = rollWidthMapping.FallbackRotationLandscape != LantavoRotation.Undefined;
                    break;
                default:
                    result = false; // Square can not happen
                    break;
            }

            if (result)
            {
                if (rollWidthMapping.LongEdgeRange.IsActive)
                {
                    result = rollWidthMapping.LongEdgeRange.IsValidAndInRange(printSize.LongEdge);
                }
                else if (printSize.Orientation == LantavoOrientation.Landscape)
                {
                    result = scalingPlacementProvider.OutputPrintableHorizontal;
                }
                else if (printSize.Orientation == LantavoOrientation.Portrait)
                {
                    result = scalingPlacementProvider.OutputPrintableVertical;
                }
            }

            if (result)
            {
                if (rollWidthMapping.ShortEdgeRange.IsActive)
                {
                    result = rollWidthMapping.ShortEdgeRange.IsValidAndInRange(printSize.ShortEdge);
                }
                else if (printSize.Orientation == LantavoOrientation.Landscape)
                {
                    result = scalingPlacementProvider.OutputPrintableVertical;
                }
                else if (printSize.Orientation == LantavoOrientation.Portrait)
                {
                    result = scalingPlacementProvider.OutputPrintableHorizontal;
                }
            }

            return result;
        }

        /// <summary>
        /// True for the four fixed rotations. AutoRotation, Undefined and any other value give
        /// false, which makes DoCalculateForFoldingList skip that mapping.
        /// </summary>
        private static bool IsRotationDefinite(LantavoRotation rotation)
        {
            return rotation == LantavoRotation.NoRotation || rotation == LantavoRotation.PositiveRotation || rotation == LantavoRotation.NegativeRotation || rotation == LantavoRotation.Rotation180;
        }

        /// <summary>
        /// Forwards to LantavoScalingPlacementProvider with the same arguments.
        /// </summary>
        public static LantavoMillimeterBorder CreateInputBorderFromOutputBorder(LantavoMillimeterBorder outputImageBorder, double scaling, LantavoRotation rotation, LantavoMirroring mirroring)
        {
            return LantavoScalingPlacementProvider.CreateInputBorderFromOutputBorder(outputImageBorder, scaling, rotation, mirroring);
        }

        /// <summary>
        /// One candidate's two providers, built from the same page size provider and selector:
        /// NoRotation for the unrotated or fixed-rotation calculation and Rotation for the turned
        /// variant. It also holds the chosen result and, for folding candidates, the roll width
        /// mapping. Version and SizingThresholdInMM write through to both providers and read back
        /// from the NoRotation one.
        /// </summary>
        private class LantavoScalingPlacementProviderPair
        {
            public LantavoScalingPlacementProviderPair(ILantavoPageSizeProvider pageSizeProvider, LantavoReferenceRectangleSelector referenceMediaRectangleSelector)
            {
                if (pageSizeProvider == null)
                {
                    throw new ArgumentNullException(nameof(pageSizeProvider));
                }

                // The All selector is refused here with ArgumentNullException.
                if (referenceMediaRectangleSelector == LantavoReferenceRectangleSelector.All)
                {
                    throw new ArgumentNullException(nameof(referenceMediaRectangleSelector));
                }

                this.ScalingPlacementProviderNoRotation = new LantavoScalingPlacementProvider(pageSizeProvider, referenceMediaRectangleSelector)
                {
                    IdentifierString = "NoRotation"
                };

                this.ScalingPlacementProviderRotation = new LantavoScalingPlacementProvider(pageSizeProvider, referenceMediaRectangleSelector)
                {
                    IdentifierString = "Rotation"
                };

                // The pair starts with no result until DoCalculateForOneMediaSize assigns one.
                this.Reset();
            }

            public LantavoScalingPlacementProvider ScalingPlacementProviderResult { get; set; }

            public LantavoScalingPlacementProvider ScalingPlacementProviderNoRotation { get; }

            public LantavoScalingPlacementProvider ScalingPlacementProviderRotation { get; }

            public int Version
            {
                get
                {
                    return this.ScalingPlacementProviderNoRotation.Version;
                }

                set
                {
                    this.ScalingPlacementProviderNoRotation.Version = value;
                    this.ScalingPlacementProviderRotation.Version = value;
                }
            }

            public double SizingThresholdInMM
            {
                get
                {
                    return this.ScalingPlacementProviderNoRotation.SizingThresholdInMM;
                }

                set
                {
                    this.ScalingPlacementProviderNoRotation.SizingThresholdInMM = value;
                    this.ScalingPlacementProviderRotation.SizingThresholdInMM = value;
                }
            }

            public LantavoRollWidthMapping RollWidthMapping { get; set; }

            /// <summary>
            /// Clears only the chosen result. The inner providers are given fresh inputs through
            /// SetInputs before they are calculated again.
            /// </summary>
            public void Reset()
            {
                this.ScalingPlacementProviderResult = null;
            }
        }
    }
}
