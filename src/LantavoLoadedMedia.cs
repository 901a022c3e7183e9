namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// The media loaded in a feeder: its id, type and size as reported by the printer.
    /// </summary>
    public class LantavoLoadedMedia
    {
        public LantavoLoadedMedia()
        {
            MediaIdBidi = new LantavoMediaIdBidi();
            MediaTypeBidi = new LantavoMediaTypeBidi();
            MediaSize = new LantavoMediaSize();
        }

        public LantavoMediaIdBidi MediaIdBidi { get; private set; }

        public LantavoMediaTypeBidi MediaTypeBidi { get; private set; }

        public LantavoMediaSize MediaSize { get; private set; }
    }
}
