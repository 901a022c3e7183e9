/*
 * Holds the media id a printer reported for a loaded media together with its update mode, each
 * setter storing a new value and raising PropertyChanged only when it differs from the current
 * one.
 */
using System.ComponentModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The media id of a loaded media as reported by the printer, and whether the user may change it.
    /// </summary>
    public class LantavoMediaIdBidi : INotifyPropertyChanged
    {
        private string _mediaId;
        private LantavoUpdateMode _updateMode;

        public string MediaId
        {
            get { return _mediaId; }
            set
            {
                // String inequality compares content, so assigning an equal string held in another
                // instance raises no event.
                if (_mediaId != value)
                {
                    _mediaId = value;
                    // The property name is a literal, so renaming the property needs this string
                    // changed too.
                    RaisePropertyChanged("MediaId");
                }
            }
        }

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

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
