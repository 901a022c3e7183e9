namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Security of the connection to the mail server; Invalid marks a setting that cannot be used.
    /// </summary>
    public enum LantavoEmailSendConnectionSecurityType
    {
        None,
        STARTTLS,
        SSL,
        Invalid
    }
}
