/*
 * Reads settings that a selection of job areas or job objects may share, and writes one value back
 * to every item in a selection. The Calculate methods resolve a creation-list item, or take a
 * collection, down to its job areas or job objects. They either read the property directly or hand
 * the collection and a getter with fallback values to
 * LantavoUnitaryPropertiesHelpers.UnitaryAggregator. The Propagate methods walk the same kinds of
 * collections and write one value into each item, either directly or through PropagateValue. No
 * state is kept between calls; every method works only on the objects passed in.
 */
using System.Collections.Generic;
using System.Linq;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    public static partial class LantavoJobItemHelperStatic
    {
        #region CalculateUnitary... versions for JobObjects

        /// <summary>
        /// Returns <see cref="LantavoProcessState.Active"/> if all JobObjects in the given JobArea are Active,
        /// returns <see cref="LantavoProcessState.NotActive"/> if they are all not Active, and
        /// returns <see cref="LantavoProcessState.UnitaryUndefinedValue"/> if the Active status of the JobObjects is not unitary.
        /// </summary>
        public static LantavoProcessState CalculateUnitaryActive(LantavoJobArea jobArea)
        {
            // Flattens the job objects of every panel in the area. Distinct drops an object that
            // more than one panel lists, so it is counted once. A null jobArea or a null JobPanels
            // makes jobObjects null, and that null is handed on to the collection overload.
            var jobObjects = jobArea?.JobPanels?.SelectMany(x => x?.JobObjects).Distinct().ToList();
            // Hands the flattened list to the CalculateUnitaryActive overload for job objects.
            return CalculateUnitaryActive(jobObjects);
        }

        /// <summary>
        /// Flattens every job object of every given area into one list and applies the state to
        /// each through the job-object overload. A null collection does nothing.
        /// </summary>
        public static void PropagateUnitaryActive(IEnumerable<LantavoJobArea> jobAreas, LantavoProcessState unitaryActive)
        {
            if (jobAreas != null)
            {
                // ToList materialises the flattened objects once before the per-object loop runs.
                PropagateUnitaryActive(jobAreas.SelectMany(ja => ja.AllJobObjects()).ToList(), unitaryActive);
            }
        }

        /// <summary>
        /// Writes a shared active state onto each job object by toggling only the
        /// CollisionNotActive bit of Status; every other status bit is kept. A null collection does
        /// nothing.
        /// </summary>
        public static void PropagateUnitaryActive(IEnumerable<LantavoJobObject> jobObjects, LantavoProcessState unitaryActive)
        {
            if (jobObjects != null)
            {
                foreach (var jobObject in jobObjects)
                {
                    switch (unitaryActive)
                    {
                        // Active clears the bit: Status &= ~flag turns it off and leaves the other
                        // bits as they were. For example, a status that has CollisionNotActive
                        // plus one other flag keeps only that other flag.
                        case LantavoProcessState.Active:
                            jobObject.Status &= ~LantavoProcessingStatuses.CollisionNotActive;
                            break;
                        case LantavoProcessState.NotActive:
                            // NotActive sets the bit with |=, so setting it on an object that
                            // already has it changes nothing.
                            jobObject.Status |= LantavoProcessingStatuses.CollisionNotActive;
                            break;
                        // Undefined and UnitaryUndefinedValue deliberately leave each object's own
                        // state alone, so a selection with mixed states is not overwritten.
                        case LantavoProcessState.Undefined:
                            break;
                        case LantavoProcessState.UnitaryUndefinedValue:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a creation-list item of any level (item, file, page, area, panel or object) to
        /// the job objects below it and applies the active state to them. A single job object is
        /// handled inline with the same bit rules as the collection overload. An item of none of
        /// these types, or null, leaves jobObjects null, and nothing happens.
        /// </summary>
        public static void PropagateUnitaryActive(ILantavoJobCreationListItem creationListItem, LantavoProcessState unitaryActive)
        {
            IEnumerable<LantavoJobObject> jobObjects = null;

            if (creationListItem is LantavoJobItem)
            {
                jobObjects = ((LantavoJobItem)creationListItem).AllJobObjects();
            }
            else if (creationListItem is LantavoJobFile)
            {
                jobObjects = ((LantavoJobFile)creationListItem).AllJobObjects();
            }
            else if (creationListItem is LantavoJobPage)
            {
                jobObjects = ((LantavoJobPage)creationListItem).AllJobObjects();
            }
            else if (creationListItem is LantavoJobArea)
            {
                jobObjects = ((LantavoJobArea)creationListItem).AllJobObjects();
            }
            else if (creationListItem is LantavoJobPanel)
            {
                // A panel already holds its objects directly, so its JobObjects are copied to a
                // list instead of being walked down from a higher level.
                jobObjects = ((LantavoJobPanel)creationListItem).JobObjects.ToList();
            }
            else if (creationListItem is LantavoJobObject)
            {
                // Same switch as the collection overload, applied to the one object without
                // building a collection: Active clears the CollisionNotActive bit, NotActive sets
                // it, and the other states change nothing.
                switch (unitaryActive)
                {
                    case LantavoProcessState.Active:
                        ((LantavoJobObject)creationListItem).Status &= ~LantavoProcessingStatuses.CollisionNotActive;
                        break;
                    case LantavoProcessState.NotActive:
                        ((LantavoJobObject)creationListItem).Status |= LantavoProcessingStatuses.CollisionNotActive;
                        break;
                    case LantavoProcessState.Undefined:
                        break;
                    case LantavoProcessState.UnitaryUndefinedValue:
                        break;
                }
            }

            // Only the container branches assign jobObjects, so the single-object branch and
            // unknown types skip this call.
            if (jobObjects != null)
            {
                PropagateUnitaryActive(jobObjects, unitaryActive);
            }
        }

        #endregion

        #region CalculateUnitary... versions for LantavoJobAreas

        /// <summary>
        /// <para>Calculates and returns the percentage the given JobAreas are scaled to print, 
        /// if they are using the same percentage setting. Unlike the version of this function
        /// that accepts an IEnumerable, this version always returns the real percentage value
        /// (times 100), even if the JobArea is set to Autoscale. This version cannot be 
        /// "Non Unitary", that is, the scaling percentage setting of the JobAreas that are
        /// selected in the web client must be the same.</para>
        /// <para>If e.g. the given JobAreas are assigned to JobPanels that use different 
        /// PlacementPaperSizes, you may get different values</para>
        /// </summary>
        public static double CalculateUnitaryScalingPercentageForUpdate(IEnumerable<LantavoJobArea> jobAreas)
        {
            // Aggregates the per-area percentages below through UnitaryAggregator and passes -1 as
            // the fallback value, the same value the per-area version returns when it has no
            // placement.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(jobAreas, c => { return CalculateUnitaryScalingPercentageForUpdate(c); }, -1d);
        }

        /// <summary>
        /// <para>Calculates and returns the percentage the given JobArea is scaled to print, 
        /// if it is using the same percentage setting. Unlike the version of this function
        /// that accepts an IEnumerable, this version always returns the real percentage value
        /// (times 100), even if the JobArea is set to Autoscale.</para>
        /// <para>If e.g. the given JobArea is assigned to a Places JobPanel that use 
        /// different PlacementPaperSizes, you may get different values</para>
        /// </summary>
        public static double CalculateUnitaryScalingPercentageForUpdate(LantavoJobArea jobArea)
        {
            // A null area or an area without EffectiveScalingPlacement yields -1. Otherwise the
            // placement's ScalingFactor is rounded by UnitaryRoundPercentages and multiplied by
            // 100; if the rounding returns 0.5, the result is 50. PropagateScalingPercentage
            // divides by 100 again when writing.
            return jobArea?.EffectiveScalingPlacement == null
                       ? -1d
                       : UnitaryRoundPercentages(jobArea.EffectiveScalingPlacement.ScalingFactor) * 100d;
        }

        /// <summary>
        /// <para>Calculates and returns the common LantavoMirroring of the LantavoJobAreas if they are unitary.
        /// If the LantavoMirroring is not unitary, Mirroring.UnitaryUndefinedValue is returned.</para>
        /// </summary>
        public static LantavoMirroring CalculateUnitaryMirroring(ILantavoJobCreationListItem creationListItem)
        {
            // Resolves the item either to one job area (the area itself, a panel's area, or an
            // object's panel's area) or to a collection of areas (item, file or page). Only one of
            // the two variables is set for any branch. An item of none of these types, or null,
            // returns Undefined.
            IEnumerable<LantavoJobArea> jobAreas = null;
            LantavoJobArea jobArea = null;
            var mirroring = LantavoMirroring.Undefined;

            if (creationListItem is LantavoJobItem)
            {
                jobAreas = ((LantavoJobItem)creationListItem).AllJobAreas();
            }
            else if (creationListItem is LantavoJobFile)
            {
                jobAreas = ((LantavoJobFile)creationListItem).AllJobAreas();
            }
            else if (creationListItem is LantavoJobPage)
            {
                // A page exposes its areas directly, so they are copied to a list instead of using
                // an AllJobAreas walk.
                jobAreas = ((LantavoJobPage)creationListItem).JobAreas.ToList();
            }
            else if (creationListItem is LantavoJobArea)
            {
                jobArea = (LantavoJobArea)creationListItem;
            }
            else if (creationListItem is LantavoJobPanel)
            {
                jobArea = ((LantavoJobPanel)creationListItem).JobArea;
            }
            else if (creationListItem is LantavoJobObject)
            {
                // A job object must have a JobPanel set, because its area is reached through that
                // panel.
                jobArea = ((LantavoJobObject)creationListItem).JobPanel.JobArea;
            }

            // A single area's Mirroring is returned as it is, without aggregation. A panel or
            // object whose JobArea is null leaves both variables null, so the result stays
            // Undefined.
            if (jobArea != null)
            {
                mirroring = jobArea.Mirroring;
            }
            else if (jobAreas != null)
            {
                // Collections go through the extension overload, which aggregates across all their
                // areas.
                mirroring = CalculateUnitaryMirroring(jobAreas);
            }

            return mirroring;
        }

        /// <summary>
        /// <para>Calculates and returns the common LantavoMirroring of the LantavoJobAreas if they are unitary.
        /// If the LantavoMirroring is not unitary, Mirroring.UnitaryUndefinedValue is returned.</para>
        /// </summary>
        public static LantavoMirroring CalculateUnitaryMirroring(this IEnumerable<LantavoJobArea> jobAreas)
        {
            // Aggregates each area's Mirroring, passing both Undefined and UnitaryUndefinedValue
            // as fallback values to UnitaryAggregator.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                jobAreas,
                c => { return c.Mirroring; },
                LantavoMirroring.Undefined,
                LantavoMirroring.UnitaryUndefinedValue);
        }

        /// <summary>
        /// <para>Calculates and returns the common LantavoRotation of the JobAreas(without taking mirroring into account).
        /// If the LantavoRotation is not unitary, Rotation.UnitaryUndefinedValue is returned.</para>
        /// </summary>
        public static LantavoRotation CalculateUnitaryUserRotation(this IEnumerable<LantavoJobArea> jobAreas)
        {
            // Same aggregation as for mirroring, but over each area's UserRotation, with Undefined
            // and UnitaryUndefinedValue as the fallback values.
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                jobAreas,
                c => { return c.UserRotation; },
                LantavoRotation.Undefined,
                LantavoRotation.UnitaryUndefinedValue);
        }

        /// <summary>
        /// <para>Calculates and returns the common LantavoRotation of the JobAreas (without taking Mirroring into account).
        /// If the LantavoRotation is not unitary, Rotation.UnitaryUndefinedValue is returned.</para>
        /// </summary>
        public static LantavoRotation CalculateUnitaryUserRotation(ILantavoJobCreationListItem creationListItem)
        {
            // Follows the same resolution as CalculateUnitaryMirroring: a single area is read
            // directly, a collection is aggregated, and an unknown item gives Undefined.
            IEnumerable<LantavoJobArea> jobAreas = null;
            LantavoJobArea jobArea = null;
            var rotation = LantavoRotation.Undefined;

            if (creationListItem is LantavoJobItem)
            {
                jobAreas = ((LantavoJobItem)creationListItem).AllJobAreas();
            }
            else if (creationListItem is LantavoJobFile)
            {
                jobAreas = ((LantavoJobFile)creationListItem).AllJobAreas();
            }
            else if (creationListItem is LantavoJobPage)
            {
                jobAreas = ((LantavoJobPage)creationListItem).JobAreas.ToList();
            }
            else if (creationListItem is LantavoJobArea)
            {
                jobArea = (LantavoJobArea)creationListItem;
            }
            else if (creationListItem is LantavoJobPanel)
            {
                jobArea = ((LantavoJobPanel)creationListItem).JobArea;
            }
            else if (creationListItem is LantavoJobObject)
            {
                // Requires the job object to have a JobPanel, since the area is reached through
                // it.
                jobArea = ((LantavoJobObject)creationListItem).JobPanel.JobArea;
            }

            if (jobArea != null)
            {
                // Reads the area's UserRotation as set, not the effective output rotation that
                // CalculateUnitaryEffectiveRotation reads.
                rotation = jobArea.UserRotation;
            }
            else if (jobAreas != null)
            {
                rotation = CalculateUnitaryUserRotation(jobAreas);
            }

            return rotation;
        }

        /// <summary>
        /// Aggregates an oversized flag across areas, passing
        /// LantavoUnitaryJobPropertiesBase.NonUnitaryIsOversized as the fallback.
        /// </summary>
        public static bool? CalculateUnitaryIsOversized(IEnumerable<LantavoJobArea> jobAreas)
        {
            return
                LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                    jobAreas,
                    c =>
                    {
                        // An area that is not fully Active counts as not oversized, so its
                        // placement is never read. An area whose objects are all Active must have
                        // an EffectiveScalingPlacement. Example: an active oversized area together
                        // with an inactive area gives true and false, which are mixed values.
                        return CalculateUnitaryActive(c) == LantavoProcessState.Active ? c.EffectiveScalingPlacement.IsOversized : false;
                    },
                    LantavoUnitaryJobPropertiesBase.NonUnitaryIsOversized);
        }

        /// <summary>
        /// Aggregates the effective OutputRotation of each area's EffectiveScalingPlacement. Every
        /// area must have a placement. Unlike the user-rotation version, only the Undefined
        /// fallback is passed.
        /// </summary>
        public static LantavoRotation CalculateUnitaryEffectiveRotation(IEnumerable<LantavoJobArea> jobAreas)
        {
            return LantavoUnitaryPropertiesHelpers.UnitaryAggregator(
                jobAreas,
                c => { return c.EffectiveScalingPlacement.OutputRotation; },
                LantavoRotation.Undefined);
        }

        /// <summary>
        /// <para>Calculates and returns the common LantavoRotation of the JobAreas (taking Mirroring into account). If the
        /// LantavoRotation is not unitary, Rotation.UnitaryUndefinedValue is returned.</para>
        /// </summary>
        public static LantavoRotation CalculateUnitaryEffectiveRotation(ILantavoJobCreationListItem creationListItem)
        {
            // Resolves the item the same way as the user-rotation overload, but reads the
            // effective rotation of the placement.
            IEnumerable<LantavoJobArea> jobAreas = null;
            LantavoJobArea jobArea = null;
            var rotation = LantavoRotation.Undefined;

            if (creationListItem is LantavoJobItem)
            {
                jobAreas = ((LantavoJobItem)creationListItem).AllJobAreas();
            }
            else if (creationListItem is LantavoJobFile)
            {
                jobAreas = ((LantavoJobFile)creationListItem).AllJobAreas();
            }
            else if (creationListItem is LantavoJobPage)
            {
                jobAreas = ((LantavoJobPage)creationListItem).JobAreas.ToList();
            }
            else if (creationListItem is LantavoJobArea)
            {
                jobArea = (LantavoJobArea)creationListItem;
            }
            else if (creationListItem is LantavoJobPanel)
            {
                jobArea = ((LantavoJobPanel)creationListItem).JobArea;
            }
            else if (creationListItem is LantavoJobObject)
            {
                jobArea = ((LantavoJobObject)creationListItem).JobPanel.JobArea;
            }

            if (jobArea != null)
            {
                // A single area must have an EffectiveScalingPlacement here; its OutputRotation is
                // returned without aggregation.
                rotation = jobArea.EffectiveScalingPlacement.OutputRotation;
            }
            else if (jobAreas != null)
            {
                // Item, file and page selections are aggregated through the collection overload.
                rotation = CalculateUnitaryEffectiveRotation(jobAreas);
            }

            return rotation;
        }

        /// <summary>
        /// Sets the given ColorMode on the given JobAreas. 
        /// </summary>
        public static void PropagateColorMode(IEnumerable<LantavoJobArea> jobAreas, LantavoColorMode colorMode)
        {
            // A null collection is rejected. Null entries, and areas without a
            // PrintQualitySetting, are skipped inside the loop.
            if (jobAreas == null)
            {
                throw new System.ArgumentNullException(nameof(jobAreas));
            }

            foreach (var jobArea in jobAreas)
            {
                if (jobArea?.PrintQualitySetting != null)
                {
                    jobArea.PrintQualitySetting.ColorMode = colorMode;
                }
            }
        }

        /// <summary>
        /// Sets the given Brightness on the given JobAreas. 
        /// </summary>
        public static void PropagateBrightness(IEnumerable<LantavoJobArea> jobAreas, double? brightness)
        {
            // A null collection throws. A null brightness means "no change" and leaves every area
            // untouched.
            if (jobAreas == null)
            {
                throw new System.ArgumentNullException(nameof(jobAreas));
            }

            if (brightness != null)
            {
                // Entries that are null, or that have no PrintQualitySetting, are skipped. Each
                // remaining area must have all four filter chains and their GammaAdjust objects.
                foreach (var jobArea in jobAreas)
                {
                    if (jobArea?.PrintQualitySetting != null)
                    {
                        // Brightness is written to the Gray, Rgb, Lab and Cmyk chains; the Black
                        // chain is not touched here. PropagateUnitaryPrintQualitySettingBrightness
                        // below writes Black, Gray, Rgb and Lab instead.
                        jobArea.PrintQualitySetting.FilterChainGray.GammaAdjust.Brightness = (double)brightness;
                        jobArea.PrintQualitySetting.FilterChainRgb.GammaAdjust.Brightness = (double)brightness;
                        jobArea.PrintQualitySetting.FilterChainLab.GammaAdjust.Brightness = (double)brightness;
                        jobArea.PrintQualitySetting.FilterChainCmyk.GammaAdjust.Brightness = (double)brightness;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the given GammaGreenRed on the given JobAreas. 
        /// </summary>
        public static void PropagateGammaGreenRed(IEnumerable<LantavoJobArea> jobAreas, double? gammaGreenRed)
        {
            // A null collection throws; a null gammaGreenRed leaves every area unchanged.
            if (jobAreas == null)
            {
                throw new System.ArgumentNullException(nameof(jobAreas));
            }

            if (gammaGreenRed != null)
            {
                foreach (var jobArea in jobAreas)
                {
                    if (jobArea?.PrintQualitySetting != null)
                    {
                        // Only the Rgb, Lab and Cmyk chains receive the green-red gamma; Gray and
                        // Black keep their values.
                        jobArea.PrintQualitySetting.FilterChainRgb.GammaAdjust.GammaGreenRed = (double)gammaGreenRed;
                        jobArea.PrintQualitySetting.FilterChainLab.GammaAdjust.GammaGreenRed = (double)gammaGreenRed;
                        jobArea.PrintQualitySetting.FilterChainCmyk.GammaAdjust.GammaGreenRed = (double)gammaGreenRed;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the given GammaBlueYellow on the given JobAreas. 
        /// </summary>
        public static void PropagateGammaBlueYellow(IEnumerable<LantavoJobArea> jobAreas, double? gammaBlueYellow)
        {
            // A null collection throws; a null gammaBlueYellow leaves every area unchanged.
            if (jobAreas == null)
            {
                throw new System.ArgumentNullException(nameof(jobAreas));
            }

            if (gammaBlueYellow != null)
            {
                foreach (var jobArea in jobAreas)
                {
                    if (jobArea?.PrintQualitySetting != null)
                    {
                        // Only the Rgb, Lab and Cmyk chains receive the blue-yellow gamma,
                        // matching the chains used for green-red.
                        jobArea.PrintQualitySetting.FilterChainRgb.GammaAdjust.GammaBlueYellow = (double)gammaBlueYellow;
                        jobArea.PrintQualitySetting.FilterChainLab.GammaAdjust.GammaBlueYellow = (double)gammaBlueYellow;
                        jobArea.PrintQualitySetting.FilterChainCmyk.GammaAdjust.GammaBlueYellow = (double)gammaBlueYellow;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the given Invert on the given JobAreas. 
        /// </summary>
        public static void PropagateInvert(IEnumerable<LantavoJobArea> jobAreas, bool? invert)
        {
            // A null collection throws; a null invert leaves every area unchanged.
            if (jobAreas == null)
            {
                throw new System.ArgumentNullException(nameof(jobAreas));
            }

            if (invert != null)
            {
                foreach (var jobArea in jobAreas)
                {
                    if (jobArea?.PrintQualitySetting != null)
                    {
                        // Invert lives on ModifyMonochrome and is written to the Black, Gray, Rgb
                        // and Lab chains; the Cmyk chain is not touched.
                        jobArea.PrintQualitySetting.FilterChainBlack.ModifyMonochrome.Invert = (bool)invert;
                        jobArea.PrintQualitySetting.FilterChainGray.ModifyMonochrome.Invert = (bool)invert;
                        jobArea.PrintQualitySetting.FilterChainRgb.ModifyMonochrome.Invert = (bool)invert;
                        jobArea.PrintQualitySetting.FilterChainLab.ModifyMonochrome.Invert = (bool)invert;
                    }
                }
            }
        }

        /// <summary>
        /// Sets Copies on all JobPanels that contain the given JobAreas.
        /// </summary>
        public static void PropagateCopies(IEnumerable<LantavoJobArea> jobAreas, int copies)
        {
            // Copies are stored on panels, not areas, so the areas are turned into their panels
            // before writing. A null collection throws.
            if (jobAreas == null)
            {
                throw new System.ArgumentNullException(nameof(jobAreas));
            }

            // A count below 1 is ignored; for example, 0 or -3 leaves every panel's Copies as it
            // was.
            if (copies < 1)
            {
                return;
            }

            // Flattens every panel of every area into one list. A panel reached through two areas
            // appears twice, which only writes the same value twice. Each area must have a
            // non-null JobPanels.
            PropagateCopies((from ja in jobAreas from jp in ja.JobPanels select jp).ToList(), copies);
        }

        /// <summary>
        /// Sets the given Copies on the given JobPanels.
        /// </summary>
        public static void PropagateCopies(IEnumerable<LantavoJobPanel> jobPanels, int copies)
        {
            // Repeats the null check and the lower bound so that callers of this overload get the
            // same rules as the area overload.
            if (jobPanels == null)
            {
                throw new System.ArgumentNullException(nameof(jobPanels));
            }

            if (copies < 1)
            {
                return;
            }

            // Writes Copies on each panel through PropagateValue, passing -1 as its fourth
            // argument.
            PropagateValue(jobPanels, (c, v) => { c.Copies = v; }, copies, -1);
        }

        /// <summary>
        /// Sets UseDefaultMedia on every area. A null collection throws, and every entry must be
        /// non-null because entries are not checked.
        /// </summary>
        public static void PropagateUseDefaultMedia(IEnumerable<LantavoJobArea> jobAreas, bool useDefaultMedia)
        {
            if (jobAreas == null)
            {
                throw new System.ArgumentNullException(nameof(jobAreas));
            }

            foreach (var jobArea in jobAreas)
            {
                jobArea.UseDefaultMedia = useDefaultMedia;
            }
        }

        /// <summary>
        /// Returns true if all given JobAreas use the default media, false if none of them does,
        /// and null if this is not unitary or if there are no JobAreas.
        /// </summary>
        /// <param name="jobAreas"></param>
        /// <returns></returns>
        public static bool? CalculateUnitaryUseDefaultMedia(IEnumerable<LantavoJobArea> jobAreas)
        {
            // An empty or null collection returns null, the same as a mixed selection.
            if (jobAreas == null || jobAreas.Count() == 0)
            {
                return null;
            }

            // The collection is enumerated once for the total and once for the matches. For
            // example, with 3 areas: 3 using default media gives true, 0 gives false, and 1 gives
            // null.
            var total = jobAreas.Count();
            var totalWithOption = jobAreas.Count(a => a.UseDefaultMedia);
            if (total == totalWithOption)
            {
                return true;
            }
            else if (totalWithOption == 0)
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// <para>Sets the given Mirroring on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateUnitaryMirroring(IEnumerable<LantavoJobArea> jobAreas,
                                                     LantavoMirroring mirroring)
        {
            // A null collection throws before PropagateValue is reached.
            if (jobAreas == null)
            {
                throw new System.ArgumentNullException(nameof(jobAreas));
            }

            // Writes Mirroring on each area through PropagateValue, passing Undefined as the
            // fourth argument.
            PropagateValue(
                jobAreas,
                (c, v) => { c.Mirroring = v; },
                mirroring,
                LantavoMirroring.Undefined);
        }

        /// <summary>
        /// <para>Sets the given UserRotation on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateUserRotation(IEnumerable<LantavoJobArea> jobAreas,
                                                 LantavoRotation userRotation)
        {
            // Writes UserRotation on each area through PropagateValue, passing Undefined as the
            // fourth argument. No null check is made here before the call.
            PropagateValue(
                jobAreas,
                (c, v) => { c.UserRotation = v; },
                userRotation,
                LantavoRotation.Undefined);
        }

        /// <summary>
        /// <para>Sets the given ScalingPlacementPreset on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateScalingPlacementPreset(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoScalingPlacementPreset scalingPlacementPreset)
        {
            // Applies the preset's Setting and UserSid to each area through
            // ApplyScalingPlacementSettingToJobArea. The preset is passed to PropagateValue with
            // null as the fourth argument.
            PropagateValue(
                jobAreas,
                (c, v) =>
                {
                    c.ApplyScalingPlacementSettingToJobArea(v.Setting, v.UserSid);
                },
                scalingPlacementPreset,
                null);
        }

        /// <summary>
        /// <para>Sets the given UnitaryPlacementSetting on all JobAreas of the given collection that have
        /// a PlacementSetting. Unless the PlacementMode is Roll, the HorizontalPanelMode of the
        /// PanelSetting is set to StripMode.</para>
        /// </summary>
        public static void PropagateUnitaryPlacementSetting(IEnumerable<LantavoJobArea> jobAreas,
                                                            LantavoUnitaryPlacementSetting placementSetting)
        {
            // Nothing is written for a null or empty collection or for a null setting.
            if (jobAreas == null || !jobAreas.Any() || placementSetting == null)
            {
                return;
            }

            foreach (var jobArea in jobAreas)
            {
                // Areas with no PlacementSetting are skipped. Each area that is kept must also
                // have a PanelSetting, and a PageSize, Border and Offset object on its placement.
                if (jobArea?.PlacementSetting != null)
                {
                    // Any mode other than Roll forces StripMode on the horizontal panel mode. Roll
                    // leaves the area's current horizontal panel mode as it is.
                    if (placementSetting.PlacementMode != LantavoPlacementMode.Roll)
                    {
                        jobArea.PanelSetting.HorizontalPanelMode = LantavoPanelMode.StripMode;
                    }

                    // Mode, anchors, page-size id and orientation are always copied. The nullable
                    // size, border, offset and crop fields that follow are copied only when set,
                    // so null keeps the area's own value.
                    jobArea.PlacementSetting.PlacementMode = placementSetting.PlacementMode;
                    jobArea.PlacementSetting.AnchorRoll = placementSetting.AnchorRoll;
                    jobArea.PlacementSetting.AnchorPage = placementSetting.AnchorPage;
                    jobArea.PlacementSetting.PageSizeId = placementSetting.PageSizeId;
                    // Height and width are checked separately, so one dimension can be changed
                    // while the other is kept.
                    if (placementSetting.PageSizeHeight != null)
                    {
                        jobArea.PlacementSetting.PageSize.Height = (double)placementSetting.PageSizeHeight;
                    }

                    if (placementSetting.PageSizeWidth != null)
                    {
                        jobArea.PlacementSetting.PageSize.Width = (double)placementSetting.PageSizeWidth;
                    }

                    jobArea.PlacementSetting.PageSizeOrientation = placementSetting.PageSizeOrientation;
                    // Each border side is checked on its own; for example, setting only BorderTop
                    // changes the top border and keeps bottom, left and right.
                    if (placementSetting.BorderBottom != null)
                    {
                        jobArea.PlacementSetting.Border.Bottom = (double)placementSetting.BorderBottom;
                    }

                    if (placementSetting.BorderTop != null)
                    {
                        jobArea.PlacementSetting.Border.Top = (double)placementSetting.BorderTop;
                    }

                    if (placementSetting.BorderLeft != null)
                    {
                        jobArea.PlacementSetting.Border.Left = (double)placementSetting.BorderLeft;
                    }

                    if (placementSetting.BorderRight != null)
                    {
                        jobArea.PlacementSetting.Border.Right = (double)placementSetting.BorderRight;
                    }

                    // Offsets follow the same rule: a null horizontal or vertical offset keeps the
                    // area's current value.
                    if (placementSetting.OffsetHorizontal != null)
                    {
                        jobArea.PlacementSetting.Offset.Horizontal = (double)placementSetting.OffsetHorizontal;
                    }

                    if (placementSetting.OffsetVertical != null)
                    {
                        jobArea.PlacementSetting.Offset.Vertical = (double)placementSetting.OffsetVertical;
                    }

                    if (placementSetting.DoCropOnPrinterMargins != null)
                    {
                        jobArea.PlacementSetting.DoCropOnPrinterMargins = (bool)placementSetting.DoCropOnPrinterMargins;
                    }
                }
            }
        }

        /// <summary>
        /// <para>Sets the given unitaryScalingPercentage on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateScalingPercentage(IEnumerable<LantavoJobArea> jobAreas,
                                                      double unitaryScalingPercentage)
        {
            // Nothing is written for a null or empty collection; areas without a ScalingSetting
            // are skipped.
            if (jobAreas == null || !jobAreas.Any())
            {
                return;
            }

            foreach (var jobArea in jobAreas)
            {
                if (jobArea?.ScalingSetting != null)
                {
                    // The percentage is turned back into a factor; for example, 150 becomes 1.5.
                    // This is the inverse of the ×100 applied in
                    // CalculateUnitaryScalingPercentageForUpdate.
                    jobArea.ScalingSetting.Factor = unitaryScalingPercentage / 100d;
                }
            }
        }

        /// <summary>
        /// <para>Sets the given unitaryScalingSetting on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateUnitaryScalingSetting(IEnumerable<LantavoJobArea> jobAreas,
                                                           LantavoUnitaryScalingSetting unitaryScalingSetting)
        {
            // Nothing is written for a null or empty collection or a null setting; areas without a
            // ScalingSetting are skipped.
            if (jobAreas == null || !jobAreas.Any() || unitaryScalingSetting == null)
            {
                return;
            }

            foreach (var jobArea in jobAreas)
            {
                if (jobArea?.ScalingSetting != null)
                {
                    // These fields are copied as they are, whatever their value. Only the nullable
                    // page-size dimensions and flags below are copied conditionally.
                    jobArea.ScalingSetting.ScaleBy = unitaryScalingSetting.ScaleBy;
                    jobArea.ScalingSetting.Factor = unitaryScalingSetting.Factor;
                    jobArea.ScalingSetting.Width = unitaryScalingSetting.Width;
                    jobArea.ScalingSetting.Height = unitaryScalingSetting.Height;
                    jobArea.ScalingSetting.LongEdge = unitaryScalingSetting.LongEdge;
                    jobArea.ScalingSetting.ShortEdge = unitaryScalingSetting.ShortEdge;
                    jobArea.ScalingSetting.PageSizeId = unitaryScalingSetting.PageSizeId;
                    // Width and height are checked separately; a null dimension keeps the area's
                    // existing page-size value.
                    if (unitaryScalingSetting.PageSizeWidth != null)
                    {
                        jobArea.ScalingSetting.PageSize.Width = (double)unitaryScalingSetting.PageSizeWidth;
                    }

                    if (unitaryScalingSetting.PageSizeHeight != null)
                    {
                        jobArea.ScalingSetting.PageSize.Height = (double)unitaryScalingSetting.PageSizeHeight;
                    }

                    jobArea.ScalingSetting.PageSizeOrientation = unitaryScalingSetting.PageSizeOrientation;
                    if (unitaryScalingSetting.DoCrop != null)
                    {
                        jobArea.ScalingSetting.DoCrop = (bool)unitaryScalingSetting.DoCrop;
                    }

                    // A null DoFitToPlacementPage leaves the flag as it is. A value equal to the
                    // current one is also skipped, so Rescale runs only on a real change.
                    if (unitaryScalingSetting.DoFitToPlacementPage != null)
                    {
                        if (jobArea.ScalingSetting.DoFitToPlacementPage != (bool)unitaryScalingSetting.DoFitToPlacementPage)
                        {
                            jobArea.ScalingSetting.DoFitToPlacementPage = (bool)unitaryScalingSetting.DoFitToPlacementPage;
                            // Rescale(1.0) runs only when fitting is switched from on to off. It
                            // runs after Factor and the size fields were already copied above.
                            if (!(bool)unitaryScalingSetting.DoFitToPlacementPage)
                            {
                                jobArea.ScalingSetting.Rescale(1.0);
                            }
                        }
                    }

                    // DoReducingOnly and AllowRotate are copied only when set; null keeps each
                    // area's own flag.
                    if (unitaryScalingSetting.DoReducingOnly != null)
                    {
                        jobArea.ScalingSetting.DoReducingOnly = (bool)unitaryScalingSetting.DoReducingOnly;
                    }

                    if (unitaryScalingSetting.AllowRotate != null)
                    {
                        jobArea.ScalingSetting.AllowRotate = (bool)unitaryScalingSetting.AllowRotate;
                    }

                    // Anchor and MaximumScaleMode are always copied, including when the selection
                    // holds different values for them.
                    jobArea.ScalingSetting.Anchor = unitaryScalingSetting.Anchor;
                    jobArea.ScalingSetting.MaximumScaleMode = unitaryScalingSetting.MaximumScaleMode;
                }
            }
        }

        /// <summary>
        /// Applies the given <paramref name="setting"/> to all given <paramref name="jobAreas"/>.
        /// </summary>
        public static void PropagateScalingPlacementSetting(IEnumerable<LantavoJobArea> jobAreas, LantavoScalingPlacementSetting setting, string userSid)
        {
            // Nothing is applied for a null or empty collection or a null setting. Every entry
            // must be non-null, since entries are not checked.
            if (jobAreas == null || !jobAreas.Any() || setting == null)
            {
                return;
            }

            foreach (var jobArea in jobAreas)
            {
                jobArea.ApplyScalingPlacementSettingToJobArea(setting, userSid);
            }
        }

        /// <summary>
        /// <para>Sets the given unitaryPrintFilterChainGray on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateUnitaryPrintQualitySettingFilterChainGray(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoPrintFilterChainGray printFilterChainGray)
        {
            // Copies the given gray chain into each area's existing FilterChainGray object, so the
            // area keeps its own instance. A null chain copies nothing. The chain goes to
            // PropagateValue with null as the fourth argument.
            PropagateValue(
                jobAreas,
                (c, v) =>
                {
                    if (v != null)
                    {
                        c.PrintQualitySetting.FilterChainGray.CopyContentFrom(v);
                    }
                },
                printFilterChainGray,
                null);
        }

        /// <summary>
        /// <para>Sets the given unitaryPrintFilterChainLab on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateUnitaryPrintQualitySettingFilterChainLab(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoPrintFilterChainLab printFilterChainLab)
        {
            // Same pattern as the gray chain: the content is copied into the area's existing
            // FilterChainLab, and a null chain is skipped.
            PropagateValue(
                jobAreas,
                (c, v) =>
                {
                    if (v != null)
                    {
                        c.PrintQualitySetting.FilterChainLab.CopyContentFrom(v);
                    }
                },
                printFilterChainLab,
                null);
        }

        /// <summary>
        /// <para>Sets the given unitaryPrintFilterChainRgb on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateUnitaryPrintQualitySettingFilterChainRgb(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoPrintFilterChainRgb printFilterChainRgb)
        {
            // Same pattern for FilterChainRgb: the content is copied into the existing object, and
            // a null chain is skipped.
            PropagateValue(
                jobAreas,
                (c, v) =>
                {
                    if (v != null)
                    {
                        c.PrintQualitySetting.FilterChainRgb.CopyContentFrom(v);
                    }
                },
                printFilterChainRgb,
                null);
        }

        /// <summary>
        /// <para>Sets the given unitaryPrintFilterChainBlack on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateUnitaryPrintQualitySettingFilterChainBlack(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoPrintFilterChainBlack printFilterChainBlack)
        {
            // Same pattern for FilterChainBlack: the content is copied into the existing object,
            // and a null chain is skipped.
            PropagateValue(
                jobAreas,
                (c, v) =>
                {
                    if (v != null)
                    {
                        c.PrintQualitySetting.FilterChainBlack.CopyContentFrom(v);
                    }
                },
                printFilterChainBlack,
                null);
        }

        /// <summary>
        /// <para>Sets the given UnitaryIccSetting on all JobAreas of the given collection.</para>
        /// </summary>
        public static void PropagateUnitaryPrintQualitySettingIccSetting(
            IEnumerable<LantavoJobArea> jobAreas,
            LantavoIccSetting iccSetting)
        {
            // Copies the ICC setting into each area's existing IccSetting. Unlike the filter
            // chains, the fourth argument to PropagateValue is a new LantavoIccSetting instead of
            // null.
            PropagateValue(
                jobAreas,
                (c, v) =>
                {
                    if (v != null)
                    {
                        c.PrintQualitySetting.IccSetting.CopyContentFrom(v);
                    }
                },
                iccSetting,
                new LantavoIccSetting());
        }

        /// <summary>
        /// Sets Invert on the Black, Gray, Rgb and Lab chains of every area. A null or empty
        /// collection does nothing. Unlike PropagateInvert, every entry must be non-null and have a
        /// PrintQualitySetting.
        /// </summary>
        public static void PropagateUnitaryPrintQualitySettingInvert(
            IEnumerable<LantavoJobArea> jobAreas, bool invert)
        {
            if (jobAreas == null || !jobAreas.Any())
            {
                return;
            }

            foreach (var jobArea in jobAreas)
            {
                jobArea.PrintQualitySetting.FilterChainBlack.ModifyMonochrome.Invert = invert;
                jobArea.PrintQualitySetting.FilterChainGray.ModifyMonochrome.Invert = invert;
                jobArea.PrintQualitySetting.FilterChainRgb.ModifyMonochrome.Invert = invert;
                jobArea.PrintQualitySetting.FilterChainLab.ModifyMonochrome.Invert = invert;
            }
        }

        /// <summary>
        /// Writes brightness to the Black, Gray, Rgb and Lab chains, whereas PropagateBrightness
        /// writes Gray, Rgb, Lab and Cmyk. A null or empty collection does nothing, and entries are
        /// not checked for null.
        /// </summary>
        public static void PropagateUnitaryPrintQualitySettingBrightness(
            IEnumerable<LantavoJobArea> jobAreas, double brightness)
        {
            if (jobAreas == null || !jobAreas.Any())
            {
                return;
            }

            foreach (var jobArea in jobAreas)
            {
                jobArea.PrintQualitySetting.FilterChainBlack.GammaAdjust.Brightness = brightness;
                jobArea.PrintQualitySetting.FilterChainGray.GammaAdjust.Brightness = brightness;
                jobArea.PrintQualitySetting.FilterChainRgb.GammaAdjust.Brightness = brightness;
                jobArea.PrintQualitySetting.FilterChainLab.GammaAdjust.Brightness = brightness;
            }
        }

        /// <summary>
        /// Writes green-red gamma to all four of Black, Gray, Rgb and Lab, whereas
        /// PropagateGammaGreenRed writes only Rgb, Lab and Cmyk. A null or empty collection does
        /// nothing, and entries must be non-null.
        /// </summary>
        public static void PropagateUnitaryPrintQualitySettingGammaGreenRed(
            IEnumerable<LantavoJobArea> jobAreas, double gammaGreenRed)
        {
            if (jobAreas == null || !jobAreas.Any())
            {
                return;
            }

            foreach (var jobArea in jobAreas)
            {
                jobArea.PrintQualitySetting.FilterChainBlack.GammaAdjust.GammaGreenRed = gammaGreenRed;
                jobArea.PrintQualitySetting.FilterChainGray.GammaAdjust.GammaGreenRed = gammaGreenRed;
                jobArea.PrintQualitySetting.FilterChainRgb.GammaAdjust.GammaGreenRed = gammaGreenRed;
                jobArea.PrintQualitySetting.FilterChainLab.GammaAdjust.GammaGreenRed = gammaGreenRed;
            }
        }

        /// <summary>
        /// Writes blue-yellow gamma to Black, Gray, Rgb and Lab. A null or empty collection does
        /// nothing, and every entry must have a PrintQualitySetting with these four chains.
        /// </summary>
        public static void PropagateUnitaryPrintQualitySettingGammaBlueYellow(
            IEnumerable<LantavoJobArea> jobAreas, double gammaBlueYellow)
        {
            if (jobAreas == null || !jobAreas.Any())
            {
                return;
            }

            foreach (var jobArea in jobAreas)
            {
                jobArea.PrintQualitySetting.FilterChainBlack.GammaAdjust.GammaBlueYellow = gammaBlueYellow;
                jobArea.PrintQualitySetting.FilterChainGray.GammaAdjust.GammaBlueYellow = gammaBlueYellow;
                jobArea.PrintQualitySetting.FilterChainRgb.GammaAdjust.GammaBlueYellow = gammaBlueYellow;
                jobArea.PrintQualitySetting.FilterChainLab.GammaAdjust.GammaBlueYellow = gammaBlueYellow;
            }
        }

        #endregion
    }
}
