namespace De.Lantavo.Common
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

    /// <summary>
    /// Exposes the 64-bit identifier of an entity; entities matched by id (see
    /// LantavoEqualityTools.GetValueEqualized) implement it.
    /// </summary>
    public interface ILantavoEntityId
    {
        /// <summary>
        /// The entity's identifier.
        /// </summary>
        long Id { get; }
    }
}
