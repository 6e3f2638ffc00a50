using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SharedLibrary;

namespace priberel.Forms
{
	partial class InformationViewControl
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InformationViewControl));
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnBack = new System.Windows.Forms.Button();
			this.labelBack = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label15 = new System.Windows.Forms.Label();
			this.txtButtonCode = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnActivation = new System.Windows.Forms.PictureBox();
			this.btnDongle = new System.Windows.Forms.PictureBox();
			this.panelHardwareActivation = new System.Windows.Forms.Panel();
			this.btnSaveActivationCodes = new System.Windows.Forms.Button();
			this.btnStartLicenseManager = new System.Windows.Forms.Button();
			this.txtUnlockCodeJukebox = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.txtUnlockCode = new System.Windows.Forms.TextBox();
			this.txtHardwareID = new System.Windows.Forms.TextBox();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.kopierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.label12 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.panelDongle = new System.Windows.Forms.Panel();
			this.btnSaveDongleCodes = new System.Windows.Forms.Button();
			this.txtUnlockDongleCodeJukebox = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.txtUnlockDongleCode = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.txtDongleSerialNumber = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.labelDongleStatus = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.labelLicenseInfo = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelRAMUsage = new System.Windows.Forms.Label();
			this.labelDeviceName = new System.Windows.Forms.Label();
			this.labelConnected = new System.Windows.Forms.Label();
			this.labelMACAddress = new System.Windows.Forms.Label();
			this.labelIPAddress = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.btnAbout = new System.Windows.Forms.PictureBox();
			this.labelAbout = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.btnUpdate = new System.Windows.Forms.Button();
			this.labelAvailableVersion = new System.Windows.Forms.Label();
			this.labelCurrentVersion = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnActivation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnDongle)).BeginInit();
			this.panelHardwareActivation.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.panelDongle.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnAbout)).BeginInit();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.btnBack);
			this.panel1.Controls.Add(this.labelBack);
			this.panel1.Name = "panel1";
			// 
			// btnBack
			// 
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.ForeColor = System.Drawing.Color.White;
			this.btnBack.Image = global::priberel.Properties.Resources.arrow_left_green;
			this.btnBack.Name = "btnBack";
			this.btnBack.UseVisualStyleBackColor = false;
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// labelBack
			// 
			resources.ApplyResources(this.labelBack, "labelBack");
			this.labelBack.Name = "labelBack";
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.label15);
			this.groupBox3.Controls.Add(this.txtButtonCode);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.ForeColor = System.Drawing.Color.White;
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// txtButtonCode
			// 
			this.txtButtonCode.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.txtButtonCode, "txtButtonCode");
			this.txtButtonCode.ForeColor = System.Drawing.Color.Black;
			this.txtButtonCode.Name = "txtButtonCode";
			this.txtButtonCode.ReadOnly = true;
			this.txtButtonCode.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.labelButtonCode_PreviewKeyDown);
			this.txtButtonCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtButtonCode_KeyPress);
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			this.label10.Click += new System.EventHandler(this.label10_Click);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.btnActivation);
			this.groupBox2.Controls.Add(this.btnDongle);
			this.groupBox2.Controls.Add(this.panelHardwareActivation);
			this.groupBox2.Controls.Add(this.panelDongle);
			this.groupBox2.Controls.Add(this.labelLicenseInfo);
			this.groupBox2.ForeColor = System.Drawing.Color.White;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			this.label8.Click += new System.EventHandler(this.btnActivation_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label2.Click += new System.EventHandler(this.btnDongle_Click);
			// 
			// btnActivation
			// 
			resources.ApplyResources(this.btnActivation, "btnActivation");
			this.btnActivation.Image = global::priberel.Properties.Resources.bullet_ball_glass_grey;
			this.btnActivation.Name = "btnActivation";
			this.btnActivation.TabStop = false;
			this.btnActivation.Click += new System.EventHandler(this.btnActivation_Click);
			// 
			// btnDongle
			// 
			resources.ApplyResources(this.btnDongle, "btnDongle");
			this.btnDongle.Image = global::priberel.Properties.Resources.bullet_ball_glass_grey;
			this.btnDongle.Name = "btnDongle";
			this.btnDongle.TabStop = false;
			this.btnDongle.Click += new System.EventHandler(this.btnDongle_Click);
			// 
			// panelHardwareActivation
			// 
			this.panelHardwareActivation.Controls.Add(this.btnSaveActivationCodes);
			this.panelHardwareActivation.Controls.Add(this.btnStartLicenseManager);
			this.panelHardwareActivation.Controls.Add(this.txtUnlockCodeJukebox);
			this.panelHardwareActivation.Controls.Add(this.label13);
			this.panelHardwareActivation.Controls.Add(this.txtUnlockCode);
			this.panelHardwareActivation.Controls.Add(this.txtHardwareID);
			this.panelHardwareActivation.Controls.Add(this.label12);
			this.panelHardwareActivation.Controls.Add(this.label14);
			resources.ApplyResources(this.panelHardwareActivation, "panelHardwareActivation");
			this.panelHardwareActivation.Name = "panelHardwareActivation";
			// 
			// btnSaveActivationCodes
			// 
			this.btnSaveActivationCodes.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.btnSaveActivationCodes, "btnSaveActivationCodes");
			this.btnSaveActivationCodes.Name = "btnSaveActivationCodes";
			this.btnSaveActivationCodes.UseVisualStyleBackColor = false;
			this.btnSaveActivationCodes.Click += new System.EventHandler(this.btnSaveActivationCodes_Click);
			// 
			// btnStartLicenseManager
			// 
			this.btnStartLicenseManager.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.btnStartLicenseManager, "btnStartLicenseManager");
			this.btnStartLicenseManager.Name = "btnStartLicenseManager";
			this.btnStartLicenseManager.UseVisualStyleBackColor = false;
			this.btnStartLicenseManager.Click += new System.EventHandler(this.btnStartLicenseManager_Click);
			// 
			// txtUnlockCodeJukebox
			// 
			resources.ApplyResources(this.txtUnlockCodeJukebox, "txtUnlockCodeJukebox");
			this.txtUnlockCodeJukebox.Name = "txtUnlockCodeJukebox";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// txtUnlockCode
			// 
			resources.ApplyResources(this.txtUnlockCode, "txtUnlockCode");
			this.txtUnlockCode.Name = "txtUnlockCode";
			// 
			// txtHardwareID
			// 
			this.txtHardwareID.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.txtHardwareID.ContextMenuStrip = this.contextMenuStrip1;
			resources.ApplyResources(this.txtHardwareID, "txtHardwareID");
			this.txtHardwareID.Name = "txtHardwareID";
			this.txtHardwareID.ReadOnly = true;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.kopierenToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			// 
			// kopierenToolStripMenuItem
			// 
			this.kopierenToolStripMenuItem.Image = global::priberel.Properties.Resources.copy1;
			this.kopierenToolStripMenuItem.Name = "kopierenToolStripMenuItem";
			resources.ApplyResources(this.kopierenToolStripMenuItem, "kopierenToolStripMenuItem");
			this.kopierenToolStripMenuItem.Click += new System.EventHandler(this.kopierenToolStripMenuItem_Click);
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// panelDongle
			// 
			this.panelDongle.Controls.Add(this.btnSaveDongleCodes);
			this.panelDongle.Controls.Add(this.txtUnlockDongleCodeJukebox);
			this.panelDongle.Controls.Add(this.label16);
			this.panelDongle.Controls.Add(this.txtUnlockDongleCode);
			this.panelDongle.Controls.Add(this.label18);
			this.panelDongle.Controls.Add(this.txtDongleSerialNumber);
			this.panelDongle.Controls.Add(this.label11);
			this.panelDongle.Controls.Add(this.labelDongleStatus);
			this.panelDongle.Controls.Add(this.label9);
			resources.ApplyResources(this.panelDongle, "panelDongle");
			this.panelDongle.Name = "panelDongle";
			// 
			// btnSaveDongleCodes
			// 
			this.btnSaveDongleCodes.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.btnSaveDongleCodes, "btnSaveDongleCodes");
			this.btnSaveDongleCodes.Name = "btnSaveDongleCodes";
			this.btnSaveDongleCodes.UseVisualStyleBackColor = false;
			this.btnSaveDongleCodes.Click += new System.EventHandler(this.btnSaveDongleCodes_Click);
			// 
			// txtUnlockDongleCodeJukebox
			// 
			resources.ApplyResources(this.txtUnlockDongleCodeJukebox, "txtUnlockDongleCodeJukebox");
			this.txtUnlockDongleCodeJukebox.Name = "txtUnlockDongleCodeJukebox";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// txtUnlockDongleCode
			// 
			resources.ApplyResources(this.txtUnlockDongleCode, "txtUnlockDongleCode");
			this.txtUnlockDongleCode.Name = "txtUnlockDongleCode";
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// txtDongleSerialNumber
			// 
			this.txtDongleSerialNumber.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.txtDongleSerialNumber.ContextMenuStrip = this.contextMenuStrip1;
			resources.ApplyResources(this.txtDongleSerialNumber, "txtDongleSerialNumber");
			this.txtDongleSerialNumber.Name = "txtDongleSerialNumber";
			this.txtDongleSerialNumber.ReadOnly = true;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// labelDongleStatus
			// 
			resources.ApplyResources(this.labelDongleStatus, "labelDongleStatus");
			this.labelDongleStatus.Name = "labelDongleStatus";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// labelLicenseInfo
			// 
			resources.ApplyResources(this.labelLicenseInfo, "labelLicenseInfo");
			this.labelLicenseInfo.Name = "labelLicenseInfo";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.labelRAMUsage);
			this.groupBox1.Controls.Add(this.labelDeviceName);
			this.groupBox1.Controls.Add(this.labelConnected);
			this.groupBox1.Controls.Add(this.labelMACAddress);
			this.groupBox1.Controls.Add(this.labelIPAddress);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// labelRAMUsage
			// 
			resources.ApplyResources(this.labelRAMUsage, "labelRAMUsage");
			this.labelRAMUsage.Name = "labelRAMUsage";
			// 
			// labelDeviceName
			// 
			resources.ApplyResources(this.labelDeviceName, "labelDeviceName");
			this.labelDeviceName.Name = "labelDeviceName";
			// 
			// labelConnected
			// 
			resources.ApplyResources(this.labelConnected, "labelConnected");
			this.labelConnected.Name = "labelConnected";
			// 
			// labelMACAddress
			// 
			resources.ApplyResources(this.labelMACAddress, "labelMACAddress");
			this.labelMACAddress.Name = "labelMACAddress";
			// 
			// labelIPAddress
			// 
			resources.ApplyResources(this.labelIPAddress, "labelIPAddress");
			this.labelIPAddress.Name = "labelIPAddress";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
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
			// groupBox4
			// 
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Controls.Add(this.btnAbout);
			this.groupBox4.Controls.Add(this.labelAbout);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// btnAbout
			// 
			this.btnAbout.Image = global::priberel.Properties.Resources.help;
			resources.ApplyResources(this.btnAbout, "btnAbout");
			this.btnAbout.Name = "btnAbout";
			this.btnAbout.TabStop = false;
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			// 
			// labelAbout
			// 
			resources.ApplyResources(this.labelAbout, "labelAbout");
			this.labelAbout.Name = "labelAbout";
			this.labelAbout.Click += new System.EventHandler(this.btnAbout_Click);
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.btnUpdate);
			this.groupBox5.Controls.Add(this.labelAvailableVersion);
			this.groupBox5.Controls.Add(this.labelCurrentVersion);
			this.groupBox5.Controls.Add(this.label19);
			this.groupBox5.Controls.Add(this.label17);
			this.groupBox5.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// btnUpdate
			// 
			this.btnUpdate.ForeColor = System.Drawing.Color.White;
			this.btnUpdate.Image = global::priberel.Properties.Resources.refresh;
			resources.ApplyResources(this.btnUpdate, "btnUpdate");
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.UseVisualStyleBackColor = false;
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// labelAvailableVersion
			// 
			resources.ApplyResources(this.labelAvailableVersion, "labelAvailableVersion");
			this.labelAvailableVersion.Name = "labelAvailableVersion";
			// 
			// labelCurrentVersion
			// 
			resources.ApplyResources(this.labelCurrentVersion, "labelCurrentVersion");
			this.labelCurrentVersion.Name = "labelCurrentVersion";
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// InformationViewControl
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Icon = global::priberel.Properties.Resources.information;
			this.MinimumSize = new System.Drawing.Size(620, 460);
			this.Name = "InformationViewControl";
			this.Title = "Informationen";
			this.Load += new System.EventHandler(this.InformationViewControl_Load);
			this.VisibleChanged += new System.EventHandler(this.InformationViewControl_VisibleChanged);
			this.Click += new System.EventHandler(this.InformationViewControl_Click);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InformationViewControl_KeyDown);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.groupBox3, 0);
			this.Controls.SetChildIndex(this.panel1, 0);
			this.Controls.SetChildIndex(this.groupBox4, 0);
			this.Controls.SetChildIndex(this.groupBox2, 0);
			this.Controls.SetChildIndex(this.groupBox5, 0);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnActivation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnDongle)).EndInit();
			this.panelHardwareActivation.ResumeLayout(false);
			this.panelHardwareActivation.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.panelDongle.ResumeLayout(false);
			this.panelDongle.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.btnAbout)).EndInit();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
