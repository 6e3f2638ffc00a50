namespace priberel.DigitalSignage.Controls
{
    partial class DSTabSystem
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSTabSystem));
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblStatusDBServer = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.radioSharedFolder = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.radioFTP = new System.Windows.Forms.RadioButton();
            this.txtSharedFolderPath = new System.Windows.Forms.TextBox();
            this.btnChangedSharedFolderPath = new System.Windows.Forms.Button();
            this.btnChangeFTPSettings = new System.Windows.Forms.Button();
            this.txtFTPServername = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numFadeDurationInMs = new System.Windows.Forms.NumericUpDown();
            this.numPageDurationInSeconds = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.btnLoadBackup = new System.Windows.Forms.Button();
            this.btnLoadLogfile = new System.Windows.Forms.Button();
            this.btnCreateBackup = new System.Windows.Forms.Button();
            this.btnDBReset = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnTestFTPSettings = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.btnResetTransferTable = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFadeDurationInMs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPageDurationInSeconds)).BeginInit();
            this.SuspendLayout();
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // lblStatusDBServer
            // 
            resources.ApplyResources(this.lblStatusDBServer, "lblStatusDBServer");
            this.lblStatusDBServer.Name = "lblStatusDBServer";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // radioSharedFolder
            // 
            this.radioSharedFolder.AutoCheck = false;
            resources.ApplyResources(this.radioSharedFolder, "radioSharedFolder");
            this.radioSharedFolder.Checked = true;
            this.radioSharedFolder.Name = "radioSharedFolder";
            this.radioSharedFolder.TabStop = true;
            this.radioSharedFolder.UseVisualStyleBackColor = true;
            this.radioSharedFolder.Click += new System.EventHandler(this.radioSharedFolder_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioFTP
            // 
            this.radioFTP.AutoCheck = false;
            resources.ApplyResources(this.radioFTP, "radioFTP");
            this.radioFTP.Name = "radioFTP";
            this.radioFTP.UseVisualStyleBackColor = true;
            this.radioFTP.Click += new System.EventHandler(this.radioFTP_Click);
            // 
            // txtSharedFolderPath
            // 
            resources.ApplyResources(this.txtSharedFolderPath, "txtSharedFolderPath");
            this.txtSharedFolderPath.Name = "txtSharedFolderPath";
            this.txtSharedFolderPath.ReadOnly = true;
            // 
            // btnChangedSharedFolderPath
            // 
            resources.ApplyResources(this.btnChangedSharedFolderPath, "btnChangedSharedFolderPath");
            this.btnChangedSharedFolderPath.Name = "btnChangedSharedFolderPath";
            this.btnChangedSharedFolderPath.UseVisualStyleBackColor = true;
            this.btnChangedSharedFolderPath.Click += new System.EventHandler(this.btnChangedSharedFolderPath_Click);
            // 
            // btnChangeFTPSettings
            // 
            resources.ApplyResources(this.btnChangeFTPSettings, "btnChangeFTPSettings");
            this.btnChangeFTPSettings.Name = "btnChangeFTPSettings";
            this.btnChangeFTPSettings.UseVisualStyleBackColor = true;
            this.btnChangeFTPSettings.Click += new System.EventHandler(this.btnChangeFTPSettings_Click);
            // 
            // txtFTPServername
            // 
            resources.ApplyResources(this.txtFTPServername, "txtFTPServername");
            this.txtFTPServername.Name = "txtFTPServername";
            this.txtFTPServername.ReadOnly = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.numFadeDurationInMs);
            this.groupBox1.Controls.Add(this.numPageDurationInSeconds);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numFadeDurationInMs
            // 
            resources.ApplyResources(this.numFadeDurationInMs, "numFadeDurationInMs");
            this.numFadeDurationInMs.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numFadeDurationInMs.Maximum = new decimal(new int[] {
            15000,
            0,
            0,
            0});
            this.numFadeDurationInMs.Name = "numFadeDurationInMs";
            this.numFadeDurationInMs.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.numFadeDurationInMs.ValueChanged += new System.EventHandler(this.numFadeDurationInMs_ValueChanged);
            // 
            // numPageDurationInSeconds
            // 
            this.numPageDurationInSeconds.DecimalPlaces = 1;
            this.numPageDurationInSeconds.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            resources.ApplyResources(this.numPageDurationInSeconds, "numPageDurationInSeconds");
            this.numPageDurationInSeconds.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.numPageDurationInSeconds.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numPageDurationInSeconds.Name = "numPageDurationInSeconds";
            this.numPageDurationInSeconds.Value = new decimal(new int[] {
            105,
            0,
            0,
            65536});
            this.numPageDurationInSeconds.ValueChanged += new System.EventHandler(this.numPageDurationInSeconds_ValueChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnLoadBackup
            // 
            this.btnLoadBackup.Image = global::priberel.Properties.Resources.data_into;
            resources.ApplyResources(this.btnLoadBackup, "btnLoadBackup");
            this.btnLoadBackup.Name = "btnLoadBackup";
            this.btnLoadBackup.UseVisualStyleBackColor = true;
            this.btnLoadBackup.Click += new System.EventHandler(this.btnLoadBackup_Click);
            // 
            // btnLoadLogfile
            // 
            this.btnLoadLogfile.Image = global::priberel.Properties.Resources.data_scroll;
            resources.ApplyResources(this.btnLoadLogfile, "btnLoadLogfile");
            this.btnLoadLogfile.Name = "btnLoadLogfile";
            this.btnLoadLogfile.UseVisualStyleBackColor = true;
            this.btnLoadLogfile.Click += new System.EventHandler(this.btnLoadLogfile_Click);
            // 
            // btnCreateBackup
            // 
            this.btnCreateBackup.Image = global::priberel.Properties.Resources.data_floppy_disk;
            resources.ApplyResources(this.btnCreateBackup, "btnCreateBackup");
            this.btnCreateBackup.Name = "btnCreateBackup";
            this.btnCreateBackup.UseVisualStyleBackColor = true;
            this.btnCreateBackup.Click += new System.EventHandler(this.btnCreateBackup_Click);
            // 
            // btnDBReset
            // 
            this.btnDBReset.Image = global::priberel.Properties.Resources.data_new;
            resources.ApplyResources(this.btnDBReset, "btnDBReset");
            this.btnDBReset.Name = "btnDBReset";
            this.btnDBReset.UseVisualStyleBackColor = true;
            this.btnDBReset.Click += new System.EventHandler(this.btnDBReset_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.CheckFileExists = false;
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // btnTestFTPSettings
            // 
            resources.ApplyResources(this.btnTestFTPSettings, "btnTestFTPSettings");
            this.btnTestFTPSettings.Name = "btnTestFTPSettings";
            this.btnTestFTPSettings.UseVisualStyleBackColor = true;
            this.btnTestFTPSettings.Click += new System.EventHandler(this.btnTestFTPSettings_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // btnResetTransferTable
            // 
            resources.ApplyResources(this.btnResetTransferTable, "btnResetTransferTable");
            this.btnResetTransferTable.Image = global::priberel.Properties.Resources.data_new;
            this.btnResetTransferTable.Name = "btnResetTransferTable";
            this.btnResetTransferTable.UseVisualStyleBackColor = true;
            this.btnResetTransferTable.Click += new System.EventHandler(this.btnResetTransferTable_Click);
            // 
            // DSTabSystem
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label9);
            this.Controls.Add(this.btnResetTransferTable);
            this.Controls.Add(this.btnTestFTPSettings);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnLoadBackup);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txtFTPServername);
            this.Controls.Add(this.btnChangeFTPSettings);
            this.Controls.Add(this.btnChangedSharedFolderPath);
            this.Controls.Add(this.txtSharedFolderPath);
            this.Controls.Add(this.radioFTP);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioSharedFolder);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.lblStatusDBServer);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnLoadLogfile);
            this.Controls.Add(this.btnCreateBackup);
            this.Controls.Add(this.btnDBReset);
            this.Name = "DSTabSystem";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFadeDurationInMs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPageDurationInSeconds)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lblStatusDBServer;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnLoadLogfile;
        private System.Windows.Forms.Button btnCreateBackup;
        private System.Windows.Forms.Button btnDBReset;
        private System.Windows.Forms.RadioButton radioSharedFolder;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioFTP;
        private System.Windows.Forms.TextBox txtSharedFolderPath;
        private System.Windows.Forms.Button btnChangedSharedFolderPath;
        private System.Windows.Forms.Button btnChangeFTPSettings;
        private System.Windows.Forms.TextBox txtFTPServername;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numFadeDurationInMs;
        private System.Windows.Forms.NumericUpDown numPageDurationInSeconds;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnLoadBackup;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button btnTestFTPSettings;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button btnResetTransferTable;
    }
}
