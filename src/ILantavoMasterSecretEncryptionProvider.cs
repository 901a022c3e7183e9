namespace De.Lantavo.Common.Crypto
{
    /// <summary>
    /// Encrypts with the master secret of the installation; handed in by the caller through
    /// <see cref="De.Lantavo.Common.Model.ILantavoProviders.MasterSecretEncryptionProvider"/>.
    /// </summary>
    public interface ILantavoMasterSecretEncryptionProvider
    {
    }
}
