/*
 * Holds a two-coordinate position (Left, Top) as doubles, serialized through the data contract and
 * reporting each actual change through PropertyChanged. Besides value comparison and in-place
 * copying, it can reset to the origin, swap the two coordinates and format itself as
 * culture-dependent text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
   /// <summary>
   /// This class describes the position of a rectange 
   /// somewhere withing a container calculated/normalized relative to the dimensions of the container.
   /// </summary>
   [DataContract(IsReference = true)]
   public class LantavoRelativePosition :
      INotifyPropertyChanged,
      ILantavoValueEquatable<LantavoRelativePosition>,
      ILantavoValueEqualizable<LantavoRelativePosition>
   {
      #region Instance Stuff

      private double _left;
      private double _top;
      public const string LeftPropertyName = "Left";
      public const string TopPropertyName = "Top";

      #region Constructors

      public LantavoRelativePosition()
         : base()
      {
      }
      #endregion Constructors

      #region DataMember Properties

      [DataMember]
      public double Left
      {
         get { return _left; }
         set
         {
            if (_left != value)
            {
               _left = value;
               RaisePropertyChanged("Left");
            }
         }
      }

      [DataMember]
      public double Top
      {
         get { return _top; }
         set
         {
            if (_top != value)
            {
               _top = value;
               RaisePropertyChanged("Top");
            }
         }
      }
      #endregion DataMember Properties

      #region --- ILantavoValueEquatable, ILantavoValueEqualizable ---

      /// <summary>
      /// Both coordinates are compared exactly after a type check. The class has no Id, so ignoreId
      /// has no effect. For example, (0.5, 0.25) equals (0.5, 0.25) but not (0.5, 0.2500001).
      /// </summary>
      public virtual bool ValueEquals(LantavoRelativePosition other, bool ignoreId)
      {
         if (other == null) return false;
         if (other == this) return true;

         if (other.GetType() != this.GetType()) return false;

         if (this.Left != other.Left) return false;
         if (this.Top != other.Top) return false;

         return true;
      }

      /// <summary>
      /// Copies through the setters, so listeners get one PropertyChanged for each coordinate that
      /// differs.
      /// </summary>
      public void ValueEqualizeTo(LantavoRelativePosition other, Action<object> actionWhenRemoved)
      {
         if (other == null) throw new ArgumentNullException("other");

         this.Left = other.Left;
         this.Top = other.Top;
      }
      #endregion --- ILantavoValueEquatable, ILantavoValueEqualizable ---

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

      #region Other Instance Stuff


      /// <summary>
      /// No listener can be attached during construction, so the setter calls here notify nobody.
      /// </summary>
      public LantavoRelativePosition(LantavoRelativePosition original)
         : this()
      {
         if (original == null) throw new ArgumentNullException("original");

         this.Left = original.Left;
         this.Top = original.Top;
      }

      public LantavoRelativePosition(double left, double top)
         : this()
      {
         this.Left = left;
         this.Top = top;
      }

      public void Reset()
      {
         this.Left = 0;
         this.Top = 0;
      }

      /// <summary>
      /// CopyContent and CopyContentFrom run the same steps. Both throw on a null source and
      /// otherwise raise at most two PropertyChanged events.
      /// </summary>
      public void CopyContent(LantavoRelativePosition source)
      {
         if (source == null) throw new ArgumentNullException("source");

         this.Left = source.Left;
         this.Top = source.Top;
      }

      public void CopyContentFrom(LantavoRelativePosition source)
      {
         if (source == null) throw new ArgumentNullException("source");

         this.Left = source.Left;
         this.Top = source.Top;
      }

      /// <summary>
      /// The temporary keeps the old Left, which the next line would otherwise overwrite, so (0.2,
      /// 0.7) becomes (0.7, 0.2). Equal coordinates produce no events.
      /// </summary>
      public void Swap()
      {
         double swap = this.Left;
         this.Left = this.Top;
         this.Top = swap;
      }

      /// <summary>
      /// The conventional ToString() method.
      /// </summary>
      /// <returns>
      /// Returns a string describing this position.
      /// </returns>
      public override string ToString()
      {
         // Uses the current culture, so 0.5 prints as 0.5 under an English culture and as 0,5
         // under a German one, for example (L:0,5 x T:0,25).
         return string.Format(CultureInfo.CurrentCulture, "(L:{0} x T:{1})", Left, Top);
      }
      #endregion Other Instance Stuff

      #region Constant Instance Stuff

      public const double NonUnitaryLeft = -1.0;

      public const double NonUnitaryTop = -1.0;

      #endregion Constant Instance Stuff
      #endregion Instance Stuff
   }
}
