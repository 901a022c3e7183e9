namespace De.Lantavo.Common.Crypto
{
    /// <summary>
    /// Provides a session salt that changes over time; handed in by the caller through
    /// <see cref="De.Lantavo.Common.Model.ILantavoProviders.ChangingSessionSaltProvider"/>.
    /// </summary>
    public interface ILantavoChangingSessionSalt
    {
    }
}
