namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Which runtime control a design bed on a calendar, playlist editor or playback viewer page
    /// stands for. The upper-case and Wings names are aliases used by the runtime pages.
    /// </summary>
    public enum BedType
    {
        Calendar,
        CalenderMonth,
        CheckLoop,
        ComboPlaylist,
        TimeBegin,
        TimeEnd,
        ComboAvailablePlaylists,
        ListSelectedPlaylist_Viewer,
        ListPlaylists,
        ListSelectedPlaylist_Editor,
        ListShows,

        Monthcalendar = CalenderMonth,
        ReplaceControl = CheckLoop,
        Wings_PlatinumPlaylist = ComboPlaylist,
        Wings_TimelineBegin = TimeBegin,
        Wings_TimelineEnd = TimeEnd,
        COMBO_JUKEBOX_PLAYLIST = ComboAvailablePlaylists,
        LIST_JUKEBOX_PLAYBACK = ListSelectedPlaylist_Viewer,
        LIST_JUKEBOX_ALLE_PLAYLISTEN = ListPlaylists,
        LIST_JUKEBOX_PLAYLIST = ListSelectedPlaylist_Editor,
        LIST_JUKEBOX_SHOW = ListShows
    }
}
