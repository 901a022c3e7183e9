/*
 * Keeps a private snapshot of the last scaling and placement inputs given to the provider, so the
 * job area can tell whether a new calculation is needed. The public IsValid first screens the
 * provider state. The public UpdateBackup then compares every input with the snapshot; on any
 * difference it writes the new values into instances the snapshot owns and reports true. Panel
 * settings are tracked apart from the other inputs, and a change in either kind makes the result
 * true.
 */
using System;
using System.Linq;

namespace De.Lantavo.Common.Model
{
	public partial class LantavoJobArea
	{
		private class LantavoScalingPlacementBackup
		{
			/// <summary>
			/// The setting, size and list members are never reassigned; they are filled in place,
			/// so the snapshot keeps its own instances instead of holding the provider's.
			/// </summary>
			private LantavoScalingSetting ScalingSetting { get; } = new LantavoScalingSetting();

			private LantavoPlacementSetting PlacementSetting { get; } = new LantavoPlacementSetting();

			private LantavoMillimeterSize OriginalSize { get; } = new LantavoMillimeterSize();

			private System.Collections.Generic.List<LantavoMillimeterSize> CurrentMediaSizes { get; } = new System.Collections.Generic.List<LantavoMillimeterSize>();

			private LantavoRotation Rotation { get; set; } = LantavoRotation.Undefined;

			private LantavoMirroring Mirroring { get; set; } = LantavoMirroring.Undefined;

			private LantavoAnchorRoll AnchorPrinter { get; set; } = LantavoAnchorRoll.Undefined;

			private LantavoAutoRotation Autorotation { get; set; } = LantavoAutoRotation.Undefined;

			private LantavoPanelSetting PanelSetting { get; } = new LantavoPanelSetting();

			/// <summary>
			/// No initializer, so this starts at the enum's zero value until the first update.
			/// </summary>
			private LantavoCorner LegendLocation { get; set; }

			private LantavoFoldingPreset FoldingPreset { get; set; } = null;

			/// <summary>
			/// Rotation must be something other than Undefined, Left or Right, and mirroring
			/// something other than Undefined, Horizontal or Vertical. Anchor roll and
			/// auto-rotation only need to be defined. A null setting, size or list fails the check,
			/// and so does a setting whose own IsValid returns false.
			/// </summary>
			private static bool IsValid(LantavoScalingSetting scalingSetting, LantavoPlacementSetting placementSetting, LantavoMillimeterSize originalSize, System.Collections.Generic.IEnumerable<LantavoMillimeterSize> currentMediaSizeList, LantavoRotation rotation, LantavoMirroring mirroring, LantavoAnchorRoll anchorPrinter, LantavoAutoRotation autorotation)
			{
				return
					(scalingSetting != null) && scalingSetting.IsValid() &&
					(placementSetting != null) && placementSetting.IsValid() &&
					(originalSize != null) &&
					(currentMediaSizeList != null) &&
					(rotation != LantavoRotation.Undefined) && (rotation != LantavoRotation.Left) && (rotation != LantavoRotation.Right) &&
					(mirroring != LantavoMirroring.Undefined) && (mirroring != LantavoMirroring.Horizontal) && (mirroring != LantavoMirroring.Vertical) &&
					(anchorPrinter != LantavoAnchorRoll.Undefined) &&
					(autorotation != LantavoAutoRotation.Undefined);
			}

			private bool UpdateBackup(LantavoScalingSetting scalingSetting, LantavoPlacementSetting placementSetting, LantavoMillimeterSize originalSize, System.Collections.Generic.IEnumerable<LantavoMillimeterSize> currentMediaSizeList, LantavoRotation rotation, LantavoMirroring mirroring, LantavoAnchorRoll anchorPrinter, LantavoAutoRotation autorotation, LantavoFoldingPreset foldingPreset, LantavoCorner legendLocation)
			{
				// Reports no change only when every input matches. List entries are compared with
				// ValueEquals(…, false) while the original size uses true. The folding preset is
				// compared by reference, so a different preset object with equal content still
				// counts as a change.
				if (
					LantavoScalingPlacementProvider.ContentEquals(ScalingSetting, scalingSetting, PlacementSetting, placementSetting) &&
					(OriginalSize.ValueEquals(originalSize, true)) &&
					IsSameList(CurrentMediaSizes, currentMediaSizeList) &&
					(Rotation == rotation) &&
					(Mirroring == mirroring) &&
					(AnchorPrinter == anchorPrinter) &&
					(Autorotation == autorotation) &&
					(LegendLocation == legendLocation) &&
					object.ReferenceEquals(FoldingPreset, foldingPreset))
				{
					return false;
				}
				else
				{
					// On a change the values go into the snapshot's existing objects rather than
					// replacing them with the caller's references; only the folding preset is kept
					// as the caller's reference.
					ScalingSetting.CopyContent(scalingSetting);
					PlacementSetting.CopyContent(placementSetting);
					OriginalSize.CopyContent(originalSize);
					CopyContentList(currentMediaSizeList, CurrentMediaSizes);
					Rotation = rotation;
					Mirroring = mirroring;
					AnchorPrinter = anchorPrinter;
					Autorotation = autorotation;
					LegendLocation = legendLocation;
					FoldingPreset = foldingPreset;

					return true;
				}
			}

			/// <summary>
			/// Returns false when the panel setting matches the snapshot; otherwise it updates the
			/// snapshot from it and returns true.
			/// </summary>
			private bool UpdateBackupPanelSetting(LantavoPanelSetting panelSetting)
			{
				if (panelSetting.ContentEquals(PanelSetting))
				{
					return false;
				}

				PanelSetting.UpdateFrom(panelSetting);
				return true;
			}

			/// <summary>
			/// Equal means the same count and pairwise ValueEquals in the same order, so [A, B] and
			/// [B, A] differ. Example: two lists of length 2 whose second sizes differ pass the
			/// count test (2 == 2), then the loop breaks at i = 1 with false. Passing the same
			/// instance for both lists throws instead of returning true.
			/// </summary>
			private static bool IsSameList(System.Collections.Generic.IEnumerable<LantavoMillimeterSize> list1, System.Collections.Generic.IEnumerable<LantavoMillimeterSize> list2)
			{
				if (list1 == null)
				{
					throw new ArgumentNullException("list1");
				}

				if (list2 == null)
				{
					throw new ArgumentNullException("list2");
				}

				if (object.ReferenceEquals(list1, list2))
				{
					throw new ArgumentException("Lists of identical reference not valid.");
				}

				bool result;
				if (list1.Count() != list2.Count())
				{
					result = false;
				}
				else
				{
					result = true;

					for (int i = 0; i < list1.Count(); i++)
					{
						if (!list1.ElementAt(i).ValueEquals(list2.ElementAt(i), false))
						{
							result = false;
							break;
						}
					}
				}

				return result;
			}

			private static void CopyContentList(System.Collections.Generic.IEnumerable<LantavoMillimeterSize> sourceList, System.Collections.Generic.List<LantavoMillimeterSize> destinationList)
			{
				if (sourceList == null)
				{
					throw new ArgumentNullException("sourceList");
				}

				if (destinationList == null)
				{
					throw new ArgumentNullException("destinationList");
				}

				if (object.ReferenceEquals(sourceList, destinationList))
				{
					throw new ArgumentException("Lists of identical reference not valid.");
				}

				// The destination is rebuilt only when the contents differ. Each entry becomes a
				// new LantavoMillimeterSize built from the source entry, so the destination holds
				// none of the source's instances.
				if (!IsSameList(sourceList, destinationList))
				{
					destinationList.Clear();
					foreach (LantavoMillimeterSize size in sourceList)
					{
						LantavoMillimeterSize copySize = new LantavoMillimeterSize(size);
						destinationList.Add(copySize);
					}
				}
			}

			/// <summary>
			/// Unpacks the provider's current inputs and applies the private check. Null arguments
			/// throw even though the panel setting takes no part in the check.
			/// </summary>
			public static bool IsValid(LantavoScalingPlacementSuperProvider scalingPlacementProvider, LantavoPanelSetting panelSetting)
			{
				if (scalingPlacementProvider == null)
				{
					throw new ArgumentNullException("scalingPlacementProvider");
				}
				if (panelSetting == null)
				{
					throw new ArgumentNullException("panelSetting");
				}
				return IsValid(scalingPlacementProvider.ScalingSetting, scalingPlacementProvider.PlacementSetting, scalingPlacementProvider.OriginalSize, scalingPlacementProvider.CurrentMediaSizes, scalingPlacementProvider.CurrentRotation, scalingPlacementProvider.CurrentMirroring, scalingPlacementProvider.CurrentDefaultAnchorRoll, scalingPlacementProvider.CurrentAutorotation);
			}

			public bool UpdateBackup(LantavoScalingPlacementSuperProvider scalingPlacementProvider, LantavoPanelSetting panelSetting)
			{
				if (scalingPlacementProvider == null)
				{
					throw new ArgumentNullException("scalingPlacementProvider");
				}
				if (panelSetting == null)
				{
					throw new ArgumentNullException("panelSetting");
				}
				// The non-short-circuit | makes UpdateBackupPanelSetting run even when the first
				// call already returned true. With || a changed panel setting would go unrecorded
				// whenever another input changed at the same time.
				return UpdateBackup(scalingPlacementProvider.ScalingSetting, scalingPlacementProvider.PlacementSetting, scalingPlacementProvider.OriginalSize, scalingPlacementProvider.CurrentMediaSizes, scalingPlacementProvider.CurrentRotation, scalingPlacementProvider.CurrentMirroring, scalingPlacementProvider.CurrentDefaultAnchorRoll, scalingPlacementProvider.CurrentAutorotation, scalingPlacementProvider.FoldingPreset, scalingPlacementProvider.LegendLocation) | UpdateBackupPanelSetting(panelSetting);
			}
		}
	}
}
