using System;
using System.Collections.ObjectModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Targets the callback interface for ViewModels which use the JobTemplateSubsetProvider
    /// Passes the ObservableCollection of LantavoJobTemplateSubset
    /// </summary>
    public interface ILantavoJobTemplateSubsetProvider
    {
        /// <summary>
        ///   Contains the LantavoJobTemplateSubset objects matching given metadata values
        /// </summary>
        ObservableCollection<LantavoJobTemplateSubset> JobTemplateSubsets { get; }

        /// <summary>
        ///   Event signaling changes in every update of the pool of JobTemplateSubset. left for anyonewho might watn to know details about the update.
        /// </summary>
        event EventHandler<System.EventArgs> JobTemplateSubsetsChanged;
    }
}
