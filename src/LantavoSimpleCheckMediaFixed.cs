using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Tells that the media of the job was not found and another media was used instead; Data is
    /// the media asked for.
    /// </summary>
    public class LantavoSimpleCheckMediaFixed: LantavoSimpleCheckBase<LantavoMediaIdentifier>
    {
        #region constructor(s)

        public LantavoSimpleCheckMediaFixed(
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
