using System.Collections.ObjectModel;

namespace De.Lantavo.Common.Model
{
    /// <summary>
    /// A ListEntryProvider is an object which has lists of items in it.
    /// </summary>
    /// <typeparam name="T">Type of the list entries</typeparam>
    public interface ILantavoListEntryProvider<T> where T : ILantavoListEntry
    {
        /// <summary>
        /// Gets all active list entries (LantavoXxxListEntry) for the specific setting.
        /// </summary>
        ReadOnlyObservableCollection<T> ActiveListEntries { get; }

        /// <summary>
        /// Finds the list entry with the given id from the list of all active list entries.
        /// </summary>
        /// <param name="id">the list entry id</param>
        /// <returns>A newly allocated copy of the  wanted list entry or null if not found</returns>
        T FindActiveListEntryById(int id);

        /// <summary>
        /// Finds the list entry with the given id from the list of all list entries.
        /// </summary>
        /// <param name="id">the list entry id</param>
        /// <returns>A newly allocated copy of the  wanted list entry or null if not found</returns>
        T FindAllListEntryById(int id);
    }

    /// <summary>
    /// A ListEntryProvider is an object which has lists of items
    /// which can be looked up via a SettingPattern value
    /// or a UserSid/Pattern setting pattern.
    /// </summary>
    /// <typeparam name="T">Type of the list entries</typeparam>
    /// <typeparam name="TSetting">Lookup value without user Sid</typeparam>
    public interface ILantavoListEntryProvider<T, TSetting> : ILantavoListEntryProvider<T> where T : ILantavoListEntry
    {
        /// <summary>
        /// Gets the single List entry that matches the given setting.
        /// </summary>
        /// <param name="setting">the settings value</param>
        /// <returns>A newly allocated copy of the  wanted list entry or null if not found</returns>
        T FindActiveListEntryBySetting(TSetting setting);

        /// <summary>
        /// Gets the single List entry that matches the given setting and user SID
        /// </summary>
        /// <param name="userSid">the user SID associated to the setting</param>
        /// <param name="setting">the settings value</param>
        /// <returns>A newly allocated copy of the  wanted list entry or null if not found</returns>
        T FindActiveListEntryByUserSidAndSetting(string userSid, TSetting setting);
    }

    /// <summary>
    /// A ListEntryProvider is an object which has lists of items
    /// which can be looked up via a SettingPattern value
    /// or a UserSid/Pattern setting pattern.
    /// </summary>
    /// <typeparam name="T">Type of the list entries</typeparam>
    /// <typeparam name="TSetting1">Lookup value without user Sid</typeparam>
    /// <typeparam name="TSetting2">Lookup value with user Sid</typeparam>
    public interface ILantavoListEntryProvider<T, TSetting1, TSetting2> : ILantavoListEntryProvider<T, TSetting1> where T : ILantavoListEntry
    {
        /// <summary>
        /// Gets the single List entry that matches the given setting.
        /// </summary>
        /// <param name="setting">the settings value</param>
        /// <returns>A newly allocated copy of the  wanted list entry or null if not found</returns>
        T FindActiveListEntryBySetting(TSetting2 setting);

        /// <summary>
        /// Gets the single List entry that matches the given setting and user SID
        /// </summary>
        /// <param name="userSid">the user SID associated to the setting</param>
        /// <param name="setting">the settings value</param>
        /// <returns>A newly allocated copy of the  wanted list entry or null if not found</returns>
        T FindActiveListEntryByUserSidAndSetting(string userSid, TSetting2 setting);
    }
}
