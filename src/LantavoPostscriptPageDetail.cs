using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Common.Model
{
  /// <summary>
  /// Class describing details and properties for storage of information intems for
  /// a postscript page
  /// </summary>
  [DataContract(IsReference = true)]
  public class LantavoPostscriptPageDetail : LantavoFontContainingPageDetail, ILantavoJobDefinitionEntity<LantavoPostscriptPageDetail>, ILantavoJobDefinitionEntity, ILantavoValueEquatable<LantavoPostscriptPageDetail>, ILantavoValueEqualizable<LantavoPostscriptPageDetail>, ILantavoEntityId, ILantavoEntityId<long>
  {
    #region Constructors

    public LantavoPostscriptPageDetail()
    {
      // DocumentSize is never null after construction, so ValueEqualizeTo can write into it.
      _documentSize = new LantavoMillimeterRectangle();
    }


    #endregion

    #region Members

    // The latest document size set for this page.
    // (maybe from different sources: typically from PDL setData pagedevice/defaultpagesize, otherwise from spool data using media size)
    // Note: defaultpagesize rectangle [0 0 width height] may have floating point errors => Size class conversion
    // Order:  1) data from page setData pagedevice/defaultpagesize (if applicable)
    //             else
    //         2) evaluate spool data (EvaluatedRipMediaSize)
    private LantavoMillimeterRectangle _documentSize;
    [DataMember]
    public LantavoMillimeterRectangle DocumentSize
    {
      get
      {
        return _documentSize;
      }
      set
      {
        if (_documentSize != value)
        {
          _documentSize = value;
          RaisePropertyChanged("DocumentSize");
        }
      }
    }

    #endregion

    #region ILantavoJobDefinitionEntity Members

    public override void FixTemporaryIdsOnObjectGraph()
    {
      base.FixTemporaryIdsOnObjectGraph();
    }
    #endregion
    #region ILantavoValueEquatable, ILantavoValueEqualizable Members

    /// <summary>
    /// Value-Equality (does not check structure equality, because we compare value obtained from different structures)
    /// </summary>
    /// <param name="other"></param>
    /// <returns>returns true when all members are equal</returns>
    /// <remarks>This might need some optimization...</remarks>
    public virtual bool ValueEquals(LantavoPostscriptPageDetail other, bool ignoreId)
    {
      if (other == null)
      {
        return false;
      }

      if (other == this)
      {
        return true;
      }

      // The base call is non-virtual, so it compares the inherited members without coming back
      // through the override below.
      if (!base.ValueEquals(other, ignoreId))
      {
        return false;
      }


      // A null DocumentSize equals only a null DocumentSize.
      if (this.DocumentSize == null ? other.DocumentSize != null : !this.DocumentSize.ValueEquals(other.DocumentSize, ignoreId))
      {
        return false;
      }


      return true;
    }

    public override bool ValueEquals(LantavoFontContainingPageDetail other, bool ignoreId)
    {
      // The as cast turns an argument of any other type into null, which makes the result false.
      return ValueEquals(other as LantavoPostscriptPageDetail, ignoreId);
    }
    /// <summary>
    /// Value-Equalizing of all members - Id not touched!
    /// </summary>
    /// <param name="other"></param>
    public void ValueEqualizeTo(LantavoPostscriptPageDetail other, Action<object> actionWhenRemoved)
    {
      base.ValueEqualizeTo(other, actionWhenRemoved);
      // The rectangle is updated in place, so this page keeps its own DocumentSize instance.
      this.DocumentSize.ValueEqualizeTo(other.DocumentSize, null);
    }

    public override void ValueEqualizeTo(LantavoFontContainingPageDetail other, Action<object> actionWhenRemoved)
    {
      ValueEqualizeTo(other as LantavoPostscriptPageDetail, actionWhenRemoved);
    }

    #endregion

    #region TreeNode like structure methods

    public override void CallOnObjectGraph(
      Action<ILantavoJobDefinitionEntity> initialAction,
      Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
      Action<ILantavoJobDefinitionEntity> finalAction,
      Func<ILantavoJobDefinitionEntity, bool> exclusion)
    {
      // An excluded node skips its children and the final action as well.
      if (exclusion?.Invoke(this) == true)
        return;

      // Order: initial action, link to the parent FileDetail, then PageGraphicsEngineError, each
      // colour space info, each font, then the final action.
      initialAction?.Invoke(this);

      // Parent to this:
      parentAction?.Invoke(this, FileDetail);

      // To this:
      PageGraphicsEngineError?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      ColorSpaceInfos.CallOnItems(
        (item) =>
        {

          item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
        }
      );

      Fonts.CallOnItems(
        (item) =>
        {

          item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
        }
      );

      finalAction?.Invoke(this);
    }

    public override string ParentNavigationPropertyName
    {
      get
      {
        return ParentNavigationPropertyNameStatic;
      }
    }

    public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
    {
      get
      {
        return NonParentNavigationPropertyNamesStatic;
      }
    }

    /// <summary>
    /// The same list is returned with and without FileDetail because FileDetail is the parent and
    /// not in the child list.
    /// </summary>
    public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
    {
      get
      {
        return NonParentNavigationPropertyNamesStatic;
      }
    }

    public override IReadOnlyList<string> NonParentNavigationPropertyPaths
    {
      get
      {
        return NonParentNavigationPropertyPathsStatic;
      }
    }

    public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
    {
      get
      {
        return NonParentNavigationPropertyPathsReducedStatic;
      }
    }

    public static new string ParentNavigationPropertyNameStatic
    {
      get;
    } = "FileDetail";

    /// <summary>
    /// These names match the children CallOnObjectGraph visits.
    /// </summary>
    public static new IReadOnlyList<string> NonParentNavigationPropertyNamesStatic
    {
      get;
    } = new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError", "Fonts" };

    public static new IReadOnlyList<string> NonParentNavigationPropertyPathsStatic
    {
      get;
    } = new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError", "PageGraphicsEngineError.SetupStringKeyValues", "Fonts" };

    /// <summary>
    /// The bare PageGraphicsEngineError is left out because its nested path already starts with it.
    /// </summary>
    public static new IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic
    {
      get;
    } = new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError.SetupStringKeyValues", "Fonts" };
    #endregion

  }
}
