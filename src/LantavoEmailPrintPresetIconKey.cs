namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Icon shown for an email-print preset in lists.
    /// </summary>
    public enum LantavoEmailPrintPresetIconKey
    {
    }
}
