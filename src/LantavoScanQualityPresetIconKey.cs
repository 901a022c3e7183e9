namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon of a scan-quality preset.
    /// </summary>
    public enum LantavoScanQualityPresetIconKey
    {
    }
}
