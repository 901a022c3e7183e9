namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Exposes an entity's identifier with a caller-chosen key type.
    /// </summary>
    public interface ILantavoEntityId<TId>
    {
        /// <summary>
        /// Read-only here; implementers decide how it is assigned.
        /// </summary>
        TId Id { get; }
    }
}
