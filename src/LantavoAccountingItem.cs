/*
 * Models an accounting item with an optional accounting tag, adding content comparison, content
 * copying, ordering and password validation on top of LantavoPasswordAccountingBase. The
 * mode-based overloads map a partial mode to ignoring the authentication secrets and pass the call
 * to the four-flag ContentEquals and CopyContentFrom. Those handle id, secrets and the tag
 * separately. A PropertyChanged handler attached by Initialize turns changes of DeactivatedAt and
 * DeletedAt into notifications for IsActive and IsDeleted. The handler is attached both in the
 * constructor and after deserialization.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    public class LantavoAccountingItem : LantavoPasswordAccountingBase, ILantavoAccountingItem, ILantavoCompareWith<LantavoAccountingItem>, ILantavoManipulateContent<LantavoAccountingItem, LantavoFullPartialMode>
    {
        /// <summary>
        /// Equality comparer built from a projection to Id, for sets and lookups keyed by Id alone.
        /// </summary>
        public static readonly IEqualityComparer<LantavoAccountingItem> IdComparer = new LantavoTransformationComparer<LantavoAccountingItem, int>(item => item.Id);

        public LantavoAccountingItem()
        {
            Initialize();

            Id = 0;
            Password = null;
            DisplayName = string.Empty;
        }

        /// <summary>
        /// Copies the content.
        /// </summary>
        /// <param name="other">The source.</param>
        /// <param name="mode">Whether the copy is full or partial.</param>
        public void CopyContentFrom(LantavoAccountingItem other, LantavoFullPartialMode mode)
        {
            if (other != null)
                CopyContentFrom(other, false, mode != LantavoFullPartialMode.Full, false);
        }

        /// <summary>
        /// Compares the content.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <param name="mode">Whether the comparison is full or partial.</param>
        /// <returns></returns>
        public bool ContentEquals(LantavoAccountingItem other, LantavoFullPartialMode mode)
        {
            return ContentEquals(other, false, mode != LantavoFullPartialMode.Full, false);
        }

        public bool ContentEquals(LantavoAccountingItem other, bool ignoreId, bool ignoreNavigation)
        {
            return ContentEquals(other, ignoreId, false, ignoreNavigation);
        }

        /// <summary>
        /// Checks run in order: null, same instance, exact runtime type, then fields. Password is
        /// compared even when secrets are ignored. A tag on this item requires an equal tag on the
        /// other, and no tag requires the other to have none either.
        /// </summary>
        public bool ContentEquals(LantavoAccountingItem other, bool ignoreId, bool ignoreSecrets, bool ignoreNavigation)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (GetType() != other.GetType())
                return false;

            var result = true;

            if (!ignoreId)
            {
                result = result && Id == other.Id;
            }

            result = result
                && DisplayName == other.DisplayName
                && DeactivatedAt == other.DeactivatedAt
                && DeletedAt == other.DeletedAt;

            if (!ignoreSecrets)
            {
                result = result
                    && LantavoNewToolsPortable.ArraysEqual(ServerAuthenticationSecret, other.ServerAuthenticationSecret)
                    && LantavoNewToolsPortable.ArraysEqual(ServerAuthenticationSalt, other.ServerAuthenticationSalt)
                    && LantavoNewToolsPortable.ArraysEqual(ClientAuthenticationSecret, other.ClientAuthenticationSecret)
                    && LantavoNewToolsPortable.ArraysEqual(ClientAuthenticationSalt, other.ClientAuthenticationSalt);
            }
            
            result = result && Password == other.Password;

            // The tag comparison is skipped once result is already false.
            if (!ignoreNavigation & result)
                result = AccountingTag != null
                    ? AccountingTag.ContentEquals(other.AccountingTag, ignoreId)
                    : other.AccountingTag == null;

            return result;
        }

        public void CopyContentFrom(LantavoAccountingItem other, bool ignoreId, bool ignoreNavigation)
        {
            CopyContentFrom(other, ignoreId, false, ignoreNavigation);
        }

        /// <summary>
        /// A null source throws, and Password is copied even when secrets are skipped.
        /// </summary>
        public void CopyContentFrom(LantavoAccountingItem other, bool ignoreId, bool ignoreSecrets, bool ignoreNavigation)
        {
            if (other == null)
                throw new ArgumentNullException(nameof(other));

            if (!ignoreId)
                Id = other.Id;

            DisplayName = other.DisplayName;
            DeactivatedAt = other.DeactivatedAt;
            DeletedAt = other.DeletedAt;

            if (!ignoreSecrets)
            {
                ServerAuthenticationSecret = other.ServerAuthenticationSecret;
                ServerAuthenticationSalt = other.ServerAuthenticationSalt;
                ClientAuthenticationSecret = other.ClientAuthenticationSecret;
                ClientAuthenticationSalt = other.ClientAuthenticationSalt;
            }

            Password = other.Password;

            // An existing tag receives the other's tag content in place and keeps its instance,
            // throwing if the other has no tag. With no tag yet, the other's tag instance itself
            // is adopted.
            if (!ignoreNavigation)
            {
                if (AccountingTag != null)
                    AccountingTag.CopyContentFrom(other.AccountingTag, ignoreId);
                else
                    AccountingTag = other.AccountingTag;
            }
        }

        /// <summary>
        /// Has no DataMember attribute, so data contract serialization doesn't carry it.
        /// </summary>
        public int AccountingTagId { get; set; }

        private LantavoAccountingTag _accountingTag;

        [DataMember]
        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        public LantavoAccountingTag AccountingTag
        {
            get
            {
                return _accountingTag;
            }
            set
            {
                // Notifies only when a different instance is set, regardless of its content.
                if (ReferenceEquals(_accountingTag, value)) return;
                _accountingTag = value;
                OnPropertyChanged(nameof(AccountingTag));
            }
        }

        /// <summary>
        /// Returns 1 for a null other. Items are ordered by tag id when both ids are non-zero, else
        /// by tag name ignoring case when both have tags, else treated as tied. Ties fall back to
        /// the item DisplayName. Example: tag ids 2 and 1 give a positive result without looking at
        /// names.
        /// </summary>
        public int CompareWith(LantavoAccountingItem other)
        {
            var compareResult = 1;
            if (other != null)
            {
                if (AccountingTagId != 0 && other.AccountingTagId != 0)
                    compareResult = AccountingTagId.CompareTo(other.AccountingTagId);
                else if (AccountingTag != null && other.AccountingTag != null)
                    compareResult = string.Compare(AccountingTag.DisplayName, other.AccountingTag.DisplayName, StringComparison.OrdinalIgnoreCase);
                else
                    compareResult = 0;

                if(compareResult == 0)
                    compareResult = string.Compare(DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase);
            }

            return compareResult;
        }

        public override bool IsValidPassword(string password)
        {
            return CheckValidPassword(password);
        }
        
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// Rejects null and whitespace-only strings such as "  ", while any string containing a
        /// non-whitespace character passes.
        /// </summary>
        public static bool CheckValidPassword(string password)
        {
            return !(string.IsNullOrWhiteSpace(password) && !string.Equals(string.Empty, password, StringComparison.OrdinalIgnoreCase));
            // If the new password is the empty string, it is always valid
        }

        /// <summary>
        /// Data contract deserialization doesn't run the constructor, so the handler must be
        /// attached here as well.
        /// </summary>
        [OnDeserialized]    // The method name is irrelevant. Only the attribute matters.
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void OnDeserializedMethod(StreamingContext context)
        {
            Initialize();
        }

        private void Initialize()
        {
            PropertyChanged += This_PropertyChanged;
        }

        /// <summary>
        /// Exceptions raised while forwarding notifications are traced and swallowed rather than
        /// passed to the code that changed the property.
        /// </summary>
        private void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case DeactivatedAtPropertyName:
                        OnPropertyChanged(IsActivePropertyName);
                        break;
                    case DeletedAtPropertyName:
                        OnPropertyChanged(IsDeletedPropertyName);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }
    }
}
