namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Kind of original the scanner is told it scans.
    /// </summary>
    public enum LantavoKipScanOriginalType
    {
        None,
        BlackAndWhite,
        GreyScale
    }
}
