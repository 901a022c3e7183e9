using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Groups of media sizes a job item may use; combined as bit flags.
    /// </summary>
    [Flags]
    public enum LantavoMediaSizeGroup
    {
        None = 0,
        Auto = 1
    }
}
