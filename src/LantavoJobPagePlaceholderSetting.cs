using System.ComponentModel;

namespace De.Lantavo.Common.Model
{
    using De.Lantavo.Common;

    /// <summary>
    /// Defines the placeholder settings on jobpage level for the Lantavo DE job data model
    /// </summary>
    public class LantavoJobPagePlaceholderSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the FileIndex value.
        /// </summary>
        /// <value>The FileIndex value.</value>
        public int FileIndex
        {
            get
            {
                return this._fileIndex;
            }

            set
            {
                // Writing the current value again raises no PropertyChanged event. The same holds
                // for the other properties.
                if (this._fileIndex == value)
                    return;

                this._fileIndex = value;

                this.OnPropertyChanged(FileIndexPropertyName);
            }
        }

        /// <summary>
        /// -1 is the value before any file index has been assigned.
        /// </summary>
        private int _fileIndex = -1;

        public const string FileIndexPropertyName = "FileIndex";

        /// <summary>
        /// Gets or sets the Status value.
        /// </summary>
        /// <value>The Status value.</value>
        public LantavoPlaceholderState Status
        {
            get
            {
                return this._status;
            }

            // The private setter means Status can only change through SetStatus, together with
            // ErrorStatus and ErrorMessage.
            private set
            {
                if (this._status == value)
                    return;

                this._status = value;

                this.OnPropertyChanged(StatusPropertyName);
            }
        }
        private LantavoPlaceholderState _status;

        public const string StatusPropertyName = "Status";


        /// <summary>
        /// Gets or sets the ErrorStatus value.
        /// </summary>
        /// <value>The ErrorStatus value.</value>
        public LantavoPlaceholderError ErrorStatus
        {
            get
            {
                return this._errorStatus;
            }

            private set
            {
                if (this._errorStatus == value)
                    return;

                this._errorStatus = value;

                this.OnPropertyChanged(ErrorStatusPropertyName);
            }
        }
        private LantavoPlaceholderError _errorStatus;

        public const string ErrorStatusPropertyName = "ErrorStatus";

        /// <summary>
        /// Gets or sets the ErrorMessage value.
        /// </summary>
        /// <value>The ErrorMessage value.</value>
        public string ErrorMessage
        {
            get
            {
                return this._errorMessage;
            }

            private set
            {
                if (this._errorMessage == value)
                    return;

                this._errorMessage = value;

                this.OnPropertyChanged(ErrorMessagePropertyName);
            }
        }

        /// <summary>
        /// ErrorMessage starts as an empty string, not null.
        /// </summary>
        private string _errorMessage = string.Empty;

        public const string ErrorMessagePropertyName = "ErrorMessage";

        /// <summary>
        /// Sets the status of the placeholder properly given all errors
        /// </summary>
        /// <param name="status"></param>
        /// <param name="error"></param>
        /// <param name="errorMessage"></param>
        public void SetStatus(LantavoPlaceholderState status, LantavoPlaceholderError error, string errorMessage)
        {
            // Status must be assigned first, because ErrorStatus below is derived from it.
            this.Status = status;

            // The error and its message are kept only when the state is Error. Any other state
            // resets ErrorStatus to None, whatever error was passed in.
            this.ErrorStatus = this.Status == LantavoPlaceholderState.Error ? error : LantavoPlaceholderError.None;

            this.ErrorMessage = this.ErrorStatus != LantavoPlaceholderError.None ? errorMessage : string.Empty;
        }

        /// <summary>
        /// Rise property changed
        /// </summary>
        /// <param name="propertyName">The name of the property</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Occurs when a property value changes on an object.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

    }
}
