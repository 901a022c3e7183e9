using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
// ReSharper disable AccessToStaticMemberViaDerivedType

namespace De.Lantavo.Common.Model
{
   /// <summary>
   /// This class implements a despeckle setting.
   /// </summary>
   [DataContract(IsReference = true)]
   public class LantavoDespeckleSetting : INotifyPropertyChanged, ILantavoValueEquatable<LantavoDespeckleSetting>, ILantavoValueEqualizable<LantavoDespeckleSetting>
   {
      #region constants

      /// <summary>
      /// Indicates the minimum possible value for the filter size.
      /// </summary>
      public const byte FilterSizeMinimum = 1;

      /// <summary>
      /// Indicates the maximum possible value for the filter size.
      /// </summary>
      public const byte FilterSizeMaximum = 32;

      /// <summary>
      /// Indicates the minimum possible value for the relative area size.
      /// </summary>
      public const byte RelativeAreaSizeMinimum = 0;

      /// <summary>
      /// Indicates the maximum possible value for the relative area size.
      /// </summary>
      public const byte RelativeAreaSizeMaximum = 100;

      /// <summary>
      /// Indicates the default value for the filter size property.
      /// </summary>
      public const byte FilterSizeDefault = 1;

      /// <summary>
      /// Indicates the default value for the relative area size.
      /// </summary>
      public const byte RelativeAreaSizeDefault = 100;

      /// <summary>
      /// Indicates the default value for the active property.
      /// </summary>
      public const bool ActiveDefault = false;

      /// <summary>
      /// Indicates the default value for the all pixel neighbors property.
      /// </summary>
      public const bool AllPixelNeighborsDefault = false;

      #endregion

      #region fields

      private bool _active;
      private bool _allPixelNeighbors;
      private byte _filterSize;
      private byte _relativeAreaSize;

      #endregion

      #region constructors

      /// <summary>
      /// Instantiates a new instance of this type.
      /// </summary>
      public LantavoDespeckleSetting()
      {
         
      }

      #endregion

      #region methods

      /// <summary>
      /// Copies the values from one instance into the current one.
      /// </summary>
      /// <param name="source">Source object which contains the values which should be copied.</param>
      public void CopyContent(LantavoDespeckleSetting source)
      {
         // A null source throws before any value changes.
         if (source == null)
         {
            throw new ArgumentNullException(nameof(source));
         }

         // Each setter raises PropertyChanged only when the value differs, so copying an identical
         // setting raises nothing.
         Active = source.Active;
         AllPixelNeighbors = source.AllPixelNeighbors;
         FilterSize = source.FilterSize;
         RelativeAreaSize = source.RelativeAreaSize;
      }
      
      /// <summary>
      /// Resets this instance (i.e. de-activates this feature).
      /// </summary>
      public void Reset()
      {
         // Restores all four values to the declared defaults, so a reset instance is also
         // ValueEquals to any other reset instance, not only ContentEquals.
         Active = false;
         AllPixelNeighbors = false;
         FilterSize = FilterSizeDefault;
         RelativeAreaSize = RelativeAreaSizeDefault;
      }
      /// <summary>
      /// Compares the content of the current object for equality with that of another object.
      /// </summary>
      /// <param name="other">The other object.</param>
      /// <returns>
      /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
      /// </returns>
      public bool ContentEquals(LantavoDespeckleSetting other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // Instances of a derived type never compare equal to a base instance.
         if (GetType() != other.GetType())
         {
            return false;
         }

         if (Active != other.Active)
         {
            return false;
         }

         // The filter values only count while Active is true. Two inactive settings with
         // FilterSize 3 and 7 are content-equal, while ValueEquals treats them as different.
         if (Active)
         {
            if (AllPixelNeighbors != other.AllPixelNeighbors)
            {
               return false;
            }

            if (FilterSize != other.FilterSize)
            {
               return false;
            }

            if (RelativeAreaSize != other.RelativeAreaSize)
            {
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// Returns a <see cref="System.String" /> that represents this instance.
      /// </summary>
      /// <returns>
      /// A <see cref="System.String" /> that represents this instance.
      /// </returns>
      public override string ToString()
      {
         // Mirrors ContentEquals: an inactive setting prints only its state, as "Active=False", so
         // two content-equal settings print the same text.
         if (Active)
         {
            return string.Format(CultureInfo.InvariantCulture, "Active={0}, AllPixelNeighbors={1}, FilterSize={2}, RelativeAreaSize={3}", Active, AllPixelNeighbors, FilterSize, RelativeAreaSize);
         }
         else
         {
            return string.Format(CultureInfo.InvariantCulture, "Active={0}", Active);
         }
      }

      #endregion

      #region properties

      /// <summary>
      /// Gets or sets whether to activate despeckle.
      /// </summary>
      [DataMember]
      public bool Active
      {
         get { return _active; }
         set
         {
            // Active alone decides whether the other three settings matter for ContentEquals and
            // ToString.
            if (_active != value)
            {
               _active = value;
               RaisePropertyChanged(nameof(Active));
            }
         }
      }

      /// <summary>
      /// Gets or sets whether to consider all eight neighbor pixels as opposed to four only.
      /// </summary>
      [DataMember]
      public bool AllPixelNeighbors
      {
         get { return _allPixelNeighbors; }
         set
         {
            if (_allPixelNeighbors != value)
            {
               _allPixelNeighbors = value;
               RaisePropertyChanged(nameof(AllPixelNeighbors));
            }
         }
      }

      /// <summary>
      /// Gets or sets the despeckle filter size.
      /// </summary>
      [DataMember]
      public byte FilterSize
      {
         get { return _filterSize; }
         set
         {
            if (_filterSize != value)
            {
               _filterSize = value;
               RaisePropertyChanged(nameof(FilterSize));
            }
         }
      }

      /// <summary>
      /// Gets or sets the relative area size.
      /// </summary>
      [DataMember]
      public byte RelativeAreaSize
      {
         get { return _relativeAreaSize; }
         set
         {
            if (_relativeAreaSize != value)
            {
               _relativeAreaSize = value;
               RaisePropertyChanged(nameof(RelativeAreaSize));
            }
         }
      }

      #endregion

      #region ILantavoValueEquatable<LantavoDespeckleSetting> members

      /// <summary>
      /// Compares this instance to another instance and returns a value indicating whether they are value equal.
      /// </summary>
      /// <param name="other">Other instance.</param>
      /// <param name="ignoreId">Value indicating whether to ignore those properties which serve as unique object identifiers.</param>
      /// <returns>true if instances are value equal, false otherwise.</returns>
      public virtual bool ValueEquals(LantavoDespeckleSetting other, bool ignoreId)
      {
         // Unlike ContentEquals, all four values are compared whatever Active is. The type has no
         // id, so ignoreId has no effect.
         if (other == null) return false;
         if (ReferenceEquals(other, this)) return true;
         if (other.GetType() != GetType()) return false;
         if (Active != other.Active) return false;
         if (AllPixelNeighbors != other.AllPixelNeighbors) return false;
         if (FilterSize != other.FilterSize) return false;
         if (RelativeAreaSize != other.RelativeAreaSize) return false;
         return true;
      }

      /// <summary>
      /// Updates the properties in this instance to have exactly the same values of the other instance.
      /// </summary>
      /// <param name="other">Target which holds the values to copy from.</param>
      /// <param name="actionWhenRemoved">An action to be taken on objects when they are regarded as removed from an object graph.</param>
      public void ValueEqualizeTo(LantavoDespeckleSetting other, Action<object> actionWhenRemoved)
      {
         // This type owns no child objects, so actionWhenRemoved is never called.
         if (other == null)
         {
            throw new ArgumentNullException(nameof(other));
         }

         // Copies the same four values as CopyContent; a null other throws before any of them
         // changes.
         Active = other.Active;
         AllPixelNeighbors = other.AllPixelNeighbors;
         FilterSize = other.FilterSize;
         RelativeAreaSize = other.RelativeAreaSize;
      }
      #endregion

      #region INotifyPropertyChanged

      /// <summary>
      /// Occurs when a property value changes.
      /// </summary>
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Raises the <see cref="PropertyChanged"/> event.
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
