/*
 * Looks up media info subsets by target id, either one subset per media identifier or all of a
 * target's subsets as a read-only observable collection. An event signals that the subsets for a
 * target have changed.
 */
using System;
using System.Collections.ObjectModel;

namespace De.Lantavo.Common.Model
{
    public interface ILantavoMediaInfoSubsetProvider
    {
        event EventHandler<EventArgs> MediaInfoSubsetsForTargetChanged;
        LantavoMediaInfoSubset GetMediaInfoSubsetForTargetByIdentifier(
            long targetId,
            LantavoMediaIdentifier mediaIdentifier);
        ReadOnlyObservableCollection<LantavoMediaInfoSubset> GetMediaInfoSubsetsForTarget(long targetId);
    }
}
