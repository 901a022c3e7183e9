/*
 * Defines a concrete page detail that adds five scalar values to what LantavoPageDetail holds: a
 * double resolution and four flags. Each setter stores its value and raises PropertyChanged only
 * when the value differs. Value equality and equalization handle the base part first and then
 * these five fields in the same order. The graph walk visits the page's optional engine error and
 * then its color space infos. No fonts are held, so the navigation lists stop at ColorSpaceInfos
 * and PageGraphicsEngineError.
 */
namespace De.Lantavo.Common.Model {
	using global::De.Lantavo.Common;
	
	/// <summary>
	/// IsReference=true keeps object identity when the page graph is serialized. Unlike the
	/// abstract font-holding page detail, this concrete type declares no KnownType entries.
	/// </summary>
	[global::System.Runtime.Serialization.DataContract(IsReference=true)]
	public class LantavoHpglPageDetail : global::De.Lantavo.Common.Model.LantavoPageDetail, global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity<global::De.Lantavo.Common.Model.LantavoHpglPageDetail>, global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity, global::De.Lantavo.Common.ILantavoValueEquatable<global::De.Lantavo.Common.Model.LantavoHpglPageDetail>, global::De.Lantavo.Common.ILantavoValueEqualizable<global::De.Lantavo.Common.Model.LantavoHpglPageDetail>, global::De.Lantavo.Common.ILantavoEntityId, global::De.Lantavo.Common.ILantavoEntityId<global::System.Int64> {
		/// <summary>
		/// No range is enforced on the resolution, so any double is stored, including zero,
		/// negative values or NaN.
		/// </summary>
		private global::System.Double _targetResolution;
		private global::System.Boolean _hasVectorContents;
		private global::System.Boolean _hasRasterContents;
		private global::System.Boolean _isMergeControlSeen;
		private global::System.Boolean _isNoNegativeMotion;

		public LantavoHpglPageDetail() {
		}

		[global::System.Runtime.Serialization.DataMember]
		public global::System.Double TargetResolution {
			get {
				return this._targetResolution;
			}
			set {
				// The comparison is exact, so a value differing only in the last bit counts as a
				// change. Because NaN != NaN holds, assigning NaN over NaN raises PropertyChanged
				// every time.
				if (this._targetResolution != value) {
					this._targetResolution = value;
					this.RaisePropertyChanged("TargetResolution");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMember]
		public global::System.Boolean HasVectorContents {
			get {
				return this._hasVectorContents;
			}
			set {
				if (this._hasVectorContents != value) {
					this._hasVectorContents = value;
					this.RaisePropertyChanged("HasVectorContents");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMember]
		public global::System.Boolean HasRasterContents {
			get {
				return this._hasRasterContents;
			}
			set {
				if (this._hasRasterContents != value) {
					this._hasRasterContents = value;
					this.RaisePropertyChanged("HasRasterContents");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMember]
		public global::System.Boolean IsMergeControlSeen {
			get {
				return this._isMergeControlSeen;
			}
			set {
				if (this._isMergeControlSeen != value) {
					this._isMergeControlSeen = value;
					this.RaisePropertyChanged("IsMergeControlSeen");
				}
			}
		}
		[global::System.Runtime.Serialization.DataMember]
		public global::System.Boolean IsNoNegativeMotion {
			get {
				return this._isNoNegativeMotion;
			}
			set {
				if (this._isNoNegativeMotion != value) {
					this._isNoNegativeMotion = value;
					this.RaisePropertyChanged("IsNoNegativeMotion");
				}
			}
		}
		public override void FixTemporaryIdsOnObjectGraph() {
			base.FixTemporaryIdsOnObjectGraph();
		}
		#region ValueEquatable
		public virtual global::System.Boolean ValueEquals(global::De.Lantavo.Common.Model.LantavoHpglPageDetail other, global::System.Boolean ignoreId) {
			if (other == null) return false;
			if (global::System.Object.ReferenceEquals(other, this)) return true;
			if (!base.ValueEquals((global::De.Lantavo.Common.Model.LantavoPageDetail)other, ignoreId)) return false;
			// Exact double comparison: 0.1 + 0.2 and 0.3 differ here. A NaN resolution makes two
			// distinct objects unequal even when both hold NaN.
			if (this.TargetResolution != other.TargetResolution) return false;
			if (this.HasVectorContents != other.HasVectorContents) return false;
			if (this.HasRasterContents != other.HasRasterContents) return false;
			if (this.IsMergeControlSeen != other.IsMergeControlSeen) return false;
			if (this.IsNoNegativeMotion != other.IsNoNegativeMotion) return false;
			return true;
		}
		/// <summary>
		/// Bridges the base-typed overload. A page detail that is not a LantavoHpglPageDetail
		/// becomes null through the cast and compares unequal.
		/// </summary>
		public override global::System.Boolean ValueEquals(global::De.Lantavo.Common.Model.LantavoPageDetail other, global::System.Boolean ignoreId) {
			return this.ValueEquals(other as global::De.Lantavo.Common.Model.LantavoHpglPageDetail, ignoreId);
		}
		#endregion
		#region ValueEqualizable
		/// <summary>
		/// Copies the base part first, then the five fields in declaration order, each raising
		/// PropertyChanged only when its value changes. No child collection is declared here, so
		/// actionWhenRemoved is only handed to the base.
		/// </summary>
		public void ValueEqualizeTo(global::De.Lantavo.Common.Model.LantavoHpglPageDetail other, global::System.Action<global::System.Object> actionWhenRemoved) {
			base.ValueEqualizeTo(other, actionWhenRemoved);
			this.TargetResolution = other.TargetResolution;
			this.HasVectorContents = other.HasVectorContents;
			this.HasRasterContents = other.HasRasterContents;
			this.IsMergeControlSeen = other.IsMergeControlSeen;
			this.IsNoNegativeMotion = other.IsNoNegativeMotion;
		}
		public override void ValueEqualizeTo(global::De.Lantavo.Common.Model.LantavoPageDetail other, global::System.Action<global::System.Object> actionWhenRemoved) {
			// The as cast hands null to the typed overload for any other page detail type.
			this.ValueEqualizeTo(other as global::De.Lantavo.Common.Model.LantavoHpglPageDetail, actionWhenRemoved);
		}
		#endregion
		#region CallOnObjectGraph
		public override void CallOnObjectGraph(global::System.Action<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity> initialAction, global::System.Action<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity, global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity> parentAction, global::System.Action<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity> finalAction, global::System.Func<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity, global::System.Boolean> exclusion) {
			// An excluded node is skipped together with its subtree and its finalAction. A null
			// exclusion lets every node through.
			if (exclusion?.Invoke(this) ?? false) return;
			initialAction?.Invoke(this);
			// Reports the link to the owning FileDetail without walking into it. initialAction has
			// already run, and finalAction waits until both children are done.
			parentAction?.Invoke(this, this.FileDetail);
			// The error is optional, and its own walk covers its SetupStringKeyValues. Color space
			// infos follow it.
			this.PageGraphicsEngineError?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.ColorSpaceInfos.CallOnItems((item) => { 
				item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			});
			finalAction?.Invoke(this);
		}
		#endregion
		#region ParentNavigationProperty
		public override global::System.String ParentNavigationPropertyName { get { return ParentNavigationPropertyNameStatic; } }
		/// <summary>
		/// The same parent property name as the other page detail shown: FileDetail.
		/// </summary>
		public static global::System.String ParentNavigationPropertyNameStatic { get; } = "FileDetail";
		#endregion
		#region NonParentNavigationProperties
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }
		/// <summary>
		/// Both variants share one list, which does not contain FileDetail.
		/// </summary>
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }
		public static global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyNamesStatic { get; } = new global::System.Collections.Generic.List<global::System.String> {
			"ColorSpaceInfos",
			"PageGraphicsEngineError",
		};
		#endregion
		#region NonParentNavigationPropertyPaths
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyPathsStatic; } }
		/// <summary>
		/// Adds the dotted path into the error's key values to the two direct navigation
		/// properties.
		/// </summary>
		public static global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPathsStatic { get; } = new global::System.Collections.Generic.List<global::System.String> {
			"ColorSpaceInfos",
			"PageGraphicsEngineError",
			"PageGraphicsEngineError.SetupStringKeyValues",
		};
		#endregion
		#region NonParentNavigationPropertyPathsReduced
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyPathsReducedStatic; } }
		/// <summary>
		/// PageGraphicsEngineError is dropped because it is a prefix of
		/// PageGraphicsEngineError.SetupStringKeyValues, which leaves two paths.
		/// </summary>
		public static global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPathsReducedStatic { get; } = new global::System.Collections.Generic.List<global::System.String> {
			"ColorSpaceInfos",
			"PageGraphicsEngineError.SetupStringKeyValues",
		};
		#endregion
	}
}
