/*
 * Each status is a single bit, so a value can carry several at once. For example, Paused | OnHold
 * is 256 + 131072 = 131328.
 */
using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Processing statuses of a job object or a scan setting; combined as bit flags.
    /// </summary>
    [Flags]
    public enum LantavoProcessingStatuses : long
    {
        /// <summary>
        /// Zero means that no flag is set. HasFlag(Undefined) is true for every value, so test for
        /// it by equality.
        /// </summary>
        Undefined = 0,
        Intermediate = 1L << 0,
        UnrepairablyCorrupt = 1L << 1,
        PrintKilled = 1L << 2,
        Killed = 1L << 3,
        Aborted = 1L << 4,
        NotPrinted = 1L << 5,
        License = 1L << 6,
        TemporarilyCorrupt = 1L << 7,
        Paused = 1L << 8,
        Waiting = 1L << 9,
        OpenedForEdit = 1L << 10,
        OpenedForScanSettings = 1L << 11,
        Done = 1L << 12,
        Opened = 1L << 13,
        Prepared = 1L << 14,
        DoNotPrint = 1L << 15,
        Queried = 1L << 16,
        OnHold = 1L << 17,
        WasIntermediate = 1L << 18,
        JobNew = 1L << 19,
        Failed = 1L << 20,
        NotScheduledForPrinting = 1L << 21,
        ProcessingBlockedByUser = 1L << 22,
        CollisionNotActive = 1L << 23,
        ErrorsHaveOccurred = 1L << 24,
        Initialized = 1L << 25,
        ScanReady = 1L << 26,
        ScanRunning = 1L << 27,
        ScanCompletedWithScanConfirmationProblems = 1L << 28,
        ScanCompletedWithErrors = 1L << 29,
        ScanCompletedWithWarnings = 1L << 30,
        /// <summary>
        /// Bits 31 to 33 do not fit in a signed int, hence the long base; casting these values to
        /// int loses them.
        /// </summary>
        ScanCompletedFully = 1L << 31,
        /// <summary>
        /// ScanConfirmed is a separate bit from the ScanCompleted flags, so a value can hold both
        /// at once.
        /// </summary>
        ScanConfirmed = 1L << 32,
        ScanNoItems = 1L << 33,

        /// <summary>
        /// Same as <see cref="OnHold"/>.
        /// </summary>
        Hold = OnHold,

        /// <summary>
        /// Same as <see cref="NotPrinted"/>.
        /// </summary>
        Unprinted = NotPrinted
    }
}
