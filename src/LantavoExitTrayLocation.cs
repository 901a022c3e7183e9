namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Exit tray a printed sheet is delivered to.
    /// </summary>
    public enum LantavoExitTrayLocation
    {
        /// <summary>
        /// Areas that disagree; also the value 0.
        /// </summary>
        NonUnitary = 0,
        Automatic,
        MainStacker
    }
}
