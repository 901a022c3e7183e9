namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Process-wide switches the host application sets at start-up.
    /// </summary>
    public static class LantavoServerSetting
    {
        /// <summary>
        /// True when the model runs inside the job server (not in a client).
        /// </summary>
        public static bool ApplicationIsServer { get; set; }

        /// <summary>
        /// True when the application runs the job validations (simple checks) on pages, files and areas.
        /// </summary>
        public static bool ApplicationDoesJobValidation { get; set; }
    }
}
