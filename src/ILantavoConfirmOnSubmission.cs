namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// This interfaces indicates that the object behind it can require any call to Submit() to ask the user for confirmation first.
    /// </summary>
    public interface ILantavoConfirmOnSubmission
    {
        /// <summary>
        /// Gets or sets whether confirming a call to Submit() is needed.
        /// </summary>
        bool ConfirmOnSubmission { get; set; }
    }
}
