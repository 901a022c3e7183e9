/*
 * Describes a technical label by which fields it shows and its position, with both values
 * serialized and change-notifying. ValueEquals compares both fields strictly, while ContentEquals
 * ignores Position whenever LabelFields is None. The copy constructor and CopyContentFrom both
 * copy the two fields.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    public class LantavoTechnicalLabel
        : INotifyPropertyChanged, ILantavoValueEquatable<LantavoTechnicalLabel>, ILantavoValueEqualizable<LantavoTechnicalLabel>
    {                                                                                                   
        private LantavoTechnicalLabelFields _labelFields;

        private LantavoLabelPosition _position;

        public LantavoTechnicalLabel()
        {
        }

        [DataMember]
// ReSharper disable once InconsistentNaming
        public LantavoTechnicalLabelFields LabelFields
        {
            get => _labelFields;
            set
            {
                if ( _labelFields != value )
                {
                    _labelFields = value;
                    RaisePropertyChanged("LabelFields");
                }
            }
        }

        [DataMember]
        public LantavoLabelPosition Position
        {
            get => _position;
            set
            {
                if ( _position != value )
                {
                    _position = value;
                    RaisePropertyChanged("Position");
                }
            }
        }

        /// <summary>
        /// ignoreId has no effect, because the label carries no identifier.
        /// </summary>
        public virtual bool ValueEquals(LantavoTechnicalLabel other, bool ignoreId)
        {
            if ( other == null )
            {
                return false;
            }

            if ( ReferenceEquals(other, this) )
            {
                return true;
            }

            // ReSharper disable once RedundantNameQualifier
            if ( other.GetType() != this.GetType() )
            {
                return false;
            }

            if ( LabelFields != other.LabelFields )
            {
                return false;
            }

            if ( Position != other.Position )
            {
                return false;
            }

            return true;
        }

        public void ValueEqualizeTo(LantavoTechnicalLabel other, Action<object> actionWhenRemoved)
        {
            if ( other == null )
            {
                throw new ArgumentNullException(nameof(other));
            }

            LabelFields = other.LabelFields;

            Position = other.Position;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Copies both fields from a source that must not be null.
        /// </summary>
        public LantavoTechnicalLabel(LantavoTechnicalLabel technicalLabel)
            : this()
        {
            if ( technicalLabel == null )
            {
                throw new ArgumentNullException("technicalLabel");
            }

            LabelFields = technicalLabel.LabelFields;
            Position = technicalLabel.Position;
        }

        /// <summary>
        /// Does the same copy as the copy constructor, but on an existing instance, so subscribers
        /// are told of each field that changes.
        /// </summary>
        public void CopyContentFrom([NotNull] LantavoTechnicalLabel source)
        {
            if ( source == null )
            {
                throw new ArgumentNullException("source");
            }

            LabelFields = source.LabelFields;
            Position = source.Position;
        }

        /// <summary>
        /// Example: two labels with LabelFields None but different Positions are equal. With
        /// matching LabelFields other than None, the Positions must also match. A null other gives
        /// false.
        /// </summary>
        public bool ContentEquals(LantavoTechnicalLabel other)
        {
            var identical = other != null;

            if ( identical == true )
            {
                identical = identical && LabelFields == other.LabelFields;

                if ( identical && LabelFields != LantavoTechnicalLabelFields.None )
                {
                    // This is reached only when the LabelFields already match, so plain assignment
                    // gives the same result as combining with the earlier value.
                    identical = Position == other.Position;
                }
            }

            return identical;
        }
    }
}
