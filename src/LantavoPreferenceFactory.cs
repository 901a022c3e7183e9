/*
 * Builds the preference objects for the job validation checks, with one factory method per check
 * type. Each method creates a new LantavoPreferenceBase typed by its check class and passes a
 * fixed label, a fixed key string, the caller's enabled flag and update action, and a class-wide
 * flag. Nothing is cached, so every call returns a separate instance with its own callback.
 */
using System;

namespace De.Lantavo.Common.Model
{
    public static class LantavoPreferenceFactory
    {
        /// <summary>
        /// Passed as the last constructor argument of every preference created here; it is false,
        /// the same value as the collection's default.
        /// </summary>
        private const bool UPDATE_RESULTSTRING_AUTO_ON = false;

        /// <summary>
        /// The type argument is the check class; the label "Clipping in printer margins" and its
        /// key are fixed, and enabled and updateAction are passed on unchanged.
        /// </summary>
        public static LantavoPreferenceBase<LantavoSimpleCheckClippingInPrinterMargins> CreateSimpleCheckClippingInPrinterMarginsPreference(bool enabled, Action<bool> updateAction)
        {
            return new LantavoPreferenceBase<LantavoSimpleCheckClippingInPrinterMargins>("Clipping in printer margins",
                                                                                 "_JobValidationPreference_ClippingInPrinterMargins_Name",
                                                                                 enabled,
                                                                                 updateAction,
                                                                                 UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Same argument order as above, with the check type for image clipping and its own label
        /// and key.
        /// </summary>
        public static LantavoPreferenceBase<LantavoSimpleCheckImageClipping> CreateSimpleCheckImageClippingPreference(bool enabled, Action<bool> updateAction)
        {
            return new LantavoPreferenceBase<LantavoSimpleCheckImageClipping>("Image clipping",
                                                                      "_JobValidationPreference_ImageClipping_Name",
                                                                      enabled,
                                                                      updateAction,
                                                                      UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Page clipping preference; the key follows the same _JobValidationPreference_..._Name
        /// form as the other methods.
        /// </summary>
        public static LantavoPreferenceBase<LantavoSimpleCheckPageClipping> CreateSimpleCheckPageClippingPreference(bool enabled, Action<bool> updateAction)
        {
            return new LantavoPreferenceBase<LantavoSimpleCheckPageClipping>("Page clipping",
                                                                     "_JobValidationPreference_PageClipping_Name",
                                                                      enabled,
                                                                      updateAction,
                                                                      UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Paper type preference; the caller's updateAction is handed over as is and not called
        /// here.
        /// </summary>
        public static LantavoPreferenceBase<LantavoSimpleCheckPaperTypeNotLoaded> CreateSimpleCheckPaperTypeNotLoadedPreference(bool enabled, Action<bool> updateAction)
        {
            return new LantavoPreferenceBase<LantavoSimpleCheckPaperTypeNotLoaded>("Paper type not loaded",
                                                                           "_JobValidationPreference_PaperTypeNotLoaded_Name",
                                                                           enabled,
                                                                           updateAction,
                                                                           UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Preference for the roll or sheet size check; the label contains a slash, which is passed
        /// on as plain text.
        /// </summary>
        public static LantavoPreferenceBase<LantavoSimpleCheckPaperRollSheetSizeNotLoaded> CreateSimpleCheckPaperRollSheetSizeNotLoadedPreference(bool enabled, Action<bool> updateAction)
        {
            return new LantavoPreferenceBase<LantavoSimpleCheckPaperRollSheetSizeNotLoaded>("Paper roll/sheet size not loaded",
                                                                                    "_JobValidationPreference_PaperRollSheetSizeNotLoaded_Name",
                                                                                    enabled,
                                                                                    updateAction,
                                                                                    UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Missing fonts preference; enabled only sets the starting state passed to the
        /// constructor.
        /// </summary>
        public static LantavoPreferenceBase<LantavoSimpleCheckMissingFonts> CreateSimpleCheckMissingFontsPreference(bool enabled, Action<bool> updateAction)
        {
            return new LantavoPreferenceBase<LantavoSimpleCheckMissingFonts>("Missing fonts",
                                                                     "_JobValidationPreference_MissingFonts_Name",
                                                                     enabled,
                                                                     updateAction,
                                                                     UPDATE_RESULTSTRING_AUTO_ON);
        }

        /// <summary>
        /// Media fixed preference; like the others, it gets the shared flag as its last argument.
        /// </summary>
        public static LantavoPreferenceBase<LantavoSimpleCheckMediaFixed> CreateSimpleCheckMediaFixedPreference(bool enabled, Action<bool> updateAction)
        {
            return new LantavoPreferenceBase<LantavoSimpleCheckMediaFixed>("Media fixed",
                                                                     "_JobValidationPreference_MediaFixed_Name",
                                                                     enabled,
                                                                     updateAction,
                                                                     UPDATE_RESULTSTRING_AUTO_ON);
        }
    }
}
