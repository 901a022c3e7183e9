namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Who created a media.
    /// </summary>
    public enum LantavoMediaCreator
    {
        Factory
    }
}
