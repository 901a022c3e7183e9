using System.Collections.Generic;
using System.Linq;
using De.Lantavo.Common.Model;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
  /// <summary>
  /// Extension of LantavoJobItem to check and update unitary values
  /// </summary>
  public static partial class LantavoJobItemHelperStatic
  {
    /// <summary>
    /// Check the MinFeatureSize value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static LantavoPostscriptMinFeatureSize? CalculateUnitaryPsSettingMinFeatureSizeForUpdate(this IEnumerable<LantavoUnitaryPsSetting> unitaryPsSettings)
    {
      // The result is the common value when all settings agree, and the NonUnitary marker when
      // they do not. The other per-property methods follow the same pattern.
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPsSettings, c => c.MinFeatureSize, LantavoUnitaryPsSetting.NonUnitaryMinFeatureSize);
    }

    /// <summary>
    /// Check the MinLineWidth value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static LantavoPostscriptMinLineWidth? CalculateUnitaryPsSettingMinLineWidthForUpdate(this IEnumerable<LantavoUnitaryPsSetting> unitaryPsSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPsSettings, c => c.MinLineWidth, LantavoUnitaryPsSetting.NonUnitaryMinLineWidth);
    }

    /// <summary>
    /// Check the NoInterpolation value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static bool? CalculateUnitaryPsSettingNoInterpolationForUpdate(this IEnumerable<LantavoUnitaryPsSetting> unitaryPsSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPsSettings, c => c.NoInterpolation, LantavoUnitaryPsSetting.NonUnitaryNoInterpolation);
    }

    /// <summary>
    /// Check the DitherPPI value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static double? CalculateUnitaryPsSettingDitherPPIForUpdate(this IEnumerable<LantavoUnitaryPsSetting> unitaryPsSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPsSettings, c => c.DitherPPI, LantavoUnitaryPsSetting.NonUnitaryDitherPPI);
    }

    /// <summary>
    /// Check the ScreenFrequency value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static double? CalculateUnitaryPsSettingScreenFrequencyForUpdate(this IEnumerable<LantavoUnitaryPsSetting> unitaryPsSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPsSettings, c => c.ScreenFrequency, LantavoUnitaryPsSetting.NonUnitaryScreenFrequency);
    }

    /// <summary>
    /// Check the DitherMode value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static LantavoPostscriptDitherModeEx? CalculateUnitaryPsSettingDitherModeForUpdate(this IEnumerable<LantavoUnitaryPsSetting> unitaryPsSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPsSettings, c => c.DitherMode, LantavoUnitaryPsSetting.NonUnitaryDitherMode);
    }

    /// <summary>
    /// Calculate the user sid
    /// </summary>
    public static string CalculateUnitaryPsPresetUserSid(this IEnumerable<LantavoJobArea> jobAreas)
    {
      // The null-conditional access lets null areas count as a null sid. When the sids differ, the
      // fallback is null, so the result cannot distinguish "no owner" from "owners disagree".
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => c?.PsPresetUserSid, null);
    }

    /// <summary>
    /// Calculate the LantavoHpglPreset object
    /// </summary>
    public static LantavoHpglPreset CalculateUnitaryHpglPreset(LantavoHpglSetting hpglSetting, ILantavoHpglPresetProvider hpglPresetProvider, string userSid)
    {
      // Without a provider, null is returned instead of an exception.
      var hpglPresetUsingSetting = hpglPresetProvider?.FindActiveListEntryByUserSidAndSetting(userSid, hpglSetting);
      return hpglPresetUsingSetting;
    }

    /// <summary>
    /// Calculate the LantavoHpglPreset object
    /// </summary>
    public static LantavoHpglPreset CalculateUnitaryHpglPreset(IEnumerable<LantavoJobArea> jobAreas, ILantavoHpglPresetProvider hpglPresetProvider)
    {
      if (hpglPresetProvider != null)
      {
        var unitaryHpglSetting = CalculateUnitaryHpglSetting(jobAreas);
        var userSid = CalculateUnitaryHpglUserSid(jobAreas);
        // The provider is queried only when a unitary setting could be built. Otherwise the result
        // is null.
        if (unitaryHpglSetting != null)
        {
          // The preset is looked up by owner sid together with the combined setting. When the
          // areas disagree, the sid passed in is null.
          var hpglPresetUsingSetting = CalculateUnitaryHpglPreset(unitaryHpglSetting.HpglSetting(), hpglPresetProvider, userSid);
          return hpglPresetUsingSetting;
        }
      }

      return null;
    }

    /// <summary>
    /// Calculate the LantavoHpglPreset object
    /// </summary>
    public static LantavoHpglPreset CalculateUnitaryHpglPreset(LantavoJobArea jobArea)
    {
      // Each area uses its own provider and its own preset owner sid, not a shared provider.
      if (jobArea?.Providers?.HpglPresetProvider != null)
      {
        var unitaryHpglSetting = CalculateUnitaryHpglSetting(jobArea);
        if (unitaryHpglSetting != null)
        {
          var hpglPresetUsingSetting = CalculateUnitaryHpglPreset(unitaryHpglSetting.HpglSetting(), jobArea.Providers.HpglPresetProvider, jobArea.HpglPresetUserSid);
          return hpglPresetUsingSetting;
        }
      }

      return null;
    }

    /// <summary>
    /// Propagates the HPGL setting parameters of the hpglPreset to the jobAreas the jobPanels belong to.
    /// </summary>
    public static void PropagateUnitaryHpglPreset(IEnumerable<LantavoJobPanel> jobPanels, LantavoHpglPreset hpglPreset)
    {
      // Panels that share an area are collapsed with Distinct so the preset is applied once per
      // area. A null jobPanels collection throws here.
      PropagateUnitaryHpglPreset(jobPanels.Select(x => x.JobArea).Distinct().ToList(), hpglPreset);
    }

    /// <summary>
    /// Propagates the HPGL setting parameters of the hpglPreset to the jobAreas.
    /// </summary>
    public static void PropagateUnitaryHpglPreset(IEnumerable<LantavoJobArea> jobAreas, LantavoHpglPreset hpglPreset)
    {
      if (jobAreas != null && jobAreas.Any())
      {
        foreach (var jobArea in jobAreas)
          PropagateUnitaryHpglPreset(jobArea, hpglPreset);
      }
    }

    /// <summary>
    /// Propagates the HPGL setting parameters of the hpglPreset to the jobArea.
    /// </summary>
    public static void PropagateUnitaryHpglPreset(LantavoJobArea jobArea, LantavoHpglPreset hpglPreset)
    {
      // Areas without an HpglSetting are skipped rather than given a new setting, so a preset
      // never creates settings where none existed.
      if (jobArea?.HpglSetting==null) 
        return;

      if (hpglPreset?.Setting == null)
        return;

      // Only the values the preset actually holds are applied. A null value leaves the job area's
      // current setting unchanged, so a preset can carry a partial setting.
      PropagateUnitaryHpglSettingMerge(jobArea.HpglSetting, hpglPreset.Setting.Merge);
      PropagateUnitaryHpglSettingSnapToSolid(jobArea.HpglSetting, hpglPreset.Setting.SnapToSolid);
      PropagateUnitaryHpglSettingPenWidthByFile(jobArea.HpglSetting, hpglPreset.Setting.PenWidthByFile);
      PropagateUnitaryHpglSettingPenColorByFile(jobArea.HpglSetting, hpglPreset.Setting.PenColorByFile);
      PropagateUnitaryHpglSettingLineRasterMode(jobArea.HpglSetting, hpglPreset.Setting.LineRasterMode);
      PropagateUnitaryHpglSettingLineWidthCompensation(jobArea.HpglSetting, hpglPreset.Setting.LineWidthCompensation);
      PropagateUnitaryHpglSettingUseRoundEndCappings(jobArea.HpglSetting, hpglPreset.Setting.UseRoundEndCappings);
      PropagateUnitaryHpglSettingUsePhotoRasterMode(jobArea.HpglSetting, hpglPreset.Setting.UsePhotoRasterMode);
      PropagateUnitaryHpglSettingRasterDensity(jobArea.HpglSetting, hpglPreset.Setting.RasterDensity);
      PropagateUnitaryHpglSettingRtlRasterMode(jobArea.HpglSetting, hpglPreset.Setting.RtlRasterMode);
      PropagateUnitaryHpglSettingAdditionalParameter(jobArea.HpglSetting, hpglPreset.Setting.AdditionalParameter);
      PropagateUnitaryHpglSettingHpglPens(jobArea.HpglSetting, hpglPreset.Setting.HpglPens);

      // The owner sid is taken from the preset after the values are copied, so the area records
      // which user's preset it now follows. It is set even when the sid is null.
      jobArea.HpglPresetUserSid = hpglPreset.UserSid;
    }
    /// <summary>
    /// Uses the HpglSetting for job Area cloning
    /// </summary>
    public static void PropagateUnitaryHpglSettingUseClone(IEnumerable<LantavoJobArea> jobAreas, LantavoHpglSetting hpglSetting)
    {
      if (jobAreas != null && jobAreas.Any())
      {
        foreach (var jobArea in jobAreas)
          jobArea.HpglSetting = new LantavoHpglSetting(hpglSetting);
      }
    }

    private static void PropagateUnitaryHpglSettingMerge(LantavoHpglSetting hpglSetting, bool? value)
    {
      if (value.HasValue && hpglSetting!=null)
        hpglSetting.Merge = value.Value;
    }

    private static void PropagateUnitaryHpglSettingSnapToSolid(LantavoHpglSetting hpglSetting, bool? value)
    {
      if (value.HasValue && hpglSetting != null)
        hpglSetting.SnapToSolid = value.Value;
    }

    private static void PropagateUnitaryHpglSettingPenWidthByFile(LantavoHpglSetting hpglSetting, bool? value)
    {
      if (value.HasValue && hpglSetting != null)
        hpglSetting.PenWidthByFile = value.Value;
    }

    private static void PropagateUnitaryHpglSettingPenColorByFile(LantavoHpglSetting hpglSetting, bool? value)
    {
      if (value.HasValue && hpglSetting != null)
        hpglSetting.PenColorByFile = value.Value;
    }

    private static void PropagateUnitaryHpglSettingLineRasterMode(LantavoHpglSetting hpglSetting, LantavoHpglLineRasterMode? value)
    {
      if (value.HasValue && hpglSetting != null)
        hpglSetting.LineRasterMode = value.Value;
    }

    private static void PropagateUnitaryHpglSettingLineWidthCompensation(LantavoHpglSetting hpglSetting, double? value)
    {
      if (value.HasValue && hpglSetting != null)
        hpglSetting.LineWidthCompensation = value.Value;
    }

    private static void PropagateUnitaryHpglSettingUseRoundEndCappings(LantavoHpglSetting hpglSetting, bool? value)
    {
      if (value.HasValue && hpglSetting != null)
        hpglSetting.UseRoundEndCappings = value.Value;
    }

    private static void PropagateUnitaryHpglSettingUsePhotoRasterMode(LantavoHpglSetting hpglSetting, bool? value)
    {
      if (value.HasValue && hpglSetting != null)
        hpglSetting.UsePhotoRasterMode = value.Value;
    }

    private static void PropagateUnitaryHpglSettingRasterDensity(LantavoHpglSetting hpglSetting, double? value)
    {
      if (value.HasValue && hpglSetting != null)
        hpglSetting.RasterDensity = value.Value;
    }

    private static void PropagateUnitaryHpglSettingRtlRasterMode(LantavoHpglSetting hpglSetting, LantavoHpglRtlRasterMode? value)
    {
      if (value.HasValue && hpglSetting != null)
        hpglSetting.RtlRasterMode = value.Value;
    }

    private static void PropagateUnitaryHpglSettingAdditionalParameter(LantavoHpglSetting hpglSetting, string value)
    {
      if (value != null && hpglSetting != null)
        hpglSetting.AdditionalParameter = value;
    }

    private static void PropagateUnitaryHpglSettingHpglPens(LantavoHpglSetting hpglSetting, IEnumerable<ILantavoHpglPenReadOnly> value)
    {
      if (value != null && hpglSetting != null)
      {
        // The pen list is replaced only when the sorted contents differ. This leaves an equal list
        // untouched, even when its order differs. Each pen is copied into a new LantavoHpglPen,
        // so the preset's pens are never shared with the job area.
        if (!LantavoUnitaryHpglSetting.ValueEqualsItemWiseSorted(hpglSetting.HpglPens, value, true))
        {
          hpglSetting.HpglPens.Clear();
          foreach (var hpglPen in value)
            hpglSetting.HpglPens.Add(new LantavoHpglPen(hpglPen));
        }
      }
    }

    /// <summary>
    /// Calculate the unitary hpgl setting
    /// </summary>
    public static LantavoUnitaryHpglSetting CalculateUnitaryHpglSetting(ILantavoJobCreationListItem creationListItem)
    {
      IEnumerable<LantavoJobArea> jobAreas = null;
      LantavoJobArea jobArea = null;

      switch (creationListItem)
      {
        case LantavoJobItem jobItem:
          jobAreas = jobItem.AllJobAreas();
          break;
        case LantavoJobFile jobFile:
          jobAreas = jobFile.AllJobAreas();
          break;
        case LantavoJobPage jobPage:
          jobAreas = jobPage.JobAreas.ToList();
          break;
        case LantavoJobArea jobAreaX:
          jobArea = jobAreaX;
          break;
        case LantavoJobPanel jobPanel:
          jobArea = jobPanel.JobArea;
          break;
        case LantavoJobObject jobObject:
          // This assumes every job object has a panel, and a null JobPanel throws here.
          jobArea = jobObject.JobPanel.JobArea;
          break;
      }

      LantavoUnitaryHpglSetting unitaryHpglSetting = null;
      // A single area takes precedence. The collection path is used only for items that contain
      // several areas.
      if (jobArea != null)
        unitaryHpglSetting = CalculateUnitaryHpglSetting(jobArea);
      else if (jobAreas != null)
        unitaryHpglSetting = CalculateUnitaryHpglSetting(jobAreas);

      // Unmatched item types, or areas with no setting, yield a non-unitary setting instead of
      // null, so callers always get an object back.
      return unitaryHpglSetting ?? LantavoUnitaryHpglSetting.CreateNonUnitary();
    }

    /// <summary>
    /// Calculate the unitary hpgl setting of specified job area.
    /// </summary>
    public static LantavoUnitaryHpglSetting CalculateUnitaryHpglSetting(LantavoJobArea jobArea)
    {
      if (jobArea?.HpglSetting != null)
      {
        var unitaryHpglSetting = new LantavoUnitaryHpglSetting();

        unitaryHpglSetting.Update(
          (bool?)jobArea.HpglSetting.Merge,
          jobArea.HpglSetting.SnapToSolid,
          jobArea.HpglSetting.PenWidthByFile,
          jobArea.HpglSetting.PenColorByFile,
          jobArea.HpglSetting.LineRasterMode, 
          jobArea.HpglSetting.LineWidthCompensation,
          jobArea.HpglSetting.UseRoundEndCappings,
          jobArea.HpglSetting.UsePhotoRasterMode,
          jobArea.HpglSetting.RasterDensity,
          jobArea.HpglSetting.RtlRasterMode,
          jobArea.HpglSetting.AdditionalParameter,
          jobArea.HpglSetting.HpglPens);

        return unitaryHpglSetting;
      }

      return null;
    }

    /// <summary>
    /// Calculate the unitary hpgl setting of specified jobPanels' job area
    /// </summary>
    public static LantavoUnitaryHpglSetting CalculateUnitaryHpglSetting(IEnumerable<LantavoJobPanel> jobPanels)
    {
      // Null panels map to a null area. After Distinct, at most one null remains, and its per-area
      // result is null.
      return CalculateUnitaryHpglSetting(jobPanels?.Select(x => x?.JobArea).Distinct().ToList());
    }

    /// <summary>
    /// Calculate the unitary hpgl setting of specified job areas
    /// </summary>
    public static LantavoUnitaryHpglSetting CalculateUnitaryHpglSetting(IEnumerable<LantavoJobArea> jobAreas)
    {
      // This returns null for a null or empty collection, so callers can tell "no areas" apart
      // from "areas that disagree".
      LantavoUnitaryHpglSetting unitaryHpglSetting = null;

      if (jobAreas != null && jobAreas.Any())
      {
        // An area without an HpglSetting yields a null entry here. The aggregators below must
        // handle null entries.
        var unitaryHpglSettings = jobAreas.Select(x => CalculateUnitaryHpglSetting(x)).ToList();

        unitaryHpglSetting = new LantavoUnitaryHpglSetting();
        unitaryHpglSetting.Update(
          CalculateUnitaryHpglSettingMergeForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingSnapToSolidForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingPenWidthByFileForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingPenColorByFileForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingLineRasterModeForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingLineWidthCompensationForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingUseRoundEndCappingsForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingUsePhotoRasterModeForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingRasterDensityForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingRtlRasterModeForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingAdditionalParameterForUpdate(unitaryHpglSettings),
          CalculateUnitaryHpglSettingHpglPensForUpdate(unitaryHpglSettings));
      }

      return unitaryHpglSetting;
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.Merge value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static bool? CalculateUnitaryHpglSettingMergeForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.Merge, LantavoUnitaryHpglSetting.NonUnitaryMerge);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.SnapToSolid value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static bool? CalculateUnitaryHpglSettingSnapToSolidForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.SnapToSolid, LantavoUnitaryHpglSetting.NonUnitarySnapToSolid);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.PenWidthByFile value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static bool? CalculateUnitaryHpglSettingPenWidthByFileForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.PenWidthByFile, LantavoUnitaryHpglSetting.NonUnitaryPenWidthByFile);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.PenColorByFile value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static bool? CalculateUnitaryHpglSettingPenColorByFileForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.PenColorByFile, LantavoUnitaryHpglSetting.NonUnitaryPenColorByFile);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.LineRasterMode value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static LantavoHpglLineRasterMode? CalculateUnitaryHpglSettingLineRasterModeForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.LineRasterMode, LantavoUnitaryHpglSetting.NonUnitaryLineRasterMode);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.LineWidthCompensation value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static double? CalculateUnitaryHpglSettingLineWidthCompensationForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.LineWidthCompensation, LantavoUnitaryHpglSetting.NonUnitaryLineWidthCompensation);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.UseRoundEndCappings value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static bool? CalculateUnitaryHpglSettingUseRoundEndCappingsForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.UseRoundEndCappings, LantavoUnitaryHpglSetting.NonUnitaryUseRoundEndCappings);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.UsePhotoRasterMode value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static bool? CalculateUnitaryHpglSettingUsePhotoRasterModeForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.UsePhotoRasterMode, LantavoUnitaryHpglSetting.NonUnitaryUsePhotoRasterMode);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.RasterDensity value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static double? CalculateUnitaryHpglSettingRasterDensityForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.RasterDensity, LantavoUnitaryHpglSetting.NonUnitaryRasterDensity);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.RtlRasterMode value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static LantavoHpglRtlRasterMode? CalculateUnitaryHpglSettingRtlRasterModeForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.RtlRasterMode, LantavoUnitaryHpglSetting.NonUnitaryRtlRasterMode);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.AdditionalParameter value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static string CalculateUnitaryHpglSettingAdditionalParameterForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryHpglSettings, c => c?.AdditionalParameter, LantavoUnitaryHpglSetting.NonUnitaryAdditionalParameter);
    }

    /// <summary>
    /// Check the LantavoUnitaryHpglSetting.HpglPens value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static IEnumerable<ILantavoHpglPenReadOnly> CalculateUnitaryHpglSettingHpglPensForUpdate(IEnumerable<LantavoUnitaryHpglSetting> unitaryHpglSettings)
    {
      // When the input is null or empty, the result stays NonUnitaryHpglPens.
      var result = LantavoUnitaryHpglSetting.NonUnitaryHpglPens;

      if (unitaryHpglSettings != null && unitaryHpglSettings.Any())
      {
        // The first entry's pens are the reference. The loop also compares that first entry with
        // itself, which always matches.
        result = unitaryHpglSettings.First()?.HpglPens;
        if (result == null)
          return LantavoUnitaryHpglSetting.NonUnitaryHpglPens;

        foreach (var unitaryHpglSetting in unitaryHpglSettings)
        {
          var valueToCheck = unitaryHpglSetting?.HpglPens;
          if (valueToCheck == null)
            return LantavoUnitaryHpglSetting.NonUnitaryHpglPens;

          // Pens are compared item-wise after sorting, so the same pens in a different order still
          // count as unitary. Any single mismatch or null pen list makes the whole set
          // non-unitary.
          if (!LantavoUnitaryHpglSetting.ValueEqualsItemWiseSorted(result, valueToCheck, true))
            return LantavoUnitaryHpglSetting.NonUnitaryHpglPens;
        }
      }

      return result;
    }

    /// <summary>
    /// Check the UserSid value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static string CalculateUnitaryHpglUserSid(ILantavoJobCreationListItem creationListItem)
    {
      IEnumerable<LantavoJobArea> jobAreas = null;
      LantavoJobArea jobArea = null;
      string userSid = null;

      switch (creationListItem)
      {
        case LantavoJobItem jobItem:
          jobAreas = jobItem.AllJobAreas();
          break;
        case LantavoJobFile jobFile:
          jobAreas = jobFile.AllJobAreas();
          break;
        case LantavoJobPage jobPage:
          jobAreas = jobPage.JobAreas.ToList();
          break;
        case LantavoJobArea jobAreaX:
          jobArea = jobAreaX;
          break;
        case LantavoJobPanel jobPanel:
          jobArea = jobPanel.JobArea;
          break;
        case LantavoJobObject jobObject:
          jobArea = jobObject.JobPanel.JobArea;
          break;
      }

      // A single area returns its own sid directly, without aggregation.
      if (jobArea != null)
        userSid = jobArea.HpglPresetUserSid;
      else if (jobAreas != null)
        userSid = CalculateUnitaryHpglUserSid(jobAreas);

      return userSid;
    }

    /// <summary>
    /// Check the UserSid value and return whether to modify the job or not
    /// If Error nothing to modify
    /// </summary>
    public static string CalculateUnitaryHpglUserSid(IEnumerable<LantavoJobArea> jobAreas)
    {
      // When the owners disagree, the result is null, the same as when no owner is set.
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => c?.HpglPresetUserSid, null);
    }

    /// <summary>
    /// Sets the feeder media size of the job Areas of the panels
    /// </summary>
    public static void SetUnitaryFeederTypeAndMediaSizeId(IEnumerable<LantavoJobPanel> jobPanels, LantavoFeederType feederType, int feederMediaSizeId)
    {
      // Panels are reduced to their distinct job areas so each area is updated only once. A null
      // jobPanels collection throws here.
      SetUnitaryFeederTypeAndMediaSizeId(jobPanels.Select(x => x.JobArea).Distinct().ToList(), feederType, feederMediaSizeId);
    }

    /// <summary>
    /// Sets the feeder media size
    /// </summary>
    public static void SetUnitaryFeederTypeAndMediaSizeId(IEnumerable<LantavoJobArea> jobAreas, LantavoFeederType feederType ,int feederMediaSizeId)
    {
      // Nothing is written when the feeder type is NotSet or the size id is NotSetId. This keeps a
      // partial choice from clearing the existing request on any area.
      if (feederType != LantavoFeederType.NotSet && feederMediaSizeId != LantavoMediaSize.NotSetId &&  jobAreas != null)
      {
        foreach (LantavoJobArea area in jobAreas)
        {
          SetFeederTypeAndMediaSizeId(area, feederType, feederMediaSizeId);
          // The placement is recalculated for every area after its feeder values change, so
          // scaling follows the new media size straight away.
          area.CalculateEffectiveScalingPlacement2(false);
        }
      }
    }

    public static void SetFeederTypeAndMediaSizeId(LantavoJobArea area, LantavoFeederType feederType, int feederMediaSizeId)
    {
      if (area != null)
      {
        // Ignore is set only when both the media size id and the feeder type differ from the
        // current request. It is then overwritten two lines below, so any effect depends on what
        // the RequestedFeederType setter does with the intermediate value.
        if (area.RequestedFeederMediaSizeId != feederMediaSizeId && area.RequestedFeederType != feederType)
        {
          area.RequestedFeederType = LantavoFeederType.Ignore;
        }

        // The media size id is assigned before the feeder type. Keep this order if either setter
        // reacts to the other property.
        area.RequestedFeederMediaSizeId = feederMediaSizeId;
        area.RequestedFeederType = feederType;
      }
    }

    /// <summary>
    /// Calculates the common feeder media size of the job Areas of the panels
    /// </summary>
    public static int CalculateUnitaryFeederMediaSizeId(IEnumerable<LantavoJobPanel> jobPanels)
    {
      // Several panels can share one area, so Distinct makes each area count once. A null
      // jobPanels collection throws here.
      return CalculateUnitaryFeederMediaSizeId(jobPanels.Select(x => x.JobArea).Distinct().ToList());
    }

    /// <summary>
    /// Calculates the common feeder media size
    /// </summary>
    public static int CalculateUnitaryFeederMediaSizeId(this IEnumerable<LantavoJobArea> jobAreas)
    {
      // Null areas count as NotSetId. The third argument is the value used for the empty or
      // not-set case, and the fourth is the result when the areas disagree. For example, ids 5, 5
      // and 7 give NonUnitaryMediaSizeId, while 5 and 5 give 5.
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => c?.RequestedFeederMediaSizeId ?? LantavoMediaSize.NotSetId, LantavoMediaSize.NotSetId, LantavoMediaSize.NonUnitaryMediaSizeId);
    }
  }
}
