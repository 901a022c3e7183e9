namespace De.Lantavo.Common
{
    /// <summary>
    /// How HPGL lines are rasterized; Auto lets the RIP decide.
    /// </summary>
    public enum LantavoHpglLineRasterMode
    {
        Auto
    }
}
