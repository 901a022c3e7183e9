/*
 * Abstract base for the details of one page inside a file detail. It holds scalar page data, two
 * owned geometry objects, an optional error and a collection of colour space entries. Two-way
 * links are kept by fixups: assigning FileDetail moves the page between the parents' PageDetails
 * lists, and changes to ColorSpaceInfos set or clear each item's PageDetail back-reference. Both
 * fixups are suppressed while the data contract serializer populates the object, as signalled by
 * the OnDeserializing and OnDeserialized callbacks. Value equality, equalization, Id fixing and
 * graph traversal descend into the error and the colour entries, but not into the parent
 * FileDetail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    [KnownType(typeof(LantavoFontContainingPageDetail))]
    [KnownType(typeof(LantavoPostscriptPageDetail))]
    [KnownType(typeof(LantavoPdfPageDetail))]
    [KnownType(typeof(LantavoDwfPageDetail))]
    [KnownType(typeof(LantavoHpglPageDetail))]
    [KnownType(typeof(LantavoRasterPageDetail))]
    [KnownType(typeof(LantavoFileDetail))]
    [KnownType(typeof(LantavoColorSpaceInfo))]
    [KnownType(typeof(LantavoPageGraphicsEngineError))]
    public abstract partial class LantavoPageDetail : INotifyPropertyChanged,
        ILantavoJobDefinitionEntity<LantavoPageDetail>, ILantavoValueEquatable<LantavoPageDetail>,
        ILantavoValueEqualizable<LantavoPageDetail>
    {
        /// <summary>
        /// Assigned from LantavoIdGenerator at construction. FixTemporaryIdsOnObjectGraph treats
        /// values of zero or below as temporary and replaces them.
        /// </summary>
        private long _id;
        private int _pageIndex;
        private string _title;
        private LantavoColorMode _colorMode;
        private int _copies;
        private int _coverage;
        private LantavoCorner _legendLocation;
        private string _previewImageFile;
        private string _scanPassCache;
        /// <summary>
        /// _size and _inkedArea are created in the constructor and updated in place by Merge and
        /// ValueEqualizeTo, which therefore need them non-null.
        /// </summary>
        private LantavoMillimeterSize _size;
        private LantavoMillimeterRectangle _inkedArea;
        private LantavoFileDetail _fileDetail;
        private LantavoTrackableCollection<LantavoColorSpaceInfo> _colorSpaceInfos;
        private LantavoPageGraphicsEngineError _pageGraphicsEngineError;

        /// <summary>
        /// Relative size of the inked area rectangle.
        /// IF the size is <= 0 OR if the size is null,
        /// then the returned inked area rectangle is empty.
        /// IF the position or the size of the inked area rectangle is null,
        /// then (0,0,1,1) is returned.
        /// </summary>
        public LantavoRelativeRectangle InkedAreaRelative
        {
            get
            {
                // The negated comparison also sends a NaN area to the empty result.
                if (Size == null || !(Size.Area > 0))
                    return new LantavoRelativeRectangle();
                if (InkedArea?.Position == null || InkedArea?.Size == null)
                    return new LantavoRelativeRectangle(0, 0, 1, 1);
                // Example: Size 200 x 100 and an inked area at (20, 10) sized 100 x 50 give left
                // 0.1, top 0.1, right 0.6 and bottom 0.6, so the result is (0.1, 0.1, 0.5, 0.5).
                double left = InkedArea.Position.Left / Size.Width;
                double top = InkedArea.Position.Top / Size.Height;
                double right = (InkedArea.Position.Left + InkedArea.Size.Width) / Size.Width;
                double bottom = (InkedArea.Position.Top + InkedArea.Size.Height) / Size.Height;
                return new LantavoRelativeRectangle(left, top, right - left, bottom - top);
            }
        }

        /// <summary>
        /// Merges all simple properties (no nav., no ext.prop.) from other into this instance!
        /// </summary>
        public virtual void Merge(LantavoPageDetail other)
        {
            // Id, FileDetail, ColorSpaceInfos and PageGraphicsEngineError are left untouched. Size
            // and InkedArea are copied into the existing objects, so this page must hold both, and
            // a null other.Size makes CopyContent throw ArgumentNullException.
            if (other == null) throw new ArgumentNullException("other");
            this.PageIndex = other.PageIndex;
            this.Title = other.Title;
            this.ScanPassCache = other.ScanPassCache;
            this.ColorMode = other.ColorMode;
            this.Copies = other.Copies;
            this.Coverage = other.Coverage;
            this.LegendLocation = other.LegendLocation;
            this.PreviewImageFile = other.PreviewImageFile;
            this.Size.CopyContent(other.Size);
            this.InkedArea.CopyContent(other.InkedArea);
        }

        public void ExecuteWithoutParent(Action<LantavoPageDetail, int> action)
        {
            // A null action returns without touching the parent list.
            if (action == null)
                return;
            LantavoTrackableCollection<LantavoPageDetail> pageDetails = this.FileDetail?.PageDetails;
            // -1 means there is no parent, or the page is not in the parent's list. In that case
            // the action runs with the page left where it is.
            int pageIndex = pageDetails?.IndexOf(this) ?? -1;
            if (pageIndex >= 0)
            {
                pageDetails.Remove(this);
                action(this, pageIndex);
                // Reinsertion at the remembered index restores page order. If the action throws,
                // this line is not reached and the page stays out of the list.
                pageDetails.Insert(pageIndex, this);
            }
            else
            {
                action(this, pageIndex);
            }
        }

        public LantavoPageDetail DeepCloneWithoutParent()
        {
            // Taking the page out of its parent's PageDetails clears FileDetail, which keeps
            // DeepClone from reaching the parent; the page is put back at the same index.
            LantavoPageDetail fileDetailCopy = null;
            ExecuteWithoutParent((page, index) => fileDetailCopy = LantavoNewTools.DeepClone(page));

            return fileDetailCopy;
        }


    }

    // Partial class containing initialization code and C# navigation property code
    public partial class LantavoPageDetail
    {
        public LantavoPageDetail()
        {
            // The owned objects are created before any caller can reach them, and the colour
            // collection is hooked before any item can be added.
            this._size = new LantavoMillimeterSize();
            this._inkedArea = new LantavoMillimeterRectangle();
            _colorSpaceInfos = new LantavoTrackableCollection<LantavoColorSpaceInfo>();
            _colorSpaceInfos.CollectionChanged += FixupOnColorSpaceInfosCollectionChanged;
            this._id = LantavoIdGenerator.GenerateNewInt64<LantavoPageDetail>();
            AdditionalLantavoPageDetailInitialization();
        }

        /// <summary>
        /// PreviewImageFile is left null, while Title and ScanPassCache start as empty strings.
        /// This matters to ValueEquals, where null and empty differ.
        /// </summary>
        private void AdditionalLantavoPageDetailInitialization()
        {
            _title = string.Empty;
            _scanPassCache = string.Empty;
        }
        #region General navigation properties

        /// <summary>
        /// Each scalar setter stores the value and raises PropertyChanged only when it differs.
        /// Strings compare by value, so assigning an equal string raises nothing.
        /// </summary>
        [DataMember]
        public long Id
        {
            get { return this._id; }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    RaisePropertyChanged(nameof(Id));
                }
            }
        }

        [DataMember]
        public int PageIndex
        {
            get { return this._pageIndex; }
            set
            {
                if (this._pageIndex != value)
                {
                    this._pageIndex = value;
                    RaisePropertyChanged(nameof(PageIndex));
                }
            }
        }

        [DataMember]
        public string Title
        {
            get { return this._title; }
            set
            {
                if (this._title != value)
                {
                    this._title = value;
                    RaisePropertyChanged(nameof(Title));
                }
            }
        }

        [DataMember]
        public LantavoColorMode ColorMode
        {
            get { return this._colorMode; }
            set
            {
                if (this._colorMode != value)
                {
                    this._colorMode = value;
                    RaisePropertyChanged(nameof(ColorMode));
                }
            }
        }

        [DataMember]
        public int Copies
        {
            get { return this._copies; }
            set
            {
                if (this._copies != value)
                {
                    this._copies = value;
                    RaisePropertyChanged(nameof(Copies));
                }
            }
        }

        [DataMember]
        public int Coverage
        {
            get { return this._coverage; }
            set
            {
                if (this._coverage != value)
                {
                    this._coverage = value;
                    RaisePropertyChanged(nameof(Coverage));
                }
            }
        }

        [DataMember]
        public LantavoCorner LegendLocation
        {
            get { return this._legendLocation; }
            set
            {
                if (this._legendLocation != value)
                {
                    this._legendLocation = value;
                    RaisePropertyChanged(nameof(LegendLocation));
                }
            }
        }

        [DataMember]
        public string PreviewImageFile
        {
            get { return this._previewImageFile; }
            set
            {
                if (this._previewImageFile != value)
                {
                    this._previewImageFile = value;
                    RaisePropertyChanged(nameof(PreviewImageFile));
                }
            }
        }

        [DataMember]
        public string ScanPassCache
        {
            get { return this._scanPassCache; }
            set
            {
                if (this._scanPassCache != value)
                {
                    this._scanPassCache = value;
                    RaisePropertyChanged(nameof(ScanPassCache));
                }
            }
        }

        [DataMember]
        public LantavoMillimeterSize Size
        {
            get { return this._size; }
            set
            {
                if (this._size != value)
                {
                    this._size = value;
                    RaisePropertyChanged(nameof(Size));
                }
            }
        }

        [DataMember]
        public LantavoMillimeterRectangle InkedArea
        {
            get { return this._inkedArea; }
            set
            {
                if (this._inkedArea != value)
                {
                    this._inkedArea = value;
                    RaisePropertyChanged(nameof(InkedArea));
                }
            }
        }

        [DataMember]
        public LantavoFileDetail FileDetail
        {
            get { return this._fileDetail; }
            set
            {
                if (this._fileDetail != value)
                {
                    // The new value is stored before the fixup runs, so FixupFileDetail reads the
                    // new parent from FileDetail and gets the old one as previousValue. The event
                    // is raised after both lists are updated.
                    var previousValue = this._fileDetail;
                    this._fileDetail = value;
                    FixupFileDetail(previousValue);
                    RaisePropertyChanged(nameof(FileDetail));
                }
            }
        }

        [DataMember]
        public LantavoTrackableCollection<LantavoColorSpaceInfo> ColorSpaceInfos
        {
            get
            {
                // The data contract serializer does not run constructors, so the field can be null
                // on a deserialized instance. It is created and hooked here on first read.
                if (_colorSpaceInfos == null)
                {
                    _colorSpaceInfos = new LantavoTrackableCollection<LantavoColorSpaceInfo>();
                    _colorSpaceInfos.CollectionChanged += FixupOnColorSpaceInfosCollectionChanged;
                }
                return _colorSpaceInfos;
            }
            set
            {
                // Items already in the assigned collection keep their current PageDetail, because
                // back-links are set only from CollectionChanged events.
                if (value == null) throw new ArgumentNullException("value");
                if (this._colorSpaceInfos != value)
                {
                    if (this._colorSpaceInfos != null)
                    {
                        _colorSpaceInfos.CollectionChanged -= FixupOnColorSpaceInfosCollectionChanged;
                    }
                    this._colorSpaceInfos = value;
                    if (_colorSpaceInfos != null)
                    {
                        _colorSpaceInfos.CollectionChanged += FixupOnColorSpaceInfosCollectionChanged;
                    }
                    RaisePropertyChanged("ColorSpaceInfos");
                }
            }
        }

        [DataMember]
        public LantavoPageGraphicsEngineError PageGraphicsEngineError
        {
            get { return this._pageGraphicsEngineError; }
            set
            {
                if (this._pageGraphicsEngineError != value)
                {
                    var previousValue = this._pageGraphicsEngineError;
                    this._pageGraphicsEngineError = value;
                    FixupPageGraphicsEngineError(previousValue);
                    RaisePropertyChanged(nameof(PageGraphicsEngineError));
                }
            }
        }

        #endregion General navigation properties

        #region Associations & Navigation Properties

        private void FixupFileDetail(LantavoFileDetail previousValue)
        {
            // During deserialization the link is stored as read, and neither parent list is
            // modified.
            if (IsDeserializing)
            {
                return;
            }

            // Both Contains checks make the fixup idempotent: the page is removed from the old
            // parent only if present and added to the new one only if missing, so it never appears
            // twice.
            if (previousValue != null && previousValue.PageDetails.Contains(this))
            {
                previousValue.PageDetails.Remove(this);
            }

            if (FileDetail != null)
            {
                if (!FileDetail.PageDetails.Contains(this))
                {
                    FileDetail.PageDetails.Add(this);
                }
            }
        }

        private void FixupPageGraphicsEngineError(LantavoPageGraphicsEngineError previousValue)
        {
        }

        private void FixupOnColorSpaceInfosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }

            // Move only reorders the collection, so the back-links stay as they are.
            if (e == null || e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }

            if (e.NewItems != null)
            {
                // Added items are pointed at this page without regard to their previous owner.
                foreach (LantavoColorSpaceInfo item in e.NewItems)
                {
                    item.PageDetail = this;
                }
            }
            if (e.OldItems != null)
            {
                foreach (LantavoColorSpaceInfo os in e.OldItems)
                {
                    // An old item is detached only if it still points here and is not also among
                    // the new items, so replacing an item with itself keeps its link.
                    if (os.PageDetail == this && (e.NewItems == null || !e.NewItems.Contains(os)))
                    {
                        os.PageDetail = null;
                    }
                }
            }
        }

        #endregion Associations & Navigation Properties
    }
    public partial class LantavoPageDetail
    {
        /// <summary>
        /// An Id of zero or below is replaced with a generated one. The error and every colour
        /// entry then run their own fixing.
        /// </summary>
        public virtual void FixTemporaryIdsOnObjectGraph()
        {
            if (this.Id <= 0)
            {
                this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoPageDetail>();
            }

            if (this.PageGraphicsEngineError != null)
            {
                this.PageGraphicsEngineError.FixTemporaryIdsOnObjectGraph();
            }

            this.ColorSpaceInfos.CallOnItems(item =>
            {
                item.FixTemporaryIdsOnObjectGraph();
            });
        }

        /// <summary>
        /// Treats two pages as equal exactly when their Ids match, whatever their content.
        /// </summary>
        public static readonly IEqualityComparer<LantavoPageDetail> IdComparer = new LantavoTransformationComparer<LantavoPageDetail, long>(x => x.Id);

        /// <summary>
        /// FileDetail is not compared, so equality never walks up to the parent. ignoreId skips
        /// only this page's Id check and is passed down to nested objects. Strings compare
        /// ordinally, so a null Title differs from an empty one.
        /// </summary>
        public virtual bool ValueEquals(LantavoPageDetail other, bool ignoreId)
        {
            if (other == null) return false;
            if (other == this) return true;
            if (other.GetType() != this.GetType()) return false;
            if (!ignoreId && this.Id != other.Id) return false;
            if (this.PageIndex != other.PageIndex) return false;
            if (this.Title != other.Title) return false;
            if (this.ColorMode != other.ColorMode) return false;
            if (this.Copies != other.Copies) return false;
            if (this.Coverage != other.Coverage) return false;
            if (this.LegendLocation != other.LegendLocation) return false;
            if (this.PreviewImageFile != other.PreviewImageFile) return false;
            if (this.ScanPassCache != other.ScanPassCache) return false;
            if (!(this.Size == null ? other.Size == null : this.Size.ValueEquals(other.Size, ignoreId))) return false;
            if (!(this.InkedArea == null ? other.InkedArea == null : this.InkedArea.ValueEquals(other.InkedArea, ignoreId))) return false;
            if (!(this.PageGraphicsEngineError == null ? other.PageGraphicsEngineError == null : this.PageGraphicsEngineError.ValueEquals(other.PageGraphicsEngineError, ignoreId))) return false;

            if (!(this.ColorSpaceInfos == null ? other.ColorSpaceInfos == null : LantavoEqualityTools.ValueEqualsItemWise(this.ColorSpaceInfos, other.ColorSpaceInfos, ignoreId))) return false;
            return true;
        }

        public virtual void ValueEqualizeTo(LantavoPageDetail other, Action<object> actionWhenRemoved)
        {
            // Id and FileDetail are not copied, so this page keeps its identity and parent. Size
            // and InkedArea are updated in place and must be non-null on both sides.
            if (other == null) throw new ArgumentNullException("other");
            this.PageIndex = other.PageIndex;
            this.Title = other.Title;
            this.ColorMode = other.ColorMode;
            this.Copies = other.Copies;
            this.Coverage = other.Coverage;
            this.LegendLocation = other.LegendLocation;
            this.PreviewImageFile = other.PreviewImageFile;
            this.ScanPassCache = other.ScanPassCache;
            this.Size.ValueEqualizeTo(other.Size, null);
            this.InkedArea.ValueEqualizeTo(other.InkedArea, null);
            // GetValueEqualized resolves the error and UpdateFrom reconciles the colour entries,
            // and both receive actionWhenRemoved. Colour entries are paired by
            // LantavoColorSpaceInfo.IdComparer, and each pair is equalized through the lambda,
            // which passes actionWhenRemoved on.
            this.PageGraphicsEngineError = LantavoEqualityTools.GetValueEqualized<LantavoPageGraphicsEngineError>(
                this.PageGraphicsEngineError, other.PageGraphicsEngineError, LantavoSetupStringData.IdComparer, actionWhenRemoved);
            this.ColorSpaceInfos.UpdateFrom(
                other.ColorSpaceInfos, LantavoColorSpaceInfo.IdComparer,
                (x, y) => x.ValueEqualizeTo(y, actionWhenRemoved),
                null, actionWhenRemoved, null);
        }

        public virtual void CallOnObjectGraph(
            Action<ILantavoJobDefinitionEntity> initialAction,
            Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction,
            Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            // An excluded page is skipped with its whole subtree, including finalAction.
            if ((exclusion?.Invoke(this) == true))
                return;
            // Order for each node: initialAction on this page, then parentAction with the page and
            // its FileDetail (which may be null), then the error's subgraph, then each colour
            // entry's subgraph, and finally finalAction.
            initialAction?.Invoke(this);
            parentAction?.Invoke(this, this.FileDetail);
            this.PageGraphicsEngineError?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            this.ColorSpaceInfos.CallOnItems(item =>
            {
                item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            });
            finalAction?.Invoke(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks. While
        /// it is true, both fixups return early.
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
        /// These strings must match the property names literally. Renaming FileDetail,
        /// ColorSpaceInfos or PageGraphicsEngineError requires updating them.
        /// </summary>
        public static string ParentNavigationPropertyNameStatic { get; } = "FileDetail";
        public virtual string ParentNavigationPropertyName
        {
            get { return ParentNavigationPropertyNameStatic; }
        }

        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } =
            new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError" };
        /// <summary>
        /// Both variants return the same list here. They are virtual so derived page types can
        /// differ.
        /// </summary>
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }
        public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }

        /// <summary>
        /// The paths add the nested SetupStringKeyValues reached through the error. The reduced
        /// list keeps that nested path but drops the bare PageGraphicsEngineError entry.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } =
            new List<string>
            {
                "ColorSpaceInfos", "PageGraphicsEngineError", "PageGraphicsEngineError.SetupStringKeyValues"
            };
        public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
        {
            get { return NonParentNavigationPropertyPathsStatic; }
        }

        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } =
            new List<string>
            {
                "ColorSpaceInfos", "PageGraphicsEngineError.SetupStringKeyValues"
            };
        public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
        {
            get { return NonParentNavigationPropertyPathsReducedStatic; }
        }
    }
}
