namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// An object that releases its subscriptions and references when it is no longer used.
    /// </summary>
    public interface ILantavoCleanup
    {
        /// <summary>
        /// Releases subscriptions and references.
        /// </summary>
        void Cleanup();
    }
}
