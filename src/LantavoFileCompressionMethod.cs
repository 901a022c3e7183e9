namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Compression method of an output file; JPEG, ZIP and JPEG2000 take a value.
    /// </summary>
    public enum LantavoFileCompressionMethod
    {
        None,
        LZW,
        PackBits,
        CCITTFax3,
        CCITTFax4,
        JPEG,
        ZIP,
        JPEG2000
    }
}
