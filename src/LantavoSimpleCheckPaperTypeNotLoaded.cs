using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Checks that the media the job asks for is loaded in the printer; Data is that media.
    /// </summary>
    public class LantavoSimpleCheckPaperTypeNotLoaded: LantavoSimpleCheckBase<LantavoMediaIdentifier>
    {
        #region constructor(s)

        public LantavoSimpleCheckPaperTypeNotLoaded(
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
