using System.Collections.ObjectModel;
using De.Lantavo.Common.Model;

namespace De.Lantavo.Printer
{
    /// <summary>
    /// State of a printer as reported over its bidi link: the media sizes it knows and its feeders with their loaded media.
    /// </summary>
    public class LantavoPrinterStateInfo
    {
        public LantavoPrinterStateInfo()
        {
            MediaSizes = new LantavoPrinterMediaSizes();
            Feeders = new Collection<LantavoFeeder>();
        }

        public LantavoPrinterMediaSizes MediaSizes { get; private set; }

        public Collection<LantavoFeeder> Feeders { get; private set; }
    }
}
