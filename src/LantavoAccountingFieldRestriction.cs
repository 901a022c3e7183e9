namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Restriction of an accounting field (<see cref="LantavoAccountingFieldContainer.Restriction"/>).
    /// </summary>
    public enum LantavoAccountingFieldRestriction
    {
        /// <summary>
        /// The field may be used; the default of a new container.
        /// </summary>
        Allowed
    }
}
