/*
 * Shows device, network, memory, licensing and version details. It lets the user switch between
 * dongle and hardware activation, enter and save unlock codes, test hardware buttons, and start an
 * update. The constructor fills in the static details and starts a 10-second timer. While the
 * control is visible, that timer refreshes memory load and dongle state and, every few ticks,
 * downloads a remote ini file holding the newest version number and the installer locations. Each
 * save copies the text boxes into Program.MySettings, has Program re-check the license, then
 * redisplays what Program kept. Update is enabled only once the downloaded version is newer than
 * the running one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using SharedLibrary;
using SharedLibrary.Helper;
using SharedLibrary.Components;
using priberel.Helper;

namespace priberel.Forms
{
	/// <summary>
	/// Summary description for InformationViewControl.
	/// </summary>
	public partial class InformationViewControl : BaseViewControl
	{
		// Access data of the dongle (placeholders)
		private const uint DongleDeveloperId = 0;
		/// <summary>
		/// Both values are passed unchanged to the license request in UpdateWrongCodeInputs.
		/// </summary>
		private const uint DonglePassword = 0;

		/// <summary>
		/// Serves only as the out target of GlobalMemoryStatus inside MemoryLoadText.
		/// </summary>
		private priberel.Helper.MemoryStatus memstat;
		/// <summary>
		/// A Windows Forms timer raises Tick on the UI thread, so dongleTimer_Tick can update
		/// controls directly; VisibleChanged switches it on and off.
		/// </summary>
		private Timer dongleTimer = new Timer();
		/// <summary>
		/// Set at the start of every DownloadInifile call, even when the download fails, so
		/// afterwards the tick handler waits for iniCount before trying again.
		/// </summary>
		private bool iniFileDownloaded = false;
		/// <summary>
		/// Local copy of the remote ini; btnUpdate_Click also reads the installer location from it.
		/// </summary>
		private String iniFilename = Program.PathUpdates + "\\priberel.ini";
		/// <summary>
		/// Ticks since the last ini download. Reset to 0 on download and incremented on each tick
		/// until it exceeds 10, so 0→11 takes 11 ticks and the 12th downloads: about every 120
		/// seconds at the 10 s interval.
		/// </summary>
		private int iniCount = 0;
		/// <summary>
		/// Replaced by a fresh instance before every download.
		/// </summary>
		private System.Net.WebClient webClient = new System.Net.WebClient();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labelBack;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.TextBox txtButtonCode;
    private System.Windows.Forms.Label label10;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Panel panelHardwareActivation;
		private System.Windows.Forms.Button btnStartLicenseManager;
		private System.Windows.Forms.TextBox txtUnlockCodeJukebox;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TextBox txtUnlockCode;
		private System.Windows.Forms.TextBox txtHardwareID;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Panel panelDongle;
		private System.Windows.Forms.TextBox txtDongleSerialNumber;
		private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label labelDongleStatus;
    private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label labelLicenseInfo;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labelRAMUsage;
		private System.Windows.Forms.Label labelDeviceName;
		private System.Windows.Forms.Label labelConnected;
		private System.Windows.Forms.Label labelMACAddress;
		private System.Windows.Forms.Label labelIPAddress;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label labelAbout;
		private System.Windows.Forms.PictureBox btnAbout;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox btnActivation;
		private System.Windows.Forms.PictureBox btnDongle;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnSaveActivationCodes;
		private System.Windows.Forms.Button btnSaveDongleCodes;
		private System.Windows.Forms.TextBox txtUnlockDongleCodeJukebox;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TextBox txtUnlockDongleCode;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem kopierenToolStripMenuItem;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label labelAvailableVersion;
		private System.Windows.Forms.Label labelCurrentVersion;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Button btnUpdate;

		public InformationViewControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Title = RM.GetString("INFORMATION");

			// Set Information...
			labelIPAddress.Text = Program.LocalIPAddress;
			labelMACAddress.Text = Program.LocalMACAddress;
			labelConnected.Text = Program.LANStatusText;
			labelDeviceName.Text = Program.MySettings.DeviceName;
			// Read once here; dongleTimer_Tick refreshes it afterwards.
			labelRAMUsage.Text = MemoryLoadText();

			txtHardwareID.Text = Program.MySettings.DeviceID;

			// 10000 ms, so state is polled every 10 seconds.
			dongleTimer.Interval = 10000;
			dongleTimer.Tick += new EventHandler(dongleTimer_Tick);
			dongleTimer.Enabled = true;

			// Stays disabled until DownloadInifile finds a newer version.
			btnUpdate.Enabled = false;

			Program.HelpProvider.SetHelpKeyword(this, "100037");
			Program.HelpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
		}

		/// <summary>
		/// Memory load in percent; "-" where the system cannot be asked (no kernel32).
		/// </summary>
		private string MemoryLoadText()
		{
			// The memory query is a native call; if the library or its entry point is missing, the
			// call throws and the text falls back to "-". A load of 57 gives "57%". Other
			// exceptions are not caught.
			try
			{
				priberel.Helper.ComputerOperations.GlobalMemoryStatus(out memstat);
				return ((int)memstat.MemoryLoad) + "%";
			}
			catch (EntryPointNotFoundException)
			{
				return "-";
			}
			catch (DllNotFoundException)
			{
				return "-";
			}
		}

		public void SetHardwareButtonCode(int code)
		{
			// Shows the raw number: a key code from KeyDown/PreviewKeyDown, a character code from
			// KeyPress.
			txtButtonCode.Text = code.ToString();
		}

		private void InformationViewControl_Load(object sender, System.EventArgs e)
		{
			// Both panels share one position, so switching modes just swaps their visibility in
			// place.
			panelHardwareActivation.Location = panelDongle.Location;
			Program.HardwareButtonTest = true;
			
			// The PictureBoxes' InitialImage and ErrorImage serve as the selected and unselected
			// icons of the two activation modes.
			if (Program.MySettings.UseDongle)
			{
				btnDongle.Image = btnDongle.InitialImage;
				btnActivation.Image = btnActivation.ErrorImage;

				panelDongle.Visible = true;
				panelHardwareActivation.Visible = false;
			}
			else
			{
				btnDongle.Image = btnDongle.ErrorImage;
				btnActivation.Image = btnActivation.InitialImage;

				panelDongle.Visible = false;
				panelHardwareActivation.Visible = true;
			}

			txtButtonCode.Text = "";

			// Activation
			txtDongleSerialNumber.Text = Program.DongleSerialNumber;
			// Chained assignment gives the hardware panel and the dongle panel the same stored
			// keys.
			txtUnlockCode.Text = txtUnlockDongleCode.Text = Program.MySettings.UnlockKey;
			txtUnlockCodeJukebox.Text = txtUnlockDongleCodeJukebox.Text = Program.MySettings.UnlockKeyJukebox;
			labelLicenseInfo.Text = Program.LicenseInfo;

			// Versioninfo
			labelCurrentVersion.Text = Application.ProductVersion;
		}

		private void InformationViewControl_KeyDown(object sender, KeyEventArgs e)
		{
			SetHardwareButtonCode(e.KeyValue);
		}

		private void DownloadInifile()
		{
			// Set before anything can fail, so a failed attempt still counts as done and the next
			// try waits for iniCount.
			iniFileDownloaded = true;

			if (MachineInfo.InternetConnectionExists())
			{
				// Verzeichnis fuer die Updatedatei anlegen, falls nicht schon vorhanden
				try
				{
					// A failure only shows a message; the download below is still attempted and
					// its failure is caught.
					if (!Directory.Exists(Program.PathUpdates)) Directory.CreateDirectory(Program.PathUpdates);
				}
				catch
				{
					MessageBox.Show("Error: Directory '" + Program.PathUpdates + "' can't be created.");
				}

				// ini-Datei von Webseite laden
				try
				{
					Uri installFileUri = new Uri("https://updates.example/files/IXVARA2/priberel.ini");
					webClient = new System.Net.WebClient();
					webClient.DownloadFile(installFileUri, iniFilename);

					// A missing or malformed Version entry makes the Version constructor throw,
					// which lands in the catch like a failed download.
					labelAvailableVersion.Text = IniFile.ReadValue(iniFilename, "Global", "Version").Trim();
					if (new Version(Application.ProductVersion).CompareTo(new Version(labelAvailableVersion.Text)) < 0)
						btnUpdate.Enabled = true;
					else
						btnUpdate.Enabled = false;
				}
				catch
				{
					// Repeats the same download and comparison once; if that also throws, the
					// label shows "(no web access)" and Update stays off.
					try
					{
						Uri installFileUri = new Uri("https://updates.example/files/IXVARA2/priberel.ini");
						webClient = new System.Net.WebClient();
						webClient.DownloadFile(installFileUri, iniFilename);

						labelAvailableVersion.Text = IniFile.ReadValue(iniFilename, "Global", "Version").Trim();
						if (new Version(Application.ProductVersion).CompareTo(new Version(labelAvailableVersion.Text)) < 0)
							btnUpdate.Enabled = true;
						else
							btnUpdate.Enabled = false;
					}
					catch
					{
						labelAvailableVersion.Text = "(no web access)";
						btnUpdate.Enabled = false;
					}
				}
			}
			else
			{
				// Without an internet connection, no download is attempted.
				labelAvailableVersion.Text = "(no web access)";
				btnUpdate.Enabled = false;
			}
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			// Hiding raises VisibleChanged, which stops the timer and the button test.
			this.Hide();
		}

		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			using (AboutDialog aboutDialog = new AboutDialog())
			{
				aboutDialog.ShowDialog(this);
			}
		}

		private void btnStartLicenseManager_Click(object sender, System.EventArgs e)
		{
			DialogResult answer;
			// Cancel aborts, Yes selects the jukebox code, and any other result selects the normal
			// code.
			using (LicenseSelectDialog licenseselectdialog = new LicenseSelectDialog())
			{
				answer = licenseselectdialog.ShowDialog(this);

				if (answer != DialogResult.Cancel)
				{
					bool isJukebox = false;
					if (answer == DialogResult.Yes) isJukebox = true;

					using (LicenseManager licensemanager = new LicenseManager(isJukebox))
					{
						EventLogger.Log("USER;License manager started");
						licensemanager.ShowDialog(this);

						// Only a valid code is copied into a box. It is then saved through
						// btnSaveActivationCodes_Click with null arguments, which also shows that
						// handler's message box.
						if (licensemanager.ValidUnlockCode)
						{
							if (licensemanager.IsJukeboxCode)
								txtUnlockCodeJukebox.Text = licensemanager.UnlockCode;
							else
								txtUnlockCode.Text = licensemanager.UnlockCode;

							btnSaveActivationCodes_Click(null, null);
						}
					}
				}
			}
		}

		private void btnDongle_Click(object sender, System.EventArgs e)
		{
			// Acts only when switching modes; clicking the mode already active does nothing.
			if (!Program.MySettings.UseDongle)
			{
				EventLogger.Log("USER;Dongle activation selected");

				Cursor.Current = Cursors.WaitCursor;
				panelDongle.Visible = true;
				btnDongle.Image = btnDongle.InitialImage;
				btnActivation.Image = btnActivation.ErrorImage;

				panelHardwareActivation.Visible = false;

				// Set before FindDongle so the search runs in dongle mode; no Save call follows in
				// this method.
				Program.MySettings.UseDongle = true;
				Program.FindDongle();

				txtUnlockCode.Text = txtUnlockDongleCode.Text = Program.MySettings.UnlockKey;
				txtUnlockCodeJukebox.Text = txtUnlockDongleCodeJukebox.Text = Program.MySettings.UnlockKeyJukebox;
				labelLicenseInfo.Text = Program.LicenseInfo;
				Cursor.Current = Cursors.Default;
			}
		}

		private void btnActivation_Click(object sender, System.EventArgs e)
		{
			if (Program.MySettings.UseDongle)
			{
				EventLogger.Log("USER;Hardware activation selected");

				Cursor.Current = Cursors.WaitCursor;
				panelDongle.Visible = false;
				btnActivation.Image = btnActivation.InitialImage;
				btnDongle.Image = btnDongle.ErrorImage;

				panelHardwareActivation.Visible = true;

				Program.MySettings.UseDongle = false;
				// The license is re-evaluated with dongle mode off, and the boxes are refilled
				// from what Program kept.
				Program.CheckUnlockCodeAndSetLicense();
				txtUnlockCode.Text = txtUnlockDongleCode.Text = Program.MySettings.UnlockKey;
				txtUnlockCodeJukebox.Text = txtUnlockDongleCodeJukebox.Text = Program.MySettings.UnlockKeyJukebox;
				labelLicenseInfo.Text = Program.LicenseInfo;
				Cursor.Current = Cursors.Default;
			}
		}

		private void InformationViewControl_VisibleChanged(object sender, System.EventArgs e)
		{
			// On showing: restarts polling, re-enables the button test, and clears and focuses the
			// button code box through the Click handler.
			if (this.Visible)
			{
				dongleTimer.Enabled = true;
				Program.HardwareButtonTest = true;
				txtButtonCode.Text = "";
				InformationViewControl_Click(null, null);
			}
			else
			{
				dongleTimer.Enabled = false;
				Program.HardwareButtonTest = false;
			}
		}

		private void dongleTimer_Tick(object sender, EventArgs e)
		{
			// The whole tick is skipped while any unlock box has focus, so a refresh never
			// overwrites codes being typed; the ini counter pauses too.
			if (!txtUnlockCode.Focused && !txtUnlockCodeJukebox.Focused && !txtUnlockDongleCode.Focused && !txtUnlockDongleCodeJukebox.Focused)
			{
				labelRAMUsage.Text = MemoryLoadText();
				
				if (Program.MySettings.UseDongle)
				{
					// Keeps searching on each tick until a dongle is found.
					if (!Program.DongleFound) Program.FindDongle();
					
					txtDongleSerialNumber.Text = Program.DongleSerialNumber;
					labelDongleStatus.Text = Program.DongleStatusString;

					// Stored keys are redisplayed only with a dongle present.
					if (Program.DongleFound)
					{
						txtUnlockCode.Text = txtUnlockDongleCode.Text = Program.MySettings.UnlockKey;
						txtUnlockCodeJukebox.Text = txtUnlockDongleCodeJukebox.Text = Program.MySettings.UnlockKeyJukebox;
						labelLicenseInfo.Text = Program.LicenseInfo;
					}
				}

				// Downloads on the first visible tick, then after the count described at iniCount.
				if (!iniFileDownloaded || iniCount > 10)
				{
					iniCount = 0;
					DownloadInifile();
				}
				else
				{
					iniCount++;
				}
			}
		}

		private void btnSaveDongleCodes_Click(object sender, System.EventArgs e)
		{
			// Without a dongle present the click does nothing.
			if (Program.DongleFound)
			{
				// The dongle panel's boxes are copied into both the settings and the hardware
				// panel's boxes.
				Program.MySettings.UnlockKey = txtUnlockCode.Text = txtUnlockDongleCode.Text;
				Program.MySettings.UnlockKeyJukebox = txtUnlockCodeJukebox.Text = txtUnlockDongleCodeJukebox.Text;

				Cursor.Current = Cursors.WaitCursor;
				// Program decides validity; the boxes are then refilled from settings, so any keys
				// Program changes are what the user sees.
				Program.CheckUnlockCodeAndSetLicense();
				// Show current Values...
				txtDongleSerialNumber.Text = Program.DongleSerialNumber;
				txtUnlockCode.Text = txtUnlockDongleCode.Text = Program.MySettings.UnlockKey;
				txtUnlockCodeJukebox.Text = txtUnlockDongleCodeJukebox.Text = Program.MySettings.UnlockKeyJukebox;
				labelLicenseInfo.Text = Program.LicenseInfo;
				Cursor.Current = Cursors.Default;

				// Stores the keys as they stand after the check, then Save persists them together
				// with the keys above.
				Program.MySettings.LastUnlockCodeDongle = txtUnlockCode.Text = txtUnlockDongleCode.Text = Program.MySettings.UnlockKey;
				Program.MySettings.LastUnlockCodeJukeboxDongle = txtUnlockCodeJukebox.Text = txtUnlockDongleCodeJukebox.Text = Program.MySettings.UnlockKeyJukebox;
				Program.MySettings.Save();

				// A null License means the codes were rejected.
				if (Program.License == null)
				{
					UpdateWrongCodeInputs();
					MessageBox.Show(RM.GetString("DONGLE_ERROR_CODE"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
		}

		private void UpdateWrongCodeInputs()
		{
			// Slot number passed to the dongle license request.
			uint memslot = 0x20;

			if (Program.DongleFound)
			{
				try
				{
					// The counter is decremented only if the license request returns 0, because &&
					// short-circuits; a nonzero result from the decrement marks the dongle as not
					// programmed.
					if ((Program.MySentinelKey.SFNTGetLicense(DongleDeveloperId, SentinelKeysLicense.SOFTWARE_KEY, DonglePassword, memslot) == 0) && (Program.MySentinelKey.SFNTCounterDecrement(15, 1) != 0))
						labelDongleStatus.Text = RM.GetString("DONGLE_NOT_PROGRAMMED");
				}
				catch (Exception)
				{
					labelDongleStatus.Text = RM.GetString("DONGLE_ERROR_API");
					// Any API exception clears DongleFound, so the next tick searches for the
					// dongle again.
					Program.DongleFound = false;
				}
			}
		}

		private void kopierenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Lets the user copy the hardware ID for requesting an unlock code.
			Clipboard.SetText(txtHardwareID.Text);
		}

		private void btnSaveActivationCodes_Click(object sender, System.EventArgs e)
		{
			// Also called with null arguments after the license manager returns a valid code.
			EventLogger.Log("USER;Clicked on 'Save' for activation codes");

			Program.MySettings.UnlockKey = txtUnlockCode.Text;
			Program.MySettings.UnlockKeyJukebox = txtUnlockCodeJukebox.Text;

			Cursor.Current = Cursors.WaitCursor;
			Program.CheckUnlockCodeAndSetLicense();
			//Show current Values...
			txtDongleSerialNumber.Text = Program.DongleSerialNumber;
			txtUnlockCode.Text = txtUnlockDongleCode.Text = Program.MySettings.UnlockKey;
			txtUnlockCodeJukebox.Text = txtUnlockDongleCodeJukebox.Text = Program.MySettings.UnlockKeyJukebox;
			labelLicenseInfo.Text = Program.LicenseInfo;
			Cursor.Current = Cursors.Default;
			// Settings are saved whether or not the check produced a license; only the message
			// depends on it.
			Program.MySettings.Save();

			if (Program.License == null)
			{
				MessageBox.Show(RM.GetString("INVALID_UNLOCK_CODE"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
			else
			{
				MessageBox.Show(RM.GetString("DONGLE_LICENSE_READY"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// btnUpdate_Click
		/// </summary>
		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			EventLogger.Log("USER;Clicked on Update button");

			// Verzeichnis fuer die Updatedatei anlegen, falls nicht schon vorhanden
			try
			{
				// A failure only shows a message; the later steps still run.
				if (!Directory.Exists(Program.PathUpdates)) Directory.CreateDirectory(Program.PathUpdates);
			}
			catch
			{
				MessageBox.Show("Update failed: Directory '" + Program.PathUpdates + "' can't be created.");
			}

			// start installation
			if (MachineInfo.InternetConnectionExists())
			{
				// ini-Datei von Webseite laden
				if (!File.Exists(iniFilename))
				{
					// Downloads only when no local ini exists; otherwise the copy from the last
					// timer download is used.
					DownloadInifile();
				}

				// Checked again because the download just above may have failed.
				if (File.Exists(iniFilename))
				{
					// vorhandene update.exe loeschen, falls vorhanden (kann u.U. Beschaedigt sein)
					if (File.Exists(Program.PathUpdateFile)) File.Delete(Program.PathUpdateFile);

					// The key depends on the language, e.g. "de" reads "LocationDE". A location
					// that is not HTTPS ends the click silently, without a message.
					string location = IniFile.ReadValue(iniFilename, "Global", "Location" + Program.MySettings.Language.ToUpper());
					// The installer is run, so it comes over HTTPS only.
					if (!location.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
						return;

					webClient = new System.Net.WebClient();
					webClient.Headers.Add(System.Net.HttpRequestHeader.CacheControl, "no-cache");
					webClient.Headers.Add(System.Net.HttpRequestHeader.CacheControl, "no-store");
					webClient.Headers.Add(System.Net.HttpRequestHeader.Pragma, "no-cache");
					// Progress is shown in the button's own text.
					webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
					webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(webUpdate_DownloadFileComplete);
					// Returns at once; the two handlers above report progress and completion
					// later.
					webClient.DownloadFileAsync(new Uri(location), Program.PathUpdateFile);
				}
			}
		}

		/// <summary>
		/// webUpdate_DownloadFileComplete
		/// </summary>
		private void webUpdate_DownloadFileComplete(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			// Decides only by whether the file is on disk; any older copy was deleted before the
			// download started.
			if (File.Exists(Program.PathUpdateFile))
			{
				Program.DoUpdate();
			}
			else
			{
				MessageBox.Show("File not found: " + Program.PathUpdateFile);
			}
		}

		private void webClient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
		{
			// For example, "45%".
			btnUpdate.Text = e.ProgressPercentage.ToString() + "%";
		}

		private void InformationViewControl_Click(object sender, EventArgs e)
		{
			// Focus moves to txtButtonCode so key presses reach its KeyPress handler.
			txtButtonCode.Focus();
			txtButtonCode.Text = "";
		}

		private void labelButtonCode_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// PreviewKeyDown reports a key code, e.g. 65 for the A key.
			SetHardwareButtonCode(e.KeyValue);
		}

		private void txtButtonCode_KeyPress(object sender, KeyPressEventArgs e)
		{
			// The char converts implicitly to int, so typing 'a' shows 97, not the key code 65.
			SetHardwareButtonCode(e.KeyChar);
		}

		private void label10_Click(object sender, EventArgs e)
		{
			// Same reset as InformationViewControl_Click, reached by clicking this label.
			txtButtonCode.Focus();
			txtButtonCode.Text = "";
		}
	}
}
