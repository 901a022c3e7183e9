namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Bit depth of a scan.
    /// </summary>
    public enum LantavoColorDepths
    {
        None,
        Bit1,
        Bit8,
        Bit24
    }
}
