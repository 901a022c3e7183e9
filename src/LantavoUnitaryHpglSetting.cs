/*
 * Holds one set of HPGL settings for a group of jobs, where each value is nullable and null means
 * the jobs have no common value. Values arrive through the constructors or the three Update
 * overloads. All of these lead to the twelve-argument Update, which assigns every property through
 * setters that raise PropertyChanged only on a real change. Pens are stored as fresh
 * LantavoHpglPen wrappers built by SetHpglPens, which keeps the current wrappers when the incoming
 * pens already match by value. HpglSetting and HasSameContent give a concrete setting or a match
 * only when AnythingNonUnitary finds no null value. ValueEqualsItemWiseSorted compares pen
 * collections regardless of order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace De.Lantavo.Common.Model
{
    /*
     *  NUG:    non unitary group
     */

    /// <summary>
    /// Special variant of the LantavoHpglSetting for usage with more than one job. Values can be unspecified (null,
    /// "non - unitary").
    /// </summary>
    public sealed class LantavoUnitaryHpglSetting : INotifyPropertyChanged
    {
        /*  NUG Values      */
        public static readonly bool? NonUnitaryMerge = null;
        /// <summary>
        /// Every marker field is null, so comparing a property with its marker is the same as a
        /// null test. CreateNonUnitary and AnythingNonUnitary use these fields to name the
        /// non-unitary state for each property.
        /// </summary>
        public static readonly bool? NonUnitarySnapToSolid = null;

        public static readonly bool? NonUnitaryPenWidthByFile = null;
        public static readonly bool? NonUnitaryPenColorByFile = null;

        public static readonly LantavoHpglLineRasterMode? NonUnitaryLineRasterMode = null;
        public static readonly double? NonUnitaryLineWidthCompensation = null;

        public static readonly bool? NonUnitaryUseRoundEndCappings = null;

        public static readonly bool? NonUnitaryUsePhotoRasterMode = null;

        public static readonly double? NonUnitaryRasterDensity = null;

        public static readonly LantavoHpglRtlRasterMode? NonUnitaryRtlRasterMode = null;

        /// <summary>
        /// Because the marker for AdditionalParameter is null, a null AdditionalParameter copied
        /// from a concrete setting also counts as non-unitary in AnythingNonUnitary.
        /// </summary>
        public static readonly string NonUnitaryAdditionalParameter = null;

        /// <summary>
        /// AnythingNonUnitary compares the pens to this marker by reference. A null pen collection
        /// therefore counts as non-unitary, but an empty non-null collection does not.
        /// </summary>
        public static readonly IEnumerable<ILantavoHpglPenReadOnly> NonUnitaryHpglPens = null;

        /// <summary>
        /// Nullable "main" constructor.
        /// </summary>
        public LantavoUnitaryHpglSetting(bool? merge, bool? snapToSolid,
                                     bool? penWidthByFile, bool? penColorByFile,
                                     LantavoHpglLineRasterMode? lineRasterMode, double? lineWidthCompensation,
                                     bool? useRoundEndCappings, bool? usePhotoRasterMode,
                                     double? rasterDensity, LantavoHpglRtlRasterMode? rtlRasterMode,
                                     string additionalParameter, IEnumerable<ILantavoHpglPenReadOnly> hpglPens)
            :
            this()
        {
            // Construction goes through Update, so the same setters and pen wrapping apply.
            // HpglPens is still null here, so SetHpglPens always wraps a non-null pen collection
            // in new LantavoHpglPen objects.
            Update(merge, snapToSolid, penWidthByFile, penColorByFile, lineRasterMode, lineWidthCompensation,
                   useRoundEndCappings, usePhotoRasterMode, rasterDensity, rtlRasterMode, additionalParameter, hpglPens);
        }

        /// <summary>
        /// Represents hpgl settings for more than one job.
        /// All the null values mean: no common value for these settings.
        /// A non null collection of pens overrides the pen collection of all hpgl settings.
        /// </summary>
        public LantavoUnitaryHpglSetting()
        {
        }

        /// <summary>
        /// Copy constructor from HpglSetting.
        /// </summary>
        /// <param name="hpglSetting">Copy source.</param>
        public LantavoUnitaryHpglSetting(LantavoHpglSetting hpglSetting)
            :
            this()
        {
            // The check runs before Update, so a null source fails with the parameter name of this
            // constructor instead of the Update overload's.
            if (hpglSetting == null)
            {
                throw new ArgumentNullException("hpglSetting");
            }
            // Update(LantavoHpglSetting) copies every value from the concrete setting, including
            // its pens, which are wrapped anew.
            Update(hpglSetting);
        }

        /// <summary>
        /// Copy constructor from UnitaryHpglSetting.
        /// </summary>
        /// <param name="hpglUnitarySetting">Copy source.</param>
        public LantavoUnitaryHpglSetting(LantavoUnitaryHpglSetting hpglUnitarySetting)
            :
            this()
        {
            if (hpglUnitarySetting == null)
            {
                throw new ArgumentNullException("hpglUnitarySetting");
            }
            // The source's pens are already wrappers, but they are wrapped again in new
            // LantavoHpglPen objects, because the current HpglPens is null at this point.
            Update(hpglUnitarySetting);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Every setter below calls this helper with its PropertyName constant, so subscribers
            // receive the same string that the public constants expose.
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the smoothing of non moving lines.
        /// </summary>
        private bool? _merge;
        public const string MergePropertyName = "Merge";
        public bool? Merge
        {
            get
            {
                return _merge;
            }
            set
            {
                // The lifted != on bool? treats two nulls as equal and null against a value as
                // different. Example: null to false raises the event, and a second false raises
                // nothing.
                if (_merge != value)
                {
                    _merge = value;
                    // The field is assigned before the event is raised, so handlers that read
                    // Merge see the new value.
                    OnPropertyChanged(MergePropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the option to snap fills to solids.
        /// </summary>
        private bool? _snapToSolid;
        public const string SnapToSolidPropertyName = "SnapToSolid";
        public bool? SnapToSolid
        {
            get
            {
                return _snapToSolid;
            }
            set
            {
                if (_snapToSolid != value)
                {
                    _snapToSolid = value;
                    OnPropertyChanged(SnapToSolidPropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the pen width is determined by the file content.
        /// </summary>
        private bool? _penWidthByFile;
        public const string PenWidthByFilePropertyName = "PenWidthByFile";
        public bool? PenWidthByFile
        {
            get
            {
                return _penWidthByFile;
            }
            set
            {
                if (_penWidthByFile != value)
                {
                    _penWidthByFile = value;
                    OnPropertyChanged(PenWidthByFilePropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the pen color is determined by the file content.
        /// </summary>
        private bool? _penColorByFile;
        public const string PenColorByFilePropertyName = "PenColorByFile";
        public bool? PenColorByFile
        {
            get
            {
                return _penColorByFile;
            }
            set
            {
                if (_penColorByFile != value)
                {
                    _penColorByFile = value;
                    OnPropertyChanged(PenColorByFilePropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the line raster mode.
        /// </summary>
        private LantavoHpglLineRasterMode? _lineRasterMode;
        public const string LineRasterModePropertyName = "LineRasterMode";
        public LantavoHpglLineRasterMode? LineRasterMode
        {
            get
            {
                return _lineRasterMode;
            }
            set
            {
                // Nullable enum comparison follows the same rule: null to null raises no event,
                // and null to any defined mode raises one.
                if (_lineRasterMode != value)
                {
                    _lineRasterMode = value;
                    OnPropertyChanged(LineRasterModePropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the line width compensation.
        /// </summary>
        private double? _lineWidthCompensation;
        public const string LineWidthCompensationPropertyName = "LineWidthCompensation";
        public double? LineWidthCompensation
        {
            get
            {
                return _lineWidthCompensation;
            }
            set
            {
                // The lifted != on double? returns true when either side is NaN, so assigning NaN
                // raises PropertyChanged on every assignment, even when the value was already NaN.
                if (_lineWidthCompensation != value)
                {
                    _lineWidthCompensation = value;
                    OnPropertyChanged(LineWidthCompensationPropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the option to use round line end cappings.
        /// </summary>
        private bool? _useRoundEndCappings;
        public const string UseRoundEndCappingsPropertyName = "UseRoundEndCappings";
        public bool? UseRoundEndCappings
        {
            get
            {
                return _useRoundEndCappings;
            }
            set
            {
                if (_useRoundEndCappings != value)
                {
                    _useRoundEndCappings = value;
                    OnPropertyChanged(UseRoundEndCappingsPropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the photo raster mode is used.
        /// </summary>
        private bool? _usePhotoRasterMode;
        public const string UsePhotoRasterModePropertyName = "UsePhotoRasterMode";
        public bool? UsePhotoRasterMode
        {
            get
            {
                return _usePhotoRasterMode;
            }
            set
            {
                if (_usePhotoRasterMode != value)
                {
                    _usePhotoRasterMode = value;
                    OnPropertyChanged(UsePhotoRasterModePropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets raster density.
        /// </summary>
        private double? _rasterDensity;
        public const string RasterDensityPropertyName = "RasterDensity";
        public double? RasterDensity
        {
            get
            {
                return _rasterDensity;
            }
            set
            {
                // Same double? comparison as LineWidthCompensation: a change from 0.5 to 0.5
                // raises nothing, and a change from null to 0.5 raises once.
                if (_rasterDensity != value)
                {
                    _rasterDensity = value;
                    OnPropertyChanged(RasterDensityPropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the rtl raster mode.
        /// </summary>
        private LantavoHpglRtlRasterMode? _rtlRasterMode;
        public const string RtlRasterModePropertyName = "RtlRasterMode";
        public LantavoHpglRtlRasterMode? RtlRasterMode
        {
            get
            {
                return _rtlRasterMode;
            }
            set
            {
                if (_rtlRasterMode != value)
                {
                    _rtlRasterMode = value;
                    OnPropertyChanged(RtlRasterModePropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets device specific additional hpgl parameter.
        /// </summary>
        private string _additionalParameter;
        public const string AdditionalParameterPropertyName = "AdditionalParameter";
        public string AdditionalParameter
        {
            get
            {
                return _additionalParameter;
            }
            set
            {
                // String != compares contents, not references, so assigning an equal string built
                // elsewhere raises no event.
                if (_additionalParameter != value)
                {
                    _additionalParameter = value;
                    OnPropertyChanged(AdditionalParameterPropertyName);
                }
            }
        }

        /// <summary>
        /// Gets the collection of hpgl pens.
        /// </summary>
        private IEnumerable<ILantavoHpglPenReadOnly> _hpglPens;
        public const string HpglPensPropertyName = "HpglPens";
        public IEnumerable<ILantavoHpglPenReadOnly> HpglPens
        {
            get
            {
                return _hpglPens;
            }
            // The setter is private, so outside code can change pens only through SetHpglPens or
            // Update, which wrap each pen first.
            private set
            {
                // The comparison is by reference, so a new list with identical content still
                // raises the event. SetHpglPens does the value comparison before it gets here.
                if (!ReferenceEquals(_hpglPens, value))
                {
                    _hpglPens = value;
                    OnPropertyChanged(HpglPensPropertyName);
                }
            }
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates an ILantavoHpglPen wrappers around the specified ILantavoHpgpPensReadOnly items.
        /// Replaces the collection of ILantavoHpglPen wrappers.
        /// </summary>
        /// <param name="hpglPens">The new collection of mutable ILantavoHpglPen items.</param>
        public void SetHpglPens(IEnumerable<ILantavoHpglPenReadOnly> hpglPens)
        {
            // A null argument clears the pens and makes the whole setting non-unitary. An event is
            // raised only if pens were set before.
            if (hpglPens == null)
            {
                HpglPens = null;
            }
            else
            {
                // Ids are ignored and order does not matter. If the incoming pens equal the
                // current ones by value, the existing wrappers and their Ids are kept and no event
                // fires. When HpglPens is null, ValueEqualsItemWiseSorted returns false, so
                // wrapping always happens.
                if (!ValueEqualsItemWiseSorted(hpglPens, HpglPens, true))
                {
                    // A new list is built every time, so its reference differs from the old one
                    // and the setter always raises PropertyChanged here.
                    List<ILantavoHpglPenReadOnly> wrappedPens = new List<ILantavoHpglPenReadOnly>();
                    foreach (ILantavoHpglPenReadOnly pen in hpglPens)
                    {
                        // Each pen becomes a new LantavoHpglPen stored under the read-only
                        // interface, so the stored objects are never the caller's own instances.
                        wrappedPens.Add(new LantavoHpglPen(pen) as ILantavoHpglPenReadOnly);
                    }
                    HpglPens = wrappedPens;
                }
            }
        }

        /// <summary>
        /// Create an UnitaryHpglSetting with all values set to NUG (non unitary group)
        /// </summary>
        /// <returns>An UnitaryHpglSetting with all values set to NUG</returns>
        public static LantavoUnitaryHpglSetting CreateNonUnitary()
        {
            // Every argument is null, so the constructor's Update leaves all fields null and
            // SetHpglPens(null) clears the pens. The result makes AnythingNonUnitary true and
            // HpglSetting return null.
            return new LantavoUnitaryHpglSetting(
                NonUnitaryMerge,
                NonUnitarySnapToSolid,
                NonUnitaryPenWidthByFile,
                NonUnitaryPenColorByFile,
                NonUnitaryLineRasterMode,
                NonUnitaryLineWidthCompensation,
                NonUnitaryUseRoundEndCappings,
                NonUnitaryUsePhotoRasterMode,
                NonUnitaryRasterDensity,
                NonUnitaryRtlRasterMode,
                NonUnitaryAdditionalParameter,
                NonUnitaryHpglPens);
        }

        /// <summary>
        /// Updates all possible hpgl setting values of a CommonJobGroupHpglSetting in one step.
        /// </summary>
        public void Update(bool? merge, bool? snapToSolid,
                           bool? penWidthByFile, bool? penColorByFile,
                           LantavoHpglLineRasterMode? lineRasterMode, double? lineWidthCompensation,
                           bool? useRoundEndCappings, bool? usePhotoRasterMode,
                           double? rasterDensity, LantavoHpglRtlRasterMode? rtlRasterMode,
                           string additionalParameter, IEnumerable<ILantavoHpglPenReadOnly> hpglPens)
        {
            // The assignments run in this fixed order, so PropertyChanged events arrive in this
            // order, one per changed value. A handler fired midway sees the later properties still
            // holding their old values.
            Merge = merge;
            SnapToSolid = snapToSolid;

            PenWidthByFile = penWidthByFile;
            PenColorByFile = penColorByFile;

            LineRasterMode = lineRasterMode;
            LineWidthCompensation = lineWidthCompensation;
            UseRoundEndCappings = useRoundEndCappings;

            UsePhotoRasterMode = usePhotoRasterMode;

            RasterDensity = rasterDensity;

            RtlRasterMode = rtlRasterMode;

            AdditionalParameter = additionalParameter;

            // Pens go through SetHpglPens, not the private setter, so they are wrapped and
            // compared by value rather than stored as given.
            SetHpglPens(hpglPens);
        }

        /// <summary>
        /// Updates all possible hpgl setting values of a CommonJobGroupHpglSetting by the specified
        /// UnitaryHpglSetting in on step
        /// </summary>
        /// <param name="unitaryHpglSetting">Copy source for all values of the hpgl setting group.</param>
        public void Update(LantavoUnitaryHpglSetting unitaryHpglSetting)
        {
            // Null is rejected here, because the property reads below would otherwise fail with a
            // less specific exception.
            if (unitaryHpglSetting == null)
            {
                throw new ArgumentNullException("unitaryHpglSetting");
            }
            // Null values in the source carry over as null, so a non-unitary source makes this
            // instance non-unitary in the same properties. Passing this instance to itself changes
            // nothing, because the pen comparison returns true on the same reference.
            Update(
                unitaryHpglSetting.Merge, unitaryHpglSetting.SnapToSolid,
                unitaryHpglSetting.PenWidthByFile, unitaryHpglSetting.PenColorByFile,
                unitaryHpglSetting.LineRasterMode, unitaryHpglSetting.LineWidthCompensation,
                unitaryHpglSetting.UseRoundEndCappings, unitaryHpglSetting.UsePhotoRasterMode,
                unitaryHpglSetting.RasterDensity, unitaryHpglSetting.RtlRasterMode,
                unitaryHpglSetting.AdditionalParameter,
                unitaryHpglSetting.HpglPens);
        }

        /// <summary>
        /// Updates all possible hpgl setting values of an CommonJobGroupHpglSetting by the specified HpglSetting
        /// distribute all.
        /// </summary>
        /// <param name="hpglSetting">Copy source.</param>
        public void Update(LantavoHpglSetting hpglSetting)
        {
            if (hpglSetting == null)
            {
                throw new ArgumentNullException("hpglSetting");
            }
            // The source's pens are wrapped anew unless they already equal the current pens by
            // value. The other values are copied as the source holds them.
            Update(
                hpglSetting.Merge, hpglSetting.SnapToSolid,
                hpglSetting.PenWidthByFile, hpglSetting.PenColorByFile,
                hpglSetting.LineRasterMode, hpglSetting.LineWidthCompensation,
                hpglSetting.UseRoundEndCappings, hpglSetting.UsePhotoRasterMode,
                hpglSetting.RasterDensity, hpglSetting.RtlRasterMode,
                hpglSetting.AdditionalParameter,
                hpglSetting.HpglPens);
        }

        /// <summary>
        /// Checks all values for unspecified parameter like NON_UNITARY values and null collections
        /// </summary>
        public bool AnythingNonUnitary()
        {
            // Since every marker is null, each term is a null test, and one null anywhere makes
            // the result true. Evaluation stops at the first match. Example: with all values set
            // except RasterDensity, the result is true.
            return Merge == NonUnitaryMerge ||
                SnapToSolid == NonUnitarySnapToSolid ||
                PenWidthByFile == NonUnitaryPenWidthByFile ||
                PenColorByFile == NonUnitaryPenColorByFile ||
                LineRasterMode == NonUnitaryLineRasterMode ||
                LineWidthCompensation == NonUnitaryLineWidthCompensation ||
                UseRoundEndCappings == NonUnitaryUseRoundEndCappings ||
                UsePhotoRasterMode == NonUnitaryUsePhotoRasterMode ||
                RasterDensity == NonUnitaryRasterDensity ||
                RtlRasterMode == NonUnitaryRtlRasterMode ||
                AdditionalParameter == NonUnitaryAdditionalParameter ||
                ReferenceEquals(HpglPens, NonUnitaryHpglPens);
        }

        /// <summary>
        /// Creates an LantavoHpglSetting from the current settings, if no member value is "non unitary".
        /// </summary>
        /// <returns>Converted LantavoHpglSetting or null, if some members are not nullable.</returns>
        public LantavoHpglSetting HpglSetting()
        {
            // Null is the result whenever some value is non-unitary, so callers must check the
            // result before using it.
            LantavoHpglSetting resultHpglSetting = null;
            // This guard is what makes the .Value reads below safe. Without it, any null property
            // would throw InvalidOperationException.
            if (!AnythingNonUnitary())
            {
                resultHpglSetting = new LantavoHpglSetting()
                {
                    Merge = Merge.Value,
                    SnapToSolid = SnapToSolid.Value,

                    PenWidthByFile = PenWidthByFile.Value,
                    PenColorByFile = PenColorByFile.Value,

                    LineRasterMode = LineRasterMode.Value,
                    LineWidthCompensation = LineWidthCompensation.Value,
                    UseRoundEndCappings = UseRoundEndCappings.Value,

                    UsePhotoRasterMode = UsePhotoRasterMode.Value,

                    RasterDensity = RasterDensity.Value,

                    RtlRasterMode = RtlRasterMode.Value,

                    AdditionalParameter = AdditionalParameter
                };
                // HpglPens cannot be null here because AnythingNonUnitary returned false. Each pen
                // is wrapped in a new LantavoHpglPen.
                foreach (ILantavoHpglPenReadOnly pen in HpglPens)
                {
                    resultHpglSetting.HpglPens.Add(new LantavoHpglPen(pen));
                }
            }
            return resultHpglSetting;
        }

        public bool HasSameContent(LantavoHpglSetting hpglSetting)
        {
            // A null argument gives false rather than an exception, unlike the Update overloads.
            if (hpglSetting == null)
            {
                return false;
            }
            // Evaluation stops at the first false term, so a non-unitary setting returns false
            // before any .Value is read. HpglPens is non-null past that check, so the pen
            // comparison cannot throw for its first argument. A null pen collection on hpglSetting
            // gives false. Pens are compared ignoring Ids and order.
            return !AnythingNonUnitary() &&
                   (Merge.Value == hpglSetting.Merge && SnapToSolid.Value == hpglSetting.SnapToSolid &&
                    PenWidthByFile.Value == hpglSetting.PenWidthByFile && PenColorByFile.Value == hpglSetting.PenColorByFile &&
                    LineRasterMode.Value == hpglSetting.LineRasterMode && LineWidthCompensation.Value == hpglSetting.LineWidthCompensation &&
                    UseRoundEndCappings.Value == hpglSetting.UseRoundEndCappings &&
                    UsePhotoRasterMode.Value == hpglSetting.UsePhotoRasterMode &&
                    RasterDensity.Value == hpglSetting.RasterDensity && RtlRasterMode.Value == hpglSetting.RtlRasterMode &&
                    AdditionalParameter == hpglSetting.AdditionalParameter &&
                    ValueEqualsItemWiseSorted(HpglPens, hpglSetting.HpglPens, true));
        }

        /// <summary>
        /// Compares two pen collections as multisets. A null first argument throws, a null second
        /// argument gives false, and the same reference gives true. Otherwise both are copied,
        /// counts are compared, both lists are sorted with CompareWith, and pairs at equal
        /// positions are checked with ValueEquals.
        /// </summary>
        public static bool ValueEqualsItemWiseSorted(IEnumerable<ILantavoHpglPenReadOnly> collection, IEnumerable<ILantavoHpglPenReadOnly> other, bool ignoreId)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            else if (other == null)
            {
                return false;
            }
            else if (ReferenceEquals(collection, other))
            {
                return true;
            }
            // Copying into lists lets the sort run without reordering the callers' collections,
            // and enumerates each source only once.
            List<ILantavoHpglPenReadOnly> cPens = new List<ILantavoHpglPenReadOnly>(collection);
            List<ILantavoHpglPenReadOnly> oPens = new List<ILantavoHpglPenReadOnly>(other);
            // Different counts end the comparison early. Example: three pens against two gives
            // false without sorting.
            if (cPens.Count != oPens.Count)
            {
                return false;
            }
            // Both lists are sorted with the same comparison, so equal pens given in different
            // orders line up at the same index. Example: {A, B} against {B, A} yields equal sorted
            // lists when CompareWith orders A before B.
            cPens.Sort(delegate(ILantavoHpglPenReadOnly x, ILantavoHpglPenReadOnly y)
                       {
                           return x.CompareWith(y);
                       });
            oPens.Sort(delegate(ILantavoHpglPenReadOnly x, ILantavoHpglPenReadOnly y)
                       {
                           return x.CompareWith(y);
                       });
            for (int i = 0; i < cPens.Count; i++)
            {
                // A null slot in the first list matches only a null slot at the same index in the
                // second. Otherwise ValueEquals decides, with ignoreId passed through, so pens
                // that differ only by Id can still count as equal.
                if ((cPens[i] == null) ? oPens[i] != null : !cPens[i].ValueEquals(oPens[i], ignoreId))
                {
                    return false;
                }
            }
            // Reaching here means every sorted pair matched, including two empty collections,
            // which give true.
            return true;
        }
    }
}
