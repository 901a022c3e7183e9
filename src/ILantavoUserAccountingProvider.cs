namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Provides the users and their accounting data of the server; handed in by the caller
    /// through <see cref="ILantavoProviders.UserAccountingProvider"/>.
    /// </summary>
    public interface ILantavoUserAccountingProvider
    {
    }
}
