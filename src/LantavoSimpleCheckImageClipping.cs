using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Checks that the image lies within the page; Data is the border from the image to the page,
    /// negative where the image is clipped.
    /// </summary>
    public class LantavoSimpleCheckImageClipping: LantavoSimpleCheckBase<LantavoMillimeterBorderPlain>
    {
        #region constructor(s)

        public LantavoSimpleCheckImageClipping(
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
