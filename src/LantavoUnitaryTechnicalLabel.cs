/*
 * Holds the technical-label values shared by several job areas, with NonUnitary markers where they
 * differ, and reports real changes through INotifyPropertyChanged. Each setter compares the new
 * value with the stored one and raises PropertyChanged, named by the matching public constant,
 * only when they differ. CreateNonUnitary and Update both go through these setters, so they raise
 * events only for values that actually change.
 */
using System.ComponentModel;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Kombiniert die Technical-Label-Werte mehrerer Job-Bereiche; abweichende Werte tragen die
    /// Non-Unitary-Werte.
    /// </summary>
    public sealed class LantavoUnitaryTechnicalLabel : INotifyPropertyChanged
    {
        /// <summary>
        /// null marks mixed fields and is distinct from None, which is a real value that prints no
        /// label.
        /// </summary>
        private LantavoTechnicalLabelFields? _labelFields;
        public const string LabelFieldsPropertyName = "LabelFields";
        public static readonly LantavoTechnicalLabelFields? NonUnitaryLabelFields = null;

        private LantavoLabelPosition _position;
        public const string PositionPropertyName = "Position";
        public static readonly LantavoLabelPosition NonUnitaryPosition = LantavoLabelPosition.NonUnitary;

        public LantavoTechnicalLabelFields? LabelFields
        {
            get { return _labelFields; }
            set
            {
                // The comparison of nullable values is lifted: null against a value counts as a
                // change, and null against null does not.
                if (_labelFields != value)
                {
                    _labelFields = value;
                    OnPropertyChanged(LabelFieldsPropertyName);
                }
            }
        }

        public LantavoLabelPosition Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged(PositionPropertyName);
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName) { LantavoNewToolsPortable.Raise(PropertyChanged, this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Liefert ein Objekt nur aus 'Non-Unitary-Werten'.
        /// </summary>
        public static LantavoUnitaryTechnicalLabel CreateNonUnitary()
        {
            // The new object's LabelFields is already null, so setting NonUnitaryLabelFields
            // raises no event. Position raises one only if NonUnitary differs from the enum's
            // default value.
            var result = new LantavoUnitaryTechnicalLabel();
            result.Update(NonUnitaryLabelFields, NonUnitaryPosition);
            return result;
        }

        /// <summary>
        /// Setzt die Werte.
        /// </summary>
        public void Update(LantavoTechnicalLabelFields? labelFields, LantavoLabelPosition position)
        {
            // LabelFields is set before Position, so listeners get the two events in that order
            // and, in the first one, can see the new fields together with the old position.
            LabelFields = labelFields;
            Position = position;
        }
    }
}
