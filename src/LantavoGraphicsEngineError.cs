/*
 * Defines an abstract error record, built on LantavoSetupStringData, that adds an integer
 * ExceptionNumber to the inherited setup-string data. Value equality and equalization each handle
 * the base part first and then the number. The graph walk visits this node and then its
 * SetupStringKeyValues items. It declares no parent navigation property, so a walk reports no
 * parent link for the error itself.
 */
namespace De.Lantavo.Common.Model {
	/// <summary>
	/// The two KnownType entries let the file-level and page-level subtypes be deserialized where
	/// this abstract type is declared.
	/// </summary>
	[global::System.Runtime.Serialization.DataContract(IsReference=true)]
	[global::System.Runtime.Serialization.KnownType(typeof(global::De.Lantavo.Common.Model.LantavoFileGraphicsEngineError))]
	[global::System.Runtime.Serialization.KnownType(typeof(global::De.Lantavo.Common.Model.LantavoPageGraphicsEngineError))]
	public abstract class LantavoGraphicsEngineError : global::De.Lantavo.Common.Model.LantavoSetupStringData, global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity<global::De.Lantavo.Common.Model.LantavoGraphicsEngineError>, global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity, global::De.Lantavo.Common.ILantavoValueEquatable<global::De.Lantavo.Common.Model.LantavoGraphicsEngineError>, global::De.Lantavo.Common.ILantavoValueEqualizable<global::De.Lantavo.Common.Model.LantavoGraphicsEngineError>, global::De.Lantavo.Common.ILantavoEntityId, global::De.Lantavo.Common.ILantavoEntityId<global::System.Int64> {
		/// <summary>
		/// Stored as given: the class puts no range on it, so zero and negative numbers are
		/// accepted.
		/// </summary>
		private global::System.Int32 _exceptionNumber;

		public LantavoGraphicsEngineError() {
		}

		[global::System.Runtime.Serialization.DataMember]
		public global::System.Int32 ExceptionNumber {
			get {
				return this._exceptionNumber;
			}
			set {
				// PropertyChanged fires only on an actual change, so writing the current value
				// again notifies nobody.
				if (this._exceptionNumber != value) {
					this._exceptionNumber = value;
					this.RaisePropertyChanged("ExceptionNumber");
				}
			}
		}
		/// <summary>
		/// Adds nothing to the base step, because the only field declared here is the int
		/// ExceptionNumber.
		/// </summary>
		public override void FixTemporaryIdsOnObjectGraph() {
			base.FixTemporaryIdsOnObjectGraph();
		}
		#region ValueEquatable
		public virtual global::System.Boolean ValueEquals(global::De.Lantavo.Common.Model.LantavoGraphicsEngineError other, global::System.Boolean ignoreId) {
			if (other == null) return false;
			if (global::System.Object.ReferenceEquals(other, this)) return true;
			if (!base.ValueEquals((global::De.Lantavo.Common.Model.LantavoSetupStringData)other, ignoreId)) return false;
			// ignoreId has no effect on this check; it is only passed to the base comparison.
			if (this.ExceptionNumber != other.ExceptionNumber) return false;
			return true;
		}
		public override global::System.Boolean ValueEquals(global::De.Lantavo.Common.Model.LantavoSetupStringData other, global::System.Boolean ignoreId) {
			// The as cast makes any other LantavoSetupStringData type reach the typed overload as
			// null and compare unequal.
			return this.ValueEquals(other as global::De.Lantavo.Common.Model.LantavoGraphicsEngineError, ignoreId);
		}
		#endregion
		#region ValueEqualizable
		/// <summary>
		/// No base-typed overload is overridden to forward here, so this runs only when the
		/// argument's static type is LantavoGraphicsEngineError or a subtype. It copies the base
		/// part and then the number, which raises a change event only if the number differs.
		/// </summary>
		public void ValueEqualizeTo(global::De.Lantavo.Common.Model.LantavoGraphicsEngineError other, global::System.Action<global::System.Object> actionWhenRemoved) {
			base.ValueEqualizeTo(other, actionWhenRemoved);
			this.ExceptionNumber = other.ExceptionNumber;
		}
		#endregion
		#region CallOnObjectGraph
		public override void CallOnObjectGraph(global::System.Action<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity> initialAction, global::System.Action<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity, global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity> parentAction, global::System.Action<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity> finalAction, global::System.Func<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity, global::System.Boolean> exclusion) {
			if (exclusion?.Invoke(this) ?? false) return;
			initialAction?.Invoke(this);
			// parentAction is not invoked for this node, which has no parent property, but it is
			// handed down so each key value item can report its own link.
			this.SetupStringKeyValues.CallOnItems((item) => { 
				item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			});
			finalAction?.Invoke(this);
		}
		#endregion
		#region ParentNavigationProperty
		public override global::System.String ParentNavigationPropertyName { get { return ParentNavigationPropertyNameStatic; } }
		/// <summary>
		/// Null means this type has no navigation property leading to a parent entity.
		/// </summary>
		public static global::System.String ParentNavigationPropertyNameStatic { get; } = null;
		#endregion
		#region NonParentNavigationProperties
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }
		public static global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyNamesStatic { get; } = new global::System.Collections.Generic.List<global::System.String> {
			"SetupStringKeyValues",
		};
		#endregion
		#region NonParentNavigationPropertyPaths
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyPathsStatic; } }
		public static global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPathsStatic { get; } = new global::System.Collections.Generic.List<global::System.String> {
			"SetupStringKeyValues",
		};
		#endregion
		#region NonParentNavigationPropertyPathsReduced
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyPathsReducedStatic; } }
		/// <summary>
		/// Identical to the full path list: with a single entry there is no prefix to drop.
		/// </summary>
		public static global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPathsReducedStatic { get; } = new global::System.Collections.Generic.List<global::System.String> {
			"SetupStringKeyValues",
		};
		#endregion
	}
}
