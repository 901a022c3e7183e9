namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Descreening of the sharpen and smooth filter.
    /// </summary>
    public enum LantavoDescreenMode
    {
        Remove
    }
}
