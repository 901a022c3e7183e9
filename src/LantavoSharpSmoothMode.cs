namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Mode of the sharpen and smooth filter.
    /// </summary>
    public enum LantavoSharpSmoothMode
    {
        None,
        Sharp,
        Smooth,
        Adaptive
    }
}
