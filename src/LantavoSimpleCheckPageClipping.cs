using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Checks that the page lies within the medium; Data is the border from the page to the medium,
    /// negative where the page is clipped.
    /// </summary>
    public class LantavoSimpleCheckPageClipping: LantavoSimpleCheckBase<LantavoMillimeterBorderPlain>
    {
        #region constructor(s)

        public LantavoSimpleCheckPageClipping(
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
