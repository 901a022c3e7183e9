using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// This entity is used to store layout relevant data in the LantavoJobDefinition.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoLabel : INotifyPropertyChanged, ILantavoValueEquatable<LantavoLabel>
    {
        // fields
        private bool _active;
        /// <summary>
        /// Text starts as null. A label copied from a default label keeps null rather than an empty
        /// string.
        /// </summary>
        private string _text;
        private LantavoLabelPosition _position;
        private double _labelHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoLabel"/> class.
        /// </summary>
        public LantavoLabel()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        [DataMember]
        public bool Active
        {
            get
            {
                return _active;
            }

            set
            {
                if (_active != value)
                {
                    _active = value;
                    RaisePropertyChanged("Active");
                }
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember]
        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                // Strings are compared by value here, so assigning an equal string from another
                // instance raises no event.
                if (_text != value)
                {
                    _text = value;
                    RaisePropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Gets or sets the label position.
        /// </summary>
        [DataMember]
        public LantavoLabelPosition Position
        {
            get
            {
                return _position;
            }

            set
            {
                if (_position != value)
                {
                    _position = value;
                    RaisePropertyChanged("Position");
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the label in millimeters.
        /// </summary>
        [DataMember]
        public double LabelHeight
        {
            get
            {
                return _labelHeight;
            }

            set
            {
                if (_labelHeight != value)
                {
                    _labelHeight = value;
                    RaisePropertyChanged("LabelHeight");
                }
            }
        }

        #region Implementation of ILantavoValueEquatable<in LantavoLabel>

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
        /// true if LantavoLabel (or a derived type) and the current object have equal values; otherwise, false.
        /// </returns>
        public virtual bool ValueEquals(LantavoLabel other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // An exact type match is required, so a subclass instance never equals a base instance
            // even with identical values.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // check all data relevant fields for equality and "early bail" if some are not equal
            if (Active != other.Active)
            {
                return false;
            }

            if (Text != other.Text)
            {
                return false;
            }

            if (Position != other.Position)
            {
                return false;
            }

            // Heights must match exactly as doubles, and a NaN height makes two labels unequal
            // even to copies of each other.
            if (LabelHeight != other.LabelHeight)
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
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region [Operations]

        /// <summary>
        /// This copies values into an existing instance, so subscribers keep their registration and
        /// receive one notification for each property that actually changes.
        /// </summary>
        public void CopyContentFrom(LantavoLabel source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // The assignment order sets the order of PropertyChanged notifications that observers
            // see.
            Active = source.Active;
            LabelHeight = source.LabelHeight;
            Position = source.Position;
            Text = source.Text;
        }

        #endregion
    }
}
