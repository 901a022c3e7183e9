namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Marks an account that holds credentials (a password and authentication secrets) the
    /// server recognizes at login, see <see cref="LantavoPasswordAccountingBase"/>.
    /// </summary>
    public interface IRecognizeCredentials
    {
    }
}
