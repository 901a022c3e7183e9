/*
 * Keeps seven nested millimeter rectangles, from total media on the outside to the inked area on
 * the inside, and derives placement figures from them. Move, Mirror, Scale and Rotate change the
 * working list in place, each acting on a start index and every inner entry after it.
 * FinalizeCalculation reads that working list. It snapshots it into the raw list, clips each
 * working rectangle to the one before it, widens an output rectangle toward a reference rectangle,
 * and fills the borders and ratios. The border getters return null until FinalizeCalculation has
 * run once.
 */
using System;
using System.Collections.Generic;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    public class LantavoMillimeterStackedRectangles
    {
        /// <summary>
        /// Indexes run from the outermost rectangle to the innermost. EmbossRectangles clips each
        /// entry against the one before it, so this order is also the nesting order. Move, Mirror,
        /// Scale, Rotate and Reset act on one index and all entries after it.
        /// </summary>
        public const int TOTAL_MEDIA_RECTANGLE_INDEX = 0;
        public const int PRINTABLE_MEDIA_RECTANGLE_INDEX = 1;
        public const int OUTPUT_PAGE_RECTANGLE_INDEX = 2;
        public const int PLACEMENT_PAGE_RECTANGLE_INDEX = 3;
        public const int SCALING_PAGE_RECTANGLE_INDEX = 4;
        public const int IMAGE_RECTANGLE_INDEX = 5;
        public const int INKED_RECTANGLE_INDEX = 6;
        /// <summary>
        /// Sizes all three lists. It must stay one past the highest index, because every range
        /// check and loop relies on it or on the list count.
        /// </summary>
        private const int RECTANGLE_COUNT = INKED_RECTANGLE_INDEX + 1;

        /// <summary>
        /// Holds the result of clipping the working list in FinalizeCalculation: false once any
        /// rectangle had no overlap with its outer one. It chooses which of two ways each border is
        /// computed. Reset sets it back to true.
        /// </summary>
        private bool _imageIsVisible;
        /// <summary>
        /// Set by the first FinalizeCalculation. While it is false, the border getters and
        /// ImageRectangleAfterScaling return null. Reset does not clear it.
        /// </summary>
        private bool _bordersValid;
        private LantavoMillimeterBorder _imageBorder; // how much are the output page and the media bigger than the image?
        private LantavoMillimeterBorder _inkedBorderReferringPrintableMedia; // how much is the printable media area bigger than the inked area (ignore the output page and output media)?
        private LantavoMillimeterBorder _whiteBorder; // how much power saving is possible
        private LantavoMillimeterBorder _mediaBorder; // how much media is not used; in case of image not visible the media is also not used
        /// <summary>
        /// Border between the working scaling page and the placement page. It is taken before
        /// clipping, so the placement page is not yet cut down.
        /// </summary>
        private LantavoMillimeterBorder _whiteBorderByPlacement;
        /// <summary>
        /// Copy of the working scaling page rectangle, taken at the start of FinalizeCalculation
        /// before any clipping.
        /// </summary>
        private LantavoMillimeterRectangle _imageRectangleAfterScaling;

        /// <summary>
        /// Working rectangles: transformed in place by Move, Mirror, Scale and Rotate, then clipped
        /// in place by FinalizeCalculation.
        /// </summary>
        private List<LantavoMillimeterRectangle> _rectangles;
        /// <summary>
        /// Snapshot of the working rectangles taken by FinalizeCalculation just before clipping, so
        /// it shows the transformed but unclipped state.
        /// </summary>
        private List<LantavoMillimeterRectangle> _rectanglesRaw;
        /// <summary>
        /// Scratch copy used only by CalculateVisibleOutputPageRelation, so its padded and clipped
        /// results never reach the working list.
        /// </summary>
        private List<LantavoMillimeterRectangle> _rectanglesHelper;

        /// <summary>
        /// Counts every quarter turn made through Rotate and never wraps. RotationCounterToRotation
        /// maps it back modulo 4.
        /// </summary>
        public int RotationCounter { get; private set; } // (+1: LantavoRotation.Clockwise90) (+2: LantavoRotation.Clockwise180) (+3: LantavoRotation.Clockwise270) (+4: LantavoRotation.Clockwise360)

        /// <summary>
        /// Product of every factor passed to Scale since the last Reset, whatever start index was
        /// used. For example, 2 and then 0.5 give 1.
        /// </summary>
        public double TotalScalingFactor { get; private set; }

        /// <summary>
        /// The clipped output page after CalculateOutputRectangle has widened it toward
        /// ReferenceRectangle and, outside cut sheet mode, the height correction has stretched it
        /// down to the reference bottom.
        /// </summary>
        public LantavoMillimeterRectangle OutputRectangle { get; private set; }

        /// <summary>
        /// The raw (unclipped) total media or printable media rectangle, chosen by
        /// FinalizeCalculation's referenceRectangleIndex. It is null after Reset.
        /// </summary>
        public LantavoMillimeterRectangle ReferenceRectangle { get; private set; }

        public LantavoMillimeterBorder ImageBorder { get { return GetBorder(_bordersValid, _imageBorder); } }

        public LantavoMillimeterBorder InkedBorderReferringPrintableMedia { get { return GetBorder(_bordersValid, _inkedBorderReferringPrintableMedia); } }

        public LantavoMillimeterBorder WhiteBorder { get { return GetBorder(_bordersValid, _whiteBorder); } }

        public LantavoMillimeterBorder MediaBorder { get { return GetBorder(_bordersValid, _mediaBorder); } }

        public LantavoMillimeterBorder WhiteBorderByPlacement { get { return GetBorder(_bordersValid, _whiteBorderByPlacement); } }

        public LantavoMillimeterRectangle ImageRectangleAfterScaling { get { return GetRectangle(_bordersValid, _imageRectangleAfterScaling); } }

        /// <summary>
        /// Clipped output page area divided by clipped total media area. It is 0 when the output
        /// page has no positive area.
        /// </summary>
        public double OutputPageToMediaCoverage { get; private set; }

        /// <summary>
        /// Share of the raw output page area still left after clipping against media rectangles
        /// padded by the sizing threshold.
        /// </summary>
        public double VisiblePlacementPageRelation { get; private set; }

        /// <summary>
        /// The Raw properties read the snapshot taken before clipping. The others read the working
        /// list, which is clipped only once FinalizeCalculation runs.
        /// </summary>
        public LantavoMillimeterRectangle InkedRectangleRaw { get { return _rectanglesRaw[INKED_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle InkedRectangle { get { return _rectangles[INKED_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle ImageRectangleRaw { get { return _rectanglesRaw[IMAGE_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle ImageRectangle { get { return _rectangles[IMAGE_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle ScalingPageRectangleRaw { get { return _rectanglesRaw[SCALING_PAGE_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle ScalingPageRectangle { get { return _rectangles[SCALING_PAGE_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle PlacementPageRectangleRaw { get { return _rectanglesRaw[PLACEMENT_PAGE_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle PlacementPageRectangle { get { return _rectangles[PLACEMENT_PAGE_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle OutputPageRectangleRaw { get { return _rectanglesRaw[OUTPUT_PAGE_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle OutputPageRectangle { get { return _rectangles[OUTPUT_PAGE_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle PrintableMediaRectangle { get { return _rectangles[PRINTABLE_MEDIA_RECTANGLE_INDEX]; } }

        public LantavoMillimeterRectangle TotalMediaRectangle { get { return _rectangles[TOTAL_MEDIA_RECTANGLE_INDEX]; } }

        /// <summary>
        /// Read only by the height correction in FinalizeCalculation. RectangleAddTolerance checks
        /// the rectangle's own IsCutSheetMode instead.
        /// </summary>
        public bool IsCutSheetMode { get; set; }

        public LantavoMillimeterStackedRectangles()
        {
            _imageBorder = new LantavoMillimeterBorder();
            _inkedBorderReferringPrintableMedia = new LantavoMillimeterBorder();
            _whiteBorder = new LantavoMillimeterBorder();
            _whiteBorderByPlacement = new LantavoMillimeterBorder();
            _imageRectangleAfterScaling = new LantavoMillimeterRectangle();
            _mediaBorder = new LantavoMillimeterBorder();

            // Every index gets a separate rectangle instance in each of the three lists.
            _rectangles = new List<LantavoMillimeterRectangle>(RECTANGLE_COUNT);
            _rectanglesRaw = new List<LantavoMillimeterRectangle>(RECTANGLE_COUNT);
            _rectanglesHelper = new List<LantavoMillimeterRectangle>(RECTANGLE_COUNT);
            for (int i = 0; i < RECTANGLE_COUNT; i++)
            {
                _rectangles.Add(new LantavoMillimeterRectangle());
                _rectanglesRaw.Add(new LantavoMillimeterRectangle());
                _rectanglesHelper.Add(new LantavoMillimeterRectangle());
            }

            OutputRectangle = new LantavoMillimeterRectangle();
            // 1 is the neutral starting value for the running product kept by Scale.
            TotalScalingFactor = 1;
        }

        /// <summary>
        /// The order matters here. The raw snapshot, the placement border and the visible relation
        /// all read the working list before EmbossRectangles clips it in place. The output
        /// rectangle must exist before the height correction and the white border use it. A second
        /// call without Reset takes the already clipped rectangles as its new raw state.
        /// </summary>
        public void FinalizeCalculation(LantavoAnchorRoll anchor, int referenceRectangleIndex, bool doCrop, double sizingThresholdInMM)
        {
            if ((anchor != LantavoAnchorRoll.InTheMiddle) && (anchor != LantavoAnchorRoll.LeftBound) && (anchor != LantavoAnchorRoll.RightBound))
            {
                throw new ArgumentException("Value is unexpected!", "anchor");
            }
            if ((referenceRectangleIndex != TOTAL_MEDIA_RECTANGLE_INDEX) && (referenceRectangleIndex != PRINTABLE_MEDIA_RECTANGLE_INDEX))
            {
                throw new ArgumentException("Value is unexpected!", "referenceRectangleIndex");
            }

            // EMBOSSING

            CopyContentOfRectangleListToRectangleList(_rectanglesRaw);
            // ReferenceRectangle points at the raw list entry, not the working one, so clipping
            // the working list later does not shrink it.
            ReferenceRectangle = _rectanglesRaw[referenceRectangleIndex];
            _imageRectangleAfterScaling.CopyContent(_rectangles[SCALING_PAGE_RECTANGLE_INDEX]);
            CalculateWhiteBorderByPlacement();

            VisiblePlacementPageRelation = CalculateVisibleOutputPageRelation(doCrop, sizingThresholdInMM);

            // Clips the working list in place from total media inward. Printable media is never
            // skipped here, unlike the doCrop case in the visible relation.
            _imageIsVisible = EmbossRectangles(_rectangles, TOTAL_MEDIA_RECTANGLE_INDEX, false);

            // OUTPUT RECTANGLE

            CalculateOutputRectangle(anchor);

            // HEIGHT CORRECTION

            // outside of cut sheet mode, extend the output rectangle down to the bottom of the reference rectangle
            if (!IsCutSheetMode)
            {
                // Example: a reference bottom of 500 and an output running from top 40 to bottom
                // 300 give height 460, so the output now ends at 500. An output already reaching
                // past 500 is left alone.
                if (OutputRectangle.Bottom < ReferenceRectangle.Bottom)
                {
                    OutputRectangle.Size.Height = ReferenceRectangle.Bottom - OutputRectangle.Position.Top;
                }
            }

            // BORDERS

            CalculateImageBorder();
            CalculateInkedBorderReferringPrintableMedia();
            CalculateWhiteBorder();
            CalculateUnusedBorder();

            OutputPageToMediaCoverage = GetRelation(_rectangles[OUTPUT_PAGE_RECTANGLE_INDEX].Area, _rectangles[TOTAL_MEDIA_RECTANGLE_INDEX].Area);

            _bordersValid = true;
        }

        public void Move(int startIndex, LantavoMillimeterPosition delta)
        {
            if (delta == null) { throw new ArgumentNullException("delta"); }
            // Valid start indexes are 0 through 6; the same check guards every public transform
            // and Reset.
            if ((startIndex < TOTAL_MEDIA_RECTANGLE_INDEX) || (startIndex >= RECTANGLE_COUNT)) { throw new ArgumentOutOfRangeException("startIndex"); }

            // The rectangle at startIndex and every inner one move by the same delta, so their
            // relative placement is kept while the outer rectangles stay put.
            for (int i = startIndex; i < _rectangles.Count; i++)
            {
                _rectangles[i].Move(delta);
            }
        }

        public void Mirror(int startIndex, bool horizontal, bool vertical)
        {
            if ((startIndex < TOTAL_MEDIA_RECTANGLE_INDEX) || (startIndex >= RECTANGLE_COUNT)) { throw new ArgumentOutOfRangeException("startIndex"); }

            // mirror around the center
            LantavoMillimeterPosition reference = new LantavoMillimeterPosition(_rectangles[startIndex].AnchorToReferenceMillimeterPosition(LantavoAnchorPage.InTheMiddle));

            // Mirrors the start rectangle and all inner ones about a point taken from the start
            // rectangle's center anchor.
            Mirror(startIndex, reference, horizontal, vertical);
        }

        public void Scale(int startIndex, double factor)
        {
            if ((startIndex < TOTAL_MEDIA_RECTANGLE_INDEX) || (startIndex >= RECTANGLE_COUNT)) { throw new ArgumentOutOfRangeException("startIndex"); }

            // The pivot is a new position built from the start rectangle's top-left before any
            // scaling is done.
            LantavoMillimeterPosition reference = new LantavoMillimeterPosition(_rectangles[startIndex].Position);

            Scale(startIndex, factor, reference);
        }

        /// <summary>
        /// count is the number of quarter turns. 0 changes nothing and negatives are rejected. Each
        /// step turns clockwise (Rotate90Degrees) around reference and adds one to RotationCounter.
        /// </summary>
        public void Rotate(int startIndex, int count)
        {
            if ((startIndex < TOTAL_MEDIA_RECTANGLE_INDEX) || (startIndex >= RECTANGLE_COUNT)) { throw new ArgumentOutOfRangeException("startIndex"); }
            if (count < 0) { throw new ArgumentException("No negative values allowed!", "count"); }

            // reference is a new position built from the start rectangle's position, and it is the
            // pivot for every quarter turn. originalPosition holds that rectangle's Position
            // object itself, not a new one.
            LantavoMillimeterPosition reference = new LantavoMillimeterPosition(_rectangles[startIndex].Position);
            LantavoMillimeterPosition originalPosition = _rectangles[startIndex].Position;
            for (int i = 0; i < count; i++)
            {
                Rotate(startIndex, reference);
            }
            // Afterwards all rectangles from startIndex are shifted by reference minus
            // originalPosition, on each axis separately.
            LantavoMillimeterPosition delta = new LantavoMillimeterPosition(reference.Left - originalPosition.Left, reference.Top - originalPosition.Top);
            Move(startIndex, delta);
        }

        public void Rotate(int startIndex, LantavoRotation rotation)
        {
            if ((rotation != LantavoRotation.Clockwise90) &&
                (rotation != LantavoRotation.Clockwise180) &&
                (rotation != LantavoRotation.Clockwise270) &&
                (rotation != LantavoRotation.Clockwise360) &&
                (rotation != LantavoRotation.None))
            {
                throw new ArgumentException("Value is unexpected!", "rotation");
            }
            if ((startIndex < TOTAL_MEDIA_RECTANGLE_INDEX) || (startIndex >= RECTANGLE_COUNT)) { throw new ArgumentOutOfRangeException("startIndex"); }

            // None and Clockwise360 fall into default and turn nothing, so RotationCounter is left
            // unchanged. The other values map to one, two or three quarter turns.
            switch (rotation)
            {
                default:
                    break;
                case LantavoRotation.Clockwise90:
                    Rotate(startIndex, 1);
                    break;
                case LantavoRotation.Clockwise180:
                    Rotate(startIndex, 2);
                    break;
                case LantavoRotation.Clockwise270:
                    Rotate(startIndex, 3);
                    break;
            }
        }

        public void Reset()
        {
            // Full reset, starting from the total media rectangle.
            Reset(TOTAL_MEDIA_RECTANGLE_INDEX);
        }

        public void Reset(int startIndex)
        {
            if ((startIndex < TOTAL_MEDIA_RECTANGLE_INDEX) || (startIndex >= RECTANGLE_COUNT)) { throw new ArgumentOutOfRangeException("startIndex"); }

            // All borders, both counters and OutputRectangle are reset whatever startIndex is.
            // Only the three lists are limited to startIndex and the entries after it.
            _imageBorder.Reset();
            _inkedBorderReferringPrintableMedia.Reset();
            _whiteBorder.Reset();
            _whiteBorderByPlacement.Reset();
            _imageRectangleAfterScaling.Reset();
            _mediaBorder.Reset();

            RotationCounter = 0;
            TotalScalingFactor = 1;
            _imageIsVisible = true;
            for (int i = startIndex; i < _rectangles.Count; i++)
            {
                _rectangles[i].Reset();
                _rectanglesRaw[i].Reset();
                _rectanglesHelper[i].Reset();
            }
            OutputRectangle.Reset();
            ReferenceRectangle = null;
        }

        public static LantavoRotation RotationCounterToRotation(int rotationCounter)
        {
            LantavoRotation rotation = LantavoRotation.None;
            // Wraps any count, negative ones too, into 0..3. For example, 5 gives 1 (Clockwise90),
            // and -1 gives ((-1 % 4) + 4) % 4 = 3 (Clockwise270).
            rotationCounter = ((rotationCounter % 4) + 4) % 4;
            switch (rotationCounter)
            {
                case 0:
                    rotation = LantavoRotation.None;
                    break;
                case 1:
                    rotation = LantavoRotation.Clockwise90;
                    break;
                case 2:
                    rotation = LantavoRotation.Clockwise180;
                    break;
                case 3:
                    rotation = LantavoRotation.Clockwise270;
                    break;
            }
            return rotation;
        }

        public static int RotationToRotationCounter(LantavoRotation rotation)
        {
            int rotationCounter = 0;
            switch (rotation)
            {
                case LantavoRotation.None:
                    rotationCounter = 0;
                    break;
                case LantavoRotation.Clockwise90:
                    rotationCounter = 1;
                    break;
                case LantavoRotation.Clockwise180:
                    rotationCounter = 2;
                    break;
                case LantavoRotation.Clockwise270:
                    rotationCounter = 3;
                    break;
                // Clockwise360 and any other value end here: a warning is traced and 0 is
                // returned, the same as for None.
                default:
                    LantavoTracer.TraceWarning("Unknown rotation value ({0})", rotation);
                    break;
            }
            return rotationCounter;
        }

        private void Mirror(int startIndex, LantavoMillimeterPosition reference, bool horizontal, bool vertical)
        {
            // mirror the rectangles (from startIndex to the end)
            for (int i = startIndex; i < _rectangles.Count; i++)
            {
                _rectangles[i].Mirror(horizontal, vertical, reference);
            }
        }

        private void Rotate(int startIndex, LantavoMillimeterPosition reference)
        {
            // Counts one quarter turn per call even when startIndex is not total media, so
            // RotationCounter also tracks turns of a sub-stack.
            RotationCounter++;
            // rotate the rectangles (from startIndex to the end)
            for (int i = startIndex; i < _rectangles.Count; i++)
            {
                _rectangles[i].Rotate90Degrees(reference);
            }
        }

        private void Scale(int startIndex, double factor, LantavoMillimeterPosition reference)
        {
            // Folds factor into TotalScalingFactor first, then scales the start rectangle and
            // every inner one about reference.
            TotalScalingFactor = (TotalScalingFactor * factor);

            // scale the rectangles (from startIndex to the end)
            for (int i = startIndex; i < _rectangles.Count; i++)
            {
                _rectangles[i].Scale(factor, reference);
            }
        }

        private void CalculateWhiteBorder()
        {
            // With a visible image, the border lies between the clipped image and OutputRectangle.
            // Otherwise it comes from OutputRectangle alone, and when that has no positive area,
            // _whiteBorder keeps its previous values.
            if (_imageIsVisible)
            {
                _rectangles[IMAGE_RECTANGLE_INDEX].CalculateBorder(OutputRectangle, _whiteBorder);
            }
            else if (OutputRectangle.Area > 0)
            {
                OutputRectangle.CalculateBorder(_whiteBorder);
            }
        }

        private void CalculateUnusedBorder()
        {
            // With a visible image, the border lies between the clipped output page and total
            // media. Otherwise the single-argument form is used on total media alone.
            if (_imageIsVisible)
            {
                _rectangles[OUTPUT_PAGE_RECTANGLE_INDEX].CalculateBorder(_rectangles[TOTAL_MEDIA_RECTANGLE_INDEX], _mediaBorder);
            }
            else
            {
                _rectangles[TOTAL_MEDIA_RECTANGLE_INDEX].CalculateBorder(_mediaBorder);
            }
        }

        private void CalculateImageBorder()
        {
            // Compares the raw image with its clipped form. When the image is not visible, only
            // Right and Bottom are set, to the negative raw width and height. A raw image of 210
            // by 297 gives Right -210 and Bottom -297, while Left and Top keep what they held.
            if (_imageIsVisible)
            {
                _rectanglesRaw[IMAGE_RECTANGLE_INDEX].CalculateBorder(_rectangles[IMAGE_RECTANGLE_INDEX], _imageBorder);
            }
            else
            {
                _imageBorder.Right = _rectanglesRaw[IMAGE_RECTANGLE_INDEX].Size.Width * -1;
                _imageBorder.Bottom = _rectanglesRaw[IMAGE_RECTANGLE_INDEX].Size.Height * -1;
            }
        }

        private void CalculateInkedBorderReferringPrintableMedia()
        {
            // Both rectangles come from the raw list, so clipping and the output page play no
            // part.
            _rectanglesRaw[PRINTABLE_MEDIA_RECTANGLE_INDEX].CalculateBorder(_rectanglesRaw[INKED_RECTANGLE_INDEX], _inkedBorderReferringPrintableMedia);
        }

        private void CalculateWhiteBorderByPlacement()
        {
            // Runs before clipping, on the transformed working list.
            _rectangles[SCALING_PAGE_RECTANGLE_INDEX].CalculateBorder(_rectangles[PLACEMENT_PAGE_RECTANGLE_INDEX], _whiteBorderByPlacement);
        }

        private void CopyContentOfRectangleListToRectangleList(List<LantavoMillimeterRectangle> destinationRectangle)
        {
            // Copies each working rectangle into the same index of the destination list. It is
            // used for both the raw snapshot and the helper copy.
            for (int i = 0; i < _rectangles.Count; i++)
            {
                destinationRectangle[i].CopyContent(_rectangles[i]);
            }
        }

        /// <summary>
        /// Clips each rectangle, in list order, to the one before it and writes the result back
        /// into the list. A rectangle is clipped only when its outer one has a positive area;
        /// otherwise it stays as it is but still becomes the outer one for the next. Returns false
        /// if any intersection had a negative width or height.
        /// </summary>
        private static bool EmbossRectangles(List<LantavoMillimeterRectangle> rectangleList, int startIndex, bool ignorePrintableRectangle)
        {
            bool result = true;
            LantavoMillimeterRectangle outerRectangle = rectangleList[startIndex];
            LantavoMillimeterRectangle rectangleToEmboss;
            LantavoMillimeterRectangle rectangleHelper = new LantavoMillimeterRectangle();

            for (int i = startIndex + 1; i < rectangleList.Count; i++)
            {
                // With ignorePrintableRectangle set, the printable media entry is neither clipped
                // nor made the outer one, so the output page is clipped straight against total
                // media.
                if (!(ignorePrintableRectangle && i == PRINTABLE_MEDIA_RECTANGLE_INDEX))
                {
                    rectangleToEmboss = rectangleList[i];

                    if (outerRectangle.Area > 0)
                    {
                        // The intersection is built in rectangleHelper and written back to the
                        // list entry only when its width and height are not negative.
                        rectangleHelper.CopyContent(rectangleToEmboss);
                        rectangleHelper.Intersect(outerRectangle);

                        if (rectangleHelper.Size.Width >= 0 && rectangleHelper.Size.Height >= 0)
                        {
                            rectangleToEmboss.CopyContent(rectangleHelper);
                        }
                        else
                        {
                            rectangleToEmboss.Position.CopyContent(outerRectangle.Position);
                            rectangleToEmboss.Size.Reset();
                            result = false;
                        }
                    }
                    outerRectangle = rectangleToEmboss;
                }
            }
            return result;
        }

        private void CalculateOutputRectangle(LantavoAnchorRoll anchor)
        {
            // Starts from the clipped output page. An output page without positive area stays as
            // copied and is not widened.
            OutputRectangle.CopyContent(OutputPageRectangle);
            if (OutputRectangle.Area > 0)
            {
                double deltaToEnlarge;

                // extend the height according the reference rectangle location
                double referenceTop = ReferenceRectangle.Position.Top;
                // Example: a reference top of 0 and an output with top 30 and height 100 give top
                // 0 and height 130, so the bottom stays at 130.
                if (referenceTop <= OutputRectangle.Top)
                {
                    deltaToEnlarge = (OutputRectangle.Top - referenceTop);
                    OutputRectangle.Position.Top = (OutputRectangle.Top - deltaToEnlarge);
                    OutputRectangle.Size.Height = (OutputRectangle.Size.Height + deltaToEnlarge);
                }

                // extend the width according the anchor settings and the reference rectangle location
                double referenceLeft;
                switch (anchor)
                {
                    default:
                        break;
                    case LantavoAnchorRoll.LeftBound:
                        // Moves the left edge out to the reference left and keeps the right edge.
                        // A reference left of 0 and an output with left 25 and width 100 give left
                        // 0 and width 125.
                        referenceLeft = ReferenceRectangle.Position.Left;
                        if (referenceLeft <= OutputRectangle.Left)
                        {
                            // the output rectangle is right the the reference rectangle; enlarge the output rectangle to the left
                            deltaToEnlarge = OutputRectangle.Left - referenceLeft;
                            OutputRectangle.Position.Left = (OutputRectangle.Position.Left - deltaToEnlarge);
                            OutputRectangle.Size.Width = (OutputRectangle.Size.Width + deltaToEnlarge);
                        }
                        break;
                    case LantavoAnchorRoll.RightBound:
                        // Here referenceLeft holds the reference's right edge. Only the width
                        // grows, so the right edge reaches it while the left edge stays. For a
                        // reference spanning 0..300 and an output whose right edge is at 250, the
                        // width grows by 50.
                        referenceLeft = ReferenceRectangle.Position.Left + ReferenceRectangle.Size.Width;
                        if (OutputRectangle.Right < referenceLeft)
                        {
                            // the output rectangle is left the reference rectangle; enlarge the output rectangle to the right
                            deltaToEnlarge = (referenceLeft - OutputRectangle.Right);
                            OutputRectangle.Size.Width = (OutputRectangle.Size.Width + deltaToEnlarge);
                        }
                        break;
                    case LantavoAnchorRoll.InTheMiddle:
                        // Here referenceLeft is the reference's horizontal center. Each branch
                        // below only grows the output, making it symmetric about that center while
                        // keeping the edge farther from it. With center 100: 20..70 becomes
                        // 20..180, 60..120 becomes 60..140, 90..160 becomes 40..160, and 130..150
                        // becomes 50..150.
                        referenceLeft = ReferenceRectangle.Position.Left + ReferenceRectangle.Size.Width / 2.0;
                        if (OutputRectangle.Right < referenceLeft)
                        {
                            // the output rectangle is left the reference rectangle; enlarge the output rectangle to the right
                            deltaToEnlarge = 2 * (referenceLeft - OutputRectangle.Right) + OutputRectangle.Size.Width;
                            OutputRectangle.Size.Width = (OutputRectangle.Size.Width + deltaToEnlarge);
                        }
                        else if (OutputRectangle.Left < referenceLeft && referenceLeft <= OutputRectangle.Right)
                        {
                            if (OutputRectangle.Position.Left + OutputRectangle.Size.Width / 2 < referenceLeft)
                            {
                                // the reference rectangle is in the first half of the output rectangle; enlarge the output rectangle to the right
                                deltaToEnlarge = 2 * (referenceLeft - OutputRectangle.Left) - OutputRectangle.Size.Width;
                                OutputRectangle.Size.Width = (OutputRectangle.Size.Width + deltaToEnlarge);
                            }
                            else
                            {
                                // the reference rectangle is in the second half of the output rectangle; enlarge the output rectangle to the left
                                deltaToEnlarge = 2 * (OutputRectangle.Right - referenceLeft) - OutputRectangle.Size.Width;
                                OutputRectangle.Size.Width = (OutputRectangle.Size.Width + deltaToEnlarge);
                                OutputRectangle.Position.Left = (OutputRectangle.Position.Left - deltaToEnlarge);
                            }
                        }
                        else
                        {
                            // the output rectangle is right the reference rectangle; enlarge the output rectangle to the left
                            deltaToEnlarge = 2 * (OutputRectangle.Left - referenceLeft) + OutputRectangle.Size.Width;
                            OutputRectangle.Size.Width = (OutputRectangle.Size.Width + deltaToEnlarge);
                            OutputRectangle.Position.Left = (OutputRectangle.Position.Left - deltaToEnlarge);
                        }
                        break;
                }
            }
        }

        private static double GetRelation(double areaOfInterest, double areaBase)
        {
            double result = 0;

            // Returns 0 unless areaOfInterest is positive. A positive areaOfInterest over a zero
            // areaBase gives positive infinity under double division.
            if (areaOfInterest > 0)
            {
                result = areaOfInterest / areaBase;
            }

            return result;
        }

        private static LantavoMillimeterBorder GetBorder(bool valid, LantavoMillimeterBorder border)
        {
            // Used by the border getters, so they return null until _bordersValid is set.
            if (!valid)
            {
                return null;
            }
            return border;
        }

        private static LantavoMillimeterRectangle GetRectangle(bool valid, LantavoMillimeterRectangle rectangle)
        {
            if (!valid)
            {
                return null;
            }
            return rectangle;
        }

        // this is necessary because in reproduction mode you can cut the job; negative effects: some pixel at the bottom do not
        // remain unused in the media
        private static void RectangleAddTolerance(LantavoMillimeterRectangle rectangle, double sizingThresholdInMM)
        {
            // Example with a threshold of 1: left 10, top 5 and width 100 become 9, 4 and 102. The
            // height grows by 2 only when the rectangle itself is in cut sheet mode; otherwise the
            // bottom edge moves up by 1 along with the top.
            rectangle.Position.Left = rectangle.Position.Left - sizingThresholdInMM;
            rectangle.Position.Top = rectangle.Position.Top - sizingThresholdInMM;
            rectangle.Size.Width = rectangle.Size.Width + 2 * sizingThresholdInMM;

            if (rectangle.IsCutSheetMode)
            {
                rectangle.Size.Height = (rectangle.Size.Height + 2 * sizingThresholdInMM);
            }
        }

        private double CalculateVisibleOutputPageRelation(bool doCrop, double sizingThresholdInMM)
        {
            // Works on the helper copy, so the padding and clipping below never reach the working
            // list.
            CopyContentOfRectangleListToRectangleList(_rectanglesHelper);

            RectangleAddTolerance(_rectanglesHelper[TOTAL_MEDIA_RECTANGLE_INDEX], sizingThresholdInMM);
            RectangleAddTolerance(_rectanglesHelper[PRINTABLE_MEDIA_RECTANGLE_INDEX], sizingThresholdInMM);

            // With doCrop, the printable media entry is skipped, so only the padded total media
            // limits the output page. The visibility result is not used here.
            EmbossRectangles(_rectanglesHelper, TOTAL_MEDIA_RECTANGLE_INDEX, doCrop);
            // Divides by the raw output page area, which FinalizeCalculation fills just before
            // this call. A raw page of 200 by 100 clipped to 200 by 80 gives 16000 / 20000 = 0.8,
            // and a clipped area that is not positive gives 0.
            return GetRelation(_rectanglesHelper[OUTPUT_PAGE_RECTANGLE_INDEX].Area, _rectanglesRaw[OUTPUT_PAGE_RECTANGLE_INDEX].Area);
        }
    }
}
