/*
 * Playback page built from design beds: a combo of playlist and timeline names, a playback list,
 * and a play button found among the page's controls. Picking a name previews its timelines in the
 * list and enables play, and PlayClicked starts the chosen playlist or timeline.
 * UpdatePlaybackView instead shows the playlist the parent is playing, with its current entry in
 * bold. A double click on that list can jump playback to another entry. All lookups go through
 * Program.CurrentProject, whose playlists and ParentWP are read anew on each call.
 */
using System;
using System.Collections.Generic;
using priberel.Helper;
using System.Windows.Forms;
using System.Drawing;
using SharedLibrary;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace priberel.Controls.WF
{
    public class WFPagePlaybackViewer : WFPage
    {
        /// <summary>
        /// Null until a COMBO_JUKEBOX_PLAYLIST bed is added; UpdateSelectList checks for that.
        /// </summary>
        private ComboBox comboAvailablePlaylistsAndTimelines = null;
        private ListView listSelectedPlaylist;
        private WFButton btnPlay;

        public WFPagePlaybackViewer(PageProperties props, bool enableListView)
            : base(props)
        {
            // Design beds are created first because the enable step and the handlers use the list.
            // The page's properties must hold a LIST_JUKEBOX_PLAYBACK bed and a button of type
            // APPOINTMENT_PLAY.
            foreach (ControlProperties cprops in props.Controls)
            {
                if (cprops is ControlPropertiesDesignbed)
                {
                    AddDesignBed((ControlPropertiesDesignbed)cprops);
                }
            }
            listSelectedPlaylist.Enabled = enableListView;
            foreach (WFControl ctr in IxvaraControls)
            {
                // If several buttons have that type, the last one is kept.
                if ((ctr is WFButton) &&
                    (((ControlPropertiesButton)ctr.Properties).ButtonType == ButtonType.APPOINTMENT_PLAY))
                {
                    btnPlay = (WFButton)ctr;
                }
            }
        }

        public void PlayClicked()
        {
            // A name is looked up as a playlist first and only then as a timeline, so a name used
            // by both plays the playlist.
            if (Program.CurrentProject.ConnectionsEnabled && comboAvailablePlaylistsAndTimelines.SelectedIndex > -1)
            {
                Jukebox.WingsPlatinumPlaylist playlist = Program.CurrentProject.FindPlaylist(comboAvailablePlaylistsAndTimelines.Text);
                if (playlist != null)
                {
                    playlist.ParentAppointment = null;
                    playlist.Play(true);
                }
                else
                {
                    Jukebox.WingsPlatinumTimeline timeline = Program.CurrentProject.FindTimeline(comboAvailablePlaylistsAndTimelines.Text);
                    if (timeline != null)
                    {
                        timeline.ParentAppointment = null;
                        timeline.Play(false);
                    }
                }
            }
        }

        public void UpdateSelectList()
        {
            if (comboAvailablePlaylistsAndTimelines != null)
            {
                // Clearing the items drops the selection, so play stays disabled until a name is
                // picked again.
                comboAvailablePlaylistsAndTimelines.Items.Clear();
                btnPlay.Enabled = false;
                foreach (Jukebox.WingsPlatinumPlaylist pl in Program.CurrentProject.WingsPlaylists)
                {
                    comboAvailablePlaylistsAndTimelines.Items.Add(pl.Name);
                }
                // Any exception while reading the timelines is swallowed, and the combo then keeps
                // the playlist names already added.
                try
                {
                    foreach (Jukebox.WingsPlatinumTimeline tl in Program.CurrentProject.ParentWP.Timelines)
                    {
                        comboAvailablePlaylistsAndTimelines.Items.Add(tl.Name);
                    }
                }
                catch { }
            }
        }

        public void UpdatePlaybackView()
        {
            // listSelectedPlaylist-Items updaten
            listSelectedPlaylist.Items.Clear();
            try
            {
                if (Program.CurrentProject.ParentWP.CurrentPlayingPlaylist != null)
                {
                    // Stays 0 if CurrentPlayingIndex matches no row, so the first row is then
                    // selected.
                    int playingIndexIndex = 0;

                    List<Jukebox.WingsPlatinumTimeline> allTimelines = Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.Timelines;
                    for (int currentPlayingTimelineIndex = 0; currentPlayingTimelineIndex < allTimelines.Count; currentPlayingTimelineIndex++ )
                    {
                        Jukebox.WingsPlatinumTimeline tl = allTimelines[currentPlayingTimelineIndex];
                        tl.UpdateListViewItem();
                        // Items are clones because a ListViewItem can belong to only one ListView,
                        // and the originals belong to the timelines. The entry at
                        // CurrentPlayingIndex is bold and remembered; the others are gray.
                        ListViewItem item = (ListViewItem)tl.ListViewItem.Clone();
                        item.Font = listSelectedPlaylist.Font;
                        if (currentPlayingTimelineIndex == Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.CurrentPlayingIndex)
                        {
                            item.Font = new Font(listSelectedPlaylist.Font, FontStyle.Bold);
                            playingIndexIndex = currentPlayingTimelineIndex;
                        }
                        else
                        {
                            item.ForeColor = Color.Gray;
                        }
                        listSelectedPlaylist.Items.Add(item);
                    }

                    // Selecting and scrolling to the playing row keeps it in view, and with
                    // HideSelection off the highlight shows even without focus.
                    if (listSelectedPlaylist.Items.Count > 0 && playingIndexIndex < listSelectedPlaylist.Items.Count)
                    {
                        listSelectedPlaylist.Items[playingIndexIndex].Selected = true;
                        listSelectedPlaylist.Items[playingIndexIndex].EnsureVisible();
                    }

                }
            }
            catch
            {
                // Any failure leaves the list empty rather than half-filled.
                listSelectedPlaylist.Items.Clear();
            }

        }

        #region Designbeds

        private void AddDesignBed(ControlPropertiesDesignbed props)
        {
            switch (props.BedType)
            {
                case BedType.COMBO_JUKEBOX_PLAYLIST:
                    // DropDownList lets the user pick only names that UpdateSelectList put in.
                    comboAvailablePlaylistsAndTimelines = new ComboBox();
                    comboAvailablePlaylistsAndTimelines.Name = props.Name;
                    comboAvailablePlaylistsAndTimelines.Size = props.RealSize;
                    comboAvailablePlaylistsAndTimelines.Location = props.RealLocation;
                    comboAvailablePlaylistsAndTimelines.Font = props.Font;
                    comboAvailablePlaylistsAndTimelines.DropDownStyle = ComboBoxStyle.DropDownList;
                    comboAvailablePlaylistsAndTimelines.SelectedIndexChanged += new EventHandler(comboAvailablePlaylists_SelectedIndexChanged);
                    this.Controls.Add(comboAvailablePlaylistsAndTimelines);
                    break;
                case BedType.LIST_JUKEBOX_PLAYBACK:
                    ColumnHeader name;
                    ColumnHeader dauer;
                    listSelectedPlaylist = new ListView();
                    listSelectedPlaylist.Name = props.Name;
                    // Starts disabled; the constructor then sets Enabled from enableListView.
                    listSelectedPlaylist.Enabled = false;
                    listSelectedPlaylist.Size = props.RealSize;
                    listSelectedPlaylist.Location = props.RealLocation;
                    listSelectedPlaylist.Font = props.Font;
                    listSelectedPlaylist.HideSelection = false;
                    listSelectedPlaylist.FullRowSelect = true;
                    listSelectedPlaylist.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                    name = new ColumnHeader();
                    name.Text = "Name";
                    // The duration column is 100 wide and the name column takes the width minus
                    // 110, so a width of 400 gives 290 and 100.
                    name.Width = props.RealSize.Width - 110;
                    dauer = new ColumnHeader();
                    dauer.Text = "Dauer";
                    dauer.Width = 100;
                    listSelectedPlaylist.Columns.Add(name);
                    listSelectedPlaylist.Columns.Add(dauer);
                    listSelectedPlaylist.View = View.Details;
                    listSelectedPlaylist.DoubleClick += new EventHandler(listSelectedPlaylist_DoubleClick);
                    this.Controls.Add(listSelectedPlaylist);
                    break;
            }
        }

        #endregion

        #region Events

        private void listSelectedPlaylist_DoubleClick(object sender, EventArgs e)
        {
            // Jumps playback to the double-clicked row of the playing playlist, only when the
            // project allows list navigation and connections are on.
            if (Program.CurrentProject.Properties.AllowPlaybackViewerListNavigation)
            {
                if (Program.CurrentProject.ConnectionsEnabled && Program.CurrentProject.ParentWP != null && Program.CurrentProject.ParentWP.CurrentPlayingPlaylist != null && listSelectedPlaylist.SelectedIndices.Count > 0)
                {
                    // The index is set before UpdatePlaybackViewer, so the refreshed list shows
                    // the new row in bold.
                    Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.CurrentPlayingIndex = listSelectedPlaylist.SelectedIndices[0];
                    Program.CurrentProject.ParentWP.UpdatePlaybackViewer();
                    if (Program.CurrentProject.Properties.CalendarStartEndAction == CalendarStartEndAction.TRIGGER)
                    {
                        byte[] buffer = { 0x2E, 0, 0, 0, 0 };  // ende/pause video (nach UKV-Protokoll)
                        // Byte 2 carries the configured stop trigger value, and the buffer goes
                        // out over the parent's connection before playback starts again.
                        buffer[2] = Program.CurrentProject.Properties.CalendarTriggerStop;
                        Program.CurrentProject.ParentWP.Connection.Send(buffer, true);
                        if (Program.CurrentProject.Properties.CalendarTriggerStopDuration > 0)
                        {
                            // Sleep runs on the UI thread, so the page does not respond for
                            // CalendarTriggerStopDuration milliseconds.
                            System.Threading.Thread.Sleep(Program.CurrentProject.Properties.CalendarTriggerStopDuration);       // Pause 
                        }

                    }

                	// Playback starts again only after the optional stop and pause.
                	Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.Play(false);
                }
            }
        }

        private void comboAvailablePlaylists_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Play is enabled exactly when a name is selected.
            btnPlay.Enabled = (comboAvailablePlaylistsAndTimelines.SelectedIndex > -1);
            listSelectedPlaylist.Items.Clear();

            if (comboAvailablePlaylistsAndTimelines.SelectedIndex > -1)
            {
                // A name found only as a timeline leaves the preview empty.
                Jukebox.WingsPlatinumPlaylist playlist = Program.CurrentProject.FindPlaylist(comboAvailablePlaylistsAndTimelines.Text);
                if (playlist != null)
                {
                    foreach (Jukebox.WingsPlatinumTimeline tl in playlist.Timelines)
                    {
                        tl.UpdateListViewItem();
                        // Cloned for the same reason as in UpdatePlaybackView.
                        ListViewItem item = (ListViewItem)tl.ListViewItem.Clone();
                        item.Font = listSelectedPlaylist.Font;
                        listSelectedPlaylist.Items.Add(item);
                    }
                }
            }
        }

        #endregion
    }
}
