namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Settings of the print workflow.
    /// </summary>
    public class LantavoWorkflowSetting
    {
        /// <summary>
        /// Tolerance (mm) within which a size counts as fitting a roll width.
        /// </summary>
        public double RollWidthTolerance { get; set; }
    }
}
