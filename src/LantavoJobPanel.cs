/*
 * Models one panel of a job: display name and number, a copy count, a relative rectangle, a parent
 * JobArea, and a tracked collection of JobObjects. Like the other entities, it keeps the
 * panel-to-area and panel-to-object links two-way through fixup methods, and it skips those fixups
 * while deserializing. The convenience properties turn the relative rectangle into millimetre
 * rectangles, using the area's effective absolute rectangle and scaling placement. Both return
 * null when any input is missing. The class also offers content copying, cleanup of its objects,
 * value comparison and equalizing, graph visiting, temporary-Id replacement and navigation path
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoJobArea))]
    [KnownType(typeof(LantavoJobObject))]
    public partial class LantavoJobPanel : LantavoUnitaryJobPropertiesBase, ILantavoJobCreationListItem,
                               ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem>,
                               INotifyPropertyChanged, ILantavoCleanup,
                               ILantavoEntityId, ILantavoEntityId<long>, ILantavoJobDefinitionEntity<LantavoJobPanel>
    {
        /// <summary>
        /// Always returns null.
        /// </summary>
        public LantavoSimpleCheckCollection JobValidations
        {
            get { return null; }
        }

        #region ILantavoJobListItem

        /// <summary>
        /// The name constants match the strings the setters raise, so the base class can relate a
        /// notification to Parent or Children.
        /// </summary>
        public const string JobAreaPropertyName = "JobArea";

        public override ILantavoJobCreationListItem Parent
        {
            get { return JobArea; }
        }

        protected override string ActualParentPropertyName
        {
            get
            {
                return JobAreaPropertyName;
            }
        }

        public const string JobObjectsPropertyName = "JobObjects";

        public override IEnumerable<ILantavoJobCreationListItem> Children
        {
            get
            {
                return JobObjects;
            }
        }

        protected override string ActualChildrenPropertyName
        {
            get { return JobObjectsPropertyName; }
        }



        protected override void SubscribeAdditionalChildrenRelatedEvents()
        {
            base.SubscribeAdditionalChildrenRelatedEvents();
        }

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// The DisplayName and DisplayNumber setters raise through this override, which forwards to
        /// this class's PropertyChanged event.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        #endregion

        #region Recursive initialization

        public void InitializeManuallyRecursively()
        {
            InitializeManuallyRecursively(default(StreamingContext));
        }

        /// <summary>
        /// The job objects are initialized before the panel itself.
        /// </summary>
        public void InitializeManuallyRecursively(StreamingContext context)
        {
            foreach (var jobObject in this.JobObjects)
            {
                jobObject.InitializeManuallyRecursively(context);
            }
            InitializeManually(context);
        }

        public virtual void InitializeManually(StreamingContext context) // = AdditionalDeserializedMethod
        {
            AdditionalDeserializedMethod(context);
        }

        #endregion

        #region Content copy

        public void CopyContentFrom(LantavoJobPanel source)
        {
            CopyContentFrom(source, LantavoCopyContentMode.All);
        }


        /// <summary>
        /// FromTemplate keeps this panel's name and number; every mode copies Copies and the
        /// rectangle. Id, JobArea and JobObjects are never copied. The rectangle is copied in
        /// place, so this.Rectangle must be non-null.
        /// </summary>
        public void CopyContentFrom(LantavoJobPanel source, LantavoCopyContentMode copyMode)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (copyMode != LantavoCopyContentMode.FromTemplate)
            {
                this.DisplayName = source.DisplayName;
                this.DisplayNumber = source.DisplayNumber;
            }

            this.Copies = source.Copies;

            this.Rectangle.CopyContentFrom(source.Rectangle);
        }
        #endregion

        #region Cleanup

        /// <summary>
        /// Iterates a ToList snapshot, because removing from the live collection during enumeration
        /// would break the enumerator. Each object is cleaned up before its removal, and the
        /// removal lets the collection handler clear its JobPanel.
        /// </summary>
        public void Cleanup()
        {
            if (this.JobObjects != null)
            {
                foreach (var jobObject in this.JobObjects.ToList())
                {
                    jobObject.Cleanup();
                    this.JobObjects.Remove(jobObject);
                }
            }
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Yields, for example, "Panel 1, Area A", or just the name when there is no area.
        /// </summary>
        public override string ToString()
        {
            return DisplayName + (JobArea == null ? "" : (", " + JobArea.ToString()));
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion



        public const string DisplayNamePropertyName = "DisplayName";
        private string _displayName;

        public const string DisplayNumberPropertyName = "DisplayNumber";
        private int _displayNumber;

        public const string IsPlaceholderItemPropertyName = "IsPlaceholderItem";
        /// <summary>
        /// No DataMember is declared for this flag, so it is not serialized; the setter is private
        /// and raises only on change.
        /// </summary>
        private bool _isPlaceholderItem;
        [DataMember]
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged(DisplayNamePropertyName);
                }
            }
        }

        public bool IsPlaceholderItem
        {
            get
            {
                return _isPlaceholderItem;
            }
            private set
            {
                if (_isPlaceholderItem == value)
                {
                    return;
                }
                _isPlaceholderItem = value;
                RaisePropertyChanged(IsPlaceholderItemPropertyName);
            }
        }

        [DataMember]
        public int DisplayNumber
        {
            get
            {
                return _displayNumber;
            }
            set
            {
                if (_displayNumber != value)
                {
                    _displayNumber = value;
                    OnPropertyChanged(DisplayNumberPropertyName);
                }
            }
        }

        #region Convenience

        /// <summary>
        /// Returns null unless the rectangle, the area, the area's effective absolute rectangle
        /// with its size, and the area's ScalingSetting are all present. It then scales the
        /// relative rectangle against the area size using the effective scaling factor.
        /// </summary>
        public LantavoMillimeterRectangle ScaledAbsoluteRectangle
        {
            get
            {
                if (this.Rectangle != null && this.JobArea != null)
                {
                    var jobAreaRect = this.JobArea.EffectiveAbsoluteRectangle;

                    if (jobAreaRect != null && jobAreaRect.Size != null && this.JobArea.ScalingSetting != null)
                    {
                        return this.Rectangle.ToMillimeterRectangle(jobAreaRect.Size,
                            this.JobArea.EffectiveScalingPlacement.ScalingFactor);
                    }
                }
                return null;
            }
            
        }

        /// <summary>
        /// Builds a fresh rectangle sized to the output image on every call. A 90 or 270 degree
        /// output rotates a copy of the relative rectangle before applying it, then swaps the size
        /// back; 0 and 180 degrees apply it unchanged.
        /// </summary>
        public LantavoMillimeterRectangle ScaledAbsoluteOutputRectangle
        {
            get
            {
                if (this.Rectangle != null && this.JobArea != null && 
                    this.JobArea.EffectiveScalingPlacement != null &&
                    this.JobArea.EffectiveScalingPlacement.OutputImageSize != null)
                {
                    var effectivePanelAbsoluteOutputRectangle = new LantavoMillimeterRectangle();
                    effectivePanelAbsoluteOutputRectangle.Size
                        .CopyContent(this.JobArea.EffectiveScalingPlacement.OutputImageSize);

                    // !!! important to make a copy because we don't want to change the underlying rectangle !!!
                    var rectangleCopy = new LantavoRelativeRectangle(this.Rectangle);

                    if (this.JobArea.EffectiveScalingPlacement.OutputRotation == LantavoRotation.Degrees90 ||
                        this.JobArea.EffectiveScalingPlacement.OutputRotation == LantavoRotation.Degrees270)
                    {
                        rectangleCopy.SimpleRotate();
                    }


                    effectivePanelAbsoluteOutputRectangle.ApplyRelativeRectangle(rectangleCopy);

                    // !!! we have to swap back as we don't want to change the underlying rectangle size (see above)
                    if (this.JobArea.EffectiveScalingPlacement.OutputRotation == LantavoRotation.Degrees90 ||
                        this.JobArea.EffectiveScalingPlacement.OutputRotation == LantavoRotation.Degrees270)
                    {
                        effectivePanelAbsoluteOutputRectangle.Size.Swap();
                    }

                    return effectivePanelAbsoluteOutputRectangle;
                }
                return null;
            }
        }

        #endregion Convenience
    }

    public partial class LantavoJobPanel
        : ILantavoValueEquatable<LantavoJobPanel>, ILantavoValueEqualizable<LantavoJobPanel>
    {
        /// <summary>
        /// The data contract serializer skips constructors, so a deserialized panel takes its Id
        /// from the stream and may get its object collection lazily from the JobObjects getter.
        /// </summary>
        public LantavoJobPanel()
        {
            _rectangle = new LantavoRelativeRectangle();
            _jobObjects = new LantavoTrackableCollection<LantavoJobObject>();
            _jobObjects.CollectionChanged += FixupOnJobObjectsCollectionChanged;
            _id = LantavoIdGenerator.GenerateNewInt64<LantavoJobPanel>();
        }
        
        #region IValueEquatable
        /// <summary>
        /// Compares the exact type, the Id unless ignoreId is set, Copies, the rectangle by value
        /// and the objects item by item. Name, number and JobArea are not compared, so two panels
        /// that differ only in DisplayName are equal.
        /// </summary>
        public virtual bool ValueEquals(LantavoJobPanel other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(other, this))
            {
                return true;
            }

            if (other.GetType() != this.GetType())
            {
                return false;
            }

            if (this.Id != other.Id && !ignoreId)
            {
                return false;
            }

            if (this.Copies != other.Copies)
            {
                return false;
            }

            if (this.Rectangle == null ? (other.Rectangle != null) : !this.Rectangle.ValueEquals(other.Rectangle, ignoreId))
            {
                return false;
            }

            if (this.JobObjects == null ? (other.JobObjects != null) : !this.JobObjects.ValueEqualsItemWise(other.JobObjects, ignoreId))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Value Equalize To
        /// <summary>
        /// Mirrors ValueEquals: copies Copies, equalizes the rectangle in place (this.Rectangle
        /// must be non-null) and merges the objects by Id. Id, name and number stay unchanged.
        /// </summary>
        public void ValueEqualizeTo(LantavoJobPanel other, Action<object> actionWhenRemoved)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            this.Copies = other.Copies;

            this.Rectangle.ValueEqualizeTo(other.Rectangle, null);

            this.JobObjects.UpdateFrom(
                other.JobObjects,
                LantavoJobObject.IdComparer,
                (x, y) => x.ValueEqualizeTo(y, actionWhenRemoved),
                null,
                actionWhenRemoved);

        }

        #endregion

        #region Visiting
        /// <summary>
        /// Works like the other entities' walk, except that parentAction receives the panel and its
        /// JobArea.
        /// </summary>
        public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction,
            Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction,
            Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if (exclusion != null && exclusion(this))
            {
                return;
            }

            if (initialAction != null)
            {
                initialAction(this);
            }

            if (parentAction != null)
            {
                parentAction(this, this.JobArea);
            }

            this.JobObjects.CallOnItems(item =>
            {
                item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            });

            if (finalAction != null)
            {
                finalAction(this);
            }
        }
        #endregion

        #region Navigation properties

        public virtual string ParentNavigationPropertyName
        {
            get { return ParentNavigationPropertyNameStatic; }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
        {
            get { return NonParentNavigationPropertyPathsStatic; }
        }

        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
        {
            get { return NonParentNavigationPropertyPathsReducedStatic; }
        }

        public static string ParentNavigationPropertyNameStatic { get; } = "JobArea";

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } =
            new List<string> { "JobObjects" };

        /// <summary>
        /// Lists every prefix of the cost-tracking path; the reduced list keeps only the deepest
        /// one.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } =
            new List<string>
            {
                "JobObjects",
                "JobObjects.CostTrackingData",
                "JobObjects.CostTrackingData.PlaneCoverages"
            };

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } =
            new List<string> { "JobObjects.CostTrackingData.PlaneCoverages" };

        #endregion

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Serialization
        /// <summary>
        /// Set only by the serializer callbacks; the fixup methods return early while it is true.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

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

        /// <summary>
        /// An exception from InitializePropertiesAndFields is traced and swallowed here, so the
        /// recursive initialization of the rest of the graph carries on.
        /// </summary>
        private void AdditionalDeserializedMethod(StreamingContext context)
        {
            try
            {
                InitializePropertiesAndFields(true);
            }
            catch (Exception e)
            {
                LantavoTracer.TraceException(e);
            }
        }

        #endregion
        
        /// <summary>
        /// Matches panels by Id only, the key used when merging panel collections.
        /// </summary>
        public static readonly IEqualityComparer<LantavoJobPanel> IdComparer =
            new LantavoTransformationComparer<LantavoJobPanel, long>(x => x.Id);

        // ReSharper disable InconsistentNaming
        private long _id;
        // ReSharper restore InconsistentNaming
        [DataMember]
        public long Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }



        private int _copies;
        [DataMember]
        public int Copies
        {
            get { return _copies; }
            set
            {
                if (_copies != value)
                {
                    _copies = value;
                    RaisePropertyChanged(CopiesPropertyName);
                }
            }
        }

        private LantavoRelativeRectangle _rectangle;

        /// <summary>
        /// The setter compares by reference and does no fixup; the copy and equalize methods change
        /// the existing rectangle instead of replacing it.
        /// </summary>
        [DataMember]
        public LantavoRelativeRectangle Rectangle
        {
            get { return _rectangle; }
            set
            {
                if (!ReferenceEquals(_rectangle, value))
                {
                    _rectangle = value;
                    RaisePropertyChanged("Rectangle");
                }
            }
        }

        private LantavoTrackableCollection<LantavoJobObject> _jobObjects;

        [DataMember]
        public LantavoTrackableCollection<LantavoJobObject> JobObjects
        {
            // A null field, for example after deserialization, is replaced and the handler
            // attached, so this getter never returns null.
            get
            {
                if (_jobObjects == null)
                {
                    _jobObjects = new LantavoTrackableCollection<LantavoJobObject>();
                    _jobObjects.CollectionChanged += FixupOnJobObjectsCollectionChanged;
                }
                return _jobObjects;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // Existing objects in an assigned collection keep their current JobPanel; only
                // later changes trigger fixup.
                if (!ReferenceEquals(_jobObjects, value))
                {
                    if (_jobObjects != null)
                    {
                        _jobObjects.CollectionChanged -= FixupOnJobObjectsCollectionChanged;
                    }
                    _jobObjects = value;
                    if (_jobObjects != null)
                    {
                        _jobObjects.CollectionChanged += FixupOnJobObjectsCollectionChanged;
                    }
                    RaisePropertyChanged(JobObjectsPropertyName);
                }
            }
        }
        
        #region Association Fixup

        public const string CopiesPropertyName = "Copies";

        /// <summary>
        /// Move changes no membership and is ignored. New objects point to this panel. Old objects
        /// are detached only when they still point here and are not re-added in the same change.
        /// </summary>
        private void FixupOnJobObjectsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (e == null || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            if (e.NewItems != null)
            {
                foreach (LantavoJobObject item in e.NewItems)
                {
                    item.JobPanel = this;
                }
            }

            if (e.OldItems != null)
            {
                foreach (LantavoJobObject item in e.OldItems)
                {
                    if (ReferenceEquals(item.JobPanel, this) && (e.NewItems == null || !e.NewItems.Contains(item)))
                    {
                        item.JobPanel = null;
                    }
                }
            }

        }
        private LantavoJobArea _jobArea;

        [DataMember]
        public LantavoJobArea JobArea
        {
            get { return _jobArea; }
            set
            {
                if (!ReferenceEquals(_jobArea, value))
                {
                    var previousValue = _jobArea;
                    _jobArea = value;
                    FixupJobArea(previousValue);
                    RaisePropertyChanged(JobAreaPropertyName);
                }
            }
        }

        /// <summary>
        /// The Contains checks prevent duplicates and make the call idempotent when the area's own
        /// handler sets JobArea back to this panel.
        /// </summary>
        private void FixupJobArea(LantavoJobArea previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            if (previousValue != null && previousValue.JobPanels.Contains(this))
            {
                previousValue.JobPanels.Remove(this);
            }

            if (JobArea != null)
            {
                if (!JobArea.JobPanels.Contains(this))
                {
                    JobArea.JobPanels.Add(this);
                }
            }
        }

        #endregion

        /// <summary>
        /// Ids of zero or below are replaced with generated ones, and every job object is then
        /// processed the same way.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (Id <= 0)
            {
                Id = LantavoIdGenerator.GenerateNewInt64<LantavoJobPanel>();
            }

            this.JobObjects.CallOnItems(item =>
            {
                item.FixTemporaryIdsOnObjectGraph();
            });

        }
    }
}
