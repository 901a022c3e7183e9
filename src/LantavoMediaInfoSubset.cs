/*
 * Builds, merges, updates and virtualizes the flat per-colorant records that describe one media.
 * CreateMediaInfoSubsets expands a LantavoMediaInfo into one subset per version and colorant
 * compatibility, and marks each one as real media through an Undefined tag type.
 * CreateVirtualMediaSubsets then derives one tag-named copy per visible matching tag, and
 * CreateNewSubsetWithVirtualizedPrintModes replaces the print modes with their virtual forms.
 * MergeMediaInfoSubsets pairs subsets from two sources by IsSameMedia, and UpdateMediaInfoSubsets
 * reconciles a live collection in place, raising PropertiesUpdated on items whose values changed.
 * CloneMediaInfoSubsetWithoutPrintModeSubsets is the shared copy step, and each caller fills in
 * PrintModeSubsets afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Specifies a part of the LantavoMediaInfo type and contains additional information.
    /// <para>
    /// This is necessary in order to create virtual media (see LantavoMediaSetting.AddMediaIds).
    /// A LantavoMediaInfo contains one or more SwatchbookVersions and each of these objects contains at least one
    /// ColorantCompatibility instance which consists at least one PrintModeInfo instance.
    /// </para>
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoPrintModeSubset))]
    public class LantavoMediaInfoSubset
    {
        #region public static methods

        /// <summary>
        ///     Fills the mediaInfoSubsets with every relevant information of the swatchbook,
        ///     meaning every swatchbookVersion and every colorantCompatibility.
        /// </summary>
        public static Collection<LantavoMediaInfoSubset> CreateMediaInfoSubsets(
            LantavoMediaInfo mediaInfo,
            string mediaXmlPath,
            long mediaGroupId)
        {
            // Only mediaInfo is checked; mediaXmlPath is stored as given, so a null path yields
            // subsets whose MediaXmlPath is null.
            if (mediaInfo == null)
            {
                throw new ArgumentNullException("mediaInfo");
            }

            var result = new Collection<LantavoMediaInfoSubset>();

            // Yields one subset per pair of version and colorant compatibility, in source order. A
            // media with two versions holding two and three compatibilities gives five subsets,
            // and a version with no compatibilities contributes none.
            foreach (LantavoMediaInfoVersion mediaInfoVersion in mediaInfo.MediaInfoVersions)
            {
                foreach (LantavoMediaColorantCompatibility colorantCompatibility in mediaInfoVersion.MediaColorantCompatibilities)
                {
                    LantavoMediaInfoSubset subset =
                        CreateMediaInfoSubset(mediaInfo, mediaXmlPath, mediaGroupId, mediaInfoVersion, colorantCompatibility);

                    result.Add(subset);
                }
            }
            return result;
        }

        /// <summary>
        /// Every subset built here carries TagId -1 and TagType Undefined, which is the marker that
        /// the private tag constructor and CreateVirtualMediaSubsets require before they accept a
        /// subset as real media.
        /// </summary>
        private static LantavoMediaInfoSubset CreateMediaInfoSubset(
            LantavoMediaInfo mediaInfo,
            string mediaXmlPath,
            long mediaGroupId,
            LantavoMediaInfoVersion mediaInfoVersion,
            LantavoMediaColorantCompatibility colorantCompatibility)
        {
            LantavoMediaIdentifier identifier = new LantavoMediaIdentifier
            {
                TagId = -1,
                TagType = LantavoTagType.Undefined,
                MediaId = mediaInfo.MediaId,
                MediaVersionId = mediaInfoVersion.Id,
                MediaGroupId = mediaGroupId,
                ColorantType = colorantCompatibility.ColorantTypes
            };

            // IsLoaded starts false and IsInAllSources true. MediaType goes through CloneFrom, the
            // tag id lists are copied into new collections, and each print mode is wrapped in a
            // new LantavoPrintModeSubset.
            return new LantavoMediaInfoSubset
            {
                Identifier = identifier,
                MediaXmlPath = mediaXmlPath,
                MediaType = LantavoMediaType.CloneFrom(mediaInfoVersion.MediaType),
                DisplayName = mediaInfo.DisplayName,
                LocalizationKey = mediaInfo.LocalizationKey,
                IsLoaded = false,
                IsInAllSources = true,
                Creator = mediaInfo.Creator,
                IsFavorite = mediaInfo.IsFavorite,
                Order = mediaInfo.Order,
                PrintModeSubsets =
                    new ObservableCollection<LantavoPrintModeSubset>(
                    colorantCompatibility.PrintModes.Select(printMode => new LantavoPrintModeSubset(printMode))),
                SystemTagIds = new ObservableCollection<int>(mediaInfo.SystemTags),
                UserTagIds = new ObservableCollection<int>(mediaInfo.UserTags)
            };
        }

        #endregion

        #region public properties

        /// <summary>
        /// Its TagType separates real media (Undefined, from the factory), virtual media built from
        /// a tag (the tag's own type) and default-constructed instances (Media).
        /// </summary>
        [DataMember]
        public LantavoMediaIdentifier Identifier { get; private set; }

        [DataMember]
        public LantavoMediaCreator Creator { get; private set; }

        /// <summary>
        ///     The path to the XML file which describes the media of this MediaInfoSubset.
        /// </summary>
        [DataMember]
        public string MediaXmlPath { get; private set; }

        [DataMember]
        public LantavoMediaType MediaType { get; private set; }

        [DataMember]
        public string DisplayName { get; private set; }

        /// <summary>
        /// It has no DataMember and is XmlIgnore'd, so neither serializer carries it; the clone,
        /// update and copy methods do not copy it either, so it is set only by the constructors or
        /// by callers directly.
        /// </summary>
        [XmlIgnore]
        public string DisplayExtension { get; set; }

        [DataMember]
        public string LocalizationKey { get; private set; }

        [DataMember]
        public bool IsLoaded { get; set; }

        /// <summary>
        ///     If this value is false this presetting is not in all sources.
        /// </summary>
        [DataMember]
        public bool IsInAllSources { get; set; }

        [DataMember]
        public bool IsFavorite { get; set; }

        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// The merge and virtualization methods replace this collection instead of editing it, and
        /// CopyContentFrom takes over the source's collection instance.
        /// </summary>
        [DataMember]
        public ObservableCollection<LantavoPrintModeSubset> PrintModeSubsets { get; private set; }

        [DataMember]
        public ObservableCollection<int> SystemTagIds { get; private set; }

        [DataMember]
        public ObservableCollection<int> UserTagIds { get; private set; }

        #endregion

        #region constructors

        /// <summary>
        /// Sets only Identifier, DisplayExtension and MediaType; the three collections stay null
        /// until an object initializer or CopyContentFrom assigns them. The factory and clone
        /// methods call this constructor and then overwrite Identifier and MediaType in their
        /// initializers, which run afterwards.
        /// </summary>
        public LantavoMediaInfoSubset()
        {
            Identifier = new LantavoMediaIdentifier
            {
                TagType = LantavoTagType.Media
            };
            DisplayExtension = String.Empty;
            MediaType = new LantavoMediaType();
        }

        /// <summary>
        ///     Creates a new MediaInfoSubset which contains the primary values bundled in the given mediaInfoSubset (this),
        ///     but gets the secondary values from the given tag.
        /// </summary>
        private LantavoMediaInfoSubset(LantavoMediaInfoSubset mediaInfoSubset, LantavoTag tag)
        {
            if (mediaInfoSubset == null)
            {
                throw new ArgumentNullException("mediaInfoSubset");
            }
            if (tag == null)
            {
                throw new ArgumentNullException("tag");
            }
            // Only a subset marked as real media (TagType Undefined, as set by
            // CreateMediaInfoSubset) may be turned into a virtual one; a default-constructed
            // instance has TagType Media and is rejected here.
            if (mediaInfoSubset.Identifier.TagType != LantavoTagType.Undefined)
            {
                throw new ArgumentException("Not a real media", "mediaInfoSubset");
            }

            // Only TagId and TagType are set on the new identifier here; the media fields of the
            // source identifier are not copied.
            LantavoMediaIdentifier identifier = LantavoMediaIdentifier.CreateNonUnitary();
            identifier.TagId = tag.Id;
            identifier.TagType = tag.TagType;

            Identifier = identifier;
            // A virtual subset points at no XML file and has no media type. It takes its name from
            // the tag and its Creator is always Factory, while the display extension, load state,
            // source presence, favorite flag and order come from the source.
            MediaXmlPath = null;
            MediaType = null;
            DisplayName = tag.DisplayName;
            DisplayExtension = mediaInfoSubset.DisplayExtension;
            IsLoaded = mediaInfoSubset.IsLoaded;
            IsInAllSources = mediaInfoSubset.IsInAllSources;
            Creator = LantavoMediaCreator.Factory;
            IsFavorite = mediaInfoSubset.IsFavorite;
            Order = mediaInfoSubset.Order;
            PrintModeSubsets = new ObservableCollection<LantavoPrintModeSubset>();
            SystemTagIds = new ObservableCollection<int>();
            UserTagIds = new ObservableCollection<int>();

            // Print modes are copied one by one, and each copy carries -1 in place of the source's
            // PrintModeId and PrintModeVersionId while keeping its other values.
            foreach (var printModeSubset in mediaInfoSubset.PrintModeSubsets)
            {
                var newPrintModeSubset = new LantavoPrintModeSubset(printModeSubset);
                newPrintModeSubset.Identifier.PrintModeId = -1;
                newPrintModeSubset.Identifier.PrintModeVersionId = -1;
                PrintModeSubsets.Add(newPrintModeSubset);
            }

            // The tag id lists hold only this tag's id, in the list that matches its type. For any
            // other tag type both lists stay empty, and HasTag then returns false for every tag.
            if (tag.TagType == LantavoTagType.SystemTag)
            {
                SystemTagIds.Add(tag.Id);
            }

            if (tag.TagType == LantavoTagType.UserTag)
            {
                UserTagIds.Add(tag.Id);
            }
        }

        #endregion

        #region events

        /// <summary>
        /// Within this class it is raised once per UpdateMediaInfoSubsetMostly call that changed at
        /// least one value, not once per property.
        /// </summary>
        public event EventHandler<EventArgs> PropertiesUpdated;

        protected virtual void OnPropertiesUpdated(EventArgs e)
        {
// ReSharper disable ExplicitCallerInfoArgument
            LantavoNewToolsPortable.Raise(PropertiesUpdated, this, e);
// ReSharper restore ExplicitCallerInfoArgument
        }

        protected void OnPropertiesUpdated()
        {
            OnPropertiesUpdated(EventArgs.Empty);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Only SystemTag and UserTag are looked up, each in its own id list; a null tag or any
        /// other tag type gives false. For example, a tag with Id 7 and type UserTag matches only
        /// if UserTagIds contains 7, even when SystemTagIds does.
        /// </summary>
        public bool HasTag(ILantavoIdAndTagType tag)
        {
            bool result = false;

            if (tag != null)
            {
                switch (tag.TagType)
                {
                    case LantavoTagType.SystemTag:
                        result = SystemTagIds.Contains(tag.Id);
                        break;
                    case LantavoTagType.UserTag:
                        result = UserTagIds.Contains(tag.Id);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Pools both inputs into one list and repeatedly takes the head, pairing it with the first
        /// remaining entry whose identifier IsSameMedia. The partner may come from either input and
        /// is removed, so each subset is used at most once. Example: first [A1, B1] and second [A2,
        /// C2] pair A1 with A2. B1 and C2 stay unpaired and appear only when
        /// returnOnlyIsInAllSources is false, with IsInAllSources false.
        /// </summary>
        public static Collection<LantavoMediaInfoSubset> MergeMediaInfoSubsets(
            IEnumerable<LantavoMediaInfoSubset> firstMediaInfoSubsets, IEnumerable<LantavoMediaInfoSubset> secondMediaInfoSubsets,
            bool returnOnlyIsInAllSources)
        {
            if (firstMediaInfoSubsets == null)
            {
                throw new ArgumentNullException("firstMediaInfoSubsets");
            }
            if (secondMediaInfoSubsets == null)
            {
                throw new ArgumentNullException("secondMediaInfoSubsets");
            }

            var mergeResults = new List<LantavoMediaInfoSubset>();

            var notMergedMediaInfoSubsets = new List<LantavoMediaInfoSubset>();
            notMergedMediaInfoSubsets.AddRange(firstMediaInfoSubsets);
            notMergedMediaInfoSubsets.AddRange(secondMediaInfoSubsets);

            while (notMergedMediaInfoSubsets.Any())
            {
                LantavoMediaInfoSubset currentMediaInfoSubset = notMergedMediaInfoSubsets.First();
                notMergedMediaInfoSubsets.RemoveAt(0);

                // Look for the same subset in the not merged list
                LantavoMediaInfoSubset partnerMediaInfoSubset =
                    notMergedMediaInfoSubsets.FirstOrDefault(x => x.Identifier.IsSameMedia(currentMediaInfoSubset.Identifier));

                // No partner found.
                if (partnerMediaInfoSubset == null)
                {
                    // Unpaired subsets are dropped when only entries present in all sources are
                    // wanted. Otherwise a copy is kept, with its own print modes in a new
                    // collection.
                    if (!returnOnlyIsInAllSources)
                    {
                        LantavoMediaInfoSubset newMediaInfoSubset =
                            CloneMediaInfoSubsetWithoutPrintModeSubsets(currentMediaInfoSubset);

                        newMediaInfoSubset.IsInAllSources = false;
                        newMediaInfoSubset.PrintModeSubsets =
                            new ObservableCollection<LantavoPrintModeSubset>(currentMediaInfoSubset.PrintModeSubsets);

                        mergeResults.Add(newMediaInfoSubset);
                    }
                    continue;
                }

                notMergedMediaInfoSubsets.Remove(partnerMediaInfoSubset);

                // The pair counts as in all sources only if both members already did, so a false
                // from an earlier merge persists through later merges of the result.
                bool isInAllSources = currentMediaInfoSubset.IsInAllSources && partnerMediaInfoSubset.IsInAllSources;
                if (isInAllSources || !returnOnlyIsInAllSources)
                {
                    // The head's name, flags and tag ids win over the partner's; only the print
                    // modes combine both members.
                    LantavoMediaInfoSubset newMediaInfoSubset =
                        CloneMediaInfoSubsetWithoutPrintModeSubsets(currentMediaInfoSubset);

                    newMediaInfoSubset.IsInAllSources = isInAllSources;

                    // We only care for some matching subset elements of the whole media info
                    if (!partnerMediaInfoSubset.Identifier.ValueEquals(currentMediaInfoSubset.Identifier, false))
                    {
                        // When the paired identifiers differ under ValueEquals with false, the
                        // media, version and group ids become -1 and the colorant becomes Unknown;
                        // identifiers that compare equal keep the head's values.
                        newMediaInfoSubset.Identifier.MediaId = -1;
                        newMediaInfoSubset.Identifier.MediaVersionId = -1;
                        newMediaInfoSubset.Identifier.MediaGroupId = -1;
                        newMediaInfoSubset.Identifier.ColorantType = LantavoColorantTypes.Unknown;
                    }

                    newMediaInfoSubset.PrintModeSubsets =
                        LantavoPrintModeSubset.MergePrintModes(currentMediaInfoSubset.PrintModeSubsets,
                                                           partnerMediaInfoSubset.PrintModeSubsets, returnOnlyIsInAllSources);

                    mergeResults.Add(newMediaInfoSubset);
                }
            }

            return new Collection<LantavoMediaInfoSubset>(mergeResults);
        }

        /// <summary>
        /// Builds one virtual subset for each id in SystemTagIds, then for each id in UserTagIds,
        /// that has a visible tag of the matching type in mediaTags; ids without such a tag are
        /// skipped. Example: SystemTagIds [3, 5] and UserTagIds [5], with visible tags (3,
        /// SystemTag) and (5, UserTag), give two subsets named after those tags.
        /// </summary>
        public IEnumerable<LantavoMediaInfoSubset> CreateVirtualMediaSubsets(IEnumerable<LantavoTag> mediaTags)
        {
            if (mediaTags == null)
            {
                throw new ArgumentNullException("mediaTags");
            }
            // Only real media as produced by CreateMediaInfoSubsets can be virtualized; this
            // mirrors the check in the private constructor.
            if (Identifier.TagType != LantavoTagType.Undefined)
            {
                throw new InvalidOperationException("Not representing a real media.");
            }

            var result = new List<LantavoMediaInfoSubset>();

            LantavoTag tagFittingToSystemTagId;
            foreach (int tagId in SystemTagIds)
            {
                tagFittingToSystemTagId =
                    mediaTags.FirstOrDefault(x => x.IsSameIdAndTagType(tagId, LantavoTagType.SystemTag) && x.IsVisible);
                if (tagFittingToSystemTagId != null)
                {
                    result.Add(new LantavoMediaInfoSubset(this, tagFittingToSystemTagId));
                }
            }

            LantavoTag tagFittingToUserTagId;
            foreach (int tagId in UserTagIds)
            {
                tagFittingToUserTagId = mediaTags.FirstOrDefault(x => x.IsSameIdAndTagType(tagId, LantavoTagType.UserTag) && x.IsVisible);
                if (tagFittingToUserTagId != null)
                {
                    result.Add(new LantavoMediaInfoSubset(this, tagFittingToUserTagId));
                }
            }

            return result;
        }

        /// <summary>
        /// Each print mode is replaced by whatever CreateVirtualPrintModes yields for
        /// printModeTags, in order. A print mode yielding none disappears and one yielding several
        /// is multiplied. All other values come from a clone, and this subset's own
        /// PrintModeSubsets is not replaced.
        /// </summary>
        public LantavoMediaInfoSubset CreateNewSubsetWithVirtualizedPrintModes(IEnumerable<LantavoTag> printModeTags)
        {
            if (printModeTags == null)
            {
                throw new ArgumentNullException("printModeTags");
            }

            var newPrintModeSubsets = new ObservableCollection<LantavoPrintModeSubset>();
            foreach (LantavoPrintModeSubset printModeSubset in PrintModeSubsets)
            {
                foreach (LantavoPrintModeSubset virtualPrintMode in printModeSubset.CreateVirtualPrintModes(printModeTags))
                {
                    newPrintModeSubsets.Add(virtualPrintMode);
                }
            }

            LantavoMediaInfoSubset newMediaInfoSubset =
                CloneMediaInfoSubsetWithoutPrintModeSubsets(this);

            newMediaInfoSubset.PrintModeSubsets = newPrintModeSubsets;

            return newMediaInfoSubset;
        }

        /// <summary>
        /// Reconciles oldCollection in place with newCollection, matching items by IsSameMedia.
        /// Unmatched old items are removed, unmatched new items are added by reference, and matched
        /// old items take the new values through UpdateMediaInfoSubsetMostly. Returns true if
        /// anything was removed, added or changed; a null argument returns false and leaves
        /// oldCollection untouched.
        /// </summary>
        public static bool UpdateMediaInfoSubsets(ICollection<LantavoMediaInfoSubset> oldCollection, IEnumerable<LantavoMediaInfoSubset> newCollection)
        {
            if (oldCollection == null)
            {
                return false;
            }

            if (newCollection == null)
            {
                return false;
            }

            bool changed = false;

            // Works on a copy of the old items so that each new item can strike out one match;
            // whatever is left had no counterpart in newCollection.
            var removalMediaInfoSubsets = new List<LantavoMediaInfoSubset>(oldCollection);

            // Get differences between the new and old collections
            foreach (LantavoMediaInfoSubset newItem in newCollection)
            {
                LantavoMediaInfoSubset oldItem = removalMediaInfoSubsets.FirstOrDefault(x => x.Identifier.IsSameMedia(newItem.Identifier));
                if (oldItem != null)
                {
                    removalMediaInfoSubsets.Remove(oldItem);
                }
            }

            // Remove old items which have been deleted in new job
            foreach (LantavoMediaInfoSubset removalItem in removalMediaInfoSubsets)
            {
                changed |= oldCollection.Remove(removalItem);
            }

            // Look for differences and copy
            foreach (LantavoMediaInfoSubset newItem in newCollection)
            {
                // SingleOrDefault throws InvalidOperationException when more than one old item
                // matches. That new item is then traced as an error and skipped, and the loop goes
                // on with the next one.
                try
                {
                    // Look in old list
                    LantavoMediaInfoSubset oldMediaInfoSubset =
                        oldCollection.SingleOrDefault(x => x.Identifier.IsSameMedia(newItem.Identifier));

                    if (oldMediaInfoSubset == null)
                    {
                        // It does not exist in old list, so add new item
                        oldCollection.Add(newItem);
                        changed = true;
                    }
                    else
                    {
                        bool itemChanged = oldMediaInfoSubset.UpdateMediaInfoSubsetMostly(newItem);
                        changed |= itemChanged;
                    }
                }
                catch (InvalidOperationException)
                {
// ReSharper disable ExplicitCallerInfoArgument
                    LantavoTracer.TraceError("There are more than one MediaInfoSubsets with the same ID.");
// ReSharper restore ExplicitCallerInfoArgument
                }
            }

            return changed;
        }

        /// <summary>
        ///     Update MediaInfoSubset
        /// </summary>
        /// <param name="mediaInfoSubset">Source media info subset</param>
        private bool UpdateMediaInfoSubsetMostly(LantavoMediaInfoSubset mediaInfoSubset)
        {
            // Copies DisplayName, LocalizationKey, IsLoaded, IsInAllSources, IsFavorite, Order,
            // the print modes and both tag id lists. Identifier, MediaXmlPath, MediaType, Creator
            // and DisplayExtension are kept as they are.
            if (mediaInfoSubset == null)
            {
                return false;
            }

            bool changed = false;

            if (DisplayName != mediaInfoSubset.DisplayName)
            {
                DisplayName = mediaInfoSubset.DisplayName;
                changed = true;
            }
            if (LocalizationKey != mediaInfoSubset.LocalizationKey)
            {
                LocalizationKey = mediaInfoSubset.LocalizationKey;
                changed = true;
            }
            if (IsLoaded != mediaInfoSubset.IsLoaded)
            {
                IsLoaded = mediaInfoSubset.IsLoaded;
                changed = true;
            }
            if (IsInAllSources != mediaInfoSubset.IsInAllSources)
            {
                IsInAllSources = mediaInfoSubset.IsInAllSources;
                changed = true;
            }
            if (IsFavorite != mediaInfoSubset.IsFavorite)
            {
                IsFavorite = mediaInfoSubset.IsFavorite;
                changed = true;
            }
            if (Order != mediaInfoSubset.Order)
            {
                Order = mediaInfoSubset.Order;
                changed = true;
            }

            // Handle PrintMode
            changed |= LantavoPrintModeSubset.UpdatePrintModeSubsets(PrintModeSubsets, mediaInfoSubset.PrintModeSubsets);
            changed |= LantavoPrintModeSubset.UpdateTagIds(SystemTagIds, mediaInfoSubset.SystemTagIds);
            changed |= LantavoPrintModeSubset.UpdateTagIds(UserTagIds, mediaInfoSubset.UserTagIds);

            // The event fires once, after all values have been copied, so handlers see the
            // complete new state.
            if (changed)
            {
                OnPropertiesUpdated();
            }

            return changed;
        }

        /// <summary>
        /// Returns a copy whose PrintModeSubsets is null; every caller in this class assigns it
        /// right after. Identifier and MediaType go through CloneFrom and the tag id lists into new
        /// collections, while DisplayExtension is not copied and stays empty.
        /// </summary>
        private static LantavoMediaInfoSubset CloneMediaInfoSubsetWithoutPrintModeSubsets(LantavoMediaInfoSubset mediaInfoSubset)
        {
            return new LantavoMediaInfoSubset
            {
                Identifier = LantavoMediaIdentifier.CloneFrom(mediaInfoSubset.Identifier),
                MediaXmlPath = mediaInfoSubset.MediaXmlPath,
                MediaType = LantavoMediaType.CloneFrom(mediaInfoSubset.MediaType),
                DisplayName = mediaInfoSubset.DisplayName,
                LocalizationKey = mediaInfoSubset.LocalizationKey,
                IsLoaded = mediaInfoSubset.IsLoaded,
                IsInAllSources = mediaInfoSubset.IsInAllSources,
                PrintModeSubsets = null,
                Creator = mediaInfoSubset.Creator,
                IsFavorite = mediaInfoSubset.IsFavorite,
                Order = mediaInfoSubset.Order,
                SystemTagIds = new ObservableCollection<int>(mediaInfoSubset.SystemTagIds),
                UserTagIds = new ObservableCollection<int>(mediaInfoSubset.UserTagIds)
            };
        }

        #endregion

        #region public override methods: Traceable

        public override String ToString()
        {
            var result = String.Format(CultureInfo.InvariantCulture, "{0} / Identifier={1}", DisplayName, Identifier.ToString());
            
            return result;
        }

        #endregion
        #region ILantavoContentEquatable

        /// <summary>
        /// Compares the identifier with ValueEquals(true), MediaType by value and the scalars
        /// directly. The three collections are compared with ==, so they match only when both
        /// subsets hold the very same collection instances, which is not the case for copies from
        /// the factory or clone methods.
        /// </summary>
        public bool ValueEquals(LantavoMediaInfoSubset other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                // ReSharper disable RedundantCheckBeforeAssignment
                Identifier.ValueEquals(other.Identifier, true)
                && MediaXmlPath == other.MediaXmlPath
                && MediaType.ValueEquals(other.MediaType)
                && DisplayName == other.DisplayName
                && LocalizationKey == other.LocalizationKey
                && IsLoaded == other.IsLoaded
                && IsInAllSources == other.IsInAllSources
                && Creator == other.Creator
                && IsFavorite == other.IsFavorite
                && Order == other.Order
                && PrintModeSubsets == other.PrintModeSubsets
                && SystemTagIds == other.SystemTagIds
                && UserTagIds == other.UserTagIds;
                    // ReSharper restore RedundantCheckBeforeAssignment
        }

        #endregion

        #region ILantavoContentEquatable

        public bool ContentEquals(LantavoMediaInfoSubset other)
        {
            return ValueEquals(other);
        }

        #endregion

        #region ILantavoUpdateFrom

        /// <summary>
        /// Overwrites every serialized value from sourceEntry. Identifier and MediaType are updated
        /// in place, but the three collections are taken over by reference, so both objects share
        /// them afterwards. DisplayExtension is left as it is, no PropertiesUpdated event is
        /// raised, and false is returned only for a null source.
        /// </summary>
        public bool CopyContentFrom(LantavoMediaInfoSubset sourceEntry)
        {
            if (sourceEntry == null)
            {
                return false;
            }

            Identifier.CopyContentFrom(sourceEntry.Identifier);
            MediaXmlPath = sourceEntry.MediaXmlPath;
            MediaType.UpdateFrom(sourceEntry.MediaType);
            DisplayName = sourceEntry.DisplayName;
            LocalizationKey = sourceEntry.LocalizationKey;
            IsLoaded = sourceEntry.IsLoaded;
            IsInAllSources = sourceEntry.IsInAllSources;
            Creator = sourceEntry.Creator;
            IsFavorite = sourceEntry.IsFavorite;
            Order = sourceEntry.Order;
            PrintModeSubsets = sourceEntry.PrintModeSubsets;
            SystemTagIds = sourceEntry.SystemTagIds;
            UserTagIds = sourceEntry.UserTagIds;

            return true;
        }

        #endregion


    }
}
