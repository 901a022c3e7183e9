/*
 * Manages tile preview requests grouped under a caller-chosen Guid: a group is initialized with
 * its filter container, tiles are requested under it, and its previews can be invalidated, while
 * its busy state can be queried or observed.
 */
using System;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoTilePreviewRequestManager
    {
        bool InitializeManagerFor(Guid customId, LantavoTilePreviewFilterContainer filterContainer);
        bool RequestTilePreview(LantavoFileDetail fileDetail, int pageIndex, Guid customId, LantavoGffPreviewTileWithCallback tileWithCallback, LantavoPixelSizeWithScaling previewSizeWithScaling);
        void InvalidatePreviewsFor(Guid customId);

        /// <summary>
        /// Nullable result: null is a third answer beside busy and not busy.
        /// </summary>
        bool? IsBusy(Guid customId);
        event EventHandler<LantavoIsBusyChangedEventArgs> IsBusyChanged;        
    }
}
