using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Base class of the list entries (presets): id, display name, tag type, icon key and the
    /// active/visible/private flags. Derived classes compare and copy their own settings and call
    /// <see cref="ValueEqualsBase"/> and <see cref="CopyContentFromBase"/> for these.
    /// </summary>
    /// <typeparam name="T">The derived entry type.</typeparam>
    /// <typeparam name="TIconKey">The enum of the icons the entry can show.</typeparam>
    [DataContract]
    public abstract class LantavoListEntry<T, TIconKey> : INotifyPropertyChanged, ILantavoListEntry, ILantavoLocalizedDisplayName
        where T : LantavoListEntry<T, TIconKey>
    {
        #region Fields

        private int _id;
        private string _displayName;
        private string _localizationKey;
        private LantavoTagType _tagType;
        private TIconKey _iconKey;
        private bool _isActive;
        private bool _isVisible;
        private bool _isPrivate;
        private bool _isInUse;
        private int _order;
        private string _userSid;

        #endregion

        #region Properties

        [DataMember]
        public int Id
        {
            get { return _id; }
            set { if (_id != value) { _id = value; OnPropertyChanged(nameof(Id)); } }
        }

        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set { if (_displayName != value) { _displayName = value; OnPropertyChanged(nameof(DisplayName)); } }
        }

        [DataMember]
        public string LocalizationKey
        {
            get { return _localizationKey; }
            set { if (_localizationKey != value) { _localizationKey = value; OnPropertyChanged(nameof(LocalizationKey)); } }
        }

        [DataMember]
        public LantavoTagType TagType
        {
            get { return _tagType; }
            set { if (_tagType != value) { _tagType = value; OnPropertyChanged(nameof(TagType)); } }
        }

        [DataMember]
        public TIconKey IconKey
        {
            get { return _iconKey; }
            set { if (!EqualityComparer<TIconKey>.Default.Equals(_iconKey, value)) { _iconKey = value; OnPropertyChanged(nameof(IconKey)); } }
        }

        [DataMember]
        public bool IsActive
        {
            get { return _isActive; }
            set { if (_isActive != value) { _isActive = value; OnPropertyChanged(nameof(IsActive)); } }
        }

        [DataMember]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { if (_isVisible != value) { _isVisible = value; OnPropertyChanged(nameof(IsVisible)); } }
        }

        [DataMember]
        public bool IsPrivate
        {
            get { return _isPrivate; }
            set { if (_isPrivate != value) { _isPrivate = value; OnPropertyChanged(nameof(IsPrivate)); } }
        }

        /// <summary>
        /// Runtime state only, not serialized.
        /// </summary>
        public bool IsInUse
        {
            get { return _isInUse; }
            set { if (_isInUse != value) { _isInUse = value; OnPropertyChanged(nameof(IsInUse)); } }
        }

        [DataMember]
        public int Order
        {
            get { return _order; }
            set { if (_order != value) { _order = value; OnPropertyChanged(nameof(Order)); } }
        }

        [DataMember]
        public string UserSid
        {
            get { return _userSid; }
            set { if (_userSid != value) { _userSid = value; OnPropertyChanged(nameof(UserSid)); } }
        }

        #endregion

        #region Comparison and copy

        /// <summary>
        /// Compares the settings of the derived entry (and the base values through <see cref="ValueEqualsBase"/>).
        /// </summary>
        public abstract bool ValueEquals(T other, bool ignoreId, bool ignoreIsActive);

        /// <summary>
        /// Compares the content only: what makes two entries the same for a user.
        /// </summary>
        public abstract bool ContentEquals(T other);

        /// <summary>
        /// Copies the content of <paramref name="sourceEntry"/>; false when nothing was copied.
        /// </summary>
        public abstract bool CopyContentFrom(T sourceEntry, bool ignoreId);

        /// <summary>
        /// Compares the base values: Id (unless <paramref name="ignoreId"/>), DisplayName, TagType,
        /// IsVisible, and IsActive and Order (unless <paramref name="ignoreIsActive"/>).
        /// UserSid and IconKey are left to the derived classes.
        /// </summary>
        protected bool ValueEqualsBase(T other, bool ignoreId, bool ignoreIsActive)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (ignoreId == false && Id != other.Id)
            {
                return false;
            }

            if (DisplayName != other.DisplayName || TagType != other.TagType || IsVisible != other.IsVisible)
            {
                return false;
            }

            if (ignoreIsActive == false && (IsActive != other.IsActive || Order != other.Order))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the base values (Id unless <paramref name="ignoreId"/>); false without changes on null.
        /// UserSid and IconKey are left to the derived classes.
        /// </summary>
        protected bool CopyContentFromBase(T sourceEntry, bool ignoreId)
        {
            if (sourceEntry == null)
            {
                return false;
            }

            if (ignoreId == false)
            {
                Id = sourceEntry.Id;
            }

            DisplayName = sourceEntry.DisplayName;
            LocalizationKey = sourceEntry.LocalizationKey;
            TagType = sourceEntry.TagType;
            IsVisible = sourceEntry.IsVisible;
            IsActive = sourceEntry.IsActive;
            IsPrivate = sourceEntry.IsPrivate;
            Order = sourceEntry.Order;

            return true;
        }

        #endregion

        #region ILantavoListEntry

        // An entry of another type is never equal.
        bool ILantavoListEntry.ContentEquals(ILantavoListEntry other)
        {
            return other is T entry && ContentEquals(entry);
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
