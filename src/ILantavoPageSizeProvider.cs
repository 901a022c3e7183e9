/*
 * Bundles three list entry providers, one each for page sizes, page size groups and page size main
 * groups.
 */
namespace De.Lantavo.Common.Model
{
    public interface ILantavoPageSizeProvider
    {
        ILantavoListEntryProvider<LantavoPageSizeHelper> PageSizeHelperProvider { get; }
        ILantavoListEntryProvider<LantavoPageSizeGroupHelper> PageSizeGroupHelperProvider { get; }
        ILantavoListEntryProvider<LantavoPageSizeMainGroup> PageSizeMainGroupProvider { get; }
    }
}
