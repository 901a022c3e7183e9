namespace De.Lantavo.Common
{
    /// <summary>
    /// Colour space the colour management of a print job works in.
    /// </summary>
    public enum LantavoColorManagementColorSpace
    {
        Default,
        Lab,
        Rgb,
        RgbNative,
        Cmyk,
        CmykNative,
        DeviceCmyk,
        BlackChannel
    }
}
