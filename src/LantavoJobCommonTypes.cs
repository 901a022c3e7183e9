namespace De.Lantavo.Common.Model
{

    /// <summary>
    /// Specifies how to treat accounting data when copying content from one job bound object to another
    /// </summary>
    public enum LantavoCopyContentMode
    {
        /// <summary>
        /// Copies everything, accounting data included.
        /// </summary>
        All,
        /// <summary>
        /// Keeps the target's accounting data.
        /// </summary>
        AllExceptAccounting,
        FromTemplate,
        DuringJobReconstruction
    }

    /// <summary>
    /// Load state of a placeholder; Error goes with a LantavoPlaceholderError other than None.
    /// </summary>
    public enum LantavoPlaceholderState
    {
        Normal,
        Pending,
        Error
    }

    public enum LantavoPlaceholderError
    {
        None,
        Unknown,
        Unreadable
    }

    public enum LantavoSelectionCategory
    {
        None,
        JobPage,
        JobPanel
    }

    /// <summary>
    /// Ordered by severity, from no result up to Error.
    /// </summary>
    public enum LantavoSimpleCheckResult
    {
        None,
        Ok,
        Info,
        Warning,
        Error,

        /// <summary>
        /// Name the job area's checks use for <see cref="Error"/>.
        /// </summary>
        Failed = Error,

        /// <summary>
        /// Name the enabled-check collection uses for <see cref="None"/>.
        /// </summary>
        Undefined = None
    }
}
