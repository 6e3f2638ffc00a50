/*
 * Playlist editor page with three lists built from design beds: all playlists, the entries of the
 * selected playlist, and the shows taken from ParentWP. Its buttons, found by ButtonType, create,
 * duplicate, delete, reorder, remove and append entries in Program.CurrentProject.WingsPlaylists.
 * Each change ends with SaveXML writing the whole collection to the project's Playlists.xml. Row i
 * of the playlist list stands for WingsPlaylists[i] and row i of the shows list for
 * ParentWP.Timelines[i], so both lists must keep the collections' order. Creating or renaming a
 * playlist also refreshes the playback viewer's name list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using priberel.Helper;
using priberel.Jukebox;
using priberel.AppCode;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Components;
using SharedLibrary;

namespace priberel.Controls.WF
{
    public class WFPagePlaylistEditor : WFPage
    {
        private ListView listSelectedPlaylist;
        private ListView listAvailablePlaylists;
        private ListView listShows;
        private WFButton btnNew;
        private WFButton btnDelete;
        private WFButton btnDuplicate;
        private WFButton btnUp;
        private WFButton btnDown;
        private WFButton btnUnselect;
        private WFButton btnMove;

        /// <summary>
        /// Shared by SaveXML and LoadXML for the Playlists.xml file.
        /// </summary>
        private PlaylistEditorXMLReaderWriter readerwriter = new PlaylistEditorXMLReaderWriter();

        public WFPagePlaylistEditor(PageProperties props)
            : base(props)
        {
            // Beds are created first so the button lookup and later handlers find the lists. The
            // handlers use every button and all three lists without null checks, so the page needs
            // each of them.
            foreach (ControlProperties cprops in props.Controls)
            {
                if (cprops is ControlPropertiesDesignbed)
                {
                    AddDesignBed((ControlPropertiesDesignbed)cprops);
                }
            }
            foreach (WFControl ctr in IxvaraControls)
            {
                if (ctr is WFButton)
                {
                    // A button type outside this switch is ignored, and a second button of the
                    // same type replaces the first.
                    switch (((ControlPropertiesButton)ctr.Properties).ButtonType)
                    {
                        case ButtonType.PLAYLIST_DELETE:
                            btnDelete = (WFButton)ctr;
                            break;
                        case ButtonType.PLAYLIST_DOWN:
                            btnDown = (WFButton)ctr;
                            break;
                        case ButtonType.PLAYLIST_DUPLICATE:
                            btnDuplicate = (WFButton)ctr;
                            break;
                        case ButtonType.PLAYLIST_MOVE:
                            btnMove = (WFButton)ctr;
                            break;
                        case ButtonType.PLAYLIST_NEW:
                            btnNew = (WFButton)ctr;
                            break;
                        case ButtonType.PLAYLIST_UNSELECT:
                            btnUnselect = (WFButton)ctr;
                            break;
                        case ButtonType.PLAYLIST_UP:
                            btnUp = (WFButton)ctr;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes only the playlist list; UpdateShows has to be called on its own.
        /// </summary>
        public void UpdateAllLists()
        {
            UpdateAvailablePlaylists();
        }

        #region Update ListBoxen

        public void UpdateAvailablePlaylists()
        {
            if (listAvailablePlaylists != null)
            {
                listAvailablePlaylists.Items.Clear();
                foreach (Jukebox.WingsPlatinumPlaylist pl in Program.CurrentProject.WingsPlaylists)
                {
                    // The playlist's own ListViewItem is added, not a copy, so its row shows what
                    // UpdateListViewItem last set.
                    pl.UpdateListViewItem();
                    listAvailablePlaylists.Items.Add(pl.ListViewItem);
                }
                // Enabled only when playlists exist; the selection handler called next sets them
                // again from the selection.
                btnDelete.Enabled = btnDuplicate.Enabled = (listAvailablePlaylists.Items.Count > 0);
                // Neu laden der Entrys
                listAvailablePlaylists_SelectedIndexChanged(null, null);
            }
        }

        public void UpdateShows()
        {
            if (listShows != null)
            {
                listShows.Items.Clear();
                try
                {
                    // Any exception while reading the shows leaves the list empty.
                    foreach (Jukebox.WingsPlatinumTimeline tl in Program.CurrentProject.ParentWP.Timelines)
                    {
                        tl.UpdateListViewItem();
                        listShows.Items.Add(tl.ListViewItem);
                    }
                }
                catch
                {
                    listShows.Items.Clear();
                }
            }
        }

        #endregion



        #region Events

        public void NewClicked()
        {
            if (Program.CurrentProject.ConnectionsEnabled)
            {
                // The new playlist gets the project name, the configured connection index and the
                // next free name, such as Playlist0.
                Program.CurrentProject.WingsPlaylists.Add(new Jukebox.WingsPlatinumPlaylist(Program.CurrentProject.Name, Program.CurrentProject.Properties.WingsPlatinumConnectionIndex, FindUniqueName("Playlist")));
                UpdateAvailablePlaylists();
                // The new playlist is last in the collection and so the last row, which is
                // selected and scrolled into view.
                listAvailablePlaylists.Items[listAvailablePlaylists.Items.Count - 1].Selected = true;
                listAvailablePlaylists.Items[listAvailablePlaylists.Items.Count - 1].EnsureVisible();

                // Refresh Playbackviewer lists:
                if (Program.CurrentProject.PlaybackViewer != null)
                {
                    Program.CurrentProject.PlaybackViewer.UpdateSelectList();
                }
                // Saving after every change keeps the file in step with the collection.
                SaveXML();
            }
        }

        private string FindUniqueName(string prefix)
        {
            // Counts up from 0 until no playlist has the name: with Playlist0 and Playlist1 taken,
            // Playlist2 is returned, and a duplicate of Morning becomes Morning0 if that is free.
            int number = 0;
            string candidate = prefix + number.ToString();
            while (Program.CurrentProject.WingsPlaylists.Find(delegate(Jukebox.WingsPlatinumPlaylist pl)
            {
                return pl.Name == candidate;
            }) != null)
            {
                number++;
                candidate = prefix + number.ToString();
            }
            return candidate;
        }

        public void DeleteClicked()
        {
            if (Program.CurrentProject.ConnectionsEnabled)
            {
                // Only ActivePlaylist, the first selected row, is removed, even when more rows are
                // selected.
                if (MessageBox.Show(RM.GetString("QUESTION_SURE"), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Program.CurrentProject.WingsPlaylists.Remove(ActivePlaylist);
                    UpdateAvailablePlaylists();
                    SaveXML();
                    // Neu laden der Entrys
                    listSelectedPlaylist_SelectedIndexChanged(null, null);
                }
            }
        }

        public void DuplicateClicked()
        {
            if (Program.CurrentProject.ConnectionsEnabled)
            {
                if (ActivePlaylist != null)
                {
                    // The copy keeps the source's project name and connection index and gets a new
                    // unique name.
                    string name = FindUniqueName(ActivePlaylist.Name);
                    Program.CurrentProject.WingsPlaylists.Add(new Jukebox.WingsPlatinumPlaylist(ActivePlaylist.ProjectName, ActivePlaylist.ConnectionIndex, name));
                    // This is a new list, but it holds the same timeline objects as the source, so
                    // a change to one entry shows in both playlists.
                    Program.CurrentProject.WingsPlaylists[Program.CurrentProject.WingsPlaylists.Count - 1].Timelines = new List<Jukebox.WingsPlatinumTimeline>(ActivePlaylist.Timelines);
                    UpdateAvailablePlaylists();
                    SaveXML();
                }
            }
        }

        public void UpClicked()
        {
            if (Program.CurrentProject.ConnectionsEnabled && listSelectedPlaylist.SelectedIndices.Count > 0)
            {
                // The selection is copied out before the refill, because FillPlaylistEntries
                // clears the list and its selection.
                int[] arrToMove = new int[listSelectedPlaylist.SelectedIndices.Count];
                listSelectedPlaylist.SelectedIndices.CopyTo(arrToMove, 0);

                // The selection handler enables Up only when the first selected index is above 0,
                // which keeps index - 1 in range. The moved entries are then reselected one row
                // higher.
                ActivePlaylist.Timelines = CreateShiftedTimelineList(ActivePlaylist.Timelines, -1, arrToMove);
                FillPlaylistEntries();

                for (int i = 0; i < arrToMove.Length; i++)
                {
                    listSelectedPlaylist.Items[arrToMove[i] - 1].Selected = true;
                    listSelectedPlaylist.Items[arrToMove[i] - 1].EnsureVisible();
                }
                listSelectedPlaylist.Focus();
                listSelectedPlaylist_SelectedIndexChanged(null, null);

                SaveXML();
            }
        }

        public void DownClicked()
        {
            if (Program.CurrentProject.ConnectionsEnabled && listSelectedPlaylist.SelectedIndices.Count > 0)
            {
                int[] arrToMove = new int[listSelectedPlaylist.SelectedIndices.Count];
                listSelectedPlaylist.SelectedIndices.CopyTo(arrToMove, 0);

                // Down mirrors Up: the handler allows it only while the last selected row is not
                // the last entry, and the moved rows are reselected one row lower.
                ActivePlaylist.Timelines = CreateShiftedTimelineList(ActivePlaylist.Timelines, 1, arrToMove);
                FillPlaylistEntries();

                for (int i = 0; i < arrToMove.Length; i++)
                {
                    listSelectedPlaylist.Items[arrToMove[i] + 1].Selected = true;
                    listSelectedPlaylist.Items[arrToMove[i] + 1].EnsureVisible();
                }
                listSelectedPlaylist.Focus();
                listSelectedPlaylist_SelectedIndexChanged(null, null);

                SaveXML();
            }
        }

        public void UnselectClicked()
        {
            // Aktuell stehenden Playlisteintrag entfernen
            if (Program.CurrentProject.ConnectionsEnabled)
            {
                // Each removal shifts later entries down by one, so i is subtracted: selected rows
                // 1 and 3 remove index 1, then index 2, which held the former row 3. The ListView
                // is not refilled until the loop ends, so SelectedIndices stay as they were.
                for (int i = 0; i < listSelectedPlaylist.SelectedIndices.Count; i++)
                {
                    ActivePlaylist.Timelines.Remove(ActivePlaylist.Timelines[listSelectedPlaylist.SelectedIndices[i] - i]);

                }
                // leere Playlist neu aufbauen
                FillPlaylistEntries();
                SaveXML();
            }
            // Runs even when connections are off, to reset the buttons from the selection.
            listSelectedPlaylist_SelectedIndexChanged(null, null);
        }

        public void MoveClicked()
        {
            // An der letztmöglichen stelle eine neue Show/Playlist reinknallen
            if (Program.CurrentProject.ConnectionsEnabled && ActivePlaylist != null)
            {
                for (int i = 0; i < listShows.SelectedItems.Count; i++)
                {
                    // Shows are appended as clones with ParentPlaylist set, so the same show can
                    // be added several times and each copy belongs to this playlist. The index
                    // into ParentWP.Timelines relies on the shows list keeping that order.
                    Jukebox.WingsPlatinumTimeline p = Program.CurrentProject.ParentWP.Timelines[listShows.SelectedIndices[i]].Clone();
                    p.ParentPlaylist = ActivePlaylist;
                    ActivePlaylist.Timelines.Add(p);

                    // leere Playlist neu aufbauen
                    FillPlaylistEntries();
                    // The list is refilled for every added show, and the last row is scrolled into
                    // view.
                    listSelectedPlaylist.Items[listSelectedPlaylist.Items.Count - 1].EnsureVisible();
                }
                SaveXML();
            }
            listSelectedPlaylist_SelectedIndexChanged(null, null);
        }

        #endregion

        #region Properties

        private Jukebox.WingsPlatinumPlaylist ActivePlaylist
        {
            get
            {
                // With several rows selected only the first counts, and its row index is used
                // directly as the WingsPlaylists index. Returns null when none is selected.
                if (listAvailablePlaylists.SelectedIndices.Count > 0)
                {
                    return Program.CurrentProject.WingsPlaylists[listAvailablePlaylists.SelectedIndices[0]];
                }
                return null;
            }
        }

        /// <summary>
        /// Setzt eine Liste an Elementen an neue Stellen in einer Timeline
        /// </summary>
        private List<Jukebox.WingsPlatinumTimeline> CreateShiftedTimelineList(List<Jukebox.WingsPlatinumTimeline> newList, int shiftOffset, int[] itemsToShift)
        {
            // The list is changed in place and also returned. Moving up swaps each selected entry
            // with the one above, front to back, so a block moves together: in A B C D E, moving 2
            // and 3 up gives A C B D E, then A C D B E.
            if (newList == null) return null;
            if (shiftOffset < 0)
            {
                for (int i = 0; i < itemsToShift.Length; i++)
                {
                    Jukebox.WingsPlatinumTimeline tmp = newList[itemsToShift[i]];
                    newList[itemsToShift[i]] = newList[itemsToShift[i] + shiftOffset];
                    newList[itemsToShift[i] + shiftOffset] = tmp;
                }
            }
            else
            {
                // Moving down runs back to front for the same reason: in A B C D, moving 1 and 2
                // down gives A B D C, then A D B C.
                for (int i = itemsToShift.Length - 1; i >= 0; i--)
                {
                    Jukebox.WingsPlatinumTimeline tmp = newList[itemsToShift[i]];
                    newList[itemsToShift[i]] = newList[itemsToShift[i] + shiftOffset];
                    newList[itemsToShift[i] + shiftOffset] = tmp;
                }
            }
            return newList;
        }

        #endregion

        #region Designbeds

        private void AddDesignBed(ControlPropertiesDesignbed props)
        {
            ColumnHeader name;
            ColumnHeader dauer;
            switch (props.BedType)
            {
                // The three beds share their layout; the playlist list also allows renaming in
                // place, the entry list reports selection changes, and the shows list has no
                // handler.
                case BedType.LIST_JUKEBOX_ALLE_PLAYLISTEN:
                    listAvailablePlaylists = new ListView();
                    listAvailablePlaylists.Name = props.Name;
                    listAvailablePlaylists.Size = props.RealSize;
                    listAvailablePlaylists.Location = props.RealLocation;
                    listAvailablePlaylists.Font = props.Font;
                    name = new ColumnHeader();
                    name.Text = "Name";
                    // Name takes the width minus 110 and Dauer takes 100, so a width of 400 gives
                    // 290 and 100.
                    name.Width = props.RealSize.Width - 110;
                    dauer = new ColumnHeader();
                    dauer.Text = "Dauer";
                    dauer.Width = 100;
                    listAvailablePlaylists.Columns.Add(name);
                    listAvailablePlaylists.Columns.Add(dauer);
                    listAvailablePlaylists.View = View.Details;
                    listAvailablePlaylists.HideSelection = false;
                    listAvailablePlaylists.FullRowSelect = true;
                    listAvailablePlaylists.MultiSelect = true;
                    // LabelEdit lets the user rename a playlist, and the result goes to
                    // listAvailablePlaylists_AfterLabelEdit.
                    listAvailablePlaylists.LabelEdit = true;
                    listAvailablePlaylists.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                    listAvailablePlaylists.AfterLabelEdit += new LabelEditEventHandler(listAvailablePlaylists_AfterLabelEdit);
                    listAvailablePlaylists.SelectedIndexChanged += new EventHandler(listAvailablePlaylists_SelectedIndexChanged);
                    this.Controls.Add(listAvailablePlaylists);
                    break;
                case BedType.LIST_JUKEBOX_PLAYLIST:
                    listSelectedPlaylist = new ListView();
                    listSelectedPlaylist.Name = props.Name;
                    listSelectedPlaylist.Size = props.RealSize;
                    listSelectedPlaylist.Location = props.RealLocation;
                    listSelectedPlaylist.Font = props.Font;
                    name = new ColumnHeader();
                    name.Text = "Name";
                    name.Width = props.RealSize.Width - 110;
                    dauer = new ColumnHeader();
                    dauer.Text = "Dauer";
                    dauer.Width = 100;
                    listSelectedPlaylist.Columns.Add(name);
                    listSelectedPlaylist.Columns.Add(dauer);
                    listSelectedPlaylist.View = View.Details;
                    listSelectedPlaylist.HideSelection = false;
                    listSelectedPlaylist.FullRowSelect = true;
                    listSelectedPlaylist.MultiSelect = true;
                    listSelectedPlaylist.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                    listSelectedPlaylist.SelectedIndexChanged += new EventHandler(listSelectedPlaylist_SelectedIndexChanged);
                    this.Controls.Add(listSelectedPlaylist);
                    break;
                case BedType.LIST_JUKEBOX_SHOW:
                    listShows = new ListView();
                    listShows.Name = props.Name;
                    listShows.Size = props.RealSize;
                    listShows.Location = props.RealLocation;
                    listShows.Font = props.Font;
                    name = new ColumnHeader();
                    name.Text = "Name";
                    name.Width = props.RealSize.Width - 110;
                    dauer = new ColumnHeader();
                    dauer.Text = "Dauer";
                    dauer.Width = 100;
                    listShows.Columns.Add(name);
                    listShows.Columns.Add(dauer);
                    listShows.View = View.Details;
                    listShows.HideSelection= false;
                    listShows.FullRowSelect = true;
                    listShows.MultiSelect = true;
                    listShows.HeaderStyle = ColumnHeaderStyle.Nonclickable;
                    this.Controls.Add(listShows);
                    break;
            }
        }

        #endregion

        #region Events

        #region Listbox-Events

        private void listSelectedPlaylist_SelectedIndexChanged(object sender, EventArgs e)
        {
        	// Up needs the first selected entry below the top and Down the last selected entry
        	// above the bottom: with 5 entries and rows 3 and 4 selected, only Up is enabled.
        	btnUp.Enabled = (listSelectedPlaylist.SelectedIndices.Count > 0 && listSelectedPlaylist.SelectedIndices[0] > 0);
        	btnDown.Enabled = (listSelectedPlaylist.SelectedIndices.Count > 0 && listSelectedPlaylist.SelectedIndices[listSelectedPlaylist.SelectedIndices.Count - 1] < listSelectedPlaylist.Items.Count - 1);
        	btnUnselect.Enabled = (listSelectedPlaylist.SelectedIndices.Count > 0);
        }

        private void listAvailablePlaylists_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refilling clears the entry list, so the entry buttons are set again below from both
            // selections.
            FillPlaylistEntries();

            btnDelete.Enabled = btnDuplicate.Enabled = (listAvailablePlaylists.SelectedIndices.Count > 0);
            btnMove.Enabled = (listAvailablePlaylists.SelectedIndices.Count > 0);

            // Up, Down and Unselect need a playlist and at least one of its entries selected.
            btnUp.Enabled = btnDown.Enabled = btnUnselect.Enabled = (listAvailablePlaylists.SelectedIndices.Count > 0 && listSelectedPlaylist.SelectedIndices.Count > 0);
        }

        private void listAvailablePlaylists_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Label is null when the edit ends without a change, and then nothing happens; an
            // empty name is refused by cancelling the edit.
            if (e.Label != null)
            {
                if (e.Label.Length > 0)
                {
                    // e.Item is the row index, used as the WingsPlaylists index like everywhere
                    // else on this page.
                    Program.CurrentProject.WingsPlaylists[e.Item].Name = e.Label;
                    Program.CurrentProject.WingsPlaylists[e.Item].UpdateListViewItem();
                    SaveXML();

                    // Refresh Playbackviewer lists:
                    if (Program.CurrentProject.PlaybackViewer != null)
                    {
                        Program.CurrentProject.PlaybackViewer.UpdateSelectList();
                    }
                }
                else
                {
                    e.CancelEdit = true;
                }
            }
        }

        #endregion

        private void FillPlaylistEntries()
        {
            // Clearing also removes the selection, so callers that move entries reselect them
            // afterwards.
            listSelectedPlaylist.Items.Clear();
            if (listAvailablePlaylists.SelectedIndices.Count > 0)
            {
                Jukebox.WingsPlatinumPlaylist playlist = null;
                int newIndex = listAvailablePlaylists.SelectedIndices[0];
                playlist = Program.CurrentProject.WingsPlaylists[newIndex];
                List<Jukebox.WingsPlatinumTimeline> timelines = playlist.Timelines;
                // The rows are the playlist's own timeline ListViewItems, refreshed first, and the
                // buttons are then enabled when the playlist has entries.
                playlist.UpdateListViewItem();
                foreach (Jukebox.WingsPlatinumTimeline tl in timelines)
                {
                    tl.UpdateListViewItem();
                    listSelectedPlaylist.Items.Add(tl.ListViewItem);
                }
                btnDown.Enabled = btnUp.Enabled = btnUnselect.Enabled = (listSelectedPlaylist.Items.Count > 0);
            }
        }
        #endregion

        #region WinGS Datenverwaltung

        /// <summary>
        /// Aktuell vorhandene WinGS Playlisten(Statisch) in XML-Datei des ausgewählten Projektes schreiben
        /// </summary>
        public void SaveXML()
        {
            // Writes the whole collection to Playlists.xml in the project's folder under
            // CommonAppDataPath\Runtime Storage; LoadXML reads the same path.
            readerwriter.WriteXML(Program.CurrentProject.WingsPlaylists, Program.CommonAppDataPath + "\\Runtime Storage\\" + Program.CurrentProject.Name + "\\Playlists.xml");

        }

        /// <summary>
        /// Playlisten aus XML-Datei laden
        /// </summary>
        public void LoadXML()
        {
            // The read result replaces the project's playlist collection, and the playlist list is
            // then rebuilt from it.
            Program.CurrentProject.WingsPlaylists = readerwriter.ReadXML(Program.CommonAppDataPath + "\\Runtime Storage\\" + Program.CurrentProject.Name + "\\Playlists.xml");
            UpdateAllLists();
        }
        #endregion
    }
}
