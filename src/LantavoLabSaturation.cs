using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// LabSaturation identifies a single Lab L*a*b Saturation setting for a Tile.
    /// <para>This class identifies all four Gamma settings for the L*a*b Saturation Tile, and tells you
    /// whether the L*a*b Saturation is "Chained" or not.</para>
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoLabSaturation : INotifyPropertyChanged, ILantavoValueEquatable<LantavoLabSaturation>, ILantavoValueEqualizable<LantavoLabSaturation>
    {
        /// <summary>
        /// The four gamma values and the chain flag are serialized only through the [DataMember]
        /// properties below, so renaming a property changes the data contract.
        /// </summary>
        private short _gammaAPlus;
        private short _gammaAMinus;
        private short _gammaBPlus;
        private short _gammaBMinus;
        private bool _isChained;

        /// <summary>
        /// This method copies the content of the source into this instance.
        /// </summary>
        /// <param name="source"> </param>
        public void CopyContent(LantavoLabSaturation source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // IsChained is copied first here but last in ValueEqualizeTo, so listeners see change
            // notifications in a different order depending on which copy method was used.
            IsChained = source.IsChained;
            GammaAMinus = source.GammaAMinus;
            GammaAPlus = source.GammaAPlus;
            GammaBMinus = source.GammaBMinus;
            GammaBPlus = source.GammaBPlus;
        }

        /// <summary>
        /// This method resets the properties to their default values.
        /// </summary>
        public void Reset()
        {
            // All zeros and false match the state of a freshly constructed instance, so after
            // Reset ValueEquals against a new instance is true.
            IsChained = false;
            GammaAMinus = 0;
            GammaAPlus = 0;
            GammaBMinus = 0;
            GammaBPlus = 0;
        }

        /// <summary>
        /// This method checks all properties of an <see cref="LantavoLabSaturation"/> instance for equality.
        /// </summary>
        /// <param name="other"> the instance to check on properties' equality.</param>
        /// <param name="ignoreId"> is not used at all.</param>
        /// <returns>
        /// <c>true</c> if all the properties share the equal value.
        /// <c>false</c> if not.
        /// </returns>
        public bool ContentEquals(LantavoLabSaturation other, bool ignoreId)
        {
            // ignoreId has no effect because this type has no id; both methods give the same
            // result.
            return ValueEquals(other, ignoreId);
        }

        /// <summary>
        /// This method returns an informative string that represents the instance.
        /// </summary>
        /// <returns> an informative string that represents the instance.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text stable across locales. Only GA- is wrapped in
            // parentheses.
            return string.Format(CultureInfo.InvariantCulture, "GA-=({0}), GA+={1}, GB-={2}, GB+={3}, IsChained={4}", GammaAMinus, GammaAPlus, GammaBMinus, GammaBPlus, IsChained);
        }

        /*
         * Integration of property changed notification.
         */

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

        /// <summary>
        /// Gets and sets GammaAPlus.
        /// </summary>
        [DataMember]
        public short GammaAPlus
        {
            get
            {
                return _gammaAPlus;
            }

            set
            {
                // The guard makes repeated assignment of the same value silent, so CopyContent,
                // Reset and ValueEqualizeTo notify only for values that actually differ.
                if (_gammaAPlus != value)
                {
                    _gammaAPlus = value;
                    RaisePropertyChanged("GammaAPlus");
                }
            }
        }

        /// <summary>
        /// Gets and sets GammaAMinus.
        /// </summary>
        [DataMember]
        public short GammaAMinus
        {
            get
            {
                return _gammaAMinus;
            }

            set
            {
                if (_gammaAMinus != value)
                {
                    _gammaAMinus = value;
                    RaisePropertyChanged("GammaAMinus");
                }
            }
        }

        /// <summary>
        /// Gets and sets GammaBPlus.
        /// </summary>
        [DataMember]
        public short GammaBPlus
        {
            get
            {
                return _gammaBPlus;
            }

            set
            {
                if (_gammaBPlus != value)
                {
                    _gammaBPlus = value;
                    RaisePropertyChanged("GammaBPlus");
                }
            }
        }

        /// <summary>
        /// Gets and sets GammaBMinus.
        /// </summary>
        [DataMember]
        public short GammaBMinus
        {
            get
            {
                return _gammaBMinus;
            }

            set
            {
                if (_gammaBMinus != value)
                {
                    _gammaBMinus = value;
                    RaisePropertyChanged("GammaBMinus");
                }
            }
        }

        /// <summary>
        /// Gets and sets IsChained.
        /// </summary>
        [DataMember]
        public bool IsChained
        {
            get
            {
                return _isChained;
            }

            set
            {
                if (_isChained != value)
                {
                    _isChained = value;
                    RaisePropertyChanged("IsChained");
                }
            }
        }

        /// <inheritdoc/>
        public virtual bool ValueEquals(LantavoLabSaturation other, bool ignoreId)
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

            // An exact type match is required, so a derived instance never equals a base instance
            // even with identical values. Subclasses that add data need to override this.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // Every stored value takes part; adding a field without adding it here makes different
            // settings compare equal.
            if (GammaAPlus != other.GammaAPlus)
            {
                return false;
            }

            if (GammaAMinus != other.GammaAMinus)
            {
                return false;
            }

            if (GammaBPlus != other.GammaBPlus)
            {
                return false;
            }

            if (GammaBMinus != other.GammaBMinus)
            {
                return false;
            }

            if (IsChained != other.IsChained)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc/>
        public void ValueEqualizeTo(LantavoLabSaturation other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // actionWhenRemoved is not used because this type owns no child items that could be
            // removed.
            GammaAPlus = other.GammaAPlus;
            GammaAMinus = other.GammaAMinus;
            GammaBPlus = other.GammaBPlus;
            GammaBMinus = other.GammaBMinus;
            IsChained = other.IsChained;
        }
    }
}
