using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using priberel;
using priberel.DigitalSignage;
using priberel.DigitalSignage.Controls;
using priberel.DigitalSignage.Database;
using priberel.DigitalSignage.Forms;
using SharedLibrary.Code.Properties;
using Xunit;

namespace Tests.Signage
{
    /// <summary>
    /// The admin console as the program joins it: opened by the signage-admin command, the operator's
    /// log-in and each tab filled from the MariaDB database.
    /// </summary>
    [Collection("Signage")]
    public class AdminConsoleUiTests
    {
        static string[] Texts(TreeNodeCollection nodes)
        {
            List<string> texts = new List<string>();
            foreach (TreeNode node in nodes)
            {
                texts.Add(node.Text);
                texts.AddRange(Texts(node.Nodes).Select(t => node.Text + "/" + t));
            }
            return texts.ToArray();
        }

        static string[] Texts(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>Group "Lobby" showing project "Welcome" (pages Start with media field "Screen", News) on display "Entrance".</summary>
        static uint LobbyWithProject(AdminConsoleUi ui)
        {
            ProjectProperties project = new ProjectProperties();
            project.Name = "Welcome";
            PageProperties start = new PageProperties("Start", new Size(320, 240), 1);
            ControlPropertiesMedia screen = new ControlPropertiesMedia(160, 120, 10, 10);
            screen.Id = 1;
            screen.Name = "Screen";
            screen.RemoteIndex = 1;
            start.Controls.Add(screen);
            project.Pages.Add(start);
            project.Pages.Add(new PageProperties("News", new Size(320, 240), 2));
            Assert.True(project.Serialize(Path.Combine(ui.Share, "Welcome.tcpd")));
            uint lobby = ui.Db.InsertSlaveGroup("Lobby", 0);
            Assert.True(ui.Db.UpdateSlaveGroupProject(lobby, "Welcome"));
            return ui.Db.InsertDisplay("Entrance", lobby);
        }

        /// <summary>
        /// Selects today 14:00 to 15:00 in the schedule tab and runs its action on it (the new
        /// appointment's dialog), answering the dialogs with these steps.
        /// </summary>
        static List<string> OnSelection(AdminConsoleUi ui, string action, params Func<Form, bool>[] steps)
        {
            DSTabScheduleAdmin tab = ui.Tab<DSTabScheduleAdmin>("Schedule");
            CalendarView view = AdminConsoleUi.Field<CalendarView>(tab, "dayViewSchedule");
            view.SelectionStart = DateTime.Today.AddHours(14);
            view.SelectionEnd = DateTime.Today.AddHours(15);
            List<string> seen = AdminConsoleUi.Answer(8000, steps);
            SignageServers.Call(tab, action);
            return seen;
        }

        static Func<Form, bool> ClickOk<T>() where T : Form
        {
            return delegate(Form form)
            {
                if (!(form is T))
                    return false;
                AdminConsoleUi.Field<Button>(form, "btnOK").PerformClick();
                return true;
            };
        }

        [Fact]
        public void SignageAdminCommandOpensTheConsoleAndTheGroupDecidesTheTabs()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                // Display rights only: no operator or system rights.
                uint editors = ui.Db.InsertOperatorGroup("Editors", true, true, true, true, true, true, false, false, true, true, true, true);
                ui.Db.InsertOperator("bert", "pw", "Bert", "Roth", editors, "");

                DSAdmin admin = ui.Open(false);
                Assert.Null(admin.CurrentUser);
                ui.LogIn("bert", "pw");

                Assert.Same(admin, Program.CurrentScreen.DSAdmin);
                Assert.Equal("bert", admin.CurrentUser.Username);
                TabControl tabs = (TabControl)SignageServers.Get(admin, "tabControl");
                Assert.Equal(new[] { "Media", "Schedule", "Displays", "Monitoring" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void FirstOperatorOfANewDatabaseLogsIn()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                DSAdmin admin = ui.LogIn("admin", "admin");

                TabControl tabs = (TabControl)SignageServers.Get(admin, "tabControl");
                Assert.Equal(new[] { "Media", "Schedule", "Displays", "Operators", "Monitoring", "System" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void MediaTabListsTheLibrary()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                uint pictures = ui.Db.InsertFolder("Pictures", 0);
                Directory.CreateDirectory(Path.Combine(ui.Share, "Pictures"));
                DSMediaobject media = new DSMediaobject(0);
                media.MediaName = media.FullName = "Welcome";
                media.CreationDate = DateTime.Now;
                media.Type = DSMediaType.Text;
                media.TextobjectText = "Welcome to the lobby";
                media.FatherFolderId = 0;
                media.OperatorId = 1;
                Assert.True(ui.Db.InsertMediaObject(media));
                ui.LogIn("anna", "secret");

                DSTabMediaContent tab = ui.Tab<DSTabMediaContent>("Media");

                Assert.True(tab.Initialized && tab.Enabled);
                TreeView tree = AdminConsoleUi.Field<TreeView>(tab, "treeViewFolders");
                ListView files = AdminConsoleUi.Field<ListView>(tab, "listViewFiles");
                Assert.Equal(new[] { "Media folders", "Media folders/Pictures" }, Texts(tree.Nodes));
                Assert.Equal(new[] { "Pictures", "Welcome" }, Texts(files));
                Assert.Equal(Color.Black, files.Items[0].ForeColor);
                Assert.Equal("", ui.ErrorLog);

                // A folder that storage cannot make (its father is a file) fails at once, with no new names tried.
                uint broken = ui.Db.InsertFolder("Broken", 0);
                File.WriteAllText(Path.Combine(ui.Share, "Broken"), "");
                Assert.ThrowsAny<Exception>(() => SignageServers.Call(tab, "AddNewFolder", "New Folder", broken, true));
                Assert.Empty(ui.Db.SubFolders(broken));
            }
        }

        [Fact]
        public void NewTextIsSavedAndASecondOfTheSameNameIsRefused()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                uint pictures = ui.Db.InsertFolder("Pictures", 0);
                ui.LogIn("anna", "secret");
                DSTabMediaContent tab = ui.Tab<DSTabMediaContent>("Media");
                TreeView tree = AdminConsoleUi.Field<TreeView>(tab, "treeViewFolders");
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                string message = null;
                Func<Form, bool> fill = delegate(Form form)
                {
                    if (!(form is DSEditText))
                        return false;
                    AdminConsoleUi.Field<TextBox>(form, "txtName").Text = "Opening hours";
                    AdminConsoleUi.Field<TextBox>(form, "txtText").Text = "9 to 5";
                    AdminConsoleUi.Field<Button>(form, "btnOK").PerformClick();
                    return true;
                };

                List<string> seen = AdminConsoleUi.Answer(8000, fill);
                SignageServers.Call(tab, "btnTextAdd_Click", tab, EventArgs.Empty);
                Assert.Single(seen);
                Assert.Equal("9 to 5", ui.Db.MediaObjectAt("Opening hours", pictures).TextobjectText);

                // The same name again: the dialog stays open with the message until it is cancelled.
                seen = AdminConsoleUi.Answer(8000, fill, delegate(Form form)
                {
                    message = AdminConsoleUi.Field<Label>(form, "labelMessage").Text;
                    AdminConsoleUi.Field<Button>(form, "btnCancel").PerformClick();
                    return true;
                });
                SignageServers.Call(tab, "btnTextAdd_Click", tab, EventArgs.Empty);
                Assert.Equal(new[] { "New text", "New text" }, seen);
                Assert.Equal("A medium named \"Opening hours\" exists in this folder already.", message);
                Assert.Single(ui.Db.MediaObjects);
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void DisplaysTabListsGroupsAndDisplaysAndQueuesAPageJump()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                uint display = LobbyWithProject(ui);
                ui.LogIn("anna", "secret");

                DSTabSlaveAdmin tab = ui.Tab<DSTabSlaveAdmin>("Displays");

                TreeView tree = AdminConsoleUi.Field<TreeView>(tab, "treeViewSlaveGroups");
                ComboBox projects = AdminConsoleUi.Field<ComboBox>(tab, "comboProjects");
                Assert.Equal(new[] { "Lobby", "Lobby/Entrance" }, Texts(tree.Nodes));
                Assert.Equal(new object[] { "Welcome" }, projects.Items.Cast<object>().ToArray());
                Assert.Equal("Welcome", projects.SelectedItem);

                // The group's menu offers the pages of its project; a page jump is queued for its display.
                SignageServers.Call(tab, "FillContextMenu");
                ContextMenuStrip menu = AdminConsoleUi.Field<ContextMenuStrip>(tab, "ctxMenuSlaves");
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Page jump to News").PerformClick();
                DSRemoteControl command = ui.Db.RemoteCommandBySlave(display).Single();
                Assert.Equal(RemoteCommandType.JumpToPage, command.CommandType);
                Assert.Equal("1", command.Parameters);
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void ImportedProjectFileLandsInStorageAndInTheCombo()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                uint lobby = ui.Db.InsertSlaveGroup("Lobby", 0);
                SignageServers.UseStorage(ui.Db, TransferMode.FTP);
                ProjectProperties project = new ProjectProperties();
                project.Name = "SgLobby";
                project.Pages.Add(new PageProperties("Start", new Size(320, 240), 1));
                string file = Path.Combine(Program.CommonAppDataPath, "SgLobby.tcpd");
                Assert.True(project.Serialize(file));
                ui.LogIn("admin", "admin");
                DSTabSlaveAdmin tab = ui.Tab<DSTabSlaveAdmin>("Displays");
                TreeView tree = AdminConsoleUi.Field<TreeView>(tab, "treeViewSlaveGroups");
                tree.SelectedNode = tree.Nodes[0];

                List<string> seen = AdminConsoleUi.Answer(8000, delegate(Form form)
                {
                    OpenFileDialog dialog = AdminConsoleUi.Field<OpenFileDialog>(tab, "openFileDialog1");
                    AdminConsoleUi.Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
                    AdminConsoleUi.Field<Button>(dialog, "openSaveButton").PerformClick();
                    return true;
                });
                AdminConsoleUi.Field<Button>(tab, "btnImportProjectfile").PerformClick();

                Assert.Single(seen);
                Assert.True(new FileStorageFTP { Database = ui.Db }.FileExists("/SgLobby.tcpd"));
                Assert.Equal("SgLobby", AdminConsoleUi.Field<ComboBox>(tab, "comboProjects").SelectedItem);
                Assert.Equal("SgLobby", ui.Db.DisplayGroupAt(lobby).ProjectName);
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void ScheduleTabShowsTheDaysAppointment()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                DateTime today = DateTime.Today;
                // The week shown opens on Monday: its appointment at 00:00 is read whatever the hour now.
                DateTime monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
                uint app = ui.Db.InsertAppointment(monday, monday.AddHours(1), false, Color.Blue, Color.Black, false, monday, DateTime.Now, "Morning news", 1, 0, "");
                ui.LogIn("anna", "secret");

                DSTabScheduleAdmin tab = ui.Tab<DSTabScheduleAdmin>("Schedule");
                CalendarView view = AdminConsoleUi.Field<CalendarView>(tab, "dayViewSchedule");
                view.Refresh();

                IList drawn = AdminConsoleUi.Field<IList>(view, "drawnAppointments");
                Assert.Equal(app, ((DSAppointment)AdminConsoleUi.Field<object>(drawn.Cast<object>().Single(), "Appointment")).ID);
                Assert.True(view.StartDate <= today && today < view.StartDate.AddDays(view.DaysToShow));
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void OccurrenceMovedOutOfItsSeriesNowFlagsItsDisplay()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                uint display = ui.Db.InsertDisplay("Entrance", ui.Db.InsertSlaveGroup("Lobby", 0));
                DateTime now = DateTime.Now;
                uint series = ui.Db.InsertAppointment(now.AddHours(-1), now.AddHours(1), false, Color.Blue, Color.Black, false, now, now, "News", 1, 0, "");
                uint running = ui.Db.InsertAppointment(now.AddHours(-1), now.AddHours(1), false, Color.Blue, Color.Black, false, now, now, "News", 1, series, "");
                Assert.True(ui.Db.AssignPlaylistToMediafield(running, display, "Media1", ui.Db.InsertUnnamedPlaylist(0, 1, now), false));
                Assert.True(ui.Db.SlaveSetUpdated(display, false));
                ui.LogIn("anna", "secret");

                // The running occurrence is dragged to later today and detached ("Only this one").
                DSAppointment moved = ui.Db.AppointmentAt(running);
                moved.StartDate = now.AddHours(2);
                moved.EndDate = now.AddHours(3);
                List<string> seen = AdminConsoleUi.Answer(8000, AdminConsoleUi.Click("Only this one"));
                SignageServers.Call(ui.Tab<DSTabScheduleAdmin>("Schedule"), "dayViewSchedule_AppointmentMove", null, new priberel.Helper.AppointmentEventArgs(moved));

                Assert.Single(seen);
                Assert.Equal(now.AddHours(2).ToString("g"), ui.Db.AppointmentAt(running).StartDate.ToString("g"));
                Assert.True(ui.Db.SlaveHasUpdated(display));
            }
        }

        [Fact]
        public void OperatorsTabListsOperators()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                uint editors = ui.Db.InsertOperatorGroup("Editors", true, true, true, true, true, true, true, false, false, true, true, true);
                ui.Db.InsertOperator("bert", "pw", "Bert", "Roth", editors, "");
                ui.LogIn("anna", "secret");

                DSTabOperatorAdmin tab = ui.Tab<DSTabOperatorAdmin>("Operators");

                TreeView tree = AdminConsoleUi.Field<TreeView>(tab, "treeViewOperators");
                Assert.Equal(new[] { "Administrators", "Administrators/admin", "Administrators/anna", "Editors", "Editors/bert" }, Texts(tree.Nodes));
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void MonitoringTabListsATransfer()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                uint display = LobbyWithProject(ui);
                SignageServers.Call(Program.DigitalSignageDBDisplay, "BeginTransfer", DSMode.Display, "clip.mp4", display);
                ui.LogIn("anna", "secret");

                DSTabMonitoring tab = ui.Tab<DSTabMonitoring>("Monitoring");
                ListView list = AdminConsoleUi.Field<ListView>(tab, "listViewTransfer");
                AdminConsoleUi.WaitFor(() => list.Items.Count > 0, "the transfer row", 5000);

                Assert.Equal(new[] { "Entrance", "clip.mp4" }, list.Items.Cast<ListViewItem>().Single().SubItems.Cast<ListViewItem.ListViewSubItem>().Take(2).Select(s => s.Text).ToArray());
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void SystemTabShowsTheSettingsAndItsButtonsRunThroughTheBackend()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                LobbyWithProject(ui);
                ui.LogIn("anna", "secret");

                DSTabSystem tab = ui.Tab<DSTabSystem>("System");
                Assert.True(AdminConsoleUi.Field<RadioButton>(tab, "radioSharedFolder").Checked);
                Assert.False(AdminConsoleUi.Field<RadioButton>(tab, "radioFTP").Checked);
                Assert.Equal(ui.Db.Settings.PathSharedFolder, AdminConsoleUi.Field<TextBox>(tab, "txtSharedFolderPath").Text);
                Assert.Equal(10m, AdminConsoleUi.Field<NumericUpDown>(tab, "numPageDurationInSeconds").Value);

                // A backup file is chosen; MySQL leaves backups to its own tools and says so. The reset empties the database.
                List<string> seen = AdminConsoleUi.Answer(5000, AdminConsoleUi.Click("Yes"), AdminConsoleUi.Click("Open"), AdminConsoleUi.Click("OK"));
                AdminConsoleUi.Field<Button>(tab, "btnLoadBackup").PerformClick();
                Assert.Contains("'MySql Administrator' for loading a MySql backup file", seen.Last());
                Assert.Single(ui.Db.SlaveGroups);
                seen = AdminConsoleUi.Answer(5000, AdminConsoleUi.Click("Yes"));
                AdminConsoleUi.Field<Button>(tab, "btnDBReset").PerformClick();
                Assert.Single(seen);
                Assert.Empty(ui.Db.SlaveGroups);
                Assert.Equal("admin", ui.Db.Operators.Single().Username);
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void AppointmentDialogSavesANewAppointmentOnOk()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                LobbyWithProject(ui);
                ui.LogIn("anna", "secret");
                DateTime today = DateTime.Today;

                List<string> seen = OnSelection(ui, "AppointmentDSProperties", delegate(Form form)
                {
                    DSAppointmentProperties2 dialog = form as DSAppointmentProperties2;
                    if (dialog == null)
                        return false;
                    AdminConsoleUi.Field<TextBox>(dialog, "txtName").Text = "Lunch menu";
                    AdminConsoleUi.Field<ComboBox>(dialog, "comboPages").SelectedItem = "News";
                    AdminConsoleUi.Field<Button>(dialog, "btnOK").PerformClick();
                    return true;
                });

                Assert.Single(seen);
                DSAppointment saved = ui.Db.AppointmentsWithin(today, today).Single();
                Assert.Equal("Lunch menu", saved.Title);
                Assert.Equal("News", saved.StartPageName);
                Assert.Equal(today.AddHours(14), saved.StartDate);
                Assert.Equal(today.AddHours(15), saved.EndDate);
                CalendarView view = AdminConsoleUi.Field<CalendarView>(ui.Tab<DSTabScheduleAdmin>("Schedule"), "dayViewSchedule");
                view.Refresh();
                Assert.Equal(saved.ID, ((DSAppointment)AdminConsoleUi.Field<object>(AdminConsoleUi.Field<IList>(view, "drawnAppointments").Cast<object>().Single(), "Appointment")).ID);
                Assert.Equal("", ui.ErrorLog);
            }
        }

        [Fact]
        public void SeriesDialogAddsItsDaysToTheAppointmentSavedOnOk()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                LobbyWithProject(ui);
                ui.LogIn("anna", "secret");
                DateTime today = DateTime.Today;

                // Today's weekday, up to the end of the day a week later: one more appointment.
                List<string> seen = OnSelection(ui, "AppointmentDSProperties",
                    delegate(Form form)
                    {
                        DSAppointmentProperties2 dialog = form as DSAppointmentProperties2;
                        if (dialog == null)
                            return false;
                        AdminConsoleUi.Field<TextBox>(dialog, "txtName").Text = "Lunch menu";
                        dialog.BeginInvoke(new MethodInvoker(delegate { SignageServers.Call(dialog, "btnSeries_Click", dialog, EventArgs.Empty); }));
                        return true;
                    },
                    delegate(Form form)
                    {
                        DSSeriesDialog series = form as DSSeriesDialog;
                        if (series == null)
                            return false;
                        AdminConsoleUi.Field<CheckBox>(series, today.DayOfWeek.ToString().ToLowerInvariant()).Checked = true;
                        AdminConsoleUi.Field<RadioButton>(series, "radioEndDate").Checked = true;
                        AdminConsoleUi.Field<DateTimePicker>(series, "dateTimePickerEndDate").Value = today.AddDays(8).AddMinutes(-1);
                        AdminConsoleUi.Field<Button>(series, "btnOK").PerformClick();
                        return true;
                    },
                    ClickOk<DSAppointmentProperties2>());

                Assert.Equal(3, seen.Count);
                DSAppointment saved = ui.Db.AppointmentsWithin(today, today).Single();
                Assert.True(saved.ExpirationDateUsed);
                DSAppointment child = ui.Db.AppointmentAt(ui.Db.ChildAppointmentIds(saved.ID).Single());
                Assert.Equal("Lunch menu", child.Title);
                Assert.Equal(today.AddDays(7).AddHours(14), child.StartDate);
                Assert.Equal(today.AddDays(7).AddHours(15), child.EndDate);
            }
        }

        [Fact]
        public void AppointmentDialogGivesAMediaFieldAPlaylistFromTheMediaSelection()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                uint display = LobbyWithProject(ui);
                ui.Db.InsertMediafield("Screen", false, display);
                DSMediaobject text = new DSMediaobject(0);
                text.MediaName = text.FullName = "Welcome";
                text.CreationDate = DateTime.Now;
                text.Type = DSMediaType.Text;
                text.TextobjectText = "Welcome to the lobby";
                text.OperatorId = 1;
                Assert.True(ui.Db.InsertMediaObject(text));
                using (Bitmap picture = new Bitmap(4, 4))
                    picture.Save(Path.Combine(ui.Share, "logo.png"), System.Drawing.Imaging.ImageFormat.Png);
                DSMediaobject logo = new DSMediaobject(0);
                logo.MediaName = logo.FullName = "logo.png";
                logo.CreationDate = DateTime.Now;
                logo.Type = DSMediaType.Image;
                logo.OperatorId = 1;
                Assert.True(ui.Db.InsertMediaObject(logo));
                ui.LogIn("anna", "secret");
                DateTime today = DateTime.Today;
                Image preview = null;

                List<string> seen = OnSelection(ui, "AppointmentDSProperties",
                    delegate(Form form)
                    {
                        DSAppointmentProperties2 dialog = form as DSAppointmentProperties2;
                        if (dialog == null)
                            return false;
                        AdminConsoleUi.Field<ComboBox>(dialog, "comboControlFields").SelectedItem = "Screen";
                        PlaylistEditor editor = AdminConsoleUi.Field<PlaylistEditor>(dialog, "playlistEditor");
                        dialog.BeginInvoke(new MethodInvoker(delegate { SignageServers.Call(editor, "btnAdd_Click", editor, EventArgs.Empty); }));
                        return true;
                    },
                    delegate(Form form)
                    {
                        DSMediaSelect select = form as DSMediaSelect;
                        if (select == null)
                            return false;
                        ListView media = AdminConsoleUi.Field<ListView>(select, "listViewMediaobjects");
                        // A picture's preview is read from the shared folder, whose path is built with '\'.
                        SignageServers.Call(select, "StartPreview", media.Items.Cast<ListViewItem>().Single(i => i.Text == "logo.png"));
                        preview = AdminConsoleUi.Field<Panel>(select, "panelPreview").BackgroundImage;
                        media.Items.Cast<ListViewItem>().Single(i => i.Text == "Welcome").Selected = true;
                        AdminConsoleUi.Field<Button>(select, "btnOK").PerformClick();
                        return true;
                    },
                    ClickOk<DSAppointmentProperties2>());

                Assert.Equal(3, seen.Count);
                Assert.Equal(new Size(4, 4), preview.Size);
                DSAppointment saved = ui.Db.AppointmentsWithin(today, today).Single();
                uint playlist = ui.Db.PlaylistOfMediafield(saved.ID, display, "Screen");
                DSPlaylistEntry entry = ui.Db.PlaylistEntriesAt(playlist).Single();
                Assert.Equal("Welcome", ui.Db.MediaObjectAt(entry.MediaObjectID).MediaName);
                // A text shows for the default page duration.
                Assert.Equal(10000, entry.DurationInMilliseconds);
            }
        }

        [Fact]
        public void CommandAppointmentDialogSavesAnInstantOnOk()
        {
            using (AdminConsoleUi ui = new AdminConsoleUi())
            {
                ui.Db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
                LobbyWithProject(ui);
                ui.LogIn("anna", "secret");

                List<string> seen = OnSelection(ui, "CommandAppProperties", ClickOk<DSCommandAppProperties>());

                Assert.Single(seen);
                DSAppointment saved = ui.Db.AppointmentsWithin(DateTime.Today, DateTime.Today).Single();
                Assert.Equal(DateTime.Today.AddHours(14), saved.StartDate);
                Assert.Equal(saved.StartDate, saved.EndDate);
            }
        }
    }
}
