/*
 * Exposes the allowed secure printing modes as an observable collection that callers can modify
 * and that raises change notifications.
 */
using System.Collections.ObjectModel;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoSecurePrintingValidationProvider
    {
        ObservableCollection<LantavoSecurePrintingMode> AllowedSecurePrintingModes { get; }
    }
}
