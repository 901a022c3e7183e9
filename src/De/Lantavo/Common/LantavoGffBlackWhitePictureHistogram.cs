/*
 * Builds per-channel 256-bin histograms and derives automatic black and white points from them.
 * Each LantavoHistogramChannel keeps a dictionary with every byte key present, which the scan
 * methods index directly. LantavoHistogramRgb turns a fraction of the red channel's pixel count
 * into an absolute threshold. It scans each channel upward for the black point and downward for
 * the white point, then clamps the results. Optionally it makes the points neutral, white first
 * because the neutral black is derived from the white.
 */
using System;
using System.Collections.Generic;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Common
{
    public class LantavoHistogramChannel
    {
        /// <summary>
        /// Keyed by channel value 0 to 255; both constructors fill all 256 keys, so indexer reads
        /// in the scan methods never miss a key.
        /// </summary>
        public Dictionary<byte, int> HistogramData { get; } = new Dictionary<byte, int>();

        public LantavoHistogramChannel()
        {
            ResetHistogramData();
        }

        /// <summary>
        /// Starts from its own dictionary and copies the original's counts into it, so the two
        /// channels don't share bins.
        /// </summary>
        public LantavoHistogramChannel(LantavoHistogramChannel original)
        {
            if (original == null)
                throw new ArgumentNullException(nameof(original));
            SetHistogramData(original.HistogramData);
        }

        /// <summary>
        /// Accumulates into a long, so totals past int.MaxValue don't overflow.
        /// </summary>
        public long NumberOfPixel()
        {
            long number = 0;

            foreach (var keyValuePair in HistogramData)
                number = number + keyValuePair.Value;
            return number;
        }

        /// <summary>
        /// Count-weighted mean of the bin keys, or 0 for an empty channel. Example: 2 pixels at 10
        /// and 2 at 20 give (20 + 40) / 4 = 15.
        /// </summary>
        public double MeanValue()
        {
            double sum = 0;
            long pixel = 0;
            double mean = 0;

            foreach (var keyValuePair in HistogramData)
            {
                pixel += keyValuePair.Value;
                mean += Convert.ToDouble(keyValuePair.Value) * Convert.ToDouble(keyValuePair.Key);
            }

            if (pixel > 0)
                sum = mean / pixel;
            
            return sum;
        }

        /// <summary>
        /// Population standard deviation around MeanValue, dividing by the pixel count rather than
        /// count minus one. With the bins above, each pixel lies 5 from 15, so the result is
        /// sqrt(100 / 4) = 5; an empty channel gives 0.
        /// </summary>
        public double StandardDeviation()
        {
            double stdDeviation = 0;
            long pixel = 0;
            var mean = MeanValue();

            foreach (var keyValuePair in HistogramData)
            {
                if (keyValuePair.Value > 0)
                {
                    stdDeviation +=
                        (Math.Pow(keyValuePair.Key - mean, 2)) * keyValuePair.Value;
                    pixel += keyValuePair.Value;
                }
            }

            if (pixel > 0)
                stdDeviation = Math.Sqrt(stdDeviation / pixel);
            return stdDeviation;
        }

        /// <summary>
        /// Only a strictly larger count replaces the current peak, so ties keep the bin met first
        /// in enumeration and an all-zero channel yields 0.
        /// </summary>
        public int PeakValue()
        {
            var max = 0;
            var peak = 0;
            foreach (var keyValuePair in HistogramData)
                if (keyValuePair.Value > max)
                {
                    max = keyValuePair.Value;
                    peak = keyValuePair.Key;
                }
            LantavoTracer.TraceInfo("Peak value: {0}", peak);

            return peak;
        }

        /// <summary>
        /// Walks upward from 0 accumulating counts and returns the first value where the running
        /// total exceeds the threshold. Example: threshold 5 with bins 0, 1 and 2 holding 2, 3 and
        /// 4 gives totals 2, 5 and 9, so the result is 2, since 5 is not greater than 5. If the
        /// total never exceeds the threshold, 0 is returned.
        /// </summary>
        public int CumulatedBlackPoint(long absoluteThreshold)
        {
            var blackPoint = 0;
            long summedPixel = 0;

            for (var i = 0; i <= 255; i++)
            {
                var keyValuePair = HistogramData[(byte)i];
                summedPixel += keyValuePair;
                if (summedPixel > absoluteThreshold)
                {
                    blackPoint = i;
                    break;
                }
            }

            return blackPoint;
        }

        /// <summary>
        /// Mirror of CumulatedBlackPoint scanning down from 255. When the total never exceeds the
        /// threshold it also returns 0, not 255, which the RGB caller then raises to its
        /// white-point floor.
        /// </summary>
        public int CumulativeWhitePoint(long absoluteThreshold)
        {
            var whitePoint = 0;
            long summedPixel = 0;

            for (var i = 255; i >= 0; i--)
            {
                var keyValuePair = HistogramData[(byte)i];
                summedPixel += keyValuePair;
                if (summedPixel > absoluteThreshold)
                {
                    whitePoint = i;
                    break;
                }
            }

            LantavoTracer.TraceInfo("White point: {0}", whitePoint);
            return whitePoint;
        }

        /// <summary>
        /// Unlike the cumulative scan, a single bin must exceed the threshold by itself, so
        /// scattered low counts are skipped; returns 0 if no bin qualifies.
        /// </summary>
        public int ThresholdBlackPoint(long absoluteThreshold)
        {
            var blackPoint = 0;
            for (var i = 0; i <= 255; i++)
                if (HistogramData[(byte)i] > absoluteThreshold)
                {
                    blackPoint = i;
                    break;
                }

            return blackPoint;
        }

        /// <summary>
        /// Downward counterpart of ThresholdBlackPoint, with the same 0 result when no bin
        /// qualifies.
        /// </summary>
        public int ThresholdWhitePoint(long absoluteThreshold)
        {
            var whitePoint = 0;
            for (var i = 255; i >= 0; i--)
                if (HistogramData[(byte)i] > absoluteThreshold)
                {
                    whitePoint = i;
                    break;
                }

            LantavoTracer.TraceInfo("White point: {0}", whitePoint);
            return whitePoint;
        }

        /// <summary>
        /// Writes zero for every key rather than clearing the dictionary, keeping all 256 keys
        /// present.
        /// </summary>
        public void ResetHistogramData()
        {
            for (var i = 0; i <= 255; i++)
                HistogramData[(byte)i] = 0;
        }

        public void SetHistogramData(Dictionary<byte, int> histogramData)
        {
            if(histogramData==null)
                throw new ArgumentNullException(nameof(histogramData));

            // Resetting first makes keys absent from the input read as 0 instead of keeping older
            // counts.
            ResetHistogramData();

            foreach (var pair in histogramData)
                HistogramData[pair.Key] = pair.Value;
        }
    }

    public class LantavoHistogramRgb : LantavoHistogram
    {
        public LantavoHistogramChannel RedChannel { get; }
        public LantavoHistogramChannel GreenChannel { get; }
        public LantavoHistogramChannel BlueChannel { get; }
        /// <summary>
        /// Clamp limits: a computed black point is capped at 100 per channel and a white point is
        /// raised to at least 155.
        /// </summary>
        private const Int16 MAX_BLACK_POINT_VALUE = 100;
        private const Int16 MIN_WHITE_POINT_VALUE = 155;
        /// <summary>
        /// Divisor for the pixel count. With 1,000,000 red pixels the absolute threshold is 100;
        /// with fewer than 10000 pixels integer division gives 0, so any non-empty bin passes.
        /// </summary>
        private const int DEFAULT_THRESHOLD = 10000;

        #region constructor

        public LantavoHistogramRgb()
        {
            RedChannel = new LantavoHistogramChannel();
            GreenChannel = new LantavoHistogramChannel();
            BlueChannel = new LantavoHistogramChannel();
        }

        /// <summary>
        /// Takes over the original's channel objects themselves, so both histograms read and write
        /// the same bins.
        /// </summary>
        public LantavoHistogramRgb(LantavoHistogramRgb original)
        {
            if (original == null)
                throw new ArgumentNullException(nameof(original));

            RedChannel = original.RedChannel;
            BlueChannel = original.BlueChannel;
            GreenChannel = original.GreenChannel;
        }

        #endregion

        #region public

        /// <summary>
        /// The red channel's total sets the threshold for all three channels, and a threshold of 0
        /// or less leaves it at 0. Example: a channel scan returning 130 is cut to 100.
        /// </summary>
        private LantavoRgbColorValue BlackPoint(int threshold, bool cumulative)
        {
            var blackPoint = new LantavoRgbColorValue();
            long absoluteThreshold = 0;

            if (threshold > 0)
                absoluteThreshold = RedChannel.NumberOfPixel() / threshold;

            if (cumulative)
            {
                blackPoint.ValueR = Convert.ToInt16(RedChannel.CumulatedBlackPoint(absoluteThreshold));
                blackPoint.ValueG = Convert.ToInt16(GreenChannel.CumulatedBlackPoint(absoluteThreshold));
                blackPoint.ValueB = Convert.ToInt16(BlueChannel.CumulatedBlackPoint(absoluteThreshold));
            }
            else
            {
                blackPoint.ValueR = Convert.ToInt16(RedChannel.ThresholdBlackPoint(absoluteThreshold));
                blackPoint.ValueG = Convert.ToInt16(GreenChannel.ThresholdBlackPoint(absoluteThreshold));
                blackPoint.ValueB = Convert.ToInt16(BlueChannel.ThresholdBlackPoint(absoluteThreshold));
            }

            blackPoint.ValueR = Math.Min(blackPoint.ValueR, MAX_BLACK_POINT_VALUE);
            blackPoint.ValueG = Math.Min(blackPoint.ValueG, MAX_BLACK_POINT_VALUE);
            blackPoint.ValueB = Math.Min(blackPoint.ValueB, MAX_BLACK_POINT_VALUE);

            return blackPoint;
        }

        /// <summary>
        /// Same threshold rule as BlackPoint; a channel scan of 120, or the 0 returned when nothing
        /// qualifies, becomes 155.
        /// </summary>
        private LantavoRgbColorValue WhitePoint(int threshold, bool cumulative)
        {
            var whitePoint = new LantavoRgbColorValue();
            long absoluteThreshold = 0;

            if (threshold > 0)
                absoluteThreshold = RedChannel.NumberOfPixel() / threshold;

            if (cumulative)
            {
                whitePoint.ValueR = Convert.ToInt16(RedChannel.CumulativeWhitePoint(absoluteThreshold));
                whitePoint.ValueG = Convert.ToInt16(GreenChannel.CumulativeWhitePoint(absoluteThreshold));
                whitePoint.ValueB =Convert.ToInt16(BlueChannel.CumulativeWhitePoint(absoluteThreshold));
            }
            else
            {
                whitePoint.ValueR = Convert.ToInt16(RedChannel.ThresholdWhitePoint(absoluteThreshold));
                whitePoint.ValueG = Convert.ToInt16(GreenChannel.ThresholdWhitePoint(absoluteThreshold));
                whitePoint.ValueB = Convert.ToInt16(BlueChannel.ThresholdWhitePoint(absoluteThreshold));
            }

            whitePoint.ValueR = Math.Max(whitePoint.ValueR, MIN_WHITE_POINT_VALUE);
            whitePoint.ValueG = Math.Max(whitePoint.ValueG, MIN_WHITE_POINT_VALUE);
            whitePoint.ValueB = Math.Max(whitePoint.ValueB, MIN_WHITE_POINT_VALUE);
            return whitePoint;
        }

        /// <summary>
        /// Replaces all three channels with the single value that whitePoint.MaxValue returns.
        /// </summary>
        private static LantavoRgbColorValue MakeWhitePointColorNeutral(LantavoRgbColorValue whitePoint)
        {
            var oldWhite = whitePoint.MaxValue();

            return new LantavoRgbColorValue
            {
                ValueR = oldWhite,
                ValueG = oldWhite,
                ValueB = oldWhite
            };
        }

        /// <summary>
        /// Takes the smallest black-to-white ratio over the channels and scales the white point by
        /// it, so the black point takes on the white point's tint. Example: black (20, 30, 40) and
        /// white (200, 200, 200) give ratios 0.1, 0.15 and 0.2, so black becomes (20, 20, 20). A
        /// channel whose white is 0 keeps ratio 0, which forces the whole black point to 0.
        /// Math.Round rounds halves to even.
        /// </summary>
        private static LantavoRgbColorValue MakeBlackPointColorNeutral(LantavoRgbColorValue blackPoint,
            LantavoRgbColorValue whitePoint)
        {
            var blackAndWhitePoint = new LantavoRgbColorValue();

            double fakWhiteR = 0, fakWhiteG = 0, fakWhiteB = 0;

            if (whitePoint.ValueR > 0)
                fakWhiteR = (double)blackPoint.ValueR / whitePoint.ValueR;
            if (whitePoint.ValueG > 0)
                fakWhiteG = (double)blackPoint.ValueG / whitePoint.ValueG;
            if (whitePoint.ValueB > 0)
                fakWhiteB = (double)blackPoint.ValueB / whitePoint.ValueB;

            double fakWhite = Math.Min(fakWhiteR, Math.Min(fakWhiteG, fakWhiteB));
            blackAndWhitePoint.ValueR = Convert.ToInt16(Math.Round(whitePoint.ValueR * fakWhite));
            blackAndWhitePoint.ValueG = Convert.ToInt16(Math.Round(whitePoint.ValueG * fakWhite));
            blackAndWhitePoint.ValueB = Convert.ToInt16(Math.Round(whitePoint.ValueB * fakWhite));

            return blackAndWhitePoint;
        }

        private LantavoBlackWhitePoint CalculateBlackWhitePoints(bool blackColorNeutral, bool whiteColorNeutral, bool cumulative)
        {
            var blackAndWhitePoint = new LantavoBlackWhitePoint();

            blackAndWhitePoint.BlackPoint = BlackPoint(DEFAULT_THRESHOLD, cumulative);
            blackAndWhitePoint.WhitePoint = WhitePoint(DEFAULT_THRESHOLD, cumulative);

            // White is neutralized before black because MakeBlackPointColorNeutral reads the final
            // white point.
            if (whiteColorNeutral)
            {
                blackAndWhitePoint.WhitePoint = MakeWhitePointColorNeutral(blackAndWhitePoint.WhitePoint);
            }

            if (blackColorNeutral)
            {
                blackAndWhitePoint.BlackPoint = MakeBlackPointColorNeutral(blackAndWhitePoint.BlackPoint,
                    blackAndWhitePoint.WhitePoint);
            }
            return blackAndWhitePoint;
        }

        /// <summary>
        /// Always uses the cumulative scans; the per-bin threshold scans are reachable only through
        /// the private overload.
        /// </summary>
        public LantavoBlackWhitePoint CalculateBlackWhitePoints(bool blackColorNeutral, bool whiteColorNeutral)
        {
            return CalculateBlackWhitePoints(blackColorNeutral, whiteColorNeutral, true);
        }

        /// <summary>
        /// Returns both points with their per-channel tints, neither made neutral.
        /// </summary>
        public LantavoBlackWhitePoint CalculateBlackWhitePointsForPicker()
        {
            return CalculateBlackWhitePoints(false, false, true);
        }

        /// <summary>
        /// Each component is the rounded channel mean, so an empty channel gives 0.
        /// </summary>
        public LantavoRgbColorValue CalculateMedianColor()
        {
            // median color with mean values is not correct, because it has to
            // be calculated for every possible blackpoint - whitepoint
            // combination. Therefore takes ~ 4 billion loop cycles for the
            // calculation, which is absolutly ridiculous.
            // we will take the mean color for now.
            return new LantavoRgbColorValue
            {
                ValueR = Convert.ToInt16(Math.Round(RedChannel.MeanValue())),
                ValueG = Convert.ToInt16(Math.Round(GreenChannel.MeanValue())),
                ValueB = Convert.ToInt16(Math.Round(BlueChannel.MeanValue()))
            };
        }

        #endregion
    }
}
