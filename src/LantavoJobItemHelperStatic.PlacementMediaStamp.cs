using System;
using System.Collections.Generic;
using System.Linq;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
  /// <summary>
  /// LantavoJobItemHelperStatic class, providing some static methods for determining the unitary settings of
  /// groups of LantavoJobPanels or LantavoJobAreas that should always be unitary, compare LantavoJobSetting.PropagateToJobAreas().
  /// NOTE: They throw exceptions if the provided LantavoJobAreas don't match the expectations!
  /// </summary>
  public static partial class LantavoJobItemHelperStatic
  {
    /// <summary>
    /// Unitary helper to propagate to the given job areas, that their media is feed from the feeder.
    /// </summary>
    /// <param name="jobAreas">The job areas.</param>
    /// <param name="feederMediaSizeId">The Id of the feeder media size.</param>
    public static void PropagateUnitaryFeederMediaSizeId(IEnumerable<LantavoJobArea> jobAreas, int feederMediaSizeId)
    {
      // A null collection is rejected up front, while an empty one simply leaves nothing to
      // update.
      if (jobAreas == null)
      {
        throw new ArgumentNullException(nameof(jobAreas));
      }

      // Every area gets the same value, so a later CalculateUnitary call over these areas sees one
      // shared value. If an area throws partway through, the areas before it keep the new value.
      foreach (LantavoJobArea jobArea in jobAreas)
      {
        jobArea.RequestedFeederMediaSizeId = feederMediaSizeId;
      }
    }

    /// <summary>
    /// Unitary helper to calculate the method, where the media for the given job panels is feed from.
    /// </summary>
    /// <param name="jobPanels">The job panels.</param>
    /// <returns>The calculated feeder type.</returns>
    public static LantavoFeederType CalculateUnitaryFeederType(IEnumerable<LantavoJobPanel> jobPanels)
    {
      // Several panels can belong to one area, so Distinct makes each area count once. Both a null
      // jobPanels and a panel with no JobArea fail here, because the lambda has no null guard.
      return CalculateUnitaryFeederType(jobPanels.Select(x => x.JobArea).Distinct().ToList());
    }

    /// <summary>
    /// Unitary helper to calculate the method, where the media for the given job areas is feed from.
    /// </summary>
    /// <param name="jobAreas">The job areas.</param>
    /// <returns>The calculated feeder type.</returns>
    public static LantavoFeederType CalculateUnitaryFeederType(IEnumerable<LantavoJobArea> jobAreas)
    {
      // A null area is mapped to Unspecified, the same value passed as both fallbacks, so a null
      // entry looks like an area with no feeder type set.
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => c?.RequestedFeederType ?? LantavoFeederType.Unspecified, LantavoFeederType.Unspecified, LantavoFeederType.Unspecified);
    }

    /// <summary>
    /// Unitary helper to propagate to the given job areas which method they should use to get their media from.
    /// </summary>
    /// <param name="jobAreas">The job areas.</param>
    /// <param name="feederType">Type of the feeder.</param>
    public static void PropagateUnitaryFeederType(IEnumerable<LantavoJobArea> jobAreas, LantavoFeederType feederType)
    {
      // A null collection is rejected up front, while an empty one simply leaves nothing to
      // update.
      if (jobAreas == null)
      {
        throw new ArgumentNullException(nameof(jobAreas));
      }

      // Every area gets the same feeder type, which is what keeps CalculateUnitaryFeederType
      // returning a single value afterwards.
      foreach (LantavoJobArea jobArea in jobAreas)
      {
        jobArea.RequestedFeederType = feederType;
      }
    }

    /// <summary>
    /// Unitary helper to calculate the media info subsets for the given target.
    /// </summary>
    /// <param name="targetId">The target identifier.</param>
    /// <param name="mediaInfoSubsetProvider">The media info subset provider.</param>
    /// <returns>Enumeration of unitary media info subsets for the given target.</returns>
    public static IEnumerable<LantavoMediaInfoSubset> CalculateUnitaryMediaInfoSubsets(long targetId, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
    {
      if (mediaInfoSubsetProvider == null)
      {
        // A missing provider gives null rather than an empty enumeration, so callers must check
        // for null.
        return null;
      }

      return mediaInfoSubsetProvider.GetMediaInfoSubsetsForTarget(targetId);
    }

    /// <summary>
    /// Unitary helper to calculate the media info subsets for the given job panels. The job areas are used to select the media info subsets.
    /// </summary>
    /// <param name="jobPanels">The job panels.</param>
    /// <param name="mediaInfoSubsetProvider">The media info subset provider.</param>
    /// <returns>Enumeration of unitary media info subsets for the given job panels.</returns>
    public static IEnumerable<LantavoMediaInfoSubset> CalculateUnitaryMediaInfoSubsets(IEnumerable<LantavoJobPanel> jobPanels, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
    {
      // Areas are deduplicated before the target check, so many panels on one area still count as
      // one target.
      return CalculateUnitaryMediaInfoSubsets(jobPanels.Select(x => x.JobArea).Distinct().ToList(), mediaInfoSubsetProvider);
    }

    /// <summary>
    /// Unitary helper to calculate the media info subsets for the given job areas.
    /// </summary>
    /// <param name="jobAreas">The job areas.</param>
    /// <param name="mediaInfoSubsetProvider">The media info subset provider.</param>
    /// <returns>Enumeration of unitary media info subsets for the given job areas.</returns>
    public static IEnumerable<LantavoMediaInfoSubset> CalculateUnitaryMediaInfoSubsets(IEnumerable<LantavoJobArea> jobAreas, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
    {
      IEnumerable<LantavoMediaInfoSubset> result = null;
      // Null or empty input returns null without tracing.
      if (jobAreas != null && jobAreas.Any())
      {
        // Subsets are looked up per target, so the result is only defined when every area shares
        // one TargetId.
        List<long> targets = jobAreas.Select(x => x.TargetId).Distinct().ToList();

        // With two areas on targets 3 and 7 the count is 2 and the result stays null.
        if (mediaInfoSubsetProvider != null && targets != null && targets.Count() == 1)
        {
          result = mediaInfoSubsetProvider.GetMediaInfoSubsetsForTarget(targets.First());
        }
        else
        {
          // This branch is also reached when the provider is null while the targets are single, so
          // the trace text does not always describe the actual cause.
          LantavoTracer.TraceThisCannotHappen("The collection of job panels contains more than one target ID. This shouldn't be the case.");
        }
      }

      return result;
    }

    /// <summary>
    /// Unitary helper to calculate the media info subset for the single job item.
    /// </summary>
    /// <param name="creationListItem">The job creation list item, which is the LantavoJobItem.</param>
    /// <returns>
    /// The calculated media info subset
    /// </returns>
    public static LantavoMediaInfoSubset CalculateUnitaryMediaInfoSubset(ILantavoJobCreationListItem creationListItem)
    {
      IEnumerable<LantavoJobArea> jobAreas = null;
      LantavoJobArea jobArea = null;
      LantavoMediaInfoSubset result = null;

      // Job items, files and pages resolve to a collection of areas. Areas, panels and objects
      // resolve to a single area. Any other type, or null, matches no branch and yields null.
      if (creationListItem is LantavoJobItem jobItem)
      {
        jobAreas = jobItem.AllJobAreas();
      }
      else if (creationListItem is LantavoJobFile jobFile)
      {
        jobAreas = jobFile.AllJobAreas();
      }
      else if (creationListItem is LantavoJobPage jobPage)
      {
        jobAreas = jobPage.JobAreas.ToList();
      }
      else if (creationListItem is LantavoJobArea jobAreaItem)
      {
        jobArea = jobAreaItem;
      }
      else if (creationListItem is LantavoJobPanel jobPanel)
      {
        jobArea = jobPanel.JobArea;
      }
      else if (creationListItem is LantavoJobObject jobObject)
      {
        // An object whose JobPanel is null throws here.
        jobArea = jobObject.JobPanel.JobArea;
      }

      if (jobArea != null)
      {
        // A single area uses its own provider, which may be null and then yields null.
        result = CalculateUnitaryMediaInfoSubset(jobArea, jobArea.Providers.MediaInfoSubsetProvider);
      }
      else if (jobAreas != null)
      {
        // Passing null makes the collection overload take the provider from the first area that
        // has one.
        result = CalculateUnitaryMediaInfoSubset(jobAreas, null);
      }

      return result ?? null;
    }

    /// <summary>
    /// Unitary helper to calculate the media info subset for the given job panels. The job areas are used to select the media info subsets.
    /// </summary>
    /// <param name="jobPanels">The job panels.</param>
    /// <param name="mediaInfoSubsetProvider">The media info subset provider.</param>
    /// <returns>The calculated media info subset.</returns>
    public static LantavoMediaInfoSubset CalculateUnitaryMediaInfoSubset(IEnumerable<LantavoJobPanel> jobPanels, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
    {
      // A null jobPanels passes null on and yields null. A panel without a JobArea adds a null
      // entry, which Distinct keeps once.
      return CalculateUnitaryMediaInfoSubset(jobPanels?.Select(x => x?.JobArea).Distinct().ToList(), mediaInfoSubsetProvider);
    }

    /// <summary>
    /// Unitary helper to calculate the media info subset for the given job areas. This is done be looking it up via name and target which all job areas must share.
    /// </summary>
    /// <param name="jobAreas">The job areas.</param>
    /// <param name="mediaInfoSubsetProvider">The media info subset provider.</param>
    /// <returns>The calculated media info subset.</returns>
    public static LantavoMediaInfoSubset CalculateUnitaryMediaInfoSubset(IEnumerable<LantavoJobArea> jobAreas, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
    {
      LantavoMediaInfoSubset result = null;
      if (mediaInfoSubsetProvider == null)
      {
        // This is the fallback when no provider is given. The first area carrying a provider
        // supplies it for all areas, so every area is looked up through that one provider.
        mediaInfoSubsetProvider = jobAreas?.FirstOrDefault(x => x?.Providers?.MediaInfoSubsetProvider != null)?.Providers?.MediaInfoSubsetProvider;
      }

      // The collection is enumerated several times below (Any, First, Count, foreach), so callers
      // pass materialised lists.
      if (mediaInfoSubsetProvider != null && jobAreas != null && jobAreas.Any())
      {
        // The lookup is done once for the first area, then discarded if any other area differs. A
        // single area therefore needs no comparison.
        result = CalculateUnitaryMediaInfoSubset(jobAreas.First(), mediaInfoSubsetProvider);

        if (jobAreas.Count() > 1)
        {
          // The first area must be non-null here. A null entry later in the collection would make
          // the comparison below fail on jobArea.MediaIdentifier.
          LantavoJobArea first = jobAreas.First();
          if (first.MediaIdentifier != null)
          {
            // check that all of them have the same media:
            foreach (LantavoJobArea jobArea in jobAreas)
            {
              // Areas count as sharing media only if both the identifier and the TargetId match,
              // because the same identifier on another target can resolve to another subset.
              if (!first.MediaIdentifier.ValueEquals(jobArea.MediaIdentifier, true) || (first.TargetId != jobArea.TargetId))
              {
                result = null;
                break;
              }
            }
          }
          else
          {
            LantavoTracer.TraceWarning("Media not set!");
            // With several areas and no media on the first, no shared subset is reported.
            result = null;
          }
        }
      }

      return result ?? null;
    }

    /// <summary>
    /// Unitary helper to calculate the media info subset for the given job area. This is done be looking it up via name and target which the job area must have.
    /// </summary>
    /// <param name="jobArea">The job area.</param>
    /// <param name="mediaInfoSubsetProvider">The media info subset provider.</param>
    /// <returns>The calculted media info subset.</returns>
    public static LantavoMediaInfoSubset CalculateUnitaryMediaInfoSubset(LantavoJobArea jobArea, ILantavoMediaInfoSubsetProvider mediaInfoSubsetProvider)
    {
      LantavoMediaInfoSubset result = null;
      if (mediaInfoSubsetProvider != null)
      {
        // An area without a media identifier cannot be looked up, so it yields null instead of
        // calling the provider.
        if (jobArea?.MediaIdentifier != null)
        {
          result = mediaInfoSubsetProvider.GetMediaInfoSubsetForTargetByIdentifier(jobArea.TargetId, jobArea.MediaIdentifier);
        }
      }

      return result ?? null;
    }

    /// <summary>
    /// Unitary helper to calculates the stamp preset (==LantavoStampPreset) for the given job object.
    /// </summary>
    /// <param name="stampId">The stamp identifier.</param>
    /// <param name="stampPresetProvider">The stamp preset provider.</param>
    /// <returns>
    /// The calculated stamp preset.
    /// </returns>
    public static LantavoStampPreset CalculateUnitaryStampPreset(int stampId, ILantavoStampPresetProvider stampPresetProvider)
    {
      LantavoStampPreset result = null;
      if (stampPresetProvider != null)
      {
        // The id is passed as given, so -1 is also sent to the provider here, unlike the other
        // stamp overloads.
        result = stampPresetProvider.FindActiveListEntryById(stampId);
      }

      return result ?? null;
    }

    /// <summary>
    /// Unitary helper to calculates the stamp preset (==LantavoStampPreset) for the given job areas.
    /// </summary>
    /// <param name="jobAreas">The collection of jobAreas.</param>
    /// <param name="stampPresetProvider">The stamp preset provider.</param>
    /// <returns>
    /// The calculated stamp preset.
    /// </returns>
    public static LantavoStampPreset CalculateUnitaryStampPreset(IEnumerable<LantavoJobArea> jobAreas, ILantavoStampPresetProvider stampPresetProvider)
    {
      // -1 means either no areas or areas with differing stamps. Both cases give no preset.
      int stampId = CalculateUnitaryStampId(jobAreas);

      LantavoStampPreset result = null;
      if (stampId != -1 && stampPresetProvider != null)
      {
        result = stampPresetProvider.FindActiveListEntryById(stampId);
      }

      return result ?? null;
    }

    /// <summary>
    /// Unitary helper to calculates the stamp preset (==LantavoStampPreset) for the given job areas.
    /// </summary>
    /// <param name="jobArea">The jobArea.</param>
    /// <returns>
    /// The calculated stamp preset.
    /// </returns>
    public static LantavoStampPreset CalculateUnitaryStampPreset(LantavoJobArea jobArea)
    {
      LantavoStampPreset result = null;
      // A StampId of -1 counts as no stamp, so the provider is not asked.
      if ((jobArea?.Providers?.StampPresetProvider != null) && (jobArea.StampId != -1))
      {
        result = jobArea.Providers.StampPresetProvider.FindActiveListEntryById(jobArea.StampId);
      }

      return result ?? null;
    }

    /// <summary>
    /// Unitary helper to calculate the stamp id for the single job item.
    /// </summary>
    /// <param name="creationListItem">The job creation list item, which is the LantavoJobItem.</param>
    /// <returns>
    /// The calculated stamp identifier
    /// </returns>
    public static int CalculateUnitaryStampId(ILantavoJobCreationListItem creationListItem)
    {
      IEnumerable<LantavoJobArea> jobAreas = null;
      LantavoJobArea jobArea = null;
      // -1 is returned for a null or unrecognised item.
      int result = -1;

      if (creationListItem is LantavoJobItem jobItem)
      {
        jobAreas = jobItem.AllJobAreas();
      }
      else if (creationListItem is LantavoJobFile jobFile)
      {
        jobAreas = jobFile.AllJobAreas();
      }
      else if (creationListItem is LantavoJobPage jobPage)
      {
        jobAreas = jobPage.JobAreas.ToList();
      }
      else if (creationListItem is LantavoJobArea jobAreaItem)
      {
        jobArea = jobAreaItem;
      }
      else if (creationListItem is LantavoJobPanel jobPanel)
      {
        jobArea = jobPanel.JobArea;
      }
      else if (creationListItem is LantavoJobObject jobObject)
      {
        // An object whose JobPanel is null throws here.
        jobArea = jobObject.JobPanel.JobArea;
      }

      if (jobArea != null)
      {
        // A single area returns its StampId directly, which can itself be -1.
        result = jobArea.StampId;
      }
      else if (jobAreas != null)
      {
        // An empty collection of areas leads to -1.
        result = CalculateUnitaryStampId(jobAreas);
      }

      return result;
    }

    /// <summary>
    /// Unitary helper to calculate the stamp id for the creation list item.
    /// </summary>
    /// <param name="jobPanels">The job panels.</param>
    /// <returns>The calculated stamp id (or -1 if the job panels collection was null).</returns>
    public static int CalculateUnitaryStampId(IEnumerable<LantavoJobPanel> jobPanels)
    {
      // A null jobPanels becomes a null list and so yields -1.
      return CalculateUnitaryStampId(jobPanels?.Select(x => x?.JobArea).Distinct().ToList());
    }

    /// <summary>
    /// Unitary helper to calculate the stamp id for the given job areas.
    /// </summary>
    /// <param name="jobAreas">The job areas. This collection could be empty but not null.</param>
    /// <returns>The calculated stamp id (or -1 if no job area.</returns>
    public static int CalculateUnitaryStampId(IEnumerable<LantavoJobArea> jobAreas)
    {
      int result = -1;

      // check null just to be safe
      if (jobAreas != null)
      {
        // The lambda reads StampId without a null check, so every entry must be non-null. -1
        // doubles as the "not unitary" marker, so it cannot be told apart from an area whose own
        // stamp is -1.
        result = LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => c.StampId, -1);
      }

      return result;
    }

    /// <summary>
    /// Unitary helper to calculate the placement settings of the job area. This might return null when unitary placement is not possible.
    /// </summary>
    /// <param name="jobArea">The job area.</param>
    /// <returns>The calculated unitary placement setting or null, e.g. if unitary placement setting was not possible.</returns>
    public static LantavoUnitaryPlacementSetting CalculateUnitaryPlacementSetting(LantavoJobArea jobArea)
    {
      // Areas without a PlacementSetting yield null, which the collection overload passes into its
      // per-field aggregation.
      if (jobArea?.PlacementSetting != null)
      {
        LantavoUnitaryPlacementSetting result = new LantavoUnitaryPlacementSetting();
        // Lengths go through the rounding helper, so that areas compared later match on rounded
        // rather than raw floating-point values.
        result.Update(
            jobArea.PlacementSetting.PlacementMode,
            jobArea.PlacementSetting.AnchorRoll,
            jobArea.PlacementSetting.AnchorPage,
            jobArea.PlacementSetting.PageSizeId,
            UnitaryRoundAbsolutes(jobArea.PlacementSetting.PageSize.Width),
            UnitaryRoundAbsolutes(jobArea.PlacementSetting.PageSize.Height),
            jobArea.PlacementSetting.PageSizeOrientation,
            UnitaryRoundAbsolutes(jobArea.PlacementSetting.Border.Left),
            UnitaryRoundAbsolutes(jobArea.PlacementSetting.Border.Right),
            UnitaryRoundAbsolutes(jobArea.PlacementSetting.Border.Top),
            UnitaryRoundAbsolutes(jobArea.PlacementSetting.Border.Bottom),
            UnitaryRoundAbsolutes(jobArea.PlacementSetting.Offset.Horizontal),
            UnitaryRoundAbsolutes(jobArea.PlacementSetting.Offset.Vertical),
            jobArea.PlacementSetting.DoCropOnPrinterMargins);

        return result;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Unitary helper to calculate the placement settings for the job panels.
    /// </summary>
    /// <param name="jobPanels">The job panels.</param>
    /// <returns>The calculated unitary placment settings.</returns>
    public static LantavoUnitaryPlacementSetting CalculateUnitaryPlacementSettingForUpdate(IEnumerable<LantavoJobPanel> jobPanels)
    {
      // A null jobPanels, or a panel without a JobArea, throws in Select, because this overload
      // has no null guards.
      return CalculateUnitaryPlacementSettingForUpdate(jobPanels.Select(x => x.JobArea).Distinct().ToList());
    }

    /// <summary>
    /// Unitary helper to calculate the placement settings for the creation list item.
    /// </summary>
    /// <param name="creationListItem">The job creation list item, which is the LantavoJobItem.</param>
    /// <returns>The calculated unitary placment settings.</returns>
    public static LantavoUnitaryPlacementSetting CalculateUnitaryPlacementSettingForUpdate(ILantavoJobCreationListItem creationListItem)
    {
      IEnumerable<LantavoJobArea> jobAreas = null;
      LantavoJobArea jobArea = null;
      LantavoUnitaryPlacementSetting result = null;

      if (creationListItem is LantavoJobItem jobItem)
      {
        jobAreas = jobItem.AllJobAreas();
      }
      else if (creationListItem is LantavoJobFile jobFile)
      {
        jobAreas = jobFile.AllJobAreas();
      }
      else if (creationListItem is LantavoJobPage jobPage)
      {
        jobAreas = jobPage.JobAreas.ToList();
      }
      else if (creationListItem is LantavoJobArea jobAreaItem)
      {
        jobArea = jobAreaItem;
      }
      else if (creationListItem is LantavoJobPanel jobPanel)
      {
        jobArea = jobPanel.JobArea;
      }
      else if (creationListItem is LantavoJobObject jobObject)
      {
        jobArea = jobObject.JobPanel.JobArea;
      }

      if (jobArea != null)
      {
        result = CalculateUnitaryPlacementSetting(jobArea);
      }
      else if (jobAreas != null)
      {
        result = CalculateUnitaryPlacementSettingForUpdate(jobAreas);
      }

      // This overload never returns null. An unrecognised item, or a case where no setting could
      // be built, gives an all non-unitary setting instead.
      return result ?? LantavoUnitaryPlacementSetting.CreateNonUnitary();
    }

    /// <summary>
    /// Unitary helper to calculate the placement settings for the job areas.
    /// </summary>
    /// <param name="jobAreas">The job area.</param>
    /// <returns>The calculated unitary placment settings.</returns>
    public static LantavoUnitaryPlacementSetting CalculateUnitaryPlacementSettingForUpdate(IEnumerable<LantavoJobArea> jobAreas)
    {
      LantavoUnitaryPlacementSetting result = null;

      // Null or empty input returns null. The item overload turns that into a non-unitary setting.
      if (jobAreas != null && jobAreas.Any())
      {
        // The results are materialised once, because each of the fourteen field aggregations below
        // enumerates them again.
        List<LantavoUnitaryPlacementSetting> unitaryPlacementSettings = jobAreas.Select(x => CalculateUnitaryPlacementSetting(x)).ToList();
        if (unitaryPlacementSettings.Contains(null))
        {
          return null;
        }

        result = new LantavoUnitaryPlacementSetting();

        // Each field is aggregated on its own, so the result can mix shared and non-unitary
        // fields. For example, two areas with width 210 and heights 297 and 420 give width 210 and
        // height NonUnitaryPageSizeHeight.
        result.Update(
          CalculateUnitaryPlacementSettingPlacementModeForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingAnchorRollForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingAnchorPageForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingPageSizeIdForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingPageSizeWidthForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingPageSizeHeightForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingPageSizeOrientationForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingBorderLeftForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingBorderRightForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingBorderTopForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingBorderBottomForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingOffsetHorizontalForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingOffsetVerticalForUpdate(unitaryPlacementSettings),
          CalculateUnitaryPlacementSettingDoCropOnPrinterMarginsForUpdate(unitaryPlacementSettings));
      }

      return result;
    }

    /// <summary>
    /// Unitary helper to calculate the placement mode of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's placement mode (each element's placement mode is the same) or PlacementMode.NonUnitary (elements have different placement modes).</returns>
    public static LantavoPlacementMode CalculateUnitaryPlacementSettingPlacementModeForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      // This is the pattern for all per-field helpers below: a shared value is returned as is, and
      // differing values give the matching NonUnitary constant from
      // LantavoUnitaryPlacementSetting.
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.PlacementMode, LantavoUnitaryPlacementSetting.NonUnitaryPlacementMode);
    }

    /// <summary>
    /// Unitary helper to calculate the anchor roll of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's anchor roll (each element's anchor roll is the same) or AnchorRoll.NonUnitary (elements have different anchor rolls).</returns>
    public static LantavoAnchorRoll CalculateUnitaryPlacementSettingAnchorRollForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.AnchorRoll, LantavoUnitaryPlacementSetting.NonUnitaryAnchorRoll);
    }

    /// <summary>
    /// Unitary helper to calculate the anchor page of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's anchor page (each element's anchor page is the same) or AnchorPage.NonUnitary (elements have different anchor pages).</returns>
    public static LantavoAnchorPage CalculateUnitaryPlacementSettingAnchorPageForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.AnchorPage, LantavoUnitaryPlacementSetting.NonUnitaryAnchorPage);
    }

    /// <summary>
    /// Unitary helper to calculate the placement pages size Id of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  placement pages size Id (each element's  placement pages size Id is the same) or PageSizeId.NonUnitary (elements have different placement pages size Ids).</returns>
    public static int CalculateUnitaryPlacementSettingPageSizeIdForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.PageSizeId, LantavoUnitaryPlacementSetting.NonUnitaryPageSizeId);
    }

    /// <summary>
    /// Unitary helper to calculate the placement pages size width of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  placement pages size width (each element's  placement pages size width is the same) or PageSizeWidth.NonUnitary (elements have different placement pages size widths).</returns>
    public static double? CalculateUnitaryPlacementSettingPageSizeWidthForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      // Widths are compared after rounding, so tiny floating-point differences between areas do
      // not make the width non-unitary.
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.PageSizeWidth, LantavoUnitaryPlacementSetting.NonUnitaryPageSizeWidth);
    }

    /// <summary>
    /// Unitary helper to calculate the placement pages size height of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  placement pages size height (each element's  placement pages size height is the same) or PageSizeHeight.NonUnitary (elements have different placement pages size heights).</returns>
    public static double? CalculateUnitaryPlacementSettingPageSizeHeightForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.PageSizeHeight, LantavoUnitaryPlacementSetting.NonUnitaryPageSizeHeight);
    }

    /// <summary>
    /// Unitary helper to calculate the placement page size orientation of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  placement page size orientation (each element's  placement page size orientation is the same) or PageSizeOrientation.NonUnitary (elements have different placement page size orientations).</returns>
    public static LantavoOrientation CalculateUnitaryPlacementSettingPageSizeOrientationForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.PageSizeOrientation, LantavoUnitaryPlacementSetting.NonUnitaryPageSizeOrientation);
    }

    /// <summary>
    /// Unitary helper to calculate the placement border left of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  placement border left (each element's  placement border left is the same) or BorderLeft.NonUnitary (elements have different placement border lefts).</returns>
    public static double? CalculateUnitaryPlacementSettingBorderLeftForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.BorderLeft, LantavoUnitaryPlacementSetting.NonUnitaryBorderLeft);
    }

    /// <summary>
    /// Unitary helper to calculate the placement border right of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  placement border right (each element's  placement border right is the same) or BorderRight.NonUnitary (elements have different placement border rights).</returns>
    public static double? CalculateUnitaryPlacementSettingBorderRightForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.BorderRight, LantavoUnitaryPlacementSetting.NonUnitaryBorderRight);
    }

    /// <summary>
    /// Unitary helper to calculate the placement border top of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  placement border top (each element's  placement border top is the same) or BorderTop.NonUnitary (elements have different placement border tops).</returns>
    public static double? CalculateUnitaryPlacementSettingBorderTopForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.BorderTop, LantavoUnitaryPlacementSetting.NonUnitaryBorderTop);
    }

    /// <summary>
    /// Unitary helper to calculate the placement border bottom of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  placement border bottom (each element's  placement border bottom is the same) or BorderBottom.NonUnitary (elements have different placement border bottoms).</returns>
    public static double? CalculateUnitaryPlacementSettingBorderBottomForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.BorderBottom, LantavoUnitaryPlacementSetting.NonUnitaryBorderBottom);
    }

    /// <summary>
    /// Unitary helper to calculate the placement horizontal offset of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  horizontal offset (each element's  horizontal offset is the same) or OffsetHorizontal.NonUnitary (elements have different horizontal offsets).</returns>
    public static double? CalculateUnitaryPlacementSettingOffsetHorizontalForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.OffsetHorizontal, LantavoUnitaryPlacementSetting.NonUnitaryOffsetHorizontal);
    }

    /// <summary>
    /// Unitary helper to calculate the placement vertical offset of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's placement vertical offset (each element's placement vertical offset is the same) or OffsetVertical.NonUnitary (elements have different placement vertical offsets).</returns>
    public static double? CalculateUnitaryPlacementSettingOffsetVerticalForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.OffsetVertical, LantavoUnitaryPlacementSetting.NonUnitaryOffsetVertical);
    }

    /// <summary>
    /// Unitary helper to calculate the placement crop on printer margins of the placement setting from a collection of placement settings: Uniform, all equal or non-unitary.
    /// </summary>
    /// <param name="unitaryPlacementSettings">The unitary placement settings.</param>
    /// <returns>Either the first element's  crop on printer margins (each element's  crop on printer margins is the same) or DoCropOnPrinterMargins.NonUnitary (elements have different crop on printer margins).</returns>
    public static bool? CalculateUnitaryPlacementSettingDoCropOnPrinterMarginsForUpdate(IEnumerable<LantavoUnitaryPlacementSetting> unitaryPlacementSettings)
    {
      // The nullable bool lets a third state carry the non-unitary marker besides true and false.
      return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPlacementSettings, c => c.DoCropOnPrinterMargins, LantavoUnitaryPlacementSetting.NonUnitaryDoCropOnPrinterMargins);
    }

    #region scaling settings

    /// <summary>
    /// Unitary helper to calculate the scaling settings for the creation list item and where the scaling is done for the job area.
    /// </summary>
    /// <param name="creationListItem">The job creation list item, which is the LantavoJobItem.</param>
    /// <returns>The calculated unitary scaling settings.</returns>
    public static LantavoUnitaryScalingSetting CalculateUnitaryScalingSettingForUpdate(ILantavoJobCreationListItem creationListItem)
    {
      // The dispatch mirrors the placement overload: collections for items, files and pages, and a
      // single area for areas, panels and objects.
      IEnumerable<LantavoJobArea> jobAreas = null;
      LantavoJobArea jobArea = null;
      LantavoUnitaryScalingSetting result = null;

      if (creationListItem is LantavoJobItem jobItem)
      {
        jobAreas = jobItem.AllJobAreas();
      }
      else if (creationListItem is LantavoJobFile jobFile)
      {
        jobAreas = jobFile.AllJobAreas();
      }
      else if (creationListItem is LantavoJobPage jobPage)
      {
        jobAreas = jobPage.JobAreas.ToList();
      }
      else if (creationListItem is LantavoJobArea jobAreaItem)
      {
        jobArea = jobAreaItem;
      }
      else if (creationListItem is LantavoJobPanel jobPanel)
      {
        jobArea = jobPanel.JobArea;
      }
      else if (creationListItem is LantavoJobObject jobObject)
      {
        // An object whose JobPanel is null throws here.
        jobArea = jobObject.JobPanel.JobArea;
      }

      if (jobArea != null)
      {
        result = CalculateUnitaryScalingSettingForUpdate(jobArea);
      }
      else if (jobAreas != null)
      {
        result = CalculateUnitaryScalingSettingForUpdate(jobAreas);
      }

      // This overload never returns null. An unresolved item, or an area without a ScalingSetting,
      // gives an all non-unitary setting.
      return result ?? LantavoUnitaryScalingSetting.CreateNonUnitary();
    }

    /// <summary>
    /// Unitary helper to calculate the scaling settings for the given job area.
    /// </summary>
    /// <param name="jobArea">The job area.</param>
    /// <returns>The calculated unitary scaling settings.</returns>
    public static LantavoUnitaryScalingSetting CalculateUnitaryScalingSettingForUpdate(LantavoJobArea jobArea)
    {
      LantavoUnitaryScalingSetting result = null;

      // An area without a ScalingSetting yields null rather than a non-unitary setting. Only the
      // item overload converts that.
      if (jobArea?.ScalingSetting != null)
      {
        result = new LantavoUnitaryScalingSetting();

        // The factor uses percentage rounding, while lengths use absolute rounding, so each kind
        // of value is compared at its own precision.
        result.Update(
          jobArea.ScalingSetting.ScaleBy,
          UnitaryRoundPercentages(jobArea.ScalingSetting.Factor),
          UnitaryRoundAbsolutes(jobArea.ScalingSetting.Width),
          UnitaryRoundAbsolutes(jobArea.ScalingSetting.Height),
          UnitaryRoundAbsolutes(jobArea.ScalingSetting.LongEdge),
          UnitaryRoundAbsolutes(jobArea.ScalingSetting.ShortEdge),
          jobArea.ScalingSetting.PageSizeId,
          UnitaryRoundAbsolutes(jobArea.ScalingSetting.PageSize.Width),
          UnitaryRoundAbsolutes(jobArea.ScalingSetting.PageSize.Height),
          jobArea.ScalingSetting.PageSizeOrientation,
          jobArea.ScalingSetting.DoCrop,
          jobArea.ScalingSetting.AllowRotate,
          jobArea.ScalingSetting.Anchor,
          jobArea.ScalingSetting.MaximumScaleMode,
          jobArea.ScalingSetting.DoFitToPlacementPage,
          jobArea.ScalingSetting.DoReducingOnly);
      }

      return result;
    }

    /// <summary>
    /// Unitary helper to calculate the scaling settings for the job panels.
    /// </summary>
    /// <param name="jobPanels">The job panels.</param>
    /// <returns>The calculated unitary scaling settings.</returns>
    public static LantavoUnitaryScalingSetting CalculateUnitaryScalingSettingForUpdate(IEnumerable<LantavoJobPanel> jobPanels)
    {
      // A null jobPanels passes null on. A panel without a JobArea adds a null entry, which
      // Distinct keeps once.
      return CalculateUnitaryScalingSettingForUpdate(jobPanels?.Select(x => x?.JobArea).Distinct().ToList());
    }
    #endregion
  }
}
