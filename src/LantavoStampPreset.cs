using De.Lantavo.Common;

using System;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model {
	/// <summary>
	/// Defines a stamp preset that can be applied to a scan job.
	/// </summary>
	[DataContract]
	public class LantavoStampPreset : LantavoListEntry<LantavoStampPreset, LantavoStampPresetIconKey> {
		/// <summary>
		/// Gets the <see cref="LantavoStampSetting"/> setting of the current <see cref="LantavoStampPreset"/>.
		/// </summary>
		[DataMember]
		public LantavoStampSetting Setting { get; private set; } = new LantavoStampSetting();

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoStampPreset"/> class.
		/// </summary>
		public LantavoStampPreset() {
			//for DataContract de/serialization only
			this.TagType = LantavoTagType.User;
		}

		/// <summary>
		/// Returns a value that indicates whether the current <see cref="LantavoStampPreset"/> instance
		/// has the same data values as the <paramref name="other"/> object.
		/// </summary>
		/// <param name="other">
		/// Another object of the type <see cref="LantavoStampPreset"/> to compare to.
		/// </param>
		/// <param name="ignoreId">
		/// Specifies whether <see cref="LantavoListEntry.IdNull"/> is ignored.
		/// </param>
		/// <param name="ignoreIsActive">
		/// Specifies whether <see cref="LantavoListEntry.IsActive"/> is ignored.
		/// </param>
		/// <returns>
		/// true if both objects have the same data values; otherwise, false.
		/// </returns>
		public override Boolean ValueEquals(LantavoStampPreset other, Boolean ignoreId, Boolean ignoreIsActive) {
			// The base check must come first; it is assumed to reject a null other before Setting
			// is dereferenced.
			if (!this.ValueEqualsBase(other, ignoreId, ignoreIsActive)) {
				return false;
			}

			if (!Setting.ValueEquals(other.Setting, ignoreId)) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Determines whether the specified object is equal to the current object, not considering
		/// the <see cref="ILantavoListEntry.PresetId"/>, <see cref="ILantavoListEntry.Name"/>,
		/// <see cref="ILantavoListEntry.Description"/> and <see cref="ILantavoListEntry.IsActive"/>
		/// properties.
		/// </summary>
		/// <remarks>
		/// This method serves as a special implementation of <see cref="IEquatable{T}"/> ignoring
		/// specific properties. The <see cref="ILantavoListEntry.PresetId"/>,
		/// <see cref="ILantavoListEntry.Name"/>, <see cref="ILantavoListEntry.Description"/> and
		/// <see cref="ILantavoListEntry.IsActive"/> properties are not considered to make it possible
		/// to create a similar preset under a different name.
		/// </remarks>
		public override Boolean ContentEquals(LantavoStampPreset other) {
			if (other is null) {
				return false;
			}

			if (ReferenceEquals(this, other)) {
				return true;
			}

			if (this.GetType() != other.GetType()) {
				return false;
			}

			// Only Setting is compared, so presets differing just in name, ID, description or
			// activity count as equal in content.
			if (!Setting.ContentEquals(other.Setting)) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copies the values of the properties of the <paramref name="sourceEntry"/> instance to
		/// the current instance.
		/// </summary>
		/// <param name="sourceEntry">
		/// The <see cref="LantavoStampPreset"/> instance to copy from.
		/// </param>
		/// <param name="ignoreId">
		/// Specifies whether <see cref="LantavoListEntry.IdNull"/> is ignored.
		/// </param>
		/// <returns>
		/// true if the content of the <paramref name="sourceEntry"/> instance were successfully copied;
		/// otherwise, false.
		/// </returns>
		public override Boolean CopyContentFrom(LantavoStampPreset sourceEntry, Boolean ignoreId) {
			if (!this.CopyContentFromBase(sourceEntry, ignoreId)) {
				return false;
			}

			// Updates the existing Setting instance instead of replacing it, so the Setting
			// reference stays stable for observers.
			Setting.UpdateFrom(sourceEntry.Setting);

			return true;
		}
	}
}
