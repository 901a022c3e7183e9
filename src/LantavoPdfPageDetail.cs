/*
 * Extends a font-containing page detail with four PDF page boxes (art, trim, bleed and media),
 * stored as millimetre rectangles. Equality and value copying first defer to the base class and
 * then handle the boxes; the base-typed overrides forward to the PDF-typed versions.
 * CallOnObjectGraph and the static property-name lists describe how this entity links to its
 * parent file detail and to its child entities, for code that walks the entity graph.
 */
namespace De.Lantavo.Common.Model
{
    using De.Lantavo.Common;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class LantavoPdfPageDetail
        : LantavoFontContainingPageDetail,

        ILantavoJobDefinitionEntity<LantavoPdfPageDetail>
    {
        private LantavoMillimeterRectangle _artBox;
        private LantavoMillimeterRectangle _trimBox;
        private LantavoMillimeterRectangle _bleedBox;
        private LantavoMillimeterRectangle _mediaBox;

        /// <summary>
        /// Each box starts as a fresh empty rectangle, so a newly built instance has four non-null
        /// boxes for the comparison and copy methods below.
        /// </summary>
        public LantavoPdfPageDetail()
        {
            this._artBox = new LantavoMillimeterRectangle();
            this._trimBox = new LantavoMillimeterRectangle();
            this._bleedBox = new LantavoMillimeterRectangle();
            this._mediaBox = new LantavoMillimeterRectangle();
        }

        #region GUI Properties

        [DataMember()]
        public LantavoMillimeterRectangle ArtBox
        {
            get { return this._artBox; }
            set
            {
                // Replacing a box compares references, not contents: assigning an equal but
                // different rectangle still raises PropertyChanged, while changes made inside the
                // current rectangle raise nothing here.
                if (!object.ReferenceEquals(this._artBox, value))
                {
                    this._artBox = value;
                    this.RaisePropertyChanged("ArtBox");
                }
            }
        }

        [DataMember()]
        public LantavoMillimeterRectangle TrimBox
        {
            get { return this._trimBox; }
            set
            {
                if (!object.ReferenceEquals(this._trimBox, value))
                {
                    this._trimBox = value;
                    this.RaisePropertyChanged("TrimBox");
                }
            }
        }

        [DataMember()]
        public LantavoMillimeterRectangle BleedBox
        {
            get { return this._bleedBox; }
            set
            {
                if (!object.ReferenceEquals(this._bleedBox, value))
                {
                    this._bleedBox = value;
                    this.RaisePropertyChanged("BleedBox");
                }
            }
        }

        [DataMember()]
        public LantavoMillimeterRectangle MediaBox
        {
            get { return this._mediaBox; }
            set
            {
                if (!object.ReferenceEquals(this._mediaBox, value))
                {
                    this._mediaBox = value;
                    this.RaisePropertyChanged("MediaBox");
                }
            }
        }
        #endregion

        #region ILantavoEntityFixTemporaryIds implementations

        /// <summary>
        /// Adds no work beyond the base class's handling.
        /// </summary>
        public override void FixTemporaryIdsOnObjectGraph()
        {
            base.FixTemporaryIdsOnObjectGraph();
        }

        #endregion

        #region ILantavoValueEquatable implementations

        /// <summary>
        /// Compares the base part first and then each box in turn, returning false at the first
        /// difference.
        /// </summary>
        public virtual bool ValueEquals(LantavoPdfPageDetail other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }
            if (object.ReferenceEquals(other, this))
            {
                return true;
            }
            if (!base.ValueEquals((LantavoFontContainingPageDetail)other, ignoreId))
            {
                return false;
            }

            // A box that is null on this side matches only a null box on the other side; otherwise
            // the box's own ValueEquals decides, with ignoreId passed on.
            if (this.ArtBox == null ? other.ArtBox != null : !this.ArtBox.ValueEquals(other.ArtBox, ignoreId))
            {
                return false;
            }
            if (this.TrimBox == null ? other.TrimBox != null : !this.TrimBox.ValueEquals(other.TrimBox, ignoreId))
            {
                return false;
            }
            if (this.BleedBox == null ? other.BleedBox != null : !this.BleedBox.ValueEquals(other.BleedBox, ignoreId))
            {
                return false;
            }
            if (this.MediaBox == null ? other.MediaBox != null : !this.MediaBox.ValueEquals(other.MediaBox, ignoreId))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Entry point through the base type; a non-PDF argument becomes null through the as-cast
        /// and so compares unequal.
        /// </summary>
        public override bool ValueEquals(LantavoFontContainingPageDetail other, bool ignoreId)
        {
            return this.ValueEquals(other as LantavoPdfPageDetail, ignoreId);
        }

        /// <summary>
        /// Copies the base part first, then copies each of other's boxes into this object's
        /// existing box instances through their ValueEqualizeTo, so the box references held here
        /// stay the same.
        /// </summary>
        public void ValueEqualizeTo(LantavoPdfPageDetail other, Action<object> actionWhenRemoved)
        {
            base.ValueEqualizeTo(other, actionWhenRemoved);

            this.ArtBox.ValueEqualizeTo(other.ArtBox, null);
            this.TrimBox.ValueEqualizeTo(other.TrimBox, null);
            this.BleedBox.ValueEqualizeTo(other.BleedBox, null);
            this.MediaBox.ValueEqualizeTo(other.MediaBox, null);
        }

        /// <summary>
        /// Entry point through the base type; forwards other as a LantavoPdfPageDetail, which is
        /// null when other is a different page detail type.
        /// </summary>
        public override void ValueEqualizeTo(LantavoFontContainingPageDetail other, Action<object> actionWhenRemoved)
        {
            this.ValueEqualizeTo(other as LantavoPdfPageDetail, actionWhenRemoved);
        }

        #endregion

        #region ILantavoJobDefinitionEntity members
        #region reflection extension methods

        /// <summary>
        /// Depth-first walk. If exclusion rejects this entity, nothing is visited, including its
        /// children. Otherwise initialAction runs first, then parentAction, and then the graphics
        /// engine error, the color space infos and the fonts recurse with the same delegates.
        /// finalAction runs last, after all children. The four page boxes are not visited.
        /// </summary>
        public override void CallOnObjectGraph(
            Action<ILantavoJobDefinitionEntity> initialAction,
            Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
            Action<ILantavoJobDefinitionEntity> finalAction,
            Func<ILantavoJobDefinitionEntity, bool> exclusion)
        {
            if (exclusion != null && exclusion(this))
            {
                return;
            }

            if (initialAction != null)
            {
                initialAction(this);
            }

            if (parentAction != null)
            {
                // parentAction receives this entity first and FileDetail second, matching
                // ParentNavigationPropertyName.
                parentAction(this, this.FileDetail);
            }
            if (this.PageGraphicsEngineError != null)
            {
                this.PageGraphicsEngineError.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
            }
            this.ColorSpaceInfos.CallOnItems((item) => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));
            this.Fonts.CallOnItems((item) => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));

            if (finalAction != null)
            {
                finalAction(this);
            }
        }

        public override string ParentNavigationPropertyName
        {
            get
            {
                return ParentNavigationPropertyNameStatic;
            }
        }

        /// <summary>
        /// Name of the property that leads back to the parent; one static value shared by all
        /// instances.
        /// </summary>
        public static string ParentNavigationPropertyNameStatic { get; } = "FileDetail";

        /// <summary>
        /// Both variants return the same list, so whether the file detail is included makes no
        /// difference for this entity type.
        /// </summary>
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }
        public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail
        {
            get { return NonParentNavigationPropertyNamesStatic; }
        }

        /// <summary>
        /// The child navigation properties, the same three that CallOnObjectGraph visits; the four
        /// boxes are not among them.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError", "Fonts", };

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
        /// Dotted entries reach into a child's own properties; the reduced list leaves out the bare
        /// PageGraphicsEngineError entry and keeps only its nested path.
        /// </summary>
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError", "PageGraphicsEngineError.SetupStringKeyValues", "Fonts" };
        public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string> { "ColorSpaceInfos", "PageGraphicsEngineError.SetupStringKeyValues", "Fonts" };
        #endregion
        #endregion
    }
}
