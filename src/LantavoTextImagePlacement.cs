namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Arrangement of the text and the image of a stamp.
    /// </summary>
    public enum LantavoTextImagePlacement
    {
        ImageLeftTextRight
    }
}
