/*
 * Provides stamp presets and turns an image subpath name into an image path.
 */
namespace De.Lantavo.Common.Model
{
    public interface ILantavoStampPresetProvider :
        ILantavoListEntryProvider<LantavoStampPreset>
    {
        string ResolveImagePath(string imageSubpathName);
    }
}
