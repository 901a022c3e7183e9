/*
 * Extension methods that answer size, border and placement questions for a target id by resolving
 * the id to the provider's host printer and delegating to that printer's own calculations. Every
 * lookup goes through the HostPrinter id check, so only that one printer is ever consulted and any
 * other id counts as not found. When the printer is not found, the methods differ: some return
 * null, others a zero size, a zero border or a default placement. All of them throw
 * ArgumentNullException when the provider itself is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using De.Lantavo.Common;
using De.Lantavo.Printer;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Provides extensions methods for the <see cref="ILantavoTargetProvider"/>.
    /// </summary>
    public static class LantavoTargetProviderExtension
    {
        /// <summary>
        /// Gets the service instance with the given id. If the service is not found, null is returned.
        /// </summary>
        /// <param name="provider">The <see cref="ILantavoTargetProvider"/> that provides the target list.</param>
        /// <param name="targetId">The id of the target to get.</param>
        /// <returns>Returns the <see cref="ILantavoTarget"/> with the given id.</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="provider"/> is null.</exception>
        public static ILantavoTarget GetTargetById(this ILantavoTargetProvider provider, Int64 targetId)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            // A null host printer or an id that differs from the host printer's both yield null.
            if (provider.HostPrinter == null) return null;
            return provider.HostPrinter.Id == targetId ? provider.HostPrinter : null;
        }

        /// <summary>
        /// Same check as GetTargetById but typed as the installed printer, which the size, border
        /// and placement methods below need.
        /// </summary>
        public static LantavoInstalledPrinter GetPrinterById(this ILantavoTargetProvider provider, Int64 targetId)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            if (provider.HostPrinter == null) return null;
            return provider.HostPrinter.Id == targetId ? provider.HostPrinter : null;
        }

        /// <summary>
        /// Returns the size the printer computes for the media id string, or a 0 by 0 size rather
        /// than null when the printer is not found or no media identifier is given.
        /// </summary>
        public static LantavoMillimeterSizePlain GetMaximumSize(this ILantavoTargetProvider provider, Int64 targetId, LantavoMediaIdentifier mediaIdentifier)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            LantavoMillimeterSizePlain maxSize = null;
            var printerInfo = provider.GetPrinterById(targetId);
            if (printerInfo != null && mediaIdentifier != null)
            {
                maxSize = printerInfo.CalculateMaximumSize(mediaIdentifier.GetMediaIdAsString());
            }
            else
            {
                maxSize = new LantavoMillimeterSizePlain(0, 0);
            }
            return maxSize;
        }

        /// <summary>
        /// Starts from the printer's maximum size, narrows it to a media size, then optionally
        /// removes the printer margins; returns null when the printer is not found. For example, a
        /// printer maximum of 1000 x 5000 with a matching media size of 914 x 3000 gives 914 x
        /// 3000, and a border of 5 left, 5 right, 10 top and 10 bottom then leaves 904 x 2980.
        /// </summary>
        public static LantavoMillimeterSize GetMaximumSize(this ILantavoTargetProvider provider, Int64 targetId, LantavoMediaIdentifier mediaIdentifier, Int32 mediaSizeId, LantavoFeederType feederType, Boolean? doCropOnPrinterMargins)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            LantavoMillimeterSize maxSize = null;
            var printerInfo = provider.GetPrinterById(targetId);
            if (printerInfo != null)
            {
                maxSize = new LantavoMillimeterSize
                {
                    Width = printerInfo.MaximumSize.X,
                    Height = printerInfo.MaximumSize.Y
                };
                // A media size whose id equals mediaSizeId takes precedence over the sizes
                // reported as available.
                var mediaSize = printerInfo.PrinterStateInfo.MediaSizes.MediaSizes.FirstOrDefault(x => x.Id == mediaSizeId);
                if (mediaSize == null)
                {
                    // Without such a match, the widest available size for the media, feeder and id
                    // is used; a null media identifier passes a null id string, and a null or
                    // empty result leaves the printer maximum.
                    var maxMediaSize = printerInfo.GetAvailableSizes(mediaIdentifier?.GetMediaIdAsString(), feederType, mediaSizeId)?.OrderByDescending(x => x.Width).FirstOrDefault();
                    if (maxMediaSize != null)
                    {
                        maxSize.Width = Math.Min(maxSize.Width, maxMediaSize.Width);
                        maxSize.Height = Math.Min(maxSize.Height, maxMediaSize.Height);
                        LantavoTracer.TraceInfo("Automatic paneling: Using roll width {0} as largest currently possible", maxMediaSize.Width);
                    }
                    else
                    {
                        LantavoTracer.TraceInfo("Automatic paneling: Using width {0} as largest size possible by printer", maxSize.Width);
                    }
                }
                else
                {
                    maxSize.Width = Math.Min(maxSize.Width, mediaSize.X);
                    maxSize.Height = Math.Min(maxSize.Height, mediaSize.Y);
                    LantavoTracer.TraceInfo("Automatic paneling: Using roll width {0} as set by user", mediaSize.X);
                }
                // True subtracts the separate margins, false the standard margins, and null leaves
                // the size uncropped.
                if (doCropOnPrinterMargins.HasValue)
                {
                    LantavoMillimeterBorderPlain printerBorder = printerInfo.PrinterMillimeterBorder(doCropOnPrinterMargins.Value ? LantavoMarginType.SeparateMargin : LantavoMarginType.StandardMargin);
                    maxSize.Width -= (printerBorder.Left + printerBorder.Right);
                    maxSize.Height -= (printerBorder.Top + printerBorder.Bottom);
                }
            }
            return maxSize;
        }

        public static IEnumerable<LantavoMillimeterSizePlain> GetSizes(this ILantavoTargetProvider provider, Int64 targetId, LantavoMediaIdentifier mediaIdentifier, LantavoFeederType feederType, Int32 mediaSizeId)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            var printerInfo = provider.GetPrinterById(targetId);
            // Null when the printer is not found; otherwise the printer's own list for the media
            // id string.
            return printerInfo?.GetSizes(mediaIdentifier?.GetMediaIdAsString(), feederType, mediaSizeId);
        }

        public static IEnumerable<LantavoMillimeterSizePlain> GetAvailableSizes(this ILantavoTargetProvider provider, Int64 targetId, LantavoMediaIdentifier mediaIdentifier, LantavoFeederType feederType, Int32 mediaSizeId = -1)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            var printerInfo = provider.GetPrinterById(targetId);
            // Null when the printer is not found; the default mediaSizeId of -1 is passed through
            // unchanged.
            return printerInfo?.GetAvailableSizes(mediaIdentifier?.GetMediaIdAsString(), feederType, mediaSizeId);
        }

        public static IEnumerable<LantavoMillimeterSizePlain> GetPossibleSizes(this ILantavoTargetProvider provider, Int64 targetId, LantavoFeederType feederType, Int32 mediaSizeId = -1)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            var printerInfo = provider.GetPrinterById(targetId);
            // Unlike the two methods above, no media identifier is involved; null when the printer
            // is not found.
            return printerInfo?.GetPossibleSizes(feederType, mediaSizeId);
        }

        public static LantavoMillimeterBorder GetPrinterBorder(this ILantavoTargetProvider provider, Int64 targetId, LantavoMarginType marginType)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            var printerInfo = provider.GetPrinterById(targetId);
            if (printerInfo != null)
            {
                var border = printerInfo.PrinterMillimeterBorder(marginType);
                // Copied into the other border type; its constructor takes top, left, bottom,
                // right in that order.
                return new LantavoMillimeterBorder(border.Top, border.Left, border.Bottom, border.Right);
            }
            // No printer yields a zero border rather than null.
            return new LantavoMillimeterBorder(0, 0, 0, 0);
        }

        public static LantavoPlacement GetPlacement(this ILantavoTargetProvider provider, Int64 targetId)
        {
            if (provider == null)
                throw new ArgumentNullException(nameof(provider));
            var printerInfo = provider.GetPrinterById(targetId);
            if (printerInfo != null)
                return printerInfo.Placement;

            // Fallback placement when the printer is not found: anchored at roll end, no
            // auto-rotation and a MaximumWastage of -1.
            return new LantavoPlacement
            {
                AnchorRoll = LantavoAnchorRoll.UseRollEnd,
                AutoRotation = LantavoAutoRotation.Off,
                MaximumWastage = -1
            };
        }
    }
}
