/*
 * Holds the description of one file in a job definition: its size, pool file name and timestamp,
 * type, page count, fingerprint, uploader and image format, plus a collection of per-page details
 * and an optional graphics engine error. Every setter stores only a changed value and then raises
 * PropertyChanged with the property's name. Adding pages to PageDetails sets each page's
 * FileDetail back to this instance, and removing them clears that link, except while
 * deserialization is in progress. FixTemporaryIdsOnObjectGraph and CallOnObjectGraph visit the
 * error and then each page, while ValueEquals and ValueEqualizeTo compare or copy content property
 * by property.
 */
namespace De.Lantavo.Common.Model {
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.ComponentModel;

  using System.Runtime.Serialization;
  #region LANTAVO

  using De.Lantavo.Common;

  #endregion // LANTAVO
  #region T4Reference

  #endregion // T4Reference

  #region T4RawSource


  #endregion // T4RawSource





  /// <summary>
  /// LantavoFileDetail
  ///
  /// </summary>
  [DataContract(IsReference=true)]
  [KnownType(typeof(LantavoPageDetail))]
  [KnownType(typeof(LantavoFileGraphicsEngineError))]
  #region Class

  #endregion // Class

  public class LantavoFileDetail : INotifyPropertyChanged, ILantavoJobDefinitionEntity<LantavoFileDetail>
  {
    #region Constants

    /// <summary>
    /// The name of the <see cref="DownloadFilePath"/> property.
    /// </summary>
    public const string DownloadFilePathPropertyName = "DownloadFilePath";

    /// <summary>
    /// The name of the <see cref="DownloadingSourceFile"/> property.
    /// </summary>
    public const string DownloadingSourceFilePropertyName = "DownloadingSourceFile";
    #endregion

    #region Attributes

    /// <summary>
    /// Stores the download file path.
    /// Default: String.Empty
    /// </summary>
    string _downloadFilePath = String.Empty;

    /// <summary>
    /// Returns the download file path.
    /// </summary>
    public string DownloadFilePath
    {
      // DownloadFilePath and DownloadingSourceFile carry no DataMember attribute, so under the
      // data contract they are not serialized, and ValueEquals and ValueEqualizeTo also leave them
      // out.
      get
      {
        return _downloadFilePath;
      }
      set
      {
        // Returning early on an unchanged value keeps PropertyChanged from firing for assignments
        // that change nothing; every simple setter in this class uses the same guard.
        if (_downloadFilePath == value)
        {
          return;
        }

        _downloadFilePath = value;
        RaisePropertyChanged(DownloadFilePathPropertyName);
      }
    }

    /// <summary>
    /// Stores the downloadingsourcefile.
    /// Default: false
    /// </summary>
    bool _downloadingSourceFile;

    /// <summary>
    /// Returns the downloadingsourcefile.
    /// </summary>
    public bool DownloadingSourceFile
    {
      get
      {
        return _downloadingSourceFile;
      }
      set
      {
        if (_downloadingSourceFile == value)
        {
          return;
        }

        _downloadingSourceFile = value;
        RaisePropertyChanged(DownloadingSourceFilePropertyName);
      }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of LantavoFileDetail.
    /// </summary>
    public LantavoFileDetail()
    {
      // The collection is created and subscribed before any page can be added, so pages added
      // right after construction already get their FileDetail back-reference.
      _pageDetails = new LantavoTrackableCollection<LantavoPageDetail>();
      _pageDetails.CollectionChanged += FixupOnPageDetailsCollectionChanged;
      // Each new instance gets a generated Id at once; FixTemporaryIdsOnObjectGraph later replaces
      // only Ids that are zero or negative.
      _id = LantavoIdGenerator.GenerateNewInt64<LantavoFileDetail>();
      AdditionalLantavoFileDetailInitialization();
    }

    private void AdditionalLantavoFileDetailInitialization()
    {
      // OriginalFileName starts as an empty string, while the other string fields,
      // FilePoolFileName and FileFingerprint, start as null.
      _originalFileName = string.Empty;
    }

    #endregion

    private long _id;
    private long _fileSizeInBytes;
    private string _filePoolFileName;
    private DateTime _filePoolFileLastModified;
    private LantavoFileType _fileType;
    private int _totalNumberOfPages;
    private string _fileFingerprint;
    private bool _isLocal;
    private Guid _uploaderClientId;
    private string _originalFileName;
    private LantavoImageDataFormat _imageDataFormat;
    private LantavoTrackableCollection<LantavoPageDetail> _pageDetails;
    private LantavoFileGraphicsEngineError _fileGraphicsEngineError;
    
    [DataMember]
    public long Id
    {
      get
      {
        return _id;
      }
      // Id is settable, so deserialization or a caller can overwrite the generated value,
      // including with zero or a negative number that FixTemporaryIdsOnObjectGraph will later
      // replace.
      set
      {
        if (_id == value)
        {
          return;  
        }
        _id = value;
        RaisePropertyChanged("Id");
      }
    }

    [DataMember]
    public long FileSizeInBytes
    {
      get
      {
        return _fileSizeInBytes;
      }
      set
      {
        if (_fileSizeInBytes == value)
        {
          return;  
        }
        _fileSizeInBytes = value;
        RaisePropertyChanged("FileSizeInBytes");
      }
    }

    [DataMember]
    public string FilePoolFileName
    {
      get
      {
        return _filePoolFileName;
      }
      set
      {
        if (_filePoolFileName == value)
        {
          return;  
        }
        _filePoolFileName = value;
        RaisePropertyChanged("FilePoolFileName");
      }
    }

    [DataMember]
    public DateTime FilePoolFileLastModified
    {
      get
      {
        return _filePoolFileLastModified;
      }
      set
      {
        if (_filePoolFileLastModified == value)
        {
          return;  
        }
        _filePoolFileLastModified = value;
        RaisePropertyChanged("FilePoolFileLastModified");
      }
    }

    [DataMember]
    public LantavoFileType FileType
    {
      get
      {
        return _fileType;
      }
      set
      {
        if (_fileType == value)
        {
          return;  
        }
        _fileType = value;
        RaisePropertyChanged("FileType");
      }
    }

    [DataMember]
    public int TotalNumberOfPages
    {
      get
      {
        return _totalNumberOfPages;
      }
      set
      {
        if (_totalNumberOfPages == value)
        {
          return;  
        }
        _totalNumberOfPages = value;
        RaisePropertyChanged("TotalNumberOfPages");
      }
    }

    [DataMember]
    public string FileFingerprint
    {
      get
      {
        return _fileFingerprint;
      }
      set
      {
        if (_fileFingerprint == value)
        {
          return;  
        }
        _fileFingerprint = value;
        RaisePropertyChanged("FileFingerprint");
      }
    }

    [DataMember]
    public bool IsLocal
    {
      get
      {
        return _isLocal;
      }
      set
      {
        if (_isLocal == value)
        {
          return;  
        }
        _isLocal = value;
        RaisePropertyChanged("IsLocal");
      }
    }

    [DataMember]
    public Guid UploaderClientId
    {
      get
      {
        return _uploaderClientId;
      }
      set
      {
        if (_uploaderClientId == value)
        {
          return;  
        }
        _uploaderClientId = value;
        RaisePropertyChanged("UploaderClientId");
      }
    }

    [DataMember]
    public string OriginalFileName
    {
      get
      {
        return _originalFileName;
      }
      set
      {
        if (_originalFileName == value)
        {
          return;  
        }
        _originalFileName = value;
        RaisePropertyChanged("OriginalFileName");
      }
    }

    [DataMember]
    public LantavoImageDataFormat ImageDataFormat
    {
      get
      {
        return _imageDataFormat;
      }
      set
      {
        if (_imageDataFormat == value)
        {
          return;  
        }
        _imageDataFormat = value;
        RaisePropertyChanged("ImageDataFormat");
      }
    }

    [DataMember]
    public LantavoTrackableCollection<LantavoPageDetail> PageDetails
    {
      get {
        // The lazy creation covers an instance whose constructor did not run, as with data
        // contract deserialization, and subscribes the same fixup handler the constructor does.
        if (_pageDetails == null)
        {
          _pageDetails = new LantavoTrackableCollection<LantavoPageDetail>();
          _pageDetails.CollectionChanged += FixupOnPageDetailsCollectionChanged;
        }
        return _pageDetails;
      }
      set {
        // A null collection is rejected, so this setter never leaves the field null.
        if (value == null)
        {
          throw new ArgumentNullException("value");
        } 
        if (!ReferenceEquals(_pageDetails, value))
        {
          // The handler is detached from the old collection so its later changes no longer
          // reassign FileDetail. Pages already inside the new collection are not reparented by
          // this setter; only later changes to it trigger the fixup.
          if (_pageDetails != null)
          {
            _pageDetails.CollectionChanged -= FixupOnPageDetailsCollectionChanged;
          }
          _pageDetails = value;
        if (_pageDetails != null)
        {
            _pageDetails.CollectionChanged += FixupOnPageDetailsCollectionChanged;
        }
          RaisePropertyChanged("PageDetails");
        }
      }
    }

    [DataMember]
    public LantavoFileGraphicsEngineError FileGraphicsEngineError
    {
      get {
        return _fileGraphicsEngineError;
      }
      set {
        // Identity, not value, decides whether this counts as a change;
        // FixupFileGraphicsEngineError has an empty body, so the setter only stores the reference
        // and notifies.
        if (!ReferenceEquals(_fileGraphicsEngineError, value))
        {
            var previousValue = _fileGraphicsEngineError;
            _fileGraphicsEngineError = value;
            FixupFileGraphicsEngineError(previousValue);
        RaisePropertyChanged("FileGraphicsEngineError");
      }
    }
    }

    #region Association Fixup

    private void FixupFileGraphicsEngineError(LantavoFileGraphicsEngineError previousValue)
    {
    }

    #pragma warning disable 219

    private void FixupOnPageDetailsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // While IsDeserializing is set by OnDeserializingMethod, changes to the collection leave the
      // pages' FileDetail untouched.
      if (IsDeserializing)
      {
        return;
      }

      // A Move keeps the same items in the collection, so no back-reference needs to change.
      if (e == null || e.Action == NotifyCollectionChangedAction.Move)
      {
        return;
      }

      if (e.NewItems != null)
      {
        // Each added page is pointed at this instance, even if it previously referred to another
        // file detail.
        foreach (LantavoPageDetail item in e.NewItems)
        {
          item.FileDetail = this;
        }
      }

      if (e.OldItems != null)
      {
        foreach (LantavoPageDetail item in e.OldItems)
        {
          // A Replace that puts the same page back lists it in both NewItems and OldItems; the
          // Contains check keeps the link just set above instead of clearing it. A removed page
          // whose FileDetail already points elsewhere is also left alone.
          if (ReferenceEquals(item.FileDetail, this) && (e.NewItems == null || !e.NewItems.Contains(item)))
          {
            item.FileDetail = null;
          }
        }
      }
    }

    #pragma warning restore 219

    #endregion

    #region TemporaryObjects and E-Tags

    /// <inheritdoc />
    public virtual void FixTemporaryIdsOnObjectGraph()
    {
      // Zero or negative Ids count as temporary and are replaced, while positive ones are kept;
      // for example Id -3 becomes a freshly generated value and Id 17 stays 17.
      if (Id <= 0)
      {
        Id = LantavoIdGenerator.GenerateNewInt64<LantavoFileDetail>();
      }

      // The error, when present, and then each page get the same call in turn.
      FileGraphicsEngineError?.FixTemporaryIdsOnObjectGraph();
      PageDetails.CallOnItems(item => item.FixTemporaryIdsOnObjectGraph());
    }
    #endregion

    #region Equality

    /// <summary>
    /// The comparer expression.
    /// </summary>
    public static readonly IEqualityComparer<LantavoFileDetail> IdComparer = new LantavoTransformationComparer<LantavoFileDetail, long>(
                  (LantavoFileDetail x) => x.Id);

    /// <inheritdoc />
    public virtual bool ValueEquals(LantavoFileDetail other, bool ignoreId)
    {
      if (other == null)
      {
        return false;
      }

      if (ReferenceEquals(other, this))
      {
        return true;
      }

      // Exact runtime types must match, so a derived instance never equals a base instance even
      // with identical values.
      if (other.GetType() != GetType())
      {
        return false;
      }

      // With ignoreId true, two details that differ only in Id compare equal, for example Ids 5
      // and 9 with the same content.
      if (!ignoreId && Id != other.Id)
      {
        return false;
      }

      if (FileSizeInBytes != other.FileSizeInBytes)
      {
        return false;
      }

      if (FilePoolFileName != other.FilePoolFileName)
      {
        return false;
      }

      if (FilePoolFileLastModified != other.FilePoolFileLastModified)
      {
        return false;
      }

      if (FileType != other.FileType)
      {
        return false;
      }

      if (TotalNumberOfPages != other.TotalNumberOfPages)
      {
        return false;
      }

      if (FileFingerprint != other.FileFingerprint)
      {
        return false;
      }

      if (IsLocal != other.IsLocal)
      {
        return false;
      }

      if (UploaderClientId != other.UploaderClientId)
      {
        return false;
      }

      if (OriginalFileName != other.OriginalFileName)
      {
        return false;
      }

      if (ImageDataFormat != other.ImageDataFormat)
      {
        return false;
      }

      // The error comparison passes ignoreId down; a null error on this side matches only a null
      // error on the other side.
      if (FileGraphicsEngineError != null ? !FileGraphicsEngineError.ValueEquals(other.FileGraphicsEngineError, ignoreId) : other.FileGraphicsEngineError != null)
      {
        return false;
      }
      // Pages are compared through LantavoEqualityTools.ValueEqualsItemWise with the same
      // ignoreId.
      if (PageDetails != null ? !LantavoEqualityTools.ValueEqualsItemWise<LantavoPageDetail>(PageDetails, other.PageDetails, ignoreId) : other.PageDetails != null)
      {
        return false;
      }
      return true;
    }

    /// <inheritdoc />
    public void ValueEqualizeTo(LantavoFileDetail other, Action<object> actionWhenRemoved)
    {
      // Id is not copied, so this instance keeps its identity while taking on the other's content;
      // the setters raise PropertyChanged only for values that actually change.
      if (other == null) throw new ArgumentNullException("other");

      FileSizeInBytes = other.FileSizeInBytes;

      FilePoolFileName = other.FilePoolFileName;

      FilePoolFileLastModified = other.FilePoolFileLastModified;

      FileType = other.FileType;

      TotalNumberOfPages = other.TotalNumberOfPages;

      FileFingerprint = other.FileFingerprint;

      IsLocal = other.IsLocal;

      UploaderClientId = other.UploaderClientId;

      OriginalFileName = other.OriginalFileName;

      ImageDataFormat = other.ImageDataFormat;

      FileGraphicsEngineError = LantavoEqualityTools.GetValueEqualized<LantavoFileGraphicsEngineError>(FileGraphicsEngineError, other.FileGraphicsEngineError, LantavoSetupStringData.IdComparer, actionWhenRemoved);

      // Pages are paired by Id through LantavoPageDetail.IdComparer. Each pair is equalized
      // recursively with the same removal callback.
      PageDetails.UpdateFrom<LantavoPageDetail>(other.PageDetails, LantavoPageDetail.IdComparer, (x, y) =>
      {
        x.ValueEqualizeTo(y, actionWhenRemoved);
      }, null, actionWhenRemoved, null);
    }

    #endregion

    #region LantavoObjectGraph

    /// <inheritdoc />
    public virtual void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
    {
      // An excluded node is skipped together with everything below it, since neither the actions
      // nor the children are visited.
      if (exclusion?.Invoke(this) == true)
      {
        return;
      }

      // initialAction runs on this node before its children and finalAction after them, giving a
      // pre-order and post-order walk in which the error is visited before the pages.
      initialAction?.Invoke(this);
      FileGraphicsEngineError?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
      PageDetails.CallOnItems(item => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));
      finalAction?.Invoke(this);
    }
    #endregion

    #region NonParentNavigations
    /// <inheritdoc />
    public static string ParentNavigationPropertyNameStatic { get; } = null;

    /// <inheritdoc />
    public virtual string ParentNavigationPropertyName
    {
      get 
      { 
        // Returns null because ParentNavigationPropertyNameStatic is null, so this entity names no
        // parent navigation property.
        return ParentNavigationPropertyNameStatic;
      }
    }

    /// <inheritdoc />
    public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>{"PageDetails", "FileGraphicsEngineError" };

    /// <inheritdoc />
    public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
    {
      get 
      { 
        // The with and without FileDetail variants return the same list, the two navigations
        // PageDetails and FileGraphicsEngineError.
        return NonParentNavigationPropertyNamesStatic;
      }
    }

    /// <inheritdoc />
    public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
    {
      get 
      { 
        return NonParentNavigationPropertyNamesStatic;
      }
    }

    /// <inheritdoc />
    public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>{"PageDetails", "PageDetails.ColorSpaceInfos", "PageDetails.PageGraphicsEngineError", "PageDetails.PageGraphicsEngineError.SetupStringKeyValues", "FileGraphicsEngineError", "FileGraphicsEngineError.SetupStringKeyValues" };

    /// <inheritdoc />
    public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths
    {
      get 
      { 
        // Paths are dotted navigation chains starting at this entity, each prefix listed before
        // its extensions.
        return NonParentNavigationPropertyPathsStatic;
      }
    }

    /// <inheritdoc />
    public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>{"PageDetails.ColorSpaceInfos", "PageDetails.PageGraphicsEngineError.SetupStringKeyValues", "FileGraphicsEngineError.SetupStringKeyValues" };

    /// <inheritdoc />
    public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
    {
      get 
      { 
        // The reduced list keeps only paths that are not a prefix of another path: PageDetails is
        // dropped because PageDetails.ColorSpaceInfos extends it, and FileGraphicsEngineError
        // because FileGraphicsEngineError.SetupStringKeyValues does.
        return NonParentNavigationPropertyPathsReducedStatic;
      }
    }
    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string propertyName)
    {
      // Every setter routes through here with its property name; LantavoNewToolsPortable.Raise
      // receives the current handler and this instance as the sender.
      LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    #region Deserializing

    /// <summary>
    /// The setter is private, so only the two serialization callbacks below change this flag.
    /// </summary>
    protected bool IsDeserializing { get; private set; }

    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
      // Set before the members are assigned, so pages added during deserialization bypass the
      // fixup handler.
      IsDeserializing = true;
    }

    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
      // Cleared once the object is complete, after which collection changes fix up back-references
      // again.
      IsDeserializing = false;
    }

    #endregion Deserializing
  }
}
