/*
 * Extends the page detail base with raster data: sample depth, a flag for an assumed resolution,
 * the resolution, the pixel size and the inked bounding box. The constructor creates the three
 * object-valued members, and Merge and ValueEqualizeTo later update them in place after the base
 * class has handled its own values. The overloads taking a LantavoPageDetail cast it to this type
 * and forward to the typed versions. CallOnObjectGraph and the navigation lists describe the
 * page's parent, FileDetail, and its child entities for operations over the whole graph.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
   /// <summary>
   /// Describes the most important details of a page of a raster file.
   /// </summary>
   [DataContract(IsReference = true)]
   public class LantavoRasterPageDetail :
      LantavoPageDetail,
      ILantavoJobDefinitionEntity<LantavoRasterPageDetail>,
      ILantavoJobDefinitionEntity,
      ILantavoValueEquatable<LantavoRasterPageDetail>,
      ILantavoValueEqualizable<LantavoRasterPageDetail>,
      ILantavoEntityId, ILantavoEntityId<long>
   {
      /// <summary>
      /// Base values are taken over first and raster values second. The child objects are updated
      /// in place rather than replaced, so references held elsewhere to this page's Resolution,
      /// SizePixel or InkedAreaPixel see the merged values.
      /// </summary>
      public override void Merge(LantavoPageDetail other)
      {
         if (other == null) throw new ArgumentNullException(nameof(other));

         base.Merge(other);

         // A page of another kind has only the base values to take over.
         LantavoRasterPageDetail otherRaster = other as LantavoRasterPageDetail;
         if (otherRaster == null) return;
         this.BitsPerSample = otherRaster.BitsPerSample;
         this.ResolutionIsGuessed = otherRaster.ResolutionIsGuessed;
         this.Resolution.ValueEqualizeTo(otherRaster.Resolution, null);
         this.SizePixel.CopyContent(otherRaster.SizePixel);
         this.InkedAreaPixel.CopyContent(otherRaster.InkedAreaPixel);
      }

      #region Constructors and static constructor

      /// <summary>
      /// Merge and ValueEqualizeTo write into these objects directly, so they must not be null when
      /// those methods run.
      /// </summary>
      public LantavoRasterPageDetail()
      {
         _resolution = new LantavoResolution();
         _sizePixel = new LantavoPixelSize();
         _inkedAreaPixel = new LantavoPixelRectangle();
      }
      #endregion Constructors and static constructor

      #region Properties

      /// <summary>
      /// The number of bits per pixel / sample ( 1 = BW, 8 = Color / Gray, 16 = 48 bit color).
      /// </summary>
      private byte _bitsPerSample;
      [DataMember]
      public byte BitsPerSample
      {
         get { return _bitsPerSample; }
         set
         {
            if (_bitsPerSample != value)
            {
               _bitsPerSample = value;
               RaisePropertyChanged("BitsPerSample");
            }
         }
      }

      /// <summary>
      /// If set to <c>true</c> this flag indicates that Resolution
      /// is guessed based on use case.
      /// </summary>
      private bool _resolutionIsGuessed;
      [DataMember]
      public bool ResolutionIsGuessed
      {
         get { return _resolutionIsGuessed; }
         set
         {
            if (_resolutionIsGuessed != value)
            {
               _resolutionIsGuessed = value;
               RaisePropertyChanged("ResolutionIsGuessed");
            }
         }
      }

      /// <summary>
      /// The resolution of the print data.
      /// </summary>
      private LantavoResolution _resolution;
      /// <summary>
      /// Assigning a different Resolution object raises PropertyChanged on this page, but changing
      /// a value inside the existing object does not. The same holds for SizePixel and
      /// InkedAreaPixel.
      /// </summary>
      [DataMember]
      public LantavoResolution Resolution
      {
         get { return _resolution; }
         set
         {
            if (_resolution != value)
            {
               _resolution = value;
               RaisePropertyChanged("Resolution");
            }
         }
      }

      /// <summary>
      /// The size of the page in pixel (in Popscript user space).
      /// </summary>
      private LantavoPixelSize _sizePixel;
      [DataMember]
      public LantavoPixelSize SizePixel
      {
         get { return _sizePixel; }
         set
         {
            if (_sizePixel != value)
            {
               _sizePixel = value;
               RaisePropertyChanged("SizePixel");
            }
         }
      }

      /// <summary>
      /// The bounding box of all inked areas in pixel (in Popscript user space).
      /// </summary>
      private LantavoPixelRectangle _inkedAreaPixel;
      [DataMember]
      public LantavoPixelRectangle InkedAreaPixel
      {
         get { return _inkedAreaPixel; }
         set
         {
            if (_inkedAreaPixel != value)
            {
               _inkedAreaPixel = value;
               RaisePropertyChanged("InkedAreaPixel");
            }
         }
      }
      #endregion Properties

      #region --- ILantavoJobDefinitionEntity related ---

      public override void FixTemporaryIdsOnObjectGraph()
      {
         base.FixTemporaryIdsOnObjectGraph();
      }

      /// <summary>
      /// Base values are compared first with the same ignoreId, then the raster values. Two
      /// children count as equal when both are null or when ValueEquals holds for them, and one
      /// null against one set is unequal. For example, pages that differ only in BitsPerSample 1
      /// versus 8 are unequal.
      /// </summary>
      public virtual bool ValueEquals(LantavoRasterPageDetail other, bool ignoreId)
      {
         if (other == null) return false;
         if (other == this) return true;
         if (!base.ValueEquals(other, ignoreId)) return false;

         if (this.BitsPerSample != other.BitsPerSample) return false;
         if (this.ResolutionIsGuessed != other.ResolutionIsGuessed) return false;
         if (this.Resolution == null ? other.Resolution != null : !this.Resolution.ValueEquals(other.Resolution, ignoreId)) return false;
         if (this.SizePixel == null ? other.SizePixel != null : !this.SizePixel.ValueEquals(other.SizePixel, ignoreId)) return false;
         if (this.InkedAreaPixel == null ? other.InkedAreaPixel != null : !this.InkedAreaPixel.ValueEquals(other.InkedAreaPixel, ignoreId)) return false;

         return true;
      }

      /// <summary>
      /// A page of another kind casts to null, and the typed overload returns false for null, so
      /// comparing with a non-raster page always yields false.
      /// </summary>
      public override bool ValueEquals(LantavoPageDetail other, bool ignoreId)
      {
         return ValueEquals(other as LantavoRasterPageDetail, ignoreId);
      }

      /// <summary>
      /// Raster values are copied into the existing child objects, so the child references stay the
      /// same.
      /// </summary>
      public void ValueEqualizeTo(LantavoRasterPageDetail other, Action<object> actionWhenRemoved)
      {
         base.ValueEqualizeTo(other, actionWhenRemoved);

         this.BitsPerSample = other.BitsPerSample;
         this.ResolutionIsGuessed = other.ResolutionIsGuessed;
         this.Resolution.ValueEqualizeTo(other.Resolution, null);
         this.SizePixel.ValueEqualizeTo(other.SizePixel, null);
         this.InkedAreaPixel.ValueEqualizeTo(other.InkedAreaPixel, null);
      }

      /// <summary>
      /// A page of another kind reaches the typed overload as null.
      /// </summary>
      public override void ValueEqualizeTo(LantavoPageDetail other, Action<object> actionWhenRemoved)
      {
         ValueEqualizeTo(other as LantavoRasterPageDetail, actionWhenRemoved);
      }

      /// <summary>
      /// Walks the subtree depth-first. If exclusion returns true for this page, the page and all
      /// its children are skipped. Otherwise initialAction runs, parentAction links the page to
      /// FileDetail, the engine error (if any) and each color-space info are visited with the same
      /// delegates, and finalAction runs last. As a result, initial actions run parent before child
      /// and final actions child before parent.
      /// </summary>
      public override void CallOnObjectGraph(
         Action<ILantavoJobDefinitionEntity> initialAction,
         Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
         Action<ILantavoJobDefinitionEntity> finalAction,
         Func<ILantavoJobDefinitionEntity, bool> exclusion)
      {
         if (exclusion?.Invoke(this) ?? false) return;

         initialAction?.Invoke(this);
         parentAction?.Invoke(this, FileDetail);
         PageGraphicsEngineError?.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion);
         ColorSpaceInfos.CallOnItems(item => item.CallOnObjectGraph(initialAction, parentAction, finalAction, exclusion));
         finalAction?.Invoke(this);
      }

      public static string ParentNavigationPropertyNameStatic { get; } = "FileDetail";
      public override string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

      /// <summary>
      /// The same list serves both the with and the without FileDetail variants, because FileDetail
      /// is the parent property and not part of this list.
      /// </summary>
      public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>
      {
         "ColorSpaceInfos",
         "PageGraphicsEngineError",
      };
      public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;
      public override IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

      /// <summary>
      /// Paths reach one level deeper than the names by including the engine error's
      /// SetupStringKeyValues as a dotted path.
      /// </summary>
      public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>
      {
         "ColorSpaceInfos",
         "PageGraphicsEngineError",
         "PageGraphicsEngineError.SetupStringKeyValues",
      };
      public override IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

      /// <summary>
      /// The reduced list drops the bare PageGraphicsEngineError entry but keeps its nested
      /// SetupStringKeyValues path.
      /// </summary>
      public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>
      {
         "ColorSpaceInfos",
         "PageGraphicsEngineError.SetupStringKeyValues",
      };
      public override IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;
      #endregion ILantavoJobDefinitionEntity related
   }
}
