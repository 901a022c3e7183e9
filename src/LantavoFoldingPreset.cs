/*
 * Holds a folding preset as a list entry with two flags, each raising a property change only when
 * its value differs, and an ordered list of roll width mappings. Value equality adds both flags
 * and the mappings to the base entry comparison, while content equality compares them without the
 * base fields. Copying replaces the mappings with new objects built from the source's.
 */
using De.Lantavo.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
	/// <summary>
	/// Class representing a LantavoFoldingPreset
	/// </summary>
	[DataContract]
	public class LantavoFoldingPreset : LantavoListEntry<LantavoFoldingPreset, LantavoFoldingPresetIconKey>
	{
		// 'Public Constants'

		public const string DoFoldingPropertyName = "DoFolding";
		public const string UseLegendPositionPropertyName = "UseLegendPosition";

		// 'Private Member Variables'

		private bool _doFolding = false;
		private bool _useLegendPosition = false;
		private List<LantavoRollWidthMapping> _rollWidthMappings;

		/// <summary>
		/// True to apply folding
		/// </summary>
		[DataMember]
		public bool DoFolding
		{
			get { return _doFolding; }
			set
			{
				if (!_doFolding.Equals(value))
				{
					_doFolding = value;

					OnPropertyChanged(DoFoldingPropertyName);
				}
			}
		}

		/// <summary>
		/// True to use the legend position
		/// </summary>
		[DataMember]
		public bool UseLegendPosition
		{
			get { return _useLegendPosition; }
			set
			{
				if (!_useLegendPosition.Equals(value))
				{
					_useLegendPosition = value;

					OnPropertyChanged(UseLegendPositionPropertyName);
				}
			}
		}

		/// <summary>
		/// Collection of roll width mappings
		/// </summary>
		[DataMember]
		public ICollection<LantavoRollWidthMapping> RollWidthMappings
		{

			get { return _rollWidthMappings; }
			private set
			{
				// Stores a fresh list holding the given items, so the passed collection itself is
				// never kept.
				_rollWidthMappings = new List<LantavoRollWidthMapping>();
				_rollWidthMappings.AddRange(value);
			}
		}

		/// <summary>
		/// C'tor
		/// </summary>
		public LantavoFoldingPreset()
		{
			_rollWidthMappings = new List<LantavoRollWidthMapping>();
			// A new preset starts with both flags false, no mappings and the default icon key.
			IconKey = LantavoFoldingPresetIconKey.Default;
		}

		/// <summary>
		/// Checks for semantical equality
		/// </summary>
		/// <param name="other">the other instance</param>
		/// <param name="ignoreId">ignore id in comparison</param>
		/// <param name="ignoreIsActive">ignore IsActive in comparison</param>
		/// <returns>true if equal</returns>
		public override bool ValueEquals(LantavoFoldingPreset other, bool ignoreId, bool ignoreIsActive)
		{
			var isEqual = ValueEqualsBase(other, ignoreId, ignoreIsActive);
			isEqual = isEqual && UseLegendPosition.Equals(other.UseLegendPosition);
			isEqual = isEqual && DoFolding.Equals(other.DoFolding);

			// Mappings are compared by position, so the same mappings in another order are
			// unequal, e.g. [A, B] against [B, A]. Checking the count first keeps the index within
			// both arrays.
			isEqual = isEqual && (RollWidthMappings.Count == other.RollWidthMappings.Count);
			if (isEqual)
			{
				var rwm = RollWidthMappings.ToArray();
				var otherRwm = other.RollWidthMappings.ToArray();
				for (int i = 0; i < RollWidthMappings.Count; i++)
				{
					var r1 = rwm[i];
					var r2 = otherRwm[i];
					// The loop stops at the first pair whose content differs.
					isEqual = isEqual && r1.IsEqualContent(r2);

					if (!isEqual) { break; }
				}
			}

			return isEqual;
		}


		/// <summary>
		/// Compare two LantavoFoldingPreset content for semantical equality
		/// </summary>
		/// <param name="other">the other LantavoFoldingPreset instance</param>
		/// <returns>true on equal content</returns>
		public override bool ContentEquals(LantavoFoldingPreset other)
		{
			if (other == null) { return false; }
			if (ReferenceEquals(this, other)) { return true; }

			// ValueEqualsBase is not called here, so the base entry fields take no part. The
			// runtime types must match, so an instance of a derived type never equals a plain
			// preset.
			var isEqual = base.GetType().Equals(other.GetType());
			isEqual = isEqual && UseLegendPosition.Equals(other.UseLegendPosition);
			isEqual = isEqual && DoFolding.Equals(other.DoFolding);

			isEqual = isEqual && RollWidthMappings.Count.Equals(other.RollWidthMappings.Count);
			if (isEqual)
			{
				var rwm = RollWidthMappings.ToArray();
				var otherRwm = other.RollWidthMappings.ToArray();
				for (int i = 0; i < RollWidthMappings.Count; i++)
				{
					var r1 = rwm[i];
					var r2 = otherRwm[i];
					isEqual = isEqual && r1.IsEqualContent(r2);

					if (!isEqual) { break; }
				}
			}

			return isEqual;
		}

		public override bool CopyContentFrom(LantavoFoldingPreset sourceEntry, bool ignoreId)
		{
			if (!CopyContentFromBase(sourceEntry, ignoreId)) { return false; }

			// Copying from itself is skipped because clearing its own list first would empty the
			// source being iterated.
			if (!object.ReferenceEquals(sourceEntry, this))
			{
				UseLegendPosition = sourceEntry.UseLegendPosition;
				DoFolding = sourceEntry.DoFolding;

				RollWidthMappings.Clear();
				foreach (var mapping in sourceEntry.RollWidthMappings)
				{
					// Each mapping is rebuilt from the source one, so the two presets do not share
					// mapping objects.
					RollWidthMappings.Add(new LantavoRollWidthMapping(mapping));
				}
			}

			return true;
		}
	}
}
