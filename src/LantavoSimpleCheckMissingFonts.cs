using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Checks that the fonts a page uses are installed; ResultDataInformation lists the missing
    /// ones.
    /// </summary>
    public class LantavoSimpleCheckMissingFonts: LantavoSimpleCheckBase<string>
    {
        #region constructor(s)

        public LantavoSimpleCheckMissingFonts(
            string        displayName,
            string        localizationKey,
            Dictionary<LantavoSimpleCheckResult, LantavoSimpleCheckResultInformation> simpleCheckResultInfoDictionary,
            bool updateResultStringAutoOn) :
            base(displayName, localizationKey, simpleCheckResultInfoDictionary, updateResultStringAutoOn)
        {
        }

        #endregion
    }
}
