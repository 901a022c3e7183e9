namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// This interface describes the capabilities of an items list for LantavoFontEntry objects.
    /// Objects of this type can be used to check whether Fonts are installed or not.
    /// </summary>
    public interface ILantavoFontPresetProvider : ILantavoListEntryProvider<LantavoFontEntry>
    {
        /// <summary>
        /// This method checks wether the specified GS related font is installed on the local controller
        /// </summary>
        /// <param name="fontName">The name of the font that should be checked</param>
        bool CheckIfGSRelatedFontIsInstalledOnController(string fontName);

        /// <summary>
        /// This method checks wether the specified font is installed on the local controller
        /// </summary>
        /// <param name="fontName">The name of the font that should be checked</param>
        /// <param name="fontSource">The source of the font that should be checked</param>
        bool CheckIfFontIsInstalledOnController(string fontName, LantavoFontSource fontSource);

        /// <summary>
        /// This method checks wether the specified GS related font is installed on the local client
        /// </summary>
        /// <param name="fontName">The name of the font that should be checked</param>
        bool CheckIfGSRelatedFontIsInstalledLocally(string fontName);
    }
}
