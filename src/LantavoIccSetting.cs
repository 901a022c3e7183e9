/*
 * Holds the colour-management settings of a job: RGB and CMYK input profile Ids with their
 * use-embedded flags, a rendering intent, and flags for fast colour, X3 profile, device-CMYK
 * handling and overprint. Properties raise PropertyChanged only on change, while the copy
 * constructor writes fields directly. ValueEquals compares every value, and the two ContentEquals
 * overloads compare only the values that count for a given colour space, one of them against a
 * LantavoUnitaryIccSetting. CopyContentFrom and ValueEqualizeTo both bring this instance to
 * another's values through the setters.
 */
namespace De.Lantavo.Common.Model
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Colour-management settings: RGB and CMYK input profiles, rendering intent and output flags.
    /// Unlike LantavoHpglSetting it has no Id, so all equality here is by value. IsReference =
    /// true keeps shared instances shared through serialization.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoIccSetting : INotifyPropertyChanged, ILantavoValueEquatable<LantavoIccSetting>, ILantavoValueEqualizable<LantavoIccSetting>
    {
        #region Fields

        /// <summary>
        /// Both profile Ids start at -1 in the defaults, and their setters accept any Int32.
        /// </summary>
        private Int32 _rgbInputProfileId;
        private Int32 _cmykInputProfileId;
        private Boolean _rgbUseEmbeddedProfile;
        private Boolean _cmykUseEmbeddedProfile;
        private global::De.Lantavo.Common.LantavoRenderingIntent _renderingIntent;
        private Boolean _useFastColor;
        private Boolean _useX3Profile;
        private Boolean _disableColorManagementForDeviceCmyk;
        private Boolean _enableOverprint;

        #endregion

        #region Value Type Constructor

        /// <summary>
        /// this() applies the defaults first, then every field is overwritten directly, so the copy
        /// raises no PropertyChanged and shares nothing with the source.
        /// </summary>
        public LantavoIccSetting(LantavoIccSetting value)
            : this()
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            _renderingIntent = value._renderingIntent;
            _rgbUseEmbeddedProfile = value._rgbUseEmbeddedProfile;
            _rgbInputProfileId = value._rgbInputProfileId;
            _cmykUseEmbeddedProfile = value._cmykUseEmbeddedProfile;
            _cmykInputProfileId = value._cmykInputProfileId;
            _disableColorManagementForDeviceCmyk = value._disableColorManagementForDeviceCmyk;
            _enableOverprint = value._enableOverprint;
            _useFastColor = value._useFastColor;
            _useX3Profile = value._useX3Profile;
        }

        #endregion

        #region ValueEquatable

        /// <summary>
        /// Compares all nine values but, unlike the other comparisons in this class, throws on null
        /// instead of returning false. It makes no reference or type check, so an instance of a
        /// subclass with equal values counts as equal.
        /// </summary>
        public Boolean ValueEquals(LantavoIccSetting other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }
            return RenderingIntent == other.RenderingIntent &&
                RgbUseEmbeddedProfile == other.RgbUseEmbeddedProfile &&
                RgbInputProfileId == other.RgbInputProfileId &&
                CmykUseEmbeddedProfile == other.CmykUseEmbeddedProfile &&
                CmykInputProfileId == other.CmykInputProfileId &&
                DisableColorManagementForDeviceCmyk == other.DisableColorManagementForDeviceCmyk &&
                EnableOverprint == other.EnableOverprint &&
                UseFastColor == other.UseFastColor &&
                UseX3Profile == other.UseX3Profile;
        }

        /// <summary>
        /// Compares only what counts for the given colour space. Rgb compares the intent and the
        /// RGB and CMYK input-profile settings. RgbNative adds the device-CMYK, overprint,
        /// fast-colour and X3 flags, and so does every other colour space. Cmyk and CmykNative
        /// compare nothing, so any two instances of the same type are equal.
        /// </summary>
        public Boolean ContentEquals(LantavoIccSetting other, global::De.Lantavo.Common.LantavoColorManagementColorSpace colorManagementColorSpace)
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
            // result starts true and each check is combined with &=, so every listed comparison
            // runs and a single mismatch makes the result false. Example: two settings differing
            // only in EnableOverprint are equal for Rgb, Cmyk and CmykNative but unequal for
            // RgbNative or Lab.
            var result = true;

            switch (colorManagementColorSpace)
            {
                case global::De.Lantavo.Common.LantavoColorManagementColorSpace.Rgb:
                    result &= RenderingIntent == other.RenderingIntent;
                    result &= RgbUseEmbeddedProfile == other.RgbUseEmbeddedProfile;
                    result &= RgbInputProfileId == other.RgbInputProfileId;
                    result &= CmykUseEmbeddedProfile == other.CmykUseEmbeddedProfile;
                    result &= CmykInputProfileId == other.CmykInputProfileId;
                    break;
                // Any other colour space (Default, Lab, DeviceCmyk, BlackChannel) compares every value.
                default:
                case global::De.Lantavo.Common.LantavoColorManagementColorSpace.RgbNative:
                    result &= RenderingIntent == other.RenderingIntent;
                    result &= RgbUseEmbeddedProfile == other.RgbUseEmbeddedProfile;
                    result &= RgbInputProfileId == other.RgbInputProfileId;
                    result &= CmykUseEmbeddedProfile == other.CmykUseEmbeddedProfile;
                    result &= CmykInputProfileId == other.CmykInputProfileId;
                    result &= DisableColorManagementForDeviceCmyk == other.DisableColorManagementForDeviceCmyk;
                    result &= EnableOverprint == other.EnableOverprint;
                    result &= UseFastColor == other.UseFastColor;
                    result &= UseX3Profile == other.UseX3Profile;
                    break;
                case global::De.Lantavo.Common.LantavoColorManagementColorSpace.Cmyk:
                case global::De.Lantavo.Common.LantavoColorManagementColorSpace.CmykNative:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Compares against a LantavoUnitaryIccSetting for the same colour spaces as the overload
        /// above, but skips the reference and type checks because the argument is of another type.
        /// </summary>
        public Boolean ContentEquals(
            LantavoUnitaryIccSetting unitaryOther,
            global::De.Lantavo.Common.LantavoColorManagementColorSpace colorManagementColorSpace)
        {
            if (unitaryOther == null)
            {
                return false;
            }

            var result = true;

            switch (colorManagementColorSpace)
            {
                case global::De.Lantavo.Common.LantavoColorManagementColorSpace.Rgb:
                    // The pattern match fails when the unitary flag holds no Boolean, for example
                    // when it is null. An unset flag therefore counts as a mismatch rather than
                    // matching anything.
                    result &= unitaryOther.RgbUseEmbeddedProfile is Boolean v1 && v1 == RgbUseEmbeddedProfile;
                    result &= unitaryOther.RgbInputProfileId == RgbInputProfileId;
                    result &= unitaryOther.CmykUseEmbeddedProfile is Boolean v2 && v2 == CmykUseEmbeddedProfile;
                    result &= unitaryOther.CmykInputProfileId == CmykInputProfileId;
                    result &= unitaryOther.RenderingIntent == RenderingIntent;
                    break;
                default:
                case global::De.Lantavo.Common.LantavoColorManagementColorSpace.RgbNative:
                    result &= unitaryOther.RgbUseEmbeddedProfile is Boolean v3 && v3 == RgbUseEmbeddedProfile;
                    result &= unitaryOther.RgbInputProfileId == RgbInputProfileId;
                    result &= unitaryOther.CmykUseEmbeddedProfile is Boolean v4 && v4 == CmykUseEmbeddedProfile;
                    result &= unitaryOther.CmykInputProfileId == CmykInputProfileId;
                    result &= unitaryOther.RenderingIntent == RenderingIntent;
                    result &= unitaryOther.DisableColorManagementForDeviceCmyk is Boolean v7 &&
                              DisableColorManagementForDeviceCmyk == v7;
                    result &= unitaryOther.EnableOverprint is Boolean v8 && EnableOverprint == v8;
                    result &= unitaryOther.UseFastColor is Boolean v9 && UseFastColor == v9;
                    result &= unitaryOther.UseX3Profile is Boolean v10 && UseX3Profile == v10;
                    break;
                // Cmyk and CmykNative compare nothing, so any non-null unitary value matches.
                case global::De.Lantavo.Common.LantavoColorManagementColorSpace.Cmyk:
                case global::De.Lantavo.Common.LantavoColorManagementColorSpace.CmykNative:
                    break;
            }

            return result;
        }

        #endregion

        #region Copy

        /// <summary>
        /// Copies through the setters, so each changed value raises PropertyChanged. It throws on
        /// null and otherwise returns true after copying.
        /// </summary>
        public Boolean CopyContentFrom(LantavoIccSetting sourceEntry)
        {
            if (sourceEntry == null)
            {
                throw new ArgumentNullException(nameof(sourceEntry));
            }

            RenderingIntent = sourceEntry.RenderingIntent;
            RgbUseEmbeddedProfile = sourceEntry.RgbUseEmbeddedProfile;
            RgbInputProfileId = sourceEntry.RgbInputProfileId;
            CmykUseEmbeddedProfile = sourceEntry.CmykUseEmbeddedProfile;
            CmykInputProfileId = sourceEntry.CmykInputProfileId;
            DisableColorManagementForDeviceCmyk = sourceEntry.DisableColorManagementForDeviceCmyk;
            EnableOverprint = sourceEntry.EnableOverprint;
            UseFastColor = sourceEntry.UseFastColor;
            UseX3Profile = sourceEntry.UseX3Profile;

            return true;
        }

        #endregion

        #region Default Property Values

        /// <summary>
        /// Runs from the default constructor. RenderingIntent goes through its setter while the
        /// rest are written directly, and no handler can be attached yet inside the constructor, so
        /// neither path is observed. Both embedded-profile flags, X3 and fast colour start off,
        /// while device-CMYK disabling and overprint start on.
        /// </summary>
        private void AdditionalLantavoIccSettingInitialization()
        {
            RenderingIntent = global::De.Lantavo.Common.LantavoRenderingIntent.Perceptual;
            _rgbUseEmbeddedProfile = false;
            _rgbInputProfileId = -1;
            _cmykUseEmbeddedProfile = false;
            _cmykInputProfileId = -1;
            _useX3Profile = false;
            _useFastColor = false;
            _disableColorManagementForDeviceCmyk = true;
            _enableOverprint = true;
        }

        #endregion Default Property Values

        #region Constructors

        public LantavoIccSetting()
        {
            AdditionalLantavoIccSettingInitialization();
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Like every setter in this class, it stores the value and raises PropertyChanged only
        /// when the value changes.
        /// </summary>
        [DataMember]
        public Int32 RgbInputProfileId
        {
            get { return _rgbInputProfileId; }
            set
            {
                if (this._rgbInputProfileId != value)
                {
                    this._rgbInputProfileId = value;
                    this.RaisePropertyChanged(nameof(this.RgbInputProfileId));
                }
            }
        }

        [DataMember]
        public Int32 CmykInputProfileId
        {
            get { return _cmykInputProfileId; }
            set
            {
                if (_cmykInputProfileId != value)
                {
                    _cmykInputProfileId = value;
                    this.RaisePropertyChanged(nameof(this.CmykInputProfileId));
                }
            }
        }

        [DataMember]
        public Boolean RgbUseEmbeddedProfile
        {
            get { return _rgbUseEmbeddedProfile; }
            set
            {
                if (_rgbUseEmbeddedProfile != value)
                {
                    _rgbUseEmbeddedProfile = value;
                    this.RaisePropertyChanged(nameof(this.RgbUseEmbeddedProfile));
                }
            }
        }

        [DataMember]
        public Boolean CmykUseEmbeddedProfile
        {
            get { return _cmykUseEmbeddedProfile; }
            set
            {
                if (_cmykUseEmbeddedProfile != value)
                {
                    _cmykUseEmbeddedProfile = value;
                    this.RaisePropertyChanged(nameof(this.CmykUseEmbeddedProfile));
                }
            }
        }

        /// <summary>
        /// Starts as Perceptual. It is compared in every colour space except Cmyk and CmykNative.
        /// </summary>
        [DataMember]
        public global::De.Lantavo.Common.LantavoRenderingIntent RenderingIntent
        {
            get { return _renderingIntent; }
            set
            {
                if (_renderingIntent != value)
                {
                    _renderingIntent = value;
                    this.RaisePropertyChanged(nameof(this.RenderingIntent));
                }
            }
        }

        [DataMember]
        public Boolean UseFastColor
        {
            get { return _useFastColor; }
            set
            {
                if (_useFastColor != value)
                {
                    _useFastColor = value;
                    this.RaisePropertyChanged(nameof(this.UseFastColor));
                }
            }
        }

        [DataMember]
        public Boolean UseX3Profile
        {
            get { return _useX3Profile; }
            set
            {
                if (_useX3Profile != value)
                {
                    _useX3Profile = value;
                    this.RaisePropertyChanged(nameof(this.UseX3Profile));
                }
            }
        }

        /// <summary>
        /// Starts true. ContentEquals compares it only for RgbNative and the other colour spaces
        /// that compare every value, not for Rgb.
        /// </summary>
        [DataMember]
        public Boolean DisableColorManagementForDeviceCmyk
        {
            get { return _disableColorManagementForDeviceCmyk; }
            set
            {
                if (_disableColorManagementForDeviceCmyk != value)
                {
                    _disableColorManagementForDeviceCmyk = value;
                    RaisePropertyChanged(nameof(DisableColorManagementForDeviceCmyk));
                }
            }
        }

        [DataMember]
        public Boolean EnableOverprint
        {
            get { return _enableOverprint; }
            set
            {
                if (_enableOverprint != value)
                {
                    _enableOverprint = value;
                    RaisePropertyChanged(nameof(EnableOverprint));
                }
            }
        }

        #endregion Properties

        #region ValueEquatable

        /// <summary>
        /// Compares the same nine values as ValueEquals(other), but returns false on null and
        /// requires an exact type match. ignoreId is not consulted because this type carries no Id.
        /// </summary>
        public virtual Boolean ValueEquals(LantavoIccSetting other, Boolean ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            if (RgbInputProfileId != other.RgbInputProfileId) { return false; }
            if (CmykInputProfileId != other.CmykInputProfileId) { return false; }
            if (RgbUseEmbeddedProfile != other.RgbUseEmbeddedProfile) { return false; }
            if (CmykUseEmbeddedProfile != other.CmykUseEmbeddedProfile) { return false; }
            if (RenderingIntent != other.RenderingIntent) { return false; }
            if (UseFastColor != other.UseFastColor) { return false; }
            if (UseX3Profile != other.UseX3Profile) { return false; }
            if (DisableColorManagementForDeviceCmyk != other.DisableColorManagementForDeviceCmyk)
            {
                return false;
            }
            if (EnableOverprint != other.EnableOverprint) { return false; }
            return true;
        }

        /// <summary>
        /// Assigns every value through the setters, so only values that differ raise
        /// PropertyChanged and the instance itself is kept. It reaches the same state as
        /// CopyContentFrom, in a different property order.
        /// </summary>
        public void ValueEqualizeTo(LantavoIccSetting other, Action<Object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            this.RgbInputProfileId = other.RgbInputProfileId;
            this.CmykInputProfileId = other.CmykInputProfileId;
            this.RgbUseEmbeddedProfile = other.RgbUseEmbeddedProfile;
            this.CmykUseEmbeddedProfile = other.CmykUseEmbeddedProfile;
            this.RenderingIntent = other.RenderingIntent;
            this.UseFastColor = other.UseFastColor;
            this.UseX3Profile = other.UseX3Profile;
            this.DisableColorManagementForDeviceCmyk = other.DisableColorManagementForDeviceCmyk;
            this.EnableOverprint = other.EnableOverprint;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// All setters call this, and the event arguments carry the name given by nameof at each
        /// call site.
        /// </summary>
        protected void RaisePropertyChanged(String propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
