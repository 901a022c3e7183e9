/*
 * Gathers the providers the model uses into one registry of settable properties, so page sizes,
 * presets, media data, previews, accounting, secure printing and crypto services are all reached
 * through a single object. Alongside them it carries the job selection holders and a workflow
 * switch.
 */
using De.Lantavo.Common.Crypto;
using De.Lantavo.Printer;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoProviders
    {
        ILantavoPageSizeProvider PageSizeProvider { get; set; }
        ILantavoTargetProvider TargetProvider { get; set; }
        ILantavoStampPresetProvider StampPresetProvider { get; set; }
        /// <summary>
        /// Folding, file format output and scan quality presets need no extra lookups, so they use
        /// the generic list entry provider directly.
        /// </summary>
        ILantavoListEntryProvider<LantavoFoldingPreset> FoldingPresetProvider { get; set; }
        ILantavoHpglPresetProvider HpglPresetProvider { get; set; }
        ILantavoPsPresetProvider PsPresetProvider { get; set; }
        ILantavoTechnicalLabelPresetProvider TechnicalLabelPresetProvider { get; set; }
        ILantavoPrintQualityPresetProvider PrintQualityPresetProvider { get; set; }
        ILantavoScalingPlacementPresetProvider ScalingPlacementPresetProvider { get; set; }
        ILantavoMediaInfoSubsetProvider MediaInfoSubsetProvider { get; set; }
        ILantavoMediaTagProvider MediaTagProvider { get; set; }
        ILantavoFileDetailsProvider FileDetailsProvider { get; set; }
        ILantavoPreviewProvider PreviewProvider { get; set; }
        ILantavoWorkflowSettingsProvider WorkflowSettingProvider { get; set; }
        ILantavoAccountingValidationProvider AccountingValidationProvider { get; set; }
        ILantavoUserAccountingProvider UserAccountingProvider { get; set; }
        ILantavoMediaSizeProvider MediaSizeProvider { get; set; }
        ILantavoSecurePrintingValidationProvider SecurePrintingValidationProvider { get; set; }
        ILantavoPreviewSourceProvider PreviewSourceProvider { get; set; }
        ILantavoFontPresetProvider FontPresetProvider { get; set; }
        ILantavoListEntryProvider<LantavoFileFormatOutputPreset> FileFormatOutputPresetProvider { get; set; }
        ILantavoListEntryProvider<LantavoScanQualityPreset> ScanQualityPresetProvider { get; set; }
        /// <summary>
        /// Encryption under a master secret and a changing session salt come from the crypto
        /// namespace.
        /// </summary>
        ILantavoMasterSecretEncryptionProvider MasterSecretEncryptionProvider { get; set; }
        ILantavoChangingSessionSalt ChangingSessionSaltProvider { get; set; }

        /// <summary>
        /// Besides the providers, the registry holds the current job selection in two holders of
        /// separate types.
        /// </summary>
        LantavoJobSelectedItemsHolder SelectedItemsHolder { get; set; }
        LantavoJobSelectedItemsHolder2 SelectedItemsHolder2 { get; set; }

        /// <summary>
        /// A plain settable switch for the new job item workflow; the interface leaves its effect
        /// to the code that reads it.
        /// </summary>
        bool UseNewJobItemWorkflow { get; set; }
    }
}
