namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// What the printer does with images longer than its maximum image length.
    /// </summary>
    public enum LantavoMaximumImageLengthBehavior
    {
        FixedImageSize,
        NotAvailable
    }
}
