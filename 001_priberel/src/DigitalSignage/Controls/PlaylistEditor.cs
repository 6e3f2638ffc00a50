/*
 * Holds a working list of playlist entries in memory, shows it in a list view with each entry's
 * duration, a type-dependent info column and a running total, and lets the user add, reorder,
 * edit, delete or append entries from another named playlist. Setting PlaylistID loads a playlist
 * and its entries from the backend. After that, every handler that changes entries edits only the
 * in-memory list, raises PlaylistChangedEvent and rebuilds the view with FillListViewMediaObjects,
 * so list index i and list-view row i always denote the same entry. Adding or appending while no
 * playlist is loaded first creates an unnamed playlist in the backend. Saving only renames the
 * current playlist.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;
using priberel.DigitalSignage.Forms;
using priberel.Helper;
using System.IO;
using MediaObject = priberel.DigitalSignage.Database.DSMediaobject;

namespace priberel.DigitalSignage.Controls
{
    public partial class PlaylistEditor : UserControl
    {
        /// <summary>
        /// Bytes in one megabyte (1024 × 1024), held as a double so file sizes divide without
        /// integer truncation.
        /// </summary>
        const double MB_SIZE = 1048576;
        #region "Myself"
        /// <summary>
        /// Zero means no playlist is loaded; btnAdd_Click and comboPlaylists_SelectedIndexChanged
        /// then create an unnamed playlist before adding entries.
        /// </summary>
        uint playlistID;
        DSPlaylist playlist;
        DSBackend db;
        DSOperator currentUser;
        DSOperatorGroup currentUserGroup;

        /// <summary>
        /// The backend lookup is wrapped so the control can still be constructed when it throws; db
        /// then stays null, and every member that queries the backend needs it set.
        /// </summary>
        public PlaylistEditor()
        {
            InitializeComponent();
            try
            {
                db = Program.DigitalSignageDBAdmin;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Entries in display order. Handlers map SelectedIndices straight to indexes in this list,
        /// which holds only because FillListViewMediaObjects adds exactly one row per entry, in
        /// list order.
        /// </summary>
        private List<DSPlaylistEntry> tempPlaylistEntries = new List<DSPlaylistEntry>();

        /// <summary>
        /// Stores the user and group that btnAdd_Click passes to the media selection dialog, so
        /// call this before the user can add media.
        /// </summary>
        public void Init(DSOperator currentUser, DSOperatorGroup currentUserGroup)
        {
            this.currentUser = currentUser;
            this.currentUserGroup = currentUserGroup;
        }

        public uint PlaylistID
        {
            get
            {
                return playlistID;
            }
            set
            {
                btnAdd.Enabled = true;
                // Loading happens only for a new, nonzero id: the working list is replaced by the
                // backend's entries for that playlist. Assigning the current id again reloads
                // nothing.
                if (playlistID != value && value != 0)
                {
                    playlistID = value;
                    playlist = db.PlaylistAt(playlistID);
                    tempPlaylistEntries = db.PlaylistEntriesAt(playlist.ID);
                    btnSave.Enabled = btnOpen.Enabled = true;
                    // Playlists whose name starts with "unnamed" keep Save enabled so they can be
                    // given a name; a named playlist shows its name and disables Save.
                    if (!playlist.PlaylistName.StartsWith("unnamed"))
                    {
                        lblPlaylistName.Text = playlist.PlaylistName;
                        btnSave.Enabled = false;
                    }
                    // The rebuilt view has no selection, so row-specific actions are switched off
                    // until SelectedIndexChanged enables them.
                    this.btnEdit.Enabled = this.btnDelete.Enabled = this.btnSortDown.Enabled = this.btnSortUp.Enabled = false;
                    FillListViewMediaObjects();
                }
                // This tests the stored field, not value, so it runs only when the field is
                // already 0. Assigning 0 over a nonzero id leaves the entries untouched; Clear
                // resets them instead.
                if (playlistID == 0)
                {
                    btnSave.Enabled = btnOpen.Enabled = true;
                    tempPlaylistEntries.Clear();
                    FillListViewMediaObjects();
                }
            }
        }

        /// <summary>
        /// Queried from the backend by the current id on each read, so it reflects a rename made
        /// through btnSave_Click.
        /// </summary>
        public string PlaylistName
        {
            get
            {
                DSPlaylist playlist = db.PlaylistAt(playlistID);
                return playlist.PlaylistName;
            }
        }

        public List<DSPlaylistEntry> PlaylistEntries
        {
            get
            {
                return tempPlaylistEntries;
            }
            set
            {
                // Copies into the existing list instead of swapping the reference, so a list
                // obtained from the getter stays the live list. The reference check is needed
                // because passing the same list would clear it before the copy loop and leave it
                // empty. No PlaylistChangedEvent is raised here.
                if (tempPlaylistEntries != value)
                {
                    tempPlaylistEntries.Clear();
                    foreach (DSPlaylistEntry e in value)
                        tempPlaylistEntries.Add(e);

                    FillListViewMediaObjects();
                }
            }
        }

        /// <summary>
        /// Rebuilds the view from scratch: the columns are the media object's full name, the
        /// entry's duration and the info text, the image index is the media type's numeric value,
        /// and Tag holds the media object id. The total label sums DurationInMilliseconds; entries
        /// of 10000 and 5000 ms give 15000 ms before formatting.
        /// </summary>
        private void FillListViewMediaObjects()
        {
            listViewMediaObjects.Items.Clear();

            long lPlaylisttime = 0;

            foreach (DSPlaylistEntry pe in tempPlaylistEntries)
            {
                DSMediaobject mediaobject = db.MediaObjectAt(pe.MediaObjectID);
                string technicalInfo = "-";
                switch (mediaobject.Type)
                {
                    case DSMediaType.PDF:
                        // Integer division truncates, so a page duration of 7500 ms shows "7
                        // sec/Page".
                        technicalInfo = (pe.PageDuration / 1000).ToString() + " sec/Page";
                        break;
                    case DSMediaType.PPT:
                        break;
                    case DSMediaType.Live:
                        // A StreamUrl of "0" is shown as the default channel; any other value is
                        // shown as the channel itself.
                        if (mediaobject.StreamUrl == "0")
                            technicalInfo = "Channel: Default";
                        else
                            technicalInfo = "Channel: " + mediaobject.StreamUrl;
                        if (pe.MuteAudio)
                            technicalInfo += " [muted]";
                        break;
                    case DSMediaType.Stream:
                        technicalInfo = mediaobject.StreamUrl;
                        break;
                    case DSMediaType.Website:
                        technicalInfo = mediaobject.WebsiteUrl;
                        break;
                    case DSMediaType.RSS:
                        technicalInfo = mediaobject.RSSUrl;
                        break;
                    case DSMediaType.Image:
                        technicalInfo = technicalInfo = mediaobject.TextobjectText;
                        break;
                    case DSMediaType.SWF:
                    case DSMediaType.Video:
                        // For example, 1,500,000 bytes / 1,048,576 = 1.4305, shown as "1.43 MB".
                        // PPT and any type without a case keep "-".
                        technicalInfo = Math.Round(mediaobject.FileSize / MB_SIZE, 2).ToString() + " MB";
                        if (pe.MuteAudio)
                            technicalInfo += " [muted]";
                        break;
                }
                ListViewItem item = new ListViewItem(new string[] {
                                                                            mediaobject.FullName, ValueProcessor.MillisecondsToTime(pe.DurationInMilliseconds), 
                                                                            technicalInfo
                                                                       }, (int)mediaobject.Type);
                item.Tag = mediaobject.ID;
                listViewMediaObjects.Items.Add(item);

                lPlaylisttime += (long)pe.DurationInMilliseconds;
            }
            labelDuration.Text = ValueProcessor.MillisecondsToTime(lPlaylisttime);
        }

        /// <summary>
        /// Unlike assigning PlaylistID = 0, this always resets the id and empties the list. The
        /// change event fires only if entries were actually removed, so clearing an already empty
        /// editor is silent.
        /// </summary>
        public void Clear()
        {
            lblPlaylistName.Text = "";
            btnSave.Enabled = btnOpen.Enabled = true;
            playlistID = 0;
            bool raiseEvent = false;
            if (this.tempPlaylistEntries.Count != 0) raiseEvent = true;
            tempPlaylistEntries.Clear();
            FillListViewMediaObjects();
            if (raiseEvent)
            {
                if (this.PlaylistChangedEvent != null) PlaylistChangedEvent();
            }
        }

        /// <summary>
        /// New entries go after the first selected row, or at the end when nothing is selected.
        /// Shared by the Add button and the context menu item.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            int insertedAt = listViewMediaObjects.Items.Count;
            if (listViewMediaObjects.SelectedIndices.Count > 0)
            {
                insertedAt = listViewMediaObjects.SelectedIndices[0] + 1;
            }

            using (DSMediaSelect mediaSelect = new DSMediaSelect(0, currentUser, currentUserGroup))
            {
                if (mediaSelect.ShowDialog(this) == DialogResult.OK)
                {
                    if (playlistID == 0)
                    {
                        // An unnamed playlist is created before any entry exists, so the editor
                        // always has an id to rename on save.
                        playlistID = db.InsertUnnamedPlaylist(0, Program.CurrentScreen.DSAdmin.CurrentUser.ID, DateTime.Now);
                    }
                    // Order numbers continue from the row count whatever the insertion point. With
                    // 3 rows, row 0 selected and 2 items picked, the items get order numbers 4 and
                    // 5 and land at indexes 1 and 2.
                    int orderNumberInNewPlaylist = listViewMediaObjects.Items.Count;
                    // The default page duration is narrowed to uint for the entry's page-duration
                    // argument and reused below as the base for fixed-length types.
                    long buffer = (long)db.DefaultPageDuration;
                    uint defaultDuration = (uint)buffer;
                    uint defaultFade = db.DefaultFadeDuration;
                    foreach (uint id in mediaSelect.SelectedMediaObjectIDs)
                    {
                        DSMediaobject mediaobject = db.MediaObjectAt(id);
                        orderNumberInNewPlaylist++;
                        buffer = (long)mediaobject.Duration.TotalMilliseconds;
                        bool muteAudio = false;
                        bool usedefaults = false;

                        // Types with no duration of their own take the default; a PDF takes one
                        // default per page (4 pages × 10000 ms = 40000 ms); Live, Stream and RSS
                        // start at 0; every other type keeps the media object's own duration.
                        switch (mediaobject.Type)
                        {
                            case DSMediaType.Text:
                            case DSMediaType.Website:
                            case DSMediaType.Image:
                                buffer = (long)defaultDuration;
                                break;
                            case DSMediaType.PDF:
                                buffer = (long)(mediaobject.PageCount * defaultDuration);
                                break;
                            //ticket:0002630 - Live-Eintrag erstellen, zeigt 3 Sekunden an
                            case DSMediaType.Live:
                            case DSMediaType.Stream:
                            case DSMediaType.RSS:
                                buffer = 0;
                                break;
                        }

                        DSPlaylistEntry newPlaylistEntry = new DSPlaylistEntry(mediaobject.ID, orderNumberInNewPlaylist, buffer, muteAudio, defaultDuration, defaultFade, usedefaults);
                        tempPlaylistEntries.Insert(insertedAt, newPlaylistEntry);
                        // Advancing the index keeps several picked items in the order the dialog
                        // returned them.
                        insertedAt++;
                    }
                    if (PlaylistChangedEvent != null) PlaylistChangedEvent();
                    FillListViewMediaObjects();
                }
            }
        }

        /// <summary>
        /// Selected indexes are processed in ascending order, each swapping with the row above, so
        /// a contiguous block moves up together: with rows 2 and 3 selected, 2 swaps with 1 and
        /// then 3 swaps with the new 2. The entries' order numbers are swapped too, so each keeps
        /// the number of its new slot. Swapped entries are replaced by clones, so references taken
        /// earlier no longer point into the list.
        /// </summary>
        private void btnSortUp_Click(object sender, EventArgs e)
        {
            int buffer = 0;
            for (int i = 0; i < listViewMediaObjects.SelectedIndices.Count; i++)
            {
                buffer = listViewMediaObjects.SelectedIndices[i];
                if (buffer > 0)
                {
                    DSPlaylistEntry mediaHigherUp = tempPlaylistEntries[buffer - 1].Clone();
                    int mediaHigherUpOrderNumber = mediaHigherUp.Ordernumber;
                    mediaHigherUp.Ordernumber = tempPlaylistEntries[buffer].Ordernumber;
                    tempPlaylistEntries[buffer - 1] = tempPlaylistEntries[buffer].Clone();
                    tempPlaylistEntries[buffer - 1].Ordernumber = mediaHigherUpOrderNumber;
                    tempPlaylistEntries[buffer] = mediaHigherUp;
                }
            }

            if (PlaylistChangedEvent != null) PlaylistChangedEvent();
            FillListViewMediaObjects();
            // The rebuild drops the selection; only the row above the last processed index is
            // reselected (rows 2 and 3 selected → row 2). The button is enabled only when the
            // first selected row is not the top one.
            if (buffer > 0) buffer--;
            listViewMediaObjects.Items[buffer].Selected = true;
        }

        /// <summary>
        /// This mirrors btnSortUp_Click, but indexes are processed from last to first so a block
        /// moves down together without one entry overtaking another. With rows 1 and 2 selected, 2
        /// swaps first, then 1, and row 2 is reselected afterwards.
        /// </summary>
        private void btnSortDown_Click(object sender, EventArgs e)
        {
            int buffer = 0;
            for (int i = listViewMediaObjects.SelectedIndices.Count - 1; i >= 0; i--)
            {
                buffer = listViewMediaObjects.SelectedIndices[i];
                if (buffer < listViewMediaObjects.Items.Count - 1)
                {
                    DSPlaylistEntry mediaHigherUp = tempPlaylistEntries[buffer + 1].Clone();
                    int mediaHigherUpOrderNumber = mediaHigherUp.Ordernumber;
                    mediaHigherUp.Ordernumber = tempPlaylistEntries[buffer].Ordernumber;
                    tempPlaylistEntries[buffer + 1] = tempPlaylistEntries[buffer].Clone();
                    tempPlaylistEntries[buffer + 1].Ordernumber = mediaHigherUpOrderNumber;
                    tempPlaylistEntries[buffer] = mediaHigherUp;
                }
            }
            if (PlaylistChangedEvent != null) PlaylistChangedEvent();
            FillListViewMediaObjects();
            if (buffer < listViewMediaObjects.Items.Count - 1) buffer++;
            listViewMediaObjects.Items[buffer].Selected = true;
        }
        #endregion

        #region "Context Menu"
        /// <summary>
        /// Edits only the first selected entry. The list holds that entry object, so changing
        /// selectedMedia updates the list directly; the row is then redrawn by the rebuild. Also
        /// bound to double-clicking a row.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (listViewMediaObjects.SelectedItems.Count > 0)
            {
                if (listViewMediaObjects.SelectedItems[0].Index < tempPlaylistEntries.Count)
                {


                    DSPlaylistEntry selectedMedia = tempPlaylistEntries[listViewMediaObjects.SelectedItems[0].Index];
                    DSMediaobject mediaObject = db.MediaObjectAt(selectedMedia.MediaObjectID);
                    DSMediaType type = mediaObject.Type;
                    switch (type)
                    {

                        case DSMediaType.PDF:

                            using (DSPageDurationDialog pageDurationDialog = new DSPageDurationDialog(selectedMedia.PageDuration, mediaObject.PageCount))
                            {
                                if (Program.MySettings.TopMost)
                                    pageDurationDialog.TopMost = true;

                                if (pageDurationDialog.ShowDialog(this) == DialogResult.OK)
                                {
                                    selectedMedia.PageDuration = (uint)pageDurationDialog.DurationInMilliseconds;
                                    // A PDF's total duration is page duration × page count, e.g.
                                    // 5000 ms × 6 pages = 30000 ms.
                                    selectedMedia.DurationInMilliseconds = selectedMedia.PageDuration * mediaObject.PageCount;
                                    if (PlaylistChangedEvent != null) PlaylistChangedEvent();
                                    FillListViewMediaObjects();
                                }
                            }
                            break;
                        case DSMediaType.PPT:
                            break;
                        case DSMediaType.Live:
                            using (DSDurationDialog liveDialog = new DSDurationDialog((long)(selectedMedia.DurationInMilliseconds), (long)db.DefaultPageDuration, true, selectedMedia.MuteAudio, false))
                            {
                                if (Program.MySettings.TopMost)
                                    liveDialog.TopMost = true;

                                if (liveDialog.ShowDialog(this) == DialogResult.OK)
                                {
                                    // For Live entries only the mute flag is taken back from the
                                    // dialog; the duration stays as it was.
                                    selectedMedia.MuteAudio = liveDialog.MuteAudio;
                                    if (PlaylistChangedEvent != null) PlaylistChangedEvent();
                                    FillListViewMediaObjects();
                                }
                            }
                            break;
                        case DSMediaType.SWF:
                        case DSMediaType.Stream:
                        case DSMediaType.Text:
                        case DSMediaType.Website:
                        case DSMediaType.RSS:
                        case DSMediaType.Video:
                        case DSMediaType.HTML:
                        case DSMediaType.Image:
                        case DSMediaType.Channel:
                            {
                                long minlength = (long)(selectedMedia.DurationInMilliseconds);
                                ulong defaultlength = db.DefaultPageDuration;
                                bool endless;
                                // Live and PPT are handled by their own cases above, so within
                                // this case only SWF makes the dialog endless.
                                endless = mediaObject.Type == DSMediaType.Live || mediaObject.Type == DSMediaType.PPT || mediaObject.Type == DSMediaType.SWF;

                                using (DSDurationDialog durationDialog = new DSDurationDialog(minlength, (long)defaultlength, endless, selectedMedia.MuteAudio, true))
                                {
                                    if (Program.MySettings.TopMost)
                                        durationDialog.TopMost = true;

                                    if (durationDialog.ShowDialog(this) == DialogResult.OK)
                                    {
                                        selectedMedia.DurationInMilliseconds = durationDialog.DurationInMilliseconds;
                                        selectedMedia.MuteAudio = durationDialog.MuteAudio;
                                        if (PlaylistChangedEvent != null) PlaylistChangedEvent();
                                        FillListViewMediaObjects();
                                    }
                                }
                                break;
                            }
                    }


                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Indexes are removed from last to first so that removing one does not shift the
            // indexes still to be removed: with rows 1 and 3 selected, 3 goes first, then 1. The
            // change event is raised even when nothing was selected.
            for (int i = listViewMediaObjects.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int deleteAt = listViewMediaObjects.SelectedIndices[i];
                tempPlaylistEntries.RemoveAt(deleteAt);
            }
            if (PlaylistChangedEvent != null) PlaylistChangedEvent();
            FillListViewMediaObjects();
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Edit and Delete need any selection. The sort buttons are judged only by the first
        /// selected row: Up when it is not the top row, Down when it is not the bottom row.
        /// </summary>
        private void listViewMediaObjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnDelete.Enabled = this.btnEdit.Enabled = (listViewMediaObjects.SelectedItems.Count > 0);
            this.btnSortDown.Enabled = this.btnSortUp.Enabled = false;
            if (listViewMediaObjects.SelectedItems.Count > 0)
            {
                this.btnSortUp.Enabled = (listViewMediaObjects.SelectedItems[0].Index > 0);
                this.btnSortDown.Enabled = (listViewMediaObjects.SelectedItems[0].Index < listViewMediaObjects.Items.Count - 1);
            }
        }

        private void listViewMediaObjects_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking empty space clears the selection, which runs SelectedIndexChanged and
            // disables the row-specific actions.
            ListViewItem lvi = listViewMediaObjects.GetItemAt(e.X, e.Y);
            if (lvi == null)
            {
                listViewMediaObjects.SelectedItems.Clear();
            }
        }

        #region "File Menu"
        /// <summary>
        /// Toggles the named-playlist drop-down. It is refilled each time it opens, so playlists
        /// named since the last open are listed.
        /// </summary>
        private void btnOpen_Click(object sender, System.EventArgs e)
        {
            if (this.comboPlaylists.Visible)
            {
                comboPlaylists.DroppedDown = false;
                comboPlaylists.Visible = false;
            }
            else
            {
                FillPlaylistsCombo();
                comboPlaylists.Visible = true;
                comboPlaylists.DroppedDown = true;
            }
        }

        private void FillPlaylistsCombo()
        {
            List<DSPlaylist> playlists;
            comboPlaylists.Items.Clear();
            // Only names are stored; a pick is later resolved back to a playlist with
            // PlaylistByName.
            playlists = db.NamedPlaylists;

            foreach (DSPlaylist playlist in playlists)
                comboPlaylists.Items.Add(playlist.PlaylistName);
        }
        #endregion

        /// <summary>
        /// Only renames the playlist with the current id; no entries are written here.
        /// PlaylistNameChangedEvent fires only when the dialog returns OK.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            using (PlaylistName playlistName = new PlaylistName(db))
            {
                playlistName.TopMost = Program.MySettings.TopMost;
                if (playlistName.ShowDialog(this) == DialogResult.OK)
                {
                    db.UpdatePlaylistName(playlistID, playlistName.NewPlaylistName);
                    if (PlaylistNameChangedEvent != null) PlaylistNameChangedEvent();
                }
            }
        }

        /// <summary>
        /// Both events carry no data; subscribers read PlaylistEntries or PlaylistName for the new
        /// state.
        /// </summary>
        public delegate void PlaylistChanged();
        public event PlaylistChanged PlaylistChangedEvent;

        public delegate void PlaylistNameChanged();
        public event PlaylistNameChanged PlaylistNameChangedEvent;

        /// <summary>
        /// The combo hides on any pick. The handler can run with no item selected, hence the null
        /// check.
        /// </summary>
        private void comboPlaylists_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            comboPlaylists.Visible = false;
            if (comboPlaylists.SelectedItem != null)
            {
                DSPlaylist pl = db.PlaylistByName(comboPlaylists.SelectedItem.ToString());
                if (pl != null)
                {
                    List<DSPlaylistEntry> ples = db.PlaylistEntriesAt(pl.ID);
                    if (playlistID == 0)
                    {
                        playlistID = db.InsertUnnamedPlaylist(0, Program.CurrentScreen.DSAdmin.CurrentUser.ID, DateTime.Now);
                    }
                    foreach (DSPlaylistEntry ple in ples)
                    {
                        // The chosen playlist's entries are appended after the current ones rather
                        // than replacing them, and they keep the order numbers they had in their
                        // source playlist. The change event fires only when at least one entry was
                        // appended.
                        tempPlaylistEntries.Insert(tempPlaylistEntries.Count, ple);
                    }
                    if (ples.Count > 0)
                        if (PlaylistChangedEvent != null) PlaylistChangedEvent();
                    FillListViewMediaObjects();
                }
            }
        }
    }
}
