/*
 * A grayscale filter chain that adds no data of its own. Its equality and equalization are left to
 * LantavoFilterChain, and the typed overloads require the other object to be of this exact type.
 * CallOnObjectGraph runs initialAction on this node, then walks the nine filter members in a fixed
 * order, skipping null ones, and runs finalAction last. It makes no parentAction call for this
 * node. The static lists name those filter properties and their deeper collection paths, and the
 * parent name is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
  /// <summary>
  /// This class describes the print filter chain for grayscale devices.
  /// </summary>
  [DataContract(IsReference = true)]
  public class LantavoPrintFilterChainBlack : LantavoFilterChain, ILantavoJobDefinitionEntity<LantavoPrintFilterChainBlack>, ILantavoJobDefinitionEntity, ILantavoValueEquatable<LantavoPrintFilterChainBlack>, ILantavoValueEqualizable<LantavoPrintFilterChainBlack>, ILantavoEntityId, ILantavoEntityId<long>
  {
    #region Constructors

    // INFO: Default Constructor has to be defined 
    public LantavoPrintFilterChainBlack()
      : base()
    {
    }

    #endregion

    #region ILantavoJobDefinitionEntity Members

    /// <summary>
    /// Only forwards to the base class, since this type adds no entities of its own.
    /// </summary>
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
    public virtual bool ValueEquals(LantavoPrintFilterChainBlack other, bool ignoreId)
    {
      if (other == null)
      {
        return false;
      }

      if (other == this)
      {
        return true;
      }

      // Beyond the null and same-reference shortcuts, the result comes entirely from the base
      // comparison.
      if (!base.ValueEquals(other, ignoreId))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The as cast turns any chain that is not of this type into null, so comparing against a
    /// different chain type returns false.
    /// </summary>
    public override bool ValueEquals(LantavoFilterChain other, bool ignoreId)
    {

      return ValueEquals(other as LantavoPrintFilterChainBlack, ignoreId);
    }

    /// <summary>
    /// Value-Equalizing of all members - Id not touched!
    /// </summary>
    /// <param name="other"></param>
    public void ValueEqualizeTo(LantavoPrintFilterChainBlack other, Action<object> actionWhenRemoved)
    {
      // No members of its own are copied. A null argument goes straight to the base method, which
      // decides what happens.
      base.ValueEqualizeTo(other, actionWhenRemoved);
    }

    #endregion

    #region TreeNode like structure methods
    public override void CallOnObjectGraph(Action<ILantavoJobDefinitionEntity> initialAction, Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction, Action<ILantavoJobDefinitionEntity> finalAction, Func<ILantavoJobDefinitionEntity, bool> exclusion)
    {
      if (exclusion != null && exclusion(this))
        return;

      if (initialAction != null)
        initialAction(this);

      // Each filter is visited in this fixed order and handles exclusion and the callbacks for its
      // own subtree. A null filter is skipped.
      ColorExchange?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      GreyCorrection?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      ModifyMonochrome?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      SnapGrey?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      SnapBlackWhite?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      AutoThreshold?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      GammaAdjust?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      BlackWhitePoint?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      SharpSmooth?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);

      if (finalAction != null)
        finalAction(this);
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

    /// <summary>
    /// Null means the chain has no parent navigation property to report.
    /// </summary>
    public static new string ParentNavigationPropertyNameStatic
    {
      get;
    } = null;

    public static new IReadOnlyList<string> NonParentNavigationPropertyNamesStatic
    {
      get;
    } = new List<string> { "ColorExchange", "GreyCorrection", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth" };

    /// <summary>
    /// Adds the ColorExchanges and GreyCorrections collections beneath their owning filters to the
    /// nine filter names.
    /// </summary>
    public static new IReadOnlyList<string> NonParentNavigationPropertyPathsStatic
    {
      get;
    } = new List<string> { "ColorExchange", "ColorExchange.ColorExchanges", "GreyCorrection", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth" };

    /// <summary>
    /// Drops "ColorExchange" and "GreyCorrection" because longer paths starting with them already
    /// follow, and keeps the other seven names unchanged.
    /// </summary>
    public static new IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic
    {
      get;
    } = new List<string> { "ColorExchange.ColorExchanges", "GreyCorrection.GreyCorrections", "ModifyMonochrome", "SnapGrey", "SnapBlackWhite", "AutoThreshold", "GammaAdjust", "BlackWhitePoint", "SharpSmooth" };
    #endregion

  }
}
