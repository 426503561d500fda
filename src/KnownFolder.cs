namespace CaldaNor
{
    /// <summary>
    /// Identifies a KnownFolders directory
    /// https://docs.microsoft.com/en-us/windows/win32/shell/knownfolderid?redirectedfrom=MSDN
    /// </summary>
    public enum KnownFolder
    {
        /// <summary>
        /// The Contacts folder. A representation of displayed list of contacts, as defined by the user.
        /// </summary>
        Contacts,
        /// <summary>
        /// The virtual Desktop folder. The desktop represents the root of the hierarchy of system locations. 
        /// The item identifier list for the desktop does not contain any ancestors because these all refer 
        /// to the user's desktop.
        /// </summary>
        Desktop,
        /// <summary>
        /// The Documents folder. A representation of the Documents library, the default location for storage 
        /// of documents and other files, or the change journal. Opening the folder opens the library 
        /// and displays all items. 
        /// </summary>
        Documents,
        /// <summary>
        /// The Downloads folder. Files downloaded from the Internet. 
        /// </summary>
        Downloads,
        /// <summary>
        /// The Favorites folder. A representation of the links to the sites. 
        /// The links have been stored in the user's profile and apear in the Favorite Links area in Browse and Open dialog boxes. 
        /// </summary>
        Favorites,
        /// <summary>
        /// The Links folder. The user's links, which are typically stored as .lnk files. 
        /// This folder differs from the Favorites folder because it features a special namespace extension that will group links and offer commands for operations on a group, such as Delete All.
        /// </summary>
        Links,
        /// <summary>
        /// The Music folder. The user's music library.
        /// </summary>
        Music,
        /// <summary>
        /// The Pictures folder. The user's photo library.
        /// </summary>
        Pictures,
        /// <summary>
        /// The Savedgames folder. The last known location of the game explorer.
        /// </summary>
        SavedGames,
        /// <summary>
        /// Default for Saved Searches.
        /// </summary>
        SavedSearches,
        /// <summary>
        /// The Videos folder. The user's video library.
        /// </summary>
        Videos
    }
}
