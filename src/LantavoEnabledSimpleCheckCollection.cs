/*
 * Presents a filtered view of a check collection. Enumeration yields only checks whose result is
 * Error, plus checks with any other result that is neither Ok nor Undefined whose preference is
 * enabled or absent, and only while some preference is active. The class subscribes to the wrapped
 * collection's events and to the preferences' CollectionChanged. Each such change sets every
 * check's Enabled flag from the preferences, then recomputes Result and ResultString in that
 * order, since both are derived from that enumeration. Collection and item change events from the
 * wrapped collection are forwarded to this object's own subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using JetBrains.Annotations;

namespace De.Lantavo.Common.Model
{
    public class LantavoEnabledSimpleCheckCollection
        : IEnumerable<LantavoSimpleCheckBase>,
          INotifyCollectionChanged,
          INotifyPropertyChanged
    {
        public LantavoSimpleCheckCollection SimpleChecks
        {
            get => _simpleChecks;
            set
            {
                // Assigning a different instance rewires the event subscriptions before
                // PropertyChanged is raised, and that event reaches This_PropertyChanged, which
                // runs the refresh. Assigning the same instance again does nothing at all.
                if (UpdateJobValidations(value))
                {
                    OnPropertyChanged(nameof(SimpleChecks));
                }
            }
        }

        public LantavoSimpleCheckResult Result
        {
            get => _result;
            private set                         // Only this class can set Result
            {
                if (_result != value)
                {
                    _result = value;
                    OnPropertyChanged(nameof(Result));
                }
            }
        }

        public string ResultString
        {
            [NotNull]
            get
            {
                // A null cache means the string was cleared by a change while auto-update is off.
                // It is rebuilt here with enforceUpdate true, which always yields a non-null
                // string, so reads never return null.
                if ( _resultString == null )
                {
                    UpdateResultString(true);
                }

                return _resultString;
            }
            set
            {
                if ( _resultString != value )
                {
                    _resultString = value;
                    OnPropertyChanged(nameof(ResultString));
                }
            }
        }

        /// <summary>
        /// When false, change handlers clear the cached ResultString instead of rebuilding it, and
        /// the work is deferred to the next read of ResultString.
        /// </summary>
        private bool _updateResultStringAutoOn;

        private LantavoPreferenceCollection _preferences;

        private LantavoSimpleCheckCollection _simpleChecks;

        private LantavoSimpleCheckResult _result;

        private string _resultString;

        /// <summary>
        /// Reused by every UpdateResultString call and cleared at the start of each one, so no text
        /// carries over between rebuilds.
        /// </summary>
        private readonly StringBuilder _stringBuilder = new StringBuilder();

        /// <summary>
        /// The initial collection is attached without raising PropertyChanged, so Enabled flags and
        /// Result are not computed until the first change event arrives. ResultString is built on
        /// its first read.
        /// </summary>
        public LantavoEnabledSimpleCheckCollection(LantavoSimpleCheckCollection initialSimpleChecks, LantavoPreferenceCollection preferences, bool updateResultStringAutoOn)
        {
            if (initialSimpleChecks == null)
            {
                throw new ArgumentNullException(nameof(initialSimpleChecks));
            }

            if (preferences == null)
            {
                throw new ArgumentNullException(nameof(preferences));
            }

            Initialize(initialSimpleChecks, preferences, updateResultStringAutoOn);
        }

        /// <summary>
        /// Starts with no wrapped collection; enumeration then yields nothing, and Result keeps its
        /// default until SimpleChecks is assigned.
        /// </summary>
        public LantavoEnabledSimpleCheckCollection(LantavoPreferenceCollection preferences, bool updateResultStringAutoOn)
        {
            if (preferences == null)
            {
                throw new ArgumentNullException(nameof(preferences));
            }

            Initialize(null, preferences, updateResultStringAutoOn);
        }

        /// <summary>
        /// Example: with AnyActive true, take three checks whose results are Ok, Error, and a third
        /// non-Ok result whose preference exists but is disabled. Only the Error check is yielded.
        /// If that preference were missing instead, the third check would be yielded too. Undefined
        /// results are never yielded.
        /// </summary>
        public IEnumerator<LantavoSimpleCheckBase> GetEnumerator()
        {
            // With no collection or no active preference the sequence is empty, which makes Result
            // Ok and ResultString empty.
            if (SimpleChecks != null &&
                _preferences.AnyActive)
            {
                foreach (var simpleCheck in SimpleChecks)
                {
                    if (simpleCheck.Result != LantavoSimpleCheckResult.Undefined)
                    {
                        if ( simpleCheck.Result == LantavoSimpleCheckResult.Error )
                        {
                            yield return simpleCheck;
                        }
                        else if ( simpleCheck.Result != LantavoSimpleCheckResult.Ok )
                        {
                            // The preference is looked up by the check's runtime type, not by its
                            // declared type.
                            var preferenceResult = _preferences.GetValue(simpleCheck.GetType());
                            if (preferenceResult != null)
                            {
                                if (preferenceResult.Enabled)
                                {
                                    yield return simpleCheck;
                                }
                            }
                            else
                            {
                                yield return simpleCheck;
                            }
                        }
                    }
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            // Joins the per-check lines into one line; for example, lines "A" and "B" become "A /
            // B".
            return ResultString?.Replace(Environment.NewLine, " / ");
        }

        #region Events Handler

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke( this, e);
        }

        public event PropertyChangedEventHandler ItemPropertyChanged;

        /// <summary>
        /// Forwards the event with the original item as sender, not this collection.
        /// </summary>
        protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }

        #endregion Events Handler

        #region Helpers

        /// <summary>
        /// Reacts only to SimpleChecks being replaced. Exceptions are traced rather than rethrown,
        /// so they do not escape into the SimpleChecks setter that raised the event.
        /// </summary>
        private void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch ( e.PropertyName )
                {
                    case nameof(SimpleChecks):
                        // Enabled flags are set from the preferences first, then Result, then
                        // ResultString. The preference and collection handlers below run the same
                        // three steps.
                        SynchronizeSimpleChecksWithPreferences();
                        UpdateResult();
                        UpdateResultString(false);
                        break;
                }
            }
            catch ( Exception exception )
            {
                LantavoTracer.TraceException(exception);
            }
        }

        /// <summary>
        /// Fires on the preference collection's CollectionChanged and runs the full refresh.
        /// </summary>
        private void Preferences_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                SynchronizeSimpleChecksWithPreferences();
                UpdateResult();
                UpdateResultString(false);
            }
            catch ( Exception exception )
            {
                LantavoTracer.TraceException(exception);
            }
        }

        /// <summary>
        /// The refresh runs before the event is forwarded, so CollectionChanged subscribers see the
        /// updated Result and ResultString. Because exceptions are caught, the event is forwarded
        /// even if the refresh fails.
        /// </summary>
        private void SimpleChecks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                SynchronizeSimpleChecksWithPreferences();
                UpdateResult();
                UpdateResultString(false);
            }
            catch ( Exception exception )
            {
                LantavoTracer.TraceException(exception);
            }

            OnCollectionChanged(e);
        }

        /// <summary>
        /// Handles only Result and ResultString changes on the wrapped collection. Each triggers
        /// just its matching recomputation, without resetting the Enabled flags.
        /// </summary>
        private void SimpleChecks_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case nameof(LantavoSimpleCheckCollection.Result):
                        UpdateResult();
                        break;

                    case nameof(LantavoSimpleCheckCollection.ResultString):
                        UpdateResultString(false);
                        break;
                }
            }
            catch ( Exception exception )
            {
                LantavoTracer.TraceException(exception);
            }
        }

        private void SimpleChecks_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnItemPropertyChanged(sender, e);
        }

        /// <summary>
        /// The SimpleChecks setter is bypassed here, so no refresh runs during construction.
        /// </summary>
        private void Initialize(LantavoSimpleCheckCollection initialSimpleChecks, LantavoPreferenceCollection preferences, bool updateResultStringAutoOn)
        {
            UpdateJobValidations(initialSimpleChecks);

            _preferences = preferences;
            _updateResultStringAutoOn = updateResultStringAutoOn;

            _preferences.CollectionChanged += Preferences_CollectionChanged;

            // Subscribing to its own PropertyChanged lets later assignments to SimpleChecks
            // trigger the refresh.
            PropertyChanged += This_PropertyChanged;
        }

        /// <summary>
        /// A check whose type has no preference ends up disabled.
        /// </summary>
        private void SynchronizeSimpleChecksWithPreferences()
        {
            if (SimpleChecks != null)
            {
                foreach (var check in SimpleChecks)
                {
                    var checkPreference = _preferences.GetValue(check.GetType());
                    check.Enabled = checkPreference != null ? checkPreference.Enabled : false;
                }
            }
        }

        /// <summary>
        /// With auto-update off and enforceUpdate false, the cache is cleared so that the getter
        /// rebuilds it on demand.
        /// </summary>
        private void UpdateResultString(bool enforceUpdate)
        {
            if ( _updateResultStringAutoOn || enforceUpdate )
            {
                _stringBuilder.Clear();
                foreach ( var enabledSimpleCheck in this )
                {
                    _stringBuilder.AppendLine(enabledSimpleCheck.ResultString);
                }

                var tempResultString = _stringBuilder.ToString();

                // Example: checks reporting "A" and "B" build "A", newline, "B", newline. Cutting
                // Environment.NewLine.Length characters off the end leaves "A", newline, "B". An
                // empty or whitespace-only build becomes string.Empty.
                ResultString = string.IsNullOrWhiteSpace(tempResultString) ? string.Empty : tempResultString.Substring(0, tempResultString.Length - Environment.NewLine.Length);
            }
            else
            {
                ResultString = null;
            }
        }

        /// <summary>
        /// Detaches this object's three handlers from the old collection before attaching them to
        /// the new one, so a replaced collection no longer drives updates. Returns whether the
        /// instance changed; null is accepted for both the old and the new value.
        /// </summary>
        private bool UpdateJobValidations(LantavoSimpleCheckCollection value)
        {
            if (_simpleChecks != value)
            {
                if( _simpleChecks != null )
                {
                    _simpleChecks.PropertyChanged -= SimpleChecks_PropertyChanged;
                    _simpleChecks.CollectionChanged -= SimpleChecks_CollectionChanged;
                    _simpleChecks.ItemPropertyChanged -= SimpleChecks_ItemPropertyChanged;
                }

                _simpleChecks = value;

                if( _simpleChecks != null )
                {
                    _simpleChecks.PropertyChanged += SimpleChecks_PropertyChanged;
                    _simpleChecks.CollectionChanged += SimpleChecks_CollectionChanged;
                    _simpleChecks.ItemPropertyChanged += SimpleChecks_ItemPropertyChanged;
                }

                return true;
            }

            return false;
        }

        private void UpdateResult()
        {
            var enabledSimpleChecks = this.ToList();

            // Result is the largest result among the yielded checks, by the enum's underlying
            // order. With nothing yielded, Result is Ok.
            Result = enabledSimpleChecks.Any() ? enabledSimpleChecks.Max(x => x.Result) : LantavoSimpleCheckResult.Ok;
        }

        #endregion Helpers
    }
}
