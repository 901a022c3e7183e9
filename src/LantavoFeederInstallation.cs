namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Whether a feeder is installed on the printer.
    /// </summary>
    public class LantavoFeederInstallation
    {
        public bool Installed { get; set; }
    }
}
