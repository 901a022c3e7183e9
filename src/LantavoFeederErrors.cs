using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Errors a printer reports for a feeder; combined as bit flags.
    /// </summary>
    [Flags]
    public enum LantavoFeederErrors
    {
        None = 0
    }
}
