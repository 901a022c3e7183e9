using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
	/// <summary>
	/// PrintModeSubset - a class that includes all necessary information about a print mode for the business logic
	/// </summary>
	[DataContract(IsReference = true)]
	public class LantavoPrintModeSubset
	{
		/// <summary>
		/// The identifier of this PrintModeSubset - consists of PrintModeId, PrintModeVersionId and the TagId and TagType of the source of this PrintModeSubset
		/// </summary>
		[DataMember]
		public LantavoPrintModeIdentifier Identifier { get; private set; }

		/// <summary>
		/// The DisplayName of the print mode - normally used in non-expert mode
		/// </summary>
		[DataMember]
		public string DisplayName { get; private set; }

		/// <summary>
		/// The ExpertDisplayName of the print mode - normally used in expert mode - may be set to the print mode name of a virtual PrintModeSubset (for fast editing)
		/// </summary>
		[DataMember]
		public string ExpertDisplayName { get; private set; }

		/// <summary>
		/// Tells whether the PrintModeSubset is provided by all TagGroups of the current selection
		/// </summary>
		[DataMember]
		public bool IsInAllSources { get; set; }

		/// <summary>
		/// The list of system tag ids present in this print mode
		/// </summary>
		[DataMember]
		public ObservableCollection<int> SystemTagIds { get; private set; }

		/// <summary>
		/// The list of user tag ids present in this print mode
		/// </summary>
		[DataMember]
		public ObservableCollection<int> UserTagIds { get; private set; }

		/// <summary>
		/// Rendering resolution of this print mode version
		/// </summary>
		[DataMember]
		public int RenderingResolution { get; set; }

		/// <summary>
		/// The printing resolution of this print mode version
		/// </summary>
		[DataMember]
		public LantavoResolution PrintingResolution { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoPrintModeSubset"/> class from a LantavoPrintMode
		/// </summary>
		/// <param name="printMode">The print mode.</param>
		/// <exception cref="ArgumentNullException">printMode</exception>
		public LantavoPrintModeSubset(LantavoPrintMode printMode)
		{
			if (printMode == null)
			{
				throw new ArgumentNullException(nameof(printMode));
			}

			// The version id, the resolutions and their defaults are left unset when the mode has
			// no active version.
			var identifier = LantavoPrintModeIdentifier.CreateNonUnitary();
			identifier.PrintModeId = printMode.Id;
			LantavoPrintModeVersion activePrintModeVersion = printMode.ActivePrintModeVersion();
			if (activePrintModeVersion != null)
			{
				identifier.PrintModeVersionId = activePrintModeVersion.Id;
				RenderingResolution = activePrintModeVersion.RenderDpi;
				PrintingResolution = new LantavoResolution(activePrintModeVersion.ResolutionX, activePrintModeVersion.ResolutionY);
			}

			Identifier = identifier;
			DisplayName = printMode.DisplayName;
			ExpertDisplayName = string.Empty;
			IsInAllSources = true;
			// New collections are made here, so a later edit to this subset does not reach the tag
			// lists of the print mode.
			SystemTagIds = new ObservableCollection<int>(printMode.SystemTags);
			UserTagIds = new ObservableCollection<int>(printMode.UserTags);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoPrintModeSubset"/> class as a copy from the passed object
		/// </summary>
		/// <param name="printModeSubset">Object to copy from.</param>
		/// <exception cref="ArgumentNullException">printModeSubset</exception>
		public LantavoPrintModeSubset(LantavoPrintModeSubset printModeSubset)
		{
			if (printModeSubset == null)
			{
				throw new ArgumentNullException(nameof(printModeSubset));
			}

			// The identifier is cloned, so setting -1 on a merged copy does not change its source.
			Identifier = LantavoPrintModeIdentifier.CloneFrom(printModeSubset.Identifier);
			DisplayName = printModeSubset.DisplayName;
			ExpertDisplayName = printModeSubset.ExpertDisplayName;
			IsInAllSources = printModeSubset.IsInAllSources;
			RenderingResolution = printModeSubset.RenderingResolution;
			// The resolution, where there is one, is copied as a new object, so changes to a copy
			// do not reach the original.
			PrintingResolution = printModeSubset.PrintingResolution == null ? null : new LantavoResolution(printModeSubset.PrintingResolution);
			SystemTagIds = new ObservableCollection<int>(printModeSubset.SystemTagIds);
			UserTagIds = new ObservableCollection<int>(printModeSubset.UserTagIds);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LantavoPrintModeSubset"/> class
		/// </summary>
		/// <param name="printModeSubset">Object to copy basic settigns from.</param>
		/// <param name="tag">The tag the new instance will represent.</param>
		private LantavoPrintModeSubset(LantavoPrintModeSubset printModeSubset, LantavoTag tag)
		{
			if (printModeSubset == null)
			{
				throw new ArgumentNullException(nameof(printModeSubset));
			}

			if (tag == null)
			{
				throw new ArgumentNullException(nameof(tag));
			}

			// Only a real print mode can be copied, so virtual copies are never built from other
			// virtual copies.
			if (printModeSubset.Identifier.TagType != LantavoTagType.None)
			{
				throw new ArgumentException("Not a real print mode", nameof(printModeSubset));
			}

			// copy the identifier do not forget to set Tag itself afterward as CloneFrom does not support virtual print mode
			LantavoPrintModeIdentifier identifier = LantavoPrintModeIdentifier.CloneFrom(printModeSubset.Identifier);
			identifier.TagId = tag.Id;
			identifier.TagType = tag.TagType;
			Identifier = identifier;

			// Our display name is the tag - the original display name will be the expert mode name.
			DisplayName = tag.DisplayName;
			// The real print mode name is kept in ExpertDisplayName, so expert mode can still show
			// which mode a tag copy comes from.
			ExpertDisplayName = printModeSubset.DisplayName;

			IsInAllSources = printModeSubset.IsInAllSources;
			RenderingResolution = printModeSubset.RenderingResolution;
			PrintingResolution = printModeSubset.PrintingResolution == null ? null : new LantavoResolution(printModeSubset.PrintingResolution);

			// Our tags are somehow fake tags and do not hold any tag on their own.
			SystemTagIds = new ObservableCollection<int>();
			UserTagIds = new ObservableCollection<int>();
		}

		/// <summary>
		/// Gets all tags.
		/// </summary>
		/// <returns>All tags</returns>
		public List<int> GetAllTags()
		{
			var allTags = new List<int>();
			if (SystemTagIds != null)
			{
				allTags.AddRange(SystemTagIds);
			}

			if (UserTagIds != null)
			{
				allTags.AddRange(UserTagIds);
			}

			return allTags;
		}

		/// <summary>
		/// Determines whether the specified tag has tag.
		/// </summary>
		/// <param name="tag">The tag to check for existance.</param>
		/// <returns>Value indicating the existance of the passed tag in this object.</returns>
		public bool HasTag(ILantavoIdAndTagType tag)
		{
			var hasTag = false;
			if (tag != null)
			{
				// Any tag type other than system or user gives false.
				switch (tag.TagType)
				{
					case LantavoTagType.SystemTag:
						hasTag = SystemTagIds.Contains(tag.Id);
						break;
					case LantavoTagType.UserTag:
						hasTag = UserTagIds.Contains(tag.Id);
						break;
				}
			}

			return hasTag;
		}
		
		/// <summary>
		/// Merge two PrintModeSubsets collections. The result is an intersection of the collections (if returnOnlyIsInAllSources)
		/// or outer joint of the collecctions.
		/// </summary>
		/// <param name="firstPrintModes">The first List of PrintModeSubsets.</param>
		/// <param name="secondPrintModes">The second List of PrintModeSubsets.</param>
		/// <param name="returnOnlyIsInAllSources">true, to return only PrintModeSubsets that are available in all basic InkSeries.</param>
		/// <returns>
		/// The merged ObservableCollection (of PrintModeSubsets).
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// firstPrintModes
		/// or
		/// secondPrintModes
		/// </exception>
		public static ObservableCollection<LantavoPrintModeSubset> MergePrintModes(IEnumerable<LantavoPrintModeSubset> firstPrintModes, IEnumerable<LantavoPrintModeSubset> secondPrintModes, bool returnOnlyIsInAllSources)
		{
			if (firstPrintModes == null)
			{
				throw new ArgumentNullException(nameof(firstPrintModes));
			}

			if (secondPrintModes == null)
			{
				throw new ArgumentNullException(nameof(secondPrintModes));
			}

			var firstPrintModesSorted = new ObservableCollection<LantavoPrintModeSubset>();
			var remainingPrintModes = new List<LantavoPrintModeSubset>();
			remainingPrintModes.AddRange(firstPrintModes);
			remainingPrintModes.AddRange(secondPrintModes);

			while (remainingPrintModes.Any())
			{
				LantavoPrintModeSubset printMode = remainingPrintModes.First();
				// Items are handled in the order they were given: the first list first, then the
				// second list, and each is taken from the front.
				remainingPrintModes.RemoveAt(0);

				// Matching uses IsSamePrintMode, not raw ids, so two entries with different
				// PrintModeIds can still be paired here and merged into one.
				LantavoPrintModeSubset printModeFound = remainingPrintModes.FirstOrDefault(x => x.Identifier.IsSamePrintMode(printMode.Identifier)); 

				if (printModeFound == null)
				{
					// This is theoretically a PrintModeSubset for only one source (not in all sources). Is only needed if returnOnlyIsInAllSources is false.
					if (!returnOnlyIsInAllSources)
					{
						// The input is copied rather than changed, so the caller's subsets keep
						// their own IsInAllSources value.
						var newPrintModeSubsets = new LantavoPrintModeSubset(printMode) { IsInAllSources = false };
						firstPrintModesSorted.Add(newPrintModeSubsets);
					}
				}
				else
				{
					// The PrintModeSubset is in the collection twice. There is a chance, that it is in both sources.
					remainingPrintModes.Remove(printModeFound);
					// A mode that is already partial in either input stays partial, so merging
					// three or more sources in steps keeps a mode flagged only if every step found
					// it in both lists.
					var isInAllSources = printMode.IsInAllSources && printModeFound.IsInAllSources;
					if (isInAllSources || !returnOnlyIsInAllSources)
					{
						// We need to make a copy and set the IsInAllSources property
						var newPrintModeSubsets = new LantavoPrintModeSubset(printMode) { IsInAllSources = isInAllSources };

						// If the PrintModeIds or the PrintModeVersionIds of the two PrintModeSubsets are different, the IDs are unset.
						if (printModeFound.Identifier.PrintModeId != printMode.Identifier.PrintModeId || printModeFound.Identifier.PrintModeVersionId != printMode.Identifier.PrintModeVersionId)
						{
							newPrintModeSubsets.Identifier.PrintModeId = -1;
							newPrintModeSubsets.Identifier.PrintModeVersionId = -1;
						}

						firstPrintModesSorted.Add(newPrintModeSubsets);
					}
				}
			}

			return firstPrintModesSorted;
		}

		/// <summary>
		/// Returns virtually a copy of this PrintModeSubset for every print mode tag in the passed list. This is used for fast editing of common print modes.
		/// The DisplayName and the Identifier.TagId/Identifier.TagType of the virtual copy are changed.
		/// A system notification should be given to the user, that only basic data can be edited, because it is a virtual copy. 
		/// </summary>
		/// <param name="printModeTags">
		/// The common print mode tags (publics should be removed).
		/// </param>
		/// <returns>
		/// An enumerable of virtual print mode subsets.
		/// </returns>
		/// <exception cref="System.InvalidOperationException">Not a real print mode</exception>
		public IEnumerable<LantavoPrintModeSubset> CreateVirtualPrintModes(IEnumerable<LantavoTag> printModeTags)
		{
			if (printModeTags == null)
			{
				throw new ArgumentNullException(nameof(printModeTags));
			}

			// A virtual copy holds no tags of its own, so it could not give useful results here.
			if (Identifier.TagType != LantavoTagType.None)
			{
				throw new InvalidOperationException("Not a real print mode");
			}

			var tagForVirtualCopies = new List<LantavoPrintModeSubset>();
			foreach (int tagId in SystemTagIds)
			{
				// A tag that is missing from the passed list, or that is hidden, gets no copy; a
				// mode with no matching tags gives an empty result.
				LantavoTag systemTag = printModeTags.FirstOrDefault(x => x.IsSameIdAndTagType(tagId, LantavoTagType.SystemTag) && x.IsVisible);
				if (systemTag != null)
				{
					tagForVirtualCopies.Add(new LantavoPrintModeSubset(this, systemTag));
				}
			}

			foreach (int tagId in UserTagIds)
			{
				LantavoTag userTag = printModeTags.FirstOrDefault(x => x.IsSameIdAndTagType(tagId, LantavoTagType.UserTag) && x.IsVisible);
				if (userTag != null)
				{
					tagForVirtualCopies.Add(new LantavoPrintModeSubset(this, userTag));
				}
			}

			return tagForVirtualCopies;
		}

		#region Helper functions to update an existing and displayed collection without destroying already chosen settings.

		/// <summary>
		/// Updates the tag ids. Only in PrintModeSubset.
		/// </summary>
		/// <param name="oldCollection">The old collection.</param>
		/// <param name="newCollection">The new collection.</param>
		/// <returns>value indicating, whether the collection has changed.</returns>
		public static bool UpdateTagIds(ICollection<int> oldCollection, ICollection<int> newCollection)
		{
			// The lists are compared after sorting, so the same ids in a different order do not
			// count as a change and nothing is rewritten.
			var hasChanged = !oldCollection.OrderBy(x => x).SequenceEqual(newCollection.OrderBy(x => x));
			if (hasChanged)
			{
				// The removals are copied to a list first, because the set difference is read
				// lazily from the collection being changed.
				foreach (int removedId in oldCollection.Except(newCollection).ToList())
				{
					oldCollection.Remove(removedId);
				}

				// Except also removes repeats, so an id that appears twice in the new list is
				// added only once.
				foreach (int addedId in newCollection.Except(oldCollection).ToList())
				{
					oldCollection.Add(addedId);
				}
			}

			return hasChanged;
		}

		/// <summary>
		/// Updates the print mode subsets.
		/// </summary>
		/// <param name="oldCollection">The old collection.</param>
		/// <param name="newCollection">The new collection.</param>
		/// <returns>Value indicating, whether the collection has changed.</returns>
		public static bool UpdatePrintModeSubsets(ICollection<LantavoPrintModeSubset> oldCollection, IEnumerable<LantavoPrintModeSubset> newCollection)
		{
			if (oldCollection == null)
			{
				return false;
			}

			if (newCollection == null)
			{
				return false;
			}

			var collectionHasChanged = false;

			// remove all print modes, that are no longer present
			var toRemove = new List<LantavoPrintModeSubset>(oldCollection);
			foreach (LantavoPrintModeSubset newItem in newCollection)
			{
				// Items match on PrintModeId, TagId and TagType but not on version, so a newer
				// version updates the displayed item in place instead of replacing it.
				LantavoPrintModeSubset matchingItem = toRemove.FirstOrDefault(x => (x.Identifier.PrintModeId == newItem.Identifier.PrintModeId && x.Identifier.TagId == newItem.Identifier.TagId && x.Identifier.TagType == newItem.Identifier.TagType));
				if (matchingItem != null)
				{
					toRemove.Remove(matchingItem);
				}
			}

			foreach (LantavoPrintModeSubset remove in toRemove)
			{
				collectionHasChanged |= oldCollection.Remove(remove);
			}

			foreach (LantavoPrintModeSubset newItem in newCollection)
			{
				try
				{
					// SingleOrDefault throws when more than one old item matches; that item is
					// then logged and skipped, and the rest of the new items are still handled.
					LantavoPrintModeSubset match = oldCollection.SingleOrDefault(x => (x.Identifier.PrintModeId == newItem.Identifier.PrintModeId && x.Identifier.TagId == newItem.Identifier.TagId && x.Identifier.TagType == newItem.Identifier.TagType));
					if (match == null)
					{
						oldCollection.Add(newItem);
						collectionHasChanged = true;
					}
					else
					{
						// Only names, IsInAllSources and tag ids are updated; the resolutions and
						// the identifier of the displayed item are kept as they were.
						bool subsetChanged = match.UpdatePrintModeSubsetMostly(newItem);
						collectionHasChanged |= subsetChanged;
					}
				}
				catch (InvalidOperationException)
				{
					LantavoTracer.TraceError("There are more than one PrintModeSubsets with the same ID.");
				}
			}

			return collectionHasChanged;
		}

		/// <summary>
		/// Updates the print mode subset mostly.
		/// </summary>
		/// <param name="printModeSubset">The print mode subset.</param>
		/// <returns>
		/// Information, whether the changes in the print mode collection was relevant enough to matter for GUI.
		/// Will return false, if nothing relevant has changed.
		/// Will return true, whenever there is a relevant change to the collection.
		/// </returns>
		private bool UpdatePrintModeSubsetMostly(LantavoPrintModeSubset printModeSubset)
		{
			if (printModeSubset == null)
			{
				return false;
			}

			var hasChanged = false;

			if (DisplayName != printModeSubset.DisplayName)
			{
				DisplayName = printModeSubset.DisplayName;
				hasChanged = true;
			}

			if (ExpertDisplayName != printModeSubset.ExpertDisplayName)
			{
				ExpertDisplayName = printModeSubset.ExpertDisplayName;
				hasChanged = true;
			}

			if (IsInAllSources != printModeSubset.IsInAllSources)
			{
				IsInAllSources = printModeSubset.IsInAllSources;
				hasChanged = true;
			}

			hasChanged |= UpdateTagIds(SystemTagIds, printModeSubset.SystemTagIds);
			hasChanged |= UpdateTagIds(UserTagIds, printModeSubset.UserTagIds);

			return hasChanged;
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return this.DisplayName;
		}
		#endregion
	}
}
