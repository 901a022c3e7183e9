using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// MediaIdentifier is the combination of <see cref="TagId"/>, <see cref="TagType"/>, <see cref="MediaId"/>, <see cref="MediaVersionId"/> and <see cref="MediaGroupId"/>.
    /// <para>The identifier is used in implementing <see cref="De.Lantavo.Common.ILantavoJobColorantInformation"/>.</para>
    /// </summary>
    [DataContract(IsReference = true)]
    public partial class LantavoMediaIdentifier : INotifyPropertyChanged, ILantavoValueEquatable<LantavoMediaIdentifier>, ILantavoValueEqualizable<LantavoMediaIdentifier>, ILantavoUpdateFrom<LantavoMediaIdentifier>, ILantavoUpdateComplexFrom<LantavoMediaIdentifier>
    {
        /// <summary>
        /// All six values take part in ValueEquals, while IsSameMedia compares only a subset that
        /// depends on TagType. NonUnitaryTagId is defined through NonUnitaryMediaId, so both stay
        /// -1 together.
        /// </summary>
        private LantavoColorantTypes _colorantType;
        private int _tagId;
        private LantavoTagType _tagType;
        private int _mediaVersionId;
        private long _mediaGroupId;
        private long _mediaId;

        /// <summary>
        /// Gets the test data value representation that defines a non-unitary media tag.
        /// </summary>
        public const int NonUnitaryTagId = LantavoMediaIdentifier.NonUnitaryMediaId;

        /// <summary>
        /// Gets the test data value representation that defines a non-unitary media tag.
        /// </summary>
        public const LantavoTagType NonUnitaryTagType = LantavoTagType.BySubstance;

        /// <summary>
        /// Gets the test data value representation that defines a non-unitary media.
        /// </summary>
        public const int NonUnitaryMediaId = -1;

        /// <summary>
        /// Gets the test data value representation that defines a non-unitary media version attribute. 
        /// </summary>
        public const int NonUnitaryMediaVersionId = -1;

        /// <summary>
        /// Gets the test data value representation that defines a non-unitary media group attribute. 
        /// </summary>
        public const int NonUnitaryMediaGroupId = -1;

        /// <summary>
        /// Gets the test data value representation that defines a non-unitary value of <see cref="LantavoColorantTypes"/>.
        /// </summary>
        public const LantavoColorantTypes NonUnitaryColorantType = LantavoColorantTypes.ValidColorant;
        
        /// <summary>
        /// Gets or sets the <see cref="LantavoColorantTypes"/> value that defines the colorant type of this media.
        /// </summary>
        [DataMember]
        public LantavoColorantTypes ColorantType
        {
            get
            {
                return _colorantType;
            }

            set
            {
                // Setting the current value raises no notification; the same guard applies to
                // every property in this class.
                if (_colorantType != value)
                {
                    _colorantType = value;
                    RaisePropertyChanged("ColorantType");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that uniquely identifies a media by its substance composition.
        /// </summary>
        [DataMember]
        public int TagId
        {
            get { return _tagId; }
            set
            {
                if (_tagId != value)
                {
                    _tagId = value;
                    RaisePropertyChanged("TagId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that tells how to interpret <see cref="TagId"/>.
        /// </summary>
        [DataMember]
        public LantavoTagType TagType
        {
            get { return _tagType; }
            set
            {
                if (_tagType != value)
                {
                    _tagType = value;
                    RaisePropertyChanged("TagType");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that uniquely identifies a media by the manufacturer.
        /// </summary>
        [DataMember]
        public int MediaVersionId
        {
            get { return _mediaVersionId; }
            set
            {
                if (_mediaVersionId != value)
                {
                    _mediaVersionId = value;
                    RaisePropertyChanged("MediaVersionId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that identifies a group of media.
        /// </summary>
        [DataMember]
        public long MediaGroupId
        {
            get { return _mediaGroupId; }
            set
            {
                if (_mediaGroupId != value)
                {
                    _mediaGroupId = value;
                    RaisePropertyChanged("MediaGroupId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that uniquely identifies a media within a media version.
        /// </summary>
        [DataMember]
        public long MediaId
        {
            get { return _mediaId; }
            set
            {
                if (_mediaId != value)
                {
                    _mediaId = value;
                    RaisePropertyChanged("MediaId");
                }
            }
        }

        /// <summary>
        /// This event is raised if any of this entry properties has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method raises the <see cref="PropertyChanged"/> event with the given property name in sender.
        /// </summary>
        /// <param name="propertyName"> the name of property that was changed.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <inheritdoc/>
        public virtual bool ValueEquals(LantavoMediaIdentifier other, bool ignoreId)
        {
            /*
             * Compare the objects by value - use a chain of logical ands.
             */

            if (other == null)
            {
                return false;
            }

            // ReSharper disable once PossibleUnintendedReferenceComparison
            if (other == this)
            {
                return true;
            }

            // An exact type match is required, so a derived identifier never equals a base one
            // with the same values.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // ValueEquals is stricter than IsSameMedia. Two BySubstance identifiers that differ
            // only in TagId are the same media but not value-equal.
            if (this.ColorantType != other.ColorantType)
            {
                return false;
            }

            if (this.TagId != other.TagId)
            {
                return false;
            }

            if (this.TagType != other.TagType)
            {
                return false;
            }

            if (this.MediaVersionId != other.MediaVersionId)
            {
                return false;
            }

            if (this.MediaGroupId != other.MediaGroupId)
            {
                return false;
            }

            // A mismatch in any field returns false at once; the field order affects only how soon
            // that happens.
            if (this.MediaId != other.MediaId)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc/>
        public void ValueEqualizeTo(LantavoMediaIdentifier other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Sets all six values without a change check of its own; the setters suppress
            // notifications for unchanged values. actionWhenRemoved is not used.
            this.ColorantType = other.ColorantType;
            this.TagId = other.TagId;
            this.TagType = other.TagType;
            this.MediaVersionId = other.MediaVersionId;
            this.MediaGroupId = other.MediaGroupId;
            this.MediaId = other.MediaId;
        }
    }
}
