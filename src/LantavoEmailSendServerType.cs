namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Protocol of the mailbox polled for email print jobs.
    /// </summary>
    public enum LantavoEmailSendServerType
    {
        None,
        POP,
        IMAP
    }
}
