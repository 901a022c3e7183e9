namespace De.Lantavo.Common
{
    /// <summary>
    /// Rendering intent of the colour management. 0 is left free: the unitary ICC setting uses it
    /// as its non-unitary value.
    /// </summary>
    public enum LantavoRenderingIntent
    {
        Perceptual = 1
    }
}
