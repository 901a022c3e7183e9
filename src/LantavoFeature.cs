/*
 * Models a single feature, identified by a string Key, with flags for whether it can be
 * reassigned, whether it counts toward licensing and whether it is currently active. Each property
 * setter compares the new value with the stored one and raises PropertyChanged only on a real
 * change; LantavoRole relies on this to relay Key edits. ValueEquals and CopyContentFrom cover the
 * same set of values, with Id optionally skipped, and ContentEquals forwards to ValueEquals.
 * IdComparer gives a separate identity by Id alone, used for matching feature lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so one feature
    /// instance referenced from several places deserializes as one object rather than as copies.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoFeature : ILantavoLocalizedDisplayNameReadOnly, ILantavoValueEquatable<LantavoFeature>, INotifyPropertyChanged
    {
        public const string ACTIVATED_KEY_NAME = "Activated";
        /// <summary>
        /// These keys are matched against Key by LantavoRole.IsKeyActive, which compares ordinally
        /// and case-sensitively.
        /// </summary>
        public const string MONO_PRINT_KEY = "MonoPrint";
        public const string COLOR_PRINT_KEY = "ColorPrint";
        public const string MONO_SCAN_KEY = "MonoScan";
        public const string COLOR_SCAN_KEY = "ColorScan";
        public const string MONO_COPY_KEY = "MonoCopy";
        public const string COLOR_COPY_KEY = "ColorCopy";
        public const string MONO_PRINT_TOUCH_KEY = "MonoPrintForTouch";
        public const string COLOR_PRINT_TOUCH_KEY = "ColorPrintForTouch";

        #region Properties

        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                // Because of this change check, assigning the same Id again raises no
                // PropertyChanged; every setter in this class follows the same pattern.
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged(IdPropertyName);
                }
            }
        }
        private int _id;
        public const string IdPropertyName = "Id";

        [DataMember]
        public string Key
        {
            get { return _key; }
            set
            {
                // String inequality is ordinal and case-sensitive, so changing "MonoPrint" to
                // "monoprint" counts as a change and raises the event, which LantavoRole relays as
                // a change of its Features.
                if (_key != value)
                {
                    _key = value;
                    OnPropertyChanged(KeyPropertyName);
                }
            }
        }
        private string _key;
        public const string KeyPropertyName = "Key";

        [DataMember]
        public bool IsReassignable
        {
            get { return _isReassignable; }
            set
            {
                if (_isReassignable != value)
                {
                    _isReassignable = value;
                    OnPropertyChanged(IsReassignablePropertyName);
                }
            }
        }
        private bool _isReassignable;
        public const string IsReassignablePropertyName = "IsReassignable";

        [DataMember]
        public string LocalizationKey
        {
            get { return _localizationKey; }
            set
            {
                if (_localizationKey != value)
                {
                    _localizationKey = value;
                    OnPropertyChanged(LocalizationKeyPropertyName);
                }
            }
        }

        private string _localizationKey;
        public const string LocalizationKeyPropertyName = "LocalizationKey";

        [DataMember]
        public bool IsLicenseRelevant
        {
            get { return _isLicenseRelevant; }
            set
            {
                if (_isLicenseRelevant != value)
                {
                    _isLicenseRelevant = value;
                    OnPropertyChanged(IsLicenseRelevantPropertyName);
                }
            }
        }

        private bool _isLicenseRelevant;
        public const string IsLicenseRelevantPropertyName = "IsLicenseRelevant";

        /// <summary>
        /// IsActive is what LantavoRole.GetActiveFeatureKeys filters on; it is serialized, but it
        /// takes no part in ValueEquals or CopyContentFrom.
        /// </summary>
        [DataMember]
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged(IsActiveRelevantPropertyName);
                }
            }
        }

        private bool _isActive;
        public const string IsActiveRelevantPropertyName = "IsActive";

        #endregion Properties

        /// <summary>
        /// Key is set through its setter; passing null leaves the feature in the same state as one
        /// built with the parameterless constructor.
        /// </summary>
        public LantavoFeature(string key)
        {
            Key = key;
        }

        public LantavoFeature() { }

        /// <summary>
        /// Returns false for null, true for the same instance, and false when the runtime types
        /// differ, so a subclass instance never equals a base LantavoFeature with identical values.
        /// It then compares Id unless ignoreId is set, followed by Key, IsReassignable,
        /// LocalizationKey and IsLicenseRelevant, with strings compared ordinally. Example: two
        /// features with Ids 3 and 7 and otherwise equal values are equal only when ignoreId is
        /// true.
        /// </summary>
        public virtual bool ValueEquals(LantavoFeature other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (GetType() != other.GetType())
            {
                return false;
            }

            if (!ignoreId && Id != other.Id)
            {
                return false;
            }

            if (Key != other.Key)
            {
                return false;
            }

            if (IsReassignable != other.IsReassignable)
            {
                return false;
            }

            if (LocalizationKey != other.LocalizationKey)
            {
                return false;
            }

            if (IsLicenseRelevant != other.IsLicenseRelevant)
            {
                return false;
            }

            return true;
        }

        #region ILantavoContentCloneable<LantavoFeature> Members

        /// <summary>
        /// Forwards to ValueEquals, so both names always give the same answer.
        /// </summary>
        public bool ContentEquals(LantavoFeature other, bool ignoreId)
        {
            return ValueEquals(other, ignoreId);
        }

        /// <summary>
        /// Copies values of the given other object into this object.
        /// </summary>
        /// <param name="ignoreId">Determines if values of the other object's Id should be ignored.
        /// Use this, if the other object should be appended to this object instead of updating this object.</param>
        public void CopyContentFrom(LantavoFeature other, bool ignoreId)
        {
            // Unlike ValueEquals, which treats null as simply unequal, copying from null throws.
            if (other == null)
                throw new ArgumentNullException("other");

            if (!ignoreId)
                Id = other.Id;

            // Each assignment goes through a setter, so only the values that actually differ raise
            // PropertyChanged; IsActive keeps its current value.
            Key = other.Key;
            IsReassignable = other.IsReassignable;
            LocalizationKey = other.LocalizationKey;
            IsLicenseRelevant = other.IsLicenseRelevant;
        }

        #endregion

        /// <summary>
        /// Returns Key unchanged, which is null for a feature created without a key.
        /// </summary>
        public override string ToString()
        {
            return Key;
        }


        /// <summary>
        /// Shows the raw Key; LocalizationKey is not consulted here.
        /// </summary>
        public string DisplayName
        {
            get 
            {
                return Key;
            }
        }

        #region INotifyPropertyChanged members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property value changes.
        /// </summary>
        /// <param name="propertyName"> The property name. </param>
        protected void OnPropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged members

        #region CustomComparers

        /// <summary>
        /// Two features count as the same here when their Ids match, whatever their other values;
        /// LantavoRole uses this to match its feature list.
        /// </summary>
        public static readonly IEqualityComparer<LantavoFeature> IdComparer = new LantavoTransformationComparer<LantavoFeature, int>(
            feature => feature.Id);

        #endregion
    }
}
