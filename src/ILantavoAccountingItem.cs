using System;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// Part of the ILantavoListItem interface
    /// Use as an alias for the interface ILantavoListItem.
    /// The ILantavoAccountingItem represents a Accounting item entry in the Server
    /// </summary>
    public interface ILantavoAccountingItem
    {
        /// <summary>
        /// This property tells whether the accounting item entry is active and hence usable during job creation.
        /// A new item is active by default.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// This property holds whether the corresponding item has been "soft" deleted from the pool of available list entries from the Controller.
        /// Note: A DeletedAt attribute holds the information of the time of deletion.
        /// </summary>
        bool IsDeleted { get; set; }

        /// <summary>
        /// This property holds the Id of the corresponding item.
        /// The Id uniquely identifies a list entry within a Controller.
        /// While Ids are not unique amongst different Controllers,
        /// a list entry does have a unique Id per complete GlobalStation environment, i.e. across all Controllers.
        /// The GlobalStation assigned a list entry id doesn't change during the life time of the item.
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// This property should be shown in the view which represents the list entry.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Tells when the list entry was deleted.
        /// </summary>
        Nullable<DateTime> DeletedAt { get; set; }

        /// <summary>
        /// Tells when the list entry was deactivated.
        /// </summary>
        Nullable<DateTime> DeactivatedAt { get; set; }
    }
}
