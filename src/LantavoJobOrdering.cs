namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Ordering of a job's pages when printing.
    /// </summary>
    public enum LantavoJobOrdering
    {
        Off
    }
}
