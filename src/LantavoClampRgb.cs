namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// RGB channels the sharpen and smooth filter clamps.
    /// </summary>
    public enum LantavoClampRgb
    {
        All
    }
}
