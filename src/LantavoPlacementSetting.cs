/*
 * Holds how a page is placed: a placement mode, roll and page anchors, a page-size id and
 * orientation, a crop flag, and nested millimeter offset, border and size objects, raising
 * PropertyChanged only when a property really changes. The parameterless constructor creates the
 * nested objects and sets defaults, and Initialize and Reset then overwrite parts of that state
 * for their callers. ValueEquals and CopyContent handle every field, while ContentEquals,
 * ApplyContent and TraceValues look only at the fields that belong to the current mode.
 * CopyContent and ValueEqualizeTo work through the nested objects already held, whereas
 * ApplyContent in ADVANCED mode replaces PageSize with a new copy.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;
using System.ComponentModel;

namespace De.Lantavo.Common.Model
{
  /// <summary>
  /// Represents page placement information (PlacementMode, Offset, PageSize etc.)
  /// </summary>
  [DataContract(IsReference = true)]
  public class LantavoPlacementSetting : INotifyPropertyChanged, ILantavoValueEquatable<LantavoPlacementSetting>, ILantavoValueEqualizable<LantavoPlacementSetting>
  {
    #region Constructors
    /// <summary>
    /// The nested objects are created before the defaults are set, because Initialize, CopyContent,
    /// ValueEqualizeTo and the copy constructor dereference Offset, Border and PageSize without
    /// null checks.
    /// </summary>
    public LantavoPlacementSetting()
    {
      _offset = new LantavoMillimeterOffset();
      _border = new LantavoMillimeterBorder();
      _pageSize = new LantavoMillimeterSize();

      // These defaults differ from the ones Initialize sets: page anchor TOP, roll anchor
      // LEFT_BOTTOM, page-size id 0 and cropping off, against CENTER, LEFT_TOP, the given id and
      // cropping on.
      AdditionalLantavoPlacementSettingInitialization();
    }

    /// <summary>
    /// To be called before adding to device config...
    /// </summary>
    /// <param name="pageSizeId"></param>
    public void Initialize(int pageSizeId)
    {
      // Sets fixed values for mode, anchors and orientation and stores the given id. PageSize
      // itself is left untouched.
      PlacementMode = LantavoPlacementMode.STANDARD;
      AnchorRoll = LantavoAnchorRoll.ANCHOR_LEFT_TOP;
      AnchorPage = LantavoAnchorPage.CENTER;

      PageSizeId = pageSizeId;
      PageSizeOrientation = LantavoOrientation.DEFAULT;

      // Border and Offset are zeroed in place, so their references stay the same and this object
      // raises no PropertyChanged for "Border" or "Offset".
      Border.Top = 0;
      Border.Bottom = 0;
      Border.Left = 0;
      Border.Right = 0;

      Offset.Horizontal = 0;
      Offset.Vertical = 0;

      DoCropOnPrinterMargins = true;
    }

    /// <summary>
    /// To be called, if used from PreferenceConfig....
    /// </summary>
    public void Reset()
    {
      // Only the mode changes. With UNDEFINED, IsValid returns false, ContentEquals compares just
      // Offset and the crop flag, and ApplyContent copies only the mode and the crop flag.
      PlacementMode = LantavoPlacementMode.UNDEFINED;
    }

    private void AdditionalLantavoPlacementSettingInitialization()
    {
      PlacementMode = LantavoPlacementMode.STANDARD;

      PageSizeOrientation = LantavoOrientation.DEFAULT;
      PageSizeId = 0;
      AnchorPage = LantavoAnchorPage.TOP;
      AnchorRoll = LantavoAnchorRoll.ANCHOR_LEFT_BOTTOM;
      DoCropOnPrinterMargins = false;
    }
    #endregion

    #region Members

    /// <summary>
    /// Every setter in this region follows one pattern: it compares with !=, assigns, and raises
    /// PropertyChanged with the property name, so assigning an equal value raises nothing.
    /// </summary>
    private LantavoOrientation _pageSizeOrientation;
    [DataMember]
    public LantavoOrientation PageSizeOrientation
    {
      get
      {
        return _pageSizeOrientation;
      }
      set
      {
        if (_pageSizeOrientation != value)
        {
          _pageSizeOrientation = value;
          RaisePropertyChanged("PageSizeOrientation");
        }
      }
    }

    private int _pageSizeId;
    [DataMember]
    public int PageSizeId
    {
      get
      {
        return _pageSizeId;
      }
      set
      {
        if (_pageSizeId != value)
        {
          _pageSizeId = value;
          RaisePropertyChanged("PageSizeId");
        }
      }
    }

    private LantavoAnchorRoll _anchorRoll;
    [DataMember]
    public LantavoAnchorRoll AnchorRoll
    {
      get
      {
        return _anchorRoll;
      }
      set
      {
        if (_anchorRoll != value)
        {
          _anchorRoll = value;
          RaisePropertyChanged("AnchorRoll");
        }
      }
    }

    private LantavoPlacementMode _placementMode;
    [DataMember]
    public LantavoPlacementMode PlacementMode
    {
      get
      {
        return _placementMode;
      }
      set
      {
        if (_placementMode != value)
        {
          _placementMode = value;
          RaisePropertyChanged("PlacementMode");
        }
      }
    }

    private LantavoAnchorPage _anchorPage;
    [DataMember]
    public LantavoAnchorPage AnchorPage
    {
      get
      {
        return _anchorPage;
      }
      set
      {
        if (_anchorPage != value)
        {
          _anchorPage = value;
          RaisePropertyChanged("AnchorPage");
        }
      }
    }

    // Used for RIPPED PDFs
    private bool _doCropOnPrinterMargins;
    [DataMember]
    public bool DoCropOnPrinterMargins
    {
      get
      {
        return _doCropOnPrinterMargins;
      }
      set
      {
        if (_doCropOnPrinterMargins != value)
        {
          _doCropOnPrinterMargins = value;
          RaisePropertyChanged("DoCropOnPrinterMargins");
        }
      }
    }

    /// <summary>
    /// The setters for Offset, Border and PageSize accept null. CopyContent, ValueEqualizeTo,
    /// ContentEquals and TraceValues dereference these objects, so callers are expected to keep
    /// them non-null.
    /// </summary>
    private LantavoMillimeterOffset _offset;
    [DataMember]
    public LantavoMillimeterOffset Offset
    {
      get
      {
        return _offset;
      }
      set
      {
        if (_offset != value)
        {
          _offset = value;
          RaisePropertyChanged("Offset");
        }
      }
    }

    private LantavoMillimeterBorder _border;
    [DataMember]
    public LantavoMillimeterBorder Border
    {
      get
      {
        return _border;
      }
      set
      {
        if (_border != value)
        {
          _border = value;
          RaisePropertyChanged("Border");
        }
      }
    }

    private LantavoMillimeterSize _pageSize;
    [DataMember]
    public LantavoMillimeterSize PageSize
    {
      get
      {
        return _pageSize;
      }
      set
      {
        if (_pageSize != value)
        {
          _pageSize = value;
          RaisePropertyChanged("PageSize");
        }
      }
    }
    #endregion
    #region LantavoEntity overrides

    /// <summary>
    /// Value-Equality 
    /// </summary>
    /// <param name="other"></param>
    /// <returns>returns true when all members are equal</returns>
    public virtual bool ValueEquals(LantavoPlacementSetting other, bool ignoreId)
    {
      // The checks run in this order: null, then same reference, then exact runtime type (so a
      // subclass instance never equals a base instance), then the six scalar fields, then the
      // three nested objects. ignoreId is passed on only to the nested ValueEquals calls.
      if (other == null)
      {
        return false;
      }
      if (other == this)
      {
        return true;
      }
      if (other.GetType() != GetType())
      {
        return false;
      }

      if (PageSizeOrientation != other.PageSizeOrientation)
      {
        return false;
      }
      if (PageSizeId != other.PageSizeId)
      {
        return false;
      }
      if (AnchorRoll != other.AnchorRoll)
      {
        return false;
      }
      if (PlacementMode != other.PlacementMode)
      {
        return false;
      }
      if (AnchorPage != other.AnchorPage)
      {
        return false;
      }
      if (DoCropOnPrinterMargins != other.DoCropOnPrinterMargins)
      {
        return false;
      }
      // A null nested object matches only a null one on the other side. Otherwise the nested
      // object's own ValueEquals decides.
      if (Offset == null ? other.Offset != null : !Offset.ValueEquals(other.Offset, ignoreId))
      {
        return false;
      }
      if (Border == null ? other.Border != null : !Border.ValueEquals(other.Border, ignoreId))
      {
        return false;
      }
      if (PageSize == null ? other.PageSize != null : !PageSize.ValueEquals(other.PageSize, ignoreId))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Value-Equalizing of all members - Ids may be changes in case of new entities
    /// </summary>
    /// <param name="other"></param>
    public void ValueEqualizeTo(LantavoPlacementSetting other, Action<object> actionWhenRemoved)
    {
      // Parameter validation
      if (other == null)
      {
        // Unlike ApplyContent, which returns quietly on null, this method throws.
        throw new ArgumentNullException("other");
      }

      // 1. ID -> Don't touch
      // 2. ScalableObjectLink -> don't touch
      // 3. Value properties and 1:1 navigation properties
      PageSizeOrientation = other.PageSizeOrientation;
      PageSizeId = other.PageSizeId;
      AnchorRoll = other.AnchorRoll;
      PlacementMode = other.PlacementMode;
      AnchorPage = other.AnchorPage;
      DoCropOnPrinterMargins = other.DoCropOnPrinterMargins;
      // The nested objects take the other's values through their own ValueEqualizeTo with a null
      // removal callback, so this object keeps its existing Offset, Border and PageSize instances.
      Offset.ValueEqualizeTo(other.Offset, null);
      Border.ValueEqualizeTo(other.Border, null);
      PageSize.ValueEqualizeTo(other.PageSize, null);
    }
    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises a property for the given property
    /// </summary>
    /// <param name="propertyName">Name of changed member</param>
    protected void RaisePropertyChanged(string propertyName)
    {
      LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    #region Copy Constructors

    /// <summary>
    /// This() runs first so that the nested objects exist before CopyContent writes into them. A
    /// null argument makes CopyContent throw ArgumentNullException.
    /// </summary>
    public LantavoPlacementSetting(LantavoPlacementSetting placementSetting)
      : this()
    {
      CopyContent(placementSetting);
    }

    /// <summary>
    /// STANDARD needs a defined roll anchor. ADVANCED needs either a positive PageSizeId, or Custom
    /// with a PageSize that IsGreaterEqualZero, plus a defined page anchor and an orientation that
    /// is neither UNDEFINED nor MIXED. ADAPTIVE is always valid, and any other mode is invalid.
    /// </summary>
    public bool IsValid()
    {
      bool resultValue = true;
      switch (PlacementMode)
      {
        case LantavoPlacementMode.STANDARD:
          resultValue = AnchorRoll != LantavoAnchorRoll.UNDEFINED;
          break;
        // Example: ADVANCED with PageSizeId 5, AnchorPage CENTER and orientation DEFAULT gives
        // true, and PageSize is not checked because the id is positive. The same setting with
        // orientation MIXED gives false.
        case LantavoPlacementMode.ADVANCED:
          // CustomSize
          // Note: PreferencesConfig valid not covered, because the Advanced Preset is predefined!
          if ((PageSizeId == (int)LantavoPredefinedPageSize.Custom && PageSize != null && PageSize.IsGreaterEqualZero) || PageSizeId > 0)
            resultValue = AnchorPage != LantavoAnchorPage.UNDEFINED && PageSizeOrientation != LantavoOrientation.UNDEFINED && PageSizeOrientation != LantavoOrientation.MIXED;
          else
            resultValue = false;
          break;
        case LantavoPlacementMode.ADAPTIVE:
          resultValue = true;
          break;
        default:
          resultValue = false;
          break;
      }
      return resultValue;
    }

    /// <summary>
    /// Unlike ValueEquals, this compares only the fields that matter to the shared mode, plus
    /// Offset and the crop flag, and always ignores ids. For example, two STANDARD settings that
    /// differ only in PageSizeId or Border count as equal.
    /// </summary>
    public bool ContentEquals(LantavoPlacementSetting other)
    {
      if (other == null)
        return false;

      if (this == other)
        return true;

      if (GetType() != other.GetType())
        return false;

      if (PlacementMode != other.PlacementMode)
        return false;

      switch (PlacementMode)
      {
        case LantavoPlacementMode.STANDARD:
          if (AnchorRoll != other.AnchorRoll)
            return false;
          break;
        // PageSize.ValueEquals is called on this object's PageSize before the Custom null checks
        // below, so ADVANCED comparisons expect a non-null PageSize on this side.
        case LantavoPlacementMode.ADVANCED:
          // AnchorPage
          if (AnchorPage != other.AnchorPage)
            return false;
          // PageSizeId
          if (PageSizeId != other.PageSizeId)
            return false;
          // PageSize
          if (!PageSize.ValueEquals(other.PageSize, true))
            return false;
          // PageSizeOrientation
          if (PageSizeOrientation != other.PageSizeOrientation)
            return false;
          // PageSizeId / Size
          if (PageSizeId == (int)LantavoPredefinedPageSize.Custom)
          {
            // For Custom the size must also match by IsEqualContent, on top of the ValueEquals check
            // above.
            if (PageSize == null && other.PageSize != null)
              return false;
            // For Custom, a null PageSize on exactly one side makes the settings different.
            if (PageSize != null && other.PageSize == null)
              return false;

            if (PageSize != null && other.PageSize != null)
            {
              // A Custom size must also pass IsEqualContent, in addition to the ValueEquals check
              // made earlier.
              if (!PageSize.IsEqualContent(other.PageSize))
                return false;
            }
          }
          break;
        case LantavoPlacementMode.ADAPTIVE:
          // Borders are compared only in ADAPTIVE mode.
          if (!Border.ValueEquals(other.Border, true))
            return false;
          break;
      }

      // Offset and the crop flag are compared for every mode, including modes that have no case
      // above.
      if (!Offset.ValueEquals(other.Offset, true))
        return false;

      if (DoCropOnPrinterMargins != other.DoCropOnPrinterMargins)
        return false;

      return true;
    }

    /// <summary>
    /// Copies every field whatever the mode, unlike ApplyContent. The nested objects are filled
    /// through their own CopyContent.
    /// </summary>
    public void CopyContent(LantavoPlacementSetting source)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      // PlacementMode  
      PlacementMode = source.PlacementMode;

      // AnchorRoll
      AnchorRoll = source.AnchorRoll;

      // AnchorPage
      AnchorPage = source.AnchorPage;

      // PageSize
      PageSizeId = source.PageSizeId;
      // PageSize.CopyContent writes into this object's own PageSize instance, so no PageSize
      // change notification is raised here.
      PageSize.CopyContent(source.PageSize);

      // PageSizeOrientation
      PageSizeOrientation = source.PageSizeOrientation;

      // Border
      Border.CopyContent(source.Border);

      // Offset
      Offset.CopyContent(source.Offset);

      DoCropOnPrinterMargins = source.DoCropOnPrinterMargins;
    }

    /// <summary>
    /// Overwrite Place setting (PlacementMode, Offset, PageSize,...)
    /// </summary>
    /// <param name="source"></param>
    public void ApplyContent(LantavoPlacementSetting source)
    {
      // If the source or any of its nested objects is null, the method returns quietly and this
      // object is left unchanged.
      if (source == null)
        return;
      if (source.Offset == null)
        return;
      if (source.Border == null)
        return;
      if (source.PageSize == null)
        return;

      // After the mode is copied, only that mode's fields follow, and fields belonging to other
      // modes keep their old values. For example, applying a STANDARD source to a setting that had
      // PageSizeId 7 leaves PageSizeId at 7.
      PlacementMode = source.PlacementMode;
      switch (source.PlacementMode)
      {
        case LantavoPlacementMode.STANDARD:
          AnchorRoll = source.AnchorRoll;
          Offset.Horizontal = source.Offset.Horizontal;
          Offset.Vertical = source.Offset.Vertical;
          break;
        case LantavoPlacementMode.ADVANCED:
          AnchorPage = source.AnchorPage;
          PageSizeId = source.PageSizeId;

          // new [clone] because it may refer to media size list (and should not modify an item in this list!)
          PageSize = new LantavoMillimeterSize(source.PageSize);

          PageSizeOrientation = source.PageSizeOrientation;

          Offset.Horizontal = source.Offset.Horizontal;
          Offset.Vertical = source.Offset.Vertical;
          break;
        case LantavoPlacementMode.ADAPTIVE:
          // Currently we do not support to set Percent Values - since we use arbitrary paper sizes...
          Border.Left = source.Border.Left;
          Border.Right = source.Border.Right;
          Border.Top = source.Border.Top;
          Border.Bottom = source.Border.Bottom;
          Offset.Horizontal = source.Offset.Horizontal;
          Offset.Vertical = source.Offset.Vertical;
          break;

      }
      // The crop flag is copied for every mode, including modes that have no case above.
      DoCropOnPrinterMargins = source.DoCropOnPrinterMargins;
    }

    public void TraceValues(string prefix)
    {
      // When tracing is disabled globally, nothing is evaluated, so the nested objects are not
      // dereferenced.
      if (LantavoScalingPlacementSuperProvider.TraceValuesDisabled)
        return;

      LantavoTracer.TraceDebug(prefix + "LantavoPlacementSetting begin");
      LantavoTracer.TraceDebug(prefix + "PlacementMode:          {0}", PlacementMode);
      // Offset.ToString dereferences Offset, so Offset must be non-null whenever tracing is
      // enabled.
      LantavoTracer.TraceDebug(prefix + "Offset:                 {0}", Offset.ToString());
      LantavoTracer.TraceDebug(prefix + "DoCropOnPrinterMargins: {0}", DoCropOnPrinterMargins);

      switch (PlacementMode)
      {
        case LantavoPlacementMode.STANDARD:
          LantavoTracer.TraceDebug(prefix + "AnchorRoll: {0}", AnchorRoll);
          break;
        case LantavoPlacementMode.ADVANCED:
          // For Custom the explicit width and height are traced instead of the id.
          if (PageSizeId != (int)LantavoPredefinedPageSize.Custom)
            LantavoTracer.TraceDebug(prefix + "PageSizeId:          {0}", PageSizeId);
          else if (PageSize != null)
          {
            // A Custom id with a null PageSize traces neither the id nor a size, only the anchor
            // and the orientation.
            LantavoTracer.TraceDebug(prefix + "PageSize.Width:      {0}", PageSize.Width);
            LantavoTracer.TraceDebug(prefix + "PageSize.Height:     {0}", PageSize.Height);
          }
          LantavoTracer.TraceDebug(prefix + "AnchorPage:          {0}", AnchorPage);
          LantavoTracer.TraceDebug(prefix + "PageSizeOrientation: {0}", PageSizeOrientation);
          break;
        case LantavoPlacementMode.ADAPTIVE:
          LantavoTracer.TraceDebug(prefix + "Border: {0}", this.Border.ToString());
          break;
      }
      LantavoTracer.TraceDebug(prefix + "LantavoPlacementSetting end");
    }

    #endregion
  }
}
