using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Checks that a roll or sheet of the media size the job asks for is loaded; Data is that size.
    /// </summary>
    public class LantavoSimpleCheckPaperRollSheetSizeNotLoaded: LantavoSimpleCheckBase<LantavoMillimeterSizePlain>
    {
        #region constructor(s)

        public LantavoSimpleCheckPaperRollSheetSizeNotLoaded(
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
