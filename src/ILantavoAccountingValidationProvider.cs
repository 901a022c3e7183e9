using System.Collections.ObjectModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Used to validate the length of the text corresponding to the accountingId against the "Input mask" on top of the "Allowed characters" in AccountingFields.
    /// </summary>
    public interface ILantavoAccountingValidationProvider
    {
        /// <summary>
        /// This method validates the length of the text corresponding to accounting field
        /// against the "Input mask" on top of the "Allowed characters"
        /// </summary>
        /// <returns>True if valid, false otherwise</returns>
        bool AccountingValueValid(string value, int tagId);

        /// <summary>
        /// The accounting fields whose input rules AccountingValueValid applies; each value is
        /// checked against the field identified by its tagId.
        /// </summary>
        ObservableCollection<LantavoAccountingFieldContainer> AccountingFields { get; }
    }
}
