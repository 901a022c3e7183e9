using System.ComponentModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A list item represents an entry in a list to be displayed in the UI.
    /// This list item is visible in the job creation environment.
    ///
    /// A job creation list item might have child list items on its own. That means that list items might be
    /// also hierarchical. Furthermore, a job creation list item does have a unique identifier. This identifier allows
    /// us to find a particular list item within a list from different flavors of list items.
    /// </summary>
    public interface ILantavoJobCreationListItem : ILantavoParentChildren<ILantavoJobCreationListItem, ILantavoJobCreationListItem>, INotifyPropertyChanged
    {
        /// <summary>
        /// Uniquely identifies the list item given it's parent.
        /// </summary>
        long Id { get; }

        /// <summary>
        /// This property holds the text the user.sees
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// This property holds an index table. The idea is that from time to time a part of a view might refer to a
        /// position in the view (like JobNumber). The DisplayNumber will be used to show the particular piece of text.
        /// </summary>
        int DisplayNumber { get; }

        /// <summary>
        /// This property holds whether a particular item is a placeholder item or not. A placeholder item is an item which shall only be visible in the list,
        /// but not selected in the list. In addition, no content of a placeholder item may be part of an outcome of a job creation process.
        ///
        /// If the property has the value &quot;false&quot;, the item is a ordinary item.
        /// </summary>
        bool IsPlaceholderItem { get; }

        /// <summary>
        /// Set of job validation checks corresponding to the item
        /// </summary>
        LantavoSimpleCheckCollection JobValidations { get; }
    }
}
