using System;
using System.ComponentModel;
using System.Globalization;

namespace De.Lantavo.Common.Model
{
    /// <remarks>
    /// This class tracks the total and completed progress of a "multiple job". This can consist
    /// of several single printings being done in a batch or just one single job (handled as a 
    /// multiple job with just one entry). The class provides some helper function for simplifying
    /// things
    /// </remarks>
    public class LantavoCompletedMultipleJobObject : INotifyPropertyChanged, ILantavoUpdateFrom<LantavoCompletedMultipleJobObject>
    {
        #region Property: Total
        public const string TotalPropertyName = "Total";

        /// <summary>
        /// Any negative value, not only UnknownValue, is shown as '?'.
        /// </summary>
        private int _total = 0;
        public int Total
        {
            get { return _total; }
            set
            {
                if (_total != value)
                {
                    _total = value;
                    OnPropertyChanged(TotalPropertyName);
                    // The setter raises its own notification first. The formatted text then raises
                    // FormattedProgress only if the text actually changed.
                    ComposeFormattedProgress(true);
                }
            }
        }
        #endregion
        
        #region Property: Completed
        public const string CompletedPropertyName = "Completed";

        private int _completed = 0;
        public int Completed
        {
            get { return _completed; }
            set
            {
                if (_completed != value)
                {
                    _completed = value;
                    OnPropertyChanged(CompletedPropertyName);
                    ComposeFormattedProgress(true);
                }
            }
        }
        #endregion

        #region Property: FormattedProgress
        public const string FormattedProgressPropertyName = "FormattedProgress";

        private string _formattedProgress;
        /// <summary>
        /// This is always derived from Completed and Total. Completed 3 and Total 10 give "3 / 10".
        /// Completed 3 and Total -1 give "3 / ?".
        /// </summary>
        public string FormattedProgress
        {
            get { return _formattedProgress; }
        }
        #endregion

        #region UnknownValue
        /// <summary>
        /// The value -1 is used to tell that the concrete value (total or completed) is unknown. This
        /// is a valid value that will lead to a representation of '?' when it's formatted for display.
        /// </summary>
        public const int UnknownValue = -1;
        #endregion

        #region Constructor
        /// <summary> 
        /// The constructor takes all possible arguments and updates all variables accordingly.
        /// </summary>
        /// <param name="total">Total amount of the job (or UnknownValue (-1) if the value is unknown (see above)</param>
        /// <param name="completed">Completed amount (or UnknownValue (-1) if the value is unknown (see above)</param>
        public LantavoCompletedMultipleJobObject(int total, int completed)
        {
            // The fields are set directly, so construction raises no notifications. Values are not
            // checked, so Completed may exceed Total.
            _total = total;
            _completed = completed;

            ComposeFormattedProgress(false);
        }
        #endregion

        #region UpdateFrom
        /// <summary>
        /// This function is used to update values of this object using the values of another one
        /// </summary>
        /// <param name="other"></param>
        public void UpdateFrom(LantavoCompletedMultipleJobObject other)
        {
            if (other == null) { throw new ArgumentNullException("other"); }

            // Total is set before Completed, so a listener can see a mixed state. Updating "3 /
            // 10" to "5 / 20" briefly shows "3 / 20".
            this.Total = other.Total;
            this.Completed = other.Completed;
        }
        #endregion

        #region ToString: Override
        /// <summary>
        /// This "ToString" variant just returns the formatted progress, every other variant logically would make
        /// no sense in real world
        /// </summary>
        /// <returns>Formatted progress</returns>
        public override string ToString()
        {
            return FormattedProgress;
        }
        #endregion

        #region Equals: Override
        /// <summary>
        /// Equality depends only on Total and Completed. Since both can be set, the hash code
        /// changes along with them.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = (obj as LantavoCompletedMultipleJobObject);
            return ((other != null) && (other.Total == this.Total) && (other.Completed == this.Completed));
        }
        #endregion

        #region GetHashCode: Override
        public override int GetHashCode()
        {
            // An int hashes to its own value, so (3, 5) and (5, 3) both give 3 ^ 5 = 6, and any
            // equal pair gives 0.
            return this.Total.GetHashCode() ^ this.Completed.GetHashCode();
        }
        #endregion

        #region CreateUnknown
        public static LantavoCompletedMultipleJobObject CreateUnknown()
        {
            return new LantavoCompletedMultipleJobObject(UnknownValue, UnknownValue);
        }
        #endregion

        #region ComposeFormattedProgress (private)
        private void ComposeFormattedProgress(bool raisePropertyChanged)
        {
            // The invariant culture keeps the text the same whatever the current culture is.
            var newFormattedProgress = 
                string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} / {1}",
                    (Completed < 0) ? ("?") : (Completed.ToString(CultureInfo.InvariantCulture)),
                    (Total < 0) ? ("?") : (Total.ToString(CultureInfo.InvariantCulture))
                );

            if (_formattedProgress != newFormattedProgress)
            {
                _formattedProgress = newFormattedProgress;
                // The constructor passes false because no listener can exist yet.
                if (raisePropertyChanged == true)
                {
                    OnPropertyChanged(FormattedProgressPropertyName);
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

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
