/*
 * Holds one set of PostScript rendering options as a serializable entity with a long Id and change
 * notifications, covering transparency, minimum feature size and line width, interpolation,
 * dithering resolution, screen frequency, dither mode and annotations. Each instance setter writes
 * its field and raises PropertyChanged only when the value really differs. ContentEquals and
 * CopyContent work on the eight option values without the Id, while ValueEquals also compares the
 * Id unless told to ignore it. The static options below belong to the type and take part in no
 * comparison, copy, trace or serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
   /// <summary>
   /// With IsReference set, the data contract serializer writes an instance that is referenced
   /// several times in one graph only once and refers back to it.
   /// </summary>
   [DataContract(IsReference = true)]
   public class LantavoPsSetting :
      INotifyPropertyChanged,
      ILantavoJobDefinitionEntity<LantavoPsSetting>,
      ILantavoJobDefinitionEntity,
      ILantavoValueEquatable<LantavoPsSetting>,
      ILantavoValueEqualizable<LantavoPsSetting>,
      ILantavoEntityId, ILantavoEntityId<long>
   {
      public const double DefaultDitherPPI = 150;

      public const double DefaultScreenFrequency = 90;

      /// <summary>
      /// The chained this() gives the copy a freshly generated Id, so copy and source differ in Id
      /// and ValueEquals without ignoreId treats them as different. The fields are written
      /// directly, so no PropertyChanged is raised, and no handler could be attached yet anyway.
      /// </summary>
      public LantavoPsSetting(LantavoPsSetting psSetting)
         : this()
      {
         if (psSetting == null) throw new ArgumentNullException(nameof(psSetting));

         this._applyTransparency = psSetting.ApplyTransparency;
         this._minFeatureSize = psSetting.MinFeatureSize;
         this._minLineWidth = psSetting.MinLineWidth;
         this._noInterpolation = psSetting.NoInterpolation;
         this._ditherPPI = psSetting.DitherPPI;
         this._screenFrequency = psSetting.ScreenFrequency;
         this._ditherMode = psSetting.DitherMode;
         this._showAnnotations = psSetting.ShowAnnotations;
      }

      /// <summary>
      /// A setting is valid when all three enumerated options hold a concrete value and both
      /// numeric options are non-negative. For example, DitherPPI 0 passes and DitherPPI -1 fails,
      /// and NaN also fails because NaN &gt;= 0 is false. The three bool options are not checked.
      /// </summary>
      public bool IsValid()
      {
         return true
            && (this.MinFeatureSize != LantavoPostscriptMinFeatureSize.Auto)
            && (this.MinLineWidth != LantavoPostscriptMinLineWidth.Auto)
            && (this.DitherPPI >= 0)
            && (this.ScreenFrequency >= 0)
            && (this.DitherMode != LantavoPostscriptDitherModeEx.Unknown)
            ;
      }

      /// <summary>
      /// Only the eight option values are compared, so two instances with Ids 5 and 7 but equal
      /// options are equal here. The type check makes a derived instance unequal to a base instance
      /// even when the values match. Doubles are compared exactly, so 90 and 90.0000001 differ.
      /// </summary>
      public bool ContentEquals(LantavoPsSetting other)
      {
         if (other == null) return false;
         if (ReferenceEquals(this, other)) return true;
         if (this.GetType() != other.GetType()) return false;

         if (this.ApplyTransparency != other.ApplyTransparency) return false;
         if (this.MinFeatureSize != other.MinFeatureSize) return false;
         if (this.MinLineWidth != other.MinLineWidth) return false;
         if (this.NoInterpolation != other.NoInterpolation) return false;
         if (this.DitherPPI != other.DitherPPI) return false;
         if (this.ScreenFrequency != other.ScreenFrequency) return false;
         if (this.DitherMode != other.DitherMode) return false;
         if (this.ShowAnnotations != other.ShowAnnotations) return false;

         return true;
      }

      /// <summary>
      /// Copies through the setters, so subscribers get one PropertyChanged for each value that
      /// actually changes. The Id of this instance is kept.
      /// </summary>
      public void CopyContent(LantavoPsSetting source)
      {
         if (source == null) throw new ArgumentNullException(nameof(source));

         this.ApplyTransparency = source.ApplyTransparency;
         this.MinFeatureSize = source.MinFeatureSize;
         this.MinLineWidth = source.MinLineWidth;
         this.NoInterpolation = source.NoInterpolation;
         this.DitherPPI = source.DitherPPI;
         this.ScreenFrequency = source.ScreenFrequency;
         this.DitherMode = source.DitherMode;
         this.ShowAnnotations = source.ShowAnnotations;
      }

      /// <summary>
      /// With prefix "Job: " the markers read "Job: LantavoPsSetting begin" and "Job:
      /// LantavoPsSetting end", with one debug line per option between them. The Id is not traced.
      /// </summary>
      public void Trace(string prefix)
      {
         LantavoTracer.TraceDebug(prefix + nameof(LantavoPsSetting) + " begin");
         {
            LantavoTracer.TraceDebug("ApplyTransparency = {0}", this.ApplyTransparency);
            LantavoTracer.TraceDebug("MinFeatureSize    = {0}", this.MinFeatureSize);
            LantavoTracer.TraceDebug("MinLineWidth      = {0}", this.MinLineWidth);
            LantavoTracer.TraceDebug("NoInterpolation   = {0}", this.NoInterpolation);
            LantavoTracer.TraceDebug("DitherPPI         = {0}", this.DitherPPI);
            LantavoTracer.TraceDebug("ScreenFrequency   = {0}", this.ScreenFrequency);
            LantavoTracer.TraceDebug("DitherMode        = {0}", this.DitherMode);
            LantavoTracer.TraceDebug("ShowAnnotations   = {0}", this.ShowAnnotations);
         }
         LantavoTracer.TraceDebug(prefix + nameof(LantavoPsSetting) + " end");
      }

      #region --- Constructors ---

      /// <summary>
      /// Only the Id is assigned here. Every option keeps its CLR default (false, 0, or the enum's
      /// zero value), so DitherPPI and ScreenFrequency start at 0 and not at the Default constants
      /// above.
      /// </summary>
      public LantavoPsSetting()
      {
         this._id = LantavoIdGenerator.GenerateNewInt64<LantavoPsSetting>();
      }
      #endregion --- Constructors ---

      #region --- Properties ---

      private long _id;
      /// <summary>
      /// The data contract serializer does not run the constructor, so a deserialized Id comes from
      /// the stream and not from the generator.
      /// </summary>
      [DataMember]
      public long Id
      {
         get { return this._id; }
         set
         {
            if (this._id != value)
            {
               this._id = value;
               RaisePropertyChanged("Id");
            }
         }
      }

      private double _screenFrequency;
      [DataMember]
      public double ScreenFrequency
      {
         get { return this._screenFrequency; }
         set
         {
            if (this._screenFrequency != value)
            {
               this._screenFrequency = value;
               RaisePropertyChanged("ScreenFrequency");
            }
         }
      }

      private bool _applyTransparency;
      [DataMember]
      public bool ApplyTransparency
      {
         get { return this._applyTransparency; }
         set
         {
            if (this._applyTransparency != value)
            {
               this._applyTransparency = value;
               RaisePropertyChanged("ApplyTransparency");
            }
         }
      }

      /// <summary>
      /// These static options are shared by every instance in the process. Changing one affects all
      /// settings at once and raises no PropertyChanged.
      /// </summary>
      public static LantavoPostscriptAntialiasingMode TextAlphaBits { get; set; } = LantavoPostscriptAntialiasingMode.No;

      public static LantavoPostscriptAntialiasingMode GraphicsAlphaBits { get; set; } = LantavoPostscriptAntialiasingMode.No;

      public static bool AlignToPixels { get; set; } = false;

      public static bool SuppressDelayBind { get; set; } = true;

      public static byte MinimumLineWidthMode { get; set; } = 1;

      private LantavoPostscriptDitherModeEx _ditherMode;
      [DataMember]
      public LantavoPostscriptDitherModeEx DitherMode
      {
         get { return this._ditherMode; }
         set
         {
            if (this._ditherMode != value)
            {
               this._ditherMode = value;
               RaisePropertyChanged("DitherMode");
            }
         }
      }

      private bool _noInterpolation;
      [DataMember]
      public bool NoInterpolation
      {
         get { return this._noInterpolation; }
         set
         {
            if (this._noInterpolation != value)
            {
               this._noInterpolation = value;
               RaisePropertyChanged("NoInterpolation");
            }
         }
      }

      private double _ditherPPI;
      [DataMember]
      public double DitherPPI
      {
         get { return this._ditherPPI; }
         set
         {
            if (this._ditherPPI != value)
            {
               this._ditherPPI = value;
               RaisePropertyChanged("DitherPPI");
            }
         }
      }

      private LantavoPostscriptMinFeatureSize _minFeatureSize;
      [DataMember]
      public LantavoPostscriptMinFeatureSize MinFeatureSize
      {
         get { return this._minFeatureSize; }
         set
         {
            if (this._minFeatureSize != value)
            {
               this._minFeatureSize = value;
               RaisePropertyChanged("MinFeatureSize");
            }
         }
      }

      private LantavoPostscriptMinLineWidth _minLineWidth;
      [DataMember]
      public LantavoPostscriptMinLineWidth MinLineWidth
      {
         get { return this._minLineWidth; }
         set
         {
            if (this._minLineWidth != value)
            {
               this._minLineWidth = value;
               RaisePropertyChanged("MinLineWidth");
            }
         }
      }

      private bool _showAnnotations;
      [DataMember]
      public bool ShowAnnotations
      {
         get { return this._showAnnotations; }
         set
         {
            if (this._showAnnotations != value)
            {
               this._showAnnotations = value;
               RaisePropertyChanged("ShowAnnotations");
            }
         }
      }
      #endregion --- Properties ---

      #region --- Auxilliary methods and properties ---
      /// <summary>
      /// Compares settings through the Id projection passed to LantavoTransformationComparer,
      /// whereas ValueEquals and ContentEquals compare the option values.
      /// </summary>
      public static readonly IEqualityComparer<LantavoPsSetting> IdComparer =
         new LantavoTransformationComparer<LantavoPsSetting, long>(x => x.Id);
      #endregion --- Auxilliary methods and properties ---

      /// <summary>
      /// An Id of zero or below is replaced by a newly generated one, and a positive Id is kept.
      /// There are no child entities to visit.
      /// </summary>
      public virtual void FixTemporaryIdsOnObjectGraph()
      {
         if (this.Id <= 0) this.Id = LantavoIdGenerator.GenerateNewInt64<LantavoPsSetting>();
      }

      /// <summary>
      /// Uses the same option comparison as ContentEquals and adds the Id unless ignoreId is true.
      /// For example, equal options with Ids 5 and 7 are unequal when ignoreId is false and equal
      /// when it is true.
      /// </summary>
      public virtual bool ValueEquals(LantavoPsSetting other, bool ignoreId)
      {
         if (other == null) return false;
         if (other == this) return true;
         if (other.GetType() != this.GetType()) return false;

         if (this.Id != other.Id && !ignoreId) return false;
         if (this.ScreenFrequency != other.ScreenFrequency) return false;
         if (this.ApplyTransparency != other.ApplyTransparency) return false;
         if (this.DitherMode != other.DitherMode) return false;
         if (this.NoInterpolation != other.NoInterpolation) return false;
         if (this.DitherPPI != other.DitherPPI) return false;
         if (this.MinFeatureSize != other.MinFeatureSize) return false;
         if (this.MinLineWidth != other.MinLineWidth) return false;
         if (this.ShowAnnotations != other.ShowAnnotations) return false;

         return true;
      }

      /// <summary>
      /// Copies the option values in place through the setters and leaves Id untouched, so the
      /// target keeps its identity.
      /// </summary>
      public void ValueEqualizeTo(LantavoPsSetting other, Action<object> actionWhenRemoved)
      {
         if (other == null) throw new ArgumentNullException(nameof(other));

         this.ScreenFrequency = other.ScreenFrequency;
         this.ApplyTransparency = other.ApplyTransparency;
         this.DitherMode = other.DitherMode;
         this.NoInterpolation = other.NoInterpolation;
         this.DitherPPI = other.DitherPPI;
         this.MinFeatureSize = other.MinFeatureSize;
         this.MinLineWidth = other.MinLineWidth;
         this.ShowAnnotations = other.ShowAnnotations;
      }

      /// <summary>
      /// Visits this entity as a leaf. If exclusion returns true, nothing is called; otherwise
      /// initialAction runs and then finalAction. parentAction is not invoked here.
      /// </summary>
      public virtual void CallOnObjectGraph(
         Action<ILantavoJobDefinitionEntity> initialAction,
         Action<ILantavoJobDefinitionEntity, ILantavoJobDefinitionEntity> parentAction,
         Action<ILantavoJobDefinitionEntity> finalAction,
         Func<ILantavoJobDefinitionEntity, bool> exclusion)
      {
         if ((exclusion != null) && exclusion(this)) return;

         initialAction?.Invoke(this);
         finalAction?.Invoke(this);
      }

      #region ILantavoJobDefinitionEntity NavProps Accessor Members

      /// <summary>
      /// A null parent name and empty lists report no navigation properties. The virtual accessors
      /// hand every instance the same shared static list objects.
      /// </summary>
      public static string ParentNavigationPropertyNameStatic { get; } = null;
      public virtual string ParentNavigationPropertyName => ParentNavigationPropertyNameStatic;

      public static IReadOnlyList<string> NonParentNavigationPropertyNamesStatic { get; } = new List<string>();
      public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithFileDetail => NonParentNavigationPropertyNamesStatic;
      public virtual IReadOnlyList<string> NonParentNavigationPropertyNamesWithoutFileDetail => NonParentNavigationPropertyNamesStatic;

      public static IReadOnlyList<string> NonParentNavigationPropertyPathsStatic { get; } = new List<string>();
      public virtual IReadOnlyList<string> NonParentNavigationPropertyPaths => NonParentNavigationPropertyPathsStatic;

      public static IReadOnlyList<string> NonParentNavigationPropertyPathsReducedStatic { get; } = new List<string>();
      public virtual IReadOnlyList<string> NonParentNavigationPropertyPathsReduced => NonParentNavigationPropertyPathsReducedStatic;

      #endregion ILantavoJobDefinitionEntity NavProps Accessor Members

      #region --- INotifyPropertyChanged Support ---

      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raises the event and informs the handlers of the event about the change.
      /// </summary>
      /// <param name="propertyName">The name of the property that has been altered.</param>
      protected void RaisePropertyChanged(string propertyName)
      {
         this.PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
      }
      #endregion --- INotifyPropertyChanged Support ---

      #region IDeserializationCallback related

      /// <summary>
      /// This flag is true only between the OnDeserializing and OnDeserialized callbacks, which is
      /// while the serializer assigns the data members through their setters.
      /// </summary>
      protected bool IsDeserializing { get; private set; } = false;

      [OnDeserializing]
      public void OnDeserializingMethod(StreamingContext context)
      {
         this.IsDeserializing = true;
      }

      [OnDeserialized]
      public void OnDeserializedMethod(StreamingContext context)
      {
         this.IsDeserializing = false;
      }

      #endregion IDeserializationCallback related
   }
}
