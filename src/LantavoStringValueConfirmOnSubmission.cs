/*
 * Holds a string value together with a ConfirmOnSubmission flag, serialized by data contract with
 * object references preserved. UpdateFrom and UpdateConfirmOnSubmissionValuesFrom copy the value
 * under different rules that depend on the flag. ContentEquals compares two instances under one of
 * three handling modes, while ValueEquals requires both fields to match exactly. The setters raise
 * PropertyChanged only when a field actually changes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using De.Lantavo.Common;
using JetBrains.Annotations;

namespace De.Lantavo.Common.Model
{
    [DataContract(IsReference = true)]
    public class LantavoStringValueConfirmOnSubmission
        : ILantavoConfirmOnSubmission, INotifyPropertyChanged, ILantavoValueEquatable<LantavoStringValueConfirmOnSubmission>, ILantavoValueEqualizable<LantavoStringValueConfirmOnSubmission>
    {
        private string _value;

        private bool _confirmOnSubmission;

        /// <summary>
        /// Example: if other's flag is true and fixedPropertiesOnly is true, only the flag is
        /// copied and Value is kept. In every other combination both Value and the flag are copied.
        /// </summary>
        public void UpdateFrom([NotNull] LantavoStringValueConfirmOnSubmission other, bool fixedPropertiesOnly)
        {
            if ( other == null )
            {
                throw new ArgumentNullException("other");
            }

            if ( other.ConfirmOnSubmission == false ||
                 fixedPropertiesOnly == false )
            {
                Value = other.Value;
            }

            ConfirmOnSubmission = other.ConfirmOnSubmission;
        }

        /// <summary>
        /// Copies only Value, and only when other's flag is set; this instance's own flag stays
        /// unchanged.
        /// </summary>
        public void UpdateConfirmOnSubmissionValuesFrom([NotNull] LantavoStringValueConfirmOnSubmission other)
        {
            if ( other == null )
            {
                throw new ArgumentNullException("other");
            }

            if ( other.ConfirmOnSubmission )
            {
                Value = other.Value;
            }
        }

        public bool ContentEquals(LantavoStringValueConfirmOnSubmission other, ConfirmOnSubmissionHandling confirmOnSubmissionHandling) 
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
            if ( other.GetType() != GetType() )
            {
                return false;
            }

            var result = true;

            // If both values are null and the flags match, the instances count as equal under
            // every handling mode.
            if ( Value != null || other.Value != null || ConfirmOnSubmission != other.ConfirmOnSubmission )
            {
                // A handling value other than the three cases below leaves the result true.
                switch ( confirmOnSubmissionHandling )
                {
                    // Compares the values only; the flags are ignored.
                    case ConfirmOnSubmissionHandling.AlwaysEnabled:
                        if ( Value != other.Value )
                        {
                            result = false;
                        }
                        break;
                    // Whichever branch runs, the result is false only when other's flag is false
                    // and the values differ, so this instance's own flag does not affect the
                    // outcome.
                    case ConfirmOnSubmissionHandling.ConditionalEnabled:
                        if ( ConfirmOnSubmission )
                        {
                            if ( other.ConfirmOnSubmission == false &&
                                 Value != other.Value )
                            {
                                result = false;
                            }
                        }
                        else
                        {
                            if ( other.ConfirmOnSubmission == false &&
                                 Value != other.Value )
                            {
                                result = false;
                            }
                        }
                        break;
                    // Both the value and the flag must match.
                    case ConfirmOnSubmissionHandling.AlwaysDisabled:
                        result = Value == other.Value &&
                                 ConfirmOnSubmission == other.ConfirmOnSubmission;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Each setter raises PropertyChanged only if its field was not already cleared.
        /// </summary>
        public void Reset()
        {
            Value = null;
            ConfirmOnSubmission = false;
        }

        public override string ToString()
        {
            if ( Value == null )
            {
                return string.Format(CultureInfo.InvariantCulture,
                                     "Value=<null>, ConfirmOnSubmission={0}",
                                     ConfirmOnSubmission);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture,
                                     "Value=\"{0}\", ConfirmOnSubmission={1}",
                                     Value,
                                     ConfirmOnSubmission);
            }
        }

        public LantavoStringValueConfirmOnSubmission()
        {
        }

        [DataMember]
        public string Value
        {
            get => _value;
            set
            {
                if ( _value != value )
                {
                    _value = value;
                    RaisePropertyChanged("Value");
                }
            }
        }

        [DataMember]
        public bool ConfirmOnSubmission
        {
            get => _confirmOnSubmission;
            set
            {
                if ( _confirmOnSubmission != value )
                {
                    _confirmOnSubmission = value;
                    RaisePropertyChanged("ConfirmOnSubmission");
                }
            }
        }

        /// <summary>
        /// ignoreId has no effect, because this type carries no identifier.
        /// </summary>
        public virtual bool ValueEquals(LantavoStringValueConfirmOnSubmission other, bool ignoreId)
        {
            if ( other == null )
            {
                return false;
            }

            if ( ReferenceEquals(other, this) )
            {
                return true;
            }

            if ( other.GetType() != GetType() )
            {
                return false;
            }

            if ( Value != other.Value )
            {
                return false;
            }

            if ( ConfirmOnSubmission != other.ConfirmOnSubmission )
            {
                return false;
            }

            return true;
        }

        public void ValueEqualizeTo(LantavoStringValueConfirmOnSubmission other, Action<object> actionWhenRemoved)
        {
            if ( other == null )
            {
                throw new ArgumentNullException(nameof(other));
            }

            // Copies both fields unconditionally; each setter still notifies only on an actual
            // change.
            Value = other.Value;

            ConfirmOnSubmission = other.ConfirmOnSubmission;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Raise(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
