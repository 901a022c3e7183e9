using System;
using System.Globalization;

namespace De.Lantavo.Common.Model
{
    public partial class LantavoMediaIdentifier
    {
        #region ILantavoUpdateComplexFrom<LantavoMediaIdentifier> Member

        /// <summary>
        /// This event is raised after this instance has been updated by <see cref="UpdateComplexFrom"/>.
        /// </summary>
        public event EventHandler<System.EventArgs> ComplexUpdateOccurred;

        /// <summary>
        /// This method raises the <see cref="ComplexUpdateOccurred"/> event in this instance.
        /// </summary>
        protected void OnComplexUpdateOccurred()
        {
            ComplexUpdateOccurred.Raise(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// This method updates the property content from a source.
        /// </summary>
        /// <param name="other"> the source value of the update progress.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="other"/> is <c>null</c>.</exception>
        public void UpdateComplexFrom(LantavoMediaIdentifier other)
        {
            // UpdateFrom throws on null before anything changes, so ComplexUpdateOccurred is
            // raised only after a complete update. It is raised even when no property changed.
            UpdateFrom(other);
            OnComplexUpdateOccurred();
        }
        #endregion ILantavoUpdateComplexFrom<LantavoMediaIdentifier> Member

        #region ILantavoUpdateFrom<LantavoMediaIdentifier> Member

        /// <summary>
        /// This method updates the property content from a source.
        /// </summary>
        /// <param name="other"> the source value of the update progress.</param>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="other"/> is <c>null</c>.</exception>
        public void UpdateFrom(LantavoMediaIdentifier other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // The setters already skip unchanged values, so these checks only avoid a redundant
            // call. Notifications arrive in this order: TagId, TagType, MediaId, MediaVersionId,
            // MediaGroupId, ColorantType.
            if (TagId != other.TagId)
            {
                TagId = other.TagId;
            }

            if (TagType != other.TagType)
            {
                TagType = other.TagType;
            }

            if (MediaId != other.MediaId)
            {
                MediaId = other.MediaId;
            }

            if (MediaVersionId != other.MediaVersionId)
            {
                MediaVersionId = other.MediaVersionId;
            }

            if (MediaGroupId != other.MediaGroupId)
            {
                MediaGroupId = other.MediaGroupId;
            }

            if (ColorantType != other.ColorantType)
            {
                ColorantType = other.ColorantType;
            }
        }

        /// <summary>
        /// Creates a copy of another <see cref="LantavoMediaIdentifier"/>.
        /// </summary>
        /// <param name="other"> the other instance to use as base of this instance creation.</param>
        /// <returns> the created instance or null, the other instance is null.</returns>
        public static LantavoMediaIdentifier CloneFrom(LantavoMediaIdentifier other)
        {
            // A null source returns null instead of throwing, unlike UpdateFrom.
            LantavoMediaIdentifier newInstance = null;

            if (other != null)
            {
                newInstance = new LantavoMediaIdentifier();
                newInstance.UpdateFrom(other);
            }

            return newInstance;
        }

        /// <summary>
        /// This method determines whether this instance represents the same media as the other instance.
        /// </summary>
        /// <param name="value"> the other value to compare to.</param>
        /// <returns> <c>true</c> if this instance represents the same media as the other instance, <c>false</c> otherwise.</returns>
        /// <exception cref="ArgumentNullException"> thrown if <paramref name="value"/> is <c>null</c>.</exception>
        public bool IsSameMedia(LantavoMediaIdentifier value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var rv = false;
            // When both are BySubstance, TagId is ignored and group, media id, version and
            // colorant decide. When the tag types are mixed, the result is always false.
            if (TagType == LantavoTagType.BySubstance && value.TagType == LantavoTagType.BySubstance)
            {
                rv = (MediaGroupId == value.MediaGroupId)
                     && (MediaId == value.MediaId)
                     && (MediaVersionId == value.MediaVersionId)
                     && (ColorantType == value.ColorantType);
            }
            else if (TagType != LantavoTagType.BySubstance && value.TagType != LantavoTagType.BySubstance)
            {
                // The TagType comparison is needed because both sides merely differ from
                // BySubstance and may still differ from each other.
                rv = (TagType == value.TagType) && (TagId == value.TagId);
            }

            return rv;
        }

        /// <summary>
        /// This method retrieves the media identifier as its string representation.
        /// </summary>
        /// <returns> the string representation of the media identifier value.</returns>
        /// <remarks>
        /// <para>Attention: old versions of jobdepot use this returned format to look for"Media ID"-attribute values in the jdf structures.</para>
        /// <para>You are adviced to directly access members <see cref="MediaGroupId"/> or <see cref="MediaId"/> anyway,
        /// in case the format changes </para>
        /// </remarks>
        public string GetMediaIdAsString()
        {
            // Only MediaId is emitted, and in invariant culture, so 1234 always gives "1234". The
            // group id is not part of the text.
            return this.MediaId.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// This methods tries to convert the given string into a mediaId.
        /// </summary>
        /// <param name="representation"> the text representation of a mediaId.</param>
        /// <param name="mediaId"> the parsed mediaId.</param>
        /// <returns> <c>true</c> if the representation could be converted into a mediaId.</returns>
        /// <remarks>
        /// <para>Attention: old versions of jobdepot use this format to look for "Media ID"-attribute values in the jdf structures.</para>
        /// <para>You are adviced to directly access members <see cref="MediaGroupId"/> or <see cref="MediaId"/> anyway,
        /// in case the format changes </para>
        /// </remarks>
        public static bool TryGetMediaId(string representation, out long mediaId)
        {
            // Null, empty, non-numeric or out-of-range text returns false and sets mediaId to 0.
            return long.TryParse(representation, out mediaId);
        }

        /// <summary>
        /// This methods creates a media identifier that describes a non-unit.
        /// </summary>
        /// <returns> the created instance.</returns>
        public static LantavoMediaIdentifier CreateNonUnitary()
        {
            // The non-unitary TagType is BySubstance, so IsSameMedia treats any two non-unitary
            // identifiers as the same media, since all their compared ids are -1.
            return new LantavoMediaIdentifier
            {
                TagId = NonUnitaryTagId,
                TagType = NonUnitaryTagType,
                MediaId = NonUnitaryMediaId,
                MediaVersionId = NonUnitaryMediaVersionId,
                MediaGroupId = NonUnitaryMediaGroupId,
                ColorantType = NonUnitaryColorantType
            };
        }

        #endregion ILantavoUpdateFrom<LantavoMediaIdentifier> Member

        #region custom

        /// <summary>
        /// Tries to copy the content of a media identifier to this instance.
        /// </summary>
        /// <param name="sourceEntry"> the entry to copy the values from.</param>
        /// <returns> true if copy was ok, false if source entry is null.</returns>
        public bool CopyContentFrom(LantavoMediaIdentifier sourceEntry)
        {
            // Returns false on null instead of throwing, unlike UpdateFrom, so callers can copy
            // from an optional source without a null check.
            if (sourceEntry == null)
            {
                return false;
            }

            TagId = sourceEntry.TagId;
            TagType = sourceEntry.TagType;
            MediaId = sourceEntry.MediaId;
            MediaVersionId = sourceEntry.MediaVersionId;
            MediaGroupId = sourceEntry.MediaGroupId;
            ColorantType = sourceEntry.ColorantType;
            
            return true;
        }

        /// <summary>
        /// Identifies the instance content in human readable format.
        /// </summary>
        /// <returns> the identifying string.</returns>
        public override string ToString()
        {
            // TagId and TagType are not printed, so identifiers that differ only there produce the
            // same text.
            return string.Format(
                                 System.Globalization.CultureInfo.InvariantCulture,
                                 "MediaId={0} / MediaVersionId={1} / MediaGroupId={2} / ColorantType={3}",
                                 MediaId,
                                 MediaVersionId,
                                 MediaGroupId,
                                 ColorantType);
        }

        #endregion custom
    }
}
