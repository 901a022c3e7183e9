namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// How a stamp is merged with the page content.
    /// </summary>
    public enum LantavoStampMergingMethod
    {
        TextOverImage
    }
}
