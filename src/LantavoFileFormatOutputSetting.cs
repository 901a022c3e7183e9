/*
 * Holds the image format and compression of a scan output file, and compares, copies and equalizes
 * them with another setting. The constructor creates the compression and subscribes to it. A
 * change inside the compression therefore comes out as InnerChanged, while PropertyChanged reports
 * only ImageDataFormat. The copy and equalize methods update the existing compression in place and
 * never replace it, so the subscription stays attached.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Format and compression of the file a scan job writes. Changes inside the compression are
    /// reported through <see cref="InnerChanged" />.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFileFormatOutputSetting : INotifyPropertyChanged, ILantavoValueEquatable<LantavoFileFormatOutputSetting>, ILantavoValueEqualizable<LantavoFileFormatOutputSetting>
    {
        private LantavoImageDataOutputFormat _imageDataFormat;
        private LantavoFileFormatOutputCompression _compression;

        #region Constructors

        public LantavoFileFormatOutputSetting()
        {
            _compression = new LantavoFileFormatOutputCompression();
            // This subscription is what turns compression changes into InnerChanged.
            _compression.PropertyChanged += Compression_PropertyChanged;
        }

        #endregion

        #region Properties

        [DataMember]
        public LantavoImageDataOutputFormat ImageDataFormat
        {
            get { return _imageDataFormat; }
            set
            {
                // Raises PropertyChanged only when the format really changes.
                if (_imageDataFormat != value)
                {
                    _imageDataFormat = value;
                    RaisePropertyChanged("ImageDataFormat");
                }
            }
        }

        /// <summary>
        /// Created by the constructor and changed only in place.
        /// </summary>
        [DataMember]
        public LantavoFileFormatOutputCompression Compression
        {
            get { return _compression; }
            private set { _compression = value; }
        }

        /// <summary>
        /// File name extension (without the dot) of the format; empty for None.
        /// </summary>
        public string DefaultExtension
        {
            get
            {
                // For example, Tiff gives "tif" and Pdf gives "pdf"; a format without a case, None
                // among them, gives an empty string.
                switch (ImageDataFormat)
                {
                    case LantavoImageDataOutputFormat.Pdf:
                        return "pdf";
                    case LantavoImageDataOutputFormat.PlotterSpecificFormat:
                        return "plt";
                    case LantavoImageDataOutputFormat.Cgm:
                        return "cgm";
                    case LantavoImageDataOutputFormat.Ddf:
                        return "ddf";
                    case LantavoImageDataOutputFormat.Tiff:
                        return "tif";
                    case LantavoImageDataOutputFormat.Raw:
                        return "raw";
                    default:
                        return string.Empty;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes over format and compression, the compression value included.
        /// </summary>
        public void UpdateFrom(LantavoFileFormatOutputSetting other)
        {
            if (other == null) throw new ArgumentNullException("other");

            // The format goes through its property setter, so listeners see a PropertyChanged when
            // it differs. The compression is updated in place.
            ImageDataFormat = other.ImageDataFormat;
            Compression.UpdateFrom(other.Compression, false);
        }

        /// <summary>
        /// Takes over format and compression, but keeps the compression value where other leaves
        /// it to be confirmed on submission.
        /// </summary>
        public void UpdateFixedPropertiesFrom(LantavoFileFormatOutputSetting other)
        {
            if (other == null) throw new ArgumentNullException("other");

            ImageDataFormat = other.ImageDataFormat;
            // Passing true is the only difference from UpdateFrom, which passes false.
            Compression.UpdateFrom(other.Compression, true);
        }

        /// <summary>
        /// Same format, and the compressions equal under the given handling.
        /// </summary>
        public bool ContentEquals(LantavoFileFormatOutputSetting other, ConfirmOnSubmissionHandling confirmOnSubmissionHandling)
        {
            if (other == null)
            {
                return false;
            }

            // Two references to the same object are equal without comparing fields.
            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // The runtime types must match, so a derived instance never equals a base one.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // The handling is passed on unchanged, so the compression decides how
            // confirm-on-submission values count.
            return ImageDataFormat == other.ImageDataFormat && Compression.ContentEquals(other.Compression, confirmOnSubmissionHandling);
        }

        public bool ValueEquals(LantavoFileFormatOutputSetting other)
        {
            // The one-argument form compares with ignoreId false.
            return ValueEquals(other, false);
        }

        /// <summary>
        /// Compares all values; the setting has no Id, so ignoreId has no effect.
        /// </summary>
        public virtual bool ValueEquals(LantavoFileFormatOutputSetting other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            if (ImageDataFormat != other.ImageDataFormat)
            {
                return false;
            }

            // Two null compressions count as equal, and a null on one side only counts as
            // different.
            return Compression == null ? other.Compression == null : Compression.ValueEquals(other.Compression, ignoreId);
        }

        public void ValueEqualizeTo(LantavoFileFormatOutputSetting other, Action<object> actionWhenRemoved)
        {
            if (other == null) throw new ArgumentNullException("other");

            ImageDataFormat = other.ImageDataFormat;
            // Null is passed on in place of actionWhenRemoved, so the caller's action is not
            // forwarded to the compression.
            Compression.ValueEqualizeTo(other.Compression, null);
        }

        public override string ToString()
        {
            // The invariant culture makes the text the same under any current culture.
            return string.Format(CultureInfo.InvariantCulture, "ImageDataFormat={0}, Compression=({1})", ImageDataFormat, Compression);
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when a value inside the compression changes.
        /// </summary>
        public event EventHandler InnerChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        private void Compression_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards any compression property change without the property name, so subscribers
            // learn only that something inside changed.
            InnerChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
