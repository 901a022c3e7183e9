using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Kind of client that created a job; combined as bit flags.
    /// </summary>
    [Flags]
    public enum LantavoClientTypes
    {
        Undefined = 0
    }
}
