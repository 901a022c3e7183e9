/*
 * Supplies the types for custom keywords an email print job can carry: an enum of the keywords, a
 * string wrapper that raises PropertyChanged, and a serializable dictionary mapping each keyword
 * to its wrapped value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract]
    public class LantavoNotifyString : INotifyPropertyChanged
    {
        #region Value
        private string _value;
        [DataMember]
        public string Value
        {
            get { return this._value; }
            set
            {
                if (value != this._value)
                {
                    this._value = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }
        #endregion
        #region Custom Code
        public LantavoNotifyString(string value)
        {
            _value = value;
        }

        /// <summary>
        /// Copies the field directly, so no notification is raised, and a null source leaves Value
        /// null.
        /// </summary>
        public LantavoNotifyString(LantavoNotifyString notifyString)
        {
            if (notifyString != null)
            {
                this._value = notifyString._value;
            }
        }

        /// <summary>
        /// Returns the value
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Never returns null, because a null Value becomes an empty string.
            return this.Value ?? string.Empty;
        }
        #endregion

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        internal void OnPropertyChanged(string property)
        {
            // Copying the handler to a local first means a subscriber removed on another thread
            // between the check and the call cannot make the call hit null.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
    }

    /// <summary>
    /// These names make the data contract serialize the dictionary as an EmailSendCustomKeyword
    /// element with Item entries. Dictionary keys are unique, so each keyword has at most one
    /// value.
    /// </summary>
    [CollectionDataContract(Name = "EmailSendCustomKeyword", ItemName = "Item")]
    public class LantavoEmailSendCustomKeywordDictionary : Dictionary<LantavoEmailSendCustomKeyword, LantavoNotifyString>
    {
    }

    /// <summary>
    /// Keywords an email print job may carry in its mail to set job values.
    /// </summary>
    public enum LantavoEmailSendCustomKeyword
    {
        /// <summary>
        /// The underlying values follow declaration order, from 0 for Copy to 5 for Pages.
        /// </summary>
        Copy,
        File,
        Media,
        Pin,
        Zoom,
        Pages
    }
}
