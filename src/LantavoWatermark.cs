using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// This entity is used to store watermark in the LantavoJobDefinition.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LantavoWatermark : INotifyPropertyChanged, ILantavoValueEquatable<LantavoWatermark>
    {
        // fields
        private string _dummy;

        /// <summary>
        /// Initializes a new instance of the <see cref="LantavoWatermark"/> class.
        /// </summary>
        public LantavoWatermark()
        {
        }

        /// <summary>
        /// Gets or sets the dummy.
        /// </summary>
        [DataMember]
        public string Dummy
        {
            // Dummy is the only serialized member, so it alone decides equality and copying for a
            // watermark.
            get
            {
                return _dummy;
            }

            set
            {
                if (_dummy != value)
                {
                    _dummy = value;
                    RaisePropertyChanged("Dummy");
                }
            }
        }

        #region Implementation of ILantavoValueEquatable<in LantavoWatermark>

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
        /// true if LantavoWatermark (or a derived type) and the current object have equal values; otherwise, false.
        /// </returns>
        public virtual bool ValueEquals(LantavoWatermark other, bool ignoreId)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // An exact runtime type match is required. A derived watermark with the same Dummy
            // value is still unequal.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // check all data relevant fields for equality and "early bail" if some are not equal
            if (Dummy != other.Dummy)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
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
        /// The copy constructor runs through the setter before any subscriber exists, so it raises
        /// no notification that anyone observes.
        /// </summary>
        public LantavoWatermark(LantavoWatermark watermark)
           : this()
        {
            if (watermark == null)
            {
                throw new ArgumentNullException("watermark");
            }

            Dummy = watermark.Dummy;
        }

        /// <summary>
        /// Unlike the copy constructor, this keeps the instance identity and existing handlers. It
        /// raises Dummy only when the value differs.
        /// </summary>
        public void CopyContentFrom(LantavoWatermark source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Dummy = source.Dummy;
        }

        #endregion
    }
}
