namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// How a job is released for secure printing.
    /// </summary>
    public enum LantavoSecurePrintingMode
    {
        None
    }
}
