/*
 * Mono scan filter chain whose stored data and most behaviour live in LantavoFilterChain. Its
 * members forward to the base, narrow equality to the mono type, and describe the child filters
 * for graph traversal. CallOnObjectGraph visits the chain and then each of its nine child filters
 * in a fixed order. The static lists give the names and paths of those same children for code that
 * walks the graph by property name; they are built once per type and shared by every instance.
 */
namespace De.Lantavo.Common.Model{
	using System;
	using System.Runtime.Serialization;
	using System.Collections.Generic;

  /// <summary>
  /// Mono scan filter chain. It has the same child filters and navigation lists as the colour
  /// chain, and all stored data lives in LantavoFilterChain.
  /// </summary>
  [DataContract(IsReference = true)]
  public class LantavoScanFilterChainMono : LantavoFilterChain, ILantavoJobDefinitionEntity<LantavoScanFilterChainMono>
  {


		public LantavoScanFilterChainMono()
		{
		}

		/// <summary>
		/// Only delegates to the base implementation.
		/// </summary>
		public override void FixTemporaryIdsOnObjectGraph()
		{
			base.FixTemporaryIdsOnObjectGraph();
		}

    /// <summary>
    /// Null gives false and the same reference gives true; otherwise the base field comparison
    /// decides.
    /// </summary>
    public virtual bool ValueEquals(LantavoScanFilterChainMono other, bool ignoreId)
    {
      if (other == null)
      {
        return false;
      }
      else if (object.ReferenceEquals(other, this))
      {
        return true;
      }
      else if (!base.ValueEquals(other, ignoreId))
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// The as cast turns any chain that is not a mono chain, such as a colour chain, into null, so
    /// it compares unequal even when its filters are identical.
    /// </summary>
    public override bool ValueEquals(LantavoFilterChain other, bool ignoreId)
    {
      return ValueEquals(other as LantavoScanFilterChainMono, ignoreId);
    }

    /// <summary>
    /// Typed entry point that forwards to the base copy, passing actionWhenRemoved through
    /// unchanged.
    /// </summary>
    public void ValueEqualizeTo(LantavoScanFilterChainMono other, Action<object> actionWhenRemoved)
    {
      base.ValueEqualizeTo(other, actionWhenRemoved);
    }

    /// <summary>
    /// Visits depth-first. When exclusion returns true for a node, neither it nor its children are
    /// visited. initialAction runs before the children and finalAction after them, and null
    /// children are skipped. parentAction is not invoked here, only handed down to the children.
    /// </summary>
    public override void CallOnObjectGraph(
        Action<ILantavoJobDefinitionEntity> initialAction,
        Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
        Action<ILantavoJobDefinitionEntity> finalAction,
        Func<ILantavoJobDefinitionEntity, bool> exclusion)
    {
      if (exclusion != null && exclusion(this)) { return; }
      if (initialAction != null) { initialAction(this); }
      ColorExchange?.CallOnObjectGraph(
          initialAction, parentAction, finalAction, exclusion);
      GreyCorrection?.CallOnObjectGraph(
          initialAction, parentAction, finalAction, exclusion);
      ModifyMonochrome?.CallOnObjectGraph(
          initialAction, parentAction, finalAction, exclusion);
      SnapGrey?.CallOnObjectGraph(
          initialAction, parentAction, finalAction, exclusion);
      SnapBlackWhite?.CallOnObjectGraph(
          initialAction, parentAction, finalAction, exclusion);
      AutoThreshold?.CallOnObjectGraph(
          initialAction, parentAction, finalAction, exclusion);
      GammaAdjust?.CallOnObjectGraph(
          initialAction, parentAction, finalAction, exclusion);
      BlackWhitePoint?.CallOnObjectGraph(
          initialAction, parentAction, finalAction, exclusion);
      SharpSmooth?.CallOnObjectGraph(
          initialAction, parentAction, finalAction, exclusion);
      if (finalAction != null) { finalAction(this); }
    }

    #region ParentNavigationPropertyInstanceImplementation
    /// <summary>
    /// Returns null, so no parent navigation property is named for this chain.
    /// </summary>
    public override string ParentNavigationPropertyName
    {
      get
      {
        return ParentNavigationPropertyNameStatic;
      }
    }
    #endregion

    #region NonParentNavigationPropertyNamesWithFileDetailInstanceImplementation
    /// <summary>
    /// The with- and without-file-detail variants return the same name list.
    /// </summary>
    public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
    {
      get
      {
        return NonParentNavigationPropertyNamesStatic;
      }
    }
    #endregion

    #region NonParentNavigationPropertyNamesWithoutFileDetailInstanceImplementation
    public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
    {
      get
      {
        return NonParentNavigationPropertyNamesStatic;
      }
    }
    #endregion

    #region NonParentNavigationPropertyPathsInstanceImplementation
    /// <summary>
    /// The full path list names each child plus the nested collections under the exchange and
    /// correction filters.
    /// </summary>
    public override IReadOnlyList<string> NonParentNavigationPropertyPaths
    {
      get
      {
        return NonParentNavigationPropertyPathsStatic;
      }
    }
    #endregion

    #region NonParentNavigationPropertyPathsReducedInstanceImplementation
    public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
    {
      get
      {
        return NonParentNavigationPropertyPathsReducedStatic;
      }
    }
    #endregion

    #region ParentNavigationPropertyNameStaticImplementation
    public static string ParentNavigationPropertyNameStatic
    {
      get; private set;
    } = null;
    #endregion

    #region NonParentNavigationPropertyNamesStaticImplementation
    /// <summary>
    /// Static with a private setter, so only this type can replace it; every instance returns this
    /// same list.
    /// </summary>
    public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic
    {
      get; private set;
    } = new List<string>() 
					{ 
						"ColorExchange", 
						"GreyCorrection", 
						"ModifyMonochrome", 
						"SnapGrey", 
						"SnapBlackWhite", 
						"AutoThreshold", 
						"GammaAdjust", 
						"BlackWhitePoint", 
						"SharpSmooth", 
					};
    #endregion

    #region NonParentNavigationPropertyPathsStaticImplementation
    public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic
    {
      get; private set;
    } = new List<string>() 
					{ 
						"ColorExchange", 
						"ColorExchange.ColorExchanges", 
						"GreyCorrection", 
						"GreyCorrection.GreyCorrections", 
						"ModifyMonochrome", 
						"SnapGrey", 
						"SnapBlackWhite", 
						"AutoThreshold", 
						"GammaAdjust", 
						"BlackWhitePoint", 
						"SharpSmooth", 
					}; 
    #endregion

    #region NonParentNavigationPropertyPathsReducedStaticImplementation
    /// <summary>
    /// Drops the bare ColorExchange and GreyCorrection entries because the longer paths already
    /// start with them, leaving one path per child.
    /// </summary>
    public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic
    {
      get; private set;
    } = new List<string>() 
					{ 
						"ColorExchange.ColorExchanges", 
						"GreyCorrection.GreyCorrections", 
						"ModifyMonochrome", 
						"SnapGrey", 
						"SnapBlackWhite", 
						"AutoThreshold", 
						"GammaAdjust", 
						"BlackWhitePoint", 
						"SharpSmooth", 
					}; 
    #endregion

	}
}
