using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// This entity is used to store cut marks and cull markings in the LantavoJobDefinition.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoBorder : INotifyPropertyChanged, ILantavoValueEquatable<LantavoBorder>
    {
        // fields
        private double _left;
        /// <summary>
        /// The four distances start at 0.0, so a border built with the parameterless constructor
        /// has no margin on any side.
        /// </summary>
        private double _top;
        private double _right;
        private double _bottom;

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoBorder"/> class.
        /// </summary>
        public LantavoBorder()
        {
        }

        /// <summary>
        /// Gets or sets the left border distance in millimeters.
        /// </summary>
        [DataMember]
        public double Left
        {
            get => _left;

            set
            {
                // Setting the same value again raises no PropertyChanged. Because this uses double
                // equality, NaN never equals itself, so assigning NaN raises the event every time.
                if (_left != value)
                {
                    _left = value;
                    RaisePropertyChanged("Left");
                }
            }
        }

        /// <summary>
        /// Gets or sets the top border distance in millimeters.
        /// </summary>
        [DataMember]
        public double Top
        {
            get => _top;

            set
            {
                if (_top != value)
                {
                    _top = value;
                    RaisePropertyChanged("Top");
                }
            }
        }

        /// <summary>
        /// Gets or sets the right border distance in millimeters.
        /// </summary>
        [DataMember]
        public double Right
        {
            get => _right;

            set
            {
                if (_right != value)
                {
                    _right = value;
                    RaisePropertyChanged("Right");
                }
            }
        }

        /// <summary>
        /// Gets or sets the bottom border distance in millimeters.
        /// </summary>
        [DataMember]
        public double Bottom
        {
            get => _bottom;

            set
            {
                if (_bottom != value)
                {
                    _bottom = value;
                    RaisePropertyChanged("Bottom");
                }
            }
        }

        #region Implementation of ILantavoValueEquatable<in LantavoBorder>

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="other">
        /// Another instance to compare to.
        /// </param>
        /// <param name="ignoreId">
        /// Indicates that the ValueEqauls method should ignore LANTAVO-Entity <see cref="ILantavoEntityId">id</see>s when comparing relevant data
        /// </param>
        /// <returns>
        /// true if LantavoBorder (or a derived type) and the current object have equal values; otherwise, false.
        /// </returns>
        public virtual bool ValueEquals(LantavoBorder other, bool ignoreId)
        {
            // The null and same-instance checks come first, so the type comparison below never
            // dereferences null.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // An exact runtime type match keeps a derived border from comparing equal to a base
            // one. Without it, equality could differ depending on which side is asked.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // check all data relevant fields for equality and "early bail" if some are not equal
            if (Left != other.Left)
            {
                return false;
            }

            if (Top != other.Top)
            {
                return false;
            }

            if (Right != other.Right)
            {
                return false;
            }

            if (Bottom != other.Bottom)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Occurs, when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies clients, typically binding clients, that a property value has changed.
        /// </summary>
        /// <param name="propertyName">
        /// The name of the property that has changed.
        /// </param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The raise goes through a shared helper, so a handler that is null because nobody
            // subscribed is that helper's concern and not this class's.
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region [Operations]

        /// <summary>
        /// This is a copy constructor. The values are copied through the setters, but no handler
        /// can be attached yet, so no PropertyChanged reaches anyone.
        /// </summary>
        public LantavoBorder(LantavoBorder original)
           : this()
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            Bottom = original.Bottom;
            Left = original.Left;
            Top = original.Top;
            Right = original.Right;
        }

        /// <summary>
        /// The parameter order is left, top, right, bottom. Assigning in a different order does not
        /// matter, because the setters have no side effects besides notification.
        /// </summary>
        public LantavoBorder(double left, double top, double right, double bottom)
           : this()
        {
            Bottom = bottom;
            Left = left;
            Top = top;
            Right = right;
        }

        #endregion
    }
}
