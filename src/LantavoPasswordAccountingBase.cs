/*
 * Base for accounting items that carry credentials: a display name, an Id, a password, client and
 * server authentication salts and secrets, and soft-delete and deactivation timestamps. IsActive
 * and IsDeleted are not stored; each is derived from its nullable timestamp, and setting either
 * flag writes or clears that timestamp. Every setter raises PropertyChanged only when the value
 * actually changes. The byte-array getters return copies, so callers cannot alter the stored
 * arrays. Subclasses supply the password check through IsValidPassword.
 */
using System;
using System.ComponentModel;
using System.Security;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The KnownType entries let the data contract serializer read and write LantavoUser and
    /// LantavoAccountingItem instances wherever this base type is declared, and IsReference keeps a
    /// shared instance as one object.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoUser))]
    [KnownType(typeof(LantavoAccountingItem))]
    public abstract class LantavoPasswordAccountingBase : ILantavoAccountingItem, IRecognizeCredentials, INotifyPropertyChanged
    {
        public const string IsActivePropertyName = "IsActive";
        /// <summary>
        /// NotMapped keeps this derived flag out of the Entity Framework mapping; DeactivatedAt is
        /// the stored value it reads.
        /// </summary>
        [NotMapped]
        public bool IsActive
        {
            get { return !DeactivatedAt.HasValue; }
            set
            {
                // An item is active exactly when it has no deactivation time. Deactivating an item
                // that is already inactive changes nothing, so the first DeactivatedAt stamp is
                // kept. Example: setting false while DeactivatedAt is null stamps DateTime.Now in
                // local time; setting true clears the stamp again.
                if (!DeactivatedAt.HasValue != value)
                {
                    if (value)
                        DeactivatedAt = null;
                    else
                        DeactivatedAt = DateTime.Now;

                    // The DeactivatedAt setter has already raised its own event; this adds the
                    // IsActive one. Assigning DeactivatedAt directly raises no IsActive event in
                    // this class.
                    OnPropertyChanged(IsActivePropertyName);
                }
            }
        }

        public const string IsDeletedPropertyName = "IsDeleted";
        [NotMapped]
        public bool IsDeleted
        {
            get { return DeletedAt.HasValue; }
            set
            {
                // Same pattern as IsActive: deleting an item that is already deleted keeps its
                // original DeletedAt, and undeleting sets it back to null.
                if (DeletedAt.HasValue != value)
                {
                    if (value)
                        DeletedAt = DateTime.Now;
                    else
                        DeletedAt = null;

                    OnPropertyChanged(IsDeletedPropertyName);
                }
            }
        }

        /// <summary>
        /// Each subclass defines how a candidate password is checked; the base class holds no rule
        /// for it.
        /// </summary>
        public abstract bool IsValidPassword(string password);

        /// <summary>
        /// The password is part of the data contract but marked NotMapped, so it travels with
        /// serialization without being a mapped database column.
        /// </summary>
        private string _password;
        public const string PasswordPropertyName = "Password";
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        [DataMember, NotMapped]
        public string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged(PasswordPropertyName);
                }
            }
        }

        /// <summary>
        /// The hash comes from Id alone, so an item's Id must not change while the item sits in a
        /// hash-based set or dictionary, or it can no longer be found there.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        private byte[] _serverAuthenticationSecret;
        public const string ServerAuthenticationSecretPropertyName = "ServerAuthenticationSecret";
        [DataMember]
        public byte[] ServerAuthenticationSecret
        {
            // Returns a clone, so changing the returned array leaves the stored secret untouched;
            // a null field stays null through the ?. operator.
            get { return (byte[])_serverAuthenticationSecret?.Clone(); }
            set
            {
                // The setter stores the caller's array itself and compares by reference. Assigning
                // a new array with the same bytes therefore still counts as a change, and later
                // edits the caller makes to that array show through.
                if (_serverAuthenticationSecret != value)
                {
                    _serverAuthenticationSecret = value;
                    OnPropertyChanged(ServerAuthenticationSecretPropertyName);
                }
            }
        }

        private byte[] _serverAuthenticationSalt;
        public const string ServerAuthenticationSaltPropertyName = "ServerAuthenticationSalt";
        [DataMember]
        public byte[] ServerAuthenticationSalt
        {
            get { return (byte[])_serverAuthenticationSalt?.Clone(); }
            set
            {
                if (_serverAuthenticationSalt != value)
                {
                    _serverAuthenticationSalt = value;
                    OnPropertyChanged(ServerAuthenticationSaltPropertyName);
                }
            }
        }

        /// <summary>
        /// Starts as an empty string, so a newly constructed item has a non-null DisplayName until
        /// null is assigned.
        /// </summary>
        private string _displayName = string.Empty;
        public const string DisplayNamePropertyName = "DisplayName";
        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged(DisplayNamePropertyName);
                }
            }
        }

        private int _id;
        public const string IdPropertyName = "Id";
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged(IdPropertyName);
                }
            }
        }

        private DateTime? _deletedAt;
        public const string DeletedAtPropertyName = "DeletedAt";
        [DataMember]
        public DateTime? DeletedAt
        {
            get { return _deletedAt; }
            set
            {
                if (_deletedAt != value)
                {
                    _deletedAt = value;
                    OnPropertyChanged(DeletedAtPropertyName);
                }
            }
        }
        
        private DateTime? _deactivatedAt;
        public const string DeactivatedAtPropertyName = "DeactivatedAt";
        [DataMember]
        public DateTime? DeactivatedAt
        {
            get { return _deactivatedAt; }
            set
            {
                if (_deactivatedAt != value)
                {
                    _deactivatedAt = value;
                    OnPropertyChanged(DeactivatedAtPropertyName);
                }
            }
        }

        private byte[] _clientAuthenticationSalt;
        public const string ClientAuthenticationSaltPropertyName = "ClientAuthenticationSalt";
        [DataMember]
        public byte[] ClientAuthenticationSalt
        {
            // Same copy-on-read as the server salt and secret.
            get { return (byte[])_clientAuthenticationSalt?.Clone(); }
            set
            {
                if (_clientAuthenticationSalt != value)
                {
                    _clientAuthenticationSalt = value;
                    OnPropertyChanged(ClientAuthenticationSaltPropertyName);
                }
            }
        }

        private byte[] _clientAuthenticationSecret;
        public const string ClientAuthenticationSecretPropertyName = "ClientAuthenticationSecret";
        [DataMember]
        public byte[] ClientAuthenticationSecret
        {
            // Same copy-on-read; the setter below stores the caller's array by reference.
            get { return (byte[])_clientAuthenticationSecret?.Clone(); }
            set
            {
                if (_clientAuthenticationSecret != value)
                {
                    _clientAuthenticationSecret = value;
                    OnPropertyChanged(ClientAuthenticationSecretPropertyName);
                }
            }
        }

        #region INotifyPropertyChanged members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Called when a property value changes.
        /// </summary>
        /// <param name="propertyName"> The property name. </param>
        protected void OnPropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged members
    }
}
