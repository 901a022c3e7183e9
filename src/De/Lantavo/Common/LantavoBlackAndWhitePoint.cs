/*
 * Resolves the adaptive black and white points of a level filter. FilterNeedsPreScan reports
 * whether either point is adaptive. SetBlackAndWhitePointOnFilter then derives both points from an
 * RGB histogram, while SetAdaptiveBlackAndWhitePointOnFilterToNeutral instead fixes them at pure
 * black and pure white. Both setters change only points still marked adaptive and clear that mark.
 * After either call, FilterNeedsPreScan returns false and a repeated call changes nothing.
 */
using De.Lantavo.Common.Model;
using System;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Pairs a black and a white RGB value; LantavoHistogramRgb produces instances and the filter
    /// manager reads them.
    /// </summary>
    public class LantavoBlackWhitePoint
    {
        public LantavoRgbColorValue BlackPoint { get; set; }
        public LantavoRgbColorValue WhitePoint { get; set; }

        public LantavoBlackWhitePoint()
        {
        }
    }

    public static class LantavoFilterManager
    {
        /// <summary>
        /// Copies each adaptive point's R, G and B into Value0, Value1 and Value2; a non-adaptive
        /// point keeps its value even when a histogram result exists. Convert.ToByte throws
        /// OverflowException for values outside 0 to 255.
        /// </summary>
        private static void SetBlackWhiteOnFilter(LantavoFilterBlackWhitePoint filter, LantavoBlackWhitePoint blackAndWhitePoint)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }
            if (blackAndWhitePoint == null)
            {
                throw new ArgumentNullException(nameof(blackAndWhitePoint));
            }

            if (filter.BlackPoint.IsAdaptive)
            {
                filter.BlackPoint.IsAdaptive = false;
                filter.BlackPoint.Value.Value0 = Convert.ToByte(blackAndWhitePoint.BlackPoint.ValueR);
                filter.BlackPoint.Value.Value1 = Convert.ToByte(blackAndWhitePoint.BlackPoint.ValueG);
                filter.BlackPoint.Value.Value2 = Convert.ToByte(blackAndWhitePoint.BlackPoint.ValueB);
            }
            if (filter.WhitePoint.IsAdaptive)
            {
                filter.WhitePoint.IsAdaptive = false;
                filter.WhitePoint.Value.Value0 = Convert.ToByte(blackAndWhitePoint.WhitePoint.ValueR);
                filter.WhitePoint.Value.Value1 = Convert.ToByte(blackAndWhitePoint.WhitePoint.ValueG);
                filter.WhitePoint.Value.Value2 = Convert.ToByte(blackAndWhitePoint.WhitePoint.ValueB);
            }
        }

        public static bool FilterNeedsPreScan(LantavoFilterBlackWhitePoint filter)
        {
            if (filter == null)
            {
                return false;
            }

            return filter.BlackPoint.IsAdaptive ||
                   filter.WhitePoint.IsAdaptive;
        }

        public static void SetBlackAndWhitePointOnFilter(LantavoFilterBlackWhitePoint filter, LantavoHistogram histogram)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }
            if(histogram==null)
            {
                throw new ArgumentNullException(nameof(histogram));
            }

            // A colorized point keeps its own tint, while a non-colorized one is requested as
            // neutral from the histogram.
            var blackColorNeutral = !filter.BlackPoint.IsColorized;
            var whiteColorNeutral = !filter.WhitePoint.IsColorized;

            // Only the RGB histogram can compute points, so any other histogram subclass is
            // rejected rather than ignored.
            var hRgb = (histogram as LantavoHistogramRgb);
            if (hRgb == null)
                throw new ArgumentException("Wrong histogram type", nameof(histogram));

            SetBlackWhiteOnFilter(filter, hRgb.CalculateBlackWhitePoints(blackColorNeutral, whiteColorNeutral));
        }

        public static void SetAdaptiveBlackAndWhitePointOnFilterToNeutral(LantavoFilterBlackWhitePoint filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // Zero for black and 255 for white stand in for a histogram result; the fourth
            // component is 0 in both.
            if (filter.BlackPoint.IsAdaptive)
            {
                filter.BlackPoint.IsAdaptive = false;
                filter.BlackPoint.Value = new LantavoColorQuad(0, 0, 0, 0);
            }

            if (filter.WhitePoint.IsAdaptive)
            {
                filter.WhitePoint.IsAdaptive = false;
                filter.WhitePoint.Value = new LantavoColorQuad(255, 255, 255, 0);
            }
        }
    }
}
