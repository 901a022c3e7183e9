/*
 * Keeps one control's print-quality settings (colour space, colour mode, five filter chains, an
 * owned ICC setting, and derived invert, brightness and gamma values) as one change-notifying
 * object that can be passed around or handed to a wizard. Every public setter stores a value only
 * when it differs from the current one, then raises PropertyChanged under the matching
 * *PropertyName constant. Property changes inside the owned ICC setting are forwarded through the
 * same event. The Update overloads copy values in from another instance, from a
 * LantavoPrintQualitySetting, or from explicit arguments. When a data object is loaded, the
 * invert, brightness and gamma values are read from the filter chains that match
 * EffectiveColorMode and ColorManagementColorSpace.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Kombiniert Druckqualität und Iccsetting einer Kontrolle.
    /// Usecases:
    /// 1. Als Sammelobjekt, so dass zu einer Kontrolle alle relevanten Objekte hochgereicht
    ///    werden können bzw. als Parameter übergeben werden und neue Kontrollen angelegt
    ///    werden können.
    /// 2. Zur Kommunikation mit Wizard und ähnlichem.
    /// </summary>
    public sealed class LantavoUnitaryPrintQualitySetting : INotifyPropertyChanged
    {
        /// <summary>
        /// Both constructors subscribe to this instance's PropertyChanged, so it is never replaced.
        /// Its values change only through UnitaryIccSetting.Update, which keeps that one
        /// subscription valid.
        /// </summary>
        private readonly LantavoUnitaryIccSetting _unitaryIccSetting;   // Readonly, wird nur im Konstruktor definiert
        public const string UnitaryIccSettingPropertyName = "UnitaryIccSetting";

        /// <summary>
        /// Each backing field below pairs with a *PropertyName constant, and that constant is the
        /// name raised through PropertyChanged when the public setter changes the field.
        /// </summary>
        private LantavoColorManagementColorSpace _colorManagementColorSpace = default(LantavoColorManagementColorSpace);
        public const string ColorManagementColorSpacePropertyName = "ColorManagementColorSpace";

        private LantavoColorMode _colorMode = default(LantavoColorMode);
        public const string ColorModePropertyName = "ColorMode";

        private LantavoPrintFilterChainBlack _filterChainBlack = default(LantavoPrintFilterChainBlack);
        public const string FilterChainBlackPropertyName = "FilterChainBlack";


      private LantavoPrintFilterChainGray _filterChainGray = default(LantavoPrintFilterChainGray);
        public const string FilterChainGrayPropertyName = "FilterChainGray";

        private LantavoPrintFilterChainRgb _filterChainRgb = default(LantavoPrintFilterChainRgb);
        public const string FilterChainRgbPropertyName = "FilterChainRgb";

        private LantavoPrintFilterChainLab _filterChainLab = default(LantavoPrintFilterChainLab);
        public const string FilterChainLabPropertyName = "FilterChainLab";
        
        private LantavoPrintFilterChainCmyk _filterChainCmyk = default(LantavoPrintFilterChainCmyk);
        public const string FilterChainCmykPropertyName = "FilterChainCmyk";

        /// <summary>
        /// A null here matches the NonUnitary* statics and means no single value is known.
        /// GetSettingFromFilterChain stores null whenever the selected chain or its sub-object is
        /// absent.
        /// </summary>
        private bool? _invert = default(bool?);
        public const string InvertPropertyName = "Invert";

        private double? _brightness = default(double?);
        public const string BrightnessPropertyName = "Brightness";

        private double? _gammaBlueYellow = default(double?);
        public const string GammaBlueYellowPropertyName = "GammaBlueYellow";

        private double? _gammaGreenRed = default(double?);
        public const string GammaGreenRedPropertyName = "GammaGreenRed";

        /// <summary>
        /// This mode, not ColorMode, decides which filter chain GetSettingFromFilterChain reads. It
        /// is assigned by the Update overloads that take an effectiveColorMode argument.
        /// </summary>
        private LantavoColorMode _effectiveColorMode = default(LantavoColorMode);
        public const string EffectiveColorModePropertyName = "EffectiveColorMode";

        /// <summary>
        /// Read-only: callers change the ICC values through this instance, not by swapping it.
        /// </summary>
        public LantavoUnitaryIccSetting UnitaryIccSetting { get { return _unitaryIccSetting; } }
        /// <summary>
        /// The setter compares with != before storing, so assigning the current value raises no
        /// event.
        /// </summary>
        public LantavoColorManagementColorSpace ColorManagementColorSpace { get { return _colorManagementColorSpace; } set { if (_colorManagementColorSpace != value) { _colorManagementColorSpace = value; OnPropertyChanged(ColorManagementColorSpacePropertyName); } } }
        public LantavoColorMode ColorMode { get { return _colorMode; } set { if (_colorMode != value) { _colorMode = value; OnPropertyChanged(ColorModePropertyName); } } }

        public LantavoPrintFilterChainBlack FilterChainBlack
        {
            get { return _filterChainBlack; }
            set { if (_filterChainBlack != value) { _filterChainBlack = value; OnPropertyChanged(FilterChainBlackPropertyName);} }
        }
        public LantavoPrintFilterChainGray FilterChainGray
        {
            get { return _filterChainGray; }
            set { if (_filterChainGray != value) { _filterChainGray = value; OnPropertyChanged(FilterChainGrayPropertyName);} }
        }
        public LantavoPrintFilterChainRgb FilterChainRgb
        {
            get { return _filterChainRgb; }
            set { if (_filterChainRgb != value) { _filterChainRgb = value; OnPropertyChanged(FilterChainRgbPropertyName);}}
        }
        public LantavoPrintFilterChainLab FilterChainLab
        {
            get { return _filterChainLab; }
            set { if (_filterChainLab != value) { _filterChainLab = value; OnPropertyChanged(FilterChainLabPropertyName); }}
        }
        public LantavoPrintFilterChainCmyk FilterChainCmyk
        {
            get { return _filterChainCmyk; }
            set { if (_filterChainCmyk != value) { _filterChainCmyk = value; OnPropertyChanged(FilterChainCmykPropertyName); }}
        }

        /// <summary>
        /// Comparisons on these nullable values are lifted. Changing null to false, or null to 0.0,
        /// counts as a change and raises the event, while null to null does not.
        /// </summary>
        public bool? Invert { get { return _invert; } set { if (_invert != value) { _invert = value; OnPropertyChanged(InvertPropertyName); } } }
        public double? Brightness { get { return _brightness; } set { if (_brightness != value) { _brightness = value; OnPropertyChanged(BrightnessPropertyName); } } }
        public double? GammaBlueYellow { get { return _gammaBlueYellow; } set { if (_gammaBlueYellow != value) { _gammaBlueYellow = value; OnPropertyChanged(GammaBlueYellowPropertyName); } } }
        public double? GammaGreenRed { get { return _gammaGreenRed; } set { if (_gammaGreenRed != value) { _gammaGreenRed = value; OnPropertyChanged(GammaGreenRedPropertyName); } } }

        /// <summary>
        /// No other value is recomputed here; the filter-chain values are derived only when
        /// Update(LantavoPrintQualitySetting, LantavoColorMode) runs.
        /// </summary>
        public LantavoColorMode EffectiveColorMode { get { return _effectiveColorMode; } set { if (value != _effectiveColorMode) { _effectiveColorMode = value; OnPropertyChanged(EffectiveColorModePropertyName); } } }

        /// <summary>
        /// Konstruktor, der einen leeren Satz von LantavoUnitaryPrintQualitySetting erstellt.
        /// (ist für den Wizard sinnvoll, der eine solche Definition als Transportobjekt benutzt)
        /// </summary>
        public LantavoUnitaryPrintQualitySetting()
        {
            // The other fields keep their defaults: enums at default and filter chains null.
            _unitaryIccSetting = new LantavoUnitaryIccSetting();
            // Without this subscription, edits made directly on UnitaryIccSetting would not reach
            // listeners of this object.
            _unitaryIccSetting.PropertyChanged += UnitaryIccSetting_PropertyChanged;
        }

        /// <summary>
        /// Konstruktor mit allen notwendigen Parametern.
        /// Die Filterchain sind OPTIONAL und können daher auch null sein.
        /// Das ICCsetting muss allerdings immer übergeben werden. (Dort kann auch 'null' eingetragen
        /// sein. Der LantavoUnitaryIccsetting sollte aber eine Instanz sein. (WICHTIG!))
        /// </summary>
        public LantavoUnitaryPrintQualitySetting(LantavoUnitaryIccSetting iccSetting, LantavoColorManagementColorSpace colorManagementColorSpace, LantavoColorMode colorMode, LantavoPrintFilterChainBlack filterChainBlack, LantavoPrintFilterChainGray filterChainGray, LantavoPrintFilterChainRgb filterChainRgb, LantavoPrintFilterChainLab filterChainLab, LantavoPrintFilterChainCmyk filterChainCmyk) 
        {
            // Fields are assigned directly, bypassing the setters, so construction raises no
            // PropertyChanged. Any of the five chains may be null.
            _colorManagementColorSpace = colorManagementColorSpace;
            _colorMode = colorMode;
            _filterChainBlack = filterChainBlack;
            _filterChainGray = filterChainGray;
            _filterChainRgb = filterChainRgb;
            _filterChainLab = filterChainLab;
            _filterChainCmyk = filterChainCmyk;
            // The null check runs after the other fields are set, but a throw here means the
            // object is never returned to the caller.
            _unitaryIccSetting = iccSetting ?? throw new ArgumentNullException("iccSetting");
            _unitaryIccSetting.PropertyChanged += UnitaryIccSetting_PropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raising is delegated to LantavoNewToolsPortable.Raise, with this object as sender.
        /// </summary>
        private void OnPropertyChanged(string propertyName) { LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Handler für das Event, dass sich das Icc-Setting geändert hat.
        /// Leitet im Wesentlichen nur die Property Changes vom Icc Set weiter.
        /// </summary>
        private void UnitaryIccSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Event args without content carry no property name, so there is nothing to forward.
            if (e == null)
            {
                return;
            }
            // The child's property name is passed on unchanged, so listeners receive the ICC
            // setting's own names, not UnitaryIccSettingPropertyName.
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Dient der Anpassung auf die über FilterChain definierten Einstellungen.
        /// Die Filterchain besagen dann was wirklich im Job passiert ist bzw. passieren wird.
        /// </summary>
        private void GetSettingFromFilterChain()
        {
            // Each value starts as the non-unitary null, and any branch that finds no matching
            // chain data leaves it that way.
            bool? invert = NonUnitaryInvert;                // Invertierung
            double? brightness = NonUnitaryBrightness;      // Helligkeit
            double? gammaBlueYellow = NonUnitaryGammaBlueYellow;   // GammaBlueYellow
            double? gammaGreenRed = NonUnitaryGammaGreenRed;     // GammaGreenRed

            // Je nach PrintMode und Colorspace wird gesucht.
            switch (EffectiveColorMode)
            {
                // Gray mode reads the Black chain, and only its Invert flag. Brightness and gamma
                // stay null in this mode.
                case LantavoColorMode.Gray:
                    if (FilterChainBlack != null && FilterChainBlack.ModifyMonochrome != null)
                    {
                        invert = FilterChainBlack.ModifyMonochrome.Invert;
                    }
                    break;
                // GrayPlain reads the Gray chain, again for Invert only.
                case LantavoColorMode.GrayPlain:
                    if (FilterChainGray != null && FilterChainGray.ModifyMonochrome != null)
                    {
                        invert = FilterChainGray.ModifyMonochrome.Invert;
                    }
                    break;
                // In Color mode the colour space picks the chain: Lab or Rgb. The Cmyk chain is
                // never consulted here.
                case LantavoColorMode.Color:
                    switch (ColorManagementColorSpace)
                    {
                        case LantavoColorManagementColorSpace.Lab:
                            if (FilterChainLab != null)
                            {
                                if (FilterChainLab.ModifyMonochrome != null)
                                {
                                    invert = FilterChainLab.ModifyMonochrome.Invert;
                                }
                                // The three gamma values are taken together from one GammaAdjust.
                                // Example: Rgb space with Brightness 0.2, GammaBlueYellow 1.1 and
                                // GammaGreenRed 0.9 yields exactly those three.
                                if (FilterChainLab.GammaAdjust != null)
                                {
                                    brightness = FilterChainLab.GammaAdjust.Brightness;
                                    gammaBlueYellow = FilterChainLab.GammaAdjust.GammaBlueYellow;
                                    gammaGreenRed = FilterChainLab.GammaAdjust.GammaGreenRed;
                                }
                            }
                            break;
                        case LantavoColorManagementColorSpace.Rgb:
                            if (FilterChainRgb != null)
                            {
                                if (FilterChainRgb.ModifyMonochrome != null)
                                {
                                    invert = FilterChainRgb.ModifyMonochrome.Invert;
                                }
                                if (FilterChainRgb.GammaAdjust != null)
                                {
                                    brightness = FilterChainRgb.GammaAdjust.Brightness;
                                    gammaBlueYellow = FilterChainRgb.GammaAdjust.GammaBlueYellow;
                                    gammaGreenRed = FilterChainRgb.GammaAdjust.GammaGreenRed;
                                }
                            }
                            break;
                        // Any other colour space leaves all four values null.
                        default:
                            break;
                    }
                    break;
                // Any other effective mode, such as Automatic, also yields null for all four
                // values.
                default:
                    break;
            }
            // Anpassung der Wizard - Werte auf die aus der Filterchain.
            Invert = invert;
            // Assigned through the public setters, so each value that actually changes raises its
            // own PropertyChanged.
            Brightness = brightness;
            GammaBlueYellow = gammaBlueYellow;
            GammaGreenRed = gammaGreenRed;
        }

        /// <summary>
        /// Liefert ein leeres, aber nicht null, Object nur aus 'Non-Unitary-Wertten'
        /// </summary>
        public static LantavoUnitaryPrintQualitySetting CreateNonUnitary()
        {
            // Every chain is null and the ICC part comes from its own CreateNonUnitary. The colour
            // mode passed is LantavoColorMode.Automatic.
            return new LantavoUnitaryPrintQualitySetting(LantavoUnitaryIccSetting.CreateNonUnitary(), NonUnitaryColorManagementColorSpace, LantavoColorMode.Automatic, NonUnitaryFilterChainBlack, NonUnitaryFilterChainGray, NonUnitaryFilterChainRgb, NonUnitaryFilterChainLab, NonUnitaryFilterChainCmyk);
        }

        /// <summary>
        /// Setzt die Werte aus einem anderen Objekt.
        /// </summary>
        public void Update(LantavoUnitaryPrintQualitySetting printQualitySetting)
        {
            // The check comes first, so a null argument leaves this object untouched.
            if (printQualitySetting == null)
            {
                throw new ArgumentNullException("printQualitySetting");
            }
            // The source's ICC values are copied into the owned instance, which keeps the event
            // subscription intact.
            UnitaryIccSetting.Update(printQualitySetting.UnitaryIccSetting);
            // Only colour space, colour mode and the five chains are copied here.
            // EffectiveColorMode and the invert, brightness and gamma values keep their current
            // values.
            Update(printQualitySetting.ColorManagementColorSpace, printQualitySetting.ColorMode, printQualitySetting.FilterChainBlack, printQualitySetting.FilterChainGray, printQualitySetting.FilterChainRgb, printQualitySetting.FilterChainLab, printQualitySetting.FilterChainCmyk);

        }

        /// <summary>
        /// Setzt die Werte aus einem Datenobjekt und übernimmt die Einstellungen aus den Filterchains.
        /// </summary>
        public void Update(LantavoPrintQualitySetting printQualitySetting, LantavoColorMode effectiveColorMode)
        {
            // The check comes first, so a null argument leaves this object untouched.
            if (printQualitySetting == null)
            {
                throw new ArgumentNullException("printQualitySetting");
            }
            // The data object's IccSetting is merged into the owned instance in the same way.
            UnitaryIccSetting.Update(printQualitySetting.IccSetting);
            Update(printQualitySetting.ColorManagementColorSpace, printQualitySetting.ColorMode, printQualitySetting.FilterChainBlack, printQualitySetting.FilterChainGray, printQualitySetting.FilterChainRgb, printQualitySetting.FilterChainLab, printQualitySetting.FilterChainCmyk);
            // This must be set before GetSettingFromFilterChain runs at the end, because that
            // method chooses its chain from this value.
            EffectiveColorMode = effectiveColorMode;

            // These start as non-unitary nulls and are replaced only when the chains agree.
            bool? invert = NonUnitaryInvert;                // Invertierung
            double? brightness = NonUnitaryBrightness;      // Helligkeit
            double? gammaGreenRed = NonUnitaryGammaGreenRed;     // GammaGreenRed
            double? gammaBlueYellow = NonUnitaryGammaBlueYellow;   // GammaBlueYellow
            // Die Invertierung wird nur übernommen, wenn sie in allen Filterchains identisch ist.
            if (                                                                        // Prüfung, ob alle Filterchains vorhanden sind.
                FilterChainGray != null && 
                FilterChainRgb != null && 
                FilterChainLab != null && 
                FilterChainBlack != null && 
                FilterChainGray.ModifyMonochrome != null && 
                FilterChainRgb.ModifyMonochrome != null && 
              FilterChainLab.ModifyMonochrome != null && 
                FilterChainBlack.ModifyMonochrome != null && 
              FilterChainBlack.ModifyMonochrome.Invert == FilterChainGray.ModifyMonochrome.Invert &&   // Sind die Invert-Einstellung identisch?
              FilterChainBlack.ModifyMonochrome.Invert == FilterChainRgb.ModifyMonochrome.Invert && 
              FilterChainBlack.ModifyMonochrome.Invert == FilterChainLab.ModifyMonochrome.Invert
                )
            {
                // Example: Invert true in the Black, Gray, Rgb and Lab chains gives true. If Lab
                // has false, or any of these chains lacks ModifyMonochrome, invert stays null. The
                // Cmyk chain is not compared.
                invert = FilterChainBlack.ModifyMonochrome.Invert;
            }

            // Helligkeit und Gamma werden nur übernommen, wenn sie in Lab und RGB identisch sind.
            if (
              FilterChainLab != null &&
              FilterChainRgb != null &&
              FilterChainLab.GammaAdjust != null &&
              FilterChainRgb.GammaAdjust != null
              )
            {
                // Each value is checked separately. Example: Rgb and Lab both have Brightness 0.1
                // but GammaGreenRed 1.0 against 1.2, which gives brightness 0.1 and gammaGreenRed
                // null.
                if (FilterChainRgb.GammaAdjust.Brightness == FilterChainLab.GammaAdjust.Brightness)
                {
                    brightness = FilterChainRgb.GammaAdjust.Brightness;
                }
                if ( FilterChainRgb.GammaAdjust.GammaGreenRed == FilterChainLab.GammaAdjust.GammaGreenRed)
                {
                    gammaGreenRed = FilterChainRgb.GammaAdjust.GammaGreenRed;
                }
                if (FilterChainRgb.GammaAdjust.GammaBlueYellow == FilterChainLab.GammaAdjust.GammaBlueYellow)
                {
                    gammaBlueYellow = FilterChainRgb.GammaAdjust.GammaBlueYellow;
                }
            }
            
            // Werte Speichern.
            Invert = invert;
            // These setter calls raise PropertyChanged for every value that changed.
            Brightness = brightness;
            GammaGreenRed = gammaGreenRed;
            GammaBlueYellow = gammaBlueYellow;
            // The four values are then derived again, this time from the chain selected by
            // EffectiveColorMode and ColorManagementColorSpace. Each value it changes raises a
            // further event.
            GetSettingFromFilterChain();
        }

        /// <summary>
        /// Update der internen Werte.
        /// </summary>
        public void Update(LantavoUnitaryIccSetting iccSetting, LantavoColorManagementColorSpace colorManagementColorSpace, LantavoColorMode colorMode, LantavoPrintFilterChainBlack filterChainBlack, LantavoPrintFilterChainGray filterChainGray, LantavoPrintFilterChainRgb filterChainRgb, LantavoPrintFilterChainLab filterChainLab, LantavoPrintFilterChainCmyk filterChainCmyk,  LantavoColorMode effectiveColorMode, bool? invert, double? brightness, double? gammaBlueYellow, double? gammaGreenRed)
        {
            // The check comes first, so a null argument leaves the object unchanged.
            if (iccSetting == null)
            {
                throw new ArgumentNullException("iccSetting");
            }
            // The ICC values are merged into the owned instance rather than replacing it.
            UnitaryIccSetting.Update(iccSetting);
            Update(colorManagementColorSpace, colorMode, filterChainBlack, filterChainGray, filterChainRgb, filterChainLab, filterChainCmyk);
            // These explicit values are stored as given. This overload does not call
            // GetSettingFromFilterChain.
            EffectiveColorMode = effectiveColorMode;
            Invert = invert;
            Brightness = brightness;
            GammaBlueYellow = gammaBlueYellow;
            GammaGreenRed = gammaGreenRed;
        }

        /// <summary>
        /// Update der internen Werte.
        /// </summary>
        public void Update(LantavoColorManagementColorSpace colorManagementColorSpace, LantavoColorMode colorMode, LantavoPrintFilterChainBlack filterChainBlack, LantavoPrintFilterChainGray filterChainGray, LantavoPrintFilterChainRgb filterChainRgb, LantavoPrintFilterChainLab filterChainLab, LantavoPrintFilterChainCmyk filterChainCmyk)
        {
            // Each assignment goes through its setter, so only the fields that really differ raise
            // an event, in this order.
            ColorManagementColorSpace = colorManagementColorSpace;
            ColorMode = colorMode;
            FilterChainBlack = filterChainBlack;
            FilterChainGray = filterChainGray;
            FilterChainRgb = filterChainRgb;
            FilterChainLab = filterChainLab;
            FilterChainCmyk = filterChainCmyk;

        }

        // Non-Unitary-Werte
        public const LantavoColorManagementColorSpace NonUnitaryColorManagementColorSpace = default(LantavoColorManagementColorSpace);
        /// <summary>
        /// Enum and null-reference values can be const. The nullable values below cannot, so they
        /// are static readonly.
        /// </summary>
        public const LantavoColorMode NonUnitaryColorMode = default(LantavoColorMode);
        /// <summary>
        /// A null chain means no filter chain exists for that colour path, and the readers above
        /// skip it.
        /// </summary>
        public const LantavoPrintFilterChainBlack NonUnitaryFilterChainBlack = null;
        public const LantavoPrintFilterChainGray NonUnitaryFilterChainGray = null;
        public const LantavoPrintFilterChainRgb NonUnitaryFilterChainRgb = null;
        public const LantavoPrintFilterChainLab NonUnitaryFilterChainLab = null;
        public const LantavoPrintFilterChainCmyk NonUnitaryFilterChainCmyk = null;
        /// <summary>
        /// Null is the non-unitary marker for the derived values, and both value-deriving routines
        /// start from it.
        /// </summary>
        public static readonly bool? NonUnitaryInvert = default(bool?);                 // Invertierung
        public static readonly double? NonUnitaryBrightness = default(double?);         // Helligkeit
        public static readonly double? NonUnitaryGammaGreenRed = default(double?);      // GammaGreenRed
        public static readonly double? NonUnitaryGammaBlueYellow = default(double?);    // GammaBlueYellow

    }
}
