using De.Lantavo.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
	/// <summary>
	/// Represents a user of the system.
	/// Overrides <see cref="Object.ToString()"/> to return the display name property.
	/// Comparable by the display name property.
	/// Equatable by the display name property.
	/// </summary>
	[KnownType(typeof(LantavoRole))]
	[DataContract(IsReference = true)]
	public class LantavoUser : LantavoPasswordAccountingBase, ILantavoAccountingItem, ILantavoCompareWith<LantavoUser>, ILantavoManipulateContent<LantavoUser, LantavoFullPartialMode>
	{
		
		#region constants

		/// <summary>
		/// Display name of the pre-given built-in administrator.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string ADMINISTRATOR_DISPLAY_NAME = @"Administrator";

		/// <summary>
		/// First name of the pre-given built-in administrator.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string ADMINISTRATOR_FIRST_NAME = @"Administrator";

		/// <summary>
		/// Last name of the pre-given built-in administrator.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string ADMINISTRATOR_LAST_NAME = @"Administrator";

		/// <summary>
		/// Password of the pre-given built-in administrator.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string ADMINISTRATOR_PASSWORD = @"<ADMINISTRATOR_PASSWORD>";


		/// <summary>
		/// Display name of the pre-given built-in service user.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string SERVICE_DISPLAY_NAME = @"Service";

		/// <summary>
		/// First name of the pre-given built-in service user.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string SERVICE_FIRST_NAME = @"Service";

		/// <summary>
		/// Last name of the pre-given built-in service user.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string SERVICE_LAST_NAME = @"Technician";

		/// <summary>
		/// Password of the pre-given built-in service user.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string SERVICE_PASSWORD = @"<SERVICE_PASSWORD>";


		/// <summary>
		/// Display name of the pre-given built-in guest.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string GUEST_DISPLAY_NAME = @"Guest";

		/// <summary>
		/// First name of the pre-given built-in guest.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string GUEST_FIRST_NAME = @"Guest";

		/// <summary>
		/// Last name of the pre-given built-in guest.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string GUEST_LAST_NAME = @"Guest";

		/// <summary>
		/// Password of the pre-given built-in guest.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string GUEST_PASSWORD = @"guest";

		
		/// <summary>
		/// Dummy password for login via token.
		/// </summary>
		/// <remarks>
		/// <para><b>DO NOT TRANSLATE!</b></para>
		/// </remarks>
		public const string DUMMY_PASSWORD = @"dummy";


		/// <summary>
		/// Defines userIds for domain users are between 1073741824 and 2147483647.
		/// </summary>
		public const int DOMAIN_BASE_ID = 1 << 30;

		/// <summary>
		/// Defines userIds for local users are between 0 and 1073741824.
		/// </summary>
		public const int CAPACITY = (1 << 30) - 1;

		#endregion constants

		#region general fields, properties

		private string _sid;
		/// <summary>
		/// Security identifier of the user for local or domain users.
		/// </summary>
		/// <remarks>
		/// <para><b>Hints for domain users:</b> <list type="bullet">
		/// <item>Should not be null or empty for domain users.</item>
		/// <item>Only for domain users.</item>
		/// <item>System dependent - use <see cref="Sid"/> whenever possible.</item>
		/// </list></para>
		/// </remarks>
		[DataMember]
		[NotMapped]
		public string Sid
		{
			// An explicitly set Sid wins over Id. Setting it to null or empty makes the getter
			// fall back to Id again, so Sid itself never returns null or empty.
			get
			{
				if (!String.IsNullOrEmpty(_sid))
				{
					return _sid;
				}
				// The invariant culture keeps the digits free of culture-specific formatting, so
				// the same Id always yields the same Sid string.
				return Id.ToString(CultureInfo.InvariantCulture);
			}
			set
			{
				if (_sid != value)
				{
					_sid = value;
					OnPropertyChanged(SidPropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="Sid"/> property.
		/// </summary>
		public const string SidPropertyName = "Sid";

		private string _distinguishedName;
		/// <summary>
		/// The distinguished name for domain users (only).
		/// </summary>
		/// <remarks>
		/// <para><b>Hints for domain users:</b> <list type="bullet">
		/// <item>Should not be null or empty for domain users.</item>
		/// <item>Only for domain users.</item>
		/// </list></para>
		/// </remarks>
		[DataMember]
		[NotMapped]
		public string DistinguishedName
		{
			get
			{
				return _distinguishedName;
			}
			set
			{
				if (_distinguishedName != value)
				{
					_distinguishedName = value;
					OnPropertyChanged(DistinguishedNamePropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="DistinguishedName"/> property.
		/// </summary>
		public const string DistinguishedNamePropertyName = "DistinguishedName";

		/// <summary>
		/// The first name for domain users (optional value).
		/// </summary>
		/// <remarks>
		/// <para><b>Hints:</b> <list type="bullet">
		/// <item>May be null or empty.</item>
		/// </list></para>
		/// </remarks>
		[DataMember]
		public string FirstName
		{
			get
			{
				return _firstName;
			}
			set
			{
				if (_firstName != value)
				{
					_firstName = value;
					OnPropertyChanged(FirstNamePropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="FirstName"/> property.
		/// </summary>
		public const string FirstNamePropertyName = "FirstName";

		/// <summary>
		/// The last name for domain users (optional value).
		/// </summary>
		/// <remarks>
		/// <para><b>Hints:</b> <list type="bullet">
		/// <item>May be null or empty.</item>
		/// </list></para>
		/// </remarks>
		[DataMember]
		public string LastName
		{
			get
			{
				return _lastName;
			}
			set
			{
				if (_lastName != value)
				{
					_lastName = value;
					OnPropertyChanged(LastNamePropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="LastName"/> property.
		/// </summary>
		public const string LastNamePropertyName = "LastName";

		/// <summary>
		/// The date and time when the user was created in the system.
		/// </summary>
		[DataMember]
		public DateTime CreatedAt {
			get
			{
				return _createdAt;
			}
			set
			{
				if (_createdAt != value)
				{
					_createdAt = value;
					OnPropertyChanged(CreatedAtPropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="CreatedAt"/> property.
		/// </summary>
		public const string CreatedAtPropertyName = "CreatedAt";

		/// <summary>
		/// The e-mail address of the user (optional value).
		/// </summary>
		/// <remarks>
		/// <para><b>Hints:</b> <list type="bullet">
		/// <item>May be null or empty.</item>
		/// </list></para>
		/// </remarks>
		[DataMember]
		public string Email
		{
			get
			{
				return _email;
			}
			set
			{
				if (_email != value)
				{
					_email = value;
					OnPropertyChanged(EmailPropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="Email"/> property.
		/// </summary>
		public const string EmailPropertyName = "Email";

		/// <summary>
		/// The RFID card number of the user (optional value).
		/// </summary>
		/// <remarks>
		/// <para><b>Hints:</b> <list type="bullet">
		/// <item>May be null or empty.</item>
		/// </list></para>
		/// </remarks>
		[DataMember]
		public string CardNumber
		{
			get
			{
				return _cardNumber;
			}
			set
			{
				if (_cardNumber != value)
				{
					_cardNumber = value;
					OnPropertyChanged(CardNumberPropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="CardNumber"/> property.
		/// </summary>
		public const string CardNumberPropertyName = "CardNumber";

		/// <summary>
		/// The ISO 639-1 code of the language to use as user interface language (optional value).
		/// </summary>
		/// <remarks>
		/// <para><b>Hints:</b> <list type="bullet">
		/// <item>May be null or empty.</item>
		/// <item>The ISO 639 code to use as user interface language (lowercase).</item>
		/// </list></para>
		/// </remarks>
		[DataMember]
		public string Language
		{
			get
			{
				return _language;
			}
			set
			{
				if (_language != value)
				{
					_language = value;
					OnPropertyChanged(LanguagePropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="Language"/> property.
		/// </summary>
		public const string LanguagePropertyName = "Language";

		/// <summary>
		/// Indicates whether the system should allow authenticating this user by RFID card number.
		/// </summary>
		[DataMember]
		public bool AllowAuthenticateByCard
		{
			get
			{
				return _allowAuthenticateByCard;
			}
			set
			{
				if (_allowAuthenticateByCard != value)
				{
					_allowAuthenticateByCard = value;
					OnPropertyChanged(AllowAuthenticateByCardPropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="AllowAuthenticateByCard"/> property.
		/// </summary>
		public const string AllowAuthenticateByCardPropertyName = "AllowAuthenticateByCard";

		#endregion general fields, properties

		#region navigation properties

		private ObservableCollection<LantavoRole> _roles;
		/// <summary>
		/// Role assignments of the user.
		/// </summary>
		[DataMember]
		public virtual ObservableCollection<LantavoRole> Roles
		{
			get
			{
				if (_roles == null)
				{
					_roles = new ObservableCollection<LantavoRole>();
				}
				return _roles;
			}
			set
			{
				// Assigning a new collection only raises the notification; it does not move the
				// Roles handlers made in Initialize to the new collection.
				if (!ReferenceEquals(_roles, value))
				{
					_roles = value;
					OnPropertyChanged(RolesPropertyName);
				}
			}
		}
		/// <summary>
		/// Name/key of the <see cref="Roles"/> property.
		/// </summary>
		public const string RolesPropertyName = "Roles";

		#endregion navigation properties

		#region dependent fields, properties

		/// <summary>
		/// Indicates whether this user was local added, otherwise from Windows domain services.
		/// </summary>
		public bool IsLocal
		{
			get
			{
				// Local users usually have no explicit Sid, so the getter returns Id as digits,
				// e.g. "42", which cannot start with "S". A directory user's security identifier
				// starts with "S", e.g. "S-1-5-21-...".
				return !Sid.StartsWith("S", StringComparison.Ordinal);
			}
		}

		/// <summary>
		/// Gets the full name of the user using a comma as delimiter: LastName, FirstName.
		/// </summary>
		public string FullName
		{
			get
			{
				// A null name is joined as empty text, so a user with only LastName "Smith" gives
				// "Smith, ".
				return String.Join(", ", new string[] { LastName, FirstName });
			}
		}

		/// <summary>
		/// Signals whether this user can be renamed.
		/// </summary>
		public bool AllowRename
		{
			get
			{
				// The built-in accounts are recognised only by display name, compared
				// case-sensitively. This differs from Equals, which ignores case.
				return (DisplayName != ADMINISTRATOR_DISPLAY_NAME) && (DisplayName != SERVICE_DISPLAY_NAME) && (DisplayName != GUEST_DISPLAY_NAME);
			}
		}

		/// <summary>
		/// Signals whether the role assignments of this user can be changed.
		/// </summary>
		public bool AllowChangeRoles
		{
			get
			{
				return (DisplayName != ADMINISTRATOR_DISPLAY_NAME) && (DisplayName != SERVICE_DISPLAY_NAME) && (DisplayName != GUEST_DISPLAY_NAME);
			}
		}

		/// <summary>
		/// Signals whether the password of this user can be changed.
		/// </summary>
		public bool AllowChangePassword
		{
			get
			{
				// The administrator is left out here on purpose, so only the service and guest
				// passwords stay fixed.
				return (DisplayName != SERVICE_DISPLAY_NAME) && (DisplayName != GUEST_DISPLAY_NAME);
			}
		}

		#endregion dependent fields, properties

		#region backup fields for independent properties

		private string _firstName = String.Empty;
		private string _lastName = String.Empty;
		private DateTime _createdAt;
		private string _email = String.Empty;
		private string _cardNumber = String.Empty;
		private string _language = String.Empty;
		private bool _allowAuthenticateByCard;

		#endregion backup fields for independent properties

		#region constructors & destructors

		/// <summary>
		/// Standard constructor of this class.
		/// </summary>
		public LantavoUser()
			: base()
		{
			Initialize();
		}

		#endregion constructors & destructors

		#region public methods

		/// <summary>
		/// Copies the content of the internal properties of the other user to this user. Also references the collections of navigation properties from the other user.
		/// </summary>
		/// <param name="other">The object whose properties should be copied from.</param>
		/// <param name="mode">The <see cref="LantavoFullPartialMode"/> specifying to copy all properties (<see cref="LantavoFullPartialMode.Full"/>) or only a part of the properties (<see cref="LantavoFullPartialMode.Partial"/>).</param>
		public void CopyContentFrom(LantavoUser other, LantavoFullPartialMode mode)
		{
			if (other != null)
			{
				// In the mode-based overload, any mode other than Full skips navigation
				// properties, and secrets are always copied. A null other is ignored here, while
				// the four-parameter overload throws on null.
				CopyContentFrom(other, false, false, (mode != LantavoFullPartialMode.Full));
			}
		}

		/// <summary>
		/// Compares only the internal values and the values referencing foreign keys (no navigation properties) of the other complex type with this one. Also compares only identical type, not values of derived types.
		/// </summary>
		/// <param name="other">The object whose properties should be compared with.</param>
		/// <param name="mode">The <see cref="LantavoFullPartialMode"/> specifying to compare all properties (<see cref="LantavoFullPartialMode.Full"/>) or only a part of the properties (<see cref="LantavoFullPartialMode.Partial"/>). </param>
		/// <returns>True, if both objects have the same content; false otherwise.</returns>
		public bool ContentEquals(LantavoUser other, LantavoFullPartialMode mode)
		{
			// Secrets are always compared in this overload, and any mode other than Full leaves
			// the roles out of the comparison.
			return (ContentEquals(other, false, false, (mode != LantavoFullPartialMode.Full)));
		}

		/// <summary>
		/// Copies the content of the internal properties of the other user to this user. Also references the collections of navigation properties from the other user.
		/// </summary>
		/// <param name="other">The user whose properties should be copied from.</param>
		/// <param name="ignoreId">True, if <see cref="Id"/> should be ignored; false, if it should copied.</param>
		/// <param name="ignoreNavigation">True, if navigation properties should be ignored; false, if they also should be referenced.</param>
		public void CopyContentFrom(LantavoUser other, bool ignoreId, bool ignoreNavigation)
		{
			CopyContentFrom(other, ignoreId, false, ignoreNavigation);
		}

		/// <summary>
		/// Compares only the internal values and the values referencing foreign keys (no navigation properties) of the other user with this one.
		/// </summary>
		/// <param name="other">The user whose properties should be compared with.</param>
		/// <param name="ignoreId">True, if <see cref="Id"/> should be ignored; false, if it should compared too.</param>
		/// <param name="ignoreNavigation">True, if navigation properties should be ignored; false, if they also should be compared.</param>
		public bool ContentEquals(LantavoUser other, bool ignoreId, bool ignoreNavigation)
		{
			return ContentEquals(other, ignoreId, false, ignoreNavigation);
		}

		/// <summary>
		/// Copies the content of the internal properties of the other user to this user. Also references the collections of navigation properties from the other user.
		/// </summary>
		/// <param name="other">The user whose properties should be copied from.</param>
		/// <param name="ignoreId">True, if <see cref="Id"/> should be ignored; false, if it should copied.</param>
		/// <param name="ignoreSecrets">True, if secrets should be ignored; false, if they also should be copied.</param>
		/// <param name="ignoreNavigation">True, if navigation properties should be ignored; false, if they also should be referenced.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="other"/> is null.</exception>
		public void CopyContentFrom(LantavoUser other, bool ignoreId, bool ignoreSecrets, bool ignoreNavigation)
		{
			// This overload rejects null outright, while the mode-based overload returns silently.
			if (other == null)
			{
				throw new ArgumentNullException(@"other");
			}
			// Leaving out the Id makes it possible to copy the content into a new, unsaved user
			// without taking over the source key.
			if (!ignoreId)
			{
				Id = other.Id;
			}
			// string
			DisplayName = other.DisplayName;
			FirstName = other.FirstName;
			LastName = other.LastName;
			Email = other.Email;
			CardNumber = other.CardNumber;
			// bool
			AllowAuthenticateByCard = other.AllowAuthenticateByCard;
			// string
			Sid = other.Sid;
			Language = other.Language;
			// DateTime
			CreatedAt = other.CreatedAt;
			// DateTime?
			DeactivatedAt = other.DeactivatedAt;
			// DateTime?
			DeletedAt = other.DeletedAt;
			// blob
			if (!ignoreSecrets)
			{
				ServerAuthenticationSecret = other.ServerAuthenticationSecret;
				ServerAuthenticationSalt = other.ServerAuthenticationSalt;
				ClientAuthenticationSecret = other.ClientAuthenticationSecret;
				ClientAuthenticationSalt = other.ClientAuthenticationSalt;
			}
			// string (not nullable)
			Password = other.Password;

			if (!ignoreNavigation)
			{
				// Roles are merged into the existing collection by Id rather than replaced. This
				// keeps the collection instance, and the CollectionChanged subscription made in
				// Initialize stays attached to it.
				LantavoNewToolsPortable.UpdateCollectionFrom<LantavoRole>(Roles, other.Roles, LantavoRole.IdComparer);
			}
		}

		/// <summary>
		/// Compares only the internal values and the values referencing foreign keys (no navigation properties) of the other user with this one.
		/// </summary>
		/// <param name="other">The user whose properties should be compared with.</param>
		/// <param name="ignoreId">True, if <see cref="Id"/> should be ignored; false, if it should compared too.</param>
		/// <param name="ignoreSecrets">True, if secrets should be ignored; false, if they also should be compared.</param>
		/// <param name="ignoreNavigation">True, if navigation properties should be ignored; false, if they also should be compared.</param>
		public bool ContentEquals(LantavoUser other, bool ignoreId, bool ignoreSecrets, bool ignoreNavigation)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			// The exact runtime type must match, so a derived instance never equals a base
			// instance even with identical fields.
			if (GetType() != other.GetType())
			{
				return false;
			}
			var result = true;
			if (!ignoreId)
			{
				result = (result && this.Id == other.Id);
			}
			result = (result && (DisplayName == other.DisplayName));
			result = (result && (FirstName == other.FirstName));
			result = (result && (LastName == other.LastName));
			result = (result && (Email == other.Email));
			result = (result && (CardNumber == other.CardNumber));
			result = (result && (AllowAuthenticateByCard == other.AllowAuthenticateByCard));
			result = (result && (Sid == other.Sid));
			result = (result && (Language == other.Language));
			result = (result && (CreatedAt == other.CreatedAt));
			result = (result && (DeactivatedAt == other.DeactivatedAt));
			result = (result && (DeletedAt == other.DeletedAt));
			if (!ignoreSecrets)
			{
				// Byte arrays are compared by content through the helper, not by reference, so
				// equal copies still count as equal.
				result = (result && LantavoNewToolsPortable.ArraysEqual(ServerAuthenticationSecret, other.ServerAuthenticationSecret));
				result = (result && LantavoNewToolsPortable.ArraysEqual(ServerAuthenticationSalt, other.ServerAuthenticationSalt));
				result = (result && LantavoNewToolsPortable.ArraysEqual(ClientAuthenticationSecret, other.ClientAuthenticationSecret));
				result = (result && LantavoNewToolsPortable.ArraysEqual(ClientAuthenticationSalt, other.ClientAuthenticationSalt));
			}
			result = (result && (Password == other.Password));
			// The role comparison is the costly step, so it runs only when all scalar fields
			// already match. Roles are matched by Id only, so changes inside a role do not affect
			// the result.
			if (!ignoreNavigation && result)
			{
				result = LantavoNewToolsPortable.ContentEquals(Roles, other.Roles, LantavoRole.IdComparer);
			}
			return result;
		}

		/// <summary>
		/// Indicates whether a feature is active within this user content (e.g. an active role this user holds).
		/// </summary>
		/// <param name="featureKey">An active key from <see cref="LantavoFeature.Key"/>.</param>
		/// <exception cref="ArgumentException">If <paramref name="featureKey"/> is whitespace.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="featureKey"/> is null.</exception>
		/// <returns>True, if the feature is active; false otherwise.</returns>
		public bool IsKeyActive(string featureKey)
		{
			if (featureKey == null)
			{
				throw new ArgumentNullException(@"featureKey");
			}
			else if (String.IsNullOrWhiteSpace(featureKey))
			{
				throw new ArgumentException(@"Invalid parameter: Empty or it consists exclusively of white-space characters.", @"featureKey");
			}
			// FirstOrDefault returns null for "no match". This works because the collected keys
			// are assumed never null; a null key in the list would be indistinguishable from a
			// miss.
			var result = (GetActiveFeatureKeys().FirstOrDefault(x => x == featureKey) != null);
			return result;
		}

		/// <summary>
		/// Gets a collection of active features by collecting all features within all active roles which in turn are within not only deleted roles.
		/// </summary>
		/// <returns>Collection of features.</returns>
		public IReadOnlyList<string> GetActiveFeatureKeys()
		{
			var result = new List<string>();
			if (Roles != null)
			{
				// A role counts only when it is both not deleted and active. Inside it, only
				// active features count, and each key is added once no matter how many roles grant
				// it. The list keeps first-seen order.
				foreach (var role in Roles.Where(x => (!x.IsDeleted && x.IsActive)))
				{
					if (role.Features != null)
					{
						foreach (var feature in role.Features.Where(x => x.IsActive))
						{
							var featureKey = feature.Key;
							if (result.FirstOrDefault(x => x == featureKey) == null)
							{
								result.Add(featureKey);
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gets a collection of features which this user has.
		/// </summary>
		/// <returns>Collection of features.</returns>
		public IReadOnlyList<LantavoFeature> GetFeatures()
		{
			// Unlike GetActiveFeatureKeys, this ignores role and feature activity and deletion
			// state. Distinct relies on LantavoFeature equality. It throws if a role has null
			// Features.
			var result = Roles.SelectMany(x => x.Features).Distinct().ToList();
			return result;
		}

		/// <summary>
		/// Updates all references of <see cref="Roles"/> of this user choosing the role content of the given roles with the same ID.
		/// Does it only if the ID is found within the given role set which is not null.
		/// </summary>
		/// <param name="clientRoles">The role set to look up for new references.</param>
		public void UpdateRoleReferences(IEnumerable<LantavoRole> clientRoles)
		{
			if (clientRoles != null)
			{
				// Swapping in client instances keeps each position in the list. Each assignment
				// raises a Replace change, which moves the role's PropertyChanged handler from the
				// old instance to the new one.
				for (var roleSetIndex = 0; roleSetIndex < Roles.Count; roleSetIndex++)
				{
					var actualRole = Roles[roleSetIndex];
					var clientRole = clientRoles.FirstOrDefault(x => x.Id == actualRole.Id);
					if (clientRole != null)
					{
						if (!ReferenceEquals(actualRole, clientRole))
						{
							Roles[roleSetIndex] = clientRole;
						}
					}
					else
					{
						// An Id not found among the client roles leaves the existing instance in
						// place and is only traced; nothing is removed.
						LantavoTracer.TraceError("Client role not found for ID={0}!", actualRole.Id);
					}
				}
			}
		}

		#endregion public methods

		#region ILantavoCompareWith<T> implementation

		/// <summary>
		/// Implementation of the <see cref="ILantavoCompareWith{T}"/> interface: Compares by non-null instance first and then by display name (case insensitive).
		/// </summary>
		/// <param name="other">Instance to compare to.</param>
		/// <returns>0, if this == other; 1 if this instance is "higher" as the other one; -1 if this instance is "lower" as the other one.</returns>
		public int CompareWith(LantavoUser other)
		{
			if (other == null)
			{
				return 1;
			}
			// Case is ignored, so "admin" and "Admin" compare as 0 and are therefore Equal.
			return String.Compare(DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase);
		}

		#endregion ILantavoCompareWith<T> implementation
		#region LantavoPasswordAccountingBase

		/// <summary>
		/// Checks whether the password is neither null, empty nor white-space only.
		/// </summary>
		/// <param name="password">The password to be verified.</param>
		/// <returns>True, if valid; false otherwise.</returns>
		public override bool IsValidPassword(string password)
		{
			var result = CheckValidPassword(password);
			return result;
		}

		#endregion LantavoPasswordAccountingBase
		#region common overrides

		/// <summary>
		/// Returns a string that represents this instance.
		/// </summary>
		/// <returns>The display name property for user instances.</returns>
		public override string ToString()
		{
			return DisplayName;
		}

		#endregion common overrides
		#region private methods

		/// <summary>
		/// Checks whether the password is neither null, empty nor white-space only.
		/// </summary>
		/// <param name="password">The password to be verified.</param>
		/// <returns>True, if valid; false otherwise.</returns>
		public static bool CheckValidPassword(string password)
		{
			var result = (!String.IsNullOrWhiteSpace(password));
			return result;
		}

		private void FakeRolesPropertyChanged()
		{
			OnPropertyChanged(RolesPropertyName);
		}

		/// <summary>
		/// The attribute must stay on this method so that the data contract serializer calls it
		/// once deserialization is done.
		/// </summary>
		[OnDeserialized]
		/// <summary>
		/// Invokes the Initialize() method after deserialization.
		/// </summary>
		/// <param name="context">Contect info.</param>
		private void OnDeserializedMethod(StreamingContext context)
		{
			Initialize();
		}

		/// <summary>
		/// Initializes the collections handlers.
		/// </summary>
		private void Initialize()
		{
			// Initialize runs from the constructor and again after deserialization. The serializer
			// may not call the constructor, which would leave the handlers unwired. The collection
			// handlers attach only to the collection present at this moment. If Roles is later
			// replaced through its setter, the new collection and its roles are not watched.
			PropertyChanged += This_PropertyChanged;
			// Reading Roles creates an empty collection when none exists, so this loop and the
			// subscription below never meet null.
			foreach (var role in Roles)
			{
				role.PropertyChanged += Role_PropertyChanged;
			}
			Roles.CollectionChanged += Roles_CollectionChanged;
		}

		/// <summary>
		/// Role handlers are moved as items leave and enter the collection, so a removed role no
		/// longer raises Roles notifications for this user. On Reset, OldItems is null, so handlers
		/// on cleared roles stay attached.
		/// </summary>
		private void Roles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			try
			{
				if (e.OldItems != null)
				{
					foreach (var oldItem in e.OldItems)
					{
						((LantavoRole)oldItem).PropertyChanged -= Role_PropertyChanged;
					}
				}
				if (e.NewItems != null)
				{
					foreach (var oldItem in e.NewItems)
					{
						((LantavoRole)oldItem).PropertyChanged += Role_PropertyChanged;
					}
				}
				// Listeners of Roles are told about membership changes even though the property
				// reference itself did not change.
				FakeRolesPropertyChanged();
			}
			catch (Exception ex)
			{
				LantavoTracer.TraceException(ex);
			}
		}

		/// <summary>
		/// Only a change of a role's display name is passed on as a Roles change; other role
		/// property changes are not forwarded.
		/// </summary>
		private void Role_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				switch (e.PropertyName)
				{
					case DisplayNamePropertyName:
						FakeRolesPropertyChanged();
						break;
				}
			}
			catch (Exception ex)
			{
				LantavoTracer.TraceException(ex);
			}
		}

		/// <summary>
		/// Computed properties raise no notification of their own, so the change of each source
		/// property is turned into one for its dependent property. FullName depends on the names,
		/// IsActive on DeactivatedAt, and IsDeleted on DeletedAt.
		/// </summary>
		private void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				switch (e.PropertyName)
				{
					case LastNamePropertyName:
					case FirstNamePropertyName:
						OnPropertyChanged("FullName");
						break;
					case DeactivatedAtPropertyName:
						OnPropertyChanged(IsActivePropertyName);
						break;
					case DeletedAtPropertyName:
						OnPropertyChanged(IsDeletedPropertyName);
						break;
				}
			}
			catch (Exception ex)
			{
				LantavoTracer.TraceException(ex);
			}
		}

		#endregion private methods
		#region object comparison members

		/// <summary>
		/// Determines whether two <see cref="LantavoUser"/> instances have the same display name (case insensitive).
		/// </summary>
		/// <param name="obj">The instance to compare with the current instance.</param>
		/// <returns>True if <paramref name="obj"/> and this instance have the same display name; false otherwise.</returns>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			if (obj == null)
			{
				return false;
			}
			// A non-null obj of another type becomes null after the cast, and CompareWith returns
			// 1 for null, so such objects never compare equal.
			return (CompareWith(obj as LantavoUser) == 0);
		}

		/// <summary>
		/// Returns the hash value of the <see cref="DisplayName"/> (case insensitive), as Equals compares it.
		/// </summary>
		/// <returns>Generated integer value.</returns>
		public override int GetHashCode()
		{
			return DisplayName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(DisplayName);
		}

		/// <summary>
		/// Implements the operator Equals.
		/// </summary>
		/// <param name="left">Left operand.</param>
		/// <param name="right">Right operand.</param>
		/// <returns>True, if both operands are the same; false otherwise.</returns>
		public static bool operator ==(LantavoUser left, LantavoUser right)
		{
			// A null left operand is handled here first, so null == null is true and null == user
			// is false without calling Equals on null.
			if (!ReferenceEquals(left, null))
			{
				return left.Equals((object)right);
			}
			return ReferenceEquals(right, null);
		}

		/// <summary>
		/// Implements the operator UnEquals.
		/// </summary>
		/// <param name="left">FIrst operand.</param>
		/// <param name="right">Second operand.</param>
		/// <returns>True if left and right are different; false otherwise.</returns>
		public static bool operator !=(LantavoUser left, LantavoUser right)
		{
			return !(left == right);
		}

		#endregion object comparison members

		#region named comparer

		/// <summary>
		/// Returns an <see cref="IEqualityComparer{LantavoUser}"/> instance comparing by the client ID only.
		/// </summary>
		public static readonly IEqualityComparer<LantavoUser> IdComparer = new LantavoTransformationComparer<LantavoUser, int>(item => item.Id);

		#endregion named comparer
	}
}
