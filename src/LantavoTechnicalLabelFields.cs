namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Fields printed in a technical label; None prints no label.
    /// </summary>
    public enum LantavoTechnicalLabelFields
    {
        None = 0
    }
}
