using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace De.Lantavo.Common.Model
{
	//=============================================================================================
	/// <summary>LANTAVO hot folder setter entries.</summary>
	//=============================================================================================
	[DataContract]
	public class LantavoHotFolderPreset : LantavoListEntry<LantavoHotFolderPreset, LantavoHotFolderPresetIconKey>
	{
		#region Constants

		/// <summary>
		/// Property name raised through PropertyChanged when Setting is assigned.
		/// </summary>
		public const string SettingPropertyName = "Setting";

		#endregion Constants

		#region Attributes

		private LantavoHotFolderSetting _setting;

		#endregion Attributes

		#region Properties

		[DataMember]
		public LantavoHotFolderSetting Setting
		{
			get
			{
				return _setting;
			}
			set
			{
				// Null is ignored without error, so Setting stays non-null once the constructor
				// has set it. Any non-null assignment raises PropertyChanged, even when it is the
				// same instance.
				if(value != null) {

					_setting = value;

					OnPropertyChanged(SettingPropertyName);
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
		public LantavoHotFolderPreset()
		{
			// Assigned to the field directly, so construction raises no PropertyChanged.
			_setting = new LantavoHotFolderSetting();
		}

		#endregion Construction

		#region ILantavoValueEquatable<LantavoHotFolderPreset> Members

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Value-based comparison.
		/// </summary>
		/// <param name="other">A LantavoHotFolderPreset object that is to be compared with/against
		/// this instance.</param>
		/// <param name="ignoreId">If true, IDs, creation and modification timestamps are ignored in
		/// comparisons.</param>
		/// <param name="ignoreIsActive">If true, IsActive is ignored in
		/// comparisons.</param>
		/// <returns>true if all properties except those listed above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool ValueEquals(LantavoHotFolderPreset other, bool ignoreId, bool ignoreIsActive)
		{
			if(!ValueEqualsBase(other, ignoreId, ignoreIsActive))
				return false;

			// ignoreId is forwarded but has no effect there, because
			// LantavoHotFolderSetting.ValueEquals is just ContentEquals.
			if(!Setting.ValueEquals(other.Setting, ignoreId))
				return false;

			return true;
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Content-based comparison. Value-comparison is applied to the properties which identify the content.
		/// </summary>
		/// <param name="other">A LantavoHotFolderPreset object that is to be compared with/against
		/// this instance.</param>
		/// <returns>true if all properties except those above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool ContentEquals(LantavoHotFolderPreset other)
		{
			if(((object) other) == null) // Not equal if other is null
				return false;

			if(ReferenceEquals(this, other)) // Equal if the references are equal
				return true;

			if(GetType() != other.GetType()) // Equal if both are of the same type
				return false;

			if(!Setting.ContentEquals(other.Setting))
				return false;

			// Not to be included: Id, ModificationDate of others

			return true;
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Copies all properties from the source except Id, CreationDate and LastModificationDate.
		/// </summary>
		/// <param name="sourceEntry">Specifies the source from which to copy properties.</param>
		/// <param name="ignoreId">Specifies whether or not to ignore the ID.</param>
		/// <returns>true if properties were copied, or false if the source entry was identical to this instance.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool CopyContentFrom(LantavoHotFolderPreset sourceEntry, bool ignoreId)
		{
			if(!CopyContentFromBase(sourceEntry, ignoreId))
				return false;

			// Values are copied into the existing Setting instance, so references to it stay
			// valid. Change notifications come from the setting itself, not as a "Setting" change
			// on this preset.
			Setting.CopyContent(sourceEntry.Setting);

			return true;
		}

		#endregion ILantavoValueEquatable<LantavoHotFolderPreset> Members
	}
}
