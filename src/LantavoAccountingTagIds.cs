namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The ids of the two accounting tags (see <see cref="LantavoAccountingTag.AccountingTagOneIdentifier"/>
    /// and <see cref="LantavoAccountingTag.AccountingTagTwoIdentifier"/>), compared with
    /// <see cref="LantavoAccountingValue.TagId"/>.
    /// </summary>
    public enum LantavoAccountingTagIds
    {
        /// <summary>
        /// The first accounting tag: the project.
        /// </summary>
        Project = LantavoAccountingTag.AccountingTagOneIdentifier,
        /// <summary>
        /// The second accounting tag: the department.
        /// </summary>
        Department = LantavoAccountingTag.AccountingTagTwoIdentifier
    }
}
