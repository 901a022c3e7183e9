/*
 * Holds the HP-GL output settings of a job definition: merge and snapping flags, where pen width
 * and colour come from, line width compensation, raster modes and density, a free parameter
 * string, and a list of LantavoHpglPen entries. Each property setter stores a changed value and
 * raises PropertyChanged, while the constructors write fields directly and so stay silent. The
 * copy constructor, ContentEquals, CopyContentFrom, Trace, ValueEquals and ValueEqualizeTo each
 * list all eleven settings, and all but Trace then pass on to the pen list, so a new setting must
 * be added to each of them. FixTemporaryIdsOnObjectGraph and CallOnObjectGraph descend from the
 * setting into its pens, and the navigation lists name HpglPens as the one child path.
 */
namespace De.Lantavo.Common.Model
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;


    /// <summary>
    /// IsReference = true makes DataContractSerializer keep object identity, so a setting
    /// referenced twice in one graph is written once and read back as a single instance. KnownType
    /// registers LantavoHpglPen for the pen list.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(global::De.Lantavo.Common.Model.LantavoHpglPen))]
    public class LantavoHpglSetting : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoHpglSetting>, ILantavoJobDefinitionEntity,
        ILantavoValueEquatable<LantavoHpglSetting>, ILantavoValueEqualizable<LantavoHpglSetting>, ILantavoEntityId, ILantavoEntityId<Int64>
    {
        /// <summary>
        /// RasterDensity starts at 0.95. Minimum and Maximum give the range 0.0 to 1.0, but the
        /// RasterDensity setter stores any value without checking it against them.
        /// </summary>
        public const double DefaultRasterDensity = 0.95;
        public const double MinimumRasterDensity = 0.0;
        public const double MaximumRasterDensity = 1.0;

        #region Fields

        /// <summary>
        /// Drawn from LantavoIdGenerator on construction. FixTemporaryIdsOnObjectGraph treats zero
        /// or a negative value as temporary and replaces it.
        /// </summary>
        private Int64 _id;
        private Boolean _merge;
        private Boolean _snapToSolid;
        private Boolean _penWidthByFile;
        private Boolean _penColorByFile;
        private Double _lineWidthCompensation;
        private Boolean _useRoundEndCappings;
        private Boolean _usePhotoRasterMode;
        private Double _rasterDensity;
        private global::De.Lantavo.Common.LantavoHpglLineRasterMode _lineRasterMode;
        private global::De.Lantavo.Common.LantavoHpglRtlRasterMode _rtlRasterMode;
        private String _additionalParameter;
        /// <summary>
        /// Created and subscribed either in the constructor or lazily by the HpglPens getter. The
        /// setter moves the subscription when a different list is assigned.
        /// </summary>
        private LantavoTrackableCollection<global::De.Lantavo.Common.Model.LantavoHpglPen> _hpglPens;
        #endregion

        #region Value Type Constructor
        /// <summary>
        /// Copy constructor. Chaining to this() creates and subscribes the pen list and draws a
        /// fresh Id. The Id is not copied, so the copy is a separate entity. Fields are written
        /// directly, so no PropertyChanged is raised while copying. Each pen is passed to a new
        /// LantavoHpglPen, so the two lists never hold the same pen instance.
        /// </summary>
        public LantavoHpglSetting(LantavoHpglSetting hpglSetting)
            : this()
        {
            // The chained this() has already run by now, so a null argument throws only after a
            // fresh Id has been drawn from the generator.
            if (hpglSetting == null)
            {
                throw new ArgumentNullException(nameof(hpglSetting));
            }

            _merge = hpglSetting._merge;
            _snapToSolid = hpglSetting._snapToSolid;
            _penWidthByFile = hpglSetting._penWidthByFile;
            _penColorByFile = hpglSetting._penColorByFile;
            _lineRasterMode = hpglSetting._lineRasterMode;
            _lineWidthCompensation = hpglSetting._lineWidthCompensation;
            _useRoundEndCappings = hpglSetting._useRoundEndCappings;
            _usePhotoRasterMode = hpglSetting._usePhotoRasterMode;
            _rasterDensity = hpglSetting._rasterDensity;
            _rtlRasterMode = hpglSetting._rtlRasterMode;
            _additionalParameter = hpglSetting._additionalParameter;

            // The list made by this() is still empty at this point, so Clear removes nothing
            // before the pen copies are added.
            _hpglPens.Clear();
            foreach (LantavoHpglPen item in hpglSetting.HpglPens)
            {
                _hpglPens.Add(new LantavoHpglPen(item));
            }
        }

        /// <summary>
        /// Valid when every pen reports IsValid. The settings themselves are not checked, so an
        /// empty pen list gives true. The &amp;&amp; keeps result false after the first invalid pen
        /// and skips IsValid on all later pens.
        /// </summary>
        public Boolean IsValid()
        {
            Boolean result = true;

            foreach (LantavoHpglPen item in HpglPens)
            {
                result = result && item.IsValid();
            }

            return result;
        }

        /// <summary>
        /// Compares every setting and the pens but never the Id of this instance, and the pens are
        /// compared with ignoreId true. A copy from the copy constructor, which has a new Id, is
        /// therefore content-equal to its source as long as the pens compare equal when Ids are
        /// ignored.
        /// </summary>
        public Boolean ContentEquals(LantavoHpglSetting other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Requires an exact type match, so an instance of a subclass never equals a base
            // instance, even with identical values.
            if (GetType() != other.GetType())
            {
                return false;
            }

            if (Merge != other.Merge)
            {
                return false;
            }
            if (SnapToSolid != other.SnapToSolid)
            {
                return false;
            }
            if (PenWidthByFile != other.PenWidthByFile)
            {
                return false;
            }
            if (PenColorByFile != other.PenColorByFile)
            {
                return false;
            }
            if (LineRasterMode != other.LineRasterMode)
            {
                return false;
            }
            // Doubles are compared exactly, with no tolerance: 0.5 against 0.5000001 counts as
            // different.
            if (LineWidthCompensation != other.LineWidthCompensation)
            {
                return false;
            }
            if (UseRoundEndCappings != other.UseRoundEndCappings)
            {
                return false;
            }
            if (UsePhotoRasterMode != other.UsePhotoRasterMode)
            {
                return false;
            }
            if (RasterDensity != other.RasterDensity)
            {
                return false;
            }
            if (RtlRasterMode != other.RtlRasterMode)
            {
                return false;
            }
            if (AdditionalParameter != other.AdditionalParameter)
            {
                return false;
            }
            // HpglPens creates its list on first read, so the left side is not null here, and the
            // pens are compared item-wise with their Ids ignored.
            if (HpglPens == null
                ? other.HpglPens != null
                : !LantavoEqualityTools.ValueEqualsItemWise(HpglPens, other.HpglPens, true))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the copy constructor, values go through the setters, so each changed setting
        /// raises PropertyChanged, and this instance keeps its own Id. The pen list is emptied and
        /// refilled with new LantavoHpglPen copies, so existing pen instances are replaced rather
        /// than updated in place as ValueEqualizeTo does.
        /// </summary>
        public void CopyContentFrom(LantavoHpglSetting source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            Merge = source.Merge;
            SnapToSolid = source.SnapToSolid;
            PenWidthByFile = source.PenWidthByFile;
            PenColorByFile = source.PenColorByFile;
            LineRasterMode = source.LineRasterMode;
            LineWidthCompensation = source.LineWidthCompensation;
            UseRoundEndCappings = source.UseRoundEndCappings;
            UsePhotoRasterMode = source.UsePhotoRasterMode;
            RasterDensity = source.RasterDensity;
            RtlRasterMode = source.RtlRasterMode;
            AdditionalParameter = source.AdditionalParameter;

            HpglPens.Clear();
            foreach (LantavoHpglPen item in source.HpglPens)
            {
                HpglPens.Add(new LantavoHpglPen(item));
            }
        }

        /// <summary>
        /// Writes each setting as a debug trace line between a begin and an end marker. The prefix
        /// goes only on the two markers, and the pens are reported by count alone.
        /// </summary>
        public void Trace(String prefix)
        {
            LantavoTracer.TraceDebug(prefix + "LantavoHpglSetting begin");
            LantavoTracer.TraceDebug("Merge                 = {0}", Merge);
            LantavoTracer.TraceDebug("SnapToSolid           = {0}", SnapToSolid);
            LantavoTracer.TraceDebug("PenWidthByFile        = {0}", PenWidthByFile);
            LantavoTracer.TraceDebug("PenColorByFile        = {0}", PenColorByFile);
            LantavoTracer.TraceDebug("LineRasterMode        = {0}", LineRasterMode);
            LantavoTracer.TraceDebug("LineWidthCompensation = {0}", LineWidthCompensation);
            LantavoTracer.TraceDebug("UseRoundEndCappings   = {0}", UseRoundEndCappings);
            LantavoTracer.TraceDebug("UsePhotoRasterMode    = {0}", UsePhotoRasterMode);
            LantavoTracer.TraceDebug("RasterDensity         = {0}", RasterDensity);
            LantavoTracer.TraceDebug("RtlRasterMode         = {0}", RtlRasterMode);
            LantavoTracer.TraceDebug("AdditionalParameter   = {0}", AdditionalParameter);
            if (HpglPens != null)
            {
                LantavoTracer.TraceDebug("HpglPens.Count        = {0}", HpglPens.Count);
            }
            LantavoTracer.TraceDebug(prefix + "LantavoHpglSetting end");
        }



        #endregion

        #region Default Property Values

        /// <summary>
        /// Runs last in the default constructor and writes fields directly, so applying the
        /// defaults raises no PropertyChanged. Both raster modes start at Auto, both by-file flags
        /// and round end cappings start true, compensation starts at 0.5, and the parameter string
        /// starts empty rather than null.
        /// </summary>
        private void AdditionalLantavoHpglSettingInitialization()
        {
            _merge = false;
            _snapToSolid = false;
            _penWidthByFile = true;
            _penColorByFile = true;
            _lineRasterMode = LantavoHpglLineRasterMode.Auto;
            _lineWidthCompensation = 0.5;
            _useRoundEndCappings = true;
            _usePhotoRasterMode = true;
            _rasterDensity = DefaultRasterDensity;
            _rtlRasterMode = LantavoHpglRtlRasterMode.Auto;
            _additionalParameter = string.Empty;

        }

        #endregion Default Property Values

        #region Constructors

        /// <summary>
        /// Order matters here: create and subscribe the pen list, draw a new Id, then apply the
        /// defaults. DataContractSerializer does not run constructors, so a deserialized instance
        /// gets none of this. That is why the HpglPens getter recreates the list when the field was
        /// left null.
        /// </summary>
        public LantavoHpglSetting()
        {
            _hpglPens = new LantavoTrackableCollection<LantavoHpglPen>();
            _hpglPens.CollectionChanged += FixupOnHpglPensCollectionChanged;
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoHpglSetting>();
            AdditionalLantavoHpglSettingInitialization();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Id is a data member, so a deserialized setting keeps the Id it was written with instead
        /// of drawing a new one.
        /// </summary>
        [DataMember]
        public Int64 Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    this.RaisePropertyChanged(nameof(this.Id));
                }
            }
        }

        /// <summary>
        /// Like every setter in this class, it raises PropertyChanged only when the value actually
        /// changes. Writing the current value again is silent.
        /// </summary>
        [DataMember]
        public Boolean Merge
        {
            get { return _merge; }
            set
            {
                if (_merge != value)
                {
                    _merge = value;
                    this.RaisePropertyChanged(nameof(this.Merge));
                }
            }
        }

        [DataMember]
        public Boolean SnapToSolid
        {
            get { return _snapToSolid; }
            set
            {
                if (_snapToSolid != value)
                {
                    _snapToSolid = value;
                    this.RaisePropertyChanged(nameof(this.SnapToSolid));
                }
            }
        }

        [DataMember]
        public Boolean PenWidthByFile
        {
            get { return _penWidthByFile; }
            set
            {
                if (_penWidthByFile != value)
                {
                    _penWidthByFile = value;
                    this.RaisePropertyChanged(nameof(this.PenWidthByFile));
                }
            }
        }

        [DataMember]
        public Boolean PenColorByFile
        {
            get { return _penColorByFile; }
            set
            {
                if (_penColorByFile != value)
                {
                    _penColorByFile = value;
                    this.RaisePropertyChanged(nameof(this.PenColorByFile));
                }
            }
        }

        [DataMember]
        public Double LineWidthCompensation
        {
            get { return _lineWidthCompensation; }
            set
            {
                if (_lineWidthCompensation != value)
                {
                    _lineWidthCompensation = value;
                    this.RaisePropertyChanged(nameof(this.LineWidthCompensation));
                }
            }
        }

        [DataMember]
        public Boolean UseRoundEndCappings
        {
            get { return _useRoundEndCappings; }
            set
            {
                if (_useRoundEndCappings != value)
                {
                    _useRoundEndCappings = value;
                    this.RaisePropertyChanged(nameof(this.UseRoundEndCappings));
                }
            }
        }

        [DataMember]
        public Boolean UsePhotoRasterMode
        {
            get { return _usePhotoRasterMode; }
            set
            {
                if (_usePhotoRasterMode != value)
                {
                    _usePhotoRasterMode = value;
                    this.RaisePropertyChanged(nameof(this.UsePhotoRasterMode));
                }
            }
        }

        /// <summary>
        /// With NaN stored, the != test is true on every write, including writing NaN again, so
        /// each such assignment raises PropertyChanged.
        /// </summary>
        [DataMember]
        public Double RasterDensity
        {
            get { return _rasterDensity; }
            set
            {
                if (_rasterDensity != value)
                {
                    _rasterDensity = value;
                    this.RaisePropertyChanged(nameof(this.RasterDensity));
                }
            }
        }

        [DataMember]
        public global::De.Lantavo.Common.LantavoHpglLineRasterMode LineRasterMode
        {
            get { return _lineRasterMode; }
            set
            {
                if (_lineRasterMode != value)
                {
                    _lineRasterMode = value;
                    this.RaisePropertyChanged(nameof(this.LineRasterMode));
                }
            }
        }

        [DataMember]
        public global::De.Lantavo.Common.LantavoHpglRtlRasterMode RtlRasterMode
        {
            get { return _rtlRasterMode; }
            set
            {
                if (_rtlRasterMode != value)
                {
                    _rtlRasterMode = value;
                    this.RaisePropertyChanged(nameof(this.RtlRasterMode));
                }
            }
        }

        /// <summary>
        /// Strings are compared by value. Assigning null where the field holds the empty default
        /// counts as a change and raises PropertyChanged.
        /// </summary>
        [DataMember]
        public String AdditionalParameter
        {
            get { return _additionalParameter; }
            set
            {
                if (_additionalParameter != value)
                {
                    _additionalParameter = value;
                    this.RaisePropertyChanged(nameof(this.AdditionalParameter));
                }
            }
        }

        /// <summary>
        /// The getter creates and subscribes a list whenever the field is null, for example on an
        /// instance built by deserialization without a pen list in the data.
        /// </summary>
        [DataMember]
        public LantavoTrackableCollection<global::De.Lantavo.Common.Model.LantavoHpglPen> HpglPens
        {
            get
            {
                if (_hpglPens == null)
                {
                    _hpglPens = new LantavoTrackableCollection<global::De.Lantavo.Common.Model.LantavoHpglPen>();
                    _hpglPens.CollectionChanged += FixupOnHpglPensCollectionChanged;
                }
                return _hpglPens;
            }
            set
            {
                // Null is rejected, so readers of HpglPens always get a list. Assigning the list
                // already held does nothing and raises no event.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                if (!ReferenceEquals(_hpglPens, value))
                {
                    // The old list is unsubscribed so that its later changes no longer reach this
                    // setting's handler.
                    if (_hpglPens != null)
                    {
                        _hpglPens.CollectionChanged -= FixupOnHpglPensCollectionChanged;
                    }

                    _hpglPens = value;
                    if (_hpglPens != null)
                    {
                        _hpglPens.CollectionChanged += FixupOnHpglPensCollectionChanged;
                    }

                    this.RaisePropertyChanged(nameof(this.HpglPens));
                }
            }
        }

        private void FixupOnHpglPensCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Ids of zero or below are treated as temporary. For example, Id -3 is replaced through
        /// the setter, which raises PropertyChanged, while Id 42 is kept. Each pen then fixes its
        /// own Ids in the same way.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoHpglSetting>();
            }

            HpglPens.CallOnItems(item =>
            {
                item.FixTemporaryIdsOnObjectGraph();
            });
        }

        #endregion Properties

        #region Value Equatable

        /// <summary>
        /// Equality by Id alone: two settings with the same Id are equal under this comparer even
        /// when every other value differs.
        /// </summary>
        public static readonly IEqualityComparer<LantavoHpglSetting> IdComparer =
            new LantavoTransformationComparer<LantavoHpglSetting, Int64>(x => x.Id);

        /// <summary>
        /// With ignoreId false the Ids must match as well, and the flag is handed down to the pen
        /// comparison, so ignoring Ids applies to the whole subtree. For example, a
        /// copy-constructed setting differs only in Id: it is equal with ignoreId true and unequal
        /// with false.
        /// </summary>
        public virtual Boolean ValueEquals(LantavoHpglSetting other, Boolean ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (other.GetType() != GetType())
            {
                return false;
            }

            if (Id != other.Id && !ignoreId) { return false; }
            if (Merge != other.Merge) { return false; }
            if (SnapToSolid != other.SnapToSolid) { return false; }
            if (PenWidthByFile != other.PenWidthByFile) { return false; }
            if (PenColorByFile != other.PenColorByFile) { return false; }
            if (LineWidthCompensation != other.LineWidthCompensation) { return false; }
            if (UseRoundEndCappings != other.UseRoundEndCappings) { return false; }
            if (UsePhotoRasterMode != other.UsePhotoRasterMode) { return false; }
            if (RasterDensity != other.RasterDensity) { return false; }
            if (LineRasterMode != other.LineRasterMode) { return false; }
            if (RtlRasterMode != other.RtlRasterMode) { return false; }
            if (AdditionalParameter != other.AdditionalParameter) { return false; }
            if (HpglPens == null
                ? other.HpglPens != null
                : !LantavoEqualityTools.ValueEqualsItemWise(HpglPens, other.HpglPens, ignoreId))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Brings this instance to the state of other without replacing it. Settings go through the
        /// setters, so only changed values raise PropertyChanged. Id is not copied. Pens are
        /// matched by pen Id through LantavoHpglPen.IdComparer. Matched pairs are equalized
        /// recursively with the same actionWhenRemoved, which is also handed to UpdateFrom.
        /// </summary>
        public void ValueEqualizeTo(LantavoHpglSetting other, Action<Object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            this.Merge = other.Merge;
            this.SnapToSolid = other.SnapToSolid;
            this.PenWidthByFile = other.PenWidthByFile;
            this.PenColorByFile = other.PenColorByFile;
            this.LineWidthCompensation = other.LineWidthCompensation;
            this.UseRoundEndCappings = other.UseRoundEndCappings;
            this.UsePhotoRasterMode = other.UsePhotoRasterMode;
            this.RasterDensity = other.RasterDensity;
            this.LineRasterMode = other.LineRasterMode;
            this.RtlRasterMode = other.RtlRasterMode;
            this.AdditionalParameter = other.AdditionalParameter;

            #region Collections

            global::De.Lantavo.Common.LantavoNewToolsPortable.UpdateFrom<LantavoHpglPen>(
                (ObservableCollection<LantavoHpglPen>)HpglPens,
                other.HpglPens,
                LantavoHpglPen.IdComparer,
                ((x, y) => { x.ValueEqualizeTo(y, actionWhenRemoved); }),
                null,
                actionWhenRemoved,
                null);
            #endregion
        }

        #endregion

        #region Traversable

        #region Call On Object Graph

        /// <summary>
        /// Depth-first walk: initialAction runs on this setting, then the whole walk runs on each
        /// pen, then finalAction runs on this setting, so finalAction sees the children already
        /// visited. parentAction is not called at this level, only forwarded to the pens, and any
        /// null action is skipped.
        /// </summary>
        public virtual void CallOnObjectGraph(
            Action<ILantavoJobDefinitionEntity> initialAction,
            Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction,
            Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // When exclusion returns true, the setting and all its pens are skipped, including
            // finalAction. A null exclusion excludes nothing.
            if (exclusion?.Invoke(this) == true)
            {
                return;
            }

            initialAction?.Invoke(this);
            HpglPens.CallOnItems(item =>
            {
                item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            });
            finalAction?.Invoke(this);
        }

        #endregion

        #region Navigations

        /// <summary>
        /// The instance properties return the static values, so a subclass can override them per
        /// instance while the statics stay shared.
        /// </summary>
        public virtual String ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

        /// <summary>
        /// The with-file-detail and without-file-detail variants return the same list, which holds
        /// only HpglPens.
        /// </summary>
        public virtual IReadOnlyList<String> NonParentNavigationPropertyNamesWithFileDetail
            => NonParentNavigationPropertyNamesStatic;

        public virtual IReadOnlyList<String> NonParentNavigationPropertyNamesWithoutFileDetail
            => NonParentNavigationPropertyNamesStatic;

        public virtual IReadOnlyList<String> NonParentNavigationPropertyPaths
            => NonParentNavigationPropertyPathsStatic;

        public virtual IReadOnlyList<String> NonParentNavigationPropertyPathsReduced
            => NonParentNavigationPropertyPathsReducedStatic;

        /// <summary>
        /// Nothing assigns this property, so it and ParentNavigationPropertyName are null.
        /// </summary>
        public static String ParentNavigationPropertyNameStatic { get; }

        /// <summary>
        /// One list shared by all instances, exposed only through IReadOnlyList.
        /// </summary>
        public static IReadOnlyList<String> NonParentNavigationPropertyNamesStatic { get; } = new List<String>
        {
            nameof(HpglPens),
        };

        public static IReadOnlyList<String> NonParentNavigationPropertyPathsStatic { get; } = new List<String>
        {
            nameof(HpglPens),
        };

        public static IReadOnlyList<String> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<String>
        {
            nameof(HpglPens),
        };

        #endregion

        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter funnels through here, handing LantavoNewToolsPortable.Raise the current
        /// handler, this sender and the property name.
        /// </summary>
        protected void RaisePropertyChanged(String propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        #region Deserializing / Serialization

        /// <summary>
        /// Use protected access because subclasses (generated partial subclasses or non-generated nested subclasses
        /// need access to these members.
        /// </summary>
        protected Boolean IsDeserializing { get; private set; }

        /// <summary>
        /// DataContractSerializer calls this before it populates members and calls
        /// OnDeserializedMethod afterwards, so IsDeserializing is true only while data is being
        /// read in.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
        }

        #endregion Deserializing
    }
}
