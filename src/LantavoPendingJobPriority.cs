namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Priority of a pending job.
    /// </summary>
    public enum LantavoPendingJobPriority
    {
        Normal
    }
}
