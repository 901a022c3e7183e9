/*
 * Holds one set of colour-management options as a mutable object that reports changes through
 * INotifyPropertyChanged: embedded-profile choices for RGB and CMYK, a rendering intent, two input
 * profile ids and four more flags. Each property setter compares the new value with its backing
 * field and raises PropertyChanged, named by the matching public constant, only when the value
 * differs. The constructors write the fields directly and so raise no events. The two Update
 * overloads copy all nine values through the setters, so listeners get one notification per value
 * that changed. CreateNonUnitary builds an instance from the NonUnitary static values.
 */
namespace De.Lantavo.Common.Model {
    using De.Lantavo.Common;
    using System;
    using System.ComponentModel;

    public sealed class LantavoUnitaryIccSetting : INotifyPropertyChanged {
        /// <summary>
        /// The NonUnitary values feed CreateNonUnitary. These nullable static readonly fields have
        /// no initialiser, so they hold null, and the instance built from them leaves every
        /// Boolean? option unset.
        /// </summary>
        public static readonly bool? NonUnitaryRgbUseEmbeddedProfile;
        public static readonly bool? NonUnitaryCmykUseEmbeddedProfile;

        /// <summary>
        /// The rendering intent given to a non-unitary instance is the enum value 0, whichever
        /// member that is.
        /// </summary>
        public const LantavoRenderingIntent NonUnitaryRenderingIntent = 0;

        /// <summary>
        /// Both input profile ids of a non-unitary instance are -1.
        /// </summary>
        public const Int32 NonUnitaryRgbInputProfileId = -1;
        public const Int32 NonUnitaryCmykInputProfileId = -1;

        public static readonly Boolean? NonUnitaryUseX3Profile;
        public static readonly Boolean? NonUnitaryUseFastColor;
        public static readonly Boolean? NonUnitaryDisableColorManagementForDeviceCmyk;
        public static readonly Boolean? NonUnitaryEnableOverprint;

        private Boolean? _rgbUseEmbeddedProfile;
        public const String RgbUseEmbeddedProfilePropertyName = "RgbUseEmbeddedProfile";
        public Boolean? RgbUseEmbeddedProfile {
            get { return _rgbUseEmbeddedProfile; }
            set {
                // Lifted nullable equality is used here. Null against null counts as equal and
                // raises nothing, while null to false, or true to null, counts as a change and
                // raises PropertyChanged with "RgbUseEmbeddedProfile".
                if (_rgbUseEmbeddedProfile != value) {
                    _rgbUseEmbeddedProfile = value;
                    OnPropertyChanged(RgbUseEmbeddedProfilePropertyName);
                }
            }
        }

        private Boolean? _cmykUseEmbeddedProfile;
        public const String CmykUseEmbeddedProfilePropertyName = "CmykUseEmbeddedProfile";
        public Boolean? CmykUseEmbeddedProfile {
            get { return _cmykUseEmbeddedProfile; }
            set {
                if (_cmykUseEmbeddedProfile != value) {
                    _cmykUseEmbeddedProfile = value;
                    OnPropertyChanged(CmykUseEmbeddedProfilePropertyName);
                }
            }
        }

        private LantavoRenderingIntent _renderingIntent;
        public const String RenderingIntentPropertyName = "RenderingIntent";
        public LantavoRenderingIntent RenderingIntent {
            get { return _renderingIntent; }
            set {
                if (_renderingIntent != value) {
                    _renderingIntent = value;
                    OnPropertyChanged(RenderingIntentPropertyName);
                }
            }
        }

        private Int32 _rgbInputProfileId;
        /// <summary>
        /// The constant's name leaves out "Input", but its value is the property's own name, and
        /// that value is what subscribers receive in PropertyChangedEventArgs.PropertyName.
        /// </summary>
        public const String RgbProfileIdPropertyName = "RgbInputProfileId";
        public Int32 RgbInputProfileId {
            get { return _rgbInputProfileId; }
            set {
                // Setting the same id twice in a row, for example 5 and then 5, raises an event
                // only for the first assignment.
                if (_rgbInputProfileId != value) {
                    _rgbInputProfileId = value;
                    OnPropertyChanged(RgbProfileIdPropertyName);
                }
            }
        }

        private Int32 _cmykInputProfileId;
        public const String CmykProfileIdPropertyName = "CmykInputProfileId";
        public Int32 CmykInputProfileId {
            get { return _cmykInputProfileId; }
            set {
                if (_cmykInputProfileId != value) {
                    _cmykInputProfileId = value;
                    OnPropertyChanged(CmykProfileIdPropertyName);
                }
            }
        }

        private Boolean? _useX3Profile;
        public const String UseX3ProfilePropertyName = "UseX3Profile";
        public Boolean? UseX3Profile {
            get { return _useX3Profile; }
            set {
                if (_useX3Profile != value) {
                    _useX3Profile = value;
                    OnPropertyChanged(UseX3ProfilePropertyName);
                }
            }
        }

        private Boolean? _useFastColor;
        public const String UseFastColorPropertyName = "UseFastColor";
        public Boolean? UseFastColor {
            get { return _useFastColor; }
            set {
                if (_useFastColor != value) {
                    _useFastColor = value;
                    OnPropertyChanged(UseFastColorPropertyName);
                }
            }
        }

        private Boolean? _disableColorManagementForDeviceCmyk;
        public const String DisableColorManagementForDeviceCmykPropertyName = "DisableColorManagementForDeviceCmyk";
        public Boolean? DisableColorManagementForDeviceCmyk {
            get { return _disableColorManagementForDeviceCmyk; }
            set {
                if (_disableColorManagementForDeviceCmyk != value) {
                    _disableColorManagementForDeviceCmyk = value;
                    OnPropertyChanged(DisableColorManagementForDeviceCmykPropertyName);
                }
            }
        }

        private Boolean? _enableOverprint;
        public const String EnableOverprintPropertyName = "EnableOverprint";
        public Boolean? EnableOverprint {
            get { return _enableOverprint; }
            set {
                if (_enableOverprint != value) {
                    _enableOverprint = value;
                    OnPropertyChanged(EnableOverprintPropertyName);
                }
            }
        }

        /// <summary>
        /// All fields keep their CLR defaults: every Boolean? option is null, the intent is 0 and
        /// both ids are 0. This differs from CreateNonUnitary, whose ids are -1.
        /// </summary>
        public LantavoUnitaryIccSetting() { }

        /// <summary>
        /// The backing fields are assigned directly rather than through the setters, so no
        /// PropertyChanged fires during construction. The arguments are stored as given, with no
        /// range check on the ids or the intent.
        /// </summary>
        public LantavoUnitaryIccSetting(Boolean? useEmbeddedRgbProfile, Boolean? useEmbeddedCmykProfile, LantavoRenderingIntent renderingIntent, Int32 rgbProfileId, Int32 cmykProfileId, Boolean? useX3Profile, Boolean? useFastColor, Boolean? disableColorManagementForDeviceCmyk, Boolean? enableOverprint) {
            this._rgbUseEmbeddedProfile = useEmbeddedRgbProfile;
            this._cmykUseEmbeddedProfile = useEmbeddedCmykProfile;
            this._renderingIntent = renderingIntent;
            this._rgbInputProfileId = rgbProfileId;
            this._cmykInputProfileId = cmykProfileId;
            this._useX3Profile = useX3Profile;
            this._useFastColor = useFastColor;
            this._disableColorManagementForDeviceCmyk = disableColorManagementForDeviceCmyk;
            this._enableOverprint = enableOverprint;
        }

        /// <summary>
        /// Reads the nine values through source's getters into this instance's fields, raising no
        /// events. All nine are value types (bool?, enum, int), so later changes to either object
        /// leave the other unchanged.
        /// </summary>
        public LantavoUnitaryIccSetting(LantavoUnitaryIccSetting source) {
            if (null == source) {
                throw new ArgumentNullException("source");
            }
            this._rgbUseEmbeddedProfile = source.RgbUseEmbeddedProfile;
            this._cmykUseEmbeddedProfile = source.CmykUseEmbeddedProfile;
            this._renderingIntent = source.RenderingIntent;
            this._rgbInputProfileId = source.RgbInputProfileId;
            this._cmykInputProfileId = source.CmykInputProfileId;
            this._useX3Profile = source.UseX3Profile;
            this._useFastColor = source.UseFastColor;
            this._disableColorManagementForDeviceCmyk = source.DisableColorManagementForDeviceCmyk;
            this._enableOverprint = source.EnableOverprint;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter reports its change through this method, which passes this instance as the
        /// sender to the Raise extension.
        /// </summary>
        private void OnPropertyChanged(string propertyName) {
            this.PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Each call returns a new instance with every flag null, rendering intent 0 and both
        /// profile ids -1. Because it goes through the full constructor, no events are raised.
        /// </summary>
        public static LantavoUnitaryIccSetting CreateNonUnitary() {
            return new LantavoUnitaryIccSetting(LantavoUnitaryIccSetting.NonUnitaryRgbUseEmbeddedProfile, LantavoUnitaryIccSetting.NonUnitaryCmykUseEmbeddedProfile, LantavoUnitaryIccSetting.NonUnitaryRenderingIntent, LantavoUnitaryIccSetting.NonUnitaryRgbInputProfileId, LantavoUnitaryIccSetting.NonUnitaryCmykInputProfileId, LantavoUnitaryIccSetting.NonUnitaryUseX3Profile, LantavoUnitaryIccSetting.NonUnitaryUseFastColor, LantavoUnitaryIccSetting.NonUnitaryDisableColorManagementForDeviceCmyk, LantavoUnitaryIccSetting.NonUnitaryEnableOverprint);
        }

        /// <summary>
        /// Copies the nine same-named values from a LantavoIccSetting through the property setters,
        /// so only the values that differ raise PropertyChanged, one event each. Events follow the
        /// order of the assignments below, where UseFastColor comes before UseX3Profile. A listener
        /// that reacts to each event sees a partly updated object in between. For example, if only
        /// the intent and the CMYK id differ, listeners get RenderingIntent and then
        /// CmykInputProfileId.
        /// </summary>
        public void Update(LantavoIccSetting iccSetting) {
            if (null == iccSetting) {
                throw new ArgumentNullException("iccSetting");
            }

            this.RgbUseEmbeddedProfile = iccSetting.RgbUseEmbeddedProfile;
            this.CmykUseEmbeddedProfile = iccSetting.CmykUseEmbeddedProfile;

            this.RenderingIntent = iccSetting.RenderingIntent;

            this.RgbInputProfileId = iccSetting.RgbInputProfileId;
            this.CmykInputProfileId = iccSetting.CmykInputProfileId;

            this.UseFastColor = iccSetting.UseFastColor;
            this.UseX3Profile = iccSetting.UseX3Profile;
            this.DisableColorManagementForDeviceCmyk = iccSetting.DisableColorManagementForDeviceCmyk;
            this.EnableOverprint = iccSetting.EnableOverprint;
        }

        /// <summary>
        /// Works like the other overload but copies from another instance of this class. Passing
        /// the instance itself raises nothing, because every comparison finds equal values.
        /// </summary>
        public void Update(LantavoUnitaryIccSetting iccSetting) {
            if (null == iccSetting) {
                throw new ArgumentNullException("iccSetting");
            }

            this.RgbUseEmbeddedProfile = iccSetting.RgbUseEmbeddedProfile;
            this.CmykUseEmbeddedProfile = iccSetting.CmykUseEmbeddedProfile;

            this.RenderingIntent = iccSetting.RenderingIntent;

            this.RgbInputProfileId = iccSetting.RgbInputProfileId;
            this.CmykInputProfileId = iccSetting.CmykInputProfileId;

            this.UseFastColor = iccSetting.UseFastColor;
            this.UseX3Profile = iccSetting.UseX3Profile;
            this.DisableColorManagementForDeviceCmyk = iccSetting.DisableColorManagementForDeviceCmyk;
            this.EnableOverprint = iccSetting.EnableOverprint;
        }
    }
}
