/*
 * Defines an abstract page detail that adds a change-tracked collection of LantavoFont entities to
 * what LantavoPageDetail holds. Each operation handles the base part first and then the fonts.
 * Temporary ids are fixed on every font, value equality compares the fonts item by item, and
 * equalization merges the fonts by id. The graph walk visits the optional error, then the color
 * space infos, then the fonts. Static lists name these navigation properties and their paths.
 */
namespace De.Lantavo.Common.Model {
	/// <summary>
	/// IsReference=true makes the data contract serializer keep object identity, so shared or
	/// cyclic references in the graph survive a round trip. The KnownType entries let the listed
	/// types appear where a base type is declared.
	/// </summary>
	[global::System.Runtime.Serialization.DataContract(IsReference=true)]
	[global::System.Runtime.Serialization.KnownType(typeof(global::De.Lantavo.Common.Model.LantavoPostscriptPageDetail))]
	[global::System.Runtime.Serialization.KnownType(typeof(global::De.Lantavo.Common.Model.LantavoPdfPageDetail))]
	[global::System.Runtime.Serialization.KnownType(typeof(global::De.Lantavo.Common.Model.LantavoFont))]
	public abstract class LantavoFontContainingPageDetail : global::De.Lantavo.Common.Model.LantavoPageDetail, global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity<global::De.Lantavo.Common.Model.LantavoFontContainingPageDetail>, global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity, global::De.Lantavo.Common.ILantavoValueEquatable<global::De.Lantavo.Common.Model.LantavoFontContainingPageDetail>, global::De.Lantavo.Common.ILantavoValueEqualizable<global::De.Lantavo.Common.Model.LantavoFontContainingPageDetail>, global::De.Lantavo.Common.ILantavoEntityId, global::De.Lantavo.Common.ILantavoEntityId<global::System.Int64> {
		/// <summary>
		/// Backing field for Fonts. Whichever collection it holds carries the
		/// FixupOnFontsCollectionChanged subscription, and the setter moves that subscription when
		/// the collection is replaced.
		/// </summary>
		private global::De.Lantavo.Common.Model.LantavoTrackableCollection<global::De.Lantavo.Common.Model.LantavoFont> _fonts;

		public LantavoFontContainingPageDetail() {
			this._fonts = new global::De.Lantavo.Common.Model.LantavoTrackableCollection<global::De.Lantavo.Common.Model.LantavoFont>();
			this._fonts.CollectionChanged += this.FixupOnFontsCollectionChanged;
		}

		[global::System.Runtime.Serialization.DataMember]
		public global::De.Lantavo.Common.Model.LantavoTrackableCollection<global::De.Lantavo.Common.Model.LantavoFont> Fonts {
			get {
				// The data contract serializer does not run constructors, so the field can be null
				// after deserialization. The getter then builds an empty collection and wires the
				// handler, so Fonts never returns null.
				if (this._fonts == null) {
					this._fonts = new global::De.Lantavo.Common.Model.LantavoTrackableCollection<global::De.Lantavo.Common.Model.LantavoFont>();
					this._fonts.CollectionChanged += this.FixupOnFontsCollectionChanged;
				}
				return this._fonts;
			}
			set {
				// Null is refused, so the collection can be replaced but never cleared to null.
				// Assigning the same instance does nothing and raises no change event.
				if (value == null) throw new global::System.ArgumentNullException("value");
				if (!global::System.Object.ReferenceEquals(this._fonts, value)) {
					// Unhook from the old collection first, so its later changes no longer reach
					// this object.
					if (this._fonts != null) this._fonts.CollectionChanged -= this.FixupOnFontsCollectionChanged;
					this._fonts = value;
					if (this._fonts != null) this._fonts.CollectionChanged += this.FixupOnFontsCollectionChanged;
					this.RaisePropertyChanged("Fonts");
				}
			}
		}
		private void FixupOnFontsCollectionChanged(global::System.Object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
		}

		public override void FixTemporaryIdsOnObjectGraph() {
			base.FixTemporaryIdsOnObjectGraph();
			this.Fonts.CallOnItems((item) => {
				item.FixTemporaryIdsOnObjectGraph();
			});
		}
		#region ValueEquatable
		public virtual global::System.Boolean ValueEquals(global::De.Lantavo.Common.Model.LantavoFontContainingPageDetail other, global::System.Boolean ignoreId) {
			if (other == null) return false;
			if (global::System.Object.ReferenceEquals(other, this)) return true;
			// The cast selects the LantavoPageDetail overload, and the base prefix runs the
			// inherited implementation rather than the override below, which would route back
			// here.
			if (!base.ValueEquals((global::De.Lantavo.Common.Model.LantavoPageDetail)other, ignoreId)) return false;
			// The getter never yields null on either side, so this always goes through
			// ValueEqualsItemWise with the same ignoreId flag.
			if (!(this.Fonts == null ? other.Fonts == null : global::De.Lantavo.Common.LantavoEqualityTools.ValueEqualsItemWise(this.Fonts, other.Fonts, ignoreId))) return false;
			return true;
		}
		public override global::System.Boolean ValueEquals(global::De.Lantavo.Common.Model.LantavoPageDetail other, global::System.Boolean ignoreId) {
			// Routes base-typed calls to the typed overload. The as cast turns any other page
			// detail type into null, which that overload reports as unequal.
			return this.ValueEquals(other as global::De.Lantavo.Common.Model.LantavoFontContainingPageDetail, ignoreId);
		}
		#endregion
		#region ValueEqualizable
		public virtual void ValueEqualizeTo(global::De.Lantavo.Common.Model.LantavoFontContainingPageDetail other, global::System.Action<global::System.Object> actionWhenRemoved) {
			base.ValueEqualizeTo(other, actionWhenRemoved);
			// UpdateFrom receives LantavoFont.IdComparer to pair this object's fonts with those of
			// other. The lambda equalizes each pair recursively and hands actionWhenRemoved down
			// to the fonts.
			global::De.Lantavo.Common.LantavoNewToolsPortable.UpdateFrom(this.Fonts, other.Fonts, global::De.Lantavo.Common.Model.LantavoFont.IdComparer, (x, y) => { 
				x.ValueEqualizeTo(y, actionWhenRemoved);
			}, null, actionWhenRemoved, null);
		}
		public override void ValueEqualizeTo(global::De.Lantavo.Common.Model.LantavoPageDetail other, global::System.Action<global::System.Object> actionWhenRemoved) {
			this.ValueEqualizeTo(other as global::De.Lantavo.Common.Model.LantavoFontContainingPageDetail, actionWhenRemoved);
		}
		#endregion
		#region CallOnObjectGraph
		public override void CallOnObjectGraph(global::System.Action<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity> initialAction, global::System.Action<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity, global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity> parentAction, global::System.Action<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity> finalAction, global::System.Func<global::De.Lantavo.Common.Model.ILantavoJobDefinitionEntity, global::System.Boolean> exclusion) {
			// A true exclusion result skips this node and its whole subtree, including
			// finalAction. A null exclusion excludes nothing.
			if (exclusion?.Invoke(this) ?? false) return;
			initialAction?.Invoke(this);
			// initialAction has run before any child, and finalAction runs after all of them.
			// parentAction reports the link to the owning FileDetail, which this walk does not
			// enter.
			parentAction?.Invoke(this, this.FileDetail);
			// Children are visited as error, then color space infos, then fonts. The error is
			// optional and is skipped when null.
			this.PageGraphicsEngineError?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			this.ColorSpaceInfos.CallOnItems((item) => { 
				item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			});
			this.Fonts.CallOnItems((item) => { 
				item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
			});
			finalAction?.Invoke(this);
		}
		#endregion
		#region ParentNavigationProperty
		public override global::System.String ParentNavigationPropertyName { get { return ParentNavigationPropertyNameStatic; } }
		/// <summary>
		/// FileDetail is the navigation property leading to the parent. The lists below name only
		/// the other ones.
		/// </summary>
		public static global::System.String ParentNavigationPropertyNameStatic { get; } = "FileDetail";
		#endregion
		#region NonParentNavigationProperties
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyNamesWithFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }
		/// <summary>
		/// Both variants return one shared list, which does not contain FileDetail.
		/// </summary>
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyNamesWithoutFileDetail { get { return NonParentNavigationPropertyNamesStatic; } }
		public static global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyNamesStatic { get; } = new global::System.Collections.Generic.List<global::System.String> {
			"ColorSpaceInfos",
			"PageGraphicsEngineError",
			"Fonts",
		};
		#endregion
		#region NonParentNavigationPropertyPaths
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPaths { get { return NonParentNavigationPropertyPathsStatic; } }
		/// <summary>
		/// Dotted entries reach nested entities. For example,
		/// PageGraphicsEngineError.SetupStringKeyValues leads to the key values held by the page's
		/// error.
		/// </summary>
		public static global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPathsStatic { get; } = new global::System.Collections.Generic.List<global::System.String> {
			"ColorSpaceInfos",
			"PageGraphicsEngineError",
			"PageGraphicsEngineError.SetupStringKeyValues",
			"Fonts",
		};
		#endregion
		#region NonParentNavigationPropertyPathsReduced
		public override global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPathsReduced { get { return NonParentNavigationPropertyPathsReducedStatic; } }
		/// <summary>
		/// Each path that is a prefix of a longer one is dropped. PageGraphicsEngineError is left
		/// out because PageGraphicsEngineError.SetupStringKeyValues already passes through it.
		/// </summary>
		public static global::System.Collections.Generic.IReadOnlyList<global::System.String> NonParentNavigationPropertyPathsReducedStatic { get; } = new global::System.Collections.Generic.List<global::System.String> {
			"ColorSpaceInfos",
			"PageGraphicsEngineError.SetupStringKeyValues",
			"Fonts",
		};
		#endregion
	}
}
