/*
 * Pairs a LantavoRollSizeInfoHelper with a checked flag so a list of roll sizes can be shown with
 * check boxes; both properties raise PropertyChanged only when their value actually changes.
 */
using System.ComponentModel;

namespace De.Lantavo.Common.Model
{
    public class LantavoCheckableRollSizeInfoHelper : INotifyPropertyChanged
    {
        #region Property: RollSizeInfo
        public const string RollSizeInfoPropertyName = "RollSizeInfo";

        private LantavoRollSizeInfoHelper _rollSizeInfo;
        public LantavoRollSizeInfoHelper RollSizeInfo
        {
            get { return _rollSizeInfo; }
            set
            {
                if (_rollSizeInfo != value)
                {
                    _rollSizeInfo = value;
                    this.OnPropertyChanged(RollSizeInfoPropertyName);
                }
            }
        }
        #endregion

        #region Property: IsChecked
        public const string IsCheckedPropertyName = "IsChecked";

        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    this.OnPropertyChanged(IsCheckedPropertyName);
                }
            }
        }
        #endregion

        /// <summary>
        /// This assignment goes through the property setter, but its notification reaches no one
        /// because no handler can be subscribed before the constructor returns; IsChecked starts as
        /// false.
        /// </summary>
        public LantavoCheckableRollSizeInfoHelper(LantavoRollSizeInfoHelper rollSizeInfo)
        {
            this.RollSizeInfo = rollSizeInfo;
        }

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Takes ready-made event args for callers that already hold an instance, while the string
        /// overload below builds new args on each call.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            this.PropertyChanged.Raise(this, e);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
