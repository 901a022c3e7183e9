/*
 * Holds an editable set of placement values in which each field may also carry a "non-unitary"
 * marker, meaning mixed or unknown, and reports every real change through PropertyChanged. The
 * fourteen values can be filled from raw arguments, from another instance or from a
 * LantavoPlacementSetting, and all of these paths go through the property setters.
 * AnythingNonUnitary decides which fields count for the current placement mode. PlacementSetting
 * and HasSameContent use it as a gate before they read nullable values with .Value.
 * ApplyPlacementSetting copies only the fields the source's mode uses, and
 * AdjustPageSizeOrientation derives PageSizeOrientation from a rotation, a source size and the
 * page width and height.
 */
using De.Lantavo.Common;
using System;
using System.ComponentModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// LantavoUnitaryPlacementSetting is a mutable copy of LantavoPlacementSetting whose values may also be non-unitary.
    /// A non-unitary value is null or the matching NonUnitary value.
    /// </summary>
    public sealed class LantavoUnitaryPlacementSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// Sentinel values that mark a field as mixed. The nullable fields use null, so a lifted
        /// comparison such as PageSizeWidth == NonUnitaryPageSizeWidth is true exactly when the
        /// property holds null.
        /// </summary>
        public static readonly LantavoPlacementMode NonUnitaryPlacementMode =
            LantavoPlacementMode.NonUnitary;

        public static readonly LantavoAnchorRoll NonUnitaryAnchorRoll =
            LantavoAnchorRoll.NonUnitary;

        public static readonly LantavoAnchorPage NonUnitaryAnchorPage =
            LantavoAnchorPage.NonUnitary;

        /// <summary>
        /// Page size ids use -1 as the mixed marker. This is separate from UserDefinedPageSizeId
        /// (-2), which is a real choice whose width and height must then be known.
        /// </summary>
        public static readonly int NonUnitaryPageSizeId = -1;

        public static readonly double? NonUnitaryPageSizeWidth = null;

        public static readonly double? NonUnitaryPageSizeHeight = null;

        public static readonly LantavoOrientation NonUnitaryPageSizeOrientation =
            LantavoOrientation.NonUnitary;

        public static readonly double? NonUnitaryBorderLeft = null;

        public static readonly double? NonUnitaryBorderRight = null;

        public static readonly double? NonUnitaryBorderTop = null;

        public static readonly double? NonUnitaryBorderBottom = null;

        public static readonly double? NonUnitaryOffsetHorizontal = null;

        public static readonly double? NonUnitaryOffsetVertical = null;

        public static readonly bool? NonUnitaryDoCropOnPrinterMargins = null;

        /// <summary>
        /// AnythingNonUnitary and HasSameContent test PageSizeWidth and PageSizeHeight only when
        /// PageSizeId equals this value. For any other id, a null width or height is tolerated.
        /// </summary>
        private const int UserDefinedPageSizeId = -2;

        /// <summary>
        /// Every property below follows the same pattern: a backing field, a public name constant
        /// passed to OnPropertyChanged, and a setter that returns early when the value is
        /// unchanged.
        /// </summary>
        private LantavoPlacementMode _placementMode;
        public const string PlacementModePropertyName = "PlacementMode";
        public LantavoPlacementMode PlacementMode
        {
            get { return _placementMode; }

            set
            {
                // The early return means that assigning an equal value sends no notification, so
                // repeated Update calls with the same data stay silent.
                if (_placementMode == value)
                {
                    return;
                }

                _placementMode = value;
                OnPropertyChanged(PlacementModePropertyName);
            }
        }

        private LantavoAnchorRoll _anchorRoll;
        public const string AnchorRollPropertyName = "AnchorRoll";
        public LantavoAnchorRoll AnchorRoll
        {
            get { return _anchorRoll; }

            set
            {
                if (_anchorRoll == value)
                {
                    return;
                }

                _anchorRoll = value;
                OnPropertyChanged(AnchorRollPropertyName);
            }
        }

        private LantavoAnchorPage _anchorPage;
        public const string AnchorPagePropertyName = "AnchorPage";
        public LantavoAnchorPage AnchorPage
        {
            get { return _anchorPage; }

            set
            {
                if (_anchorPage == value)
                {
                    return;
                }

                _anchorPage = value;
                OnPropertyChanged(AnchorPagePropertyName);
            }
        }

        private int _pageSizeId;
        public const string PageSizeIdPropertyName = "PageSizeId";
        public int PageSizeId
        {
            get { return _pageSizeId; }

            set
            {
                if (_pageSizeId == value)
                {
                    return;
                }

                _pageSizeId = value;
                OnPropertyChanged(PageSizeIdPropertyName);
            }
        }

        private double? _pageSizeWidth;
        public const string PageSizeWidthPropertyName = "PageSizeWidth";
        public double? PageSizeWidth
        {
            get { return _pageSizeWidth; }

            set
            {
                // Lifted equality on double? treats null == null as equal, so writing null twice
                // notifies once. NaN never equals itself, so assigning NaN notifies on every
                // write.
                if (_pageSizeWidth == value)
                {
                    return;
                }

                _pageSizeWidth = value;
                OnPropertyChanged(PageSizeWidthPropertyName);
            }
        }

        private double? _pageSizeHeight;
        public const string PageSizeHeightPropertyName = "PageSizeHeight";
        public double? PageSizeHeight
        {
            get { return _pageSizeHeight; }

            set
            {
                if (_pageSizeHeight == value)
                {
                    return;
                }

                _pageSizeHeight = value;
                OnPropertyChanged(PageSizeHeightPropertyName);
            }
        }

        private LantavoOrientation _pageSizeOrientation;
        public const string PageSizeOrientationPropertyName = "PageSizeOrientation";
        public LantavoOrientation PageSizeOrientation
        {
            get { return _pageSizeOrientation; }

            set
            {
                if (_pageSizeOrientation == value)
                {
                    return;
                }

                _pageSizeOrientation = value;
                OnPropertyChanged(PageSizeOrientationPropertyName);
            }
        }
        private double? _borderLeft;
        public const string BorderLeftPropertyName = "BorderLeft";
        public double? BorderLeft
        {
            get { return _borderLeft; }

            set
            {
                if (_borderLeft == value)
                {
                    return;
                }

                _borderLeft = value;
                OnPropertyChanged(BorderLeftPropertyName);
            }
        }
        private double? _borderRight;
        public const string BorderRightPropertyName = "BorderRight";
        public double? BorderRight
        {
            get { return _borderRight; }

            set
            {
                if (_borderRight == value)
                {
                    return;
                }

                _borderRight = value;
                OnPropertyChanged(BorderRightPropertyName);
            }
        }

        private double? _borderTop;
        public const string BorderTopPropertyName = "BorderTop";
        public double? BorderTop
        {
            get { return _borderTop; }

            set
            {
                if (_borderTop == value)
                {
                    return;
                }

                _borderTop = value;
                OnPropertyChanged(BorderTopPropertyName);
            }
        }

        private double? _borderBottom;
        public const string BorderBottomPropertyName = "BorderBottom";
        public double? BorderBottom
        {
            get { return _borderBottom; }

            set
            {
                if (_borderBottom == value)
                {
                    return;
                }

                _borderBottom = value;
                OnPropertyChanged(BorderBottomPropertyName);
            }
        }

        private double? _offsetHorizontal;
        public const string OffsetHorizontalPropertyName = "OffsetHorizontal";
        public double? OffsetHorizontal
        {
            get { return _offsetHorizontal; }

            set
            {
                if (_offsetHorizontal == value)
                {
                    return;
                }

                _offsetHorizontal = value;
                OnPropertyChanged(OffsetHorizontalPropertyName);
            }
        }

        private double? _offsetVertical;
        public const string OffsetVerticalPropertyName = "OffsetVertical";
        public double? OffsetVertical
        {
            get { return _offsetVertical; }

            set
            {
                if (_offsetVertical == value)
                {
                    return;
                }

                _offsetVertical = value;
                OnPropertyChanged(OffsetVerticalPropertyName);
            }
        }

        private bool? _doCropOnPrinterMargins;
        public const string DoCropOnPrinterMarginsPropertyName = "DoCropOnPrinterMargins";
        public bool? DoCropOnPrinterMargins
        {
            get { return _doCropOnPrinterMargins; }

            set
            {
                if (_doCropOnPrinterMargins == value)
                {
                    return;
                }

                _doCropOnPrinterMargins = value;
                OnPropertyChanged(DoCropOnPrinterMarginsPropertyName);
            }
        }

        /// <summary>
        /// Nullable fields start as null, which matches their non-unitary markers. PageSizeId
        /// starts at 0 and the enum properties start at their zero value.
        /// </summary>
        public LantavoUnitaryPlacementSetting()
        {
        }

        public LantavoUnitaryPlacementSetting(
            LantavoPlacementMode placementMode, LantavoAnchorRoll anchorRoll, LantavoAnchorPage anchorPage,
            int pageSizeId, double? pageSizeWidth, double? pageSizeHeight, LantavoOrientation pageSizeOrientation,
            double? borderLeft, double? borderRight, double? borderTop, double? borderBottom,
            double? offsetHorizontal, double? offsetVertical,
            bool? doCropOnPrinterMargins)
        {
            // Routing through Update reuses the setters. No handler can be attached yet, so the
            // notifications raised here reach no subscriber.
            Update(placementMode, anchorRoll, anchorPage, pageSizeId, pageSizeWidth, pageSizeHeight, pageSizeOrientation,
                borderLeft, borderRight, borderTop, borderBottom, offsetHorizontal, offsetVertical, doCropOnPrinterMargins);
        }
        /// <summary>
        /// A null Border, Offset or PageSize on the argument makes Update throw ArgumentException
        /// before any field is assigned.
        /// </summary>
        public LantavoUnitaryPlacementSetting(LantavoPlacementSetting placementSetting)
        {
            if (placementSetting == null) throw new ArgumentNullException("placementSetting");

            Update(placementSetting);
        }
        /// <summary>
        /// Copies all fourteen values as they are, so non-unitary markers in the source are carried
        /// over.
        /// </summary>
        public LantavoUnitaryPlacementSetting(LantavoUnitaryPlacementSetting unitaryPlacementSetting)
        {
            if (unitaryPlacementSetting == null) throw new ArgumentNullException("unitaryPlacementSetting");

            Update(unitaryPlacementSetting);
        }

        /// <summary>
        /// Raised once for each property whose value actually changed, carrying the name from the
        /// matching PropertyName constant.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Hands the current handler, this instance and the event arguments to the shared
            // helper, which does the raising.
            LantavoNewToolsPortable.Raise(
                PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        public static LantavoUnitaryPlacementSetting CreateNonUnitary()
        {
            // Every field receives its marker, so AnythingNonUnitary returns true and
            // PlacementSetting returns null for the result until real values are set.
            var result = new LantavoUnitaryPlacementSetting(
                                       NonUnitaryPlacementMode, NonUnitaryAnchorRoll, NonUnitaryAnchorPage,
                                       NonUnitaryPageSizeId, NonUnitaryPageSizeWidth, NonUnitaryPageSizeHeight, NonUnitaryPageSizeOrientation,
                                       NonUnitaryBorderLeft, NonUnitaryBorderRight, NonUnitaryBorderTop, NonUnitaryBorderBottom,
                                       NonUnitaryOffsetHorizontal, NonUnitaryOffsetVertical,
                                       NonUnitaryDoCropOnPrinterMargins);

            return result;
        }

        public void Update(
            LantavoPlacementMode placementMode, LantavoAnchorRoll anchorRoll, LantavoAnchorPage anchorPage,
            int pageSizeId, double? pageSizeWidth, double? pageSizeHeight, LantavoOrientation pageSizeOrientation,
            double? borderLeft, double? borderRight, double? borderTop, double? borderBottom,
            double? offsetHorizontal, double? offsetVertical,
            bool? doCropOnPrinterMargins)
        {
            // The assignments run in this fixed order, and each changed value triggers its own
            // notification call, so there is no single event for the whole update.
            PlacementMode = placementMode;
            AnchorRoll = anchorRoll;
            AnchorPage = anchorPage;
            PageSizeId = pageSizeId;
            PageSizeWidth = pageSizeWidth;
            PageSizeHeight = pageSizeHeight;
            PageSizeOrientation = pageSizeOrientation;
            BorderLeft = borderLeft;
            BorderRight = borderRight;
            BorderTop = borderTop;
            BorderBottom = borderBottom;
            OffsetHorizontal = offsetHorizontal;
            OffsetVertical = offsetVertical;
            DoCropOnPrinterMargins = doCropOnPrinterMargins;
        }
        /// <summary>
        /// Passing this instance itself assigns every value to itself, so no setter changes
        /// anything and nothing is raised.
        /// </summary>
        public void Update(LantavoUnitaryPlacementSetting unitaryPlacementSetting)
        {
            if (unitaryPlacementSetting == null) throw new ArgumentNullException("unitaryPlacementSetting");

            Update(unitaryPlacementSetting.PlacementMode, unitaryPlacementSetting.AnchorRoll, unitaryPlacementSetting.AnchorPage,
                unitaryPlacementSetting.PageSizeId, unitaryPlacementSetting.PageSizeWidth, unitaryPlacementSetting.PageSizeHeight, unitaryPlacementSetting.PageSizeOrientation,
                unitaryPlacementSetting.BorderLeft, unitaryPlacementSetting.BorderRight, unitaryPlacementSetting.BorderTop, unitaryPlacementSetting.BorderBottom,
                unitaryPlacementSetting.OffsetHorizontal, unitaryPlacementSetting.OffsetVertical,
                unitaryPlacementSetting.DoCropOnPrinterMargins);
        }
        /// <summary>
        /// Unlike ApplyPlacementSetting, this overload copies every field regardless of mode and
        /// throws on missing nested objects instead of ignoring them.
        /// </summary>
        public void Update(LantavoPlacementSetting placementSetting)
        {
            if (placementSetting == null) throw new ArgumentNullException("placementSetting");
            // All three nested-object checks run before the first assignment, so a failed check
            // leaves this instance unchanged.
            if (placementSetting.Border == null) throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("{0} is null", "Border"), "placementSetting");
            if (placementSetting.Offset == null) throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("{0} is null", "Offset"), "placementSetting");
            if (placementSetting.PageSize == null) throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("{0} is null", "PageSize"), "placementSetting");

            Update(placementSetting.PlacementMode, placementSetting.AnchorRoll, placementSetting.AnchorPage,
                placementSetting.PageSizeId, placementSetting.PageSize.Width, placementSetting.PageSize.Height, placementSetting.PageSizeOrientation,
                placementSetting.Border.Left, placementSetting.Border.Right, placementSetting.Border.Top, placementSetting.Border.Bottom,
                placementSetting.Offset.Horizontal, placementSetting.Offset.Vertical,
                placementSetting.DoCropOnPrinterMargins);
        }

        /// <summary>
        /// Answers whether the fields that matter for the current mode, plus both offsets and the
        /// crop flag, contain any marker. Fields of other modes are ignored, so Roll with null
        /// borders can still return false.
        /// </summary>
        public bool AnythingNonUnitary()
        {
            // A mixed mode already makes the result true. No case below matches NonUnitary, so the
            // checks jump straight to the offsets and crop flag.
            var isNonUnitary = PlacementMode == NonUnitaryPlacementMode;
            switch (PlacementMode)
            {
                case LantavoPlacementMode.Roll:
                    isNonUnitary = isNonUnitary || AnchorRoll == NonUnitaryAnchorRoll;
                    break;
                case LantavoPlacementMode.Page:
                    isNonUnitary = isNonUnitary || PageSizeId == NonUnitaryPageSizeId;
                    // Example: Page mode with PageSizeId 5 and PageSizeWidth null is not reported
                    // as mixed here. With id -2 and the same null width, it is.
                    if (PageSizeId == UserDefinedPageSizeId)
                    {
                        isNonUnitary = isNonUnitary || PageSizeWidth == NonUnitaryPageSizeWidth;
                        isNonUnitary = isNonUnitary || PageSizeHeight == NonUnitaryPageSizeHeight;
                    }
                    isNonUnitary = isNonUnitary || PageSizeOrientation == NonUnitaryPageSizeOrientation;
                    isNonUnitary = isNonUnitary || AnchorPage == NonUnitaryAnchorPage;
                    break;
                case LantavoPlacementMode.Free:
                    isNonUnitary = isNonUnitary || BorderLeft == NonUnitaryBorderLeft;
                    isNonUnitary = isNonUnitary || BorderRight == NonUnitaryBorderRight;
                    isNonUnitary = isNonUnitary || BorderTop == NonUnitaryBorderTop;
                    isNonUnitary = isNonUnitary || BorderBottom == NonUnitaryBorderBottom;
                    break;
            }
            // Offsets and the crop flag are checked for every mode, which later lets
            // PlacementSetting and HasSameContent call .Value on them.
            isNonUnitary = isNonUnitary || OffsetHorizontal == NonUnitaryOffsetHorizontal;
            isNonUnitary = isNonUnitary || OffsetVertical == NonUnitaryOffsetVertical;
            isNonUnitary = isNonUnitary || DoCropOnPrinterMargins == NonUnitaryDoCropOnPrinterMargins;

            return isNonUnitary;
        }

        /// <summary>
        /// Converts these values into a LantavoPlacementSetting, or returns null when the current
        /// mode's values are not all known.
        /// </summary>
        public LantavoPlacementSetting PlacementSetting()
        {
            // This early return guarantees that OffsetHorizontal, OffsetVertical and
            // DoCropOnPrinterMargins are non-null below, so their .Value calls do not throw.
            if (AnythingNonUnitary()) return null;

            // Page size and border, which AnythingNonUnitary skips in some modes, may be mixed here
            // and then give 0. The nested initializers set members of the PageSize, Border and
            // Offset objects the new instance already holds; they do not create new ones.
            var result = new LantavoPlacementSetting
            {
                PlacementMode = PlacementMode,
                AnchorRoll = AnchorRoll,
                AnchorPage = AnchorPage,
                PageSizeId = PageSizeId,
                PageSize = { Width = PageSizeWidth.GetValueOrDefault(), Height = PageSizeHeight.GetValueOrDefault() },
                PageSizeOrientation = PageSizeOrientation,
                Border = { Left = BorderLeft.GetValueOrDefault(), Right = BorderRight.GetValueOrDefault(), Top = BorderTop.GetValueOrDefault(), Bottom = BorderBottom.GetValueOrDefault() },
                Offset = { Horizontal = OffsetHorizontal.Value, Vertical = OffsetVertical.Value },
                DoCropOnPrinterMargins = DoCropOnPrinterMargins.Value
            };

            return result;
        }
        /// <summary>
        /// Copies the placement mode and only the fields that mode uses. Fields of other modes keep
        /// their current values, including any non-unitary markers.
        /// </summary>
        public void ApplyPlacementSetting(LantavoPlacementSetting sourcePlacementSetting)
        {
            // A null source or null nested object makes the call do nothing at all, without
            // throwing.
            if (sourcePlacementSetting == null || sourcePlacementSetting.Offset == null || sourcePlacementSetting.Border == null || sourcePlacementSetting.PageSize == null) return;

            PlacementMode = sourcePlacementSetting.PlacementMode;
            // When the source mode matches no case, for example NonUnitary, only PlacementMode and
            // DoCropOnPrinterMargins are taken. The offsets are then left unchanged.
            switch (sourcePlacementSetting.PlacementMode)
            {
                case LantavoPlacementMode.Roll:
                    AnchorRoll = sourcePlacementSetting.AnchorRoll;
                    OffsetHorizontal = sourcePlacementSetting.Offset.Horizontal;
                    OffsetVertical = sourcePlacementSetting.Offset.Vertical;
                    break;
                case LantavoPlacementMode.Page:
                    AnchorPage = sourcePlacementSetting.AnchorPage;
                    PageSizeId = sourcePlacementSetting.PageSizeId;
                    PageSizeWidth = sourcePlacementSetting.PageSize.Width;
                    PageSizeHeight = sourcePlacementSetting.PageSize.Height;
                    PageSizeOrientation = sourcePlacementSetting.PageSizeOrientation;
                    OffsetHorizontal = sourcePlacementSetting.Offset.Horizontal;
                    OffsetVertical = sourcePlacementSetting.Offset.Vertical;
                    break;
                case LantavoPlacementMode.Free:
                    BorderLeft = sourcePlacementSetting.Border.Left;
                    BorderRight = sourcePlacementSetting.Border.Right;
                    BorderTop = sourcePlacementSetting.Border.Top;
                    BorderBottom = sourcePlacementSetting.Border.Bottom;
                    OffsetHorizontal = sourcePlacementSetting.Offset.Horizontal;
                    OffsetVertical = sourcePlacementSetting.Offset.Vertical;
                    break;
            }
            // The crop flag is copied for every mode, after the mode-specific fields.
            DoCropOnPrinterMargins = sourcePlacementSetting.DoCropOnPrinterMargins;
        }

        /// <summary>
        /// True only when nothing relevant is mixed and every relevant value matches the argument.
        /// Fields of other modes are not compared, and a null argument or nested object throws just
        /// as Update does.
        /// </summary>
        public bool HasSameContent(LantavoPlacementSetting placementSetting)
        {
            if (placementSetting == null) throw new ArgumentNullException("placementSetting");
            if (placementSetting.Border == null) throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("{0} is null", "Border"), "placementSetting");
            if (placementSetting.Offset == null) throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("{0} is null", "Offset"), "placementSetting");
            if (placementSetting.PageSize == null) throw new ArgumentException(LantavoNewToolsPortable.ExceptionFormat("{0} is null", "PageSize"), "placementSetting");

            // Starting from !AnythingNonUnitary and chaining with && short-circuits every later
            // .Value call when a value is mixed. Those calls therefore only run on values that
            // were checked to be non-null.
            var result = !AnythingNonUnitary();
            result = result && PlacementMode == placementSetting.PlacementMode;
            // The switch uses this instance's mode. The line above has already required the
            // argument's mode to be equal, so a mismatch reaches here with result already false.
            switch (PlacementMode)
            {
                case LantavoPlacementMode.Roll:
                    result = result && AnchorRoll == placementSetting.AnchorRoll;
                    break;
                case LantavoPlacementMode.Page:
                    result = result && AnchorPage == placementSetting.AnchorPage;
                    result = result && PageSizeId == placementSetting.PageSizeId;
                    // Width and height are compared only for the user-defined id, because another
                    // id already identifies the size.
                    if (PageSizeId == UserDefinedPageSizeId)
                    {
                        // Page sizes use exact Equals, not a tolerance. For example, 210.0 against
                        // 210.0000001 makes the result false.
                        result = result && PageSizeWidth.Value.Equals(placementSetting.PageSize.Width);
                        result = result && PageSizeHeight.Value.Equals(placementSetting.PageSize.Height);
                    }
                    result = result && PageSizeOrientation == placementSetting.PageSizeOrientation;
                    break;
                case LantavoPlacementMode.Free:
                    // Borders and, below, offsets are compared with
                    // LantavoNewToolsPortable.AlmostEquals and a tolerance of 0.01, unlike the
                    // exact page size check.
                    result = result && LantavoNewToolsPortable.AlmostEquals(BorderLeft.Value, placementSetting.Border.Left, 0.01);
                    result = result && LantavoNewToolsPortable.AlmostEquals(BorderRight.Value, placementSetting.Border.Right, 0.01);
                    result = result && LantavoNewToolsPortable.AlmostEquals(BorderTop.Value, placementSetting.Border.Top, 0.01);
                    result = result && LantavoNewToolsPortable.AlmostEquals(BorderBottom.Value, placementSetting.Border.Bottom, 0.01);
                    break;
            }
            result = result && LantavoNewToolsPortable.AlmostEquals(OffsetHorizontal.Value, placementSetting.Offset.Horizontal, 0.01);
            result = result && LantavoNewToolsPortable.AlmostEquals(OffsetVertical.Value, placementSetting.Offset.Vertical, 0.01);
            result = result && DoCropOnPrinterMargins.Value == placementSetting.DoCropOnPrinterMargins;

            return result;
        }

        /// <summary>
        /// Sets PageSizeOrientation to one of the two reverse orientations, chosen from either the
        /// bypass rotation rules or the aspect ratios of the source and the page.
        /// </summary>
        public void AdjustPageSizeOrientation(bool isBypassSelected, LantavoRotation userRotation, LantavoMillimeterSize sourceSize)
        {
            // Without a source size there is nothing to compare, so the orientation stays as it
            // is.
            if (sourceSize == null) return;

            if (isBypassSelected)
            {
                // This rotation decides the result directly, without looking at the source or page
                // dimensions.
                if (userRotation == LantavoRotation.Rotate90CounterClockwise)
                {
                    PageSizeOrientation = LantavoOrientation.ReverseLandscape;
                    return;
                }

                // Portrait is passed as the fallback argument to the source size's own orientation
                // helper.
                var sourceOrientation = sourceSize.GetOrientation(LantavoOrientation.Portrait);
                // These two rotations swap Portrait and Landscape. Any other orientation the
                // helper returns is left unchanged.
                if (userRotation == LantavoRotation.Rotate180 || userRotation == LantavoRotation.Rotate90Clockwise)
                {
                    if (sourceOrientation == LantavoOrientation.Portrait || sourceOrientation == LantavoOrientation.Landscape)
                    {
                        sourceOrientation = sourceOrientation == LantavoOrientation.Portrait
                                                ? LantavoOrientation.Landscape
                                                : LantavoOrientation.Portrait;
                    }
                }

                // A page with null width or height falls back to Portrait, because lifted
                // comparisons with null are false in GetOrientation.
                var pageSizeOrientation = GetOrientation(PageSizeWidth, PageSizeHeight, LantavoOrientation.Portrait);
                // Example: a Portrait source with no swapping rotation and a 297 by 210 page gives
                // Landscape for the page, so the two differ and the result is ReversePortrait.
                // With Rotate90Clockwise, the source becomes Landscape, the two match, and the
                // result is ReverseLandscape.
                PageSizeOrientation = sourceOrientation == pageSizeOrientation
                                          ? LantavoOrientation.ReverseLandscape
                                          : LantavoOrientation.ReversePortrait;
                return;
            }

            // The meaning of the ratio comes from GetAspectRatio on the source size. Only its
            // position relative to 1 is used here.
            var sizeRatio = sourceSize.GetAspectRatio();
            // The page ratio is width divided by height, so a null side gives null and both tests
            // fail. Example: a ratio of 1.5 with a 210 by 297 page (about 0.707) gives
            // ReversePortrait, while a ratio of exactly 1 always gives ReverseLandscape.
            if (sizeRatio > 1 && (PageSizeWidth/PageSizeHeight < 1) ||
                sizeRatio < 1 && (PageSizeWidth/PageSizeHeight > 1))
            {
                PageSizeOrientation = LantavoOrientation.ReversePortrait;
            }
            else
            {
                PageSizeOrientation = LantavoOrientation.ReverseLandscape;
            }
        }
        /// <summary>
        /// Compares nullable sides, so a null on either side or equal sides returns
        /// squareOrientation. Example: 210 and 297 give Portrait, while null and 297 give
        /// squareOrientation.
        /// </summary>
        private static LantavoOrientation GetOrientation(double? width, double? height, LantavoOrientation squareOrientation)
        {
            if (width > height) return LantavoOrientation.Landscape;
            if (width < height) return LantavoOrientation.Portrait;

            return squareOrientation;
        }
    }
}
