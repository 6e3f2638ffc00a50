namespace priberel.Forms
{
    partial class PropertiesViewControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBack = new System.Windows.Forms.Panel();
            this.btnBack = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabbedPanel1 = new System.Windows.Forms.TabPage();
            this.tabbedPanel2 = new System.Windows.Forms.TabPage();
            this.tabbedPanel4 = new System.Windows.Forms.TabPage();
            this.tabbedPanel5 = new System.Windows.Forms.TabPage();
            this.tabbedPanel7 = new System.Windows.Forms.TabPage();
            this.chkUseAdminPassword = new System.Windows.Forms.CheckBox();
            this.chkUserPowerPointViewer = new System.Windows.Forms.CheckBox();
            this.panelPowerPointPath = new System.Windows.Forms.Panel();
            this.txtPowerPointPath = new System.Windows.Forms.TextBox();
            this.btnSearchPowerPointPath = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.btnTestPowerPoint = new System.Windows.Forms.Button();
            this.chkOverwriteOutlookSettings = new System.Windows.Forms.CheckBox();
            this.labelProfile = new System.Windows.Forms.Label();
            this.txtProfile = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.labelSubfolder = new System.Windows.Forms.Label();
            this.txtSubfolder = new System.Windows.Forms.TextBox();
            this.labelCategories = new System.Windows.Forms.Label();
            this.txtCategories = new System.Windows.Forms.TextBox();
            this.labelLocation = new System.Windows.Forms.Label();
            this.txtLocation = new System.Windows.Forms.TextBox();
            this.btnTestExchangeConnection = new System.Windows.Forms.Button();
            this.pictureBoxExchangeSuccess = new System.Windows.Forms.PictureBox();
            this.labelIdentificationCaption = new System.Windows.Forms.Label();
            this.labelIdentification = new System.Windows.Forms.Label();
            this.labelGroupnameCaption = new System.Windows.Forms.Label();
            this.labelGroupname = new System.Windows.Forms.Label();
            this.chkAutomaticPageJumps = new System.Windows.Forms.CheckBox();
            this.chkTimeSync = new System.Windows.Forms.CheckBox();
            this.chkAutoDelete = new System.Windows.Forms.CheckBox();
            this.numericUpDownDeleteDays = new System.Windows.Forms.NumericUpDown();
            this.label_input_video_mode = new System.Windows.Forms.Label();
            this.input_video_mode = new System.Windows.Forms.ComboBox();
            this.label_input_video_input = new System.Windows.Forms.Label();
            this.input_video_input = new System.Windows.Forms.ComboBox();
            this.label_input_video_port = new System.Windows.Forms.Label();
            this.input_video_port = new System.Windows.Forms.ComboBox();
            this.label_input_audio_input = new System.Windows.Forms.Label();
            this.input_audio_input = new System.Windows.Forms.ComboBox();
            this.label_input_audio_port = new System.Windows.Forms.Label();
            this.input_audio_port = new System.Windows.Forms.ComboBox();
            this.label_input_video_res = new System.Windows.Forms.Label();
            this.input_video_resh = new System.Windows.Forms.NumericUpDown();
            this.input_video_resv = new System.Windows.Forms.NumericUpDown();
            this.label_input_video_framerate = new System.Windows.Forms.Label();
            this.input_video_framerate = new System.Windows.Forms.NumericUpDown();
            this.panelLiveVideo1 = new System.Windows.Forms.Panel();
            this.listBoxChannels = new System.Windows.Forms.ListBox();
            this.btnCreateChannel = new System.Windows.Forms.Button();
            this.panelVideoSettings = new System.Windows.Forms.Panel();
            this.comboLiveVideoType2 = new System.Windows.Forms.ComboBox();
            this.btnDeleteChannel = new System.Windows.Forms.Button();
            this.groupDirectShow = new System.Windows.Forms.GroupBox();
            this.label_comboVideoInput2 = new System.Windows.Forms.Label();
            this.comboVideoInput2 = new System.Windows.Forms.ComboBox();
            this.label_comboVideoPort2 = new System.Windows.Forms.Label();
            this.comboVideoPort2 = new System.Windows.Forms.ComboBox();
            this.label_comboVideoFormat2 = new System.Windows.Forms.Label();
            this.comboVideoFormat2 = new System.Windows.Forms.ComboBox();
            this.label_numLiveChannel = new System.Windows.Forms.Label();
            this.numLiveChannel = new System.Windows.Forms.NumericUpDown();
            this.label_numResolutionH2 = new System.Windows.Forms.Label();
            this.numResolutionH2 = new System.Windows.Forms.NumericUpDown();
            this.numResolutionV2 = new System.Windows.Forms.NumericUpDown();
            this.label_numFramerate2 = new System.Windows.Forms.Label();
            this.numFramerate2 = new System.Windows.Forms.NumericUpDown();
            this.label_comboAudioInput2 = new System.Windows.Forms.Label();
            this.comboAudioInput2 = new System.Windows.Forms.ComboBox();
            this.label_comboAudioPort2 = new System.Windows.Forms.Label();
            this.comboAudioPort2 = new System.Windows.Forms.ComboBox();
            this.groupDVB = new System.Windows.Forms.GroupBox();
            this.label_comboDVBType2 = new System.Windows.Forms.Label();
            this.comboDVBType2 = new System.Windows.Forms.ComboBox();
            this.label_numFrequency2 = new System.Windows.Forms.Label();
            this.numFrequency2 = new System.Windows.Forms.NumericUpDown();
            this.label_numProgram2 = new System.Windows.Forms.Label();
            this.numProgram2 = new System.Windows.Forms.NumericUpDown();
            this.panelSymbolRate2 = new System.Windows.Forms.Panel();
            this.label_numSymbolRate2 = new System.Windows.Forms.Label();
            this.numSymbolRate2 = new System.Windows.Forms.NumericUpDown();
            this.panelBandWidth2 = new System.Windows.Forms.Panel();
            this.label_comboBandWidth2 = new System.Windows.Forms.Label();
            this.comboBandWidth2 = new System.Windows.Forms.ComboBox();
            this.panelLiveVideo2 = new System.Windows.Forms.Panel();
            this.labelDVBStatus = new System.Windows.Forms.Label();
            this.panelBack.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabbedPanel1.SuspendLayout();
            this.tabbedPanel2.SuspendLayout();
            this.tabbedPanel4.SuspendLayout();
            this.tabbedPanel5.SuspendLayout();
            this.tabbedPanel7.SuspendLayout();
            this.panelPowerPointPath.SuspendLayout();
            this.panelLiveVideo1.SuspendLayout();
            this.panelVideoSettings.SuspendLayout();
            this.groupDirectShow.SuspendLayout();
            this.groupDVB.SuspendLayout();
            this.panelSymbolRate2.SuspendLayout();
            this.panelBandWidth2.SuspendLayout();
            this.panelLiveVideo2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExchangeSuccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDeleteDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.input_video_resh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.input_video_resv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.input_video_framerate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLiveChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResolutionH2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResolutionV2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFramerate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFrequency2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numProgram2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSymbolRate2)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBack
            // 
            this.panelBack.Controls.Add(this.btnBack);
            this.panelBack.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBack.Size = new System.Drawing.Size(640, 40);
            this.panelBack.Name = "panelBack";
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(8, 6);
            this.btnBack.Size = new System.Drawing.Size(90, 28);
            this.btnBack.Text = "Back";
            this.btnBack.ForeColor = System.Drawing.Color.Black;
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabbedPanel1);
            this.tabControl1.Controls.Add(this.tabbedPanel2);
            this.tabControl1.Controls.Add(this.tabbedPanel4);
            this.tabControl1.Controls.Add(this.tabbedPanel5);
            this.tabControl1.Controls.Add(this.tabbedPanel7);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            // 
            // tabbedPanel1
            // 
            this.tabbedPanel1.Controls.Add(this.chkUseAdminPassword);
            this.tabbedPanel1.Controls.Add(this.chkUserPowerPointViewer);
            this.tabbedPanel1.Controls.Add(this.panelPowerPointPath);
            this.tabbedPanel1.Controls.Add(this.btnTestPowerPoint);
            this.tabbedPanel1.Text = "General";
            this.tabbedPanel1.UseVisualStyleBackColor = true;
            this.tabbedPanel1.Name = "tabbedPanel1";
            // 
            // tabbedPanel2
            // 
            this.tabbedPanel2.Controls.Add(this.chkOverwriteOutlookSettings);
            this.tabbedPanel2.Controls.Add(this.labelProfile);
            this.tabbedPanel2.Controls.Add(this.txtProfile);
            this.tabbedPanel2.Controls.Add(this.labelPassword);
            this.tabbedPanel2.Controls.Add(this.txtPassword);
            this.tabbedPanel2.Controls.Add(this.labelSubfolder);
            this.tabbedPanel2.Controls.Add(this.txtSubfolder);
            this.tabbedPanel2.Controls.Add(this.labelCategories);
            this.tabbedPanel2.Controls.Add(this.txtCategories);
            this.tabbedPanel2.Controls.Add(this.labelLocation);
            this.tabbedPanel2.Controls.Add(this.txtLocation);
            this.tabbedPanel2.Controls.Add(this.btnTestExchangeConnection);
            this.tabbedPanel2.Controls.Add(this.pictureBoxExchangeSuccess);
            this.tabbedPanel2.Text = "Exchange";
            this.tabbedPanel2.UseVisualStyleBackColor = true;
            this.tabbedPanel2.Name = "tabbedPanel2";
            // 
            // tabbedPanel4
            // 
            this.tabbedPanel4.Controls.Add(this.labelIdentificationCaption);
            this.tabbedPanel4.Controls.Add(this.labelIdentification);
            this.tabbedPanel4.Controls.Add(this.labelGroupnameCaption);
            this.tabbedPanel4.Controls.Add(this.labelGroupname);
            this.tabbedPanel4.Controls.Add(this.chkAutomaticPageJumps);
            this.tabbedPanel4.Controls.Add(this.chkTimeSync);
            this.tabbedPanel4.Controls.Add(this.chkAutoDelete);
            this.tabbedPanel4.Controls.Add(this.numericUpDownDeleteDays);
            this.tabbedPanel4.Text = "Digital Signage";
            this.tabbedPanel4.UseVisualStyleBackColor = true;
            this.tabbedPanel4.Name = "tabbedPanel4";
            this.tabbedPanel4.VisibleChanged += new System.EventHandler(this.tabbedPanel4_VisibleChanged);
            // 
            // tabbedPanel5
            // 
            this.tabbedPanel5.Controls.Add(this.label_input_video_mode);
            this.tabbedPanel5.Controls.Add(this.input_video_mode);
            this.tabbedPanel5.Controls.Add(this.label_input_video_input);
            this.tabbedPanel5.Controls.Add(this.input_video_input);
            this.tabbedPanel5.Controls.Add(this.label_input_video_port);
            this.tabbedPanel5.Controls.Add(this.input_video_port);
            this.tabbedPanel5.Controls.Add(this.label_input_audio_input);
            this.tabbedPanel5.Controls.Add(this.input_audio_input);
            this.tabbedPanel5.Controls.Add(this.label_input_audio_port);
            this.tabbedPanel5.Controls.Add(this.input_audio_port);
            this.tabbedPanel5.Controls.Add(this.label_input_video_res);
            this.tabbedPanel5.Controls.Add(this.input_video_resh);
            this.tabbedPanel5.Controls.Add(this.input_video_resv);
            this.tabbedPanel5.Controls.Add(this.label_input_video_framerate);
            this.tabbedPanel5.Controls.Add(this.input_video_framerate);
            this.tabbedPanel5.Controls.Add(this.panelLiveVideo1);
            this.tabbedPanel5.Text = "Live video";
            this.tabbedPanel5.UseVisualStyleBackColor = true;
            this.tabbedPanel5.Name = "tabbedPanel5";
            this.tabbedPanel5.VisibleChanged += new System.EventHandler(this.tabbedPanel5_VisibleChanged);
            // 
            // tabbedPanel7
            // 
            this.tabbedPanel7.Controls.Add(this.listBoxChannels);
            this.tabbedPanel7.Controls.Add(this.btnCreateChannel);
            this.tabbedPanel7.Controls.Add(this.panelVideoSettings);
            this.tabbedPanel7.Text = "Live video channels";
            this.tabbedPanel7.UseVisualStyleBackColor = true;
            this.tabbedPanel7.Name = "tabbedPanel7";
            this.tabbedPanel7.VisibleChanged += new System.EventHandler(this.tabbedPanel7_VisibleChanged);
            // 
            // chkUseAdminPassword
            // 
            this.chkUseAdminPassword.Location = new System.Drawing.Point(12, 12);
            this.chkUseAdminPassword.AutoSize = true;
            this.chkUseAdminPassword.AutoCheck = false;
            this.chkUseAdminPassword.Text = "Protect the settings with an admin password";
            this.chkUseAdminPassword.Name = "chkUseAdminPassword";
            this.chkUseAdminPassword.Click += new System.EventHandler(this.chkUseAdminPassword_Click);
            // 
            // chkUserPowerPointViewer
            // 
            this.chkUserPowerPointViewer.Location = new System.Drawing.Point(12, 45);
            this.chkUserPowerPointViewer.AutoSize = true;
            this.chkUserPowerPointViewer.Text = "Start PowerPoint as a separate program";
            this.chkUserPowerPointViewer.Name = "chkUserPowerPointViewer";
            this.chkUserPowerPointViewer.Click += new System.EventHandler(this.chkUserPowerPointViewer_Click);
            // 
            // panelPowerPointPath
            // 
            this.panelPowerPointPath.Controls.Add(this.txtPowerPointPath);
            this.panelPowerPointPath.Controls.Add(this.btnSearchPowerPointPath);
            this.panelPowerPointPath.Controls.Add(this.linkLabel1);
            this.panelPowerPointPath.Location = new System.Drawing.Point(12, 70);
            this.panelPowerPointPath.Size = new System.Drawing.Size(560, 56);
            this.panelPowerPointPath.Name = "panelPowerPointPath";
            // 
            // txtPowerPointPath
            // 
            this.txtPowerPointPath.Location = new System.Drawing.Point(0, 4);
            this.txtPowerPointPath.Size = new System.Drawing.Size(440, 20);
            this.txtPowerPointPath.Name = "txtPowerPointPath";
            this.txtPowerPointPath.TextChanged += new System.EventHandler(this.txtPowerPointPath_TextChanged);
            // 
            // btnSearchPowerPointPath
            // 
            this.btnSearchPowerPointPath.Location = new System.Drawing.Point(448, 2);
            this.btnSearchPowerPointPath.Size = new System.Drawing.Size(32, 23);
            this.btnSearchPowerPointPath.Text = "...";
            this.btnSearchPowerPointPath.Name = "btnSearchPowerPointPath";
            this.btnSearchPowerPointPath.Click += new System.EventHandler(this.btnSearchPowerPointPath_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(0, 32);
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Text = "Download the PowerPoint Viewer";
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // btnTestPowerPoint
            // 
            this.btnTestPowerPoint.Location = new System.Drawing.Point(12, 135);
            this.btnTestPowerPoint.Size = new System.Drawing.Size(140, 25);
            this.btnTestPowerPoint.Text = "Test PowerPoint";
            this.btnTestPowerPoint.Name = "btnTestPowerPoint";
            this.btnTestPowerPoint.Click += new System.EventHandler(this.btnTestPowerPoint_Click);
            // 
            // chkOverwriteOutlookSettings
            // 
            this.chkOverwriteOutlookSettings.Location = new System.Drawing.Point(12, 12);
            this.chkOverwriteOutlookSettings.AutoSize = true;
            this.chkOverwriteOutlookSettings.Text = "Overwrite the Outlook settings of the project";
            this.chkOverwriteOutlookSettings.Name = "chkOverwriteOutlookSettings";
            this.chkOverwriteOutlookSettings.CheckedChanged += new System.EventHandler(this.chkOverwriteOutlookSettings_CheckedChanged);
            // 
            // labelProfile
            // 
            this.labelProfile.Location = new System.Drawing.Point(12, 48);
            this.labelProfile.AutoSize = true;
            this.labelProfile.Text = "Profile:";
            this.labelProfile.Name = "labelProfile";
            // 
            // txtProfile
            // 
            this.txtProfile.Location = new System.Drawing.Point(130, 45);
            this.txtProfile.Size = new System.Drawing.Size(300, 20);
            this.txtProfile.Name = "txtProfile";
            this.txtProfile.TextChanged += new System.EventHandler(this.exchangeSettings_Changed);
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(12, 78);
            this.labelPassword.AutoSize = true;
            this.labelPassword.Text = "Password:";
            this.labelPassword.Name = "labelPassword";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(130, 75);
            this.txtPassword.Size = new System.Drawing.Size(300, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.exchangeSettings_Changed);
            // 
            // labelSubfolder
            // 
            this.labelSubfolder.Location = new System.Drawing.Point(12, 108);
            this.labelSubfolder.AutoSize = true;
            this.labelSubfolder.Text = "Subfolder:";
            this.labelSubfolder.Name = "labelSubfolder";
            // 
            // txtSubfolder
            // 
            this.txtSubfolder.Location = new System.Drawing.Point(130, 105);
            this.txtSubfolder.Size = new System.Drawing.Size(300, 20);
            this.txtSubfolder.Name = "txtSubfolder";
            this.txtSubfolder.TextChanged += new System.EventHandler(this.exchangeSettings_Changed);
            // 
            // labelCategories
            // 
            this.labelCategories.Location = new System.Drawing.Point(12, 138);
            this.labelCategories.AutoSize = true;
            this.labelCategories.Text = "Categories:";
            this.labelCategories.Name = "labelCategories";
            // 
            // txtCategories
            // 
            this.txtCategories.Location = new System.Drawing.Point(130, 135);
            this.txtCategories.Size = new System.Drawing.Size(300, 20);
            this.txtCategories.Name = "txtCategories";
            this.txtCategories.TextChanged += new System.EventHandler(this.exchangeSettings_Changed);
            // 
            // labelLocation
            // 
            this.labelLocation.Location = new System.Drawing.Point(12, 168);
            this.labelLocation.AutoSize = true;
            this.labelLocation.Text = "Location:";
            this.labelLocation.Name = "labelLocation";
            // 
            // txtLocation
            // 
            this.txtLocation.Location = new System.Drawing.Point(130, 165);
            this.txtLocation.Size = new System.Drawing.Size(300, 20);
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.TextChanged += new System.EventHandler(this.exchangeSettings_Changed);
            // 
            // btnTestExchangeConnection
            // 
            this.btnTestExchangeConnection.Location = new System.Drawing.Point(130, 200);
            this.btnTestExchangeConnection.Size = new System.Drawing.Size(120, 25);
            this.btnTestExchangeConnection.Text = "Test connection";
            this.btnTestExchangeConnection.Name = "btnTestExchangeConnection";
            this.btnTestExchangeConnection.Click += new System.EventHandler(this.btnTestExchangeConnection_Click);
            // 
            // pictureBoxExchangeSuccess
            // 
            this.pictureBoxExchangeSuccess.Location = new System.Drawing.Point(260, 200);
            this.pictureBoxExchangeSuccess.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxExchangeSuccess.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxExchangeSuccess.InitialImage = global::priberel.Properties.Resources.check;
            this.pictureBoxExchangeSuccess.ErrorImage = global::priberel.Properties.Resources.delete2;
            this.pictureBoxExchangeSuccess.TabStop = false;
            this.pictureBoxExchangeSuccess.Name = "pictureBoxExchangeSuccess";
            // 
            // labelIdentificationCaption
            // 
            this.labelIdentificationCaption.Location = new System.Drawing.Point(12, 15);
            this.labelIdentificationCaption.AutoSize = true;
            this.labelIdentificationCaption.Text = "Display:";
            this.labelIdentificationCaption.Name = "labelIdentificationCaption";
            // 
            // labelIdentification
            // 
            this.labelIdentification.Location = new System.Drawing.Point(130, 15);
            this.labelIdentification.AutoSize = true;
            this.labelIdentification.Name = "labelIdentification";
            // 
            // labelGroupnameCaption
            // 
            this.labelGroupnameCaption.Location = new System.Drawing.Point(12, 40);
            this.labelGroupnameCaption.AutoSize = true;
            this.labelGroupnameCaption.Text = "Display group:";
            this.labelGroupnameCaption.Name = "labelGroupnameCaption";
            // 
            // labelGroupname
            // 
            this.labelGroupname.Location = new System.Drawing.Point(130, 40);
            this.labelGroupname.AutoSize = true;
            this.labelGroupname.Name = "labelGroupname";
            // 
            // chkAutomaticPageJumps
            // 
            this.chkAutomaticPageJumps.Location = new System.Drawing.Point(12, 75);
            this.chkAutomaticPageJumps.AutoSize = true;
            this.chkAutomaticPageJumps.Text = "Automatic page jumps";
            this.chkAutomaticPageJumps.Name = "chkAutomaticPageJumps";
            this.chkAutomaticPageJumps.CheckedChanged += new System.EventHandler(this.chkAutomaticPageJumps_CheckedChanged);
            // 
            // chkTimeSync
            // 
            this.chkTimeSync.Location = new System.Drawing.Point(12, 100);
            this.chkTimeSync.AutoSize = true;
            this.chkTimeSync.Text = "Synchronize the time with the database server";
            this.chkTimeSync.Name = "chkTimeSync";
            this.chkTimeSync.CheckedChanged += new System.EventHandler(this.chkTimeSync_CheckedChanged);
            // 
            // chkAutoDelete
            // 
            this.chkAutoDelete.Location = new System.Drawing.Point(12, 125);
            this.chkAutoDelete.AutoSize = true;
            this.chkAutoDelete.Text = "Delete media files not used for days:";
            this.chkAutoDelete.Name = "chkAutoDelete";
            this.chkAutoDelete.CheckedChanged += new System.EventHandler(this.chkAutoDelete_CheckedChanged);
            // 
            // numericUpDownDeleteDays
            // 
            this.numericUpDownDeleteDays.Location = new System.Drawing.Point(300, 124);
            this.numericUpDownDeleteDays.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownDeleteDays.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDeleteDays.Maximum = new decimal(new int[] { 3650, 0, 0, 0 });
            this.numericUpDownDeleteDays.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDeleteDays.Name = "numericUpDownDeleteDays";
            this.numericUpDownDeleteDays.ValueChanged += new System.EventHandler(this.numericUpDownDeleteDays_ValueChanged);
            // 
            // label_input_video_mode
            // 
            this.label_input_video_mode.Location = new System.Drawing.Point(12, 15);
            this.label_input_video_mode.AutoSize = true;
            this.label_input_video_mode.Text = "Video standard:";
            this.label_input_video_mode.Name = "label_input_video_mode";
            // 
            // input_video_mode
            // 
            this.input_video_mode.Location = new System.Drawing.Point(110, 12);
            this.input_video_mode.Size = new System.Drawing.Size(180, 21);
            this.input_video_mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.input_video_mode.Name = "input_video_mode";
            this.input_video_mode.SelectedIndexChanged += new System.EventHandler(this.input_video_mode_SelectedIndexChanged);
            // 
            // label_input_video_input
            // 
            this.label_input_video_input.Location = new System.Drawing.Point(12, 43);
            this.label_input_video_input.AutoSize = true;
            this.label_input_video_input.Text = "Video device:";
            this.label_input_video_input.Name = "label_input_video_input";
            // 
            // input_video_input
            // 
            this.input_video_input.Location = new System.Drawing.Point(110, 40);
            this.input_video_input.Size = new System.Drawing.Size(180, 21);
            this.input_video_input.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.input_video_input.Name = "input_video_input";
            this.input_video_input.SelectedIndexChanged += new System.EventHandler(this.input_video_mode_SelectedIndexChanged);
            // 
            // label_input_video_port
            // 
            this.label_input_video_port.Location = new System.Drawing.Point(12, 71);
            this.label_input_video_port.AutoSize = true;
            this.label_input_video_port.Text = "Video input:";
            this.label_input_video_port.Name = "label_input_video_port";
            // 
            // input_video_port
            // 
            this.input_video_port.Location = new System.Drawing.Point(110, 68);
            this.input_video_port.Size = new System.Drawing.Size(180, 21);
            this.input_video_port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.input_video_port.Name = "input_video_port";
            // 
            // label_input_audio_input
            // 
            this.label_input_audio_input.Location = new System.Drawing.Point(12, 99);
            this.label_input_audio_input.AutoSize = true;
            this.label_input_audio_input.Text = "Audio device:";
            this.label_input_audio_input.Name = "label_input_audio_input";
            // 
            // input_audio_input
            // 
            this.input_audio_input.Location = new System.Drawing.Point(110, 96);
            this.input_audio_input.Size = new System.Drawing.Size(180, 21);
            this.input_audio_input.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.input_audio_input.Name = "input_audio_input";
            this.input_audio_input.SelectedIndexChanged += new System.EventHandler(this.input_video_mode_SelectedIndexChanged);
            // 
            // label_input_audio_port
            // 
            this.label_input_audio_port.Location = new System.Drawing.Point(12, 127);
            this.label_input_audio_port.AutoSize = true;
            this.label_input_audio_port.Text = "Audio input:";
            this.label_input_audio_port.Name = "label_input_audio_port";
            // 
            // input_audio_port
            // 
            this.input_audio_port.Location = new System.Drawing.Point(110, 124);
            this.input_audio_port.Size = new System.Drawing.Size(180, 21);
            this.input_audio_port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.input_audio_port.Name = "input_audio_port";
            // 
            // label_input_video_res
            // 
            this.label_input_video_res.Location = new System.Drawing.Point(12, 155);
            this.label_input_video_res.AutoSize = true;
            this.label_input_video_res.Text = "Resolution:";
            this.label_input_video_res.Name = "label_input_video_res";
            // 
            // input_video_resh
            // 
            this.input_video_resh.Location = new System.Drawing.Point(110, 152);
            this.input_video_resh.Size = new System.Drawing.Size(70, 20);
            this.input_video_resh.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.input_video_resh.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
            this.input_video_resh.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.input_video_resh.Name = "input_video_resh";
            this.input_video_resh.ValueChanged += new System.EventHandler(this.frame1_Changed);
            // 
            // input_video_resv
            // 
            this.input_video_resv.Location = new System.Drawing.Point(190, 152);
            this.input_video_resv.Size = new System.Drawing.Size(70, 20);
            this.input_video_resv.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.input_video_resv.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
            this.input_video_resv.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.input_video_resv.Name = "input_video_resv";
            this.input_video_resv.ValueChanged += new System.EventHandler(this.frame1_Changed);
            // 
            // label_input_video_framerate
            // 
            this.label_input_video_framerate.Location = new System.Drawing.Point(12, 183);
            this.label_input_video_framerate.AutoSize = true;
            this.label_input_video_framerate.Text = "Frame rate:";
            this.label_input_video_framerate.Name = "label_input_video_framerate";
            // 
            // input_video_framerate
            // 
            this.input_video_framerate.Location = new System.Drawing.Point(110, 180);
            this.input_video_framerate.Size = new System.Drawing.Size(70, 20);
            this.input_video_framerate.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.input_video_framerate.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.input_video_framerate.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.input_video_framerate.Name = "input_video_framerate";
            this.input_video_framerate.ValueChanged += new System.EventHandler(this.frame1_Changed);
            // 
            // panelLiveVideo1
            // 
            this.panelLiveVideo1.Location = new System.Drawing.Point(310, 12);
            this.panelLiveVideo1.Size = new System.Drawing.Size(260, 200);
            this.panelLiveVideo1.BackColor = System.Drawing.Color.Black;
            this.panelLiveVideo1.Name = "panelLiveVideo1";
            // 
            // listBoxChannels
            // 
            this.listBoxChannels.Location = new System.Drawing.Point(12, 12);
            this.listBoxChannels.Size = new System.Drawing.Size(120, 200);
            this.listBoxChannels.Name = "listBoxChannels";
            this.listBoxChannels.SelectedIndexChanged += new System.EventHandler(this.listBoxChannels_SelectedIndexChanged);
            // 
            // btnCreateChannel
            // 
            this.btnCreateChannel.Location = new System.Drawing.Point(140, 12);
            this.btnCreateChannel.Size = new System.Drawing.Size(120, 25);
            this.btnCreateChannel.Text = "Create channel";
            this.btnCreateChannel.Visible = false;
            this.btnCreateChannel.Name = "btnCreateChannel";
            this.btnCreateChannel.Click += new System.EventHandler(this.btnCreateChannel_Click);
            // 
            // panelVideoSettings
            // 
            this.panelVideoSettings.Controls.Add(this.comboLiveVideoType2);
            this.panelVideoSettings.Controls.Add(this.btnDeleteChannel);
            this.panelVideoSettings.Controls.Add(this.groupDirectShow);
            this.panelVideoSettings.Controls.Add(this.groupDVB);
            this.panelVideoSettings.Controls.Add(this.panelLiveVideo2);
            this.panelVideoSettings.Location = new System.Drawing.Point(140, 12);
            this.panelVideoSettings.Size = new System.Drawing.Size(460, 330);
            this.panelVideoSettings.Visible = false;
            this.panelVideoSettings.Name = "panelVideoSettings";
            // 
            // comboLiveVideoType2
            // 
            this.comboLiveVideoType2.Location = new System.Drawing.Point(0, 0);
            this.comboLiveVideoType2.Size = new System.Drawing.Size(120, 21);
            this.comboLiveVideoType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLiveVideoType2.Items.AddRange(new object[] { "Analog", "DVB" });
            this.comboLiveVideoType2.Name = "comboLiveVideoType2";
            this.comboLiveVideoType2.SelectedIndexChanged += new System.EventHandler(this.comboLiveVideoType2_SelectedIndexChanged);
            // 
            // btnDeleteChannel
            // 
            this.btnDeleteChannel.Location = new System.Drawing.Point(130, 0);
            this.btnDeleteChannel.Size = new System.Drawing.Size(120, 23);
            this.btnDeleteChannel.Text = "Delete channel";
            this.btnDeleteChannel.Name = "btnDeleteChannel";
            this.btnDeleteChannel.Click += new System.EventHandler(this.btnDeleteChannel_Click);
            // 
            // groupDirectShow
            // 
            this.groupDirectShow.Controls.Add(this.label_comboVideoInput2);
            this.groupDirectShow.Controls.Add(this.comboVideoInput2);
            this.groupDirectShow.Controls.Add(this.label_comboVideoPort2);
            this.groupDirectShow.Controls.Add(this.comboVideoPort2);
            this.groupDirectShow.Controls.Add(this.label_comboVideoFormat2);
            this.groupDirectShow.Controls.Add(this.comboVideoFormat2);
            this.groupDirectShow.Controls.Add(this.label_numLiveChannel);
            this.groupDirectShow.Controls.Add(this.numLiveChannel);
            this.groupDirectShow.Controls.Add(this.label_numResolutionH2);
            this.groupDirectShow.Controls.Add(this.numResolutionH2);
            this.groupDirectShow.Controls.Add(this.numResolutionV2);
            this.groupDirectShow.Controls.Add(this.label_numFramerate2);
            this.groupDirectShow.Controls.Add(this.numFramerate2);
            this.groupDirectShow.Controls.Add(this.label_comboAudioInput2);
            this.groupDirectShow.Controls.Add(this.comboAudioInput2);
            this.groupDirectShow.Controls.Add(this.label_comboAudioPort2);
            this.groupDirectShow.Controls.Add(this.comboAudioPort2);
            this.groupDirectShow.Location = new System.Drawing.Point(0, 30);
            this.groupDirectShow.Size = new System.Drawing.Size(255, 290);
            this.groupDirectShow.Text = "Analog";
            this.groupDirectShow.Name = "groupDirectShow";
            // 
            // label_comboVideoInput2
            // 
            this.label_comboVideoInput2.Location = new System.Drawing.Point(8, 23);
            this.label_comboVideoInput2.AutoSize = true;
            this.label_comboVideoInput2.Text = "Video device:";
            this.label_comboVideoInput2.Name = "label_comboVideoInput2";
            // 
            // comboVideoInput2
            // 
            this.comboVideoInput2.Location = new System.Drawing.Point(95, 20);
            this.comboVideoInput2.Size = new System.Drawing.Size(150, 21);
            this.comboVideoInput2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVideoInput2.Name = "comboVideoInput2";
            this.comboVideoInput2.SelectedIndexChanged += new System.EventHandler(this.comboVideoInput2_SelectedIndexChanged);
            // 
            // label_comboVideoPort2
            // 
            this.label_comboVideoPort2.Location = new System.Drawing.Point(8, 53);
            this.label_comboVideoPort2.AutoSize = true;
            this.label_comboVideoPort2.Text = "Video input:";
            this.label_comboVideoPort2.Name = "label_comboVideoPort2";
            // 
            // comboVideoPort2
            // 
            this.comboVideoPort2.Location = new System.Drawing.Point(95, 50);
            this.comboVideoPort2.Size = new System.Drawing.Size(150, 21);
            this.comboVideoPort2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVideoPort2.Name = "comboVideoPort2";
            this.comboVideoPort2.SelectedIndexChanged += new System.EventHandler(this.comboVideoPort2_SelectedIndexChanged);
            // 
            // label_comboVideoFormat2
            // 
            this.label_comboVideoFormat2.Location = new System.Drawing.Point(8, 83);
            this.label_comboVideoFormat2.AutoSize = true;
            this.label_comboVideoFormat2.Text = "Video standard:";
            this.label_comboVideoFormat2.Name = "label_comboVideoFormat2";
            // 
            // comboVideoFormat2
            // 
            this.comboVideoFormat2.Location = new System.Drawing.Point(95, 80);
            this.comboVideoFormat2.Size = new System.Drawing.Size(150, 21);
            this.comboVideoFormat2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVideoFormat2.Name = "comboVideoFormat2";
            this.comboVideoFormat2.SelectedIndexChanged += new System.EventHandler(this.comboVideoFormat2_SelectedIndexChanged);
            // 
            // label_numLiveChannel
            // 
            this.label_numLiveChannel.Location = new System.Drawing.Point(8, 113);
            this.label_numLiveChannel.AutoSize = true;
            this.label_numLiveChannel.Text = "TV channel:";
            this.label_numLiveChannel.Name = "label_numLiveChannel";
            // 
            // numLiveChannel
            // 
            this.numLiveChannel.Location = new System.Drawing.Point(95, 110);
            this.numLiveChannel.Size = new System.Drawing.Size(70, 20);
            this.numLiveChannel.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numLiveChannel.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numLiveChannel.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.numLiveChannel.Name = "numLiveChannel";
            this.numLiveChannel.ValueChanged += new System.EventHandler(this.numLiveChannel_ValueChanged);
            // 
            // label_numResolutionH2
            // 
            this.label_numResolutionH2.Location = new System.Drawing.Point(8, 143);
            this.label_numResolutionH2.AutoSize = true;
            this.label_numResolutionH2.Text = "Resolution:";
            this.label_numResolutionH2.Name = "label_numResolutionH2";
            // 
            // numResolutionH2
            // 
            this.numResolutionH2.Location = new System.Drawing.Point(95, 140);
            this.numResolutionH2.Size = new System.Drawing.Size(70, 20);
            this.numResolutionH2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numResolutionH2.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
            this.numResolutionH2.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numResolutionH2.Name = "numResolutionH2";
            this.numResolutionH2.ValueChanged += new System.EventHandler(this.frame2_Changed);
            // 
            // numResolutionV2
            // 
            this.numResolutionV2.Location = new System.Drawing.Point(175, 140);
            this.numResolutionV2.Size = new System.Drawing.Size(70, 20);
            this.numResolutionV2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numResolutionV2.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
            this.numResolutionV2.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numResolutionV2.Name = "numResolutionV2";
            this.numResolutionV2.ValueChanged += new System.EventHandler(this.frame2_Changed);
            // 
            // label_numFramerate2
            // 
            this.label_numFramerate2.Location = new System.Drawing.Point(8, 173);
            this.label_numFramerate2.AutoSize = true;
            this.label_numFramerate2.Text = "Frame rate:";
            this.label_numFramerate2.Name = "label_numFramerate2";
            // 
            // numFramerate2
            // 
            this.numFramerate2.Location = new System.Drawing.Point(95, 170);
            this.numFramerate2.Size = new System.Drawing.Size(70, 20);
            this.numFramerate2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numFramerate2.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numFramerate2.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numFramerate2.Name = "numFramerate2";
            this.numFramerate2.ValueChanged += new System.EventHandler(this.frame2_Changed);
            // 
            // label_comboAudioInput2
            // 
            this.label_comboAudioInput2.Location = new System.Drawing.Point(8, 203);
            this.label_comboAudioInput2.AutoSize = true;
            this.label_comboAudioInput2.Text = "Audio device:";
            this.label_comboAudioInput2.Name = "label_comboAudioInput2";
            // 
            // comboAudioInput2
            // 
            this.comboAudioInput2.Location = new System.Drawing.Point(95, 200);
            this.comboAudioInput2.Size = new System.Drawing.Size(150, 21);
            this.comboAudioInput2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAudioInput2.Name = "comboAudioInput2";
            this.comboAudioInput2.SelectedIndexChanged += new System.EventHandler(this.comboAudioInput2_SelectedIndexChanged);
            // 
            // label_comboAudioPort2
            // 
            this.label_comboAudioPort2.Location = new System.Drawing.Point(8, 233);
            this.label_comboAudioPort2.AutoSize = true;
            this.label_comboAudioPort2.Text = "Audio input:";
            this.label_comboAudioPort2.Name = "label_comboAudioPort2";
            // 
            // comboAudioPort2
            // 
            this.comboAudioPort2.Location = new System.Drawing.Point(95, 230);
            this.comboAudioPort2.Size = new System.Drawing.Size(150, 21);
            this.comboAudioPort2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAudioPort2.Name = "comboAudioPort2";
            this.comboAudioPort2.SelectedIndexChanged += new System.EventHandler(this.comboAudioPort2_SelectedIndexChanged);
            // 
            // groupDVB
            // 
            this.groupDVB.Controls.Add(this.label_comboDVBType2);
            this.groupDVB.Controls.Add(this.comboDVBType2);
            this.groupDVB.Controls.Add(this.label_numFrequency2);
            this.groupDVB.Controls.Add(this.numFrequency2);
            this.groupDVB.Controls.Add(this.label_numProgram2);
            this.groupDVB.Controls.Add(this.numProgram2);
            this.groupDVB.Controls.Add(this.panelSymbolRate2);
            this.groupDVB.Controls.Add(this.panelBandWidth2);
            this.groupDVB.Location = new System.Drawing.Point(0, 30);
            this.groupDVB.Size = new System.Drawing.Size(255, 290);
            this.groupDVB.Text = "DVB";
            this.groupDVB.Name = "groupDVB";
            // 
            // label_comboDVBType2
            // 
            this.label_comboDVBType2.Location = new System.Drawing.Point(8, 23);
            this.label_comboDVBType2.AutoSize = true;
            this.label_comboDVBType2.Text = "Type:";
            this.label_comboDVBType2.Name = "label_comboDVBType2";
            // 
            // comboDVBType2
            // 
            this.comboDVBType2.Location = new System.Drawing.Point(95, 20);
            this.comboDVBType2.Size = new System.Drawing.Size(150, 21);
            this.comboDVBType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDVBType2.Items.AddRange(new object[] { "DVB-S", "DVB-C", "DVB-T" });
            this.comboDVBType2.Name = "comboDVBType2";
            this.comboDVBType2.SelectedIndexChanged += new System.EventHandler(this.comboDVBType2_SelectedIndexChanged);
            // 
            // label_numFrequency2
            // 
            this.label_numFrequency2.Location = new System.Drawing.Point(8, 53);
            this.label_numFrequency2.AutoSize = true;
            this.label_numFrequency2.Text = "Frequency (kHz):";
            this.label_numFrequency2.Name = "label_numFrequency2";
            // 
            // numFrequency2
            // 
            this.numFrequency2.Location = new System.Drawing.Point(95, 50);
            this.numFrequency2.Size = new System.Drawing.Size(100, 20);
            this.numFrequency2.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numFrequency2.Maximum = new decimal(new int[] { 2000000, 0, 0, 0 });
            this.numFrequency2.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.numFrequency2.Name = "numFrequency2";
            this.numFrequency2.ValueChanged += new System.EventHandler(this.numFrequency2_ValueChanged);
            // 
            // label_numProgram2
            // 
            this.label_numProgram2.Location = new System.Drawing.Point(8, 83);
            this.label_numProgram2.AutoSize = true;
            this.label_numProgram2.Text = "Program:";
            this.label_numProgram2.Name = "label_numProgram2";
            // 
            // numProgram2
            // 
            this.numProgram2.Location = new System.Drawing.Point(95, 80);
            this.numProgram2.Size = new System.Drawing.Size(100, 20);
            this.numProgram2.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numProgram2.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numProgram2.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.numProgram2.Name = "numProgram2";
            this.numProgram2.ValueChanged += new System.EventHandler(this.numProgram2_ValueChanged);
            // 
            // panelSymbolRate2
            // 
            this.panelSymbolRate2.Controls.Add(this.label_numSymbolRate2);
            this.panelSymbolRate2.Controls.Add(this.numSymbolRate2);
            this.panelSymbolRate2.Location = new System.Drawing.Point(0, 108);
            this.panelSymbolRate2.Size = new System.Drawing.Size(250, 28);
            this.panelSymbolRate2.Name = "panelSymbolRate2";
            // 
            // label_numSymbolRate2
            // 
            this.label_numSymbolRate2.Location = new System.Drawing.Point(8, 5);
            this.label_numSymbolRate2.AutoSize = true;
            this.label_numSymbolRate2.Text = "Symbol rate:";
            this.label_numSymbolRate2.Name = "label_numSymbolRate2";
            // 
            // numSymbolRate2
            // 
            this.numSymbolRate2.Location = new System.Drawing.Point(95, 2);
            this.numSymbolRate2.Size = new System.Drawing.Size(100, 20);
            this.numSymbolRate2.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numSymbolRate2.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numSymbolRate2.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.numSymbolRate2.Name = "numSymbolRate2";
            this.numSymbolRate2.ValueChanged += new System.EventHandler(this.numSymbolRate2_ValueChanged);
            // 
            // panelBandWidth2
            // 
            this.panelBandWidth2.Controls.Add(this.label_comboBandWidth2);
            this.panelBandWidth2.Controls.Add(this.comboBandWidth2);
            this.panelBandWidth2.Location = new System.Drawing.Point(0, 108);
            this.panelBandWidth2.Size = new System.Drawing.Size(250, 28);
            this.panelBandWidth2.Name = "panelBandWidth2";
            // 
            // label_comboBandWidth2
            // 
            this.label_comboBandWidth2.Location = new System.Drawing.Point(8, 5);
            this.label_comboBandWidth2.AutoSize = true;
            this.label_comboBandWidth2.Text = "Bandwidth (MHz):";
            this.label_comboBandWidth2.Name = "label_comboBandWidth2";
            // 
            // comboBandWidth2
            // 
            this.comboBandWidth2.Location = new System.Drawing.Point(95, 2);
            this.comboBandWidth2.Size = new System.Drawing.Size(100, 21);
            this.comboBandWidth2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBandWidth2.Items.AddRange(new object[] { "Auto", 6, 7, 8 });
            this.comboBandWidth2.Name = "comboBandWidth2";
            this.comboBandWidth2.SelectedIndexChanged += new System.EventHandler(this.comboBandWidth2_SelectedIndexChanged);
            // 
            // panelLiveVideo2
            // 
            this.panelLiveVideo2.Controls.Add(this.labelDVBStatus);
            this.panelLiveVideo2.Location = new System.Drawing.Point(265, 30);
            this.panelLiveVideo2.Size = new System.Drawing.Size(190, 150);
            this.panelLiveVideo2.BackColor = System.Drawing.Color.Black;
            this.panelLiveVideo2.Name = "panelLiveVideo2";
            // 
            // labelDVBStatus
            // 
            this.labelDVBStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDVBStatus.ForeColor = System.Drawing.Color.White;
            this.labelDVBStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelDVBStatus.Name = "labelDVBStatus";
            // 
            // PropertiesViewControl
            // 
            this.Controls.Add(this.panelBack);
            this.Controls.Add(this.tabControl1);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            this.Icon = global::priberel.Properties.Resources.preferences1;
            this.MinimumSize = new System.Drawing.Size(620, 460);
            this.Name = "PropertiesViewControl";
            this.Size = new System.Drawing.Size(640, 480);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExchangeSuccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDeleteDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.input_video_resh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.input_video_resv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.input_video_framerate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLiveChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResolutionH2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numResolutionV2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFramerate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFrequency2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numProgram2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSymbolRate2)).EndInit();
            this.panelLiveVideo2.ResumeLayout(false);
            this.panelLiveVideo2.PerformLayout();
            this.panelBandWidth2.ResumeLayout(false);
            this.panelBandWidth2.PerformLayout();
            this.panelSymbolRate2.ResumeLayout(false);
            this.panelSymbolRate2.PerformLayout();
            this.groupDVB.ResumeLayout(false);
            this.groupDVB.PerformLayout();
            this.groupDirectShow.ResumeLayout(false);
            this.groupDirectShow.PerformLayout();
            this.panelVideoSettings.ResumeLayout(false);
            this.panelVideoSettings.PerformLayout();
            this.panelLiveVideo1.ResumeLayout(false);
            this.panelLiveVideo1.PerformLayout();
            this.panelPowerPointPath.ResumeLayout(false);
            this.panelPowerPointPath.PerformLayout();
            this.tabbedPanel7.ResumeLayout(false);
            this.tabbedPanel7.PerformLayout();
            this.tabbedPanel5.ResumeLayout(false);
            this.tabbedPanel5.PerformLayout();
            this.tabbedPanel4.ResumeLayout(false);
            this.tabbedPanel4.PerformLayout();
            this.tabbedPanel2.ResumeLayout(false);
            this.tabbedPanel2.PerformLayout();
            this.tabbedPanel1.ResumeLayout(false);
            this.tabbedPanel1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabControl1.PerformLayout();
            this.panelBack.ResumeLayout(false);
            this.panelBack.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBack;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabbedPanel1;
        private System.Windows.Forms.TabPage tabbedPanel2;
        private System.Windows.Forms.TabPage tabbedPanel4;
        private System.Windows.Forms.TabPage tabbedPanel5;
        private System.Windows.Forms.TabPage tabbedPanel7;
        private System.Windows.Forms.CheckBox chkUseAdminPassword;
        private System.Windows.Forms.CheckBox chkUserPowerPointViewer;
        private System.Windows.Forms.Panel panelPowerPointPath;
        private System.Windows.Forms.TextBox txtPowerPointPath;
        private System.Windows.Forms.Button btnSearchPowerPointPath;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Button btnTestPowerPoint;
        private System.Windows.Forms.CheckBox chkOverwriteOutlookSettings;
        private System.Windows.Forms.Label labelProfile;
        private System.Windows.Forms.TextBox txtProfile;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label labelSubfolder;
        private System.Windows.Forms.TextBox txtSubfolder;
        private System.Windows.Forms.Label labelCategories;
        private System.Windows.Forms.TextBox txtCategories;
        private System.Windows.Forms.Label labelLocation;
        private System.Windows.Forms.TextBox txtLocation;
        private System.Windows.Forms.Button btnTestExchangeConnection;
        private System.Windows.Forms.PictureBox pictureBoxExchangeSuccess;
        private System.Windows.Forms.Label labelIdentificationCaption;
        private System.Windows.Forms.Label labelIdentification;
        private System.Windows.Forms.Label labelGroupnameCaption;
        private System.Windows.Forms.Label labelGroupname;
        private System.Windows.Forms.CheckBox chkAutomaticPageJumps;
        private System.Windows.Forms.CheckBox chkTimeSync;
        private System.Windows.Forms.CheckBox chkAutoDelete;
        private System.Windows.Forms.NumericUpDown numericUpDownDeleteDays;
        private System.Windows.Forms.Label label_input_video_mode;
        private System.Windows.Forms.ComboBox input_video_mode;
        private System.Windows.Forms.Label label_input_video_input;
        private System.Windows.Forms.ComboBox input_video_input;
        private System.Windows.Forms.Label label_input_video_port;
        private System.Windows.Forms.ComboBox input_video_port;
        private System.Windows.Forms.Label label_input_audio_input;
        private System.Windows.Forms.ComboBox input_audio_input;
        private System.Windows.Forms.Label label_input_audio_port;
        private System.Windows.Forms.ComboBox input_audio_port;
        private System.Windows.Forms.Label label_input_video_res;
        private System.Windows.Forms.NumericUpDown input_video_resh;
        private System.Windows.Forms.NumericUpDown input_video_resv;
        private System.Windows.Forms.Label label_input_video_framerate;
        private System.Windows.Forms.NumericUpDown input_video_framerate;
        private System.Windows.Forms.Panel panelLiveVideo1;
        private System.Windows.Forms.ListBox listBoxChannels;
        private System.Windows.Forms.Button btnCreateChannel;
        private System.Windows.Forms.Panel panelVideoSettings;
        private System.Windows.Forms.ComboBox comboLiveVideoType2;
        private System.Windows.Forms.Button btnDeleteChannel;
        private System.Windows.Forms.GroupBox groupDirectShow;
        private System.Windows.Forms.Label label_comboVideoInput2;
        private System.Windows.Forms.ComboBox comboVideoInput2;
        private System.Windows.Forms.Label label_comboVideoPort2;
        private System.Windows.Forms.ComboBox comboVideoPort2;
        private System.Windows.Forms.Label label_comboVideoFormat2;
        private System.Windows.Forms.ComboBox comboVideoFormat2;
        private System.Windows.Forms.Label label_numLiveChannel;
        private System.Windows.Forms.NumericUpDown numLiveChannel;
        private System.Windows.Forms.Label label_numResolutionH2;
        private System.Windows.Forms.NumericUpDown numResolutionH2;
        private System.Windows.Forms.NumericUpDown numResolutionV2;
        private System.Windows.Forms.Label label_numFramerate2;
        private System.Windows.Forms.NumericUpDown numFramerate2;
        private System.Windows.Forms.Label label_comboAudioInput2;
        private System.Windows.Forms.ComboBox comboAudioInput2;
        private System.Windows.Forms.Label label_comboAudioPort2;
        private System.Windows.Forms.ComboBox comboAudioPort2;
        private System.Windows.Forms.GroupBox groupDVB;
        private System.Windows.Forms.Label label_comboDVBType2;
        private System.Windows.Forms.ComboBox comboDVBType2;
        private System.Windows.Forms.Label label_numFrequency2;
        private System.Windows.Forms.NumericUpDown numFrequency2;
        private System.Windows.Forms.Label label_numProgram2;
        private System.Windows.Forms.NumericUpDown numProgram2;
        private System.Windows.Forms.Panel panelSymbolRate2;
        private System.Windows.Forms.Label label_numSymbolRate2;
        private System.Windows.Forms.NumericUpDown numSymbolRate2;
        private System.Windows.Forms.Panel panelBandWidth2;
        private System.Windows.Forms.Label label_comboBandWidth2;
        private System.Windows.Forms.ComboBox comboBandWidth2;
        private System.Windows.Forms.Panel panelLiveVideo2;
        private System.Windows.Forms.Label labelDVBStatus;
    }
}
