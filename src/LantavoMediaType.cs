/*
 * Describes a printer media type by a type and subtype parameter plus an internal and a display
 * name, all observable and serializable. FitsFullMediaType matches on the two parameters only,
 * while ValueEquals also demands equal names, so two instances can fit the same parameters yet
 * differ by value. CloneFrom builds a fresh instance and fills it through UpdateFrom, which copies
 * all four strings through the change-checking setters.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Media type of a media version as the printer knows it: type and subtype parameter plus names.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoMediaType : INotifyPropertyChanged
    {
        private string _mediaTypeParameter;
        private string _mediaSubTypeParameter;
        private string _mediaTypeName;
        private string _mediaTypeDisplayName;

        #region public properties

        [DataMember]
        public string MediaTypeParameter
        {
            get { return _mediaTypeParameter; }
            set
            {
                if (_mediaTypeParameter != value)
                {
                    _mediaTypeParameter = value;
                    RaisePropertyChanged("MediaTypeParameter");
                }
            }
        }

        [DataMember]
        public string MediaSubTypeParameter
        {
            get { return _mediaSubTypeParameter; }
            set
            {
                if (_mediaSubTypeParameter != value)
                {
                    _mediaSubTypeParameter = value;
                    RaisePropertyChanged("MediaSubTypeParameter");
                }
            }
        }

        [DataMember]
        public string MediaTypeName
        {
            get { return _mediaTypeName; }
            set
            {
                if (_mediaTypeName != value)
                {
                    _mediaTypeName = value;
                    RaisePropertyChanged("MediaTypeName");
                }
            }
        }

        [DataMember]
        public string MediaTypeDisplayName
        {
            get { return _mediaTypeDisplayName; }
            set
            {
                if (_mediaTypeDisplayName != value)
                {
                    _mediaTypeDisplayName = value;
                    RaisePropertyChanged("MediaTypeDisplayName");
                }
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Whether this media type has the given type and subtype parameter (compared ordinally).
        /// </summary>
        public bool FitsFullMediaType(string mediaTypeParameter, string mediaSubTypeParameter)
        {
            // string.Equals treats two nulls as equal, so a type whose subtype is null fits a
            // query with a null subtype, but not one with any non-null subtype.
            return string.Equals(MediaTypeParameter, mediaTypeParameter, StringComparison.Ordinal)
                   && string.Equals(MediaSubTypeParameter, mediaSubTypeParameter, StringComparison.Ordinal);
        }

        /// <summary>
        /// Creates a copy of another media type, or null if it is null.
        /// </summary>
        public static LantavoMediaType CloneFrom(LantavoMediaType other)
        {
            // Null in, null out: the copy is only made for a non-null source, so UpdateFrom never
            // sees null here and cannot throw.
            LantavoMediaType newInstance = null;

            if (other != null)
            {
                // The new instance starts with no subscribers, so the events UpdateFrom raises on
                // it reach nobody.
                newInstance = new LantavoMediaType();
                newInstance.UpdateFrom(other);
            }

            return newInstance;
        }

        public bool ValueEquals(LantavoMediaType other)
        {
            // There is no reference shortcut: comparing an instance with itself still checks all
            // four fields and yields true.
            if (other == null)
            {
                return false;
            }

            return MediaTypeParameter == other.MediaTypeParameter
                   && MediaSubTypeParameter == other.MediaSubTypeParameter
                   && MediaTypeName == other.MediaTypeName
                   && MediaTypeDisplayName == other.MediaTypeDisplayName;
        }

        /// <exception cref="ArgumentNullException"> thrown if <paramref name="other"/> is <c>null</c>.</exception>
        public void UpdateFrom(LantavoMediaType other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Each setter raises PropertyChanged only for fields that differ, so updating from an
            // equal type raises no event, and listeners may see the first fields already copied
            // while later ones still hold old values.
            MediaTypeParameter = other.MediaTypeParameter;
            MediaSubTypeParameter = other.MediaSubTypeParameter;
            MediaTypeName = other.MediaTypeName;
            MediaTypeDisplayName = other.MediaTypeDisplayName;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // The null-conditional call reads the handler field once, so a handler removed between
            // check and call cannot lead to a null invocation.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
