/*
 * Models one validation check whose raw outcome, ResultBase, is turned into an effective Result, a
 * text line and an optional information object. The generic subclass runs Function on Data in
 * Update and stores the outcome in ResultBase. The base class listens to its own PropertyChanged,
 * so that assignment recalculates Result and CanIgnoreWarning, and the Result change then rebuilds
 * ResultString and ResultInformation. A disabled check reports Ok, and an ignored warning drops to
 * Info. Setting Parent subscribes to the parent's PropertyChanged and copies its ElementName,
 * which also refreshes the text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace De.Lantavo.Common.Model
{
    public abstract class LantavoSimpleCheckBase: INotifyPropertyChanged, ILantavoLocalizedDisplayNameReadOnly
    {
        #region def. field(s)

        #region normal field(s)

        /// <summary>
        /// Kept so the check can detach its handler from the old parent when the reference changes.
        /// </summary>
        private LantavoSimpleCheckCollection _parent;

        private string _elementName;
        private LantavoSimpleCheckResult _result;
        /// <summary>
        /// Raw outcome from the check function; Result is derived from it together with Enabled and
        /// IgnoreWarning.
        /// </summary>
        private LantavoSimpleCheckResult _resultBase;
        private bool _ignoreWarning;
        private bool _canIgnoreWarning;
        private string _resultString;
        private LantavoSimpleCheckResultInformation _resultInformation;
        private bool _hasResultInformation;
        private bool _enabled = true;
        private string _resultDataInformation;

        #endregion

        #endregion

        #region def. method(s) - must override

        /// <summary>
        /// Called with false after changes and with true from the ResultString getter when the
        /// cached text is null.
        /// </summary>
        protected abstract void UpdateResultString(bool enforceUpdate);

        #endregion

        #region def. properties

        #region normal properties

        protected bool UpdateResultStringAutoOn { get; }

        public LantavoSimpleCheckCollection Parent
        {
            get => _parent;
            // Raises PropertyChanged only when the reference really changes, and that change then
            // refreshes ElementName.
            internal set
            {
                if (UpdateParent(value))
                    OnPropertyChanged(nameof(Parent));
            }
        }

        /// <summary>
        /// Maps each effective Result to its information object; if it is null, ResultInformation
        /// stays null.
        /// </summary>
        protected Dictionary<LantavoSimpleCheckResult, LantavoSimpleCheckResultInformation> ResultInformationDictionary { get; }

        #endregion

        #region ILantavoLocalizedDisplayNameReadOnly

        public string DisplayName { get; private set; }

        public string LocalizationKey { get; private set; }
        #endregion

        /// <summary>
        /// Null while no parent is set.
        /// </summary>
        public object Owner => Parent?.Owner;

        public string ElementName
        {
            get => _elementName;
            private set
            {
                if (_elementName != value)
                {
                    _elementName = value;
                    OnPropertyChanged(nameof(ElementName));
                }
            }
        }

        public LantavoSimpleCheckResult Result
        {
            get => _result;
            private set
            {
                if (_result != value)
                {
                    _result = value;
                    OnPropertyChanged(nameof(Result));
                }
            }
        }

        /// <summary>
        /// Setting a new value starts the recalculation through the self-subscription:
        /// UpdateResult, then UpdateCanIgnoreWarning.
        /// </summary>
        public LantavoSimpleCheckResult ResultBase
        {
            get => _resultBase;
            set
            {
                if (_resultBase != value)
                {
                    _resultBase = value;
                    OnPropertyChanged(nameof(ResultBase));
                }
            }
        }

        /// <summary>
        /// Only changes Result while the check is Enabled and ResultBase is Warning.
        /// </summary>
        public bool IgnoreWarning
        {
            get => _ignoreWarning;
            set
            {
                if (_ignoreWarning != value)
                {
                    _ignoreWarning = value;
                    OnPropertyChanged(nameof(IgnoreWarning));
                }
            }
        }

        public bool CanIgnoreWarning
        {
            get => _canIgnoreWarning;
            protected set
            {
                if (_canIgnoreWarning != value)
                {
                    _canIgnoreWarning = value;
                    OnPropertyChanged(nameof(CanIgnoreWarning));
                }
            }
        }

        public string ResultString
        {
            // Null marks the text as out of date; it is rebuilt here with enforceUpdate true.
            get
            {
                // Sicher stellen, daß der String aufgebaut ist:
                if (_resultString == null)
                    UpdateResultString(true);

                return _resultString;
            }
            protected set
            {
                if (_resultString != value)
                {
                    _resultString = value;
                    // With automatic updates off no event is raised, so listeners must read the
                    // property again to get the current text.
                    if (UpdateResultStringAutoOn)
                        OnPropertyChanged(nameof(ResultString));
                }
            }
        }

        public LantavoSimpleCheckResultInformation ResultInformation
        {
            get => _resultInformation;
            protected set
            {
                // Compared by reference, so a different but equal information object still raises
                // PropertyChanged.
                if (!ReferenceEquals(_resultInformation, value))
                {
                    _resultInformation = value;
                    OnPropertyChanged(nameof(ResultInformation));
                }
            }
        }

        public bool HasResultInformation
        {
            get => _hasResultInformation;
            protected set
            {
                if (_hasResultInformation != value)
                {
                    _hasResultInformation = value;
                    OnPropertyChanged(nameof(HasResultInformation));
                }
            }
        }

        /// <summary>
        /// Auf false setzen, wenn der Test nicht ausgeführt werden soll!
        /// </summary>
        public bool Enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnPropertyChanged(nameof(Enabled));
                }
            }
        }

        /// <summary>
        /// Zusätzliche Information für diese einzelne Prüfung.
        /// Beispiel: Zeigt bei der Seitenprüfung (LantavoSimpleCheckPageClipping) welche Seiten zu groß sind.
        /// </summary>
        public string ResultDataInformation
        {
            get => _resultDataInformation;
            set
            {
                if (_resultDataInformation != value)
                {
                    _resultDataInformation = value;
                    OnPropertyChanged(nameof(ResultDataInformation));
                }
            }
        }

        #endregion

        #region def. event(s)

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region constructor(s)

        /// <summary>
        /// The self-subscription below links all setters to the recalculation methods. Nothing is
        /// calculated here, so Result keeps its default value until ResultBase, IgnoreWarning or
        /// Enabled changes.
        /// </summary>
        protected LantavoSimpleCheckBase(string displayName, string localizationKey, Dictionary<LantavoSimpleCheckResult, LantavoSimpleCheckResultInformation> resultInformationDictionary, bool updateResultStringAutoOn)
        {
            DisplayName = displayName;
            LocalizationKey = localizationKey;
            UpdateResultStringAutoOn = updateResultStringAutoOn;
            ResultInformationDictionary = resultInformationDictionary;

            // Ereignis registrieren:
            PropertyChanged += This_PropertyChanged;
        }

        #endregion

        #region "override object - methods"

        /// <summary>
        /// Goes through the getter, so it may rebuild the text first.
        /// </summary>
        public override string ToString() =>
            ResultString;

        #endregion

        /// <summary>
        /// Raises no PropertyChanged and does not rebuild ResultString, so text that is already
        /// built keeps the previous DisplayName until the next rebuild.
        /// </summary>
        public void UpdateLocalizedDisplayName(string displayName, string localizationKey)
        {
            DisplayName = displayName;
            LocalizationKey = localizationKey;
        }

        #region Event-invoker

        protected void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion

        #region event(s)

        /// <summary>
        /// Runs for every property change of this instance. ResultBase also refreshes
        /// CanIgnoreWarning, since only a Warning can be ignored; IgnoreWarning and Enabled only
        /// change Result. Errors are traced and not rethrown, so a failed update does not reach the
        /// setter that raised the event.
        /// </summary>
        protected virtual void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case nameof(ResultBase):
                        UpdateResult();
                        UpdateCanIgnoreWarning();
                        break;
                    case nameof(IgnoreWarning):
                        UpdateResult();
                        break;
                    case nameof(Enabled):
                        UpdateResult();
                        break;
                    case nameof(Parent):
                        UpdateElementName();
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        /// <summary>
        /// Only the parent's ElementName is copied; other parent changes are ignored.
        /// </summary>
        protected virtual void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case nameof(Parent.ElementName):
                        UpdateElementName();
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        #endregion

        #region private method(s)

        private void UpdateElementName()
        {
            ElementName = Parent?.ElementName;
        }

        /// <summary>
        /// Returns true only for a new reference and moves the handler from the old parent to the
        /// new one, so a replaced parent no longer updates this check.
        /// </summary>
        private bool UpdateParent(LantavoSimpleCheckCollection value)
        {
            if (!ReferenceEquals(_parent, value))
            {
                // Event: alte Referenz un-registrieren:
                if (_parent != null)
                    _parent.PropertyChanged -= Parent_PropertyChanged;

                // Referenz austauschen:
                _parent = value;

                // Event: neue Referenz registrieren:
                if (_parent != null)
                    _parent.PropertyChanged += Parent_PropertyChanged;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Examples: Warning with IgnoreWarning true gives Info, and with false it stays Warning;
        /// Error stays Error whatever IgnoreWarning is; Enabled false gives Ok for any ResultBase.
        /// </summary>
        private void UpdateResult()
        {
            if (Enabled)
            {
                switch (ResultBase)
                {
                    case LantavoSimpleCheckResult.Warning:
                        Result = IgnoreWarning ? LantavoSimpleCheckResult.Info : ResultBase;
                        break;
                    default:
                        Result = ResultBase;
                        break;
                }
            }
            else
            {
                Result = LantavoSimpleCheckResult.Ok;
            }
        }

        /// <summary>
        /// True only while the raw outcome is Warning; IgnoreWarning keeps its value when this
        /// becomes false.
        /// </summary>
        private void UpdateCanIgnoreWarning()
        {
            switch (ResultBase)
            {
                case LantavoSimpleCheckResult.Warning:
                    CanIgnoreWarning = true;
                    break;
                default:
                    CanIgnoreWarning = false;
                    break;
            }
        }

        /// <summary>
        /// Invariant culture gives the same one-line description of the check's state on every
        /// machine locale.
        /// </summary>
        protected string Dump()
        {
            return string.Format(CultureInfo.InvariantCulture,
                                 "ElementType={0}, ElementName={1}, Result={2}, ResultBase={3}, IgnoreWarning={4}, CanIgnoreWarning={5}, Enabled={6}",
                                  GetType().Name,
                                  ElementName,
                                  Result,
                                  ResultBase,
                                  IgnoreWarning,
                                  CanIgnoreWarning,
                                  Enabled);
        }

        #endregion
    }

    public abstract class LantavoSimpleCheckBase<T>: LantavoSimpleCheckBase
    {
        #region def. properties

        #region normal properties

        /// <summary>
        /// Must be set before Update is called; it gets Data and returns the raw outcome.
        /// </summary>
        public Func<T, LantavoSimpleCheckResult> Function { get; set; }

        public T Data { get; set; }

        #endregion

        #endregion

        #region constructor(s)

        protected LantavoSimpleCheckBase(string displayName, string localizationKey, Dictionary<LantavoSimpleCheckResult, LantavoSimpleCheckResultInformation> simpleCheckResultInfoDictionary, bool updateResultStringAutoOn) :
            base(displayName, localizationKey, simpleCheckResultInfoDictionary, updateResultStringAutoOn)
        {
        }

        #endregion

        #region public method(s)

        /// <summary>
        /// Assigning ResultBase starts the chain to Result, then ResultString and
        /// ResultInformation. If the outcome equals the current ResultBase, nothing is
        /// recalculated.
        /// </summary>
        public void Update()
        {
            if (Function == null)
                throw new InvalidOperationException("No delegate defined!");

            ResultBase = Function(Data);
        }

        #endregion

        #region event(s)

        /// <summary>
        /// The base handler runs first. Setting Result inside it raises a nested event that reaches
        /// the Result case below before this call goes on.
        /// </summary>
        protected override void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.This_PropertyChanged(sender, e);

                switch (e.PropertyName)
                {
                    case nameof(Result):
                        UpdateResultString(false);
                        UpdateResultInformation();
                        break;
                    case nameof(LantavoSimpleCheckBase.ElementName):
                        UpdateResultString(false);
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        #endregion

        #region private method(s)

        /// <summary>
        /// Example: ElementName "Job1", DisplayName "Missing fonts", Result Warning and Data text
        /// "X" give "Warning: Job1: Missing fonts-X"; with Ok the result is "OK: Job1: Missing
        /// fonts". Null names become "&lt;n.a.&gt;", null Data becomes " - ", and a Result outside
        /// the four cases gives an empty string.
        /// </summary>
        protected override void UpdateResultString(bool enforceUpdate)
        {
            if (UpdateResultStringAutoOn | enforceUpdate)
            {
                var temp = default(string);
                switch (Result)
                {
                    case LantavoSimpleCheckResult.Ok:
                        temp = "OK: {0}: {1}";
                        break;
                    case LantavoSimpleCheckResult.Info:
                        temp = "Ignored: {0}: {1}";
                        break;
                    case LantavoSimpleCheckResult.Warning:
                        temp = "Warning: {0}: {1}-{3}";
                        break;
                    case LantavoSimpleCheckResult.Error:
                        temp = "Error: {0}: {1}-{3}";
                        break;
                }

                ResultString = temp != null
                    ? string.Format(CultureInfo.InvariantCulture, temp, ElementName ?? "<n.a.>", DisplayName ?? "<n.a.>", Result, Data != null ? Data.ToString() : " - ")
                    : string.Empty;
            }
            else
            {
                ResultString = null;
            }
        }

        /// <summary>
        /// Looks up the current Result. A missing dictionary and a missing entry both give null,
        /// and HasResultInformation follows that.
        /// </summary>
        private void UpdateResultInformation()
        {
            if (ResultInformationDictionary != null)
            {
                if (ResultInformationDictionary.TryGetValue(Result, out var temp))
                {
                    ResultInformation = temp;
                }
                else
                {
                    ResultInformation = null;
                }
            }
            else
            {
                ResultInformation = null;
            }

            HasResultInformation = ResultInformation != null;
        }

        #endregion
    }
}
