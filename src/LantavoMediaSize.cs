/*
 * Holds one media size as observable, serializable values: an id, width X and length Y, cut mode,
 * display name, printer-side id and update mode. Each setter stores a value and raises
 * PropertyChanged only when it differs, and Merge pushes another size's values through those same
 * setters, so listeners see one event per field that actually changed. LantavoLoadedMedia exposes
 * its instance without a public setter, so Merge is the shown way to take another size's values
 * into that same object while subscribers stay attached.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A media size the printer knows or has loaded (X = width, Y = length in mm).
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoMediaSize : INotifyPropertyChanged
    {
        /// <summary>
        /// Media size id that sets nothing; also the id of areas whose media sizes disagree.
        /// </summary>
        public const int NotSetId = -2;

        /// <summary>
        /// Same as <see cref="NotSetId"/>.
        /// </summary>
        public const int NonUnitaryMediaSizeId = NotSetId;

        private int _id;
        private double _x;
        private double _y;
        private LantavoCutMode _cutType;
        private string _displayName;
        private string _printerSpecificId;
        private LantavoUpdateMode _updateMode;

        #region public properties

        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    // Event names are literals; renaming a property needs its string changed or
                    // listeners bound by name miss updates.
                    RaisePropertyChanged("Id");
                }
            }
        }

        [DataMember]
        public double X
        {
            get { return _x; }
            set
            {
                // Doubles are compared exactly: 210.0 against 210.0000001 counts as a change and
                // raises an event, and since NaN never equals itself, each assignment of NaN
                // raises one again.
                if (_x != value)
                {
                    _x = value;
                    RaisePropertyChanged("X");
                }
            }
        }

        [DataMember]
        public double Y
        {
            get { return _y; }
            set
            {
                if (_y != value)
                {
                    _y = value;
                    RaisePropertyChanged("Y");
                }
            }
        }

        [DataMember]
        public LantavoCutMode CutType
        {
            get { return _cutType; }
            set
            {
                if (_cutType != value)
                {
                    _cutType = value;
                    RaisePropertyChanged("CutType");
                }
            }
        }

        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    RaisePropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// The printer's own id of this size.
        /// </summary>
        [DataMember]
        public string PrinterSpecificId
        {
            get { return _printerSpecificId; }
            set
            {
                if (_printerSpecificId != value)
                {
                    _printerSpecificId = value;
                    RaisePropertyChanged("PrinterSpecificId");
                }
            }
        }

        /// <summary>
        /// How the size of a loaded media may be changed.
        /// </summary>
        [DataMember]
        public LantavoUpdateMode UpdateMode
        {
            get { return _updateMode; }
            set
            {
                if (_updateMode != value)
                {
                    _updateMode = value;
                    RaisePropertyChanged("UpdateMode");
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Takes over the size values of another media size (not its update mode).
        /// </summary>
        public void Merge(LantavoMediaSize other)
        {
            // A null source leaves every value as it was and raises nothing.
            if (other == null)
            {
                return;
            }

            // Each assignment raises its own event at once, so a listener reacting to Id already
            // sees the new Id while X, Y and the rest still hold the old values.
            Id = other.Id;
            X = other.X;
            Y = other.Y;
            CutType = other.CutType;
            DisplayName = other.DisplayName;
            PrinterSpecificId = other.PrinterSpecificId;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // With no subscriber the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
