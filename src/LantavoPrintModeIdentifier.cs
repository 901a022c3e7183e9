using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Business object class for la properties referenced <see cref="PrintModeIdentifier"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoPrintModeIdentifier : ILantavoUpdateFrom<LantavoPrintModeIdentifier>, ILantavoUpdateComplexFrom<LantavoPrintModeIdentifier>, INotifyPropertyChanged, ILantavoValueEquatable<LantavoPrintModeIdentifier>, ILantavoValueEqualizable<LantavoPrintModeIdentifier>
    {
        /// <summary>
        /// Tag Id is NOT part of this identifier.
        /// </summary>
        public const int NonUnitaryTagId = -1;

        /// <summary>
        /// Tag Type is NOT part of this identifier.
        /// </summary>
        public const LantavoTagType NonUnitaryTagType = LantavoTagType.NonUnitary;

        /// <summary>
        /// Print Mode Id is NOT part of this identifier.
        /// </summary>
        public const int NonUnitaryPrintModeId = -1;

        /// <summary>
        /// Print Mode Version Id NOT is part of this identifier.
        /// </summary>
        public const int NonUnitaryPrintModeVersionId = -1;

        /// <summary>
        /// A default-constructed identifier holds 0 in its ids, not the -1 markers;
        /// CreateNonUnitary sets those.
        /// </summary>
        private int _printModeId;

        private int _tagId;

        private LantavoTagType _tagType;

        private int _printModeVersionId;

        /// <summary>
        /// Raised by <see cref="UpdateComplexFrom"/> if value by reference on some property have been updated.
        /// </summary>
        public event EventHandler<EventArgs> ComplexUpdateOccurred;

        /// <summary>
        /// Raises <see cref="ComplexUpdateOccurred"/>.
        /// </summary>
        protected void OnComplexUpdateOccurred()
        {
            LantavoNewToolsPortable.Raise(ComplexUpdateOccurred, this, EventArgs.Empty);
        }

        /// <summary>
        /// Assign all properties values from another instance.
        /// </summary>
        /// <remarks>
        /// Implement this to be able to support TPC inheritance without copying the base push business object - every time.
        /// </remarks>
        /// <param name="other">The other push business object.</param>
        public void UpdateComplexFrom(LantavoPrintModeIdentifier other)
        {
            // UpdateFrom throws on null before the event, so ComplexUpdateOccurred fires only
            // after all four values are in place.
            UpdateFrom(other);
            OnComplexUpdateOccurred();
        }

        /// <summary>
        /// Assign all properties values from another instance.
        /// </summary>
        /// <param name="other">The other push business object.</param>
        public void UpdateFrom(LantavoPrintModeIdentifier other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            // Each setter raises PropertyChanged only on a real change, in the order TagId,
            // TagType, PrintModeId, PrintModeVersionId. A handler reacting to TagType still sees
            // the old print mode ids.
            this.TagId = other.TagId;
            this.TagType = other.TagType;
            this.PrintModeId = other.PrintModeId;
            this.PrintModeVersionId = other.PrintModeVersionId;
        }

        /// <summary>
        /// Clone from another instance.
        /// </summary>
        /// <param name="other">The other push business object.</param>
        public static LantavoPrintModeIdentifier CloneFrom(LantavoPrintModeIdentifier other)
        {
            // Null gives null here, unlike UpdateFrom, which throws.
            if (other == null)
            {
                return null;
            }
            // The fresh instance has no handlers attached yet when UpdateFrom raises its change
            // events.
            var retVal = new LantavoPrintModeIdentifier();
            retVal.UpdateFrom(other);
            return retVal;
        }

        /// <summary>
        /// Create a new instance (non-unitary).
        /// </summary>
        public static LantavoPrintModeIdentifier CreateNonUnitary()
        {
            return new LantavoPrintModeIdentifier
            {
                TagId = NonUnitaryTagId,
                TagType = NonUnitaryTagType,
                PrintModeId = NonUnitaryPrintModeId,
                PrintModeVersionId = NonUnitaryPrintModeVersionId,
            };
        }

        /// <summary>
        /// Tests via value, if this identifier is identical to another one.
        /// </summary>
        public bool IsSamePrintMode(LantavoPrintModeIdentifier value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            bool isSame;
            // Which fields count depends only on this.TagType, so the test is not symmetric. For
            // example, with this non-unitary and both sides holding print mode 5 version 2, the
            // result is true even if value carries a tag. Reversed, the tag types differ and it is
            // false.
            if (this.TagType == LantavoTagType.NonUnitary)
            {
                // Tag fields are ignored in this branch.
                isSame = this.PrintModeId == value.PrintModeId && this.PrintModeVersionId == value.PrintModeVersionId;
            }
            else
            {
                // Print mode ids are ignored when a tag is present.
                isSame = this.TagType == value.TagType && this.TagId == value.TagId;
            }
            return isSame;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public LantavoPrintModeIdentifier()
        {
        }

        /// <summary>
        /// Gets or sets <see cref="PrintModeId"/>.
        /// </summary>
        [DataMember]
        public int PrintModeId
        {
            get
            {
                return this._printModeId;
            }
            set
            {
                // The equality guard keeps repeated copies of the same values silent.
                if (this._printModeId != value)
                {
                    this._printModeId = value;
                    this.RaisePropertyChanged("PrintModeId");
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="TagId"/>.
        /// </summary>
        [DataMember]
        public int TagId
        {
            get
            {
                return this._tagId;
            }
            set
            {
                if (this._tagId != value)
                {
                    this._tagId = value;
                    this.RaisePropertyChanged("TagId");
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="TagType"/>.
        /// </summary>
        [DataMember]
        public LantavoTagType TagType
        {
            get
            {
                return this._tagType;
            }
            set
            {
                if (this._tagType != value)
                {
                    this._tagType = value;
                    this.RaisePropertyChanged("TagType");
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="PrintModeVersionId"/>.
        /// </summary>
        [DataMember]
        public int PrintModeVersionId
        {
            get
            {
                return this._printModeVersionId;
            }
            set
            {
                if (this._printModeVersionId != value)
                {
                    this._printModeVersionId = value;
                    this.RaisePropertyChanged("PrintModeVersionId");
                }
            }
        }

        /// <summary>
        /// Checks if the given value <paramref name="other"/> is equal with this by value.
        /// </summary>
        /// <param name="other">Value to test.</param>
        /// <param name="ignoreId">Specify <see langword="true"/> in order to prevent use of <see cref="ILantavoEntityId.Id"/> during the comparison. </param>
        /// <returns><see langword="true"/> if equal otherwise <see langword="false"/>.</returns>
        public virtual bool ValueEquals(LantavoPrintModeIdentifier other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // A subclass instance never equals a base instance, even with matching fields.
            if (other.GetType() != this.GetType())
            {
                return false;
            }
            // Unlike IsSamePrintMode, all four fields must match whatever the TagType.
            if (this.PrintModeId != other.PrintModeId)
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
            if (this.PrintModeVersionId != other.PrintModeVersionId)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the state of this onto the given value <paramref name="other"/>.
        /// </summary>
        /// <param name="other">Another value.</param>
        /// <param name="actionWhenRemoved"></param>
        public void ValueEqualizeTo(LantavoPrintModeIdentifier other, Action<object> actionWhenRemoved)
        {
            // Values flow from other into this, and this raises this instance's own
            // PropertyChanged events.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            this.PrintModeId = other.PrintModeId;
            this.TagId = other.TagId;
            this.TagType = other.TagType;
            this.PrintModeVersionId = other.PrintModeVersionId;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The name must match the property exactly, or bindings listening for it will not
            // update.
            LantavoNewToolsPortable.Raise(this.PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
