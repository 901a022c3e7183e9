/*
 * Represents a list entry that ties a LantavoMediaInfoSubset to two free-form string parameters
 * for media type and subtype. Each property setter stores a new value and raises a change
 * notification under the matching name constant only when the value differs. Equality and copying
 * first defer to the LantavoListEntry base methods and then compare or copy the subset and both
 * parameters, treating the parameters as case-insensitive.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Serialization;

namespace De.Lantavo.Common.Model {
    /// <summary>
    ///     Defines a media preset - a combination of MediaInfoSubset and MediaParameter.
    ///     Since mediaType and mediaSubType are not only deliver a String but also a parameter, they are defined as
    ///     <see cref="String" />.
    /// </summary>
    public class LantavoMediaPreset : LantavoListEntry<LantavoMediaPreset, LantavoMediaPresetIconKey> {
        #region static/const fields

        /// <summary>
        /// These are the names passed to OnPropertyChanged; each is the exact name of the property
        /// it reports.
        /// </summary>
        public const String MediaInfoSubsetPropertyName = "MediaInfoSubset";
        public const String MediaTypePropertyName = "MediaTypeParameter";
        public const String MediaSubTypePropertyName = "MediaSubTypeParameter";

        #endregion

        #region private fields

        private LantavoMediaInfoSubset _mediaInfoSubset;
        private String _mediaTypeParameter;
        private String _mediaSubTypeParameter;

        #endregion

        #region public properties

        public LantavoMediaInfoSubset MediaInfoSubset {
            get { return _mediaInfoSubset; }

            set {
                // The != check decides whether a notification is sent, so assigning the current
                // value raises nothing.
                if (_mediaInfoSubset != value) {
                    _mediaInfoSubset = value;
                    OnPropertyChanged(MediaInfoSubsetPropertyName);
                }
            }
        }

        public String MediaTypeParameter {
            [return: SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
            get { return _mediaTypeParameter; }

            set {
                // String != compares by value and case-sensitively, so a change only in letter
                // case does notify even though ValueEquals treats the two values as equal.
                if (_mediaTypeParameter != value) {
                    _mediaTypeParameter = value;
                    OnPropertyChanged(MediaTypePropertyName);
                }
            }
        }

        public String MediaSubTypeParameter {
            [return: SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
            get { return _mediaSubTypeParameter; }

            set {
                if (_mediaSubTypeParameter != value) {
                    _mediaSubTypeParameter = value;
                    OnPropertyChanged(MediaSubTypePropertyName);
                }
            }
        }

        #endregion

        [SuppressMessage("Microsoft.Design", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public LantavoMediaPreset() {
            // Starts with a fresh default-constructed subset and empty parameters, so ToString
            // prints <na> only after one of them has been set to null.
            _mediaInfoSubset = new LantavoMediaInfoSubset();
            _mediaTypeParameter = String.Empty;
            _mediaSubTypeParameter = String.Empty;
        }

        #region public methods

        #region ILantavoContentEquatable

        /// <summary>
        /// Passes ignoreId and ignoreIsActive on to ValueEqualsBase and compares the subset through
        /// LantavoMediaInfoSubset.ValueEquals, whose collection check is by reference. The
        /// parameters use OrdinalIgnoreCase, so Glossy and GLOSSY count as equal.
        /// </summary>
        public override Boolean ValueEquals(
            LantavoMediaPreset other, Boolean ignoreId, Boolean ignoreIsActive) {
            if (other == null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            return
                // ReSharper disable RedundantCheckBeforeAssignment
                base.ValueEqualsBase(other, ignoreId, ignoreIsActive)
                && MediaInfoSubset.ValueEquals(other.MediaInfoSubset)
                && String.Equals(MediaTypeParameter, other.MediaTypeParameter, StringComparison.OrdinalIgnoreCase)
                && String.Equals(MediaSubTypeParameter, other.MediaSubTypeParameter, StringComparison.OrdinalIgnoreCase); // ReSharper restore RedundantCheckBeforeAssignment
        }

        #endregion

        #region ILantavoContentEquatable

        public override Boolean ContentEquals(LantavoMediaPreset other) {
            if (other == null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Unlike ValueEquals, this also requires the same runtime type and passes false for
            // both base flags; the subset's ContentEquals is the same as its ValueEquals.
            return GetType() == other.GetType()
                   && base.ValueEqualsBase(other, false, false)
                   && MediaInfoSubset.ContentEquals(other.MediaInfoSubset)
                   && String.Equals(MediaTypeParameter, other.MediaTypeParameter, StringComparison.OrdinalIgnoreCase)
                   && String.Equals(MediaSubTypeParameter, other.MediaSubTypeParameter, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region ILantavoUpdateFrom

        public override Boolean CopyContentFrom(LantavoMediaPreset sourceEntry, Boolean ignoreId) {
            if (!base.CopyContentFromBase(sourceEntry, ignoreId)) {
                return false;
            }

            // The subset is copied into the existing instance instead of being replaced, so its
            // setter does not run and no MediaInfoSubset notification is sent. The two parameters
            // go through their setters and notify when they differ, and a false from
            // CopyContentFromBase stops before these steps.
            MediaInfoSubset.CopyContentFrom(sourceEntry.MediaInfoSubset);
            MediaTypeParameter = sourceEntry.MediaTypeParameter;
            MediaSubTypeParameter = sourceEntry.MediaSubTypeParameter;

            return true;
        }

        #endregion

        #endregion

        #region public override methods: Traceable

        public String Trace() {
            return "DisplayName="
                   + DisplayName
                   + ", Enabled="
                   + (IsActive.ToString(CultureInfo.InvariantCulture))
                   + ", Id="
                   + Id
                   + ", TagType="
                   + TagType;
        }

        public override String ToString() {
            // Any exception while formatting the extra fields is traced, and the plain base text
            // is returned instead.
            try {
                return base.ToString()
                       + String.Format(
                           CultureInfo.InvariantCulture,
                           ", MediaInfoSubset={0} / MediaType={1} / MediaSubType={2}",
                           MediaInfoSubset != null ? ("(" + MediaInfoSubset + ")") : "<na>",
                           MediaTypeParameter != null ? ("(" + MediaTypeParameter + ")") : "<na>",
                           MediaSubTypeParameter != null ? ("(" + MediaSubTypeParameter + ")") : "<na>");
            }
            catch (Exception ex) {
                LantavoTracer.TraceException(ex);
                return base.ToString();
            }
        }

        #endregion
    }
}
