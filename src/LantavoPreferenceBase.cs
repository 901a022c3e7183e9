/*
 * Represents a preference that switches one check type on or off, identified by ReferenceType, and
 * keeps a readable status line in ResultString. Changing Enabled raises PropertyChanged, which the
 * instance handles itself by refreshing ResultString and then invoking the update callback with
 * the new value. The generic subclass sets ReferenceType to its type argument.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;

namespace De.Lantavo.Common.Model
{
    public abstract class LantavoPreferenceBase
        : INotifyPropertyChanged,
          ILantavoLocalizedDisplayNameReadOnly
    {
        public string DisplayName { get; }

        public string LocalizationKey { get; }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                if ( _enabled != value )
                {
                    _enabled = value;
                    OnPropertyChanged("Enabled");
                }
            }
        }

        public Type ReferenceType { get; }

        [NotNull]
        public string ResultString
        {
            get
            {
                if ( _resultString == null )
                {
                    UpdateResultString(true);
                }

                return _resultString;
            }
            private set
            {
                if ( _resultString != value )
                {
                    _resultString = value;
                    OnPropertyChanged("ResultString");
                }
            }
        }

        /// <summary>
        /// When false, ResultString is cleared on each change and rebuilt by its getter on the next
        /// read.
        /// </summary>
        private readonly bool _updateResultStringAutoOn;

        private readonly Action<bool> _updateAction;

        private bool _enabled;

        // ReSharper disable once InconsistentNaming
        private string _resultString;

        protected LantavoPreferenceBase(string localizationKey, string displayName, Type referenceType, bool enabled, Action<bool> updateAction, bool updateResultStringAutoOn)
        {
            LocalizationKey = localizationKey;

            DisplayName = displayName;

            ReferenceType = referenceType ?? throw new ArgumentNullException(nameof(referenceType));
            // Set through the field, so construction neither raises PropertyChanged nor invokes
            // the update callback.
            _enabled = enabled;
            _updateAction = updateAction;
            _updateResultStringAutoOn = updateResultStringAutoOn;

            UpdateResultString(false);

            // Subscribed after initialization, so only later changes to Enabled reach the handler.
            PropertyChanged += This_PropertyChanged;
        }

        public override string ToString()
        {
            return ResultString;
        }

        #region Events Handler

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Events Handler

        #region Helpers

        private void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch ( e.PropertyName )
                {
                    case nameof(Enabled):
                        UpdateResultString(false);
                        // Invoked after ResultString has been refreshed; a null callback is
                        // skipped.
                        _updateAction?.Invoke(Enabled);
                        break;
                }
            }
            catch ( Exception exception )
            {
                LantavoTracer.TraceException(exception);
            }
        }

        private void UpdateResultString(bool enforceUpdate)
        {
            if ( _updateResultStringAutoOn || enforceUpdate )
            {
                // Example: a disabled preference with DisplayName null and a ReferenceType named X
                // gives "<n.a.> (X) is disabled".
                ResultString = $"{DisplayName ?? "<n.a.>"} ({ReferenceType.Name}) is {(Enabled ? "enabled" : "disabled")}";
            }
            else
            {
                ResultString = null;
            }
        }

        #endregion Helpers
    }

    public class LantavoPreferenceBase<T>
        : LantavoPreferenceBase
        where T : LantavoSimpleCheckBase
    {
        /// <summary>
        /// Takes the display name before the localization key and passes them on in the base
        /// constructor's order, with typeof(T) as ReferenceType.
        /// </summary>
        public LantavoPreferenceBase(string displayName, string localizationKey, bool enabled, Action<bool> updateAction, bool updateResultStringAutoOn )
            : base(localizationKey, displayName, typeof(T), enabled, updateAction, updateResultStringAutoOn )
        {
        }
    }
}
