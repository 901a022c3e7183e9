/*
 * Defines the accounting tag referenced by accounting items, a data contract whose setters raise
 * PropertyChanged only when the stored value actually changes. The event is exposed through
 * explicit add and remove accessors over a private delegate, and OnPropertyChanged passes that
 * delegate to LantavoNewToolsPortable.Raise. CopyContentFrom and ContentEquals cover the same five
 * fields, with the id optional, and LantavoAccountingItem calls both for its tag.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoAccountingItem))]
    public class LantavoAccountingTag : INotifyPropertyChanged
    {
        public const int AccountingTagOneIdentifier = 1;
        public const int AccountingTagTwoIdentifier = 2;

        #region public members

        #region Id

        private int _id;
        public const string IdPropertyName = "Id";
        [DataMember]
        public int Id
        {
            get { return _id; }
            // Equal values return early, so assigning the current value raises no notification;
            // the other setters follow the same pattern.
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged(IdPropertyName);
            }
        }

        #endregion

        #region DisplayName

        private string _displayName;
        public const string DisplayNamePropertyName = "DisplayName";
        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName == value) return;
                _displayName = value;
                OnPropertyChanged(DisplayNamePropertyName);
            }
        }

        #endregion

        #region LocalizationKey

        private string _localizationKey;
        public const string LocalizationKeyPropertyName = "LocalizationKey";
        [DataMember]
        public string LocalizationKey
        {
            get { return _localizationKey; }
            set
            {
                if (_localizationKey == value) return;
                _localizationKey = value;
                OnPropertyChanged(LocalizationKeyPropertyName);
            }
        }

        #endregion

        #region DeletedAt

        private DateTime? _deletedAt;
        public const string DeletedAtPropertyName = "DeletedAt";
        [DataMember]
        public DateTime? DeletedAt
        {
            get { return _deletedAt; }
            // Nullable comparison: null equals null, and null never equals a date.
            set
            {
                if (_deletedAt == value) return;
                _deletedAt = value;
                OnPropertyChanged(DeletedAtPropertyName);
            }
        }

        #endregion

        #region DeactivatedAt

        private DateTime? _deactivatedAt;
        public const string DeactivatedAtPropertyName = "DeactivatedAt";
        [DataMember]
        public DateTime? DeactivatedAt
        {
            get { return _deactivatedAt; }
            set
            {
                if (_deactivatedAt == value) return;
                _deactivatedAt = value;
                OnPropertyChanged(DeactivatedAtPropertyName);
            }
        }

        #endregion
        #endregion

        #region PropertyChanged

        /// <summary>
        /// Backing delegate for the public event; handlers attach and detach through the accessors
        /// below.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(_propertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region overrides

        public override string ToString()
        {
            return DisplayName;
        }

        #endregion

        /// <summary>
        /// Leaves every field at its default: id 0, name and key null, both dates null.
        /// </summary>
        [UsedImplicitly]
        public LantavoAccountingTag()
        { }

        /// <summary>
        /// A null source throws. Each assignment goes through the setters, so only fields that
        /// actually differ raise notifications.
        /// </summary>
        public void CopyContentFrom(LantavoAccountingTag other, bool ignoreId)
        {
            if (other == null)
                throw new ArgumentNullException(nameof(other));

            if (!ignoreId)
                Id = other.Id;

            DeactivatedAt = other.DeactivatedAt;
            DeletedAt = other.DeletedAt;
            DisplayName = other.DisplayName;
            LocalizationKey = other.LocalizationKey;
        }

        /// <summary>
        /// Returns false for null, true for the same instance, false when runtime types differ, and
        /// otherwise compares the fields, with strings compared ordinally by value. Example: two
        /// tags differing only in Id are equal when ignoreId is true.
        /// </summary>
        public bool ContentEquals(LantavoAccountingTag other, bool ignoreId)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (GetType() != other.GetType())
                return false;

            var result = true;

            if(!ignoreId)
            {
                result = result && Id == other.Id;
            }

            result = result
                && DeactivatedAt == other.DeactivatedAt
                && DeletedAt == other.DeletedAt
                && DisplayName == other.DisplayName
                && LocalizationKey == other.LocalizationKey;

            return result;
        }
    }
}
