using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
   /// <summary>
   /// This class implements effective scaling placement.
   /// </summary>
   [DataContract(IsReference = true)]
   public class LantavoEffectiveScalingPlacement : INotifyPropertyChanged, ILantavoValueEquatable<LantavoEffectiveScalingPlacement>, ILantavoValueEqualizable<LantavoEffectiveScalingPlacement>
   {
      #region constants

      /// <summary>
      /// Name of the <see cref="ScalingFactor"/> property.
      /// </summary>
      public const string ScalingFactorPropertyName = "ScalingFactor";

      /// <summary>
      /// Name of the <see cref="OutputRotation"/> property.
      /// </summary>
      public const string OutputRotationPropertyName = "OutputRotation";

      /// <summary>
      /// Name of the <see cref="OutputImageSize"/> property.
      /// </summary>
      public const string OutputImageSizePropertyName = "OutputImageSize";

      /// <summary>
      /// Name of the <see cref="OutputWhiteBorder"/> property.
      /// </summary>
      public const string OutputWhiteBorderPropertyName = "OutputWhiteBorder";

      /// <summary>
      /// Name of the <see cref="OutputCropBorder"/> property.
      /// </summary>
      public const string OutputCropBorderPropertyName = "OutputCropBorder";

      /// <summary>
      /// Name of the <see cref="OutputAnchorRoll"/> property.
      /// </summary>
      public const string OutputAnchorRollPropertyName = "OutputAnchorRoll";

      /// <summary>
      /// Name of the <see cref="IsOversized"/> property.
      /// </summary>
      public const string IsOversizedPropertyName = "IsOversized";

      #endregion

      #region fields

      private bool _isOversized;
      private double _scalingFactor;
      private LantavoRotation _outputRotation;
      private int _outputFoldingProgramNumber;
      private LantavoAnchorRoll _outputAnchorRoll;
      private int _outputDelayForNextPage;
      private LantavoMillimeterSize _outputImageSize;
      private LantavoMillimeterBorder _outputCropBorder;
      private LantavoMillimeterBorder _outputWhiteBorder;

      #endregion

      #region properties

      /// <summary>
      /// Gets or sets a value indicating whether this instance is oversized (i.e. the aut-align option to cut output is active
      /// but the positioning and rotation causes the output to be cut after all).
      /// </summary>
      /// <value>
      /// <c>true</c> if this instance is oversized; otherwise, <c>false</c>.
      /// </value>
      public bool IsOversized
      {
         // IsOversized has no DataMember attribute, so the data contract serializer neither writes
         // nor reads it.
         get
         {
            return _isOversized;
         }

         set
         {
            if (value != _isOversized)
            {
               _isOversized = value;
               RaisePropertyChanged(IsOversizedPropertyName);
            }
         }
      }

      #endregion

      #region methods

      /// <summary>
      /// Copies the content from the original into the current one.
      /// </summary>
      /// <param name="original">The original from which to copy content.</param>
      public void CopyContent(LantavoEffectiveScalingPlacement original)
      {
         // A null original throws before anything is copied.
         if (original == null)
         {
            throw new ArgumentNullException(nameof(original));
         }

         ScalingFactor = original.ScalingFactor;

         OutputRotation = original.OutputRotation;

         // The borders are copied into the existing objects, so references to them held elsewhere
         // see the new values. OutputCropBorder and OutputWhiteBorder must therefore be non-null.
         OutputCropBorder.CopyContent(original.OutputCropBorder);

         // The size, in contrast, is replaced by a new object on every call, so PropertyChanged
         // for OutputImageSize is raised even when the values are equal, and the new object is
         // never shared with original.
         OutputImageSize = new LantavoMillimeterSize(original.OutputImageSize);

         OutputWhiteBorder.CopyContent(original.OutputWhiteBorder);

         OutputFoldingProgramNumber = original.OutputFoldingProgramNumber;

         OutputAnchorRoll = original.OutputAnchorRoll;

         OutputDelayForNextPage = original.OutputDelayForNextPage;

         // IsOversized is copied here, although it is not a data member.
         IsOversized = original.IsOversized;
      }
      #endregion

      #region constructors

      /// <summary>
      /// Instantiates a new instance of this type.
      /// </summary>
      public LantavoEffectiveScalingPlacement()
      {
         // CopyContent and ValueEqualizeTo dereference these three without null checks, so a new
         // instance starts with all of them set.
         _outputImageSize = new LantavoMillimeterSize();
         _outputCropBorder = new LantavoMillimeterBorder();
         _outputWhiteBorder = new LantavoMillimeterBorder();
      }

      #endregion

      #region properties

      /// <summary>
      /// Gets or sets the scaling factor.
      /// </summary>
      [DataMember]
      public double ScalingFactor
      {
         get { return _scalingFactor; }
         set
         {
            if (_scalingFactor != value)
            {
               _scalingFactor = value;
               // Setters raise PropertyChanged with the name constants above only when the value
               // changes.
               RaisePropertyChanged(ScalingFactorPropertyName);
            }
         }
      }

      /// <summary>
      /// Gets or sets the output rotation.
      /// </summary>
      [DataMember]
      public LantavoRotation OutputRotation
      {
         get { return _outputRotation; }
         set
         {
            if (_outputRotation != value)
            {
               _outputRotation = value;
               RaisePropertyChanged(OutputRotationPropertyName);
            }
         }
      }

      /// <summary>
      /// Gets or sets the output folding program number.
      /// </summary>
      [DataMember]
      public int OutputFoldingProgramNumber
      {
         get { return _outputFoldingProgramNumber; }
         set
         {
            if (_outputFoldingProgramNumber != value)
            {
               _outputFoldingProgramNumber = value;
               // The property name is a literal here, not a constant; it must follow a rename of
               // the property.
               RaisePropertyChanged("OutputFoldingProgramNumber");
            }
         }
      }

      /// <summary>
      /// Gets or sets the roll at which the web was anchored for scaling.
      /// </summary>
      [DataMember]
      public LantavoAnchorRoll OutputAnchorRoll
      {
         get { return _outputAnchorRoll; }
         set
         {
            if (_outputAnchorRoll != value)
            {
               _outputAnchorRoll = value;
               RaisePropertyChanged(OutputAnchorRollPropertyName);
            }
         }
      }

      /// <summary>
      /// Gets or sets the delay after this page in number of resolution lines of the printer pass when the output device is a printer with delay control.
      /// </summary>
      [DataMember]
      public int OutputDelayForNextPage
      {
         get { return _outputDelayForNextPage; }
         set
         {
            if (_outputDelayForNextPage != value)
            {
               _outputDelayForNextPage = value;
               // Literal name; keep it in step with the property name.
               RaisePropertyChanged("OutputDelayForNextPage");
            }
         }
      }

      /// <summary>
      /// Gets or sets the size of the output image.
      /// </summary>
      [DataMember]
      public LantavoMillimeterSize OutputImageSize
      {
         get { return _outputImageSize; }
         set
         {
            // Compared by reference: assigning a different object with equal values still raises
            // PropertyChanged, while changing the held object in place raises nothing here.
            if (!ReferenceEquals(_outputImageSize, value))
            {
               _outputImageSize = value;
               RaisePropertyChanged(OutputImageSizePropertyName);
            }
         }
      }

      /// <summary>
      /// Gets or sets the output crop border (if any).
      /// </summary>
      [DataMember]
      public LantavoMillimeterBorder OutputCropBorder
      {
         get { return _outputCropBorder; }
         set
         {
            // Same reference rule as OutputImageSize; null is accepted.
            if (!ReferenceEquals(_outputCropBorder, value))
            {
               _outputCropBorder = value;
               RaisePropertyChanged(OutputCropBorderPropertyName);
            }
         }
      }

      /// <summary>
      /// Gets or sets the output white border (if any).
      /// </summary>
      [DataMember]
      public LantavoMillimeterBorder OutputWhiteBorder
      {
         get { return _outputWhiteBorder; }
         set
         {
            if (!ReferenceEquals(_outputWhiteBorder, value))
            {
               _outputWhiteBorder = value;
               RaisePropertyChanged(OutputWhiteBorderPropertyName);
            }
         }
      }

      #endregion

      #region ILantavoValueEquatable

      /// <summary>
      /// Compares this instance to another instance and returns a value indicating whether they are value equal.
      /// </summary>
      /// <param name="other">Other instance.</param>
      /// <param name="ignoreId">Value indicating whether to ignore those properties which serve as unique object identifiers.</param>
      /// <returns>true if instances are value equal, false otherwise.</returns>
      public virtual bool ValueEquals(LantavoEffectiveScalingPlacement other, bool ignoreId)
      {
         if (other == null) return false;
         if (ReferenceEquals(other, this)) return true;
         if (other.GetType() != GetType()) return false;
         // ScalingFactor is compared exactly; 1.0 and 0.9999999 differ.
         if (ScalingFactor != other.ScalingFactor) return false;
         if (OutputRotation != other.OutputRotation) return false;
         if (OutputFoldingProgramNumber != other.OutputFoldingProgramNumber) return false;
         if (OutputAnchorRoll != other.OutputAnchorRoll) return false;
         if (OutputDelayForNextPage != other.OutputDelayForNextPage) return false;
         // Each sub-object matches only a null on the other side when it is null itself; otherwise
         // it compares by value with the same ignoreId.
         if (!(OutputImageSize == null ? other.OutputImageSize == null : OutputImageSize.ValueEquals(other.OutputImageSize, ignoreId))) return false;
         if (!(OutputCropBorder == null ? other.OutputCropBorder == null : OutputCropBorder.ValueEquals(other.OutputCropBorder, ignoreId))) return false;
         if (!(OutputWhiteBorder == null ? other.OutputWhiteBorder == null : OutputWhiteBorder.ValueEquals(other.OutputWhiteBorder, ignoreId))) return false;
         return true;
      }

      /// <summary>
      /// Updates the properties in this instance to have exactly the same values of the other instance.
      /// </summary>
      /// <param name="other">Target which holds the values to copy from.</param>
      /// <param name="actionWhenRemoved">An action to be taken on objects when they are regarded as removed from an object graph.</param>
      public void ValueEqualizeTo(LantavoEffectiveScalingPlacement other, Action<object> actionWhenRemoved)
      {
         // A null other throws before any value changes.
         if (other == null)
         {
            throw new ArgumentNullException(nameof(other));
         }

         ScalingFactor = other.ScalingFactor;
         OutputRotation = other.OutputRotation;
         OutputFoldingProgramNumber = other.OutputFoldingProgramNumber;
         OutputAnchorRoll = other.OutputAnchorRoll;
         OutputDelayForNextPage = other.OutputDelayForNextPage;
         // Unlike CopyContent, all three sub-objects are updated in place, so no PropertyChanged
         // for them is raised here and existing references stay valid. The caller's
         // actionWhenRemoved is not passed on.
         OutputImageSize.ValueEqualizeTo(other.OutputImageSize, null);
         OutputCropBorder.ValueEqualizeTo(other.OutputCropBorder, null);
         OutputWhiteBorder.ValueEqualizeTo(other.OutputWhiteBorder, null);
      }
      #endregion



      #region INotifyPropertyChanged

      /// <summary>
      /// Occurs when a property value changes.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raises the <see cref="PropertyChanged" /> event.
      /// </summary>
      /// <param name="propertyName">Name of the changed property.</param>
      /// <exception cref="System.ArgumentNullException"><paramref name="propertyName"/> is null or empty.</exception> 
      protected void RaisePropertyChanged(string propertyName)
      {
         LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
      }

      #endregion
   }
}
