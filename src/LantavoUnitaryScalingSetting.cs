/*
 * Holds one set of scaling values that stands for several job areas at once: each property carries
 * either the value they share or, where they differ, the matching NonUnitary marker. The sixteen
 * properties are plain auto-properties with no change notification and no checks, so only the code
 * that fills them gives the values meaning. Update writes all of them in one call, and
 * CreateNonUnitary uses it to build an object in which every property is mixed.
 */
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// LantavoUnitaryScalingSetting is a mutable copy of LantavoScalingSetting whose values may also be non-unitary.
    /// A non-unitary value is the matching NonUnitary value (null for the nullable properties).
    /// </summary>
    public sealed class LantavoUnitaryScalingSetting
    {
        #region NonUnitary values

        public static readonly LantavoScaleBy NonUnitaryScaleBy = LantavoScaleBy.NonUnitary;

        /// <summary>
        /// The double and int values mark "mixed" with -1. The setters accept any number, so a
        /// value of -1 reads as mixed wherever it came from.
        /// </summary>
        public static readonly double NonUnitaryFactor = -1;

        public static readonly double NonUnitaryWidth = -1;

        public static readonly double NonUnitaryHeight = -1;

        public static readonly double NonUnitaryLongEdge = -1;

        public static readonly double NonUnitaryShortEdge = -1;

        public static readonly int NonUnitaryPageSizeId = -1;

        /// <summary>
        /// For the nullable properties null is the mixed marker, so null here means that the areas
        /// differ, not that the value is unset.
        /// </summary>
        public static readonly double? NonUnitaryPageSizeWidth = null;

        public static readonly double? NonUnitaryPageSizeHeight = null;

        public static readonly LantavoOrientation NonUnitaryPageSizeOrientation = LantavoOrientation.NonUnitary;

        public static readonly bool? NonUnitaryDoCrop = null;

        public static readonly bool? NonUnitaryAllowRotate = null;

        public static readonly LantavoAnchorPage NonUnitaryAnchor = LantavoAnchorPage.NonUnitary;

        public static readonly LantavoMaximumScaleMode NonUnitaryMaximumScaleMode = LantavoMaximumScaleMode.NonUnitary;

        public static readonly bool? NonUnitaryDoFitToPlacementPage = null;

        public static readonly bool? NonUnitaryDoReducingOnly = null;

        #endregion

        #region Properties

        public LantavoScaleBy ScaleBy { get; set; }

        public double Factor { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double LongEdge { get; set; }

        public double ShortEdge { get; set; }

        public int PageSizeId { get; set; }

        public double? PageSizeWidth { get; set; }

        public double? PageSizeHeight { get; set; }

        public LantavoOrientation PageSizeOrientation { get; set; }

        public bool? DoCrop { get; set; }

        public bool? AllowRotate { get; set; }

        public LantavoAnchorPage Anchor { get; set; }

        public LantavoMaximumScaleMode MaximumScaleMode { get; set; }

        public bool? DoFitToPlacementPage { get; set; }

        public bool? DoReducingOnly { get; set; }

        #endregion

        /// <summary>
        /// Every value is mixed.
        /// </summary>
        public static LantavoUnitaryScalingSetting CreateNonUnitary()
        {
            // Going through Update keeps this list tied to the parameters: adding a value to
            // Update stops this call from compiling until its NonUnitary marker is passed here.
            var result = new LantavoUnitaryScalingSetting();
            result.Update(NonUnitaryScaleBy, NonUnitaryFactor, NonUnitaryWidth, NonUnitaryHeight, NonUnitaryLongEdge, NonUnitaryShortEdge,
                NonUnitaryPageSizeId, NonUnitaryPageSizeWidth, NonUnitaryPageSizeHeight, NonUnitaryPageSizeOrientation,
                NonUnitaryDoCrop, NonUnitaryAllowRotate, NonUnitaryAnchor, NonUnitaryMaximumScaleMode,
                NonUnitaryDoFitToPlacementPage, NonUnitaryDoReducingOnly);
            return result;
        }

        /// <summary>
        /// The arguments are positional and many share a type (five doubles in a row, then two
        /// nullable doubles and four nullable bools spread among the rest). Swapping two of the
        /// same type still compiles, so pass them in the order of the properties.
        /// </summary>
        public void Update(
            LantavoScaleBy scaleBy, double factor, double width, double height, double longEdge, double shortEdge,
            int pageSizeId, double? pageSizeWidth, double? pageSizeHeight, LantavoOrientation pageSizeOrientation,
            bool? doCrop, bool? allowRotate, LantavoAnchorPage anchor, LantavoMaximumScaleMode maximumScaleMode,
            bool? doFitToPlacementPage, bool? doReducingOnly)
        {
            // Each value is assigned exactly as given: there is no range check, no pairing between
            // ScaleBy and the value it uses, and no event.
            ScaleBy = scaleBy;
            Factor = factor;
            Width = width;
            Height = height;
            LongEdge = longEdge;
            ShortEdge = shortEdge;
            PageSizeId = pageSizeId;
            PageSizeWidth = pageSizeWidth;
            PageSizeHeight = pageSizeHeight;
            PageSizeOrientation = pageSizeOrientation;
            DoCrop = doCrop;
            AllowRotate = allowRotate;
            Anchor = anchor;
            MaximumScaleMode = maximumScaleMode;
            DoFitToPlacementPage = doFitToPlacementPage;
            DoReducingOnly = doReducingOnly;
        }
    }
}
