/*
 * Holds the media sizes a printer knows in a list created at construction, so the list starts
 * empty and is never null.
 */
using System.Collections.ObjectModel;

namespace De.Lantavo.Printer
{
    /// <summary>
    /// The media sizes a printer knows.
    /// </summary>
    public class LantavoPrinterMediaSizes
    {
        public LantavoPrinterMediaSizes()
        {
            MediaSizes = new Collection<De.Lantavo.Common.Model.LantavoMediaSize>();
        }

        public Collection<De.Lantavo.Common.Model.LantavoMediaSize> MediaSizes { get; private set; }
    }
}
