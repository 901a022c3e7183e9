namespace De.Lantavo.Common.Model{
	using System;
	using System.Runtime.Serialization;
	using System.Collections.Generic;

  /// <summary>
  /// Colour scan filter chain. It adds no fields; equality, copying and ids come from
  /// LantavoFilterChain. This type adds typed overloads and the navigation metadata of its child
  /// filters.
  /// </summary>
  [DataContract(IsReference = true)]
  public class LantavoScanFilterChainColor : LantavoFilterChain, ILantavoJobDefinitionEntity<LantavoScanFilterChainColor>
  {
		public LantavoScanFilterChainColor()
		{
		}

		public override void FixTemporaryIdsOnObjectGraph()
		{
			base.FixTemporaryIdsOnObjectGraph();
		}
		/// <summary>
		/// Has no fields of its own, so equality is exactly the base comparison once null and
		/// identity are settled.
		/// </summary>
		public virtual bool ValueEquals(LantavoScanFilterChainColor other, bool ignoreId)
		{
			if(other == null)
			{
				return false;
			}
			if(ReferenceEquals(other, this))
			{
				return true;
			}
			if(!base.ValueEquals(other, ignoreId))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A chain of another type, such as a mono chain, becomes null through the cast and
		/// compares unequal.
		/// </summary>
		public override bool ValueEquals(LantavoFilterChain other, bool ignoreId)
		{
			return ValueEquals(other as LantavoScanFilterChainColor, ignoreId);
		}

    public void ValueEqualizeTo(LantavoScanFilterChainColor other, Action<object> actionWhenRemoved)
		{
			base.ValueEqualizeTo(other, actionWhenRemoved);
		}

    /// <summary>
    /// Depth-first walk. An excluded node skips itself and its whole subtree, including
    /// finalAction. initialAction runs before the children and finalAction after them. Null
    /// children are skipped. parentAction is only passed on, never called here.
    /// </summary>
    public override void CallOnObjectGraph(
        Action<ILantavoJobDefinitionEntity> initialAction,
        Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
        Action<ILantavoJobDefinitionEntity> finalAction,
        Func<ILantavoJobDefinitionEntity, bool> exclusion)
    {
      if (exclusion != null && exclusion(this)) { return; }
      if (initialAction != null) { initialAction(this); }
      // Children are visited in the same order as NonParentNavigationPropertyNamesStatic.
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

    /// <summary>
    /// Null: this chain has no parent navigation property.
    /// </summary>
    public override string ParentNavigationPropertyName
    {
      get
      {
        return ParentNavigationPropertyNameStatic;
      }
    }
    /// <summary>
    /// Both the with-file-detail and without-file-detail lists return the same names.
    /// </summary>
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
    /// <summary>
    /// Property paths for the object graph leading down to all children.
    /// Each element has the following form:
    /// "&lt;MN0&gt;.&lt;MN1&gt;. ... .&lt;MN(2N-1)&gt;"
    /// Where "&lt;MN0&gt;" is the property name of a navigation property of this class (parent or child) 
    /// and "&lt;MN1&gt;" is the property name of a navigation property of the type retrieved from the 
    /// access property of "&lt;MN0&gt;" on instances of this class.
    /// And so on, i.e. all "&lt;MNi&gt;" with even "i" are navigation property names and the ones with
    /// odd "i" are names of access properties.
    /// If 0 &lt;= j &lt;= N-1, then "&lt;MN(2j+1)&gt;" allows access to MN(2j+2).
    /// </summary>
    public override IReadOnlyList<string> NonParentNavigationPropertyPaths
    {
      get
      {
        return NonParentNavigationPropertyPathsStatic;
      }
    }
    /// <summary>
    /// Property paths for the object graph leading down to all children.
    /// Each element has the following form:
    /// "&lt;MN0&gt;.&lt;MN1&gt;. ... .&lt;MN(2N-1)&gt;"
    /// Where "&lt;MN0&gt;" is the property name of a navigation property of this class (parent or child) 
    /// and "&lt;MN1&gt;" is the property name of a navigation property of the type retrieved from the 
    /// access property of "&lt;MN0&gt;" on instances of this class.
    /// And so on, i.e. all "&lt;MNi&gt;" with even "i" are navigation property names and the ones with
    /// odd "i" are names of access properties.
    /// If 0 &lt;= j &lt;= N-1, then "&lt;MN(2j+1)&gt;" allows access to MN(2j+2).
    /// </summary>
    public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced
    {
      get
      {
        return NonParentNavigationPropertyPathsReducedStatic;
      }
    }

    #region ParentNavigationPropertyNameStaticImplementation
    public static string ParentNavigationPropertyNameStatic
    {
      get; private set;
    } = null;
    #endregion

    #region NonParentNavigationPropertyNamesStaticImplementation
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
    /// <summary>
    /// ColorExchange and GreyCorrection each hold a collection, so both the property and its path
    /// into the collection are listed, for example "ColorExchange.ColorExchanges".
    /// </summary>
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
    /// Keeps only the deepest path for each child. "ColorExchange" is dropped because
    /// "ColorExchange.ColorExchanges" already passes through it.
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
