using System.ComponentModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Represents one item or entry in the job monitors, both Output and the Processing job monitor.
    /// </summary>
    public interface ILantavoJobMonitorListItem : ILantavoUnitaryJobSubsetProperties, ILantavoUnitaryJobCommonProperties, ILantavoParentChildren<ILantavoJobMonitorListItem, ILantavoJobMonitorListItem>, INotifyPropertyChanged
    {
        /// <summary>
        /// Corresponds to nth item of the displayed list.
        /// </summary>
        int DisplayNumber { get; }

        /// <summary>
        /// Contains the text which will be displayed as list entry.
        /// </summary>
        string DisplayName { get; }
    }
}
