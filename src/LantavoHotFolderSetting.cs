using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace De.Lantavo.Common.Model
{
	//=============================================================================================
	/// <summary>
	/// A hot folder attribute.
	/// </summary>
	//=============================================================================================
	[DataContract]
	public class LantavoHotFolderSetting : ILantavoValueEquatable<LantavoHotFolderSetting>, INotifyPropertyChanged
	{
		#region Constants

		/// <summary>
		/// Names passed to PropertyChanged. Password changes are announced under
		/// PasswordPropertyName from the EncryptedPassword setter.
		/// </summary>
		public const string FolderPropertyName = "Folder";
		public const string TemplateNamePropertyName = "TemplateName";
		public const string TemplateIdPropertyName = "TemplateId";
		public const string UsernamePropertyName = "Username";
		public const string PasswordPropertyName = "Password";

		#endregion Constants

		#region Attributes

		private string _folder = String.Empty; // NN

		private string _templateName = String.Empty; // NN

		private Guid _templateId; // Referencing a template (if there is)

		private string _username = String.Empty; // NN

		private string _encryptedPassword = String.Empty; // NN

		#endregion Attributes

		#region Properties

		[DataMember]
		public string Folder
		{
			get
			{
				return _folder;
			}
			set
			{
				// The comparison is ordinal and case-sensitive, so a change that differs only in
				// case is stored and announced.
				if(_folder != value) {

					_folder = value;

					OnPropertyChanged(FolderPropertyName);
				}
			}
		}

		[DataMember]
		public string TemplateName
		{
			get
			{
				return _templateName;
			}
			set
			{
				if(_templateName != value) {

					_templateName = value;

					OnPropertyChanged(TemplateNamePropertyName);
				}
			}
		}

		[DataMember]
		public Guid TemplateId
		{
			get
			{
				return _templateId;
			}
			set
			{
				if(_templateId != value) {

					_templateId = value;

					OnPropertyChanged(TemplateIdPropertyName);
				}
			}
		}


		[DataMember]
		public string Username
		{
			get
			{
				return _username;
			}
			set
			{
				if(_username != value) {

					_username = value;

					OnPropertyChanged(UsernamePropertyName);
				}
			}
		}

		/// <summary>
		/// Password has no DataMember, so only the encrypted form is serialized. Every read
		/// decrypts and every write encrypts, so no field holds the plain text.
		/// </summary>
		public string Password
		{
			get
			{
				return _encryptedPassword.SimpleDecrypt();
			}
			set
			{
				EncryptedPassword = value.SimpleEncrypt();
			}
		}

		/// <summary>
		/// Private but serialized. A change raises PropertyChanged with "Password", not
		/// "EncryptedPassword".
		/// </summary>
		[DataMember]
		private string EncryptedPassword
		{
			get
			{
				return _encryptedPassword;
			}
			set
			{
				if(_encryptedPassword != value) {

					_encryptedPassword = value;

					OnPropertyChanged(PasswordPropertyName);
				}
			}
		}

		#endregion Properties

		#region Construction

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		//-----------------------------------------------------------------------------------------
		public LantavoHotFolderSetting()
		{
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Copy constructor.
		/// </summary>
		//-----------------------------------------------------------------------------------------
		public LantavoHotFolderSetting(LantavoHotFolderSetting hotFolderSetting)
		{
			if(hotFolderSetting == null)
				throw new ArgumentNullException("hotFolderSetting");

			// Fields are copied directly. No PropertyChanged is raised, and the encrypted password
			// is taken as is, without a decrypt/encrypt round trip.
			_folder = hotFolderSetting._folder;
			_templateName = hotFolderSetting._templateName;
			_templateId = hotFolderSetting._templateId;
			_username = hotFolderSetting._username;
			_encryptedPassword = hotFolderSetting._encryptedPassword;
		}

		#endregion Construction

		#region Public Methods

		//-----------------------------------------------------------------------------------------
		/// <summary>Check, if hot folder is valid.</summary>
		//-----------------------------------------------------------------------------------------
		public Boolean IsValid()
		{
			// Only Folder is required: null, empty or whitespace-only makes the setting invalid.
			// Template, user and password may be empty.
			return !String.IsNullOrWhiteSpace(_folder);
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Content-based comparison. Value-comparison is applied to the properties which identify the content.
		/// </summary>
		/// <param name="other">A LantavoHotFolder object that is to be compared with/against
		/// this instance.</param>
		/// <returns>true if all properties except those above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public bool ContentEquals(LantavoHotFolderSetting other)
		{
			if(((object) other) == null) // Not equal if other is null
				return false;

			if(ReferenceEquals(this, other)) // Equal if the references are equal
				return true;

			if(GetType() != other.GetType()) // Equal if both are of the same type
				return false;

			if(Folder != other.Folder)
				return false;

			if(TemplateName != other.TemplateName)
				return false;

			if(TemplateId != other.TemplateId)
				return false;

			if(Username != other.Username)
				return false;

			// Compares decrypted passwords, not the stored encrypted strings.
			if(Password != other.Password)
				return false;

			// Not to be included: Id, ModificationDate of others

			return true;
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Copies all properties from the specified source entry.
		/// </summary>
		/// <param name="source">Specifies the source from which to copy poperties.</param>
		//-----------------------------------------------------------------------------------------
		public void CopyContent(LantavoHotFolderSetting source)
		{
			if(source == null)
				throw new ArgumentNullException("source");

			// Goes through the setters, so each value that differs raises its own PropertyChanged.
			// The password is decrypted from the source and encrypted again here.
			Folder = source.Folder;
			TemplateName = source.TemplateName;
			TemplateId = source.TemplateId;
			Username = source.Username;
			Password = source.Password;
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Debug output.
		/// </summary>
		/// <param name="prefix">Prefixing string.</param>
		//-----------------------------------------------------------------------------------------
		public void TraceInfo(String prefix)
		{
			LantavoTracer.TraceInfo(prefix + "Folder       = {0}", Folder);
			LantavoTracer.TraceInfo(prefix + "TemplateName = {0}", TemplateName);
			LantavoTracer.TraceInfo(prefix + "TemplateId   = {0}", TemplateId);
			// Null and empty are distinct states: a null Username is traced as "current user". The
			// trace never writes the password value, only whether one is set.
			LantavoTracer.TraceInfo(prefix + "Username     = {0}", Username == null ? "current user" : Username);
			LantavoTracer.TraceInfo(prefix + "Password     = {0}", Password == null ? "current password" : String.IsNullOrEmpty(Password) ? "no password set" : "password set");
		}

		#endregion Public Methods

		#region ILantavoValueEquatable<LantavoHotFolderSetting> Members

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Value-based comparison.
		/// </summary>
		/// <param name="other">A LantavoHotFolderSetting object that is to be compared with/against
		/// this instance.</param>
		/// <param name="ignoreId">If true, IDs, creation and modification timestamps are ignored in
		/// comparisons.</param>
		/// <returns>true if all properties except those listed above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public bool ValueEquals(LantavoHotFolderSetting other, bool ignoreId)
		{
			// ignoreId has no effect because this type holds no ID, so value equality and content
			// equality are the same.
			return ContentEquals(other);
		}

		#endregion ILantavoValueEquatable<LantavoHotFolderSetting> Members

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		internal void OnPropertyChanged(string property)
		{
			if(this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(property));
		}
		
		#endregion INotifyPropertyChanged Members
	}
}
