using System;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Status, progress, times and media sizes that apply across all parts of a job subset.
    /// </summary>
    public interface ILantavoUnitaryJobSubsetProperties : ILantavoUnitaryJobCommonProperties
    {
        LantavoProcessingStatuses UnitaryStatus { get; }
        LantavoProcessingStatuses UnitaryDisplayStatus { get; }
        LantavoWaitingReasons UnitaryWaitingReason { get; }
        LantavoCompletedMultipleJobObject UnitaryCompletedObjects { get; }
       
        Double UnitaryOverallProgress { get; }

        /// <summary>
        /// Wenn UnitaryStatus == LantavoProcessingStatus.AfterProcessing
        /// this property return the time when the job was completed (successfully or not)
        /// Otherwise null
        /// 
        /// Time has kind:
        ///  Time is DateTimeKind.Utc on the server
        ///  Time is DateTimeKind.Local on the client       
        /// 
        /// </summary>
        DateTime? UnitaryFinishedAt { get; }
        
        /// <summary>
        /// Needed and used media size are kept apart, so the two can differ.
        /// </summary>
        LantavoMediaSize UnitaryNeededMediaSize { get; }
        LantavoMediaSize UnitaryUsedMediaSize { get; }
    }
}
