using System;
using System.Collections.Generic;
using System.Linq;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Printer
{
    /// <summary>
    /// A printer installed as target: its maximum size, known and loaded media sizes, margins, placement and exit trays.
    /// </summary>
    public class LantavoInstalledPrinter : ILantavoTarget
    {
        public LantavoInstalledPrinter()
        {
            MaximumSize = new LantavoMediaSize();
            PrinterStateInfo = new LantavoPrinterStateInfo();
            PrinterMillimeterBorders = new Dictionary<LantavoMarginType, LantavoMillimeterBorderPlain>();
        }

        #region public properties

        public long Id { get; set; }

        /// <summary>
        /// Largest printable size (X = width, Y = length in mm).
        /// </summary>
        public LantavoMediaSize MaximumSize { get; private set; }

        public LantavoPrinterStateInfo PrinterStateInfo { get; private set; }

        /// <summary>
        /// The printer's margins for each margin type.
        /// </summary>
        public Dictionary<LantavoMarginType, LantavoMillimeterBorderPlain> PrinterMillimeterBorders { get; private set; }

        public LantavoPlacement Placement { get; set; }

        public LantavoExitTrayLocation ExitTrayLocations { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// The maximum size, narrowed to the widest loaded size of the media if it is loaded.
        /// </summary>
        public LantavoMillimeterSizePlain CalculateMaximumSize(string mediaId)
        {
            LantavoMillimeterSizePlain widest = GetAvailableSizes(mediaId, LantavoFeederType.Automatic, -1)?.OrderByDescending(x => x.Width).First();
            if (widest == null)
            {
                return new LantavoMillimeterSizePlain(MaximumSize.X, MaximumSize.Y);
            }

            return new LantavoMillimeterSizePlain(Math.Min(MaximumSize.X, widest.Width), Math.Min(MaximumSize.Y, widest.Height));
        }

        /// <summary>
        /// The loaded sizes of the media if it is loaded, else the possible sizes.
        /// </summary>
        public IEnumerable<LantavoMillimeterSizePlain> GetSizes(string mediaId, LantavoFeederType feederType, int mediaSizeId)
        {
            return GetAvailableSizes(mediaId, feederType, mediaSizeId) ?? GetPossibleSizes(feederType, mediaSizeId);
        }

        /// <summary>
        /// Sizes of the media loaded in the installed feeders of the feeder type, only the size with mediaSizeId if it is not negative;
        /// null when the media is not loaded there.
        /// </summary>
        public IEnumerable<LantavoMillimeterSizePlain> GetAvailableSizes(string mediaId, LantavoFeederType feederType, int mediaSizeId)
        {
            List<LantavoMillimeterSizePlain> sizes = FeedersOfType(feederType)
                .Where(x => x.LoadedMedia.MediaIdBidi.MediaId == mediaId)
                .Select(x => x.LoadedMedia.MediaSize)
                .Where(x => mediaSizeId < 0 || x.Id == mediaSizeId)
                .Select(x => new LantavoMillimeterSizePlain(x.X, x.Y))
                .ToList();
            return sizes.Any() ? sizes : null;
        }

        /// <summary>
        /// Known sizes an installed feeder of the feeder type can take, only the size with mediaSizeId if it is not negative.
        /// </summary>
        public IEnumerable<LantavoMillimeterSizePlain> GetPossibleSizes(LantavoFeederType feederType, int mediaSizeId)
        {
            List<LantavoFeeder> feeders = FeedersOfType(feederType).ToList();
            return PrinterStateInfo.MediaSizes.MediaSizes
                .Where(x => mediaSizeId < 0 || x.Id == mediaSizeId)
                .Where(x => feeders.Any(f => f.MediaSizePossible(x)))
                .Select(x => new LantavoMillimeterSizePlain(x.X, x.Y))
                .ToList();
        }

        /// <summary>
        /// The margins of the margin type; zero margins if the printer has none of that type.
        /// </summary>
        public LantavoMillimeterBorderPlain PrinterMillimeterBorder(LantavoMarginType marginType)
        {
            LantavoMillimeterBorderPlain border;
            return PrinterMillimeterBorders.TryGetValue(marginType, out border) ? border : new LantavoMillimeterBorderPlain();
        }

        public LantavoExitTrayLocation GetAvailableExitTrayLocations()
        {
            return ExitTrayLocations;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Installed feeders; Roll and Sheet select feeders of that type, any other feeder type all of them.
        /// </summary>
        private IEnumerable<LantavoFeeder> FeedersOfType(LantavoFeederType feederType)
        {
            return PrinterStateInfo.Feeders.Where(x => x.Installed.Installed
                && (x.FeederType == feederType || (feederType != LantavoFeederType.Roll && feederType != LantavoFeederType.Sheet)));
        }

        #endregion
    }
}
