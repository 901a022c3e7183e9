using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Preparation state of a job file; a job item holds the bitwise OR of its files.
    /// </summary>
    [Flags]
    public enum LantavoPreparationStatuses
    {
        NotManaged0 = 0,
        FileFinished = 1 << 0,
        JobIsPrepared = 1 << 1,

        /// <summary>
        /// Same as <see cref="FileFinished"/>.
        /// </summary>
        Prepared = FileFinished
    }
}
