/*
 * Combines a relative position and a relative size into a rectangle inside a unit container. A
 * single event, ComplexPropertyChanging, reports every change to the rectangle or to either child.
 * The rectangle subscribes to its own PropertyChanged and to the current Position and Size. When a
 * child object is replaced, the subscription moves from the old object to the new one, and the
 * backup fields remember which objects are subscribed. The data contract serializer skips
 * constructors, so the same wiring runs again after deserialization.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
   [DataContract(IsReference = true)]
   [KnownType(typeof(LantavoRelativePosition))]
   [KnownType(typeof(LantavoRelativeSize))]
   public class LantavoRelativeRectangle :
      INotifyPropertyChanged,
      ILantavoValueEquatable<LantavoRelativeRectangle>,
      ILantavoValueEqualizable<LantavoRelativeRectangle>
   {
      private LantavoRelativePosition _position;
      private LantavoRelativeSize _size;

      /// <summary>
      /// These record which Position and Size objects currently carry the Child_PropertyChanged
      /// subscription, so the old object can be unsubscribed once the property points to a new one.
      /// </summary>
      private LantavoRelativePosition _positionBackup;
      private LantavoRelativeSize _sizeBackup;

      #region Constructors and other Instance Stuff

      public LantavoRelativeRectangle()
      {
         _position = new LantavoRelativePosition();
         _size = new LantavoRelativeSize();
         AdditionalLantavoRelativeRectangleInitialization();
      }

      /// <summary>
      /// Runs once per instance, either from the constructor or after deserialization. Null
      /// children are tolerated. The subscription to the rectangle's own event is what routes a
      /// replaced Position or Size to Own_PropertyChanged.
      /// </summary>
      private void AdditionalLantavoRelativeRectangleInitialization()
      {
         _positionBackup = _position;
         _sizeBackup = _size;

         if (_positionBackup != null)
            _positionBackup.PropertyChanged += Child_PropertyChanged;
         if (_sizeBackup != null)
            _sizeBackup.PropertyChanged += Child_PropertyChanged;

         PropertyChanged += Own_PropertyChanged;
      }
      #endregion Constructors and other Instance Stuff

      #region DataMember Properties

      [DataMember]
      public LantavoRelativePosition Position
      {
         get { return _position; }
         set
         {
            if (_position != value)
            {
               _position = value;
               RaisePropertyChanged("Position");
            }
         }
      }

      [DataMember]
      public LantavoRelativeSize Size
      {
         get { return _size; }
         set
         {
            if (_size != value)
            {
               _size = value;
               RaisePropertyChanged("Size");
            }
         }
      }
      #endregion DataMember Properties

      #region --- ILantavoValueEquatable, ILantavoValueEqualizable ---

      /// <summary>
      /// Children are compared by value. Both null counts as equal, and exactly one null counts as
      /// unequal.
      /// </summary>
      public virtual bool ValueEquals(LantavoRelativeRectangle other, bool ignoreId)
      {
         if (other == null) return false;
         if (other == this) return true;

         if (other.GetType() != this.GetType()) return false;

         if (this.Position == null ? other.Position != null : !this.Position.ValueEquals(other.Position, ignoreId)) return false;
         if (this.Size == null ? other.Size != null : !this.Size.ValueEquals(other.Size, ignoreId)) return false;

         return true;
      }

      /// <summary>
      /// Writes into the existing child objects, so the rectangle keeps its own Position and Size
      /// instances together with their subscriptions.
      /// </summary>
      public void ValueEqualizeTo(LantavoRelativeRectangle other, Action<object> actionWhenRemoved)
      {
         if (other == null) throw new ArgumentNullException("other");

         this.Position.ValueEqualizeTo(other.Position, null);
         this.Size.ValueEqualizeTo(other.Size, null);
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


      public double Area { get { return this.Size.Area; } }


      /// <summary>
      /// The chained this() creates fresh children first, so the copy shares no child object with
      /// the original and later changes to one do not reach the other.
      /// </summary>
      public LantavoRelativeRectangle(LantavoRelativeRectangle original)
         : this()
      {
         if (original == null) throw new ArgumentNullException("original");

         this.Position.CopyContentFrom(original.Position);
         this.Size.CopyContentFrom(original.Size);
      }

      public LantavoRelativeRectangle(double left, double top, double width, double height)
         : this()
      {
         this.Position.Left = left;
         this.Position.Top = top;
         this.Size.Width = width;
         this.Size.Height = height;
      }

      public void Reset()
      {
         this.Position.Reset();
         this.Size.Reset();
      }

      public void CopyContentFrom(LantavoRelativeRectangle source)
      {
         if (source == null) throw new ArgumentNullException("source");

         this.Position.CopyContentFrom(source.Position);
         this.Size.CopyContentFrom(source.Size);
      }

      /// <summary>
      /// After checking for one of the four allowed angles, the rectangle is remapped inside the
      /// unit square, and a full turn changes nothing. Each case first saves the coordinate it is
      /// about to overwrite and reads Width or Height before they are swapped, so reordering the
      /// steps changes the result.
      /// </summary>
      public void RotateForward(LantavoRotation rotation)
      {
         if ((rotation != LantavoRotation.Angle90) &&
             (rotation != LantavoRotation.Angle180) &&
             (rotation != LantavoRotation.Angle270) &&
             (rotation != LantavoRotation.Angle360))
            throw new ArgumentException("Invalid rotation value!", nameof(rotation));

         switch (rotation)
         {
            case LantavoRotation.Angle360:
               return;
            // For example, L 0.1, T 0.2, W 0.3, H 0.4 becomes L 0.2, T 1 - 0.1 - 0.3 = 0.6, W 0.4,
            // H 0.3, which still lies inside the unit square.
            case LantavoRotation.Angle90:
               {
                  double saveLeft = this.Position.Left;
                  this.Position.Left = this.Position.Top;
                  this.Position.Top = 1 - saveLeft - this.Size.Width;
                  double saveWidth = this.Size.Width;
                  this.Size.Width = this.Size.Height;
                  this.Size.Height = saveWidth;
                  break;
               }
            // Both axes are mirrored and the size stays the same. The same example becomes L 1 -
            // 0.1 - 0.3 = 0.6 and T 1 - 0.2 - 0.4 = 0.4.
            case LantavoRotation.Angle180:
               {
                  this.Position.Left = 1 - this.Position.Left - this.Size.Width;
                  this.Position.Top = 1 - this.Position.Top - this.Size.Height;
                  break;
               }
            // The same example becomes T 0.1, L 1 - 0.2 - 0.4 = 0.4, H 0.3, W 0.4.
            case LantavoRotation.Angle270:
               {
                  double saveTop = this.Position.Top;
                  this.Position.Top = this.Position.Left;
                  this.Position.Left = 1 - saveTop - this.Size.Height;
                  double saveHeight = this.Size.Height;
                  this.Size.Height = this.Size.Width;
                  this.Size.Width = saveHeight;
                  break;
               }
         }
      }

      /// <summary>
      /// Undoes RotateForward for the same angle: backward 90 runs the forward 270 steps and the
      /// reverse, while 180 is its own inverse. For example, L 0.2, T 0.6, W 0.4, H 0.3 from the
      /// forward 90 case returns to L 0.1, T 0.2, W 0.3, H 0.4.
      /// </summary>
      public void RotateBackward(LantavoRotation rotation)
      {
         if ((rotation != LantavoRotation.Angle90) &&
             (rotation != LantavoRotation.Angle180) &&
             (rotation != LantavoRotation.Angle270) &&
             (rotation != LantavoRotation.Angle360))
            throw new ArgumentException("Invalid rotation value!", nameof(rotation));

         switch (rotation)
         {
            case LantavoRotation.Angle360:
               return;
            case LantavoRotation.Angle90:
               {
                  double saveTop = this.Position.Top;
                  this.Position.Top = this.Position.Left;
                  this.Position.Left = 1 - saveTop - this.Size.Height;
                  double saveHeight = this.Size.Height;
                  this.Size.Height = this.Size.Width;
                  this.Size.Width = saveHeight;
                  break;
               }
            case LantavoRotation.Angle180:
               {
                  this.Position.Left = 1 - this.Position.Left - this.Size.Width;
                  this.Position.Top = 1 - this.Position.Top - this.Size.Height;
                  break;
               }
            case LantavoRotation.Angle270:
               {
                  double saveLeft = this.Position.Left;
                  this.Position.Left = this.Position.Top;
                  this.Position.Top = 1 - saveLeft - this.Size.Width;
                  double saveWidth = this.Size.Width;
                  this.Size.Width = this.Size.Height;
                  this.Size.Height = saveWidth;
                  break;
               }
         }
      }

      #region --- ComplexPropertyChanging related ---

      /// <summary>
      /// Raised after a change has been applied, once for each change to this rectangle's
      /// properties and for each change the current Position or Size reports. A single rotation can
      /// therefore raise it several times.
      /// </summary>
      public event EventHandler ComplexPropertyChanging;

      private void OnComplexPropertyChanging()
      {
         this.ComplexPropertyChanging?.Invoke(this, new EventArgs());
      }

      /// <summary>
      /// For Position or Size, the old child is unsubscribed and the new one is recorded and
      /// subscribed, so changes inside the new child are reported and changes inside the replaced
      /// child no longer are.
      /// </summary>
      private void Own_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         switch (e.PropertyName)
         {
            case "Position":
               {
                  if (_positionBackup != null)
                     _positionBackup.PropertyChanged -= Child_PropertyChanged;
                  _positionBackup = _position;
                  if (_positionBackup != null)
                     _positionBackup.PropertyChanged += Child_PropertyChanged;
                  break;
               }
            case "Size":
               {
                  if (_sizeBackup != null)
                     _sizeBackup.PropertyChanged -= Child_PropertyChanged;
                  _sizeBackup = _size;
                  if (_sizeBackup != null)
                     _sizeBackup.PropertyChanged += Child_PropertyChanged;
                  break;
               }
         }
         OnComplexPropertyChanging();
      }

      private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         OnComplexPropertyChanging();
      }
      #endregion --- ComplexPropertyChanging related ---

      #region DeserializationRelated

      /// <summary>
      /// Without this step a deserialized rectangle would have no subscriptions and would never
      /// raise ComplexPropertyChanging.
      /// </summary>
      [OnDeserialized]
      private void OnDeserializedMethod(StreamingContext context)
      {
         AdditionalLantavoRelativeRectangleInitialization();
      }
      #endregion DeserializationRelated

      public override string ToString()
      {
         return string.Format(CultureInfo.CurrentCulture, "(P:{0} / S:{1})", this.Position.ToString(), this.Size.ToString());
      }
      #endregion Other Instance Stuff

      #region --- Advice for derived classes ---

      /// <summary>
      /// Calls Swap on both children. For the position this exchanges Left and Top, so (0.1, 0.2)
      /// becomes (0.2, 0.1), with none of the 1 - x terms that the rotations use.
      /// </summary>
      public virtual void SimpleRotate()
      {
         // "mirror" the rectangle
         this.Size.Swap();
         this.Position.Swap();
      }

      #endregion --- Advice for derived classes ---
   }
}
