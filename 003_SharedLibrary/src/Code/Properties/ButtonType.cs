namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Special job of a button on a playlist editor or playback viewer page; Normal buttons only
    /// run their commands. The Jb, PLAYLIST and APPOINTMENT names are aliases.
    /// </summary>
    public enum ButtonType
    {
        Normal,
        Play,
        New,
        Delete,
        Duplicate,
        Up,
        Down,
        Move,
        Selsel,

        JbPlay = Play,
        JbNew = New,
        JbDelete = Delete,
        JbDuplicate = Duplicate,
        JbUp = Up,
        JbDown = Down,
        JbMoveShow = Move,
        JbUnselectShow = Selsel,
        APPOINTMENT_PLAY = Play,
        PLAYLIST_NEW = New,
        PLAYLIST_DELETE = Delete,
        PLAYLIST_DUPLICATE = Duplicate,
        PLAYLIST_UP = Up,
        PLAYLIST_DOWN = Down,
        PLAYLIST_MOVE = Move,
        PLAYLIST_UNSELECT = Selsel
    }
}
