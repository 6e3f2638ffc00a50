/*
 * Edits a command appointment in a modal dialog: its start date and time, an optional weekly
 * series of child appointments, and the displays it targets. The constructor loads the
 * appointment, its children and the displays already linked to it from the backend, then
 * UpdateForm fills the pickers, series labels and group combo. Choosing a group rebuilds the
 * display tree and reloads the media field to playlist map from the project file. Tree clicks only
 * change the in-memory list of selected display IDs, and checkbox images are recomputed from that
 * list after each change. Nothing is written to the backend until OK, which replaces the child
 * appointments, stores playlist assignments and flags displays for update when the appointment or
 * a child is running now.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;
using SharedLibrary.Code.Properties;
using SharedLibrary.Components;

namespace priberel.DigitalSignage.Forms
{
    public partial class DSCommandAppProperties : Form
    {
        /// <summary>
        /// The appointment passed in; btnOK_Click writes the edited start, end and start page into
        /// it, and a confirmed series dialog replaces it with a clone of the dialog's result.
        /// </summary>
        private DSAppointment appointment;
        /// <summary>
        /// Series occurrences held in memory; loaded from the backend in the constructor, replaced
        /// by the series dialog, and written back as new rows on OK.
        /// </summary>
        private List<DSAppointment> childAppointments = new List<DSAppointment>();
        /// <summary>
        /// Groups read from the backend by FillDisplayGroupCombo; the combo holds only their names,
        /// so this list maps a chosen name back to a group.
        /// </summary>
        private List<DSSlaveGroup> availableSlaveGroups = new List<DSSlaveGroup>();
        /// <summary>
        /// Group whose displays the tree shows; its project name decides which subgroups are kept
        /// and which project file is read for media fields.
        /// </summary>
        private DSSlaveGroup tempSelectedSlaveGroup;
        private List<uint> tempSelectedSlaves = new List<uint>(); // temporarily saved selected slaves, for apply on OK
        private List<uint> beginSelectedSlaves = new List<uint>(); // temporarily saved selected slaves, for checking change
        /// <summary>
        /// A value of 0 means the field has no playlist, and OK then deletes the field's playlist
        /// for the main appointment.
        /// </summary>
        private Dictionary<String, uint> tempAssociation = new Dictionary<string, uint>(); // temporarily saved associations between mediafields and playlists of the current slave group
        /// <summary>
        /// On OK, each key's stored entries are deleted and replaced by the list held here.
        /// </summary>
        private Dictionary<uint, List<DSPlaylistEntry>> tempPlaylistEntries = new Dictionary<uint, List<DSPlaylistEntry>>(); // temporarily saved playlistentries of the current slave group
        private DSSettings settings;
        private DSBackend db;
        private String tempStartPageName = ""; // temporarily saved startpage name

        /// <summary>
        /// Cleared while UpdateForm selects the group programmatically, so the combo handler keeps
        /// the loaded display selection and start page name instead of resetting them.
        /// </summary>
        private bool groupSelectedByUser = true;

        public DSAppointment Appointment
        {
            get
            {
                return this.appointment;
            }
        }

        #region Init
        /// <summary>
        /// Loads all state from the backend before UpdateForm runs, because UpdateForm derives the
        /// shown group from the first selected display.
        /// </summary>
        public DSCommandAppProperties(DSAppointment appointment)
        {
            this.InitializeComponent();

            this.db = Program.DigitalSignageDBAdmin;
            this.settings = this.db.Settings;
            this.appointment = appointment;
            tempStartPageName = appointment.StartPageName;

            this.childAppointments = new List<DSAppointment>();
            foreach (uint childID in this.db.ChildAppointmentIds(appointment.ID))
            {
                this.childAppointments.Add(this.db.AppointmentAt(childID));
            }

            // Duplicates are skipped so each display ID appears once, even if the backend returns
            // a display more than once for this appointment.
            this.tempSelectedSlaves.Clear();
            foreach (DSDisplay display in this.db.DisplaysByAppointmentID(appointment.ID))
            {
                if (!this.tempSelectedSlaves.Contains(display.ID))
                {
                    this.tempSelectedSlaves.Add(display.ID);
                }
            }

            // Separate copy of the starting selection; OK compares it with the final one to find
            // displays that were unselected and must also be flagged for update.
            beginSelectedSlaves = new List<uint>();
            beginSelectedSlaves.AddRange(tempSelectedSlaves);

            UpdateForm();
            // With no display linked yet, every display under the first tree node is preselected.
            if (this.treeViewDisplays.Nodes != null 
                && this.treeViewDisplays.Nodes.Count > 0
                && this.tempSelectedSlaves.Count == 0)
            {
                this.SelectGroup(this.treeViewDisplays.Nodes[0]);
            }
        }
        
        /// <summary>
        /// Called from the constructor and again after a confirmed series dialog, so it rebuilds
        /// the combo items each time.
        /// </summary>
        private void UpdateForm()
        {
            this.FillDateTimePickers();

            // Children exist only for a series, so their presence decides which panel is shown;
            // btnSeries has AutoCheck off and gets its state only here.
            if (this.childAppointments.Count > 0)
            {
                this.FillSerieLabels();
                this.panelSeries.Visible = true;
                this.panelNoSeries.Visible = false;
                this.btnSeries.Image = this.btnSeriesChecked.Image;
                this.btnSeries.CheckState = CheckState.Checked;
            }
            else
            {
                this.panelSeries.Visible = false;
                this.panelNoSeries.Visible = true;
                this.btnSeries.Image = this.btnSeriesUnchecked.Image;
                this.btnSeries.CheckState = CheckState.Unchecked;
            }

            this.FillDisplayGroupCombo();
            
            if (tempSelectedSlaves.Count > 0)
            {
                DSDisplay firstDisplay = db.DisplayAt(tempSelectedSlaves[0]);
                if (firstDisplay != null)
                {
                    // Climbs from the display's own group through its fathers while they share its
                    // project name, so the combo shows the topmost group of that project; the
                    // first father with another name, or none, ends the walk.
                    this.tempSelectedSlaveGroup = db.DisplayGroupAt(firstDisplay.DisplayGroupId);
                    String name = this.tempSelectedSlaveGroup.ProjectName;
                    DSSlaveGroup father = db.DisplayGroupAt(this.tempSelectedSlaveGroup.FatherSlaveGroupId);
                    while (father != null && father.ProjectName == name)
                    {
                        this.tempSelectedSlaveGroup = father;
                        father = db.DisplayGroupAt(this.tempSelectedSlaveGroup.FatherSlaveGroupId);
                    }
                    groupSelectedByUser = false;
                    // Setting SelectedItem raises SelectedIndexChanged, which rebuilds the tree
                    // and media field map while the flag keeps the loaded selection intact.
                    this.comboDisplayGroup.SelectedItem = this.tempSelectedSlaveGroup.Groupname;
                    groupSelectedByUser = true;
                }
            }
            else if (this.comboDisplayGroup.Items.Count > 0)
            {
                // Runs the combo handler as a user choice, which clears the selection and start
                // page name and builds the tree for the first group.
                this.comboDisplayGroup.SelectedIndex = 0;
            }
        }

        private void FillDateTimePickers()
        {
            this.dtPickerStartDate.Value
                = this.dtPickerStartTime.Value
                = this.appointment.StartDate;
        }

        /// <summary>
        /// Builds the two series labels. Days are listed in Monday-to-Sunday order whatever the
        /// order of the children, and repeated weekdays appear once: children on a Wednesday, a
        /// Monday and another Monday give the EVERY text followed by " Monday, Wednesday".
        /// </summary>
        private void FillSerieLabels()
        {
            bool first = true;
            String serieDays = RM.GetString("EVERY");
            // Uses the main appointment's start date and its start and end times of day, not those
            // of the children.
            String serieTimes = RM.GetString("START_DATE") + " " + this.appointment.StartDate.ToShortDateString() +
                                " " + RM.GetString("FROM") + " " + this.appointment.StartDate.ToShortTimeString() +
                                " " + RM.GetString("TILL") + " " + this.appointment.EndDate.ToShortTimeString();
            if (this.childAppointments.Count > 0)
            {
                bool monday = false, tuesday = false, wednesday = false, thursday = false, friday
                    = false, saturday = false, sunday = false;
                foreach (DSAppointment dateTime in this.childAppointments)
                {
                    switch (dateTime.StartDate.DayOfWeek)
                    {
                        case DayOfWeek.Monday: monday = true; break;
                        case DayOfWeek.Tuesday: tuesday = true; break;
                        case DayOfWeek.Wednesday: wednesday = true; break;
                        case DayOfWeek.Thursday: thursday = true; break;
                        case DayOfWeek.Friday: friday = true; break;
                        case DayOfWeek.Saturday: saturday = true; break;
                        case DayOfWeek.Sunday: sunday = true; break;
                    }
                }

                // The first flag drops the comma before the first listed day; every later day is
                // preceded by a comma.
                if (monday) { if (!first) { serieDays += ","; } else { first = false; } serieDays += " " + RM.GetString("Monday"); }
                if (tuesday) { if (!first) { serieDays += ","; } else { first = false; } serieDays += " " + RM.GetString("Tuesday"); }
                if (wednesday) { if (!first) { serieDays += ","; } else { first = false; } serieDays += " " + RM.GetString("Wednesday"); }
                if (thursday) { if (!first) { serieDays += ","; } else { first = false; } serieDays += " " + RM.GetString("Thursday"); }
                if (friday) { if (!first) { serieDays += ","; } else { first = false; } serieDays += " " + RM.GetString("Friday"); }
                if (saturday) { if (!first) { serieDays += ","; } else { first = false; } serieDays += " " + RM.GetString("Saturday"); }
                if (sunday) { if (!first) { serieDays += ","; } else { first = false; } serieDays += " " + RM.GetString("Sunday"); }
            }
            this.labelSeriesEvery.Text = serieDays;
            this.labelSeriesBegin.Text = serieTimes;
        }

        private void FillDisplayGroupCombo()
        {
            this.availableSlaveGroups = this.db.SlaveGroups;
            this.comboDisplayGroup.Items.Clear();
            if (this.availableSlaveGroups != null && this.availableSlaveGroups.Count > 0)
            {
                foreach (DSSlaveGroup slaveGroup in this.availableSlaveGroups)
                {
                    this.comboDisplayGroup.Items.Add(slaveGroup.Groupname);
                }
            }
        }

        /// <summary>
        /// Replaces the tree with one root labelled with the combo text, holding the subgroup nodes
        /// of the given group that belong to the same project.
        /// </summary>
        private void FillDisplayTreeView(uint fatherDisplaygroupID)
        {
            this.treeViewDisplays.Nodes.Clear();
            TreeNode root = new TreeNode(comboDisplayGroup.Text);
            String projectName = this.db.DisplayGroupAt(fatherDisplaygroupID).ProjectName;

            // Index 2 is the unchecked image; UpdateDisplayCheckBoxes sets the real state at the
            // end.
            root.ImageIndex = 2;
            foreach (TreeNode node in this.db.SubSlaveGroupsAsTree(fatherDisplaygroupID))
            {
                // Every node Tag must parse as a uint, or uint.Parse throws.
                DSSlaveGroup slaveGroup = this.db.DisplayGroupAt(uint.Parse(node.Tag.ToString()));
                if (slaveGroup != null && slaveGroup.ProjectName == projectName)
                {
                    root.Nodes.Add(node);
                }
                // Nodes whose Tag resolves to no group are kept as well, so they are not dropped
                // by the project filter.
                if (slaveGroup == null)
                {
                    root.Nodes.Add(node);
                }
            }
            this.treeViewDisplays.Nodes.Add(root);
            this.treeViewDisplays.ExpandAll();
            this.treeViewDisplays.SelectedNode = null;
            this.UpdateDisplayCheckBoxes(this.treeViewDisplays.Nodes);
        }

        /// <summary>
        /// Sets leaf images from tempSelectedSlaves (0 checked, 2 unchecked) and each parent from
        /// its children: all 0 gives 0, all 2 gives 2, otherwise 1. Example: children 0, 2, 0 sum
        /// to 2, which is neither 0 nor 6, so the parent gets 1.
        /// </summary>
        private void UpdateDisplayCheckBoxes(TreeNodeCollection nodes)
        {
            int sumCheckBoxImageIndexes = 0;
            foreach (TreeNode node in nodes)
            {
                if (node.Nodes != null && node.Nodes.Count > 0)
                {
                    // Recursing first gives a subgroup its computed image before it is added to
                    // this level's sum.
                    this.UpdateDisplayCheckBoxes(node.Nodes);
                }
                else if (node.Tag != null)
                {
                    uint ID = uint.Parse(node.Tag.ToString());
                    if (this.tempSelectedSlaves.Contains(ID))
                    {
                        node.ImageIndex = node.SelectedImageIndex = 0;
                    }
                    else
                    {
                        node.ImageIndex = node.SelectedImageIndex = 2;
                    }
                }
                sumCheckBoxImageIndexes += node.ImageIndex;
            }
            // nodes[0] needs a non-empty collection; the recursion only passes child lists with at
            // least one node. Top-level nodes have no parent, so their own image is left as
            // computed.
            if (nodes[0].Parent != null)
            {
                int parentCheckBoxImageIndex = 1;
                if (sumCheckBoxImageIndexes == 0)
                {
                    parentCheckBoxImageIndex = 0;
                }
                else if (sumCheckBoxImageIndexes == 2 * nodes.Count)
                {
                    parentCheckBoxImageIndex = 2;
                }
                nodes[0].Parent.ImageIndex = nodes[0].Parent.SelectedImageIndex = parentCheckBoxImageIndex;
            }
        }
        
        #endregion

        #region EventHandling

        /// <summary>
        /// Opens the series dialog with a clone, so cancelling leaves the appointment unchanged.
        /// The start comes from the pickers with seconds set to 0, except when a series already
        /// exists, where the stored start is used.
        /// </summary>
        private void btnSeries_Click(object sender, EventArgs e)
        {
            DateTime startDate = new DateTime(this.dtPickerStartDate.Value.Year, this.dtPickerStartDate.Value.Month,
                                              this.dtPickerStartDate.Value.Day, dtPickerStartTime.Value.Hour,
                                              dtPickerStartTime.Value.Minute, 0);
            if (panelSeries.Visible)
            {
                startDate = appointment.StartDate;
            }
            List<DateTime> startDates = new List<DateTime>();
            if (this.childAppointments != null 
                && this.childAppointments.Count > 0)
                foreach (priberel.Helper.Appointment childAppointment in childAppointments)
                    startDates.Add(childAppointment.StartDate);
            using (DSSeriesDialog dlgSeries = new DSSeriesDialog(this.appointment.Clone(), startDate,startDate, startDates))
            {
                if (Program.MySettings.TopMost)
                {
                    dlgSeries.TopMost = true;
                }

                if (dlgSeries.ShowDialog(this) == DialogResult.OK)
                {
                    // Confirmed results replace the appointment and children, and UpdateForm
                    // redraws both panels and reselects the group.
                    this.appointment = dlgSeries.Appointment.Clone();
                    this.childAppointments = dlgSeries.ChildAppointments;
                    this.UpdateForm();
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Update the appointment with new start och end dates
            DateTime tempDate = this.dtPickerStartDate.Value;
            // Date comes from one picker and time of day from the other; seconds are dropped, so a
            // time of 17:05:42 is stored as 17:05:00.
            DateTime tempTime = this.dtPickerStartTime.Value;
            this.appointment.StartDate = new DateTime(tempDate.Year, tempDate.Month, tempDate.Day,
                                                      tempTime.Hour, tempTime.Minute, 0);
            this.appointment.EndDate = new DateTime(tempDate.Year, tempDate.Month, tempDate.Day,
                                                    tempTime.Hour, tempTime.Minute, 0);

            // Delete the existing playlists
            this.db.DeletePlaylistsByAppID(this.appointment.ID);

            // Save the appointment and the childappointments
            foreach (uint childID in this.db.ChildAppointmentIds(this.appointment.ID))
            {
                // Existing children are deleted and the in-memory ones inserted as new rows, so
                // child IDs change on every save; childIDs collects the new ones for the playlist
                // assignments below.
                this.db.DeleteAppointment(childID);
            }
            this.appointment.StartPageName = this.tempStartPageName;
            List<uint> childIDs = new List<uint>();
            foreach (DSAppointment uidt in this.childAppointments)
            {
                uidt.Title = this.appointment.Title;
                uidt.StartPageName = appointment.StartPageName;
                uint childID = this.db.InsertAppointment(uidt);
                childIDs.Add(childID);
            }

            // Is the appointment running right now?
            bool thereGotToBeChange = false;
            // A change counts as urgent only if the main appointment or one of its children spans
            // the current moment; only then are displays flagged as updated.
            if (this.appointment.StartDate < DateTime.Now && this.appointment.EndDate > DateTime.Now)
                thereGotToBeChange = true;
            else 
                // Is child appointment valid to day
                foreach (DSAppointment dsAppointment in this.childAppointments)
                {
                    if (dsAppointment.StartDate < DateTime.Now && dsAppointment.EndDate > DateTime.Now)
                    {
                        thereGotToBeChange = true;
                        break;
                    }
                }

            // Save playlistentries
            foreach (uint uidt in this.tempPlaylistEntries.Keys)
            {
                this.db.DeletePlaylistEntries(uidt);
                foreach (DSPlaylistEntry dsPlaylistEntry in this.tempPlaylistEntries[uidt])
                {
                    this.db.InsertPlaylistEntry(uidt, dsPlaylistEntry);
                }
            }

            // Save associations between playlists and mediafields
            foreach (uint slaveID in this.tempSelectedSlaves)
            {
                // Only fields present in tempAssociation are touched; a nonzero playlist is
                // assigned to the main appointment and to every new child, while 0 deletes the
                // playlist of the main appointment only.
                foreach (DSMediafield mediafield in this.db.MediaFieldsBySlaveId(slaveID))
                {
                    if (this.tempAssociation.ContainsKey(mediafield.Fieldname))
                    {
                        if (this.tempAssociation[mediafield.Fieldname] != 0)
                        {
                            this.db.AssignPlaylistToMediafield(appointment.ID, slaveID, mediafield.Fieldname, this.tempAssociation[mediafield.Fieldname], false);
                            foreach (uint childID in childIDs)
                            {
                                this.db.AssignPlaylistToMediafield(childID, slaveID, mediafield.Fieldname, this.tempAssociation[mediafield.Fieldname], false);
                            }
                        }
                        else
                        {
                            this.db.DeletePlaylistOfMediafield(appointment.ID, slaveID, mediafield.Fieldname);
                        }
                    }
                }
                if (thereGotToBeChange)
                {
                    this.db.SlaveSetUpdated(slaveID, true);
                }
            }
            if (thereGotToBeChange)
            {
                // Displays that were linked when the dialog opened but are no longer selected are
                // flagged too, so they also pick up the change.
                List<uint> unselectedSlaves = new List<uint>();
                foreach (uint beginSelectedSlave in beginSelectedSlaves)
                {
                    if (!tempSelectedSlaves.Contains(beginSelectedSlave))
                    {
                        unselectedSlaves.Add(beginSelectedSlave);
                    }
                }
                foreach (uint slaveId in unselectedSlaves)
                {
                    this.db.SlaveSetUpdated(slaveId, true);
                }
            }
            // Setting DialogResult closes the modal dialog and tells the caller to read the
            // Appointment property.
            this.DialogResult = DialogResult.OK;
        }

        private void comboDisplayGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboDisplayGroup.SelectedItem != null)
            {
                if (this.groupSelectedByUser)
                {
                    // Groups are matched by name and the first match wins; a user choice starts
                    // with an empty selection and no start page.
                    this.tempSelectedSlaveGroup = this.availableSlaveGroups.Find(g => g.Groupname == this.comboDisplayGroup.SelectedItem.ToString());
                    this.tempSelectedSlaves.Clear();
                    this.tempStartPageName = "";
                }

                this.FillDisplayTreeView(this.tempSelectedSlaveGroup.ID);

                
                // The map is rebuilt from scratch and stays empty unless transfer mode is
                // SharedFolder and the project file can be read.
                this.tempAssociation.Clear();
                ProjectProperties pp = null;
                if (this.tempSelectedSlaveGroup != null)
                {
                    if (this.settings.TransferMode == Database.TransferMode.SharedFolder)
                    {
                        // The project file is looked up as the group's project name with a .tcpd
                        // extension inside the shared folder.
                        String path = this.settings.PathSharedFolder + @"\" + this.tempSelectedSlaveGroup.ProjectName + @".tcpd";
                        try
                        {
                            pp = ProjectProperties.Deserialize(path);
                        }
                        catch (Exception ex)
                        {
                            // A failed read is only logged; pp stays null and the map stays empty.
                            Program.WriteLog(ex + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                    if (pp != null)
                    {
                        if (pp.Pages != null 
                            && pp.Pages.Count > 0 )
                        {
                            foreach (PageProperties pageProperties in pp.Pages)
                            {
                                foreach (ControlProperties control in pageProperties.Controls)
                                {
                                    uint playlistID = 0;
                                    if (this.tempSelectedSlaves != null &&
                                        this.tempSelectedSlaves.Count > 0)
                                    {
                                        // Playlists are read for the first selected display only;
                                        // with no selection every field maps to 0. After a user
                                        // choice the selection was just cleared, so all fields get
                                        // 0.
                                        playlistID = this.db.PlaylistOfMediafield(this.appointment.ID, this.tempSelectedSlaves[0], control.Name);
                                    }

                                    // Control names must be unique across all pages, since
                                    // Dictionary.Add throws on a repeated key.
                                    this.tempAssociation.Add(control.Name, playlistID);
                                }
                            }
                        }
                        pp.Dispose();
                        pp = null;
                    }
                }

            }
        }

        /// <summary>
        /// Left clicks only. A node with children toggles as a group: fully checked (image 0)
        /// deselects all, partial or unchecked selects all. A leaf toggles one display, except at
        /// level 0.
        /// </summary>
        private void treeViewDisplays_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (e.Node.Nodes.Count > 0)
                {
                    if (e.Node.ImageIndex == 0)
                    {
                        this.DeselectGroup(e.Node);
                    }
                    else
                    {
                        this.SelectGroup(e.Node);
                    }
                }
                else if (e.Node.Level > 0)
                {
                    if (e.Node.ImageIndex == 0)
                    {
                        this.DeselectSlave(e.Node);
                    }
                    else
                    {
                        this.SelectSlave(e.Node);
                    }
                }
            }
        }

        /// <summary>
        /// Handles two levels below the node directly and recurses from the third, so displays at
        /// any depth are deselected before the images are refreshed once more.
        /// </summary>
        private void DeselectGroup(TreeNode node)
        {
            foreach (TreeNode subNode in node.Nodes)
            {
                if (subNode.Nodes.Count == 0)
                {
                    this.DeselectSlave(subNode);
                }
                else
                {
                    foreach (TreeNode subSubNode in subNode.Nodes)
                    {
                        if (subSubNode.Nodes.Count == 0)
                        {
                            this.DeselectSlave(subSubNode);
                        }
                        else
                        {
                            this.DeselectGroup(subSubNode);
                        }
                    }
                }
            }
            this.UpdateDisplayCheckBoxes(this.treeViewDisplays.Nodes);
        }

        /// <summary>
        /// Same walk as DeselectGroup, adding every display below the node.
        /// </summary>
        private void SelectGroup(TreeNode node)
        {
            foreach (TreeNode subNode in node.Nodes)
            {
                if (subNode.Nodes.Count == 0)
                {
                    this.SelectSlave(subNode);
                }
                else
                {
                    foreach (TreeNode subSubNode in subNode.Nodes)
                    {
                        if (subSubNode.Nodes.Count == 0)
                        {
                            this.SelectSlave(subSubNode);
                        }
                        else
                        {
                            this.SelectGroup(subSubNode);
                        }
                    }
                }
            }
            this.UpdateDisplayCheckBoxes(this.treeViewDisplays.Nodes);
        }

        private void DeselectSlave(TreeNode node)
        {
            uint ID = uint.Parse(node.Tag.ToString());
            // Images are refreshed only when the list actually changed.
            if (this.tempSelectedSlaves.Contains(ID))
            {
                this.tempSelectedSlaves.Remove(ID);
                this.UpdateDisplayCheckBoxes(this.treeViewDisplays.Nodes);
            }
        }

        private void SelectSlave(TreeNode node)
        {
            uint ID = uint.Parse(node.Tag.ToString());
            // The Contains check keeps tempSelectedSlaves free of duplicates.
            if (!this.tempSelectedSlaves.Contains(ID))
            {
                this.tempSelectedSlaves.Add(ID);
                this.UpdateDisplayCheckBoxes(this.treeViewDisplays.Nodes);
            }
        }

        #endregion

        private void DSAppointmentProperties_Shown(object sender, EventArgs e)
        {
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
        }

        private void btnSortUp_Click(object sender, EventArgs e)
        {
        }

        private void btnSortDown_Click(object sender, EventArgs e)
        {
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
        }

     
    }
}
