using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Warnings a printer reports for a feeder; combined as bit flags.
    /// </summary>
    [Flags]
    public enum LantavoFeederWarnings
    {
        None = 0
    }
}
