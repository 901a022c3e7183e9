using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace De.Lantavo.Common.Model
{
	//=========================================================================================
	/// <summary>
	/// Implements LANTAVO stock image entries.
	/// </summary>
	//=========================================================================================
	[DataContract]
	public class LantavoImageEntry : LantavoListEntry<LantavoImageEntry, LantavoImageEntryIconKey>
	{
		#region Constants

		public const string RelativeFileNamePropertyName = "RelativeFileName";
		/// <summary>
		/// Starts as null rather than empty. String.Compare treats two nulls as equal and null as
		/// less than any string.
		/// </summary>
		private string _relativeFileName;

		public const string ImageWidthPropertyName = "ImageWidth";
		private double _imageWidth;

		public const string ImageHeightPropertyName = "ImageHeight";
		private double _imageHeight;
		#endregion Constants

		#region Properties

		[DataMember]
		public string RelativeFileName
		{
			get
			{
				return _relativeFileName;
			}
			set
			{
				// This check is ordinal and case-sensitive, while the equality methods ignore
				// case. A rename that only changes case is stored and announced, yet ContentEquals
				// still reports the entries equal.
				if (_relativeFileName != value)
				{
					_relativeFileName = value;

					OnPropertyChanged(RelativeFileNamePropertyName);
				}
			}
		}

		[DataMember]
		public double ImageWidth
		{
			get
			{
				return _imageWidth;
			}
			set
			{
				// Exact double comparison, so any difference, however small, raises
				// PropertyChanged.
				if (_imageWidth != value)
				{
					_imageWidth = value;

					OnPropertyChanged(ImageWidthPropertyName);
				}
			}
		}

		[DataMember]
		public double ImageHeight
		{
			get
			{
				return _imageHeight;
			}
			set
			{
				if (_imageHeight != value)
				{
					_imageHeight = value;

					OnPropertyChanged(ImageHeightPropertyName);
				}
			}
		}

		#endregion Properties

		#region Construction

		//-----------------------------------------------------------------------------------------
		/// <summary>Default constructor.</summary>
		//-----------------------------------------------------------------------------------------
		public LantavoImageEntry()
		{
			TagType = LantavoTagType.IMAGE;
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Constructor, copies from another LantavoImageEntry object.
		/// </summary>
		//-----------------------------------------------------------------------------------------
		public LantavoImageEntry (LantavoImageEntry sourceEntry)
		{
			// The cast to object makes this a reference test even if == is overloaded for the
			// entry type.
			if (((object) sourceEntry) == null)
				throw new ArgumentNullException(nameof(sourceEntry));

			// The image fields are copied only when CopyContentFromBase returns true; otherwise
			// they keep their defaults. ignoreId is false, so the ID is not ignored.
			CopyContentFrom(sourceEntry, false);
		}

		#endregion Construction

		#region ILantavoValueEquatable<LantavoImageEntry> Members

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Value-based comparison.
		/// </summary>
		/// <param name="other">A LantavoImageEntry object that is to be compared with/against
		/// this instance.</param>
		/// <param name="ignoreId">If true, IDs, creation and modification timestamps are ignored in
		/// comparisons.</param>
		/// <param name="ignoreIsActive">if true, the IsActive property is ignored in
		/// comparisons.</param>
		/// <returns>true if all properties except those listed above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool ValueEquals(LantavoImageEntry other, bool ignoreId, bool ignoreIsActive)
		{
			if (!ValueEqualsBase(other, ignoreId, ignoreIsActive))
				return false;

			if (String.Compare(DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase) != 0)
				return false;

			if (String.Compare(RelativeFileName, other.RelativeFileName, StringComparison.OrdinalIgnoreCase) != 0)
				return false;

			// Exact double equality: 0.1 + 0.2 and 0.3 count as different, and a NaN width makes
			// this check fail.
			if (ImageWidth != other.ImageWidth)
				return false;

			if (ImageHeight != other.ImageHeight)
				return false;

			return true;
		}

		//-----------------------------------------------------------------------------------------
		/// <summary>
		/// Content-based comparison. Value-comparison is applied to the properties which identify the content.
		/// </summary>
		/// <param name="other">A LantavoImageEntry object that is to be compared with/against
		/// this instance.</param>
		/// <returns>true if all properties except those above have the same values.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool ContentEquals(LantavoImageEntry other)
		{
			if (((object) other) == null) // Not equal if other is null
				return false;

			if (ReferenceEquals(this, other)) // Equal if the references are equal
				return true;

			if (GetType() != other.GetType()) // Equal if both are of the same type
				return false;

			// Only DisplayName, RelativeFileName, width and height decide the result. Nothing from
			// ValueEqualsBase is checked here.
			if (String.Compare(DisplayName, other.DisplayName, StringComparison.OrdinalIgnoreCase) != 0)
				return false;

			if (String.Compare(RelativeFileName, other.RelativeFileName, StringComparison.OrdinalIgnoreCase) != 0)
				return false;

			if (ImageWidth != other.ImageWidth)
				return false;

			if (ImageHeight != other.ImageHeight)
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
		/// <returns>bool true if properties have been copied, or false if nothing has been copied.</returns>
		//-----------------------------------------------------------------------------------------
		public override bool CopyContentFrom(LantavoImageEntry sourceEntry, bool ignoreId)
		{
			if (!CopyContentFromBase(sourceEntry, ignoreId))
				return false;

			// Each setter raises PropertyChanged only for values that differ.
			RelativeFileName = sourceEntry.RelativeFileName;
			ImageHeight = sourceEntry.ImageHeight;
			ImageWidth = sourceEntry.ImageWidth;

			return true;
		}
		#endregion
	}
}
