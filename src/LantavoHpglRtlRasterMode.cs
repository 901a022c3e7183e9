namespace De.Lantavo.Common
{
    /// <summary>
    /// How RTL raster data inside HPGL files is rasterized; Auto lets the RIP decide.
    /// </summary>
    public enum LantavoHpglRtlRasterMode
    {
        Auto
    }
}
