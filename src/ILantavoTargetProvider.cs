/*
 * Exposes the host printer and raises an event when it changes.
 */
using System;
using De.Lantavo.Printer;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoTargetProvider
    {
        LantavoInstalledPrinter HostPrinter { get; }
        event EventHandler<EventArgs> HostPrinterChanged;
    }
}
