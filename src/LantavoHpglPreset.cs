using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace De.Lantavo.Common.Model
{
	//=============================================================================================
	/// <summary>
	/// Class LantavoHpglPreset.
	/// </summary>
	//=============================================================================================
	[DataContract]
	public class LantavoHpglPreset : LantavoListEntry<LantavoHpglPreset, LantavoHpglPresetIconKey>
	{
		#region Constants

		public const string SettingPropertyName = "Setting";

		#endregion Constants

		#region Attributes

		private LantavoHpglSetting _setting;

		#endregion Attributes

		#region Properties

		[DataMember]
		public LantavoHpglSetting Setting
		{
			get 
			{ 
				return _setting; 
			}
			// Private, so only the constructor and the serializer assign it. Null is ignored, and
			// any non-null assignment raises PropertyChanged.
			private set 
			{
				if(value != null) {

					_setting = value;

					OnPropertyChanged(SettingPropertyName);
				}
			}
		}

		#endregion Properties

		#region Construction

		//-----------------------------------------------------------------------------------------
		/// <summary>Default constructor.</summary>
		//-----------------------------------------------------------------------------------------
		public LantavoHpglPreset()
		{
			// Unlike LantavoHotFolderPreset, this goes through the setter, so construction raises
			// PropertyChanged for Setting.
			Setting = new LantavoHpglSetting();
		}

		#endregion Construction

		#region ILantavoValueEquatable<LantavoHpglPreset> Members

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Value-based comparison.
		/// </summary>
		/// <param name="other">A LantavoHpglPreset object that is to be compared with/against
		/// this instance.</param>
		/// <param name="ignoreId">If true, IDs, creation and modification timestamps are ignored in
		/// comparisons.</param>
		/// <param name="ignoreIsActive">If true, IsActive is ignored in
		/// comparisons.</param>
		/// <returns>true if all properties except those listed above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool ValueEquals(LantavoHpglPreset other, bool ignoreId, bool ignoreIsActive)
		{
			if(!ValueEqualsBase(other, ignoreId, ignoreIsActive))
				return false;

			// ignoreId is passed through to the setting's own comparison.
			if(!Setting.ValueEquals(other.Setting, ignoreId))
				return false;

			return true;
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Content-based comparison. Value-comparison is applied to the properties which identify the content.
		/// </summary>
		/// <param name="other">A LantavoHpglPreset object that is to be compared with/against
		/// this instance.</param>
		/// <returns>true if all properties except those above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool ContentEquals(LantavoHpglPreset other)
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
		public override bool CopyContentFrom(LantavoHpglPreset sourceEntry, bool ignoreId)
		{
			if(!CopyContentFromBase(sourceEntry, ignoreId))
				return false;

			// Copies into the existing Setting instance. The reference never changes here because
			// the setter is private.
			Setting.CopyContentFrom(sourceEntry.Setting);

			return true;
		}

		#endregion

		#region Auxiliary Methods

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Transfers the settings of this preset to an LantavoUnitaryHpglSetting object.
		/// </summary>
		/// <param name="unitaryHpglSetting">Specifies the destination LantavoUnitaryHpglSetting object to
		/// which to transfer the settings.</param>
		//-----------------------------------------------------------------------------------------
		public void ApplySettingTo(LantavoUnitaryHpglSetting unitaryHpglSetting)
		{
			// The preset's Setting is the source and the argument is the destination. A null
			// destination throws before anything is updated.
			if(unitaryHpglSetting == null)
				throw new ArgumentNullException("unitaryHpglSetting");

			unitaryHpglSetting.Update(Setting);
		}

		#endregion

		//-----------------------------------------------------------------------------------------
		/// <summary>Returns the display name of this preset.</summary>
		/// <returns>String representation of the configuration object.</returns>
		//-----------------------------------------------------------------------------------------
		public override String ToString()
		{
			// Returns DisplayName alone, without the base.ToString() details that
			// LantavoFontEntry appends.
			return DisplayName;
		}
	}
}
