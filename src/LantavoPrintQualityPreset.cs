/*
 * Models a print quality preset, a container of service providers, a PostScript preset and a
 * feeder/media-size descriptor. The print quality preset holds an ICC setting, five filter chains
 * (Lab, RGB, CMYK, gray, black), a color management color space and a print mode tag id. It can be
 * compared with other presets or with quality settings, copied from another preset, pushed into a
 * setting, or built from a job area. Its color space decides which color-specific chains count in
 * content comparisons. The tag id becomes a tag object only after Providers is assigned, because
 * the lookup goes through Providers.MediaTagProvider. The feeder descriptor raises change
 * notifications and defines ordering and equality over its type, size id, width and height.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
// ReSharper disable ExplicitCallerInfoArgument

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Only members marked DataMember are serialized, so PrintModeTag and Providers are not part of
    /// the stored data; Providers has to be assigned again on a deserialized preset before
    /// PrintModeTag can resolve.
    /// </summary>
    [DataContract]
    public class LantavoPrintQualityPreset : LantavoListEntry<LantavoPrintQualityPreset, LantavoPrintQualityPresetIconKey>
    {
        #region IccSetting

        /// <summary>
        /// Each *PropertyName constant is the name passed to OnPropertyChanged and must match the
        /// property's name so bindings pick up the notification.
        /// </summary>
        public const string IccSettingPropertyName = "IccSetting";
        private LantavoIccSetting _iccSetting;
        [DataMember]
        public LantavoIccSetting IccSetting
        {
            get { return _iccSetting; }
            set
            {
                // Rejecting null here is what lets ValueEquals, ContentEquals, CopyContentFrom and
                // both ApplySettingTo overloads use IccSetting without a null check.
                if (value == null)
                    throw new ArgumentNullException("value");
                // A notification is raised only when this comparison reports a change, so
                // assigning the same instance again stays silent.
                if (_iccSetting != value)
                {
                    _iccSetting = value;
                    OnPropertyChanged(IccSettingPropertyName);
                }
            }
        }
        #endregion IccSetting

        #region FilterChainLab

        public const string FilterChainLabPropertyName = "FilterChainLab";
        private LantavoPrintFilterChainLab _filterChainLab;
        /// <summary>
        /// Gets or sets the filter chain Lab.
        /// </summary>
        /// <value>
        /// The filter chain Lab.
        /// </value>
        [DataMember]
        public LantavoPrintFilterChainLab FilterChainLab
        {
            get { return _filterChainLab; }
            set
            {
                // Unlike IccSetting, the chain setters accept null; ClearCalculatedAdaptiveValues
                // and ExtractPrintQualityPreset call members on every chain and need all five to
                // be non-null.
                if (_filterChainLab != value)
                {
                    _filterChainLab = value;
                    OnPropertyChanged(FilterChainLabPropertyName);
                }
            }
        }

        #endregion FilterChainLab

        #region FilterChainRgb

        public const string FilterChainRgbPropertyName = "FilterChainRgb";
        private LantavoPrintFilterChainRgb _filterChainRgb;
        /// <summary>
        /// Gets or sets the filter chain RGB.
        /// </summary>
        /// <value>
        /// The filter chain RGB.
        /// </value>
        [DataMember]
        public LantavoPrintFilterChainRgb FilterChainRgb
        {
            get { return _filterChainRgb; }
            set
            {
                if (_filterChainRgb != value)
                {
                    _filterChainRgb = value;
                    OnPropertyChanged(FilterChainRgbPropertyName);
                }
            }
        }

        #endregion FilterChainRgb

        #region FilterChainCmyk

        public const string FilterChainCmykPropertyName = "FilterChainCmyk";
        private LantavoPrintFilterChainCmyk _filterChainCmyk;
        /// <summary>
        /// Gets or sets the filter chain CMYK.
        /// </summary>
        /// <value>
        /// The filter chain CMYK.
        /// </value>
        [DataMember]
        public LantavoPrintFilterChainCmyk FilterChainCmyk
        {
            get { return _filterChainCmyk; }
            set
            {
                if (_filterChainCmyk != value)
                {
                    _filterChainCmyk = value;
                    OnPropertyChanged(FilterChainCmykPropertyName);
                }
            }
        }

        #endregion FilterChainCmyk

        #region FilterChainGray

        public const string FilterChainGrayPropertyName = "FilterChainGray";
        private LantavoPrintFilterChainGray _filterChainGray;
        /// <summary>
        /// Gets or sets the filter chain gray.
        /// </summary>
        /// <value>
        /// The filter chain gray.
        /// </value>
        [DataMember(Name = "FilterChainGrey")]
        public LantavoPrintFilterChainGray FilterChainGray
        {
            get { return _filterChainGray; }
            set
            {
                if (_filterChainGray != value)
                {
                    _filterChainGray = value;
                    OnPropertyChanged(FilterChainGrayPropertyName);
                }
            }
        }

        #endregion FilterChainGray

        #region FilterChainBlack

        public const string FilterChainBlackPropertyName = "FilterChainBlack";
        private LantavoPrintFilterChainBlack _filterChainBlack;
        /// <summary>
        /// Gets or sets the filter chain monochrome.
        /// </summary>
        /// <value>
        /// The filter chain monochrome.
        /// </value>
        [DataMember(Name = "FilterChainMono")]
        public LantavoPrintFilterChainBlack FilterChainBlack
        {
            get { return _filterChainBlack; }
            set
            {
                if (_filterChainBlack != value)
                {
                    _filterChainBlack = value;
                    OnPropertyChanged(FilterChainBlackPropertyName);
                }
            }
        }

        #endregion FilterChainBlack

        #region ColorManagementColorSpace

        public const string ColorManagementColorSpacePropertyName = "ColorManagementColorSpace";
        private LantavoColorManagementColorSpace _colorManagementColorSpace;

        /// <summary>
        /// FilterChainsContentEquals and IccSetting.ContentEquals use this value to decide which
        /// color-specific data counts in content comparisons.
        /// </summary>
        [DataMember]
        public LantavoColorManagementColorSpace ColorManagementColorSpace
        {
            get { return _colorManagementColorSpace; }
            set
            {
                if (_colorManagementColorSpace != value)
                {
                    _colorManagementColorSpace = value;
                    OnPropertyChanged(ColorManagementColorSpacePropertyName);
                }
            }
        }

        #endregion ColorManagementColorSpace

        #region PrintModeTagId

        public const string PrintModeTagIdPropertyName = "PrintModeTagId";
        /// <summary>
        /// The constructor sets -1, and PrintModeTag then resolves to null unless the tag provider
        /// has a tag with that id.
        /// </summary>
        private int _printModeTagId;

        [DataMember]
        public int PrintModeTagId
        {
            get { return _printModeTagId; }
            set
            {
                if (_printModeTagId != value)
                {
                    _printModeTagId = value;
                    OnPropertyChanged(PrintModeTagIdPropertyName);
                    // PrintModeTag is computed from this id, so its change is announced together
                    // with the id's.
                    OnPropertyChanged(PrintModeTagPropertyName);
                }
            }
        }

        #endregion PrintModeTagId

        #region PrintModeTag

        public const string PrintModeTagPropertyName = "PrintModeTag";

        /// <summary>
        /// Not stored: the getter searches Providers.MediaTagProvider.PrintModeTags for the first
        /// tag whose Id equals PrintModeTagId. It returns null when providers are missing or no tag
        /// matches. Assigning null is ignored, so the tag can only be cleared by setting
        /// PrintModeTagId directly.
        /// </summary>
        public LantavoTag PrintModeTag
        {
            get
            {
                LantavoTag ret = null;
                // The property pattern is true only when Providers is non-null and its
                // MediaTagProvider is also non-null, so one test covers both.
                if (Providers is { MediaTagProvider: { } })
                {
                    ret = Providers.MediaTagProvider.PrintModeTags.FirstOrDefault(x => x.Id == PrintModeTagId);
                }
                else
                {
                    LantavoTracer.TraceWarning("Providers or MediaTagProvider is null -> return null");
                }
                return ret;
            }
            set
            {
                if (value != null)
                {
                    PrintModeTagId = value.Id;
                }
            }
        }

    #endregion PrintModeTag

        #region Providers

        public const string ProvidersPropertyName = "Providers";
        private ILantavoProviders _providers;

        public ILantavoProviders Providers
        {
            get { return _providers; }
            set
            {
                if (_providers == value)
                    return;
                _providers = value;
                OnPropertyChanged(ProvidersPropertyName);
            }
        }
    #endregion Providers

        /// <summary>
        /// Initializes a new instance of the class <see cref="LantavoPrintQualityPreset"/>.
        /// </summary>
        public LantavoPrintQualityPreset()
            : base()
        {
            TagType = LantavoTagType.MediaType;

            // After these assignments every chain and the ICC setting exist. Each chain comes from
            // CreateFilters with a color space argument; the gray chain is created with Rgb and
            // the black chain with no argument.
            IccSetting = new LantavoIccSetting();
            FilterChainLab = (new LantavoPrintFilterChainLab()).CreateFilters<LantavoPrintFilterChainLab>(LantavoColorManagementColorSpace.Lab);
            FilterChainRgb = (new LantavoPrintFilterChainRgb()).CreateFilters<LantavoPrintFilterChainRgb>(LantavoColorManagementColorSpace.Rgb);
            FilterChainCmyk = (new LantavoPrintFilterChainCmyk()).CreateFilters<LantavoPrintFilterChainCmyk>(LantavoColorManagementColorSpace.Cmyk);
            FilterChainGray = (new LantavoPrintFilterChainGray()).CreateFilters<LantavoPrintFilterChainGray>(LantavoColorManagementColorSpace.Rgb);
            FilterChainBlack = new LantavoPrintFilterChainBlack().CreateFilters<LantavoPrintFilterChainBlack>();
            PrintModeTagId = -1;
            ColorManagementColorSpace = LantavoColorManagementColorSpace.Default;
        }

        /// <summary>
        /// Compares the base fields, then tag id, color space, ICC setting and all five chains,
        /// stopping at the first difference. Unlike ContentEquals, every chain counts here whatever
        /// the color space, and ignoreId is passed on to the chain comparison.
        /// </summary>
        public override bool ValueEquals(LantavoPrintQualityPreset other, bool ignoreId, bool ignoreIsActive)
        {
            return ValueEqualsBase(other, ignoreId, ignoreIsActive)
                && PrintModeTagId == other.PrintModeTagId
                && ColorManagementColorSpace == other.ColorManagementColorSpace
                && IccSetting.ValueEquals(other.IccSetting)
                && FilterChainsValueEquals(other.FilterChainBlack,
                                            other.FilterChainGray,
                                            other.FilterChainLab,
                                            other.FilterChainRgb,
                                            other.FilterChainCmyk,
                                            ignoreId);
        }

        /// <summary>
        /// Determines whether two instances of the class <see cref="LantavoPrintQualityPreset"/> are equal.
        /// The ids are not compared but the content.
        /// </summary>
        /// <param name="other">The other instance of the class <see cref="LantavoPrintQualityPreset"/>.</param>
        /// <returns>
        ///   <c>true</c> if the two instances are equal; otherwise, <c>false</c>.
        /// </returns>
        public override bool ContentEquals(LantavoPrintQualityPreset other)
        {
            // Ids are not compared. The type check makes an instance of a derived type never
            // content-equal to one of another type, even when all compared values match.
            if (other is null)
            {
                return false;
            }
            // If parameters are the same object
            if (this == other)
            {
                return true;
            }
            if (GetType() != other.GetType())
            {
                return false;
            }
            if (PrintModeTagId != other.PrintModeTagId)
            {
                return false;
            }
            if (ColorManagementColorSpace != other.ColorManagementColorSpace)
            {
                return false;
            }
            // The color spaces are already known to be equal here, so passing this preset's value
            // gives the same result as passing the other's; that keeps the comparison symmetric.
            if (!IccSetting.ContentEquals(other.IccSetting, ColorManagementColorSpace))
            {
                return false;
            }
            if (!FilterChainsContentEquals(other.FilterChainBlack, other.FilterChainGray, other.FilterChainLab, other.FilterChainRgb, other.FilterChainCmyk))
            {
                return false;
            }
            return true;
        }

        public override bool CopyContentFrom(LantavoPrintQualityPreset sourceEntry, bool ignoreId)
        {
            // If the base copy refuses, the method returns false before any preset-specific value
            // is touched.
            if (!CopyContentFromBase(sourceEntry, ignoreId))
                return false;

            // copy specific values:
            Providers = sourceEntry.Providers;
            // Providers is assigned first, so the PrintModeTag notification raised by this setter
            // is read against the source's providers. Providers is shared by reference, not
            // duplicated.
            PrintModeTagId = sourceEntry.PrintModeTagId;
            ColorManagementColorSpace = sourceEntry.ColorManagementColorSpace;
            // The existing ICC setting object is filled in place, so references held to this
            // preset's IccSetting stay valid.
            IccSetting.CopyContentFrom(sourceEntry.IccSetting);

            FilterChainsCopyContentFrom(sourceEntry.FilterChainBlack,
                                           sourceEntry.FilterChainGray,
                                           sourceEntry.FilterChainLab,
                                           sourceEntry.FilterChainRgb,
                                           sourceEntry.FilterChainCmyk);
            return true;
        }

        /// <summary>
        /// Pushes color space, ICC setting and all five chains into the setting; the print mode tag
        /// id is not transferred. A null setting throws ArgumentNullException.
        /// </summary>
        public void ApplySettingTo(LantavoPrintQualitySetting setting)
        {
            if (setting == null)
                throw new ArgumentNullException("setting");

            // copy specific values:
            setting.ColorManagementColorSpace = ColorManagementColorSpace;
            // The setting's own ICC object is updated in place rather than replaced with the
            // preset's instance.
            setting.IccSetting.CopyContentFrom(IccSetting);
            // The helper's return value is assigned back, so the setting's chain is whatever
            // LantavoFilterChain.CopyContentFrom returns for its current chain and the preset's
            // chain.
            setting.FilterChainBlack = LantavoFilterChain.CopyContentFrom(setting.FilterChainBlack, FilterChainBlack);
            setting.FilterChainGray = LantavoFilterChain.CopyContentFrom(setting.FilterChainGray, FilterChainGray);
            setting.FilterChainLab = LantavoFilterChain.CopyContentFrom(setting.FilterChainLab, FilterChainLab);
            setting.FilterChainRgb = LantavoFilterChain.CopyContentFrom(setting.FilterChainRgb, FilterChainRgb);
            setting.FilterChainCmyk = LantavoFilterChain.CopyContentFrom(setting.FilterChainCmyk, FilterChainCmyk);
        }

        /// <summary>
        /// Same as the overload above, but the unitary setting has its own ICC type, so the ICC
        /// values are transferred field by field instead of through CopyContentFrom.
        /// </summary>
        public void ApplySettingTo(LantavoUnitaryPrintQualitySetting setting)
        {
            if (setting == null)
                throw new ArgumentNullException("setting");

            // copy specific values:
            setting.ColorManagementColorSpace = ColorManagementColorSpace;
            // Only the nine ICC values listed here reach the unitary setting; a new ICC field has
            // to be added here by hand.
            setting.UnitaryIccSetting.CmykInputProfileId = IccSetting.CmykInputProfileId;
            setting.UnitaryIccSetting.RgbInputProfileId = IccSetting.RgbInputProfileId;
            setting.UnitaryIccSetting.CmykUseEmbeddedProfile = IccSetting.CmykUseEmbeddedProfile;
            setting.UnitaryIccSetting.RgbUseEmbeddedProfile = IccSetting.RgbUseEmbeddedProfile;
            setting.UnitaryIccSetting.RenderingIntent = IccSetting.RenderingIntent;
            setting.UnitaryIccSetting.UseX3Profile = IccSetting.UseX3Profile;
            setting.UnitaryIccSetting.UseFastColor = IccSetting.UseFastColor;
            setting.UnitaryIccSetting.DisableColorManagementForDeviceCmyk = IccSetting.DisableColorManagementForDeviceCmyk;
            setting.UnitaryIccSetting.EnableOverprint = IccSetting.EnableOverprint;

            // As in the overload above, the chains are copied by content. The setting does not
            // share the preset's chain instances, so later edits to a chain in one object do not
            // show up in the other.
            setting.FilterChainBlack = LantavoFilterChain.CopyContentFrom(setting.FilterChainBlack, FilterChainBlack);
            setting.FilterChainGray = LantavoFilterChain.CopyContentFrom(setting.FilterChainGray, FilterChainGray);
            setting.FilterChainLab = LantavoFilterChain.CopyContentFrom(setting.FilterChainLab, FilterChainLab);
            setting.FilterChainRgb = LantavoFilterChain.CopyContentFrom(setting.FilterChainRgb, FilterChainRgb);
            setting.FilterChainCmyk = LantavoFilterChain.CopyContentFrom(setting.FilterChainCmyk, FilterChainCmyk);
        }

        /// <summary>
        /// Matches on the print mode tag only; the color settings are not consulted. A null subset
        /// or one whose identifier has tag type Unknown never fits.
        /// </summary>
        public bool IsFitting(LantavoPrintModeSubset printModeSubset)
        {
            if (printModeSubset == null || printModeSubset.Identifier.TagType == LantavoTagType.Unknown)
                return false;

            return printModeSubset.Identifier.TagId == PrintModeTagId;
        }

        /// <summary>
        /// Applies the same subset guard as the overload above, then compares the full setting
        /// against this preset through the int overload.
        /// </summary>
        public bool IsFitting(LantavoPrintQualitySetting printQualitySetting, LantavoPrintModeSubset printModeSubset)
        {
            if (printModeSubset == null || printModeSubset.Identifier.TagType == LantavoTagType.Unknown)
                return false;

            return IsFitting(printQualitySetting, printModeSubset.Identifier.TagId);
        }

        public bool IsFitting(LantavoPrintQualitySetting printQualitySetting, int printModeTag)
        {
            // A preset fits a setting when tag id, color space, ICC content and the relevant
            // chains all match. Example: with ColorManagementColorSpace Rgb, the black, gray and
            // RGB chains are compared, and differences in the Lab or CMYK chains are ignored.
            if (printQualitySetting == null)
                return false;

            // The && chain short-circuits: once one check fails, the later and costlier ICC and
            // chain comparisons do not run, for example when the tag ids differ.
            var ret = true;
            ret = ret && printModeTag == PrintModeTagId;
            ret = ret && printQualitySetting.ColorManagementColorSpace == ColorManagementColorSpace;
            // The ICC comparison receives this preset's color space, which at this point equals
            // the setting's because the previous check passed.
            ret = ret && IccSetting.ContentEquals(printQualitySetting.IccSetting, ColorManagementColorSpace);
            ret = ret && FilterChainsContentEquals(printQualitySetting.FilterChainBlack,
                                                   printQualitySetting.FilterChainGray,
                                                   printQualitySetting.FilterChainLab,
                                                   printQualitySetting.FilterChainRgb,
                                                   printQualitySetting.FilterChainCmyk);
            return ret;
        }

        /// <summary>
        /// Unitary counterpart of the subset overload: same guard, then delegates to the int
        /// overload for unitary settings.
        /// </summary>
        public bool IsFitting(LantavoUnitaryPrintQualitySetting unitaryPrintQualitySetting, LantavoPrintModeSubset printModeSubset)
        {
            if (printModeSubset == null || printModeSubset.Identifier.TagType == LantavoTagType.Unknown)
                return false;

            return IsFitting(unitaryPrintQualitySetting, printModeSubset.Identifier.TagId);
        }

        /// <summary>
        /// Same rules as the overload for LantavoPrintQualitySetting, applied to the unitary ICC
        /// setting.
        /// </summary>
        public bool IsFitting(LantavoUnitaryPrintQualitySetting unitaryPrintQualitySetting, int printModeTag)
        {
            if (unitaryPrintQualitySetting == null)
                return false;

            var ret = true;
            ret = ret && printModeTag == PrintModeTagId;
            ret = ret && unitaryPrintQualitySetting.ColorManagementColorSpace == ColorManagementColorSpace;
            // Uses the IccSetting.ContentEquals overload that accepts the unitary ICC setting, so
            // a preset's regular ICC setting can be matched against a unitary one.
            ret = ret && IccSetting.ContentEquals(unitaryPrintQualitySetting.UnitaryIccSetting, ColorManagementColorSpace);
            ret = ret && FilterChainsContentEquals(unitaryPrintQualitySetting.FilterChainBlack,
                                                   unitaryPrintQualitySetting.FilterChainGray,
                                                   unitaryPrintQualitySetting.FilterChainLab,
                                                   unitaryPrintQualitySetting.FilterChainRgb,
                                                   unitaryPrintQualitySetting.FilterChainCmyk);
            return ret;
        }

        /// <summary>
        /// Builds a preset from a job area's current print quality state and returns null for a
        /// null job area. jobArea.PrintQualitySetting and jobArea.PrintModeIdentifier are
        /// dereferenced without checks, so both must be set.
        /// </summary>
        public static LantavoPrintQualityPreset ExtractPrintQualityPreset(LantavoJobArea jobArea)
        {
            LantavoPrintQualityPreset ret = null;
            if (jobArea != null)
            {
                // The object initializer runs after the constructor, so the default chains already
                // exist when the following lines fill them. The ICC setting is built from the job
                // area's one rather than shared with it.
                ret = new LantavoPrintQualityPreset
                {
                    ColorManagementColorSpace = jobArea.PrintQualitySetting.ColorManagementColorSpace,
                    IccSetting = new LantavoIccSetting(jobArea.PrintQualitySetting.IccSetting),
                    PrintModeTagId = jobArea.PrintModeIdentifier.TagId,
                };
                // Filled in place through each chain's own CopyContentFrom, keeping the chain
                // instances the constructor created.
                ret.FilterChainBlack.CopyContentFrom(jobArea.PrintQualitySetting.FilterChainBlack);
                ret.FilterChainCmyk.CopyContentFrom(jobArea.PrintQualitySetting.FilterChainCmyk);
                ret.FilterChainGray.CopyContentFrom(jobArea.PrintQualitySetting.FilterChainGray);
                ret.FilterChainLab.CopyContentFrom(jobArea.PrintQualitySetting.FilterChainLab);
                ret.FilterChainRgb.CopyContentFrom(jobArea.PrintQualitySetting.FilterChainRgb);

                // Clearing must come after the copies; otherwise the calculated adaptive values
                // copied from the job area would remain in the preset.
                ret.ClearCalculatedAdaptiveValues();
                // Assigned last, so PrintModeTag resolves through the job area's providers from
                // here on.
                ret.Providers = jobArea.Providers;
            }

            return ret;
        }

        /// <summary>
        /// Calls every chain without a null check, so all five chains must be non-null.
        /// </summary>
        public void ClearCalculatedAdaptiveValues()
        {
            FilterChainBlack.ClearCalculatedAdaptiveValues();
            FilterChainGray.ClearCalculatedAdaptiveValues();
            FilterChainRgb.ClearCalculatedAdaptiveValues();
            FilterChainLab.ClearCalculatedAdaptiveValues();
            FilterChainCmyk.ClearCalculatedAdaptiveValues();
        }

        private void FilterChainsCopyContentFrom(LantavoPrintFilterChainBlack otherFilterChainBlack,
                                                   LantavoPrintFilterChainGray otherFilterChainGray,
                                                   LantavoPrintFilterChainLab otherFilterChainLab,
                                                   LantavoPrintFilterChainRgb otherFilterChainRgb,
                                                   LantavoPrintFilterChainCmyk otherFilterChainCmyk)
        {
            // Going through the property setters means a change notification fires whenever the
            // helper returns a different chain reference.
            FilterChainBlack = LantavoFilterChain.CopyContentFrom(FilterChainBlack, otherFilterChainBlack);
            FilterChainGray = LantavoFilterChain.CopyContentFrom(FilterChainGray, otherFilterChainGray);
            FilterChainLab = LantavoFilterChain.CopyContentFrom(FilterChainLab, otherFilterChainLab);
            FilterChainRgb = LantavoFilterChain.CopyContentFrom(FilterChainRgb, otherFilterChainRgb);
            FilterChainCmyk = LantavoFilterChain.CopyContentFrom(FilterChainCmyk, otherFilterChainCmyk);
        }

        /// <summary>
        /// Black and gray always count, and this preset's color space picks the rest. Example: Cmyk
        /// or DeviceCmyk compares only the CMYK chain, while Default compares Lab, RGB and CMYK, so
        /// all five chains count.
        /// </summary>
        private bool FilterChainsContentEquals(LantavoPrintFilterChainBlack otherFilterChainBlack,
                                                   LantavoPrintFilterChainGray otherFilterChainGray,
                                                   LantavoPrintFilterChainLab otherFilterChainLab,
                                                   LantavoPrintFilterChainRgb otherFilterChainRgb,
                                                   LantavoPrintFilterChainCmyk otherFilterChainCmyk)
        {
            var ret = true;
            ret = ret && LantavoFilterChain.FilterChainContentEquals(FilterChainBlack, otherFilterChainBlack);
            ret = ret && LantavoFilterChain.FilterChainContentEquals(FilterChainGray, otherFilterChainGray);

            switch (ColorManagementColorSpace)
            {
                case LantavoColorManagementColorSpace.Lab:
                    ret = ret && LantavoFilterChain.FilterChainContentEquals(FilterChainLab, otherFilterChainLab);
                    break;

                case LantavoColorManagementColorSpace.Rgb:
                    ret = ret && LantavoFilterChain.FilterChainContentEquals(FilterChainRgb, otherFilterChainRgb);
                    break;

                case LantavoColorManagementColorSpace.Cmyk:
                case LantavoColorManagementColorSpace.DeviceCmyk:
                    ret = ret && LantavoFilterChain.FilterChainContentEquals(FilterChainCmyk, otherFilterChainCmyk);
                    break;

                // Any color space value not listed above also falls here, so a new enum value
                // compares all three color-specific chains until it is given its own case.
                case LantavoColorManagementColorSpace.Default:
                default:
                    ret = ret && LantavoFilterChain.FilterChainContentEquals(FilterChainLab, otherFilterChainLab);
                    ret = ret && LantavoFilterChain.FilterChainContentEquals(FilterChainRgb, otherFilterChainRgb);
                    ret = ret && LantavoFilterChain.FilterChainContentEquals(FilterChainCmyk, otherFilterChainCmyk);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Used by ValueEquals; compares all five chains whatever the color space, forwarding
        /// ignoreId to each comparison.
        /// </summary>
        private bool FilterChainsValueEquals(LantavoPrintFilterChainBlack otherFilterChainBlack,
                                                   LantavoPrintFilterChainGray otherFilterChainGray,
                                                   LantavoPrintFilterChainLab otherFilterChainLab,
                                                   LantavoPrintFilterChainRgb otherFilterChainRgb,
                                                   LantavoPrintFilterChainCmyk otherFilterChainCmyk,
                                                   bool ignoreId)
        {
            var ret = true;
            ret = ret && LantavoFilterChain.FilterChainValueEquals(FilterChainBlack, otherFilterChainBlack, ignoreId);
            ret = ret && LantavoFilterChain.FilterChainValueEquals(FilterChainGray, otherFilterChainGray, ignoreId);
            ret = ret && LantavoFilterChain.FilterChainValueEquals(FilterChainLab, otherFilterChainLab, ignoreId);
            ret = ret && LantavoFilterChain.FilterChainValueEquals(FilterChainRgb, otherFilterChainRgb, ignoreId);
            ret = ret && LantavoFilterChain.FilterChainValueEquals(FilterChainCmyk, otherFilterChainCmyk, ignoreId);
            return ret;
        }
    }
    /// <summary>
    /// A plain holder of provider references, with no validation or change notification; any of
    /// them may be null. Of these, the print quality preset reads only MediaTagProvider.
    /// </summary>
    public class LantavoProviders : ILantavoProviders
    {
        #region Implementation of ILantavoProviders

        public ILantavoPageSizeProvider PageSizeProvider { get; set; }

        public ILantavoTargetProvider TargetProvider { get; set; }

        public ILantavoStampPresetProvider StampPresetProvider { get; set; }

        public ILantavoListEntryProvider<LantavoFoldingPreset> FoldingPresetProvider { get; set; }

        public ILantavoHpglPresetProvider HpglPresetProvider { get; set; }

        public ILantavoPsPresetProvider PsPresetProvider { get; set; }

        public ILantavoTechnicalLabelPresetProvider TechnicalLabelPresetProvider { get; set; }

        public ILantavoPrintQualityPresetProvider PrintQualityPresetProvider { get; set; }

        public ILantavoScalingPlacementPresetProvider ScalingPlacementPresetProvider { get; set; }

        public ILantavoMediaInfoSubsetProvider MediaInfoSubsetProvider { get; set; }

        /// <summary>
        /// LantavoPrintQualityPreset.PrintModeTag resolves its tag through this provider's
        /// PrintModeTags list.
        /// </summary>
        public ILantavoMediaTagProvider MediaTagProvider { get; set; }

        public ILantavoFileDetailsProvider FileDetailsProvider { get; set; }

        public ILantavoPreviewProvider PreviewProvider { get; set; }

        public ILantavoWorkflowSettingsProvider WorkflowSettingProvider { get; set; }

        public ILantavoAccountingValidationProvider AccountingValidationProvider { get; set; }

        public ILantavoUserAccountingProvider UserAccountingProvider { get; set; }

        public ILantavoMediaSizeProvider MediaSizeProvider { get; set; }

        public ILantavoSecurePrintingValidationProvider SecurePrintingValidationProvider { get; set; }

        public ILantavoPreviewSourceProvider PreviewSourceProvider { get; set; }

        public ILantavoFontPresetProvider FontPresetProvider { get; set; }

        public ILantavoListEntryProvider<LantavoFileFormatOutputPreset> FileFormatOutputPresetProvider { get; set; }

        public ILantavoListEntryProvider<LantavoScanQualityPreset> ScanQualityPresetProvider { get; set; }

        public Crypto.ILantavoMasterSecretEncryptionProvider MasterSecretEncryptionProvider { get; set; }

        public Crypto.ILantavoChangingSessionSalt ChangingSessionSaltProvider { get; set; }

        public LantavoJobSelectedItemsHolder SelectedItemsHolder { get; set; }

        public LantavoJobSelectedItemsHolder2 SelectedItemsHolder2 { get; set; }

        public bool UseNewJobItemWorkflow { get; set; }

        #endregion
    }
    /// <summary>
    /// PostScript preset: list-entry behavior comes from the base class, and the preset-specific
    /// content is one LantavoPsSetting.
    /// </summary>
    [DataContract]
    public class LantavoPsPreset : LantavoListEntry<LantavoPsPreset, LantavoPsPresetIconKey>
    {
        #region Setting

        public const string SettingPropertyName = "Setting";
        private LantavoPsSetting _setting;

        [DataMember]
        public LantavoPsSetting Setting
        {
            get { return _setting; }
            // Null is ignored, so Setting stays non-null after construction. There is no equality
            // check, so every non-null assignment raises a notification.
            private set
            {
                if (value != null)
                {
                    _setting = value;
                    OnPropertyChanged(SettingPropertyName);
                }
            }
        }

        #endregion Setting

        public LantavoPsPreset()
        {
            Setting = new LantavoPsSetting();
        }

        /// <summary>
        /// Hands the whole setting to the unitary setting's Update and throws ArgumentNullException
        /// for a null target.
        /// </summary>
        public void ApplySettingTo(LantavoUnitaryPsSetting unitaryPsSetting)
        {
            if (unitaryPsSetting == null)
                throw new ArgumentNullException(nameof(unitaryPsSetting));
            
            unitaryPsSetting.Update(Setting);
        }

        public override bool ValueEquals(LantavoPsPreset other, bool ignoreId, bool ignoreIsActive)
        {
            if (!ValueEqualsBase(other, ignoreId, ignoreIsActive))
                return false;

            // Delegates to the setting's ValueEquals, passing ignoreId, after the base fields have
            // matched.
            if (!Setting.ValueEquals(other.Setting, ignoreId))
                return false;


            return true;
        }

        public override bool ContentEquals(LantavoPsPreset other)
        {
            if (other is null)
            {
                return false;
            }
            // If parameters are the same object
            if (this == other)
            {
                return true;
            }
            // Instances of different runtime types are never content-equal, even when their
            // settings match.
            if (GetType() != other.GetType())
            {
                return false;
            }
            if (!Setting.ContentEquals(other.Setting))
            {
                return false;
            }
            return true;
        }

        public override bool CopyContentFrom(LantavoPsPreset sourceEntry, bool ignoreId)
        {
            if (!CopyContentFromBase(sourceEntry, ignoreId))
                return false;

            // Copies into the existing Setting object rather than replacing it, so references to
            // it stay valid.
            Setting.CopyContent(sourceEntry.Setting);

            return true;
        }

        /// <summary>
        /// Returns the inherited DisplayName.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }
    /// <summary>
    /// Describes a feeder choice and its media size with change notification, and defines ordering
    /// (CompareWith) plus equality and hashing over the same four values: feeder type, size id,
    /// width and height.
    /// </summary>
    public class LantavoRollSizeInfoHelper : INotifyPropertyChanged, ILantavoCompareWith<LantavoRollSizeInfoHelper>
    {
        private LantavoFeederType _feederType;
        private int _feederMediaSizeId;
        private bool _feederMediaSizeAvailable;
        private double _feederMediaSizeWidth;
        private double _feederMediaSizeHeight;
        private string _feederMediaSizeDisplayName;
        /// <summary>
        /// Holds the display name with " *" appended when the size is available. Only the
        /// constructors that take a display name and CopyContentFrom assign it, so later changes to
        /// the name or availability do not update it.
        /// </summary>
        private string _feederMediaSizeDisplayNameWithIndicator;

        #region FeederType

        public const string FeederTypePropertyName = "FeederType";

        public LantavoFeederType FeederType
        {
            get { return _feederType; }
            set
            {
                if (_feederType != value)
                {
                    _feederType = value;
                    OnPropertyChanged(FeederTypePropertyName);
                }
            }
        }
        #endregion FeederType

        #region FeederMediaSizeId

        public const string FeederMediaSizeIdPropertyName = "FeederMediaSizeId";

        public int FeederMediaSizeId
        {
            get { return _feederMediaSizeId; }
            set
            {
                if (_feederMediaSizeId != value)
                {
                    _feederMediaSizeId = value;
                    OnPropertyChanged(FeederMediaSizeIdPropertyName);
                }
            }
        }
        #endregion FeederMediaSizeId

        #region FeederMediaSizeAvailable

        public const string FeederMediaSizeAvailablePropertyName = "FeederMediaSizeAvailable";

        public bool FeederMediaSizeAvailable
        {
            get { return _feederMediaSizeAvailable; }
            set
            {
                if (_feederMediaSizeAvailable != value)
                {
                    _feederMediaSizeAvailable = value;
                    OnPropertyChanged(FeederMediaSizeAvailablePropertyName);
                }
            }
        }
        #endregion FeederMediaSizeAvailable

        #region FeederMediaSizeWidth

        public const string FeederMediaSizeWidthPropertyName = "FeederMediaSizeWidth";
        public double FeederMediaSizeWidth
        {
            get { return _feederMediaSizeWidth; }
            set
            {
                if (_feederMediaSizeWidth != value)
                {
                    _feederMediaSizeWidth = value;
                    OnPropertyChanged(FeederMediaSizeWidthPropertyName);
                }
            }
        }
        #endregion FeederMediaSizeWidth

        #region FeederMediaSizeHeight

        public const string FeederMediaSizeHeightPropertyName = "FeederMediaSizeHeight";
        public double FeederMediaSizeHeight
        {
            get { return _feederMediaSizeHeight; }
            set
            {
                if (_feederMediaSizeHeight != value)
                {
                    _feederMediaSizeHeight = value;
                    OnPropertyChanged(FeederMediaSizeHeightPropertyName);
                }
            }
        }
        #endregion FeederMediaSizeHeight

        #region FeederMediaSizeDisplayName

        public const string FeederMediaSizeDisplayNamePropertyName = "FeederMediaSizeDisplayName";
        public string FeederMediaSizeDisplayName
        {
            get { return _feederMediaSizeDisplayName; }
            set
            {
                        if (_feederMediaSizeDisplayName != value)
                        {
                            _feederMediaSizeDisplayName = value;
                            OnPropertyChanged(FeederMediaSizeDisplayNamePropertyName);
                        }

            }
        }
        #endregion FeederMediaSizeDisplayName

        #region FeederMediaSizeDisplayNameWithIndicator

        public const string FeederMediaSizeDisplayNameWithIndicatorPropertyName = "FeederMediaSizeDisplayNameWithIndicator";
        public string FeederMediaSizeDisplayNameWithIndicator
        {
            get { return _feederMediaSizeDisplayNameWithIndicator; }
            private set
            {
                if (_feederMediaSizeDisplayNameWithIndicator != value)
                {
                    _feederMediaSizeDisplayNameWithIndicator = value;
                    OnPropertyChanged(FeederMediaSizeDisplayNameWithIndicatorPropertyName);
                }
            }
        }

        #endregion FeederMediaSizeDisplayNameWithIndicator

        /// <summary>
        /// Defaults: feeder NotUsed, size unavailable, -1 as the sentinel for id, width and height,
        /// and both display names null.
        /// </summary>
        public LantavoRollSizeInfoHelper()
        {
            _feederType = LantavoFeederType.NotUsed;
            _feederMediaSizeId = -1;
            _feederMediaSizeAvailable = false;
            _feederMediaSizeWidth = -1;
            _feederMediaSizeHeight = -1;
        }

        /// <summary>
        /// Unlike the parameterless constructor, this marks the size as available; the display
        /// names stay null.
        /// </summary>
        public LantavoRollSizeInfoHelper(LantavoFeederType feederType)
        {
            _feederType = feederType;
            _feederMediaSizeId = -1;
            _feederMediaSizeAvailable = true;
            _feederMediaSizeWidth = -1;
            _feederMediaSizeHeight = -1;
        }

        public LantavoRollSizeInfoHelper(LantavoFeederType feederType, string feederMediaSizeDisplayName)
        {
            _feederType = feederType;
            _feederMediaSizeId = -1;
            _feederMediaSizeAvailable = true;
            _feederMediaSizeWidth = -1;
            _feederMediaSizeHeight = -1;
            _feederMediaSizeDisplayName = feederMediaSizeDisplayName;
            // Reads the properties after their fields were assigned above, so this line must stay
            // after them. Example: "A0" gives "A0 *"; when unavailable, the appended null adds
            // nothing and the result is "A0".
            _feederMediaSizeDisplayNameWithIndicator = FeederMediaSizeDisplayName + (FeederMediaSizeAvailable ? " *" : null);
        }

        /// <summary>
        /// Full constructor: every value comes from the arguments, and the indicator text is
        /// derived the same way as in the constructor above.
        /// </summary>
        public LantavoRollSizeInfoHelper(LantavoFeederType feederType, int feederMediaSizeId, bool feederMediaSizeAvailable, double feederMediaSizeWidth, double feederMediaSizeHeight, string feederMediaSizeDisplayName)
        {
            _feederType = feederType;
            _feederMediaSizeId = feederMediaSizeId;
            _feederMediaSizeAvailable = feederMediaSizeAvailable;
            _feederMediaSizeWidth = feederMediaSizeWidth;
            _feederMediaSizeHeight = feederMediaSizeHeight;
            _feederMediaSizeDisplayName = feederMediaSizeDisplayName;
            _feederMediaSizeDisplayNameWithIndicator = FeederMediaSizeDisplayName + (FeederMediaSizeAvailable ? " *" : null);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged through LantavoNewToolsPortable.Raise with this instance as
        /// sender.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #region ToString

        /// <summary>
        /// The text depends on feeder type and is built from the fields, not from the stored
        /// indicator string. Example: ManualMediaSizeSelection with "A3" available gives "Manual:
        /// A3 *". Automatic always gives "Auto".
        /// </summary>
        public override string ToString()
        {
            switch (FeederType)
            {
                case LantavoFeederType.Automatic:
                    return "Auto";
                case LantavoFeederType.ManualMediaSizeSelection:
                    return "Manual: " + _feederMediaSizeDisplayName + (_feederMediaSizeAvailable ? " *" : null);
                case LantavoFeederType.Sheet:
                case LantavoFeederType.RollMediaSizeSelection:
                    return _feederMediaSizeDisplayName + (_feederMediaSizeAvailable ? " *" : null);
                // Any other feeder type, NotUsed for instance, shows the enum name.
                default:
                    return FeederType.ToString();
            }
        }

        #endregion ToString

        /// <summary>
        /// Copies all seven values through the setters, so a notification fires for each value that
        /// differs. A null source throws ArgumentNullException.
        /// </summary>
        public void CopyContentFrom(LantavoRollSizeInfoHelper source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            FeederType = source.FeederType;
            FeederMediaSizeId = source.FeederMediaSizeId;
            FeederMediaSizeAvailable = source.FeederMediaSizeAvailable;
            FeederMediaSizeWidth = source.FeederMediaSizeWidth;
            FeederMediaSizeHeight = source.FeederMediaSizeHeight;
            FeederMediaSizeDisplayName = source.FeederMediaSizeDisplayName;
            // The private setter is used so the indicator text is copied as stored, not recomputed
            // from the copied name and availability.
            FeederMediaSizeDisplayNameWithIndicator = source.FeederMediaSizeDisplayNameWithIndicator;
        }

        /// <summary>
        /// Compares with.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>System.Int32.</returns>
        public int CompareWith(LantavoRollSizeInfoHelper other)
        {
            // A null other ranks this instance higher (1). Comparison runs in the order feeder
            // type, size id, width, height; availability and display names play no part, so two
            // instances that differ only in those compare as 0.
            if (other == null)
            {
                return 1;
            }

            var result = 0;
            result = _feederType.CompareTo(other.FeederType);
            if (result != 0)
            {
                return result;
            }

            result = _feederMediaSizeId.CompareTo(other.FeederMediaSizeId);
            if (result != 0)
            {
                return result;
            }

            result = _feederMediaSizeWidth.CompareTo(other.FeederMediaSizeWidth);
            if (result != 0)
            {
                return result;
            }

            result = _feederMediaSizeHeight.CompareTo(other.FeederMediaSizeHeight);

            return result;
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to be compared.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="T:System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // If parameters are the same object
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // If is null
            if (obj is null)
            {
                return false;
            }

            // For an object of another type, the as cast yields null and CompareWith returns 1, so
            // Equals returns false. Equal here means CompareWith returned 0.
            return CompareWith(obj as LantavoRollSizeInfoHelper) == 0;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Combines exactly the four values CompareWith compares, so any two instances that are
            // Equals also produce the same hash.
            return _feederType.GetHashCode()
                   ^ _feederMediaSizeId.GetHashCode()
                   ^ _feederMediaSizeWidth.GetHashCode()
                   ^ _feederMediaSizeHeight.GetHashCode();
        }

        /// <summary>
        /// ReferenceEquals covers both-null and same-instance. The "is null" checks below do not
        /// call this overloaded operator, which avoids endless recursion before handing off to
        /// Equals.
        /// </summary>
        public static bool operator ==(LantavoRollSizeInfoHelper left, LantavoRollSizeInfoHelper right)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (left is null || right is null)
            {
                return false;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Defined as the negation of ==, so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=(LantavoRollSizeInfoHelper left, LantavoRollSizeInfoHelper right)
        {
            return !(left == right);
        }

        
    }
}
