/*
 * Exposes media tags and print mode tags as read-only observable collections, which consumers can
 * watch but not modify.
 */
using System.Collections.ObjectModel;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoMediaTagProvider
    {
        ReadOnlyObservableCollection<LantavoTag> MediaTags { get; }
        ReadOnlyObservableCollection<LantavoPrintModeTag> PrintModeTags { get; }
    }
}
