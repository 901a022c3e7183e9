/*
 * A clipping-in-printer-margins check over millimeter border data that keeps two display name and
 * localization key pairs, one for paneling off and one for paneling on. It starts with the off
 * pair, and callers switch between the pairs with the two update methods, which rewrite
 * DisplayName and LocalizationKey through the base class.
 */
using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    public class LantavoSimpleCheckClippingInPrinterMargins: LantavoSimpleCheckBase<LantavoMillimeterBorderPlain>
    {
        #region def. field(s)

        #region normal field(s)

        private string _displayNameForPanelingIsOff;
        private string _localizationKeyForPanelingIsOff;
        private string _displayNameForPanelingIsOn;
        private string _localizationKeyForPanelingIsOn;

        #endregion

        #endregion

        #region constructor(s)

        /// <summary>
        /// The off pair goes to the base constructor as the starting name; both pairs are stored so
        /// that either one can be applied later.
        /// </summary>
        public LantavoSimpleCheckClippingInPrinterMargins(
            string        displayNameIsOff,
            string        localizationKeyIsOff,
            string        displayNameIsOn,
            string        localizationKeyIsOn,
            Dictionary<LantavoSimpleCheckResult, LantavoSimpleCheckResultInformation> simpleCheckResultInfoDictionary,
            bool updateResultStringAutoOn) :
            base(displayNameIsOff, localizationKeyIsOff, simpleCheckResultInfoDictionary, updateResultStringAutoOn)
        {
            _displayNameForPanelingIsOff = displayNameIsOff;
            _localizationKeyForPanelingIsOff = localizationKeyIsOff;
            _displayNameForPanelingIsOn = displayNameIsOn;
            _localizationKeyForPanelingIsOn = localizationKeyIsOn;
        }

        #endregion

        #region def. method(s)

        public void UpdateLocalizedDisplayNameForPanelingIsOff()
        {
            UpdateLocalizedDisplayName(_displayNameForPanelingIsOff, _localizationKeyForPanelingIsOff);
        }

        /// <summary>
        /// Like the base method, it raises no change event, so text that is already built keeps the
        /// old name until it is rebuilt.
        /// </summary>
        public void UpdateLocalizedDisplayNameForPanelingIsOn()
        {
            UpdateLocalizedDisplayName(_displayNameForPanelingIsOn, _localizationKeyForPanelingIsOn);
        }

        #endregion
    }
}
