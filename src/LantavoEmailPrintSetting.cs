/*
 * Holds the settings for fetching mail to print from a POP or IMAP mailbox, and serializes them as
 * a data contract. Each property setter raises PropertyChanged only when the value really changes,
 * while keyword entries report their own edits through EmailSendCustomKeywordChanged. That
 * forwarding starts only after InstallEmailSendCustomKeywordEventHandler is called, since neither
 * constructor subscribes to the entries. UpdateEmailSendCustomKeywordDictionary fills in any
 * missing default keywords. IsValid checks whether the settings are complete, and ContentEquals,
 * ValueEquals and CopyContent compare or copy whole settings field by field.
 */
using De.Lantavo.Common;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Only members marked DataMember are serialized, so the readable Password is never written
    /// out, only its encrypted backing property. Data contract deserialization does not run
    /// constructors, so a deserialized instance gets no defaults and may have a null keyword
    /// dictionary until UpdateEmailSendCustomKeywordDictionary is called.
    /// </summary>
    [DataContract]
    public class LantavoEmailPrintSetting : ILantavoValueEquatable<LantavoEmailPrintSetting>, INotifyPropertyChanged
    {
        #region Public Constants
        /// <summary>
        /// IsValid rejects any PollingInterval below this value; the default of 3 set by the
        /// parameterless constructor passes.
        /// </summary>
        public const double MINIMUM_POLLING_INTERVAL_MINUTES = 1.0;

        /// <summary>
        /// GetDefaultPort returns this for any unhandled server or security type, and IsValid
        /// rejects it because it checks the port against the range 1 to 65535.
        /// </summary>
        public const ushort INVALID_PORT = 0;
        #endregion Public Constants

        #region Public Fields, Properties, and Events
        #region Email Send Server Type Property
        public const string ServerTypePropertyName = "ServerType";
        private LantavoEmailSendServerType _serverType;

        [DataMember]
        public LantavoEmailSendServerType ServerType
        {
            get { return _serverType; }
            set
            {
                // Enum comparison, so assigning the current value raises no PropertyChanged; the
                // same guard pattern repeats in every setter below.
                if (value != _serverType)
                {
                    _serverType = value;
                    OnPropertyChanged(ServerTypePropertyName);
                }
            }
        }
        #endregion Email Send Server Type Property

        #region Email Send Connection Security Type Property
        public const string ConnectionSecurityTypePropertyName = "ConnectionSecurityType";
        private LantavoEmailSendConnectionSecurityType _connectionSecurityType;

        [DataMember]
        public LantavoEmailSendConnectionSecurityType ConnectionSecurityType
        {
            get { return _connectionSecurityType; }
            set
            {
                if (value != _connectionSecurityType)
                {
                    _connectionSecurityType = value;
                    OnPropertyChanged(ConnectionSecurityTypePropertyName);
                }
            }
        }
        #endregion Email Send Connection Security Type Property

        #region PortNumber Property
        public const string PortNumberPropertyName = "PortNumber";
        private ushort _portNumber;

        [DataMember]
        public ushort PortNumber
        {
            get { return _portNumber; }
            set
            {
                if (value != _portNumber)
                {
                    _portNumber = value;
                    OnPropertyChanged(PortNumberPropertyName);
                }
            }
        }
        #endregion PortNumber Property

        #region ServerName Property
        public const string ServerNamePropertyName = "ServerName";
        private string _serverName;

        [DataMember]
        public string ServerName
        {
            get { return _serverName; }
            set
            {
                // String inequality compares contents, so assigning an equal but separate string
                // raises no notification, while null and empty count as different.
                if (value != _serverName)
                {
                    _serverName = value;
                    OnPropertyChanged(ServerNamePropertyName);
                }
            }
        }
        #endregion ServerName Property

        #region UserName Property
        public const string UserNamePropertyName = "UserName";
        private string _userName;

        [DataMember]
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (value != _userName)
                {
                    _userName = value;
                    OnPropertyChanged(UserNamePropertyName);
                }
            }
        }
        #endregion UserName Property

        #region Password Property
        /// <summary>
        /// Change notifications for the password use this name even though the value is stored and
        /// compared in encrypted form.
        /// </summary>
        public const string PasswordPropertyName = "Password";
        private string _encryptedPassword;

        public string Password
        {
            // Decrypts on every read, so callers such as ContentEquals and CopyContent work with
            // plain text while only ciphertext is held in the field.
            get { return LantavoNewToolsPortable.SimpleDecrypt(EncryptedPassword); }
            // Writes go through EncryptedPassword, so a change notification is raised only when
            // the encrypted text differs from the stored one.
            set { EncryptedPassword = LantavoNewToolsPortable.SimpleEncrypt(value); }
        }

        /// <summary>
        /// Private yet serialized, so the persisted form carries only the encrypted text.
        /// </summary>
        [DataMember]
        private string EncryptedPassword
        {
            get { return _encryptedPassword; }
            set
            {
                if (_encryptedPassword != value)
                {
                    _encryptedPassword = value;
                    OnPropertyChanged(PasswordPropertyName);
                }
            }
        }
        #endregion Password Property

        #region EmailAddress Property
        public const string EmailAddressPropertyName = "EmailAddress";
        private string _emailAddress;

        [DataMember]
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                if (_emailAddress != value)
                {
                    _emailAddress = value;
                    OnPropertyChanged(EmailAddressPropertyName);
                }
            }
        }
        #endregion EmailAddress Property

        #region Inbox Folder Property
        public const string InboxFolderPropertyName = "InboxFolder";
        private string _inboxFolder;

        [DataMember]
        public string InboxFolder
        {
            get { return _inboxFolder; }
            set
            {
                if (_inboxFolder != value)
                {
                    _inboxFolder = value;
                    OnPropertyChanged(InboxFolderPropertyName);
                }
            }
        }
        #endregion Inbox Folder Property

        #region Polling Interval Property
        public const string PollingIntervalPropertyName = "PollingInterval";
        private double _pollingInterval;

        [DataMember]
        public double PollingInterval
        {
            get { return _pollingInterval; }
            set
            {
                // Double inequality: NaN never equals itself, so assigning NaN raises a
                // notification every time and also fails the IsValid minimum check.
                if (_pollingInterval != value)
                {
                    _pollingInterval = value;
                    OnPropertyChanged(PollingIntervalPropertyName);
                }
            }
        }
        #endregion Polling Interval Property

        #region OnHold Property
        public const string OnHoldPropertyName = "OnHold";
        private bool _onHold;

        [DataMember]
        public bool OnHold
        {
            get { return _onHold; }
            set
            {
                if (_onHold != value)
                {
                    _onHold = value;
                    OnPropertyChanged(OnHoldPropertyName);
                }
            }
        }
        #endregion OnHold Property

        #region Email Send Custom Keyword Changed
        /// <summary>
        /// Separate from PropertyChanged; raised with this setting as sender when any subscribed
        /// keyword entry raises its own PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler EmailSendCustomKeywordChanged;
        #endregion Email Send Custom Keyword Changed

        #region Email Send Custom Keyword Dictionary Property
        /// <summary>
        /// Serialized under the name EmailSendCustomKeywords rather than the field name, so that
        /// name has to stay stable for stored data to load.
        /// </summary>
        [DataMember(Name = "EmailSendCustomKeywords")]
        private LantavoEmailSendCustomKeywordDictionary _emailSendCustomKeywordDictionary;
        /// <summary>
        /// Read-only: callers may edit entries but cannot replace the dictionary; only the
        /// constructors, UpdateEmailSendCustomKeywordDictionary and CopyContent set it.
        /// </summary>
        public LantavoEmailSendCustomKeywordDictionary EmailSendCustomKeywordDictionary
        {
            get { return _emailSendCustomKeywordDictionary; }
        }
        #endregion Email Send Custom Keyword Dictionary Property
        #endregion Public Fields, Properties, and Events

        #region Constructors
        /// <summary>
        /// Defaults to plain POP, so the port works out to 110 and the inbox folder to an empty
        /// string. Server, user and email stay null, so IsValid returns false until they are set.
        /// </summary>
        public LantavoEmailPrintSetting()
        {
            _serverType = LantavoEmailSendServerType.POP;
            _connectionSecurityType = LantavoEmailSendConnectionSecurityType.None;
            // Derived from the two fields just set, so it must follow them: POP with None gives
            // 110.
            _portNumber = GetDefaultPort(_serverType, _connectionSecurityType);
            _inboxFolder = GetDefaultInboxFolder(_serverType);
            _pollingInterval = 3;
            _emailSendCustomKeywordDictionary = new LantavoEmailSendCustomKeywordDictionary();
            // Fills the new empty dictionary with the six default keywords; no change handlers are
            // attached here.
            UpdateEmailSendCustomKeywordDictionary();
        }

        /// <summary>
        /// Copies the fields directly without going through the setters, so no PropertyChanged is
        /// raised. The password stays encrypted without a decrypt and re-encrypt round trip.
        /// </summary>
        public LantavoEmailPrintSetting(LantavoEmailPrintSetting emailPrintSetting)
        {
            if (emailPrintSetting == null)
            {
                throw new ArgumentNullException("emailPrintSetting");
            }
            _serverType = emailPrintSetting._serverType;
            _connectionSecurityType = emailPrintSetting._connectionSecurityType;
            _portNumber = emailPrintSetting._portNumber;
            _serverName = emailPrintSetting._serverName;
            _userName = emailPrintSetting._userName;
            _encryptedPassword = emailPrintSetting._encryptedPassword;
            _emailAddress = emailPrintSetting._emailAddress;
            _inboxFolder = emailPrintSetting._inboxFolder;
            _pollingInterval = emailPrintSetting._pollingInterval;
            _onHold = emailPrintSetting._onHold;
            // Each entry is rebuilt as a new LantavoNotifyString from the source entry, so the two
            // settings never share an entry object.
            _emailSendCustomKeywordDictionary = new LantavoEmailSendCustomKeywordDictionary();
            if (emailPrintSetting._emailSendCustomKeywordDictionary != null)
            {
                foreach (LantavoEmailSendCustomKeyword key in emailPrintSetting._emailSendCustomKeywordDictionary.Keys)
                {
                    _emailSendCustomKeywordDictionary[key] = new LantavoNotifyString(emailPrintSetting._emailSendCustomKeywordDictionary[key]);
                }
            }
            // Adds any default keyword the source lacked, so a source with a null dictionary still
            // yields all six defaults. Handlers are still not installed.
            UpdateEmailSendCustomKeywordDictionary();
        }
        #endregion Constructors

        #region Public Methods
        protected virtual void OnEmailSendCustomKeywordChanged(PropertyChangedEventArgs e)
        {
            // Lets a derived class intercept keyword changes before they are raised through
            // LantavoNewToolsPortable.Raise.
            LantavoNewToolsPortable.Raise(EmailSendCustomKeywordChanged, this, e);
        }

        protected void OnEmailSendCustomKeywordChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(EmailSendCustomKeywordChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Forwards the entry's own property name, not the keyword key, so listeners learn that
        /// some keyword changed but not which one.
        /// </summary>
        private void Entry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnEmailSendCustomKeywordChanged(e.PropertyName);
        }

        public static string GetDefaultInboxFolder(LantavoEmailSendServerType emailSendServerType)
        {
            // IMAP gets "INBOX"; POP and any other type get an empty string, which IsValid accepts
            // because it checks the folder only for IMAP.
            return emailSendServerType == LantavoEmailSendServerType.IMAP
                       ? "INBOX"
                       : "";
        }

        /// <summary>
        /// Maps server type and security type to the usual port: POP gives 110 plain or STARTTLS
        /// and 995 with SSL, and IMAP gives 143 and 993. STARTTLS shares the plain port because it
        /// upgrades an existing connection. Any other pair, such as IMAP with Invalid, gives
        /// INVALID_PORT.
        /// </summary>
        public static ushort GetDefaultPort(LantavoEmailSendServerType emailSendServerType, LantavoEmailSendConnectionSecurityType emailSendConnectionSecurityType)
        {
            switch (emailSendServerType)
            {
                case LantavoEmailSendServerType.POP:
                    switch (emailSendConnectionSecurityType)
                    {
                        case LantavoEmailSendConnectionSecurityType.None:
                        case LantavoEmailSendConnectionSecurityType.STARTTLS:
                            return 110;
                        case LantavoEmailSendConnectionSecurityType.SSL:
                            return 995;
                        default:
                            return INVALID_PORT;
                    }
                case LantavoEmailSendServerType.IMAP:
                    switch (emailSendConnectionSecurityType)
                    {
                        case LantavoEmailSendConnectionSecurityType.None:
                        case LantavoEmailSendConnectionSecurityType.STARTTLS:
                            return 143;
                        case LantavoEmailSendConnectionSecurityType.SSL:
                            return 993;
                        default:
                            return INVALID_PORT;
                    }
                default:
                    return INVALID_PORT;
            }
        }

        /// <summary>
        /// Recreates a null dictionary, for example after deserialization, then adds each missing
        /// default keyword, using the keyword's name as its value. Existing entries are left as
        /// they are, so user-edited values survive repeated calls.
        /// </summary>
        public void UpdateEmailSendCustomKeywordDictionary()
        {
            if (_emailSendCustomKeywordDictionary == null)
            {
                _emailSendCustomKeywordDictionary = new LantavoEmailSendCustomKeywordDictionary();
            }

            if (!_emailSendCustomKeywordDictionary.ContainsKey(LantavoEmailSendCustomKeyword.Copy))
            {
                _emailSendCustomKeywordDictionary[LantavoEmailSendCustomKeyword.Copy] = new LantavoNotifyString("Copy");
            }
            if (!_emailSendCustomKeywordDictionary.ContainsKey(LantavoEmailSendCustomKeyword.File))
            {
                _emailSendCustomKeywordDictionary[LantavoEmailSendCustomKeyword.File] = new LantavoNotifyString("File");
            }
            if (!_emailSendCustomKeywordDictionary.ContainsKey(LantavoEmailSendCustomKeyword.Media))
            {
                _emailSendCustomKeywordDictionary[LantavoEmailSendCustomKeyword.Media] = new LantavoNotifyString("Media");
            }
            if (!_emailSendCustomKeywordDictionary.ContainsKey(LantavoEmailSendCustomKeyword.Pin))
            {
                _emailSendCustomKeywordDictionary[LantavoEmailSendCustomKeyword.Pin] = new LantavoNotifyString("Pin");
            }
            if (!_emailSendCustomKeywordDictionary.ContainsKey(LantavoEmailSendCustomKeyword.Zoom))
            {
                _emailSendCustomKeywordDictionary[LantavoEmailSendCustomKeyword.Zoom] = new LantavoNotifyString("Zoom");
            }
            if (!_emailSendCustomKeywordDictionary.ContainsKey(LantavoEmailSendCustomKeyword.Pages))
            {
                _emailSendCustomKeywordDictionary[LantavoEmailSendCustomKeyword.Pages] = new LantavoNotifyString("Pages");
            }
        }

        /// <summary>
        /// Subscribes Entry_PropertyChanged to every entry present at call time. Entries added
        /// later by UpdateEmailSendCustomKeywordDictionary or rebuilt by CopyContent are not
        /// covered, so call this after those. Each call adds another subscription, so calling it
        /// twice raises the event twice for one change.
        /// </summary>
        public void InstallEmailSendCustomKeywordEventHandler()
        {
            if (_emailSendCustomKeywordDictionary != null)
            {
                foreach (LantavoEmailSendCustomKeyword key in _emailSendCustomKeywordDictionary.Keys)
                {
                    _emailSendCustomKeywordDictionary[key].PropertyChanged += Entry_PropertyChanged;
                }
            }
        }

        public bool IsValid()
        {
            // Uses &= rather than early returns, so every check runs and the result is true only
            // if all pass.
            var isValid = true;
            isValid &= _serverType != LantavoEmailSendServerType.None;
            isValid &= _connectionSecurityType != LantavoEmailSendConnectionSecurityType.Invalid;
            // A zero port, which GetDefaultPort returns for unknown combinations, fails here.
            isValid &= LantavoNewToolsPortable.IsValueInRange(_portNumber, 1, 65535);
            isValid &= !string.IsNullOrWhiteSpace(_serverName);
            isValid &= !string.IsNullOrWhiteSpace(_userName);
            // A password is required only when the connection uses STARTTLS or SSL. The check
            // looks at the encrypted text, so it passes whenever encryption produced a non-blank
            // string.
            switch (_connectionSecurityType)
            {
                case LantavoEmailSendConnectionSecurityType.STARTTLS:
                case LantavoEmailSendConnectionSecurityType.SSL:
                    isValid &= !string.IsNullOrWhiteSpace(_encryptedPassword);
                    break;
            }

            // An email address that fails the pattern or times out makes the whole setting
            // invalid.
            isValid &= IsValidEmail(_emailAddress);

            // Only IMAP needs a named folder; a POP setting with an empty folder still passes.
            switch (_serverType)
            {
                case LantavoEmailSendServerType.IMAP:
                    isValid &= !string.IsNullOrWhiteSpace(_inboxFolder);
                    break;
            }
            // Example: 0.5 fails and 1.0 passes, since the bound itself is allowed.
            isValid &= _pollingInterval >= MINIMUM_POLLING_INTERVAL_MINUTES;
            return isValid;
        }

        /// <summary>
        /// Tests if two instances contain the same values.
        /// </summary>
        /// <param name="other">The other instance to compare.</param>
        /// <returns>True if the content is equal, false otherwise.</returns>
        public bool ContentEquals(LantavoEmailPrintSetting other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // An instance of a derived type never equals a base instance, even with identical
            // values.
            if (GetType() != other.GetType())
            {
                return false;
            }
            if (ServerType != other.ServerType)
                return false;
            if (ConnectionSecurityType != other.ConnectionSecurityType)
                return false;
            if (PortNumber != other.PortNumber)
                return false;
            if (ServerName != other.ServerName)
                return false;
            if (UserName != other.UserName)
                return false;
            // Compares decrypted passwords, so two settings are equal if their plain text matches.
            if (Password != other.Password)
                return false;
            if (EmailAddress != other.EmailAddress)
                return false;
            // InboxFolder counts only for IMAP, so two POP settings that differ only in the folder
            // ("" versus "INBOX") are equal here but not under ValueEquals.
            switch (ServerType)
            {
                case LantavoEmailSendServerType.IMAP:
                    if (InboxFolder != other.InboxFolder)
                        return false;
                    break;
            }
            if (PollingInterval != other.PollingInterval)
                return false;
            if (OnHold != other.OnHold)
                return false;
            if (!CustomKeywordDictionaryEquals(other))
                return false;

            return true;
        }

        /// <summary>
        /// Copies contents.
        /// </summary>
        /// <param name="source">Source object, must not be null.</param>
        public void CopyContent(LantavoEmailPrintSetting source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Goes through the public setters, so each field that actually changes raises its own
            // PropertyChanged on this instance.
            ServerType = source.ServerType;
            ConnectionSecurityType = source.ConnectionSecurityType;
            PortNumber = source.PortNumber;
            ServerName = source.ServerName;
            UserName = source.UserName;
            // Decrypts the source password and encrypts it again through the setter rather than
            // copying the ciphertext.
            Password = source.Password;
            EmailAddress = source.EmailAddress;
            InboxFolder = source.InboxFolder;
            PollingInterval = source.PollingInterval;
            OnHold = source.OnHold;
            // If this instance has no dictionary, keywords are not copied at all. The copies are
            // new LantavoNotifyString instances, so the two settings share no entries and the new
            // ones carry no Entry_PropertyChanged subscription. Missing keywords are not filled in
            // here.
            if (_emailSendCustomKeywordDictionary != null)
            {
                _emailSendCustomKeywordDictionary.Clear();
                if (source._emailSendCustomKeywordDictionary != null)
                {
                    foreach (LantavoEmailSendCustomKeyword key in source._emailSendCustomKeywordDictionary.Keys)
                    {
                        _emailSendCustomKeywordDictionary[key] = new LantavoNotifyString(source._emailSendCustomKeywordDictionary[key]);
                    }
                }
            }
        }

        public void TraceInfo(string prefix)
        {
            // Keyword lines below are indented two spaces deeper than the other lines, plus the
            // leading space in their format string.
            string doublePrefix = "  " + prefix;

            LantavoTracer.TraceInfo(prefix + "ServerType             = {0}", ServerType);
            LantavoTracer.TraceInfo(prefix + "ConnectionSecurityType = {0}", ConnectionSecurityType);
            LantavoTracer.TraceInfo(prefix + "PortNumber             = {0}", PortNumber);
            LantavoTracer.TraceInfo(prefix + "ServerName             = {0}", ServerName);
            LantavoTracer.TraceInfo(prefix + "UserName               = {0}", UserName);
            // The password is always written as a mask, never decrypted into the trace.
            LantavoTracer.TraceInfo(prefix + "Password               = {0}", "***");
            LantavoTracer.TraceInfo(prefix + "EmailAddress           = {0}", EmailAddress);
            switch (ServerType)
            {
                case LantavoEmailSendServerType.IMAP:
                    LantavoTracer.TraceInfo(prefix + "InboxFolder            = {0}", InboxFolder);
                    break;
            }
            LantavoTracer.TraceInfo(prefix + "PollingInterval        = {0}", PollingInterval);
            LantavoTracer.TraceInfo(prefix + "OnHold                 = {0}", OnHold);
            // A deserialized instance whose dictionary was never restored skips the keyword block
            // entirely.
            if (EmailSendCustomKeywordDictionary != null)
            {
                LantavoTracer.TraceInfo(prefix + "EmailSendCustomKeywordDictionary begin");
                foreach (LantavoEmailSendCustomKeyword key in EmailSendCustomKeywordDictionary.Keys)
                {
                    LantavoTracer.TraceInfo(doublePrefix + LantavoTracer.Format(" {0} -> {1}", key, EmailSendCustomKeywordDictionary[key]));
                }
                LantavoTracer.TraceInfo(prefix + "EmailSendCustomKeywordDictionary end");
            }
        }
        #endregion Public Methods

        #region ILantavoValueEquatable<LantavoEmailPrintSetting> implementations
        /// <summary>
        /// Tests if the other instance contains the same property values.
        /// </summary>
        /// <returns>True if the property values are equal. False otherwise.</returns>
        public virtual bool ValueEquals(LantavoEmailPrintSetting other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (GetType() != other.GetType())
            {
                return false;
            }
            if (ServerType != other.ServerType)
                return false;
            if (ConnectionSecurityType != other.ConnectionSecurityType)
                return false;
            if (PortNumber != other.PortNumber)
                return false;
            if (ServerName != other.ServerName)
                return false;
            if (UserName != other.UserName)
                return false;
            if (Password != other.Password)
                return false;
            if (EmailAddress != other.EmailAddress)
                return false;
            // Unlike ContentEquals, a POP setting's folder matters here.
            if (InboxFolder != other.InboxFolder)
                return false;
            if (PollingInterval != other.PollingInterval)
                return false;
            if (OnHold != other.OnHold)
                return false;
            if (!CustomKeywordDictionaryEquals(other))
                return false;

            return true;
        }
        #endregion ILantavoValueEquatable<LantavoEmailPrintSetting> implementations

        #region INotifyPropertyChanged implementations
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by every property setter after its field is updated, so handlers read the new
        /// value.
        /// </summary>
        internal void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion INotifyPropertyChanged implementations

        #region Private Methods
        /// <summary>
        /// Both dictionaries null counts as equal, and only one null counts as unequal. Otherwise
        /// the two key sets must match in both directions before the values are compared, so the
        /// value loop can index this dictionary with the other's keys without a missing-key lookup.
        /// </summary>
        private bool CustomKeywordDictionaryEquals(LantavoEmailPrintSetting other)
        {
            if (_emailSendCustomKeywordDictionary != null)
            {
                if (other._emailSendCustomKeywordDictionary != null)
                {
                    foreach (LantavoEmailSendCustomKeyword key in _emailSendCustomKeywordDictionary.Keys)
                    {
                        if (!other._emailSendCustomKeywordDictionary.ContainsKey(key))
                        {
                            return false;
                        }
                    }
                    foreach (LantavoEmailSendCustomKeyword key in other._emailSendCustomKeywordDictionary.Keys)
                    {
                        if (!_emailSendCustomKeywordDictionary.ContainsKey(key))
                        {
                            return false;
                        }
                    }
                    foreach (LantavoEmailSendCustomKeyword key in other._emailSendCustomKeywordDictionary.Keys)
                    {
                        // Compares the wrapped values, not the LantavoNotifyString objects, so
                        // separately built copies with the same text are equal.
                        if (_emailSendCustomKeywordDictionary[key].Value != other._emailSendCustomKeywordDictionary[key].Value)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (other._emailSendCustomKeywordDictionary != null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Null or empty input returns false without running the pattern. The match ignores case
        /// and is limited to 250 milliseconds. A timeout is treated as an invalid address rather
        /// than thrown to the caller.
        /// </summary>
        private static bool IsValidEmail(string strIn)
        {
            if (string.IsNullOrEmpty(strIn))
            {
                return false;
            }

            try
            {
                // The part before @ is either a quoted string or a run starting and ending with a
                // letter or digit with no doubled dots. The domain is either a bracketed dotted
                // four-number literal or dot-separated labels ending in a label of up to 24
                // characters.
                return Regex.IsMatch(strIn, @"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" + @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                                    RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
        #endregion Private Methods
    }
}
