/*
 * Supplies preview image paths for file pages. Fixed default and error paths are given per
 * standard size, while requested previews hand back their path through a callback, either for a
 * whole page or for tiles that each carry their own callback.
 */
using System;
using System.Collections.Generic;
using De.Lantavo.Common;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoPreviewProvider
    {
        string GetDefaultPreviewPath(LantavoStandardPreviewSize standardPreviewSize);
        string GetErrorPreviewPath(LantavoStandardPreviewSize standardPreviewSize);

        /// <summary>
        /// The two overloads differ only in how the size is given: a standard preview size or an
        /// explicit pixel size.
        /// </summary>
        void RequestPreview(LantavoFileDetail fileDetail, int pageIndex, LantavoStandardPreviewSize standardPreviewSize, Action<string> previewCallback);
        void RequestPreview(LantavoFileDetail fileDetail, int pageIndex, LantavoPixelSize previewSize, Action<string> previewCallback);

        /// <summary>
        /// Page and tile requests are cancelled separately, each by a set of file identifiers.
        /// </summary>
        void CancelPreviewRequest(IEnumerable<string> fileIdentifiers);
        void CancelTilePreviewRequest(IEnumerable<string> fileIdentifiers);
        void RequestTilePreview(LantavoFileDetail fileDetail, int pageIndex, IEnumerable<LantavoGffPreviewTileWithCallback> tilesWithCallbacks, LantavoPixelSizeWithScaling previewSizeWithScaling, LantavoTilePreviewFilterContainer filterContainer);

        bool DeletePreviewSubdirectory(string subdirectory);
    }
}
