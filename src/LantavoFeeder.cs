namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A feeder (roll or sheet) of a printer with its loaded media, state and installation.
    /// </summary>
    public class LantavoFeeder
    {
        public LantavoFeeder()
        {
            LoadedMedia = new LantavoLoadedMedia();
            State = new LantavoFeederState();
            Installed = new LantavoFeederInstallation();
        }

        /// <summary>
        /// Roll or Sheet.
        /// </summary>
        public LantavoFeederType FeederType { get; set; }

        /// <summary>
        /// Widest media (mm) the feeder takes.
        /// </summary>
        public double MaximumWidth { get; set; }

        public LantavoLoadedMedia LoadedMedia { get; private set; }

        public LantavoFeederState State { get; private set; }

        public LantavoFeederInstallation Installed { get; private set; }

        /// <summary>
        /// Whether the feeder can take a media of this size: its width lies within the feeder's maximum width.
        /// </summary>
        public bool MediaSizePossible(LantavoMediaSize mediaSize)
        {
            return mediaSize != null && mediaSize.X > 0 && mediaSize.X <= MaximumWidth;
        }
    }
}
