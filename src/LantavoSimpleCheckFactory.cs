/*
 * Each public method builds a new check from its display name, its name key, a table of
 * explanations per result and the auto-update switch, which is off. No two checks share state,
 * since every call makes a new check and a new table. Five of the six tables come from
 * CreateResultInformation, which derives the keys from the check name. The media-fixed check
 * builds its own table.
 */
using System.Collections.Generic;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Builds the simple checks of the job validation. Each one gets a fixed English name, a key of
    /// the form _JobValidation_&lt;Check&gt;_Name and, for the results that need one, an
    /// explanation keyed _JobValidation_&lt;Check&gt;_&lt;Result&gt;.
    /// </summary>
    public static class LantavoSimpleCheckFactory
    {
        /// <summary>
        /// Passed to every check built here, like the preference factory does for its preferences.
        /// </summary>
        private const bool UPDATE_RESULTSTRING_AUTO_ON = false;

        /// <summary>
        /// Takes a second name and key pair for the paneling case, but only one table is passed,
        /// with keys under ClippingInPrinterMargins, for both pairs.
        /// </summary>
        public static LantavoSimpleCheckClippingInPrinterMargins CreateSimpleCheckClippingInPrinterMargins()
        {
            // Both texts are set, so the table holds an Error entry keyed
            // _JobValidation_ClippingInPrinterMargins_Error and a Warning entry keyed
            // _JobValidation_ClippingInPrinterMargins_Warning.
            return new LantavoSimpleCheckClippingInPrinterMargins("Clipping in printer margins",
                                                                  "_JobValidation_ClippingInPrinterMargins_Name",
                                                                  "Cropping on printer margins with paneling",
                                                                  "_JobValidation_ClippingInPrinterMarginsPaneling_Name",
                                                                  CreateResultInformation("ClippingInPrinterMargins",
                                                                      "Parts of the image lie in the printer margins and are not printed.",
                                                                      "The panels are cropped on the printer margins."),
                                                                  UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// The warning text is null, so the table holds only the Error entry, keyed
        /// _JobValidation_ImageClipping_Error.
        /// </summary>
        public static LantavoSimpleCheckImageClipping CreateSimpleCheckImageClipping()
        {
            // A Warning result of this check finds no explanation in this table.
            return new LantavoSimpleCheckImageClipping("Image clipping",
                                                       "_JobValidation_ImageClipping_Name",
                                                       CreateResultInformation("ImageClipping",
                                                           "Parts of the image lie outside the page and are not printed.",
                                                           null),
                                                       UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Only an error text is given, so the one entry is Error, keyed
        /// _JobValidation_PageClipping_Error.
        /// </summary>
        public static LantavoSimpleCheckPageClipping CreateSimpleCheckPageClipping()
        {
            // The Data of this check is not set here; only the name, the key and the explanations
            // are given.
            return new LantavoSimpleCheckPageClipping("Page clipping",
                                                      "_JobValidation_PageClipping_Name",
                                                      CreateResultInformation("PageClipping",
                                                          "Parts of the page lie outside the media and are not printed.",
                                                          null),
                                                      UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Error-only table; its key is _JobValidation_PaperTypeNotLoaded_Error.
        /// </summary>
        public static LantavoSimpleCheckPaperTypeNotLoaded CreateSimpleCheckPaperTypeNotLoaded()
        {
            // A Warning result of this check gets no explanation from this table.
            return new LantavoSimpleCheckPaperTypeNotLoaded("Paper type not loaded",
                                                            "_JobValidation_PaperTypeNotLoaded_Name",
                                                            CreateResultInformation("PaperTypeNotLoaded",
                                                                "The media of the job is not loaded in the printer.",
                                                                null),
                                                            UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Error-only table; its key is _JobValidation_PaperRollSheetSizeNotLoaded_Error.
        /// </summary>
        public static LantavoSimpleCheckPaperRollSheetSizeNotLoaded CreateSimpleCheckPaperRollSheetSizeNotLoaded()
        {
            // The name key and the error key share the stem
            // _JobValidation_PaperRollSheetSizeNotLoaded.
            return new LantavoSimpleCheckPaperRollSheetSizeNotLoaded("Paper roll/sheet size not loaded",
                                                                     "_JobValidation_PaperRollSheetSizeNotLoaded_Name",
                                                                     CreateResultInformation("PaperRollSheetSizeNotLoaded",
                                                                         "No roll or sheet of the media size of the job is loaded.",
                                                                         null),
                                                                     UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// The reverse of the clipping checks: the error text is null, so the only entry is
        /// Warning, keyed _JobValidation_MissingFonts_Warning.
        /// </summary>
        public static LantavoSimpleCheckMissingFonts CreateSimpleCheckMissingFonts()
        {
            // An Error result of this check has no explanation here.
            return new LantavoSimpleCheckMissingFonts("Missing fonts",
                                                      "_JobValidation_MissingFonts_Name",
                                                      CreateResultInformation("MissingFonts",
                                                          null,
                                                          "Fonts used by the page are not installed and are replaced."),
                                                      UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// The helper makes only Error and Warning entries, so this check fills its table by hand
        /// with the single Info entry, keyed _JobValidation_MediaFixed_Info.
        /// </summary>
        public static LantavoSimpleCheckMediaFixed CreateSimpleCheckMediaFixed()
        {
            // No Error or Warning entry is given, so those results have no explanation for this
            // check.
            return new LantavoSimpleCheckMediaFixed("Media fixed",
                                                    "_JobValidation_MediaFixed_Name",
                                                    new Dictionary<LantavoSimpleCheckResult, LantavoSimpleCheckResultInformation>
                                                    {
                                                        { LantavoSimpleCheckResult.Info, new LantavoSimpleCheckResultInformation("The media of the job is not available; another media is used.", "_JobValidation_MediaFixed_Info") }
                                                    },
                                                    UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Explanations for the Error and the Warning result of a check; a null text leaves that
        /// result without explanation.
        /// </summary>
        private static Dictionary<LantavoSimpleCheckResult, LantavoSimpleCheckResultInformation> CreateResultInformation(string checkName, string errorText, string warningText)
        {
            // A new table per call, so changing the explanations of one check leaves the others
            // alone.
            var result = new Dictionary<LantavoSimpleCheckResult, LantavoSimpleCheckResultInformation>();
            // A null text skips the entry instead of adding one without text. For example,
            // checkName "PageClipping" with an error text gives the key
            // _JobValidation_PageClipping_Error.
            if (errorText != null)
                result.Add(LantavoSimpleCheckResult.Error, new LantavoSimpleCheckResultInformation(errorText, "_JobValidation_" + checkName + "_Error"));
            // Add cannot meet a duplicate key here, because the two entries use different keys,
            // Error and Warning.
            if (warningText != null)
                result.Add(LantavoSimpleCheckResult.Warning, new LantavoSimpleCheckResultInformation(warningText, "_JobValidation_" + checkName + "_Warning"));
            // With both texts null, the table comes back empty rather than null.
            return result;
        }
    }
}
