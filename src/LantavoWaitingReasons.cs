using System;

namespace De.Lantavo.Common
{
    /// <summary>
    /// Why a job object waits; combined as bit flags.
    /// </summary>
    [Flags]
    public enum LantavoWaitingReasons
    {
        Undefined = 0,
        WaitingForConfirmation = 1 << 0,
        NotResumableJobNotPaused = 1 << 1
    }
}
