namespace De.Lantavo.Common.Model
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines a job object, which is not organized further.
    /// </summary>
    public partial class LantavoJobObject
        : ILantavoJobCreationListItem
            , ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem>
            , INotifyPropertyChanged
    {
        #region property change notification

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region deserialization

        /// <summary>
        /// Gets a value indicating whether this object is currently being deserialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set for the whole time the serializer fills fields, so FixupJobPanel can skip
            // collection syncing.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
        }

        private void AdditionalDeserializedMethod(StreamingContext context)
        {
            // Failures in InitializePropertiesAndFields are traced and swallowed, so manual
            // initialization never throws to the caller.
            try
            {
                InitializePropertiesAndFields(true);
            }
            catch (Exception ex)
            {
                LantavoTracer.TraceException(ex);
            }
        }

        #endregion
    }
}
