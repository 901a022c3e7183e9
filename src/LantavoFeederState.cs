/*
 * Holds the warnings and errors a printer reports for a feeder and raises PropertyChanged,
 * carrying the property's name, whenever either value changes. Setting a value equal to the
 * current one raises nothing.
 */
using System.ComponentModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Warnings and errors a printer reports for a feeder.
    /// </summary>
    public class LantavoFeederState : INotifyPropertyChanged
    {
        private LantavoFeederWarnings _warnings;
        private LantavoFeederErrors _errors;

        public LantavoFeederWarnings Warnings
        {
            get { return _warnings; }
            set
            {
                // The equality check keeps repeated reports of the same flags from raising events.
                if (_warnings != value)
                {
                    _warnings = value;
                    RaisePropertyChanged("Warnings");
                }
            }
        }

        public LantavoFeederErrors Errors
        {
            get { return _errors; }
            set
            {
                if (_errors != value)
                {
                    _errors = value;
                    RaisePropertyChanged("Errors");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
