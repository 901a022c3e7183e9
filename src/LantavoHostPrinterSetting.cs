namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Settings of the host printer: the longest image it prints and what happens with longer ones.
    /// </summary>
    public class LantavoHostPrinterSetting
    {
        /// <summary>
        /// Longest image (mm); 0 for no limit.
        /// </summary>
        public double MaximumImageLength { get; set; }

        public LantavoMaximumImageLengthBehavior MaximumImageLengthBehavior { get; set; }
    }
}
