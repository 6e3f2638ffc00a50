/*
 * Provides a tool window for browsing media servers and driving media renderers held by
 * Program.CurrentProject.UPnPDeviceConnection. Start and Refresh fill a renderer list and a server
 * tree, and the order of items in both matches the order of the Renderers and Servers collections.
 * Double-clicking a server node calls the ContentDirectory Browse action and turns the result XML
 * into child tree nodes and rows in the file list. Each file row keeps its resource URL in
 * ToolTipText, and double-clicking it sends that URL to the selected renderer's AVTransport
 * service. Every transport button, and the progress bar, restarts a one-shot 300 ms timer; its
 * tick polls the renderer through UpdateMediaInfo into shared fields that MediaInfo then shows in
 * the labels, progress bar, volume bar and buttons.
 */
namespace priberel.Forms {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using SharedLibrary.Components;
    using global::UPNPLib;

    public class UPnPAdmin : Form {
        /// <summary>
        /// Last volume read by GetVolume in UpdateMediaInfo; MediaInfo copies it into volume_bar,
        /// whose Maximum is 100.
        /// </summary>
        private int volume;
        private IContainer components;
        private Panel panel_main;
        private Panel panel5;
        private Button button_close;
        private ListView renderers;
        private ListView files;
        private Panel panel_control;
        private TreeView servers;
        private Button button_stop;
        private Button button_pause;
        private Button button_play;
        private ImageList icons16;
        private ImageList imageList1;
        private TrackBar volume_bar;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private Label label_status;
        private Splitter splitter1;
        private System.Windows.Forms.Timer refresh_timer;
        private ProgressBar media_progress;
        private Label label_status2;
        /// <summary>
        /// Transport state and status strings (outputs 0 and 1 of GetTransportInfo), kept between
        /// polls so a failed call leaves the previous text in place.
        /// </summary>
        private string status1 = "";
        private string status2 = "";
        /// <summary>
        /// Output of GetCurrentTransportActions; MediaInfo enables each transport button by a
        /// substring match against it.
        /// </summary>
        private string currentActions = "";
        /// <summary>
        /// Position (GetPositionInfo output 4, RelTime), shown after the POSITION label and used as
        /// the progress numerator.
        /// </summary>
        private string timeRelative = "";
        /// <summary>
        /// GetPositionInfo output 1, which the AVTransport standard defines as TrackDuration;
        /// MediaInfo shows it after the DURATION label and uses it as the progress denominator.
        /// </summary>
        private string timeAbsolute = "";
        /// <summary>
        /// Renderer index that UpdateMediaInfo polls; MediaInfo sets it from the current selection
        /// just before each poll, and it stays -1 until a renderer has been selected.
        /// </summary>
        private int currentIndex = -1;

        public UPnPAdmin() {
            this.InitializeComponent();
            this.panel_main.BackColor = SystemColors.Control;
        }

        private void button_close_Click(object sender, EventArgs e) {
            Program.CurrentProject.HideUPnPAdmin();
        }

        private void button_play_Click(object sender, EventArgs e) {
            this.MediaPlay();
            this.refresh_timer.Start();
        }

        /// <summary>
        /// Browses the double-clicked node one level deep. A root node is a server, so it browses
        /// object ID "0", the ContentDirectory root. A deeper node is a container and browses the
        /// ID stored in its ToolTipText. Containers become child nodes, and every other entry
        /// becomes a row in the file list.
        /// </summary>
        private void servers_DoubleClick(object sender, EventArgs e) {
            try {
                if (this.servers.SelectedNode != null) {
                    // Clearing the file list and the node's children first makes a repeated
                    // double-click fetch the contents again instead of adding duplicates.
                    this.files.Items.Clear();
                    this.servers.SelectedNode.Nodes.Clear();
                    object branch = null;
                    int index = 0;
                    if (this.servers.SelectedNode.Parent == null) {
                        // Browse arguments in standard order: ObjectID, BrowseFlag, Filter "*"
                        // (all properties), StartingIndex 0, RequestedCount 0 (which the standard
                        // treats as all), and an empty SortCriteria.
                        branch = new object[] { "0", "BrowseDirectChildren", "*", 0, 0, "" };
                        index = this.servers.Nodes.IndexOf(this.servers.SelectedNode);
                    } else {
                        branch = new object[] { this.servers.SelectedNode.ToolTipText, "BrowseDirectChildren", "*", 0, 0, "" };
                        TreeNode node = this.servers.SelectedNode;
                        // Walking up Level parents reaches the root node; for example, a node at
                        // Level 2 takes two steps. The root's position in the tree equals the
                        // index into Servers because LoadServersAndRenderers added them in the
                        // same order.
                        for (int i = 0; i < this.servers.SelectedNode.Level; i++) {
                            node = node.Parent;
                        }
                        index = this.servers.Nodes.IndexOf(node);
                    }
                    bool found = false;
                    foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Servers[index]).Services) {
                        if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:ContentDirectory")) {
                            try {
                                // The same variable serves as input and, by ref, as output, so
                                // afterwards branch holds the output array, whose element 0 is the
                                // Result XML string.
                                service.InvokeAction("Browse", branch, ref branch);
                                found = true;
                            } catch {
                                MessageBox.Show(RM.GetString("ERROR_LOAD_LIST"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                    if (found) {
                        // Reached only when a Browse call succeeded; if it failed, branch still
                        // holds the input array and element 0 would be the object ID rather than
                        // XML.
                        string xml = (string) ((object[]) branch)[0];
                        XmlDocument doc = new XmlDocument {
                            XmlResolver = null,
                            InnerXml = xml
                        };
                        XmlElement documentElement = doc.DocumentElement;
                        for (int j = 0; j < documentElement.ChildNodes.Count; j++) {
                            // Text of the first child element of the entry; only the container
                            // branch uses it, as the node caption.
                            XmlNode titleNode = documentElement.ChildNodes[j].ChildNodes[0].ChildNodes[0];
                            if (documentElement.ChildNodes[j].Name.StartsWith("container")) {
                                TreeNode containerNode = new TreeNode(titleNode.Value, 0, 0) {
                                    ToolTipText = documentElement.ChildNodes[j].Attributes[0].Value
                                };
                                this.servers.SelectedNode.Nodes.Add(containerNode);
                            } else {
                                string creator = "";
                                string title = "";
                                string size = "";
                                string url = "";
                                string duration = "";
                                // Scans the item's child elements. Title and creator fall back to
                                // "Unknown" when the element has no text, and only the first res
                                // element supplies the URL, duration and size.
                                for (int k = 0; k < documentElement.ChildNodes[j].ChildNodes.Count; k++) {
                                    if (documentElement.ChildNodes[j].ChildNodes[k].Name.Equals("dc:title")) {
                                        try {
                                            title = documentElement.ChildNodes[j].ChildNodes[k].ChildNodes[0].Value;
                                            continue;
                                        } catch {
                                            title = "Unknown";
                                            continue;
                                        }
                                    }
                                    if (documentElement.ChildNodes[j].ChildNodes[k].Name.Equals("dc:creator")) {
                                        try {
                                            creator = documentElement.ChildNodes[j].ChildNodes[k].ChildNodes[0].Value;
                                            continue;
                                        } catch {
                                            creator = "Unknown";
                                            continue;
                                        }
                                    }
                                    // Once url is set, later res elements are skipped, so an item
                                    // with several resources plays its first one.
                                    if (!documentElement.ChildNodes[j].ChildNodes[k].Name.Equals("res") || url.Length != 0) {
                                        continue;
                                    }
                                    url = documentElement.ChildNodes[j].ChildNodes[k].ChildNodes[0].Value;
                                    for (int l = 0; l < documentElement.ChildNodes[j].ChildNodes[k].Attributes.Count; l++) {
                                        if (documentElement.ChildNodes[j].ChildNodes[k].Attributes[l].Name.Equals("duration")) {
                                            try {
                                                // Strips a zero fractional part from the duration
                                                // attribute; for example, "0:03:25.000" becomes
                                                // "0:03:25", while "0:03:25.500" is kept as it is.
                                                duration = documentElement.ChildNodes[j].ChildNodes[k].Attributes[l].Value.Replace(".000", "");
                                                continue;
                                            } catch {
                                                duration = "00:00";
                                                continue;
                                            }
                                        }
                                        if (!documentElement.ChildNodes[j].ChildNodes[k].Attributes[l].Name.Equals("size")) {
                                            continue;
                                        }
                                        try {
                                            // Converts bytes to whole mebibytes by integer
                                            // division by 1,048,576; for example, 5,242,880 gives
                                            // "5 MB" and 1,000,000 gives "0 MB". Text that isn't a
                                            // number gives "0 MB".
                                            size = (long.Parse(documentElement.ChildNodes[j].ChildNodes[k].Attributes[l].Value) / 0x100000) + " MB";
                                        } catch {
                                            size = "0 MB";
                                        }
                                    }
                                }
                                // Columns follow the order of the files ListView headers, and 13
                                // is the icons16 image index used for every file row.
                                ListViewItem item = new ListViewItem(new string[] { title, creator, size, duration }, 13) {
                                    ToolTipText = url
                                };
                                this.files.Items.Add(item);
                            }
                        }
                        // Any failure in this method, including malformed XML or an entry with no
                        // children, goes to the outer catch, which only logs; the tree and list
                        // keep whatever was added so far.
                        this.servers.SelectedNode.Expand();
                    }
                }
            } catch (Exception ex) {
                UPNPLog("Media Pause " + ex.Message);
            }
        }

        /// <summary>
        /// Stop is tried first with its errors ignored, since the renderer may have nothing loaded.
        /// The URI must then be set before Play acts on it.
        /// </summary>
        private void files_DoubleClick(object sender, EventArgs e) {
            try {
                this.MediaStop();
            } catch {
            }
            // MediaLoad sends the selected row's ToolTipText URL, which servers_DoubleClick
            // stored, as the new transport URI.
            this.MediaLoad();
            this.MediaPlay();
            // Starting the timer schedules one status poll 300 ms later, after the renderer has
            // had time to act.
            this.refresh_timer.Start();
        }

        private void button_pause_Click(object sender, EventArgs e) {
            this.MediaPause();
            this.refresh_timer.Start();
        }

        private void button_stop_Click(object sender, EventArgs e) {
            this.MediaStop();
            this.refresh_timer.Start();
        }

        /// <summary>
        /// Fires on each scroll step, so every step starts its own SetVolume call through
        /// MediaVolume.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e) {
            this.MediaVolume(this.volume_bar.Value);
        }

        private void renderers_SelectedIndexChanged(object sender, EventArgs e) {
            this.MediaInfo();
            // With no renderer selected, the transport panel and file list are disabled so that no
            // command can target a missing renderer.
            this.panel_control.Enabled = this.renderers.SelectedItems.Count > 0;
            this.files.Enabled = this.renderers.SelectedItems.Count > 0;
        }

        private void refresh_timer_Tick(object sender, EventArgs e) {
            // Stopping the timer inside its own tick makes it one-shot: each command gives one
            // refresh, and polling does not repeat by itself.
            this.refresh_timer.Stop();
            this.MediaInfo();
        }

        private void media_progress_Click(object sender, EventArgs e) {
            this.refresh_timer.Start();
        }

        /// <summary>
        /// Runs four SOAP queries against the renderer at currentIndex and stores their outputs in
        /// fields for MediaInfo. Each query writes its fields only if a matching service answered
        /// without throwing, so a failed query keeps the values from the previous poll. If several
        /// services match, the last one that answered wins. The outer catch drops every error
        /// silently, including a bad index.
        /// </summary>
        private void UpdateMediaInfo() {
            try {
                int index = this.currentIndex;
                // Element 0 is InstanceID 0 in every AVTransport call; with the ref argument the
                // array is replaced by the output array.
                object args = new object[] { 0 };
                bool found = false;
                foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                    if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:AVTransport")) {
                        try {
                            service.InvokeAction("GetPositionInfo", args, ref args);
                            found = true;
                        } catch {
                        }
                    }
                }
                if (found) {
                    this.timeRelative = ((object[]) args)[4] + "";
                    this.timeAbsolute = ((object[]) args)[1] + "";
                }
                args = new object[] { 0 };
                found = false;
                foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                    if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:AVTransport")) {
                        try {
                            service.InvokeAction("GetTransportInfo", args, ref args);
                            found = true;
                        } catch {
                        }
                    }
                }
                if (found) {
                    this.status1 = ((object[]) args)[0] + "";
                    this.status2 = ((object[]) args)[1] + "";
                }
                args = new object[] { 0 };
                found = false;
                foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                    if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:AVTransport")) {
                        try {
                            service.InvokeAction("GetCurrentTransportActions", args, ref args);
                            found = true;
                        } catch {
                        }
                    }
                }
                if (found) {
                    this.currentActions = (string) ((object[]) args)[0];
                }
                // GetVolume takes InstanceID and Channel; its single output, CurrentVolume, is
                // element 0 of the returned array.
                args = new object[] { 0, "Master" };
                found = false;
                foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                    if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:RenderingControl")) {
                        try {
                            service.InvokeAction("GetVolume", args, ref args);
                            found = true;
                        } catch {
                        }
                    }
                }
                if (found) {
                    this.volume = int.Parse(((object[]) args)[0] + "");
                }
            } catch {
            }
        }

        /// <summary>
        /// Rebuilds both device lists from the shared connection, leaving them empty when it is not
        /// connected. Renderers use image 8 of imageList1, and servers use image 22 of icons16.
        /// </summary>
        private void LoadServersAndRenderers() {
            this.servers.Nodes.Clear();
            this.renderers.Items.Clear();
            if (Program.CurrentProject.UPnPDeviceConnection.Connection.Connected) {
                for (int i = 0; i < Program.CurrentProject.UPnPDeviceConnection.Renderers.Count; i++) {
                    this.renderers.Items.Add(new ListViewItem(((IUPnPDevice) Program.CurrentProject.UPnPDeviceConnection.Renderers[i]).FriendlyName, 8));
                }
                for (int j = 0; j < Program.CurrentProject.UPnPDeviceConnection.Servers.Count; j++) {
                    TreeNode node = new TreeNode(((IUPnPDevice) Program.CurrentProject.UPnPDeviceConnection.Servers[j]).FriendlyName, 22, 22);
                    this.servers.Nodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Sends Play with speed "1" to each AVTransport service of the first selected renderer. A
        /// failed call shows an error box, while a failure while reaching the device goes to
        /// UPNPLog.
        /// </summary>
        private void MediaPlay() {
            try {
                if (this.renderers.SelectedIndices.Count > 0) {
                    int index = this.renderers.SelectedIndices[0];
                    object args = new object[] { 0, "1" };
                    foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                        if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:AVTransport")) {
                            try {
                                service.InvokeAction("Play", args, ref args);
                            } catch {
                                MessageBox.Show(RM.GetString("ERROR_LOAD_LIST"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
            } catch (Exception exception) {
                UPNPLog("Media Play " + exception.Message);
            }
        }

        /// <summary>
        /// Same pattern as MediaPlay, with the Next action and only the InstanceID argument.
        /// </summary>
        private void MediaNext() {
            try {
                if (this.renderers.SelectedIndices.Count > 0) {
                    int index = this.renderers.SelectedIndices[0];
                    object args = new object[] { 0 };
                    foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                        if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:AVTransport")) {
                            try {
                                service.InvokeAction("Next", args, ref args);
                            } catch {
                                MessageBox.Show(RM.GetString("ERROR_LOAD_LIST"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
            } catch (Exception exception) {
                UPNPLog("Media Next " + exception.Message);
            }
        }

        /// <summary>
        /// Sends Stop; files_DoubleClick calls this before loading a new URI and ignores any
        /// exception it raises.
        /// </summary>
        private void MediaStop() {
            try {
                if (this.renderers.SelectedIndices.Count > 0) {
                    int index = this.renderers.SelectedIndices[0];
                    object args = new object[] { 0 };
                    foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                        if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:AVTransport")) {
                            try {
                                service.InvokeAction("Stop", args, ref args);
                            } catch {
                                MessageBox.Show(RM.GetString("ERROR_LOAD_LIST"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
            } catch (Exception exception) {
                UPNPLog("Media Pause " + exception.Message);
            }
        }

        private void MediaPause() {
            try {
                if (this.renderers.SelectedIndices.Count > 0) {
                    int index = this.renderers.SelectedIndices[0];
                    object args = new object[] { 0 };
                    foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                        if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:AVTransport")) {
                            try {
                                service.InvokeAction("Pause", args, ref args);
                            } catch {
                                MessageBox.Show(RM.GetString("ERROR_LOAD_LIST"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
            } catch (Exception exception) {
                UPNPLog("Media Pause " + exception.Message);
            }
        }

        private void MediaVolume(int volume) {
            try {
                if (this.renderers.SelectedIndices.Count > 0) {
                    int index = this.renderers.SelectedIndices[0];
                    // SetVolume arguments: InstanceID, Channel "Master" and the desired level
                    // taken from volume_bar, 0 to 100.
                    object args = new object[] { 0, "Master", volume };
                    foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                        if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:RenderingControl")) {
                            try {
                                // The call runs on a new thread and gets the service and its
                                // arguments packed into one array, because
                                // ParameterizedThreadStart takes a single object. The UI thread
                                // does not wait for the SOAP reply.
                                new Thread(SetVolume).Start(new object[] {service, args});
                            } catch {
                                MessageBox.Show(RM.GetString("ERROR_LOAD_LIST"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
            } catch (Exception exception) {
                UPNPLog("Media Volume " + volume + " - " + exception.Message);
            }
        }

        private void UPNPLog(string p) {
        }

        /// <summary>
        /// Thread body for MediaVolume: element 0 is the RenderingControl service and element 1 is
        /// the argument array, which is also passed as the ref output.
        /// </summary>
        private void SetVolume(object o) {
            try {
                ((UPnPService) ((object[])o)[0]).InvokeAction("SetVolume", ((object[])o)[1], ref ((object[])o)[1]);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Needs both a selected renderer and a selected file; otherwise it does nothing. The
        /// arguments are InstanceID 0, the file URL as CurrentURI, and empty CurrentURIMetaData.
        /// </summary>
        private void MediaLoad() {
            try {
                if ((this.renderers.SelectedIndices.Count > 0) && (this.files.SelectedIndices.Count > 0)) {
                    int index = this.renderers.SelectedIndices[0];
                    object args = new object[] { 0, this.files.SelectedItems[0].ToolTipText, "" };
                    foreach (UPnPService service in (IUPnPServices)((IUPnPDevice)Program.CurrentProject.UPnPDeviceConnection.Renderers[index]).Services) {
                        if (service.ServiceTypeIdentifier.StartsWith("urn:schemas-upnp-org:service:AVTransport")) {
                            try {
                                service.InvokeAction("SetAVTransportURI", args, ref args);
                            } catch {
                                MessageBox.Show(RM.GetString("ERROR_LOAD_LIST"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
            } catch (Exception exception) {
                UPNPLog("Media Load " + exception.Message);
            }
        }

        /// <summary>
        /// Polls the selected renderer, then shows the results. Labels get position and duration
        /// text, the progress bar gets the percentage played, and buttons are enabled from the
        /// allowed actions. The button step runs even with no renderer selected, using the actions
        /// left from the last poll.
        /// </summary>
        private void MediaInfo() {
            try {
                if (this.renderers.SelectedIndices.Count > 0) {
                    this.currentIndex = this.renderers.SelectedIndices[0];
                    this.UpdateMediaInfo();
                    this.label_status.Text = "";
                    Label positionLabel = this.label_status;
                    positionLabel.Text = positionLabel.Text + RM.GetString("POSITION") + ": " + this.timeRelative + "\r\n";
                    Label durationLabel = this.label_status;
                    durationLabel.Text = durationLabel.Text + RM.GetString("DURATION") + ": " + this.timeAbsolute;
                    try {
                        // Both times are read as times of day and converted to seconds; for
                        // example, a duration of "0:04:00" gives 240, a position of "0:01:00"
                        // gives 60, and progress is 25. Text that can't be parsed sets the bar to
                        // 0.
                        DateTime absolute = DateTime.Parse(this.timeAbsolute);
                        DateTime relative = DateTime.Parse(this.timeRelative);
                        int total = ((absolute.Hour * 60) * 60) + (absolute.Minute * 60) + absolute.Second;
                        int position = ((relative.Hour * 60) * 60) + (relative.Minute * 60) + relative.Second;
                        this.media_progress.Value = this.media_progress.Value = (int)((position / ((double)total)) * 100.0);
                    } catch {
                        this.media_progress.Value = 0;
                    }
                    this.label_status2.Text = this.status1 + "\r\n";
                    this.label_status2.Text = this.label_status2.Text + this.status2;
                    // A volume above the bar's Maximum of 100 makes this setter throw, and the
                    // outer catch then skips the button updates below.
                    this.volume_bar.Value = this.volume;
                }
                // Contains is a plain substring test on the action list, such as "Play,Stop,Seek".
                this.button_play.Enabled = this.currentActions.Contains("Play");
                this.button_pause.Enabled = this.currentActions.Contains("Pause");
                this.button_stop.Enabled = this.currentActions.Contains("Stop");
            } catch (Exception exception) {
                UPNPLog("Media Info " + exception.Message);
            }
        }

        /// <summary>
        /// Fills the lists, then selects the first renderer, which raises SelectedIndexChanged and
        /// so triggers the first MediaInfo poll and enables the controls.
        /// </summary>
        public void Start() {
            this.Refresh(null, null);
            if (this.renderers.Items.Count > 0) {
                this.renderers.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Takes event-handler parameters so that it can be attached to an event; it ignores both
        /// arguments.
        /// </summary>
        public void Refresh(object sender, EventArgs e) {
            this.LoadServersAndRenderers();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from the form's resources and attaches the handlers. The refresh timer
        /// is set to 300 ms, volume_bar runs 0 to 100 in steps of 10, and files shows four detail
        /// columns with icons16 images.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UPnPAdmin));
            this.panel_main = new Panel();
            this.files = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader4 = new ColumnHeader();
            this.icons16 = new ImageList(this.components);
            this.panel_control = new Panel();
            this.label_status2 = new Label();
            this.media_progress = new ProgressBar();
            this.label_status = new Label();
            this.volume_bar = new TrackBar();
            this.button_stop = new Button();
            this.button_pause = new Button();
            this.button_play = new Button();
            this.splitter1 = new Splitter();
            this.servers = new TreeView();
            this.renderers = new ListView();
            this.imageList1 = new ImageList(this.components);
            this.panel5 = new Panel();
            this.button_close = new Button();
            this.refresh_timer = new System.Windows.Forms.Timer(this.components);
            this.panel_main.SuspendLayout();
            this.panel_control.SuspendLayout();
            ((ISupportInitialize)(this.volume_bar)).BeginInit();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_main
            // 
            this.panel_main.Controls.Add(this.files);
            this.panel_main.Controls.Add(this.panel_control);
            this.panel_main.Controls.Add(this.splitter1);
            this.panel_main.Controls.Add(this.servers);
            this.panel_main.Controls.Add(this.renderers);
            this.panel_main.Controls.Add(this.panel5);
            resources.ApplyResources(this.panel_main, "panel_main");
            this.panel_main.Name = "panel_main";
            // 
            // files
            // 
            this.files.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2,
                this.columnHeader3,
                this.columnHeader4});
            resources.ApplyResources(this.files, "files");
            this.files.HideSelection = false;
            this.files.Name = "files";
            this.files.SmallImageList = this.icons16;
            this.files.UseCompatibleStateImageBehavior = false;
            this.files.View = View.Details;
            this.files.DoubleClick += new EventHandler(this.files_DoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // icons16
            // 
            this.icons16.ImageStream = ((ImageListStreamer)(resources.GetObject("icons16.ImageStream")));
            this.icons16.TransparentColor = Color.Magenta;
            this.icons16.Images.SetKeyName(0, "");
            this.icons16.Images.SetKeyName(1, "");
            this.icons16.Images.SetKeyName(2, "");
            this.icons16.Images.SetKeyName(3, "");
            this.icons16.Images.SetKeyName(4, "");
            this.icons16.Images.SetKeyName(5, "");
            this.icons16.Images.SetKeyName(6, "");
            this.icons16.Images.SetKeyName(7, "");
            this.icons16.Images.SetKeyName(8, "");
            this.icons16.Images.SetKeyName(9, "");
            this.icons16.Images.SetKeyName(10, "");
            this.icons16.Images.SetKeyName(11, "");
            this.icons16.Images.SetKeyName(12, "");
            this.icons16.Images.SetKeyName(13, "");
            this.icons16.Images.SetKeyName(14, "");
            this.icons16.Images.SetKeyName(15, "");
            this.icons16.Images.SetKeyName(16, "");
            this.icons16.Images.SetKeyName(17, "");
            this.icons16.Images.SetKeyName(18, "");
            this.icons16.Images.SetKeyName(19, "");
            this.icons16.Images.SetKeyName(20, "");
            this.icons16.Images.SetKeyName(21, "");
            this.icons16.Images.SetKeyName(22, "");
            this.icons16.Images.SetKeyName(23, "");
            this.icons16.Images.SetKeyName(24, "");
            this.icons16.Images.SetKeyName(25, "");
            this.icons16.Images.SetKeyName(26, "");
            this.icons16.Images.SetKeyName(27, "");
            this.icons16.Images.SetKeyName(28, "");
            this.icons16.Images.SetKeyName(29, "");
            this.icons16.Images.SetKeyName(30, "");
            this.icons16.Images.SetKeyName(31, "");
            this.icons16.Images.SetKeyName(32, "");
            this.icons16.Images.SetKeyName(33, "");
            this.icons16.Images.SetKeyName(34, "");
            this.icons16.Images.SetKeyName(35, "");
            this.icons16.Images.SetKeyName(36, "");
            this.icons16.Images.SetKeyName(37, "");
            this.icons16.Images.SetKeyName(38, "");
            this.icons16.Images.SetKeyName(39, "");
            this.icons16.Images.SetKeyName(40, "");
            this.icons16.Images.SetKeyName(41, "");
            this.icons16.Images.SetKeyName(42, "");
            this.icons16.Images.SetKeyName(43, "");
            this.icons16.Images.SetKeyName(44, "");
            this.icons16.Images.SetKeyName(45, "");
            this.icons16.Images.SetKeyName(46, "");
            this.icons16.Images.SetKeyName(47, "");
            this.icons16.Images.SetKeyName(48, "");
            this.icons16.Images.SetKeyName(49, "");
            this.icons16.Images.SetKeyName(50, "");
            this.icons16.Images.SetKeyName(51, "");
            this.icons16.Images.SetKeyName(52, "");
            this.icons16.Images.SetKeyName(53, "list.bmp");
            this.icons16.Images.SetKeyName(54, "");
            this.icons16.Images.SetKeyName(55, "");
            this.icons16.Images.SetKeyName(56, "");
            this.icons16.Images.SetKeyName(57, "");
            this.icons16.Images.SetKeyName(58, "");
            this.icons16.Images.SetKeyName(59, "");
            this.icons16.Images.SetKeyName(60, "");
            this.icons16.Images.SetKeyName(61, "");
            this.icons16.Images.SetKeyName(62, "");
            this.icons16.Images.SetKeyName(63, "");
            this.icons16.Images.SetKeyName(64, "");
            this.icons16.Images.SetKeyName(65, "");
            this.icons16.Images.SetKeyName(66, "");
            this.icons16.Images.SetKeyName(67, "");
            this.icons16.Images.SetKeyName(68, "");
            this.icons16.Images.SetKeyName(69, "");
            this.icons16.Images.SetKeyName(70, "");
            this.icons16.Images.SetKeyName(71, "module.bmp");
            this.icons16.Images.SetKeyName(72, "");
            this.icons16.Images.SetKeyName(73, "");
            this.icons16.Images.SetKeyName(74, "");
            this.icons16.Images.SetKeyName(75, "");
            this.icons16.Images.SetKeyName(76, "");
            this.icons16.Images.SetKeyName(77, "");
            this.icons16.Images.SetKeyName(78, "");
            this.icons16.Images.SetKeyName(79, "");
            this.icons16.Images.SetKeyName(80, "");
            this.icons16.Images.SetKeyName(81, "");
            this.icons16.Images.SetKeyName(82, "");
            this.icons16.Images.SetKeyName(83, "");
            this.icons16.Images.SetKeyName(84, "");
            this.icons16.Images.SetKeyName(85, "");
            this.icons16.Images.SetKeyName(86, "");
            this.icons16.Images.SetKeyName(87, "logic.bmp");
            this.icons16.Images.SetKeyName(88, "");
            this.icons16.Images.SetKeyName(89, "");
            this.icons16.Images.SetKeyName(90, "webbrowser.bmp");
            this.icons16.Images.SetKeyName(91, "timeline.bmp");
            this.icons16.Images.SetKeyName(92, "calendar.bmp");
            this.icons16.Images.SetKeyName(93, "ga_1.bmp");
            this.icons16.Images.SetKeyName(94, "ga_2.bmp");
            this.icons16.Images.SetKeyName(95, "ga_3.bmp");
            this.icons16.Images.SetKeyName(96, "chart.bmp");
            this.icons16.Images.SetKeyName(97, "designer.bmp");
            this.icons16.Images.SetKeyName(98, "method.bmp");
            this.icons16.Images.SetKeyName(99, "module.bmp");
            this.icons16.Images.SetKeyName(100, "module.bmp");
            this.icons16.Images.SetKeyName(101, "module.bmp");
            this.icons16.Images.SetKeyName(102, "module.bmp");
            this.icons16.Images.SetKeyName(103, "StumpflMirror.ico");
            this.icons16.Images.SetKeyName(104, "upnp.bmp");
            this.icons16.Images.SetKeyName(105, "rss.bmp");
            // 
            // panel_control
            // 
            this.panel_control.Controls.Add(this.label_status2);
            this.panel_control.Controls.Add(this.media_progress);
            this.panel_control.Controls.Add(this.label_status);
            this.panel_control.Controls.Add(this.volume_bar);
            this.panel_control.Controls.Add(this.button_stop);
            this.panel_control.Controls.Add(this.button_pause);
            this.panel_control.Controls.Add(this.button_play);
            resources.ApplyResources(this.panel_control, "panel_control");
            this.panel_control.Name = "panel_control";
            // 
            // label_status2
            // 
            resources.ApplyResources(this.label_status2, "label_status2");
            this.label_status2.Name = "label_status2";
            // 
            // media_progress
            // 
            resources.ApplyResources(this.media_progress, "media_progress");
            this.media_progress.Name = "media_progress";
            this.media_progress.Click += new EventHandler(this.media_progress_Click);
            // 
            // label_status
            // 
            resources.ApplyResources(this.label_status, "label_status");
            this.label_status.Name = "label_status";
            // 
            // volume_bar
            // 
            this.volume_bar.LargeChange = 10;
            resources.ApplyResources(this.volume_bar, "volume_bar");
            this.volume_bar.Maximum = 100;
            this.volume_bar.Name = "volume_bar";
            this.volume_bar.SmallChange = 10;
            this.volume_bar.TickFrequency = 10;
            this.volume_bar.Scroll += new EventHandler(this.trackBar1_Scroll);
            // 
            // button_stop
            // 
            resources.ApplyResources(this.button_stop, "button_stop");
            this.button_stop.Name = "button_stop";
            this.button_stop.UseVisualStyleBackColor = true;
            this.button_stop.Click += new EventHandler(this.button_stop_Click);
            // 
            // button_pause
            // 
            resources.ApplyResources(this.button_pause, "button_pause");
            this.button_pause.Name = "button_pause";
            this.button_pause.UseVisualStyleBackColor = true;
            this.button_pause.Click += new EventHandler(this.button_pause_Click);
            // 
            // button_play
            // 
            resources.ApplyResources(this.button_play, "button_play");
            this.button_play.Name = "button_play";
            this.button_play.UseVisualStyleBackColor = true;
            this.button_play.Click += new EventHandler(this.button_play_Click);
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // servers
            // 
            resources.ApplyResources(this.servers, "servers");
            this.servers.HideSelection = false;
            this.servers.ImageList = this.icons16;
            this.servers.Name = "servers";
            this.servers.DoubleClick += new EventHandler(this.servers_DoubleClick);
            // 
            // renderers
            // 
            resources.ApplyResources(this.renderers, "renderers");
            this.renderers.HideSelection = false;
            this.renderers.LargeImageList = this.imageList1;
            this.renderers.Name = "renderers";
            this.renderers.UseCompatibleStateImageBehavior = false;
            this.renderers.SelectedIndexChanged += new EventHandler(this.renderers_SelectedIndexChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "tc84.bmp");
            this.imageList1.Images.SetKeyName(1, "tc104.bmp");
            this.imageList1.Images.SetKeyName(2, "wm.bmp");
            this.imageList1.Images.SetKeyName(3, "me77.bmp");
            this.imageList1.Images.SetKeyName(4, "me16.bmp");
            this.imageList1.Images.SetKeyName(5, "pc_.bmp");
            this.imageList1.Images.SetKeyName(6, "pocketpc.bmp");
            this.imageList1.Images.SetKeyName(7, "tcw.bmp");
            this.imageList1.Images.SetKeyName(8, "tv.bmp");
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.button_close);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // button_close
            // 
            resources.ApplyResources(this.button_close, "button_close");
            this.button_close.Name = "button_close";
            this.button_close.UseVisualStyleBackColor = true;
            this.button_close.Click += new EventHandler(this.button_close_Click);
            // 
            // refresh_timer
            // 
            this.refresh_timer.Interval = 300;
            this.refresh_timer.Tick += new EventHandler(this.refresh_timer_Tick);
            // 
            // UPnPAdmin
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel_main);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "UPnPAdmin";
            this.ShowIcon = false;
            this.panel_main.ResumeLayout(false);
            this.panel_control.ResumeLayout(false);
            this.panel_control.PerformLayout();
            ((ISupportInitialize)(this.volume_bar)).EndInit();
            this.panel5.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
