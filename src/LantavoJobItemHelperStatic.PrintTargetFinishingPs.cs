using System;
using System.Collections.Generic;
using System.Linq;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    public static partial class LantavoJobItemHelperStatic
    {
        /// <summary>
        /// Rounds to one decimal place, with ties going away from zero rather than to the even
        /// digit, so 2.25 becomes 2.3 and -2.25 becomes -2.3.
        /// </summary>
        private static double UnitaryRoundAbsolutes(double value)
        {
            return Math.Round(value, 1, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds to four decimal places, with ties going away from zero; 1.03125 becomes 1.0313
        /// rather than the banker's 1.0312.
        /// </summary>
        private static double UnitaryRoundPercentages(double value)
        {
            return Math.Round(value, 4, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Writes value into every element through the propagator, unless value equals
        /// valueNonUnitary. A field still showing its "mixed" marker is therefore never written
        /// over the real per-object values.
        /// </summary>
        private static void PropagateValue<T, TValue>(IEnumerable<T> collection, Action<T, TValue> propagator, TValue value, TValue valueNonUnitary)
        {
            // object.Equals boxes both values and compares them, so for ints, -1 against a
            // non-unitary -1 skips the write, while 3 against -1 applies it.
            if (!Equals(value, valueNonUnitary))
            {
                // A null collection or a null propagator turns the call into a no-op instead of an
                // exception.
                if (collection != null && propagator != null)
                {
                    foreach (var c in collection)
                    {
                        propagator(c, value);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one print setting that stands for all given areas. It collects the distinct
        /// PrintSetting objects and runs one aggregation per property: nesting mode, nesting
        /// distance, maximum count, save-paper-cut and maximum height.
        /// </summary>
        public static LantavoUnitaryPrintSetting CalculateUnitaryPrintSetting(this IEnumerable<LantavoJobArea> jobAreas)
        {
            LantavoUnitaryPrintSetting returnValue = null;

            if (jobAreas != null)
            {
                // The null-conditional maps a null area to a null setting instead of throwing.
                // Distinct means areas that share one PrintSetting instance count only once.
                var collection = jobAreas.Select(y => y?.PrintSetting).Distinct().ToList();

                returnValue = new LantavoUnitaryPrintSetting();

                // An empty area list still reaches this point, so every aggregator is called on an
                // empty collection.
                returnValue.Update(
                    collection.CalculateUnitaryPrintSettingNestingModeForUpdate(),
                    collection.CalculateUnitaryPrintSettingNestingDistanceForUpdate(),
                    collection.CalculateUnitaryPrintSettingMaximumCountForUpdate(),
                    collection.CalculateUnitaryPrintSettingSavePaperCutForUpdate(),
                    collection.CalculateUnitaryPrintSettingMaximumHeightForUpdate());
            }

            // Only a null jobAreas argument leaves returnValue null and falls back to the
            // all-mixed setting.
            return returnValue ?? LantavoUnitaryPrintSetting.CreateNonUnitary();
        }

        /// <summary>
        /// Lifts panels to their distinct areas first, so ten panels on one area are judged as a
        /// single area. A null jobPanels throws ArgumentNullException from Select.
        /// </summary>
        public static LantavoUnitaryPrintSetting CalculateUnitaryPrintSetting(this IEnumerable<LantavoJobPanel> jobPanels)
        {
            return jobPanels.Select(x => x?.JobArea).Distinct().ToList().CalculateUnitaryPrintSetting();
        }

        /// <summary>
        /// Returns the shared nesting mode, with NonUnitaryNestingMode supplied as the aggregator's
        /// non-unitary value; the four methods below follow the same pattern for their own
        /// property.
        /// </summary>
        public static LantavoNestMode CalculateUnitaryPrintSettingNestingModeForUpdate(this IEnumerable<LantavoPrintSetting> printSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(printSettings, c => c.NestingMode, LantavoUnitaryPrintSetting.NonUnitaryNestingMode);
        }

        public static double CalculateUnitaryPrintSettingNestingDistanceForUpdate(this IEnumerable<LantavoPrintSetting> printSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(printSettings, c => c.NestingDistance, LantavoUnitaryPrintSetting.NonUnitaryNestingDistance);
        }

        public static int CalculateUnitaryPrintSettingMaximumCountForUpdate(this IEnumerable<LantavoPrintSetting> printSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(printSettings, c => c.MaximumCount, LantavoUnitaryPrintSetting.NonUnitaryMaximumCount);
        }

        public static bool? CalculateUnitaryPrintSettingSavePaperCutForUpdate(this IEnumerable<LantavoPrintSetting> printSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(printSettings, c => c.SavePaperCut, LantavoUnitaryPrintSetting.NonUnitarySavePaperCut);
        }

        public static double CalculateUnitaryPrintSettingMaximumHeightForUpdate(this IEnumerable<LantavoPrintSetting> printSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(printSettings, c => c.MaximumHeight, LantavoUnitaryPrintSetting.NonUnitaryMaximumHeight);
        }

        /// <summary>
        /// Returns the smallest Copies value among the panels, or -1 when the sequence is null or
        /// empty; copies of 3, 1 and 5 give 1.
        /// </summary>
        public static int CalculateMinCopyCount(this IEnumerable<LantavoJobPanel> jobPanels)
        {
            var returnValue = -1;

            if (jobPanels != null && jobPanels.Any())
            {
                // A null element in the sequence throws NullReferenceException here, since the
                // selector does not guard against it.
                returnValue = jobPanels.Min(x => x.Copies);
            }

            return returnValue;
        }

        /// <summary>
        /// Aggregates Copies over the panels, passing -1 and 0 as the extra aggregator arguments.
        /// Unlike the min variant above, a null sequence throws instead of returning -1.
        /// </summary>
        public static int CalculateUnitaryCopyCount(this IEnumerable<LantavoJobPanel> jobPanels)
        {
            if (jobPanels == null)
            {
                throw new ArgumentNullException(nameof(jobPanels));
            }

            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobPanels, c => c.Copies, -1, 0);
        }

        /// <summary>
        /// Finds the panels beneath a creation-list item and aggregates their copy counts. Types
        /// are tested in the order job item, file, page, area, panel, object, so the first matching
        /// type decides the path.
        /// </summary>
        public static int CalculateUnitaryCopyCount(this ILantavoJobCreationListItem creationListItem)
        {
            IEnumerable<LantavoJobPanel> jobPanels = null;

            var jobItem = creationListItem as LantavoJobItem;

            if (jobItem != null)
            {
                jobPanels = jobItem.AllJobPanels();
            }
            else
            {
                var jobFile = creationListItem as LantavoJobFile;

                if (jobFile != null)
                {
                    jobPanels = jobFile.AllJobPanels();
                }
                else
                {
                    var jobPage = creationListItem as LantavoJobPage;

                    if (jobPage != null)
                    {
                        jobPanels = jobPage.AllJobPanels();
                    }
                    else
                    {
                        var jobArea = creationListItem as LantavoJobArea;

                        if (jobArea != null)
                        {
                            jobPanels = jobArea.JobPanels;
                        }
                        else
                        {
                            var jobPanel = creationListItem as LantavoJobPanel;

                            if (jobPanel != null)
                            {
                                // A single panel has exactly one copy count, so no aggregation is
                                // needed.
                                return jobPanel.Copies;
                            }
                            else
                            {
                                var jobObject = creationListItem as LantavoJobObject;

                                if (jobObject != null)
                                {
                                    // An object without a panel reports 0 copies rather than
                                    // failing.
                                    return jobObject?.JobPanel?.Copies ?? 0;
                                }
                            }
                        }
                    }
                }
            }

            // An item of none of the listed types, or a null item, leaves jobPanels null, and the
            // overload above then throws ArgumentNullException.
            return CalculateUnitaryCopyCount(jobPanels);
        }

        /// <summary>
        /// Sets IsInkedArea on each distinct page that owns one of the panels, going panel to area
        /// to page. Each page is written once, however many panels it holds.
        /// </summary>
        public static void PropagateIsInkedArea(this IEnumerable<LantavoJobPanel> jobPanels, bool isInkedArea)
        {
            // ToList fixes the page set before any page is changed. A null panel, area or page in
            // the chain throws NullReferenceException.
            foreach (var c in jobPanels.Select(x => x.JobArea).Distinct().Select(y => y.JobPage).Distinct().ToList())
            {
                c.IsInkedArea = isInkedArea;
            }
        }

        /// <summary>
        /// Sets the flag on every given page; a null or empty sequence leaves everything unchanged.
        /// </summary>
        public static void PropagateIsInkedArea(this IEnumerable<LantavoJobPage> jobPages, bool isInkedArea)
        {
            if (jobPages != null && jobPages.Any())
            {
                foreach (var c in jobPages)
                {
                    c.IsInkedArea = isInkedArea;
                }
            }
        }

        /// <summary>
        /// Lifts panels to their distinct pages, where IsInkedArea lives, and aggregates there.
        /// </summary>
        public static bool? CalculateUnitaryIsInkedArea(this IEnumerable<LantavoJobPanel> jobPanels)
        {
            return jobPanels.Select(x => x.JobArea).Distinct().Select(y => y.JobPage).Distinct().ToList().CalculateUnitaryIsInkedArea();
        }

        public static bool? CalculateUnitaryIsInkedArea(this IEnumerable<LantavoJobPage> jobPages)
        {
            // The cast to bool? lets the selector's type match the nullable non-unitary constant
            // that stands for pages that disagree.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobPages, c => (bool?)c.IsInkedArea, LantavoUnitaryJobPropertiesBase.NonUnitaryIsInkedArea);
        }

        /// <summary>
        /// Lifts panels to distinct areas, since IgnoreWastage is stored per area.
        /// </summary>
        public static bool? CalculateUnitaryIgnoreWastage(this IEnumerable<LantavoJobPanel> jobPanels)
        {
            return jobPanels.Select(x => x.JobArea).Distinct().ToList().CalculateUnitaryIgnoreWastage();
        }

        public static bool? CalculateUnitaryIgnoreWastage(this IEnumerable<LantavoJobArea> jobAreas)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => (bool?)c.IgnoreWastage,
                                                LantavoUnitaryJobPropertiesBase.NonUnitaryIgnoreWastage);
        }

        /// <summary>
        /// Writes IgnoreWastage once to each distinct area that owns one of the panels.
        /// </summary>
        public static void PropagateUnitaryIgnoreWastage(this IEnumerable<LantavoJobPanel> jobPanels, bool ignoreWastage)
        {
            PropagateIgnoreWastage(jobPanels.Select(x => x.JobArea).Distinct().ToList(), ignoreWastage);
        }

        /// <summary>
        /// Sets IgnoreWastage on every area; a null or empty sequence is a no-op.
        /// </summary>
        public static void PropagateIgnoreWastage(this IEnumerable<LantavoJobArea> jobAreas, bool ignoreWastage)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var c in jobAreas)
                {
                    c.IgnoreWastage = ignoreWastage;
                }
            }
        }

        /// <summary>
        /// Looks up a target by id; without a provider the result is null instead of an exception.
        /// </summary>
        public static ILantavoTarget CalculateUnitaryTarget(long targetId, ILantavoTargetProvider targetProvider)
        {
            ILantavoTarget returnValue = null;

            if (targetProvider != null)
            {
                returnValue = targetProvider.GetTargetById(targetId);
            }

            return returnValue ?? null;
        }

        /// <summary>
        /// Resolves the area's own TargetId through the area's own provider chain, and returns null
        /// if the area, its providers or the target provider is missing.
        /// </summary>
        public static ILantavoTarget CalculateUnitaryTarget(this LantavoJobArea jobArea)
        {
            ILantavoTarget returnValue = null;

            if (jobArea?.Providers?.TargetProvider != null)
            {
                returnValue = jobArea?.Providers?.TargetProvider.GetTargetById(jobArea.TargetId);
            }

            return returnValue ?? null;
        }

        /// <summary>
        /// Returns the target shared by all areas, or null when they disagree or the list is null
        /// or empty. When no provider is passed, it uses the first area that carries a target
        /// provider.
        /// </summary>
        public static ILantavoTarget CalculateUnitaryTarget(this IEnumerable<LantavoJobArea> jobAreas, ILantavoTargetProvider targetProvider)
        {
            var targetId = jobAreas.CalculateUnitaryTargetId();

            ILantavoTarget returnValue = null;

            if (targetProvider == null && jobAreas != null)
            {
                targetProvider = jobAreas.FirstOrDefault(x => x?.Providers?.TargetProvider != null)?.Providers?.TargetProvider;
            }

            if (targetId.HasValue)
            {
                returnValue = CalculateUnitaryTarget(targetId.Value, targetProvider);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the first area's TargetId if every area has the same id, and null otherwise. For
        /// example, ids 4, 4 and 7 give null, while 4 and 4 give 4.
        /// </summary>
        public static long? CalculateUnitaryTargetId(this IEnumerable<LantavoJobArea> jobAreas)
        {
            long? targetId = null;

            if (jobAreas != null && jobAreas.Any())
            {
                targetId = jobAreas.First().TargetId;

                // targetId always holds a value here, so GetValueOrDefault only unwraps it for the
                // comparison with the non-nullable TargetId.
                if (jobAreas.Any(x => x.TargetId != targetId.GetValueOrDefault()))
                {
                    targetId = null;
                }
            }

            return targetId;
        }

        /// <summary>
        /// Assigns the same target id to every area; a null or empty sequence is a no-op.
        /// </summary>
        public static void PropagateUnitaryTargetId(this IEnumerable<LantavoJobArea> jobAreas, long targetId)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var c in jobAreas)
                {
                    c.TargetId = targetId;
                }
            }
        }

        /// <summary>
        /// Decides the exit tray location for one area. A null area gives Automatic. A target that
        /// cannot be resolved or is not an installed printer gives MainStacker. Active folding also
        /// gives MainStacker. In every other case the printer's own available locations decide.
        /// </summary>
        public static LantavoExitTrayLocation CalculateUnitaryExitTrayLocations(this LantavoJobArea jobArea, ILantavoTargetProvider targetProvider)
        {
            if (jobArea == null)
            {
                return LantavoExitTrayLocation.Automatic;
            }

            // The passed provider is used, not the area's own, so a null provider ends in the
            // MainStacker branch below.
            var printer = CalculateUnitaryTarget(jobArea.TargetId, targetProvider) as De.Lantavo.Printer.LantavoInstalledPrinter;

            if (printer == null)
            {
                return LantavoExitTrayLocation.MainStacker;
            }

            // This reads jobArea.Finishing without a null check, so an area whose Finishing is
            // null throws here.
            if (jobArea.Finishing.Folding != null && jobArea.Finishing.Folding.DoFolding)
            {
                return LantavoExitTrayLocation.MainStacker;
            }

            return printer.GetAvailableExitTrayLocations();
        }

        /// <summary>
        /// Lifts panels to distinct areas and decides the tray there.
        /// </summary>
        public static LantavoExitTrayLocation CalculateUnitaryExitTrayLocations(this IEnumerable<LantavoJobPanel> jobPanels, ILantavoTargetProvider targetProvider)
        {
            return jobPanels.Select(x => x.JobArea).Distinct().ToList().CalculateUnitaryExitTrayLocations(targetProvider);
        }

        /// <summary>
        /// Combines the per-area tray decisions, with Automatic as the aggregator's non-unitary
        /// value and as the result for a null or empty list.
        /// </summary>
        public static LantavoExitTrayLocation CalculateUnitaryExitTrayLocations(this IEnumerable<LantavoJobArea> jobAreas, ILantavoTargetProvider targetProvider)
        {
            var returnValue = LantavoExitTrayLocation.Automatic;

            if (jobAreas != null && jobAreas.Any())
            {
                returnValue = LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => CalculateUnitaryExitTrayLocations(c, targetProvider), LantavoExitTrayLocation.Automatic);
            }

            return returnValue;
        }

        /// <summary>
        /// Writes the same exit tray into every area's Finishing; each area must have a non-null
        /// Finishing.
        /// </summary>
        public static void PropagateExitTray(this IEnumerable<LantavoJobArea> jobAreas, LantavoExitTrayLocation value)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var c in jobAreas)
                {
                    c.Finishing.ExitTray = value;
                }
            }
        }

        /// <summary>
        /// Writes the same folding id into every area's Finishing.
        /// </summary>
        public static void PropagateFoldingId(this IEnumerable<LantavoJobArea> jobAreas, int value)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var c in jobAreas)
                {
                    c.Finishing.FoldingId = value;
                }
            }
        }

        /// <summary>
        /// Lifts panels to distinct areas and sets their folding preset.
        /// </summary>
        public static void PropagateUnitaryFinishing(this IReadOnlyList<LantavoJobPanel> jobPanels, LantavoFoldingPreset value)
        {
            PropagateUnitaryFinishing(jobPanels.Select(x => x.JobArea).Distinct().ToList(), value);
        }

        /// <summary>
        /// Assigns the same folding preset to every area's Finishing.Folding.
        /// </summary>
        public static void PropagateUnitaryFinishing(this IEnumerable<LantavoJobArea> jobAreas, LantavoFoldingPreset value)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var c in jobAreas)
                {
                    c.Finishing.Folding = value;
                }
            }
        }

        /// <summary>
        /// Copies only FoldingId and ExitTray from finishing into every area; Finishing.Folding
        /// itself is left untouched. Unlike the other propagators, null arguments throw instead of
        /// being ignored.
        /// </summary>
        public static void PropagateUnitaryFinishing(this IEnumerable<LantavoJobArea> jobAreas, LantavoFinishing finishing)
        {
            if (jobAreas == null)
            {
                throw new ArgumentNullException(nameof(jobAreas));
            }

            if (finishing == null)
            {
                throw new ArgumentNullException(nameof(finishing));
            }

            foreach (var c in jobAreas)
            {
                c.Finishing.FoldingId = finishing.FoldingId;
                c.Finishing.ExitTray = finishing.ExitTray;
            }
        }

        /// <summary>
        /// Builds one finishing that stands for a creation-list item. Containers (job item, file,
        /// page) yield an area list to aggregate, while area, panel and object resolve to one area
        /// whose values are copied as they are.
        /// </summary>
        public static LantavoFinishing CalculateUnitaryFinishing(this ILantavoJobCreationListItem creationListItem)
        {
            IEnumerable<LantavoJobArea> jobAreas = null;
            LantavoJobArea jobArea = null;

            var jobItem = creationListItem as LantavoJobItem;

            if (jobItem != null)
            {
                jobAreas = jobItem.AllJobAreas();
            }
            else
            {
                var jobFile = creationListItem as LantavoJobFile;

                if (jobFile != null)
                {
                    jobAreas = jobFile.AllJobAreas();
                }
                else
                {
                    var jobPage = creationListItem as LantavoJobPage;

                    if (jobPage != null)
                    {
                        jobAreas = jobPage.JobAreas.ToList();
                    }
                    else
                    {
                        var currentJobArea = creationListItem as LantavoJobArea;

                        if (currentJobArea != null)
                        {
                            jobArea = currentJobArea;
                        }
                        else
                        {
                            var jobPanel = creationListItem as LantavoJobPanel;

                            if (jobPanel != null)
                            {
                                jobArea = jobPanel.JobArea;
                            }
                            else
                            {
                                var jobObject = creationListItem as LantavoJobObject;

                                if (jobObject != null)
                                {
                                    // No null guards here: an object without a panel, or a panel
                                    // without an area, throws NullReferenceException.
                                    jobArea = jobObject.JobPanel.JobArea;
                                }
                            }
                        }
                    }
                }
            }

            LantavoFinishing returnValue = null;
            ILantavoProviders providers = null;

            // The single-area path is checked first; the two variables are filled on separate
            // branches, so at most one of them is set.
            if (jobArea != null)
            {
                providers = jobArea.Providers;
                returnValue = jobArea.CalculateUnitaryFinishing(providers);
            }
            else if (jobAreas != null)
            {
                // The providers come from the first area; if that area is null, providers stays
                // null, even when later areas have them.
                providers = jobAreas?.FirstOrDefault()?.Providers;
                returnValue = jobAreas.CalculateUnitaryFinishing(providers);
            }

            // An unmatched or null item reaches this point with both variables null and gets a
            // non-unitary finishing with null providers.
            return returnValue ?? LantavoFinishing.CreateNonUnitary(providers);
        }

        /// <summary>
        /// Lifts panels to distinct areas and aggregates their finishing.
        /// </summary>
        public static LantavoFinishing CalculateUnitaryFinishing(this IEnumerable<LantavoJobPanel> jobPanels, ILantavoProviders providers)
        {
            return jobPanels.Select(x => x.JobArea).Distinct().ToList().CalculateUnitaryFinishing(providers);
        }

        /// <summary>
        /// Aggregates folding id and exit tray separately and builds a fresh finishing from them. A
        /// null or empty list gives the non-unitary finishing.
        /// </summary>
        public static LantavoFinishing CalculateUnitaryFinishing(this IEnumerable<LantavoJobArea> jobAreas, ILantavoProviders providers)
        {
            LantavoFinishing returnValue = null;

            if (jobAreas != null && jobAreas.Any())
            {
                var foldingId = jobAreas.CalculateUnitaryFinishingFoldingId();
                var exitTray = jobAreas.CalculateUnitaryFinishingExitTray();

                returnValue = new LantavoFinishing(foldingId, exitTray, providers);
            }

            return returnValue ?? LantavoFinishing.CreateNonUnitary(providers);
        }

        /// <summary>
        /// Copies one area's folding id and exit tray into a new finishing, so later edits to the
        /// result do not touch the area. A null area or Finishing gives the non-unitary form.
        /// </summary>
        public static LantavoFinishing CalculateUnitaryFinishing(this LantavoJobArea jobArea, ILantavoProviders providers)
        {
            LantavoFinishing returnValue = null;

            if (jobArea?.Finishing != null)
            {
                returnValue = new LantavoFinishing(jobArea.Finishing.FoldingId, jobArea.Finishing.ExitTray, providers);
            }

            return returnValue ?? LantavoFinishing.CreateNonUnitary(providers);
        }

        /// <summary>
        /// Returns the shared folding id, with -1 passed as the aggregator's non-unitary value.
        /// </summary>
        public static int CalculateUnitaryFinishingFoldingId(this IEnumerable<LantavoJobArea> jobAreas)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => c.Finishing.FoldingId, -1);
        }

        /// <summary>
        /// The explicit type arguments make the aggregator work with the enum type and use
        /// Automatic as its non-unitary value.
        /// </summary>
        public static LantavoExitTrayLocation CalculateUnitaryFinishingExitTray(this IEnumerable<LantavoJobArea> jobAreas)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator<LantavoJobArea, LantavoExitTrayLocation>(jobAreas, c => c.Finishing.ExitTray, LantavoExitTrayLocation.Automatic);
        }

        /// <summary>
        /// Asks the provider for the active preset that matches both the user SID and the setting;
        /// without a provider the result is null.
        /// </summary>
        public static LantavoPsPreset CalculateUnitaryPsPreset(LantavoPsSetting psSetting, ILantavoPsPresetProvider psPresetProvider, string userSid)
        {
            LantavoPsPreset returnValue = null;

            if (psPresetProvider != null)
            {
                returnValue = psPresetProvider.FindActiveListEntryByUserSidAndSetting(userSid, psSetting);
            }

            return returnValue ?? null;
        }

        /// <summary>
        /// Finds the preset that matches the areas' combined PostScript setting and preset user
        /// SID. It returns null when no provider is given.
        /// </summary>
        public static LantavoPsPreset CalculateUnitaryPsPreset(this IEnumerable<LantavoJobArea> jobAreas, ILantavoPsPresetProvider psPresetProvider)
        {
            LantavoPsPreset returnValue = null;

            if (psPresetProvider != null)
            {
                var psSetting = jobAreas.CalculateUnitaryPsSetting();
                var psUserSid = jobAreas.CalculateUnitaryPsPresetUserSid();

                if (psSetting != null)
                {
                    // PsSetting() turns the unitary summary into a plain setting for the provider
                    // lookup.
                    returnValue = CalculateUnitaryPsPreset(psSetting.PsSetting(), psPresetProvider, psUserSid);
                }
            }

            return returnValue ?? null;
        }

        /// <summary>
        /// Matches a preset for one area, using that area's own provider and its stored
        /// PsPresetUserSid.
        /// </summary>
        public static LantavoPsPreset CalculateUnitaryPsPreset(this LantavoJobArea jobArea)
        {
            LantavoPsPreset returnValue = null;

            if (jobArea?.Providers?.PsPresetProvider != null)
            {
                var psSetting = jobArea.CalculateUnitaryPsSetting();

                if (psSetting != null)
                {
                    returnValue = CalculateUnitaryPsPreset(psSetting.PsSetting(), jobArea.Providers.PsPresetProvider, jobArea.PsPresetUserSid);
                }
            }

            return returnValue ?? null;
        }

        /// <summary>
        /// Lifts panels to distinct areas and applies the preset to each.
        /// </summary>
        public static void PropagateUnitaryPsPreset(this IEnumerable<LantavoJobPanel> jobPanels, LantavoPsPreset psPreset)
        {
            PropagateUnitaryPsPreset(jobPanels.Select(x => x.JobArea).Distinct().ToList(), psPreset);
        }

        /// <summary>
        /// Applies the preset to every area through the single-area overload, which skips areas
        /// without a PsSetting.
        /// </summary>
        public static void PropagateUnitaryPsPreset(this IEnumerable<LantavoJobArea> jobAreas, LantavoPsPreset psPreset)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var c in jobAreas)
                {
                    c.PropagateUnitaryPsPreset(psPreset);
                }
            }
        }

        /// <summary>
        /// Copies the preset's setting into the area's existing PsSetting object instead of
        /// replacing it, and records the preset's user SID. An area without a PsSetting, or a
        /// preset without a Setting, is left unchanged.
        /// </summary>
        public static void PropagateUnitaryPsPreset(this LantavoJobArea jobArea, LantavoPsPreset psPreset)
        {
            if (jobArea?.PsSetting != null)
            {
                if (psPreset?.Setting != null)
                {
                    jobArea.PsSetting.CopyContent(psPreset.Setting);
                    jobArea.PsPresetUserSid = psPreset.UserSid;
                }
            }
        }

        /// <summary>
        /// Gives every area a newly constructed PsSetting built from the preset's setting, so no
        /// two areas share an instance. Unlike the in-place variant, areas that had no PsSetting
        /// receive one too.
        /// </summary>
        public static void PropagateUnitaryPsPresetUseClone(this IEnumerable<LantavoJobArea> jobAreas, LantavoPsPreset psPreset)
        {
            if (jobAreas != null && jobAreas.Any())
            {
                foreach (var c in jobAreas)
                {
                    c.PsSetting = new LantavoPsSetting(psPreset?.Setting);

                    c.PsPresetUserSid = psPreset.UserSid;
                }
            }
        }


        /// <summary>
        /// Takes a snapshot of one area's eight PostScript values as a unitary setting. It returns
        /// null when the area or its PsSetting is missing, and the list overload below filters on
        /// that null.
        /// </summary>
        public static LantavoUnitaryPsSetting CalculateUnitaryPsSetting(this LantavoJobArea jobArea)
        {
            if (jobArea?.PsSetting != null)
            {
                var returnValue = new LantavoUnitaryPsSetting();
                
                returnValue.Update(
                    jobArea.PsSetting.ApplyTransparency,
                        jobArea.PsSetting.MinFeatureSize,
                        jobArea.PsSetting.MinLineWidth,
                        jobArea.PsSetting.NoInterpolation,
                        jobArea.PsSetting.DitherPPI,
                        jobArea.PsSetting.ScreenFrequency,
                        jobArea.PsSetting.DitherMode,
                        jobArea.PsSetting.ShowAnnotations);

                return returnValue;
            }

            return null;
        }

        /// <summary>
        /// A null panel list passes null on, and the area overload then returns the non-unitary
        /// setting. Null panels become null areas, and the null-tolerant single-area overload
        /// returns null for them.
        /// </summary>
        public static LantavoUnitaryPsSetting CalculateUnitaryPsSetting(this IEnumerable<LantavoJobPanel> jobPanels)
        {
            return (jobPanels?.Select(x => x?.JobArea).Distinct().ToList()).CalculateUnitaryPsSetting();
        }

        public static LantavoUnitaryPsSetting CalculateUnitaryPsSetting(this IEnumerable<LantavoJobArea> jobAreas)
        {
            LantavoUnitaryPsSetting returnValue = null;

            if (jobAreas != null && jobAreas.Any())
            {
                // Areas without a PsSetting are left out, as PropagateUnitaryPsPreset skips them.
                var collection = jobAreas.Select(x => x.CalculateUnitaryPsSetting()).Where(x => x != null).ToList();

                // Even when every area lacks a PsSetting and the collection is empty, an Update is
                // still made from aggregations over that empty list.
                returnValue = new LantavoUnitaryPsSetting();

                returnValue.Update(
                    collection.CalculateUnitaryPsSettingApplyTransparencyForUpdate(),
                    collection.CalculateUnitaryPsSettingMinFeatureSizeForUpdate(),
                    collection.CalculateUnitaryPsSettingMinLineWidthForUpdate(),
                    collection.CalculateUnitaryPsSettingNoInterpolationForUpdate(),
                    collection.CalculateUnitaryPsSettingDitherPPIForUpdate(),
                    collection.CalculateUnitaryPsSettingScreenFrequencyForUpdate(),
                    collection.CalculateUnitaryPsSettingDitherModeForUpdate(),
                    collection.CalculateUnitaryPsSettingShowAnnotationsForUpdate());
            }

            // The all-mixed fallback only applies to a null or empty area list.
            return returnValue ?? LantavoUnitaryPsSetting.CreateNonUnitary();
        }

        /// <summary>
        /// Returns the shared ApplyTransparency flag, with NonUnitaryApplyTransparency passed to
        /// the aggregator as its non-unitary value.
        /// </summary>
        public static bool? CalculateUnitaryPsSettingApplyTransparencyForUpdate(this IEnumerable<LantavoUnitaryPsSetting> unitaryPsSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPsSettings, c => c.ApplyTransparency, LantavoUnitaryPsSetting.NonUnitaryApplyTransparency);
        }

        /// <summary>
        /// Returns the shared ShowAnnotations flag, with NonUnitaryShowAnnotations passed to the
        /// aggregator as its non-unitary value.
        /// </summary>
        public static bool? CalculateUnitaryPsSettingShowAnnotationsForUpdate(this IEnumerable<LantavoUnitaryPsSetting> unitaryPsSettings)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(unitaryPsSettings, c => c.ShowAnnotations, LantavoUnitaryPsSetting.NonUnitaryShowAnnotations);
        }    
    }
}
