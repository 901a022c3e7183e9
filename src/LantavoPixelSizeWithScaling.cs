/*
 * Carries a source pixel size with its scaling ratio, a relative area-of-interest rectangle, gamut
 * warning and soft proof flags, and a printer ICC profile name. TargetSize is derived as the
 * source size divided by the ratio. Values arrive either through the validating constructor or
 * through data contract deserialization, after which OnDeserialized rebuilds TargetSize because it
 * is not a data member. Each setter raises PropertyChanged only when the new value differs from
 * the field.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Globalization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// All setters are private and only the constructor and the deserialization callback call them,
    /// so an instance does not change after construction, and change notices are raised only while
    /// the constructor runs.
    /// </summary>
    [DataContract]
    public class LantavoPixelSizeWithScaling : INotifyPropertyChanged
    {
        #region RelativeAoiRectangle

        /// <summary>
        /// These name constants are the strings passed with each change notice.
        /// </summary>
        public const string RelativeAoiRectanglePropertyName = "RelativeAoiRectangle";
        private LantavoRelativeRectangle _relativeAoiRectangle;
        [DataMember]
        public LantavoRelativeRectangle RelativeAoiRectangle
        {
            get { return _relativeAoiRectangle; }
            private set
            {
                // Compared by reference, so a different instance with equal contents still counts
                // as a change.
                if (ReferenceEquals(_relativeAoiRectangle, value)) { return; }
                _relativeAoiRectangle = value;
                OnPropertyChanged(RelativeAoiRectanglePropertyName);
            }
        }

        #endregion RelativeAoiRectangle

        #region OriginalPixelSize

        public const string OriginalPixelSizePropertyName = "OriginalPixelSize";
        private LantavoPixelSize _originalPixelSize;
        [DataMember]
        public LantavoPixelSize OriginalPixelSize
        {
            get { return _originalPixelSize; }
            private set
            {
                if (ReferenceEquals(_originalPixelSize, value)) { return; }
                _originalPixelSize = value;
                OnPropertyChanged(OriginalPixelSizePropertyName);
            }
        }

        #endregion OriginalPixelSize

        #region OriginalSizeToTargetSizeRatio

        public const string OriginalSizeToTargetSizeRatioPropertyName = "OriginalSizeToTargetSizeRatio";
        private double _originalSizeToTargetSizeRatio;
        [DataMember]
        public double OriginalSizeToTargetSizeRatio
        {
            get { return _originalSizeToTargetSizeRatio; }
            private set
            {
                // Exact double comparison; the constructor has already rejected values at or below
                // 0.
                if (_originalSizeToTargetSizeRatio == value) { return; }
                _originalSizeToTargetSizeRatio = value;
                OnPropertyChanged(OriginalSizeToTargetSizeRatioPropertyName);
            }
        }

        #endregion OriginalSizeToTargetSizeRatio

        /// <summary>
        /// Derived in the constructor, and again after deserialization, and not a data member, so it
        /// is not serialized with the other values.
        /// </summary>
        public LantavoPixelSize TargetSize { get; private set; }

        /// <summary>
        /// Data contract deserialization does not run the constructor, so TargetSize is recomputed
        /// here from the restored values. Without an OriginalPixelSize it stays unset.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (OriginalPixelSize == null) { return; }
            // Uses the same truncating formula as the constructor, applied to the deserialized
            // ratio as it is.
            TargetSize = new LantavoPixelSize((long)(OriginalPixelSize.Width / OriginalSizeToTargetSizeRatio), (long)(OriginalPixelSize.Height / OriginalSizeToTargetSizeRatio));
        }

        #region GamutWarning

        public const string GamutWarningPropertyName = "GamutWarning";
        private bool _gamutWarning;
        [DataMember]
        public bool GamutWarning
        {
            get { return _gamutWarning; }
            private set
            {
                if (_gamutWarning == value) { return; }
                _gamutWarning = value;
                OnPropertyChanged(GamutWarningPropertyName);
            }
        }

        #endregion GamutWarning

        #region SoftProof

        public const string SoftProofPropertyName = "SoftProof";
        private bool _softProof;
        [DataMember]
        public bool SoftProof
        {
            get { return _softProof; }
            private set
            {
                if (_softProof == value) { return; }
                _softProof = value;
                OnPropertyChanged(SoftProofPropertyName);
            }
        }

        #endregion SoftProof

        #region CurrentPrinterIcc

        public const string CurrentPrinterIccPropertyName = "CurrentPrinterIcc";
        private string _currentPrinterIcc;
        [DataMember]
        public string CurrentPrinterIcc
        {
            get { return _currentPrinterIcc; }
            private set
            {
                // String == compares by value, so an equal string from another instance raises
                // nothing.
                if (_currentPrinterIcc == value) { return; }
                _currentPrinterIcc = value;
                OnPropertyChanged(CurrentPrinterIccPropertyName);
            }
        }

        #endregion CurrentPrinterIcc

        public LantavoPixelSizeWithScaling(LantavoPixelSize originalPixelSize, double originalSizeToTargetSizeRatio, LantavoRelativeRectangle relativeAoiRectangle, bool gamutWarning, bool softProof, string currentPrinterIcc)
        {
            if (originalPixelSize == null) { throw new ArgumentNullException("originalPixelSize"); }
            if (originalSizeToTargetSizeRatio <= 0.0) { throw new ArgumentException("Invalid value.", "originalSizeToTargetSizeRatio"); }
            if (relativeAoiRectangle == null) { throw new ArgumentNullException("relativeAoiRectangle"); }
            // TargetSize is derived before the properties are set. The casts to long truncate
            // toward zero, so 3000 by 2001 pixels with ratio 2 give 1500 by 1000.
            TargetSize = new LantavoPixelSize((long)(originalPixelSize.Width / originalSizeToTargetSizeRatio), (long)(originalPixelSize.Height / originalSizeToTargetSizeRatio));
            OriginalPixelSize = originalPixelSize;
            OriginalSizeToTargetSizeRatio = originalSizeToTargetSizeRatio;
            RelativeAoiRectangle = relativeAoiRectangle;
            // Fields start at false, 0 and null, so a false flag or a null ICC name raises no
            // notice here.
            GamutWarning = gamutWarning;
            CurrentPrinterIcc = currentPrinterIcc;
            SoftProof = softProof;
        }

        public override string ToString()
        {
            // Formatted with the invariant culture, so the ratio prints with a period as its
            // decimal point. A null ICC name shows as <n.a.>.
            return string.Format(CultureInfo.InvariantCulture, "(TargetSize={0}, OriginalPixelSize={1}, OriginalSizeToTargetSizeRatio={2}, RelativeAoiRectangle={3}, GamutWarning={4}, SoftProof = {5}, CurrentPrinterIcc='{6}')", TargetSize, OriginalPixelSize, OriginalSizeToTargetSizeRatio, RelativeAoiRectangle, GamutWarning, SoftProof, CurrentPrinterIcc != null ? CurrentPrinterIcc : "<n.a.>");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
	    {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
	    }
    }
}
