/*
 * Runs a modal dialog that edits one signage appointment: its title, start and end times, optional
 * weekly series, target displays, start page and the playlist bound to each remote field of that
 * page. The constructor loads the appointment, its child (series) appointments and its assigned
 * displays, then UpdateForm fills the controls. Edits are kept in the temp* fields. Selecting a
 * display group reloads project pages and seeds field-to-playlist links from the database.
 * Selecting a page draws a scaled preview with clickable field overlays. btnOK_Click writes the
 * held state to the database in one pass, except btnDelete_Click, which removes a playlist at
 * once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using priberel.DigitalSignage.Controls;
using priberel.DigitalSignage.Database;
using priberel.Helper;
using SharedLibrary.Code.Properties;
using SharedLibrary.Components;
using priberel.Properties;

namespace priberel.DigitalSignage.Forms
{
    /// <summary>
    /// Holds edits in memory until OK, so Cancel leaves the stored appointment untouched, apart
    /// from playlists deleted through btnDelete_Click.
    /// </summary>
    public class DSAppointmentProperties2 : Form
    {
        /// <summary>
        /// Working copy of the appointment; btnSeries_Click may replace it with a clone returned by
        /// the series dialog.
        /// </summary>
        private DSAppointment appointment;
        /// <summary>
        /// Top-level group whose displays fill the tree and whose ProjectName picks the project to
        /// load.
        /// </summary>
        private DSSlaveGroup tempSelectedSlaveGroup;
        /// <summary>
        /// Loaded project layout (pages and controls) for the selected group; it may be the same
        /// object as Program.LastSignageProject.
        /// </summary>
        private ProjectProperties currentProjectProps;
        private DSSettings settings;
        private DSBackend db;
        /// <summary>
        /// Set while SelectFieldPanel selects "-" in comboPlaylists itself, so the combo handler
        /// does not clear the playlist editor it just filled.
        /// </summary>
        private bool selectedByProgram;
        private IContainer components;
        private Label label1;
        private DateTimePicker dtPickerStartDate;
        private Panel panelNoSeries;
        private Panel panelSeries;
        private DateTimePicker dtPickerEndTime;
        private DateTimePicker dtPickerStartTime;
        private Label label4;
        private Label label3;
        private Label labelSeriesBegin;
        private Label labelSeriesEvery;
        private Label label5;
        private Label labelSeriesEnd;
        private CheckBox btnSeries;
        private Button btnSeriesUnchecked;
        private Button btnSeriesChecked;
        private Button btnOK;
        private Button btnCancel;
        private TreeView treeViewDisplays;
        private ImageList imageListDisplayStatus;
        private Label label7;
        private ImageList imageListMediaIcons;
        private Label label8;
        private TextBox txtName;
        private ComboBox comboDisplayGroup;
        private Label label6;
        private Label label9;
        private Label label10;
        private ComboBox comboPages;
        private Label label11;
        private ComboBox comboPlaylists;
        private Button btnEditPlaylist;
        private Panel panelPlaylist;
        private ToolTip toolTip1;
        private Panel panelPagePreview;
        private Label labelMediefieldName;
        private Button btnDelete;
        private FontDialog fontDialog1;
        private PlaylistEditor playlistEditor;
        private CheckBox chkIsRandom;
        private ComboBox comboControlFields;
        private Label label2;

        public DSAppointment Appointment
        {
            get { return appointment; }
        }

        /// <summary>
        /// Series occurrences; while this list is non-empty the form shows the series panel instead
        /// of the date pickers.
        /// </summary>
        private List<DSAppointment> childAppointments = new List<DSAppointment>();

        private List<DSSlaveGroup> availableSlaveGroups = new List<DSSlaveGroup>();
        /// <summary>
        /// Display IDs currently ticked in the tree, kept free of duplicates by SelectSlave.
        /// </summary>
        private List<uint> tempSelectedSlaves = new List<uint>();
        /// <summary>
        /// Snapshot of the displays assigned on opening; btnOK_Click compares it with
        /// tempSelectedSlaves to find displays that were removed.
        /// </summary>
        private List<uint> beginSelectedSlaves = new List<uint>();
        /// <summary>
        /// Name of the field whose playlist is being edited; an empty string means none is
        /// selected.
        /// </summary>
        private string tempSelectedFieldname = "";
        /// <summary>
        /// Field name to playlist ID; 0 means no playlist, which btnOK_Click turns into deleting
        /// the field's stored playlist.
        /// </summary>
        private Dictionary<string, uint> tempAssociation = new Dictionary<string, uint>();
        private Dictionary<string, bool> tempIsRandom = new Dictionary<string, bool>();
        /// <summary>
        /// Edited entries per playlist ID, cached by playlistEditor_PlaylistChangedEvent and
        /// written in btnOK_Click.
        /// </summary>
        private Dictionary<uint, List<DSPlaylistEntry>> tempPlaylistEntries = new Dictionary<uint, List<DSPlaylistEntry>>();

        /// <summary>
        /// Replaced with the FTP implementation in the constructor when the settings ask for FTP
        /// transfer.
        /// </summary>
        private IFileStorage fileStorage = new FileStorageShared();

        private string tempStartPageName = "";
        /// <summary>
        /// False while code sets comboDisplayGroup itself, so its handler keeps the group resolved
        /// by UpdateForm and keeps tempStartPageName.
        /// </summary>
        private bool groupSelectedByUser = true;

        public DSAppointmentProperties2(DSAppointment appointment, DSOperator currentUser, DSOperatorGroup currentUserGroup)
        {
            // Rebuilds comboPlaylists with just the "-" entry. Index 0 must be "-" because several
            // handlers select index 0 to mean "no playlist".
            InitializeComponent();
            chkIsRandom.Location = new Point(185, 397);
            comboPlaylists.Items.Clear();
            comboPlaylists.Items.Add("-");
            db = Program.DigitalSignageDBAdmin;
            // The file storage needs the database before it can load project properties in
            // comboDisplayGroup_SelectedIndexChanged.
            playlistEditor.Init(currentUser, currentUserGroup);
            settings = db.Settings;
            if (settings.TransferMode == Database.TransferMode.FTP)
            {
                fileStorage = new FileStorageFTP();
            }
            fileStorage.Database = db;

            this.appointment = appointment;
            tempStartPageName = appointment.StartPageName;

            childAppointments = new List<DSAppointment>();
            foreach (var id in db.ChildAppointmentIds(appointment.ID))
            {
                childAppointments.Add(db.AppointmentAt(id));
            }

            // Several database rows may name the same display, so IDs are added only once.
            tempSelectedSlaves.Clear();
            foreach (DSDisplay d in db.DisplaysByAppointmentID(appointment.ID))
            {
                if (!tempSelectedSlaves.Contains(d.ID))
                {
                    tempSelectedSlaves.Add(d.ID);
                }
            }

            beginSelectedSlaves = new List<uint>();
            beginSelectedSlaves.AddRange(tempSelectedSlaves);

            // With no display assigned yet, ticks every display under the first root node, so a
            // new appointment starts targeting the whole group.
            UpdateForm(true);

            if (treeViewDisplays.Nodes != null && treeViewDisplays.Nodes.Count > 0 && tempSelectedSlaves.Count == 0)
            {
                SelectGroup(treeViewDisplays.Nodes[0]);
            }
        }

        /// <summary>
        /// With fillData false (after the series dialog), the pickers and the group and playlist
        /// combos keep their current contents; only labels, series panels and the group selection
        /// are refreshed.
        /// </summary>
        private void UpdateForm(bool fillData)
        {
            txtName.Text = appointment.Title;
            panelPlaylist.Enabled = false;
            if (fillData)
            {
                FillDateTimePickers();    
            }

            if (childAppointments.Count > 0)
            {
                FillSerieLabels();
                panelSeries.Visible = true;
                panelNoSeries.Visible = false;
                btnSeries.Image = btnSeriesChecked.Image;
                btnSeries.CheckState = CheckState.Checked;
            }
            else
            {
                panelSeries.Visible = false;
                panelNoSeries.Visible = true;
                btnSeries.Image = btnSeriesUnchecked.Image;
                btnSeries.CheckState = CheckState.Unchecked;
            }

            if (fillData)
            {
                FillDisplayGroupCombo();    
            }
            // Derives the group from the first assigned display and climbs parents while the
            // project name stays the same. Example: display in group C, C's parent B has the same
            // project and B's parent A has another, so B is selected.
            if (tempSelectedSlaves.Count > 0)
            {
                DSDisplay d = db.DisplayAt(tempSelectedSlaves[0]);
                if (d != null)
                {
                    
                    tempSelectedSlaveGroup = db.DisplayGroupAt(d.DisplayGroupId);

                    var currentProjectName = tempSelectedSlaveGroup.ProjectName;
                    var parent = db.DisplayGroupAt(tempSelectedSlaveGroup.FatherSlaveGroupId);
                    while (parent != null && parent.ProjectName == currentProjectName)
                    {
                        tempSelectedSlaveGroup = parent;
                        parent = db.DisplayGroupAt(tempSelectedSlaveGroup.FatherSlaveGroupId);
                    }
                    groupSelectedByUser = false;
                    // This assignment raises comboDisplayGroup_SelectedIndexChanged, which
                    // rebuilds the tree, loads the project and seeds field links before
                    // FillPagesCombo runs.
                    comboDisplayGroup.SelectedItem = tempSelectedSlaveGroup.Groupname;
                    groupSelectedByUser = true;


                    FillPagesCombo();
                }
            }
            else if (comboDisplayGroup.Items.Count > 0)
            {
                // With no assigned displays, selecting the first group runs the handler as a user
                // choice, resetting the start page.
                comboDisplayGroup.SelectedIndex = 0;
            }
            if (fillData)
            {
                FillPlaylistsCombo();
            }
        }

        private void FillDateTimePickers()
        {
            dtPickerEndTime.Value = appointment.EndDate;
            // Start date and start time come from one value; btnOK_Click later joins the date part
            // of one picker with the time part of the other.
            dtPickerStartDate.Value = dtPickerStartTime.Value = appointment.StartDate;
        }

        /// <summary>
        /// Builds the three series labels from resource strings. The weekday list is taken from the
        /// child start dates, always in Monday-to-Sunday order, with a comma before every day but
        /// the first. Example: children on Wednesday and Monday give EVERY + " Monday, Wednesday".
        /// </summary>
        private void FillSerieLabels()
        {
            bool first = true;
            string serieEveryString = RM.GetString("EVERY");
            string serieBeginString =
                RM.GetString("START_DATE") + " " + appointment.StartDate.ToShortDateString() +
                " " + RM.GetString("FROM") + " " + appointment.StartDate.ToShortTimeString() +
                " " + RM.GetString("TILL") + " " + appointment.EndDate.ToShortTimeString();
            string serieEndString = "";
            // Without an expiration date the end label shows the END_NEVER resource text.
            if (appointment.ExpirationDateUsed)
            {
                serieEndString = RM.GetString("END_DATE") + " " + appointment.ExpirationDate.ToShortDateString();
            }
            else
            {
                serieEndString = RM.GetString("END_NEVER");
            }
            if (childAppointments.Count > 0)
            {
                bool monday = false;
                bool tuesday = false;
                bool wednesday = false;
                bool thursday = false;
                bool friday = false;
                bool saturday = false;
                bool sunday = false;
                // Only the weekday of each child counts; several children on the same weekday set
                // the same flag once.
                foreach (var childapp in childAppointments)
                {
                    switch (childapp.StartDate.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            monday = true;
                            break;
                        case DayOfWeek.Tuesday:
                            tuesday = true;
                            break;
                        case DayOfWeek.Wednesday:
                            wednesday = true;
                            break;
                        case DayOfWeek.Thursday:
                            thursday = true;
                            break;
                        case DayOfWeek.Friday:
                            friday = true;
                            break;
                        case DayOfWeek.Saturday:
                            saturday = true;
                            break;
                        case DayOfWeek.Sunday:
                            sunday = true;
                            break;
                    }
                }
                if (monday)
                {
                    if (!first)
                    {
                        serieEveryString += ",";
                    }
                    else
                    {
                        first = false;
                    }
                    serieEveryString += " " + RM.GetString("Monday");
                }
                if (tuesday)
                {
                    if (!first)
                    {
                        serieEveryString += ",";
                    }
                    else
                    {
                        first = false;
                    }
                    serieEveryString += " " + RM.GetString("Tuesday");
                }
                if (wednesday)
                {
                    if (!first)
                    {
                        serieEveryString += ",";
                    }
                    else
                    {
                        first = false;
                    }
                    serieEveryString += " " + RM.GetString("Wednesday");
                }
                if (thursday)
                {
                    if (!first)
                    {
                        serieEveryString += ",";
                    }
                    else
                    {
                        first = false;
                    }
                    serieEveryString += " " + RM.GetString("Thursday");
                }
                if (friday)
                {
                    if (!first)
                    {
                        serieEveryString += ",";
                    }
                    else
                    {
                        first = false;
                    }
                    serieEveryString += " " + RM.GetString("Friday");
                }
                if (saturday)
                {
                    if (!first)
                    {
                        serieEveryString += ",";
                    }
                    else
                    {
                        first = false;
                    }
                    serieEveryString += " " + RM.GetString("Saturday");
                }
                if (sunday)
                {
                    if (!first)
                    {
                        serieEveryString += ",";
                    }
                    else
                    {
                        first = false;
                    }
                    serieEveryString += " " + RM.GetString("Sunday");
                }
            }
            labelSeriesEvery.Text = serieEveryString;
            labelSeriesBegin.Text = serieBeginString;
            labelSeriesEnd.Text = serieEndString;
        }

        /// <summary>
        /// Lists every group name from the database; group lookup later goes by name, taking the
        /// first match.
        /// </summary>
        private void FillDisplayGroupCombo()
        {
            availableSlaveGroups = db.SlaveGroups;
            comboDisplayGroup.Items.Clear();

            if (availableSlaveGroups != null && availableSlaveGroups.Count > 0)
            {
                foreach (DSSlaveGroup group in availableSlaveGroups)
                {
                    comboDisplayGroup.Items.Add(group.Groupname);
                }
            }
        }

        /// <summary>
        /// Builds a single root node titled with the selected group name. Leaf children are always
        /// added; subgroups are added only when their own group, read from the node Tag, has the
        /// same project as the parent group.
        /// </summary>
        private void FillDisplayTreeView(uint fatherDisplaygroupID)
        {
            treeViewDisplays.Nodes.Clear();
            TreeNode father = new TreeNode(comboDisplayGroup.Text);

            var currentProjectName = db.DisplayGroupAt(fatherDisplaygroupID).ProjectName;

            // Index 2 is the unchecked icon (key order in imageListDisplayStatus: 0 checked, 1
            // partial, 2 unchecked); UpdateDisplayCheckBoxes then corrects it.
            father.ImageIndex = 2;
            foreach (TreeNode childNode in db.SubSlaveGroupsAsTree(fatherDisplaygroupID))
            {
                if (childNode.FirstNode == null)
                {
                    father.Nodes.Add(childNode);
                }
                else
                {
                    DSSlaveGroup slaveGroup = db.DisplayGroupAt(uint.Parse(childNode.Tag.ToString()));
                    if (slaveGroup != null && slaveGroup.ProjectName == currentProjectName)
                    {
                        father.Nodes.Add(childNode);
                    }
                }
            }
            treeViewDisplays.Nodes.Add(father);
            treeViewDisplays.ExpandAll();
            treeViewDisplays.SelectedNode = null;
            UpdateDisplayCheckBoxes(treeViewDisplays.Nodes);
        }


        /// <summary>
        /// Sets leaf icons from tempSelectedSlaves, then gives each parent an icon from the sum of
        /// its children's indexes. With three children: sum 0 gives checked (0), sum 6 = 2 × 3
        /// gives unchecked (2), anything else such as 0+2+2 = 4 gives partial (1). Recursion runs
        /// first, so subgroup states feed into their parent's sum.
        /// </summary>
        private void UpdateDisplayCheckBoxes(TreeNodeCollection nodes)
        {
            int sumOfImageIndexes = 0;
            foreach (TreeNode node in nodes)
            {
                if (node.Nodes != null && node.Nodes.Count > 0)
                {
                    UpdateDisplayCheckBoxes(node.Nodes);
                }
                else
                {
                    // Nodes without a Tag keep their icon but still add it to the sum.
                    if (node.Tag != null)
                    {
                        uint nodeId = uint.Parse(node.Tag.ToString());
                        if (tempSelectedSlaves.Contains(nodeId))
                        {
                            node.ImageIndex = node.SelectedImageIndex = 0;
                        }
                        else
                        {
                            node.ImageIndex = node.SelectedImageIndex = 2;
                        }
                    }
                }
                sumOfImageIndexes += node.ImageIndex;

            }
            // At the root collection the nodes have no parent, so no parent icon is set there.
            if (nodes[0].Parent != null)
            {
                int index = 1;
                if (sumOfImageIndexes == 0)
                {
                    index = 0;
                }
                else if (sumOfImageIndexes == 2 * nodes.Count )
                {
                    index = 2;
                }
                nodes[0].Parent.ImageIndex = nodes[0].Parent.SelectedImageIndex = index;
            }
        }

        /// <summary>
        /// Selects the remembered start page when one is set, otherwise the first page; either
        /// assignment can raise comboPages_SelectedIndexChanged.
        /// </summary>
        private void FillPagesCombo()
        {
            comboPages.Items.Clear();
            
            if (currentProjectProps != null && currentProjectProps.Pages != null && currentProjectProps.Pages.Count > 0)
            {
                foreach (PageProperties p in currentProjectProps.Pages)
                {
                    comboPages.Items.Add(p.Name);
                }
                if (tempStartPageName != "")
                {
                    comboPages.SelectedItem = tempStartPageName;
                }
                else
                {
                    comboPages.SelectedIndex = 0;
                }
            }
        }

        private void FillPlaylistsCombo()
        {
            comboPlaylists.Items.Clear();
            comboPlaylists.Items.Add("-");
            foreach (DSPlaylist playlist in db.NamedPlaylists)
            {
                comboPlaylists.Items.Add(playlist.PlaylistName);
            }
        }

        /// <summary>
        /// Lists only media and text fields with RemoteIndex above 0. This is the same filter
        /// comboPages_SelectedIndexChanged uses for preview overlays, so combo items and overlay
        /// Tags match by name.
        /// </summary>
        private void FillControlFieldsCombo()
        {
            comboControlFields.Items.Clear();
            if (currentProjectProps != null && comboPages.SelectedItem != null)
            {
                var pageName = comboPages.SelectedItem.ToString();
                PageProperties page = null;
                foreach (PageProperties p in currentProjectProps.Pages)
                {
                    if (p.Name == pageName)
                    {
                        page = p;
                        break;
                    }
                }
                if (page != null)
                {
                    foreach (ControlProperties c in page.Controls)
                    {
                        if (c.RemoteIndex > 0)
                        {
                            if (c is ControlPropertiesMedia || c is ControlPropertiesTextfield)
                            {
                                comboControlFields.Items.Add(c.Name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The dialog works on a clone, so Cancel there changes nothing here. While the series
        /// panel is shown, the pickers are hidden, so the stored dates are used instead.
        /// </summary>
        private void btnSeries_Click(object sender, System.EventArgs e)
        {
            // Takes the date from the date picker and the hour and minute from the time picker,
            // with seconds set to 0.
            DateTime startDate = new DateTime(dtPickerStartDate.Value.Year, dtPickerStartDate.Value.Month, dtPickerStartDate.Value.Day, dtPickerStartTime.Value.Hour, dtPickerStartTime.Value.Minute, 0);
            DateTime endTime = dtPickerEndTime.Value;
            if (panelSeries.Visible)
            {
                startDate = appointment.StartDate;
                endTime = appointment.EndDate;
                
            }

            List<DateTime> serieStartDates = new List<DateTime>();
            if (childAppointments != null && childAppointments.Count > 0)
            {
                foreach (Appointment app in childAppointments)
                {
                    serieStartDates.Add(app.StartDate);
                }
            }
            using (DSSeriesDialog seriesDialog = new DSSeriesDialog(appointment.Clone(), startDate, endTime, serieStartDates))
            {
                if (Program.MySettings.TopMost)
                {
                    seriesDialog.TopMost = true;
                }
                if (seriesDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Re-applies the title typed so far, since the clone carries the title from
                    // before the dialog opened.
                    appointment = seriesDialog.Appointment.Clone();
                    appointment.Title = txtName.Text;
                    childAppointments = seriesDialog.ChildAppointments;
                    UpdateForm(false);
                }
            }
        }

        /// <summary>
        /// Validates the times, then in order: clears the appointment's playlists, replaces every
        /// child appointment, writes cached playlist entries, writes field assignments for each
        /// selected display, and flags displays for update when the appointment is running now.
        /// Returning early on validation keeps the dialog open with nothing written.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            appointment.Title = txtName.Text;
            appointment.StartPageName = comboPages.SelectedItem != null ? comboPages.SelectedItem.ToString() : tempStartPageName;
            DateTime date = dtPickerStartDate.Value;
            DateTime time = dtPickerStartTime.Value;
            DateTime endTime = dtPickerEndTime.Value;

            appointment.StartDate = new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, 0);
            // The end uses the start's calendar day, so the appointment stays within one day.
            // Example: start 10:00, end 09:30 on the same day is rejected.
            appointment.EndDate = new DateTime(date.Year, date.Month, date.Day, endTime.Hour, endTime.Minute, 0);
            if (appointment.EndDate < appointment.StartDate)
            {
                MessageBox.Show("End time must be after start time");
                dtPickerEndTime.Select();
                return;
            }

            db.DeletePlaylistsByAppID(appointment.ID);

            // Delete previous Childs
            foreach (var id in db.ChildAppointmentIds(appointment.ID))
            {
                db.DeleteAppointment(id);
            }

            // Insert new Childs
            List<uint> childIDs = new List<uint>();
            // Children copy the parent's title and start page. Their new IDs are collected so
            // field assignments can be copied to each of them.
            foreach (DSAppointment child in childAppointments)
            {
                child.Title = appointment.Title;
                child.StartPageName = appointment.StartPageName;
                uint id = db.InsertAppointment(child);
                childIDs.Add(id);
            }

            // Check for updating Slaves
            bool updateSlaves = false;
            // Server time is used so the "running now" test does not depend on the local clock;
            // both bounds are exclusive.
            DateTime now = db.GetServerTime();

            if (appointment.StartDate < now && appointment.EndDate > now)
            {
                updateSlaves = true;
            }
            else
            {
                foreach (DSAppointment child in childAppointments)
                {
                    if (child.StartDate < now && child.EndDate > now)
                    {
                        updateSlaves = true;
                        break;
                    }
                }
            }

            
            // Store Playlists
            foreach (uint key in tempPlaylistEntries.Keys)
            {
                // Entries for each cached playlist are replaced as a whole, not merged.
                db.DeletePlaylistEntries(key);
                foreach(DSPlaylistEntry entry in tempPlaylistEntries[key])
                {
                    db.InsertPlaylistEntry(key, entry);
                }
            }
         
            // Store Mediafield Assignments
            foreach (uint slaveId in tempSelectedSlaves)
            {
                foreach (DSMediafield mediafield in db.MediaFieldsBySlaveId(slaveId))
                {
                    // Only fields present in tempAssociation are touched. Non-zero links go to the
                    // parent and every new child; a zero link is deleted for the parent only.
                    if (tempAssociation.ContainsKey(mediafield.Fieldname))
                    {
                        if (tempAssociation[mediafield.Fieldname] != 0)
                        {
                            db.AssignPlaylistToMediafield(appointment.ID, slaveId, mediafield.Fieldname, tempAssociation[mediafield.Fieldname], tempIsRandom[mediafield.Fieldname]);
                            foreach (uint childId in childIDs)
                            {
                                db.AssignPlaylistToMediafield(childId, slaveId, mediafield.Fieldname, tempAssociation[mediafield.Fieldname], tempIsRandom[mediafield.Fieldname]);
                            }
                        }
                        else
                        {
                            db.DeletePlaylistOfMediafield(appointment.ID, slaveId, mediafield.Fieldname);
                        }
                    }
                }
                if (updateSlaves)
                {
                    db.SlaveSetUpdated(slaveId, true);
                }
            }

            // Displays that were assigned on opening but are now unticked are flagged too.
            // Example: begin {1,2,3}, now {2,3,4}: 4 was flagged in the loop above and 1 is
            // flagged here.
            if (updateSlaves)
            {
                List<uint> idsToAdd = new List<uint>();
                foreach (uint id in beginSelectedSlaves)
                {

                    if (!tempSelectedSlaves.Contains(id))
                    {
                        idsToAdd.Add(id);
                    }
                }
                foreach (uint id in idsToAdd)
                {
                    db.SlaveSetUpdated(id, true);
                }
            }

            // Setting DialogResult closes the modal form with OK.
            DialogResult = DialogResult.OK;
        }

        private void btnEditPlaylist_Click(object sender, System.EventArgs e)
        {
            playlistEditor.Enabled = true;
        }


        /// <summary>
        /// Clears all overlay highlights, then marks the overlay whose Tag matches the selected
        /// field with translucent lime. It loads that field's playlist and random flag into the
        /// editor.
        /// </summary>
        private void SelectFieldPanel()
        {
            foreach (Control c in panelPagePreview.Controls)
            {
                c.BackColor = Color.Transparent;
            }
            if (tempSelectedFieldname != "")
            {
                panelPlaylist.Enabled = true;
                labelMediefieldName.Text = tempSelectedFieldname;
                foreach (Control ctrl in panelPagePreview.Controls)
                {
                    if (ctrl.Tag.ToString() == tempSelectedFieldname)
                    {
                        ctrl.BackColor = Color.FromArgb(100, Color.Lime);
                        uint currentPlId = 0;
                        // A field missing from the dictionaries leaves the ID at 0 and the
                        // checkbox unchanged instead of throwing.
                        try
                        {
                            currentPlId = tempAssociation[tempSelectedFieldname];
                            chkIsRandom.Checked = tempIsRandom[tempSelectedFieldname];
                        }
                        catch { }
                        if (currentPlId != 0)
                        {
                            playlistEditor.Enabled = false;
                            playlistEditor.PlaylistID = currentPlId;
                            DSPlaylist currentPlaylist = db.PlaylistAt(currentPlId);
                            // A named playlist is picked in the combo, which makes its handler
                            // load the playlist read-only. A playlist whose name is not listed is
                            // shown with "-" selected and the editor enabled for direct editing.
                            if (comboPlaylists.Items.Contains(currentPlaylist.PlaylistName))
                            {
                                
                                // Pending unsaved entries override what the editor loaded from the
                                // database for this playlist.
                                comboPlaylists.SelectedItem = currentPlaylist.PlaylistName;
                                if (tempPlaylistEntries.ContainsKey(currentPlId))
                                {
                                    playlistEditor.PlaylistEntries = tempPlaylistEntries[currentPlId];
                                }
                            }
                            else
                            {
                                selectedByProgram = true;
                                comboPlaylists.SelectedIndex = 0;
                                selectedByProgram = false;
                                playlistEditor.PlaylistID = currentPlId;
                                if (tempPlaylistEntries.ContainsKey(currentPlId))
                                {
                                    playlistEditor.PlaylistEntries = tempPlaylistEntries[currentPlId];
                                }
                                playlistEditor.Enabled = true;
                            }
                        }
                        else
                        {
                            // No playlist yet: an empty, editable editor lets the user build one
                            // for this field.
                            playlistEditor.Enabled = true;
                            playlistEditor.PlaylistID = 0;
                            comboPlaylists.SelectedItem = "-";
                            playlistEditor.Clear();
                        }
                        break;
                    }
                    
                }
            }
            else
            {
                panelPlaylist.Enabled = false;
            }
        }

        /// <summary>
        /// Routes overlay clicks through comboControlFields, whose handler does the actual
        /// selection, so the combo and the preview stay in sync.
        /// </summary>
        private void fieldPanel_Click(object sender, System.EventArgs e)
         {
             string fieldname = ((Control)sender).Tag.ToString();
             comboControlFields.SelectedItem = fieldname;
          }

        /// <summary>
        /// Uses Click rather than CheckedChanged so only user clicks are stored; SelectFieldPanel
        /// setting Checked from code does not raise Click.
        /// </summary>
        private void chkIsRandom_Click(object sender, System.EventArgs e)
        {
            tempIsRandom[tempSelectedFieldname] = chkIsRandom.Checked;
        }

        /// <summary>
        /// Also called directly with null arguments to drop the current field selection after the
        /// preview is rebuilt.
        /// </summary>
        private void panelPagePreview_Click(object sender, System.EventArgs e)
        {
            tempSelectedFieldname = "";
            panelPlaylist.Enabled = false;
            labelMediefieldName.Text = "-";
            playlistEditor.Clear();
            comboPlaylists.SelectedItem = "-";

            foreach (Control c in panelPagePreview.Controls)
            {
                c.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// A user choice resolves the group by name and forgets the start page. The tree is rebuilt
        /// and field links are cleared, then the project is reused from Program.LastSignageProject
        /// when its name matches, otherwise loaded through fileStorage and cached there.
        /// </summary>
        private void comboDisplayGroup_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboDisplayGroup.SelectedItem != null)
            {
                if (groupSelectedByUser)
                {
                    tempSelectedSlaveGroup = availableSlaveGroups.Find(delegate(DSSlaveGroup g)
                                                                           {
                                                                               return g.Groupname == comboDisplayGroup.SelectedItem.ToString();
                                                                           });
                    tempStartPageName = "";
                }
                FillDisplayTreeView(tempSelectedSlaveGroup.ID);
                tempAssociation.Clear();
                tempIsRandom.Clear();
                if (tempSelectedSlaveGroup != null)
                {
                    if (Program.LastSignageProject != null && Program.LastSignageProject.Name == tempSelectedSlaveGroup.ProjectName)
                    {
                        currentProjectProps = Program.LastSignageProject;
                    }
                    else
                    {
                        if (currentProjectProps != null)
                        {
                            currentProjectProps.Dispose();
                        }
                        currentProjectProps = Program.LastSignageProject = fileStorage.LoadProjectProperties(settings.PathSharedFolder, tempSelectedSlaveGroup.ProjectName);
                    }
                    FillPagesCombo();
                    // A user choice selects the first page, which draws the preview. A choice made
                    // by code leaves an empty preview, because UpdateForm fills the pages
                    // afterwards.
                    if (comboPages.Items.Count > 0 && groupSelectedByUser)
                    {
                        comboPages.SelectedIndex = 0;
                    }
                    else
                    {
                        panelPagePreview.Controls.Clear();
                        panelPagePreview.BackgroundImage = null;
                        panelPagePreview_Click(null, null);
                    }
                    // Seeds a link and random flag for every control on every page, read for the
                    // first selected display. With no display selected, each link is 0 and each
                    // flag is false.
                    if (currentProjectProps != null && currentProjectProps.Pages != null && currentProjectProps.Pages.Count > 0)
                    {
                        foreach (PageProperties p in currentProjectProps.Pages)
                        {
                            foreach (ControlProperties c in p.Controls)
                            {
                                uint playlistId = 0;
                                bool currentIsRandom = false;
                                if (tempSelectedSlaves != null && tempSelectedSlaves.Count > 0)
                                {
                                    playlistId = db.PlaylistOfMediafield(appointment.ID, tempSelectedSlaves[0], c.Name);
                                    currentIsRandom = db.PlaylistOfMediafieldIsRandom(appointment.ID, tempSelectedSlaves[0], c.Name);
                                }
                                tempAssociation.Add(c.Name, playlistId);
                                tempIsRandom.Add(c.Name, currentIsRandom);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the field list and the preview for the chosen page and remembers it as the
        /// start page. It ends by clearing the field selection, so no stale playlist stays in the
        /// editor.
        /// </summary>
        private void comboPages_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            FillControlFieldsCombo();
            panelPagePreview.Controls.Clear();
            panelPagePreview.BackgroundImage = null;

            if (currentProjectProps != null && comboPages.SelectedItem != null)
            {
                PageProperties p = currentProjectProps.Pages.Find(delegate(PageProperties page)
                                                                      {
                                                                          return page.Name ==
                                                                                 comboPages.SelectedItem.ToString();
                                                                      });
                tempStartPageName = p.Name;
                // Scales the page to the preview panel's width and keeps its aspect ratio.
                // Example: panel width 400 and a 1920×1080 page give a ratio of about 0.208 and a
                // height of 225.
                double ratio = (double)panelPagePreview.Size.Width / (double)p.Size.Width;
                int height = (int)(ratio * p.Size.Height);
                panelPagePreview.Size = new Size(panelPagePreview.Width, height);

                // The form height follows the preview's new bottom edge.
                Size = new Size(Width, panelPagePreview.Location.Y + panelPagePreview.Height + 102);

                panelPagePreview.BackgroundImage = p.GeneratePreviewImage(panelPagePreview.Size, false, true, NoImageOperation.None, null, "");
                // One bordered, clickable overlay per remote media or text field, scaled by the
                // same ratio. Its Tag carries the field name used by fieldPanel_Click and
                // SelectFieldPanel.
                foreach (ControlProperties c in p.Controls)
                {
                    if (c.RemoteIndex > 0)
                    {
                        if ((c is ControlPropertiesMedia || c is ControlPropertiesTextfield))
                        {
                            Panel controlPanel = new Panel();
                            controlPanel.BackColor = Color.Transparent;
                            controlPanel.BorderStyle = BorderStyle.FixedSingle;
                            controlPanel.Tag = c.Name;
                            controlPanel.Size = new Size((int)(c.RealSize.Width * ratio), (int)(c.RealSize.Height * ratio));
                            controlPanel.Location = new Point((int)(c.RealLocation.X * ratio), (int)(c.RealLocation.Y * ratio));
                            controlPanel.BackgroundImageLayout = ImageLayout.Center;
                            if (c is ControlPropertiesMedia)
                            {
                                controlPanel.BackgroundImage = Resources.mediaAll;
                            }
                            else if (c is ControlPropertiesTextfield)
                            {
                                controlPanel.BackgroundImage = Resources.document_notebook;
                            }
                            controlPanel.Cursor = Cursors.Hand;
                            controlPanel.Click += fieldPanel_Click;
                            panelPagePreview.Controls.Add(controlPanel);
                        }
                    }
                }
            }
            panelPagePreview_Click(null, null);
        }

        /// <summary>
        /// A named playlist becomes the link for the current field and is shown read-only until
        /// Edit is pressed. "-" disables Edit and Delete and leaves the editor editable; it does
        /// not change the field's link by itself.
        /// </summary>
        private void comboPlaylists_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboPlaylists.SelectedItem != null && comboPlaylists.SelectedItem != "-")
            {
                btnDelete.Enabled = btnEditPlaylist.Enabled = true;
                
                btnEditPlaylist.Enabled = btnDelete.Enabled = true;

                playlistEditor.Enabled = false;
                
                DSPlaylist pl = db.PlaylistByName(comboPlaylists.SelectedItem.ToString());
                playlistEditor.PlaylistID = pl.ID;
                tempAssociation[tempSelectedFieldname] = pl.ID;
                
            }
            else
            {
                if (comboPlaylists.SelectedItem == "-")
                {
                    btnDelete.Enabled = btnEditPlaylist.Enabled = false;
                    if (!selectedByProgram)
                    {
                        playlistEditor.Clear();
                    }
                    playlistEditor.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Only left clicks count. A node with children toggles its whole subtree: a fully checked
        /// node is cleared and a partial or unchecked node is ticked. Leaves below the root toggle
        /// a single display.
        /// </summary>
        private void treeViewDisplays_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    if (e.Node.ImageIndex == 0)
                    {
                        DeselectGroup(e.Node);
                    }
                    else
                    {
                        SelectGroup(e.Node);
                    }
                }
                else
                {
                    if (e.Node.Level > 0)
                    {
                        if (e.Node.ImageIndex == 0)
                        {
                            DeselectSlave(e.Node);
                        }
                        else
                        {
                            SelectSlave(e.Node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Children and grandchildren are handled inline; deeper groups recurse. Icons are
        /// refreshed once more at the end.
        /// </summary>
        private void DeselectGroup(TreeNode node)
        {
            foreach (TreeNode node2 in node.Nodes)
            {
                if (node2.Nodes.Count == 0)
                {
                    DeselectSlave(node2);
                }
                else
                {
                    foreach (TreeNode node3 in node2.Nodes)
                    {
                        if (node3.Nodes.Count == 0)
                        {
                            DeselectSlave(node3);
                        }
                        else
                        {
                            DeselectGroup(node3);
                        }
                    }
                }
            }
            UpdateDisplayCheckBoxes(treeViewDisplays.Nodes);
        }

        /// <summary>
        /// Mirrors DeselectGroup but ticks every display below the node.
        /// </summary>
        private void SelectGroup(TreeNode node)
        {
            foreach (TreeNode node2 in node.Nodes)
            {
                if (node2.Nodes.Count == 0)
                {
                    SelectSlave(node2);
                }
                else
                {
                    foreach (TreeNode node3 in node2.Nodes)
                    {
                        if (node3.Nodes.Count == 0)
                        {
                            SelectSlave(node3);
                        }
                        else
                        {
                            SelectGroup(node3);
                        }
                    }
                }
            }
            UpdateDisplayCheckBoxes(treeViewDisplays.Nodes);
        }

        /// <summary>
        /// The node Tag holds the display ID; icons are refreshed only when the list actually
        /// changes.
        /// </summary>
        private void DeselectSlave(TreeNode node)
        {
            uint displayId = uint.Parse(node.Tag.ToString());
            if (tempSelectedSlaves.Contains(displayId))
            {
                tempSelectedSlaves.Remove(displayId);
                UpdateDisplayCheckBoxes(treeViewDisplays.Nodes);
            }
        }

        /// <summary>
        /// Adds the display once and refreshes icons only when it was not already selected.
        /// </summary>
        private void SelectSlave(TreeNode node)
        {

            uint displayId = uint.Parse(node.Tag.ToString());
            if (!tempSelectedSlaves.Contains(displayId))
            {
                tempSelectedSlaves.Add(displayId);
                UpdateDisplayCheckBoxes(treeViewDisplays.Nodes);
            }
        }

        private void DSAppointmentProperties_Shown(object sender, System.EventArgs e)
        {
            txtName.Focus();
            txtName.SelectAll();
        }

        /// <summary>
        /// Renumbers entries from 1 in editor order. A playlist with an ID and at least one entry
        /// becomes the field's link, and cloned copies are cached under that ID. Otherwise the link
        /// is set to 0, which btnOK_Click turns into a deletion.
        /// </summary>
        private void playlistEditor_PlaylistChangedEvent()
        {
            int i = 1;
            foreach (DSPlaylistEntry entry in playlistEditor.PlaylistEntries)
            {
                entry.Ordernumber = i;
                i++;
            }

            if (playlistEditor.PlaylistID != 0 && playlistEditor.PlaylistEntries.Count > 0)
            {

                tempAssociation[tempSelectedFieldname] = playlistEditor.PlaylistID;

                // Clones keep the cache independent of later changes made in the editor.
                List<DSPlaylistEntry> entries = new List<DSPlaylistEntry>();
                foreach (DSPlaylistEntry entry in playlistEditor.PlaylistEntries)
                {
                    entries.Add(entry.Clone());
                }

                if (tempPlaylistEntries.ContainsKey(playlistEditor.PlaylistID))
                {
                    tempPlaylistEntries[playlistEditor.PlaylistID] = entries;
                }
                else
                {
                    tempPlaylistEntries.Add(playlistEditor.PlaylistID, entries);
                }
            }
            else
            {
                tempAssociation[tempSelectedFieldname] = 0;
            }
        }

        /// <summary>
        /// Adding and selecting the new name raises comboPlaylists_SelectedIndexChanged, which
        /// looks the playlist up by name and links it to the current field.
        /// </summary>
        private void playlistEditor_PlaylistNameChangedEvent()
        {
            string playlistName = playlistEditor.PlaylistName;
            comboPlaylists.Items.Add(playlistName);
            comboPlaylists.SelectedItem = playlistName;
        }

        /// <summary>
        /// Deletes the playlist from the database at once, outside the OK step, then unlinks the
        /// field and returns the combo to "-" at index 0.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (comboPlaylists.SelectedItem != null)
            {
                DSPlaylist pl = db.PlaylistByName(comboPlaylists.SelectedItem.ToString());
                db.DeletePlaylist(pl.ID);
                tempAssociation[tempSelectedFieldname] = 0;
                playlistEditor.Clear();
                comboPlaylists.Items.Remove(pl.PlaylistName);
                comboPlaylists.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// No selection leaves an empty field name, which disables the playlist panel in
        /// SelectFieldPanel.
        /// </summary>
        private void comboControlFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            tempSelectedFieldname = "";
            if (comboControlFields.SelectedItem != null)
            {
                tempSelectedFieldname = comboControlFields.SelectedItem.ToString();
            }
            SelectFieldPanel();
        }

        private void chkIsRandom_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Disposes the components container, which owns the image lists and the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, applies localized layout from the form's resources and wires every
        /// event handler. The order of keys in imageListDisplayStatus fixes the icon indexes 0, 1
        /// and 2 that the tree code relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(DSAppointmentProperties2));
            this.label1 = new System.Windows.Forms.Label();
            this.dtPickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.panelNoSeries = new System.Windows.Forms.Panel();
            this.dtPickerEndTime = new System.Windows.Forms.DateTimePicker();
            this.dtPickerStartTime = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panelSeries = new System.Windows.Forms.Panel();
            this.labelSeriesEnd = new System.Windows.Forms.Label();
            this.labelSeriesBegin = new System.Windows.Forms.Label();
            this.labelSeriesEvery = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.imageListMediaIcons = new System.Windows.Forms.ImageList(this.components);
            this.treeViewDisplays = new System.Windows.Forms.TreeView();
            this.imageListDisplayStatus = new System.Windows.Forms.ImageList(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.comboDisplayGroup = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.comboPages = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.comboPlaylists = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnEditPlaylist = new System.Windows.Forms.Button();
            this.btnSeriesUnchecked = new System.Windows.Forms.Button();
            this.btnSeriesChecked = new System.Windows.Forms.Button();
            this.btnSeries = new System.Windows.Forms.CheckBox();
            this.panelPlaylist = new System.Windows.Forms.Panel();
            this.playlistEditor = new priberel.DigitalSignage.Controls.PlaylistEditor();
            this.btnDelete = new System.Windows.Forms.Button();
            this.labelMediefieldName = new System.Windows.Forms.Label();
            this.chkIsRandom = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelPagePreview = new System.Windows.Forms.Panel();
            this.comboControlFields = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            this.panelNoSeries.SuspendLayout();
            this.panelSeries.SuspendLayout();
            this.panelPlaylist.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dtPickerStartDate
            // 
            this.dtPickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this.dtPickerStartDate, "dtPickerStartDate");
            this.dtPickerStartDate.Name = "dtPickerStartDate";
            // 
            // panelNoSeries
            // 
            this.panelNoSeries.Controls.Add(this.dtPickerEndTime);
            this.panelNoSeries.Controls.Add(this.dtPickerStartTime);
            this.panelNoSeries.Controls.Add(this.label4);
            this.panelNoSeries.Controls.Add(this.label3);
            this.panelNoSeries.Controls.Add(this.dtPickerStartDate);
            this.panelNoSeries.Controls.Add(this.label1);
            resources.ApplyResources(this.panelNoSeries, "panelNoSeries");
            this.panelNoSeries.Name = "panelNoSeries";
            // 
            // dtPickerEndTime
            // 
            resources.ApplyResources(this.dtPickerEndTime, "dtPickerEndTime");
            this.dtPickerEndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtPickerEndTime.Name = "dtPickerEndTime";
            this.dtPickerEndTime.ShowUpDown = true;
            this.dtPickerEndTime.Value = new System.DateTime(2009, 3, 5, 15, 0, 0, 0);
            // 
            // dtPickerStartTime
            // 
            resources.ApplyResources(this.dtPickerStartTime, "dtPickerStartTime");
            this.dtPickerStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtPickerStartTime.Name = "dtPickerStartTime";
            this.dtPickerStartTime.ShowUpDown = true;
            this.dtPickerStartTime.Value = new System.DateTime(2009, 3, 5, 17, 0, 0, 0);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panelSeries
            // 
            this.panelSeries.Controls.Add(this.labelSeriesEnd);
            this.panelSeries.Controls.Add(this.labelSeriesBegin);
            this.panelSeries.Controls.Add(this.labelSeriesEvery);
            this.panelSeries.Controls.Add(this.label5);
            resources.ApplyResources(this.panelSeries, "panelSeries");
            this.panelSeries.Name = "panelSeries";
            // 
            // labelSeriesEnd
            // 
            resources.ApplyResources(this.labelSeriesEnd, "labelSeriesEnd");
            this.labelSeriesEnd.Name = "labelSeriesEnd";
            // 
            // labelSeriesBegin
            // 
            resources.ApplyResources(this.labelSeriesBegin, "labelSeriesBegin");
            this.labelSeriesBegin.Name = "labelSeriesBegin";
            // 
            // labelSeriesEvery
            // 
            resources.ApplyResources(this.labelSeriesEvery, "labelSeriesEvery");
            this.labelSeriesEvery.Name = "labelSeriesEvery";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // imageListMediaIcons
            // 
            this.imageListMediaIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMediaIcons.ImageStream")));
            this.imageListMediaIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListMediaIcons.Images.SetKeyName(0, "folder_closed.png");
            this.imageListMediaIcons.Images.SetKeyName(1, "movie.png");
            this.imageListMediaIcons.Images.SetKeyName(2, "document_notebook.png");
            this.imageListMediaIcons.Images.SetKeyName(3, "document_text.png");
            this.imageListMediaIcons.Images.SetKeyName(4, "plasma_tv.png");
            this.imageListMediaIcons.Images.SetKeyName(5, "Feed-16x16.png");
            this.imageListMediaIcons.Images.SetKeyName(6, "window_earth.png");
            this.imageListMediaIcons.Images.SetKeyName(7, "film.png");
            this.imageListMediaIcons.Images.SetKeyName(8, "photo_landscape.png");
            this.imageListMediaIcons.Images.SetKeyName(9, "pdf_16x16.png");
            this.imageListMediaIcons.Images.SetKeyName(10, "adobe-swf_icon_16x16b.png");
            this.imageListMediaIcons.Images.SetKeyName(11, "Powerpoint2003_16x16.gif");
            // 
            // treeViewDisplays
            // 
            this.treeViewDisplays.FullRowSelect = true;
            resources.ApplyResources(this.treeViewDisplays, "treeViewDisplays");
            this.treeViewDisplays.ImageList = this.imageListDisplayStatus;
            this.treeViewDisplays.Name = "treeViewDisplays";
            this.treeViewDisplays.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewDisplays.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewDisplays.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewDisplays.Nodes2")))});
            this.treeViewDisplays.ShowPlusMinus = false;
            this.treeViewDisplays.ShowRootLines = false;
            this.treeViewDisplays.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewDisplays_NodeMouseClick);
            // 
            // imageListDisplayStatus
            // 
            this.imageListDisplayStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDisplayStatus.ImageStream")));
            this.imageListDisplayStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDisplayStatus.Images.SetKeyName(0, "checkbox.png");
            this.imageListDisplayStatus.Images.SetKeyName(1, "checkbox_intermediate.png");
            this.imageListDisplayStatus.Images.SetKeyName(2, "checkbox_unchecked.png");
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // comboDisplayGroup
            // 
            this.comboDisplayGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDisplayGroup.FormattingEnabled = true;
            resources.ApplyResources(this.comboDisplayGroup, "comboDisplayGroup");
            this.comboDisplayGroup.Name = "comboDisplayGroup";
            this.comboDisplayGroup.SelectedIndexChanged += new System.EventHandler(this.comboDisplayGroup_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // comboPages
            // 
            this.comboPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPages.FormattingEnabled = true;
            resources.ApplyResources(this.comboPages, "comboPages");
            this.comboPages.Name = "comboPages";
            this.comboPages.SelectedIndexChanged += new System.EventHandler(this.comboPages_SelectedIndexChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // comboPlaylists
            // 
            this.comboPlaylists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPlaylists.FormattingEnabled = true;
            resources.ApplyResources(this.comboPlaylists, "comboPlaylists");
            this.comboPlaylists.Name = "comboPlaylists";
            this.comboPlaylists.SelectedIndexChanged += new System.EventHandler(this.comboPlaylists_SelectedIndexChanged);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Image = Resources.check;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = Resources.delete2;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnEditPlaylist
            // 
            resources.ApplyResources(this.btnEditPlaylist, "btnEditPlaylist");
            this.btnEditPlaylist.Image = Resources.preferences2;
            this.btnEditPlaylist.Name = "btnEditPlaylist";
            this.toolTip1.SetToolTip(this.btnEditPlaylist, resources.GetString("btnEditPlaylist.ToolTip"));
            this.btnEditPlaylist.UseVisualStyleBackColor = true;
            this.btnEditPlaylist.Click += new System.EventHandler(this.btnEditPlaylist_Click);
            // 
            // btnSeriesUnchecked
            // 
            resources.ApplyResources(this.btnSeriesUnchecked, "btnSeriesUnchecked");
            this.btnSeriesUnchecked.Image = Resources.checkbox_unchecked;
            this.btnSeriesUnchecked.Name = "btnSeriesUnchecked";
            this.btnSeriesUnchecked.UseVisualStyleBackColor = true;
            // 
            // btnSeriesChecked
            // 
            this.btnSeriesChecked.Image = Resources.checkbox;
            resources.ApplyResources(this.btnSeriesChecked, "btnSeriesChecked");
            this.btnSeriesChecked.Name = "btnSeriesChecked";
            this.btnSeriesChecked.UseVisualStyleBackColor = true;
            // 
            // btnSeries
            // 
            resources.ApplyResources(this.btnSeries, "btnSeries");
            this.btnSeries.AutoCheck = false;
            this.btnSeries.Checked = true;
            this.btnSeries.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnSeries.Image = Resources.checkbox;
            this.btnSeries.Name = "btnSeries";
            this.btnSeries.UseVisualStyleBackColor = true;
            this.btnSeries.Click += new System.EventHandler(this.btnSeries_Click);
            // 
            // panelPlaylist
            // 
            resources.ApplyResources(this.panelPlaylist, "panelPlaylist");
            this.panelPlaylist.Controls.Add(this.chkIsRandom);
            this.panelPlaylist.Controls.Add(this.playlistEditor);
            this.panelPlaylist.Controls.Add(this.btnDelete);
            this.panelPlaylist.Controls.Add(this.labelMediefieldName);
            this.panelPlaylist.Controls.Add(this.btnEditPlaylist);
            this.panelPlaylist.Controls.Add(this.comboPlaylists);
            this.panelPlaylist.Controls.Add(this.label11);
            this.panelPlaylist.Name = "panelPlaylist";
            // 
            // playlistEditor
            // 
            resources.ApplyResources(this.playlistEditor, "playlistEditor");
            this.playlistEditor.BackColor = System.Drawing.Color.Transparent;
            this.playlistEditor.Name = "playlistEditor";
            this.playlistEditor.PlaylistID = ((uint)(0u));
            this.playlistEditor.PlaylistChangedEvent += new priberel.DigitalSignage.Controls.PlaylistEditor.PlaylistChanged(this.playlistEditor_PlaylistChangedEvent);
            this.playlistEditor.PlaylistNameChangedEvent += new priberel.DigitalSignage.Controls.PlaylistEditor.PlaylistNameChanged(this.playlistEditor_PlaylistNameChangedEvent);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Image = Resources.delete1;
            this.btnDelete.Name = "btnDelete";
            this.toolTip1.SetToolTip(this.btnDelete, resources.GetString("btnDelete.ToolTip"));
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // labelMediefieldName
            // 
            resources.ApplyResources(this.labelMediefieldName, "labelMediefieldName");
            this.labelMediefieldName.Name = "labelMediefieldName";
            // 
            // chkIsRandom
            // 
            resources.ApplyResources(this.chkIsRandom, "chkIsRandom");
            this.chkIsRandom.Name = "chkIsRandom";
            this.chkIsRandom.UseVisualStyleBackColor = true;
            this.chkIsRandom.CheckedChanged += new System.EventHandler(this.chkIsRandom_CheckedChanged);
            this.chkIsRandom.Click += new System.EventHandler(this.chkIsRandom_Click);
            // 
            // panelPagePreview
            // 
            this.panelPagePreview.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.panelPagePreview, "panelPagePreview");
            this.panelPagePreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPagePreview.Name = "panelPagePreview";
            this.panelPagePreview.Click += new System.EventHandler(this.panelPagePreview_Click);
            // 
            // comboControlFields
            // 
            this.comboControlFields.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboControlFields.FormattingEnabled = true;
            resources.ApplyResources(this.comboControlFields, "comboControlFields");
            this.comboControlFields.Name = "comboControlFields";
            this.comboControlFields.SelectedIndexChanged += new System.EventHandler(this.comboControlFields_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // DSAppointmentProperties2
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.comboControlFields);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.treeViewDisplays);
            this.Controls.Add(this.panelPagePreview);
            this.Controls.Add(this.panelPlaylist);
            this.Controls.Add(this.comboPages);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.comboDisplayGroup);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSeriesUnchecked);
            this.Controls.Add(this.btnSeriesChecked);
            this.Controls.Add(this.btnSeries);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.panelNoSeries);
            this.Controls.Add(this.panelSeries);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DSAppointmentProperties2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.DSAppointmentProperties_Shown);
            this.panelNoSeries.ResumeLayout(false);
            this.panelNoSeries.PerformLayout();
            this.panelSeries.ResumeLayout(false);
            this.panelSeries.PerformLayout();
            this.panelPlaylist.ResumeLayout(false);
            this.panelPlaylist.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
