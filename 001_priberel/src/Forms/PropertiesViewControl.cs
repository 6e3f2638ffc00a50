/*
 * Backs a settings screen whose controls are loaded from and written straight into the shared
 * Program.MySettings object: admin password, PowerPoint playback, Exchange calendar access,
 * digital signage display data and live video. Most handlers compare the control's value with the
 * stored one and write, and log through EventLogger, only when they differ. Live video has two
 * parts that share one DirectShow capture and one device enumeration: a single channel 1 edited
 * through the input_video_* controls, and a list of channels whose slots in
 * MySettings.LiveVideoChannels are null, analog (LiveVideoSettings) or DVB (DVBSettings). Showing
 * a tab builds that tab's preview, and hiding it stops the capture, so only one preview runs at a
 * time. The allowEvents flag and detaching handlers keep programmatic refills from triggering
 * writes and capture rebuilds.
 */
#region Using Directives
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

using Redemption;
using priberel.Helper;
using priberel.Forms;
using priberel.Properties;
using priberel.DigitalSignage.Database;
#endregion

namespace priberel.Forms
{
    /// <summary>
    /// A user interface view for modifying Adapter Properties
    /// </summary>
	public partial class PropertiesViewControl : BaseViewControl
	{
        #region construction
        /// <summary>
        /// False while the form is filled from the settings and while a capture is being built,
        /// so the change handlers do not write back or restart the capture.
        /// </summary>
        private bool allowEvents = false;
        /// <summary>
        /// Device enumeration used by both live video parts. It is created on first need and reset
        /// to null when the channel 1 tab is hidden while a capture exists, so devices are listed
        /// again the next time that tab is shown.
        /// </summary>
        private DirectX.Capture.Filters filters = null;
        /// <summary>
        /// The single running capture for channel 1 and for the channel list. Every path that
        /// builds a new one first clears its preview window, stops it, disposes it and sets the
        /// field to null.
        /// </summary>
        private DirectX.Capture.Capture captureManager = null;

        /// <summary>
        /// Fills every tab from the stored settings while allowEvents is still false. Change events
        /// raised by these assignments either see allowEvents false or find the control already
        /// equal to the setting, so nothing is written back or logged.
        /// </summary>
        public PropertiesViewControl()
        {
            InitializeComponent();

            Title = SharedLibrary.Components.RM.GetString("SETTINGS");

            // Admin password and PowerPoint
            chkUseAdminPassword.Checked = Program.MySettings.AdminPassword != "";
            // One chained assignment keeps the path panel's visibility in step with the checkbox
            // from the start.
            chkUserPowerPointViewer.Checked = panelPowerPointPath.Visible = Program.MySettings.StartPowerpointAsProcess;
            txtPowerPointPath.Text = Program.MySettings.PathToPowerpointViewer;

            // Exchange
            txtProfile.Text = Program.MySettings.ExchangeProfile;
            txtPassword.Text = Program.MySettings.ExchangePassword;
            txtSubfolder.Text = Program.MySettings.ExchangeSubfolder;
            txtCategories.Text = Program.MySettings.ExchangeCategories;
            txtLocation.Text = Program.MySettings.ExchangeLocation;
            chkOverwriteOutlookSettings.Checked = Program.MySettings.ExchangeOverwriteSettings;
            // Called directly so the Exchange text boxes, test button and status picture get the
            // enabled and visible state that matches the stored flag. At this point the stored
            // flag equals the checkbox, so the handler logs nothing.
            chkOverwriteOutlookSettings_CheckedChanged(null, null);
            // ErrorImage is the "not tested or failed" marker and InitialImage the success marker.
            // Every session starts out untested.
            pictureBoxExchangeSuccess.Image = pictureBoxExchangeSuccess.ErrorImage;

            // Digital signage
            labelIdentification.Text = Program.MySettings.DSDisplayID.ToString();
            // A non-empty placeholder, because tab 4 only queries the signage database while this
            // label is not empty.
            labelGroupname.Text = "-";
            chkAutomaticPageJumps.Checked = Program.MySettings.DSAutomaticPageJumps;
            chkTimeSync.Checked = Program.MySettings.DSSyncTime;
            chkAutoDelete.Checked = numericUpDownDeleteDays.Enabled = Program.MySettings.DSAutoDelete;
            // NumericUpDown.Value throws when set outside Minimum..Maximum, so the stored value is
            // clamped first. For example, with a range of 1 to 30, a stored 45 becomes 30 and a
            // stored 0 becomes 1.
            numericUpDownDeleteDays.Value = Math.Max(numericUpDownDeleteDays.Minimum, Math.Min(numericUpDownDeleteDays.Maximum, Program.MySettings.DSAutoDeleteInDays));

            // Live video, channel 1
            LoadVideoFormats(input_video_mode);
            // The stored resolution and frame rate are clamped the same way. The frame rate is a
            // double, so it is cast to decimal first.
            input_video_resh.Value = Math.Max(input_video_resh.Minimum, Math.Min(input_video_resh.Maximum, Program.MySettings.VideoSizeH));
            input_video_resv.Value = Math.Max(input_video_resv.Minimum, Math.Min(input_video_resv.Maximum, Program.MySettings.VideoSizeV));
            input_video_framerate.Value = Math.Max(input_video_framerate.Minimum, Math.Min(input_video_framerate.Maximum, (decimal)Program.MySettings.VideoFrames));

            // Live video channels
            listBoxChannels.Items.Clear();
            // One list entry per slot, numbered from 1. The list index is used directly as the
            // index into LiveVideoChannels everywhere else, so the two must stay the same length
            // and order.
            for (int i = 0; i < Program.MySettings.LiveVideoChannels.Count; i++)
            {
                listBoxChannels.Items.Add("Channel " + (i + 1));
            }

            // Only from here on do the guarded handlers react to the user.
            allowEvents = true;
        }

        /// <summary>
        /// The screen is hidden before the settings are saved, so every value written by the
        /// handlers since the last save is persisted at this point.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            this.Hide();
            Program.MySettings.Save();
        }

        /// <summary>
        /// Writes the Exchange text boxes to the settings.
        /// </summary>
        private void SetExchangeValues()
        {
            // Writes nothing while the form is still being filled, because assigning the text
            // boxes in the constructor raises their change events.
            if (allowEvents)
            {
                Program.MySettings.ExchangeProfile = txtProfile.Text;
                Program.MySettings.ExchangePassword = txtPassword.Text;
                Program.MySettings.ExchangeSubfolder = txtSubfolder.Text;
                Program.MySettings.ExchangeCategories = txtCategories.Text;
                Program.MySettings.ExchangeLocation = txtLocation.Text;
            }
        }
        #endregion

        #region device lists
        /// <summary>
        /// Lists the analog video standards in the combo box.
        /// </summary>
        private void LoadVideoFormats(ComboBox combo)
        {
            // Adds every AnalogVideoStandard enum value itself, not its text, so the handlers can
            // cast SelectedItem straight back to the enum.
            combo.Items.Clear();
            foreach (DShowNET.AnalogVideoStandard standard in Enum.GetValues(typeof(DShowNET.AnalogVideoStandard)))
            {
                combo.Items.Add(standard);
            }
        }

        /// <summary>
        /// Lists "no device" and then the given devices, selecting the one named selectedName.
        /// </summary>
        private void FillDeviceList(ComboBox combo, DirectX.Capture.FilterCollection devices, string selectedName)
        {
            // Index 0 is always the "(none)" entry, so the device at combo index n is devices[n -
            // 1], which is the mapping every capture builder relies on.
            combo.Items.Clear();
            combo.Items.Add("(none)");
            foreach (DirectX.Capture.Filter device in devices)
            {
                combo.Items.Add(device.Name);
            }

            // IndexOf gives -1 for a name that is not listed and 0 only if the name is "(none)".
            // Both fall back to index 0. For example, a stored "" selects "(none)", while a stored
            // name found at position 2 selects index 2, which is devices[1].
            int index = combo.Items.IndexOf(selectedName);
            combo.SelectedIndex = index > 0 ? index : 0;
        }

        /// <summary>
        /// The format handler is detached during the refill, so clearing and re-adding the items
        /// cannot push a format into the capture or the channel's settings.
        /// </summary>
        private void LoadVideoFormats2()
        {
            comboVideoFormat2.SelectedIndexChanged -= new EventHandler(comboVideoFormat2_SelectedIndexChanged);
            LoadVideoFormats(comboVideoFormat2);
            comboVideoFormat2.SelectedIndexChanged += new EventHandler(comboVideoFormat2_SelectedIndexChanged);
        }

        /// <summary>
        /// Finds the capture devices once and lists them for channel 2. The change handlers are
        /// detached meanwhile, so refilling does not rebuild the capture with a half-filled list.
        /// </summary>
        private void LoadAVAdapters2()
        {
            // The enumeration is reused once it exists, so switching between channels does not
            // enumerate devices again.
            if (filters == null)
            {
                filters = new DirectX.Capture.Filters();
            }

            comboVideoInput2.SelectedIndexChanged -= new EventHandler(comboVideoInput2_SelectedIndexChanged);
            comboAudioInput2.SelectedIndexChanged -= new EventHandler(comboAudioInput2_SelectedIndexChanged);

            // Passing "" always leaves "(none)" selected. FillDirectShowSetting then selects the
            // channel's stored device after the handlers are reattached, and that selection starts
            // the capture.
            FillDeviceList(comboVideoInput2, filters.VideoInputDevices, "");
            FillDeviceList(comboAudioInput2, filters.AudioInputDevices, "");

            comboVideoInput2.SelectedIndexChanged += new EventHandler(comboVideoInput2_SelectedIndexChanged);
            comboAudioInput2.SelectedIndexChanged += new EventHandler(comboAudioInput2_SelectedIndexChanged);
        }
        #endregion

        #region live video start and stop
        /// <summary>
        /// Rebuilds the capture of channel 1 from the chosen devices and video standard and shows
        /// its preview.
        /// </summary>
        private void input_video_mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while the form is being filled or while a rebuild is already running.
            if (!allowEvents)
            {
                return;
            }

            // Cleared for the whole rebuild. FillDeviceList and the port lists change selections,
            // and the handlers guarded by this flag must not start a second rebuild or apply frame
            // settings halfway through.
            allowEvents = false;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // The device lists for channel 1 are filled only when the enumeration is created
                // here. Once filters exists, for example because the channel list tab created it,
                // these combos keep their earlier contents.
                if (filters == null)
                {
                    filters = new DirectX.Capture.Filters();
                    FillDeviceList(input_video_input, filters.VideoInputDevices, Program.MySettings.VideoInput);
                    FillDeviceList(input_audio_input, filters.AudioInputDevices, Program.MySettings.AudioInput);
                }

                // Any capture is torn down first, including one started by the channel list tab,
                // because both share captureManager.
                StopLiveVideo1();

                DirectX.Capture.Filter videoDevice = null;
                DirectX.Capture.Filter audioDevice = null;

                // Subtracts 1 because of the "(none)" entry at index 0. For example, SelectedIndex
                // 2 picks VideoInputDevices[1].
                if (input_video_input.SelectedIndex > 0)
                {
                    videoDevice = filters.VideoInputDevices[input_video_input.SelectedIndex - 1];
                }
                if (input_audio_input.SelectedIndex > 0)
                {
                    audioDevice = filters.AudioInputDevices[input_audio_input.SelectedIndex - 1];
                }

                // With both inputs set to "(none)", no capture is built and the preview stays
                // empty.
                if (videoDevice != null || audioDevice != null)
                {
                    captureManager = new DirectX.Capture.Capture(videoDevice, audioDevice);
                    // The video standard is applied only when one is selected, so the capture's
                    // default standard stays in place otherwise.
                    if (input_video_mode.SelectedItem != null)
                    {
                        captureManager.VideoFormat = (DShowNET.AnalogVideoStandard)input_video_mode.SelectedItem;
                    }
                    // Attaching the preview window is what makes the capture show video in the
                    // panel.
                    captureManager.PreviewWindow = this.panelLiveVideo1;

                    // The source lists depend on the capture just built, and ApplyFrameSettings1
                    // reads the selected source indexes from them. That is why the ports are
                    // filled first.
                    FillVideoPorts1();
                    FillAudioPorts1();
                    ApplyFrameSettings1();
                }
            }
            catch
            {
                Program.WriteLog("PropertiesViewControl.input_video_mode_SelectedIndexChanged: could not start capturing!");
            }
            // The cursor and the flag are restored after success and after a logged failure alike,
            // so a failed capture does not leave the handlers switched off.
            Cursor.Current = Cursors.Default;
            allowEvents = true;
        }

        /// <summary>
        /// Resolution and frame rate changes are applied only after the constructor has finished
        /// and outside a rebuild.
        /// </summary>
        private void frame1_Changed(object sender, EventArgs e)
        {
            if (allowEvents)
            {
                ApplyFrameSettings1();
            }
        }

        /// <summary>
        /// Stops the capture of channel 1 and clears its preview.
        /// </summary>
        private void StopLiveVideo1()
        {
            // Safe to call when nothing is running. The panel is still invalidated, so the last
            // frame is cleared either way.
            if (captureManager != null)
            {
                captureManager.PreviewWindow = null;
                captureManager.Stop();
                captureManager.Dispose();
                captureManager = null;
            }
            panelLiveVideo1.Invalidate();
        }

        /// <summary>
        /// Stops the capture of the selected channel and clears its preview.
        /// </summary>
        private void StopLiveVideo2()
        {
            if (captureManager != null)
            {
                captureManager.PreviewWindow = null;
                captureManager.Stop();
                captureManager.Dispose();
                captureManager = null;
            }
            // Also clears the DVB status text that PlayDVBVideo2 writes.
            labelDVBStatus.Text = "";
            panelLiveVideo2.Invalidate();
        }

        /// <summary>
        /// Tunes the selected DVB channel. No DVB receiver can be driven from here, so the analog
        /// capture is stopped and the tuning of the channel is shown in the preview.
        /// </summary>
        private void PlayDVBVideo2()
        {
            // Any analog capture is stopped before a DVB channel is shown, since both use this
            // channel's preview.
            StopLiveVideo2();

            // Does nothing for an unselected list or for an analog slot. In that case the status
            // label stays empty, because StopLiveVideo2 has just cleared it.
            if (listBoxChannels.SelectedIndex != -1 && Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] is DVBSettings)
            {
                DVBSettings dvb = (DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex];
                labelDVBStatus.Text = dvb.DVBType + ": " + dvb.DVBFrequency + " kHz, program " + dvb.DVBProgram;
                // The log line numbers the channel from 1, matching the list text.
                EventLogger.Log("USER;DVB channel " + (listBoxChannels.SelectedIndex + 1) + " tuned to " + dvb.ToString());
            }
        }
        #endregion

        #region capturing
        /// <summary>
        /// Apply the adapter settings
        /// </summary>
        /// <param name="setVideo"></param>
        private void ApplyAdapterSettings2(bool setVideo)
        {
            // Rebuilds the capture for the selected list channel from its two device combos,
            // applies that channel's frame settings and refills one source list. setVideo is true
            // when the video device changed or the channel was just loaded, which refreshes the
            // video sources; false refreshes the audio sources.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Nothing happens until LoadAVAdapters2 has enumerated the devices.
                if (filters != null)
                {
                    // The previous capture, whichever tab started it, is released before a new one
                    // is built.
                    if (captureManager != null)
                    {
                        captureManager.PreviewWindow = null;
                        captureManager.Stop();
                        captureManager.Dispose();
                        captureManager = null;
                    }

				    DirectX.Capture.Filter videoDevice = null;
				    DirectX.Capture.Filter audioDevice = null;

                    // Index minus 1 again skips the "(none)" entry, so the device combos must have
                    // been filled by FillDeviceList.
                    if (comboVideoInput2.SelectedIndex > 0)
                    {
                        videoDevice = filters.VideoInputDevices[comboVideoInput2.SelectedIndex - 1];
                    }

                    if (comboAudioInput2.SelectedIndex > 0)
                    {
                        audioDevice = filters.AudioInputDevices[comboAudioInput2.SelectedIndex - 1];
                    }

                    // With neither device chosen, captureManager stays null. ApplyFrameSettings2
                    // then does nothing and the source lists are left empty.
                    if (videoDevice != null || audioDevice != null)
                    {
						captureManager = new DirectX.Capture.Capture(videoDevice, audioDevice);
                        captureManager.PreviewWindow = this.panelLiveVideo2;
                    }

                    // Frame settings are applied before the source list is refilled, so they use
                    // whatever source indexes the combos still hold.
                    ApplyFrameSettings2();
				
                    // Only one of the two source lists is rebuilt, so the other keeps its current
                    // items.
                    if (setVideo)
                    {
                        FillVideoPorts2();
                    }
                    else
                    {
                        FillAudioPorts2();
                    }
                }
            }
            catch
            {
                Program.WriteLog("PropertiesViewControl.ApplyAdapterSettings: could not start capturing!");
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Fills the source combobox with available video sources
        /// </summary>
        private void FillVideoPorts1()
        {
            // The list is cleared first, so with "(none)" chosen or no capture it stays empty.
            input_video_port.Items.Clear();
            if (input_video_input.SelectedIndex > 0)
            {
                // The chosen device name is stored as soon as a real device is selected, even if
                // it turns out to have no sources.
                Program.MySettings.VideoInput = input_video_input.SelectedItem.ToString();
                if (captureManager != null && captureManager.VideoSources.Count > 0)
                {
                    foreach (DirectX.Capture.Source source in captureManager.VideoSources)
                    {
                        input_video_port.Items.Add(source.Name);
                    }

                    // A stored source index is used only if it lies within the new list, and
                    // otherwise the first source is used. For example, a stored 3 with two sources
                    // selects index 0, and a stored -1 also selects 0.
                    if (Program.MySettings.VideoSourceIndex > -1 && Program.MySettings.VideoSourceIndex < input_video_port.Items.Count)
                    {
                        input_video_port.SelectedIndex = Program.MySettings.VideoSourceIndex;
                    }
                    else
                    {
                        input_video_port.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the source combobox with available video sources
        /// </summary>
        private void FillVideoPorts2()
        {
            // Same as FillVideoPorts1, but it reads and writes the selected list channel's
            // LiveVideoSettings, so that slot must currently hold analog settings.
            comboVideoPort2.Items.Clear();
            if (comboVideoInput2.SelectedIndex > 0)
            {
                ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoInput = comboVideoInput2.SelectedItem.ToString();
                if (captureManager != null && captureManager.VideoSources.Count > 0)
                {
                    foreach (DirectX.Capture.Source source in captureManager.VideoSources)
                    {
                        comboVideoPort2.Items.Add(source.Name);
                    }

                    // The stored index is kept only when it fits the new source list, and
                    // otherwise source 0 is selected.
                    if (((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoSourceIndex > -1 && ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoSourceIndex < comboVideoPort2.Items.Count)
                    {
                        comboVideoPort2.SelectedIndex = ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoSourceIndex;
                    }
                    else
                    {
                        comboVideoPort2.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the source combobox with available audio sources
        /// </summary>
        private void FillAudioPorts1()
        {
            // Called right after captureManager is built from the chosen devices. A real audio
            // selection therefore means a capture exists, which is why it is not checked for null
            // here.
            input_audio_port.Items.Clear();
            if (input_audio_input.SelectedIndex > 0)
            {
                Program.MySettings.AudioInput = input_audio_input.SelectedItem.ToString();
                // Lists the audio sources and restores the stored index by the same range rule as
                // the video sources.
                if (captureManager.AudioSources.Count > 0)
                {
                    foreach (DirectX.Capture.Source source in captureManager.AudioSources)
                    {
                        input_audio_port.Items.Add(source.Name);
                    }

                    if (Program.MySettings.AudioSourceIndex > -1 && Program.MySettings.AudioSourceIndex < input_audio_port.Items.Count)
                    {
                        input_audio_port.SelectedIndex = Program.MySettings.AudioSourceIndex;
                    }
                    else
                    {
                        input_audio_port.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the source combobox with available audio sources
        /// </summary>
        private void FillAudioPorts2()
        {
            // Reached with a real audio device only after ApplyAdapterSettings2 has just built a
            // capture from it, so captureManager is used without a null check.
            comboAudioPort2.Items.Clear();
            if (comboAudioInput2.SelectedIndex > 0)
            {
                ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).AudioInput = comboAudioInput2.SelectedItem.ToString();
                // Lists the sources and restores the channel's stored audio source index when it
                // fits, and otherwise selects 0.
                if (captureManager.AudioSources.Count > 0)
                {
                    foreach (DirectX.Capture.Source source in captureManager.AudioSources)
                    {
                        comboAudioPort2.Items.Add(source.Name);
                    }

                    if (((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).AudioSourceIndex > -1 && ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).AudioSourceIndex < comboAudioPort2.Items.Count)
                    {
                        comboAudioPort2.SelectedIndex = ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).AudioSourceIndex;
                    }
                    else
                    {
                        comboAudioPort2.SelectedIndex = 0;
                    }
                }
            }
        }
        #endregion

        #region frame settings
        /// <summary>
        /// Applies new frame settings to channel 1
        /// </summary>
        private void ApplyFrameSettings1()
        {
            try
            {
                // Runs only when a box differs from the stored value. After a capture rebuild with
                // unchanged boxes, the capture keeps its default frame size and rate and its
                // default sources.
                if ((decimal)Program.MySettings.VideoSizeH != input_video_resh.Value ||
                    (decimal)Program.MySettings.VideoSizeV != input_video_resv.Value ||
                    Program.MySettings.VideoFrames != (double)input_video_framerate.Value)
                {
                    if (captureManager != null)
                    {
                        try
                        {
                            // Each source is set in its own try, so a missing video source does
                            // not stop the audio source or the frame settings from being applied.
                            captureManager.VideoSource = captureManager.VideoSources[input_video_port.SelectedIndex];
                        }
                        catch
                        {
                            Program.WriteLog("PropertiesViewControl.ApplyFrameSettings: could not set video source!");
                        }

                        try
                        {
                            captureManager.AudioSource = captureManager.AudioSources[input_audio_port.SelectedIndex];
                        }
                        catch
                        {
                            Program.WriteLog("PropertiesViewControl.ApplyFrameSettings: could not set audio source!");
                        }

                        // The settings are updated before the capture's frame properties are set.
                        // A failure in those setters still leaves the new values stored, and the
                        // outer catch logs it.
                        Program.MySettings.VideoSizeH = (int)input_video_resh.Value;
                        Program.MySettings.VideoSizeV = (int)input_video_resv.Value;
                        Program.MySettings.VideoFrames = (double)input_video_framerate.Value;

                        // The frame size is built from the horizontal and vertical boxes, for
                        // example 720 and 576 gives Size(720, 576).
                        captureManager.FrameSize = new Size((int)input_video_resh.Value, (int)input_video_resv.Value);
                        captureManager.FrameRate = (double)input_video_framerate.Value;
                    }
                }
            }
            catch
            {
                Program.WriteLog("PropertiesViewControl.ApplyFrameSettings: could not set frame size or framerate!");
            }
        }

        /// <summary>
        /// Applies new frame settings to channel 2
        /// </summary>
        private void ApplyFrameSettings2()
        {
            try
            {
                // Applies only to an analog slot with a running capture. A DVB slot or a stopped
                // capture changes nothing.
                if (Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] is LiveVideoSettings && captureManager != null)
                {
                    try
                    {
                        captureManager.VideoSource = captureManager.VideoSources[comboVideoPort2.SelectedIndex];
                    }
                    catch
                    {
                        Program.WriteLog("PropertiesViewControl.ApplyFrameSettings: could not set video source!");
                    }

                    try
                    {
                        captureManager.AudioSource = captureManager.AudioSources[comboAudioPort2.SelectedIndex];
                    }
                    catch
                    {
                        Program.WriteLog("PropertiesViewControl.ApplyFrameSettings: could not set audio source!");
                    }

                    // Unlike channel 1, this runs on every call without comparing against the
                    // stored values.
                    captureManager.FrameSize = new Size((int)numResolutionH2.Value, (int)numResolutionV2.Value);
                    captureManager.FrameRate = (double)numFramerate2.Value;

                    ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoSizeH = captureManager.FrameSize.Width;
                    ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoSizeV = captureManager.FrameSize.Height;
                    ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoFrames = (double)numFramerate2.Value;
                }
            }
            catch
            {
                Program.WriteLog("PropertiesViewControl.ApplyFrameSettings: could not set frame size or framerate!");
            }
        }
        #endregion

        #region TabPanel 4
        /// <summary>
        /// Gets called when tabPanel is hidden or shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabbedPanel4_VisibleChanged(object sender, EventArgs e)
        {
            // Only runs when the tab becomes visible after construction. Hiding the tab does
            // nothing here.
            if (allowEvents)
            {
                if (tabbedPanel4.Visible)
                {
                    // A display ID of 0 skips the lookup entirely. The label starts as "-", so the
                    // first visit with a non-zero ID runs it.
                    if (Program.MySettings.DSDisplayID != 0 && labelGroupname.Text != "")
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        // The database is connected in display mode if no display has been loaded
                        // yet. A failed connection is retried by the Connect call below.
                        if (Program.DigitalSignageDisplay == null)
                        {
                            Program.ConnectDigitalSignageDB(DSMode.Display);
                        }

                        // If the connection cannot be made, the labels keep their previous text.
                        if (!Program.DigitalSignageDBDisplay.Connected)
                        {
                            Program.DigitalSignageDBDisplay.Connect(DSMode.Display);
                        }

                        if (Program.DigitalSignageDBDisplay.Connected)
                        {
                            // Looks up this installation's display record by its stored ID and
                            // keeps it on Program, where the null check above sees it on later
                            // visits.
                            Program.DigitalSignageDisplay = Program.DigitalSignageDBDisplay.DisplayAt(Program.MySettings.DSDisplayID);

                            if (Program.DigitalSignageDisplay != null)
                            {
                                labelIdentification.Text = Program.DigitalSignageDisplay.DisplayName;

                                // Resolves the display's group by its group ID to get the group
                                // name for the label.
                                string groupname = Program.DigitalSignageDBDisplay.DisplayGroupAt(Program.DigitalSignageDisplay.DisplayGroupId).Groupname;

                                labelGroupname.Text = groupname;
                            }
                        }

                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }
        #endregion

        #region TabPanel 5
        /// <summary>
        /// Gets called when tabPanel is hidden or shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabbedPanel5_VisibleChanged(object sender, EventArgs e)
        {
            // Showing the tab runs the same path as picking a video standard, which enumerates the
            // devices if needed and builds channel 1's capture.
            if (allowEvents && tabbedPanel5.Visible)
            {
                input_video_mode_SelectedIndexChanged(null, null);
            }
            else
            {
                // Reached on hide and also on any visibility change while allowEvents is false.
                // filters is reset only when a capture existed, so the next visit enumerates the
                // devices again.
                if (captureManager != null)
                {
                    captureManager.PreviewWindow = null;

                    captureManager.Stop();
                    captureManager.Dispose();
                    captureManager = null;

                    filters = null;
                }

                // After the block above captureManager is already null, so this call only clears
                // the channel 1 preview panel.
                StopLiveVideo1();
            }
        }
        #endregion

        #region TabPanel 7
        /// <summary>
        /// Gets called when tabPanel 7 is shown or hidden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabbedPanel7_VisibleChanged(object sender, EventArgs e)
        {
            // Selecting the first channel raises the list's change event, and that handler loads
            // the channel and starts its preview.
            if (allowEvents && tabbedPanel7.Visible)
            {
                // This assumes the list has at least one channel, since index 0 is selected
                // without checking the count.
                listBoxChannels.SelectedIndex = 0;
            }
            else
            {
                // Clearing the selection sets SelectedIndex to -1, which the list handler ignores.
                // StopLiveVideo2 then releases the capture.
                listBoxChannels.SelectedItem = null;
                StopLiveVideo2();
            }
        }
        #endregion

        #region Digital Signage controls
        /// <summary>
        /// Gets called when the automatic page jump setting is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkAutomaticPageJumps_CheckedChanged(object sender, EventArgs e)
        {
            // Compares before writing, so re-assigning the stored value during construction
            // neither writes nor logs.
            if (Program.MySettings.DSAutomaticPageJumps != chkAutomaticPageJumps.Checked)
            {
                Program.MySettings.DSAutomaticPageJumps = chkAutomaticPageJumps.Checked;
                EventLogger.Log("USER;Set 'automatic page jumps' to " + Program.MySettings.DSAutomaticPageJumps.ToString());
            }
        }
        #endregion

        #region Exchange controls
        /// <summary>
        /// Gets called when the OverwriteSettings Checkbox's state is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkOverwriteOutlookSettings_CheckedChanged(object sender, EventArgs e)
        {
            // Also runs from the constructor with null arguments. There the values already match,
            // so only the visibility and enabled states below are applied.
            if (Program.MySettings.ExchangeOverwriteSettings != chkOverwriteOutlookSettings.Checked)
            {
                Program.MySettings.ExchangeOverwriteSettings = chkOverwriteOutlookSettings.Checked;
                EventLogger.Log("USER;Set 'overwrite outlook settings' to " + Program.MySettings.ExchangeOverwriteSettings.ToString());
            }

            // The test button, status picture and every Exchange text box are shown or enabled
            // only while the overwrite flag is set.
            btnTestExchangeConnection.Visible = pictureBoxExchangeSuccess.Visible = 
            txtPassword.Enabled = txtCategories.Enabled = txtLocation.Enabled = txtProfile.Enabled = txtSubfolder.Enabled =
            Program.MySettings.ExchangeOverwriteSettings;
        }

        /// <summary>
        /// Gets called when the Test button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTestExchangeConnection_Click(object sender, EventArgs e)
        {
            // Tests the typed Exchange values by logging on a Redemption RDO session, opening a
            // calendar folder and logging off, then shows the outcome through the status picture.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Copies the text boxes into the settings first, so the test uses exactly what is
                // typed.
                SetExchangeValues();

                IRDOSession session = new RDOSessionClass();
                IRDOFolder inbox = null;

                // Logon uses the stored profile and password. A logon failure throws and is
                // reported by the catch below.
                if (!session.LoggedOn)
                {
                    session.Logon(Program.MySettings.ExchangeProfile, Program.MySettings.ExchangePassword, false, true, null, true);
                }

                // An empty subfolder means the session's default calendar. Otherwise the text is
                // tried as a folder path first.
                if (Program.MySettings.ExchangeSubfolder != "")
                {
                    try
                    {
                        inbox = session.GetFolderFromPath(Program.MySettings.ExchangeSubfolder);
                    }
                    catch
                    {
                        // If the text is not a folder path, it is treated as a shared mailbox name
                        // and that mailbox's default calendar is opened.
                        inbox = session.GetSharedMailbox(Program.MySettings.ExchangeSubfolder).GetDefaultFolder(rdoDefaultFolders.olFolderCalendar);
                    }
                }
                else
                {
                    inbox = session.GetDefaultFolder(rdoDefaultFolders.olFolderCalendar);
                }

                // Success also requires a non-empty profile name, so a logon without a profile
                // still shows the error image.
                if (session.LoggedOn && inbox != null && Program.MySettings.ExchangeProfile != "")
                {
                    // The picture's InitialImage serves as the success marker.
                    pictureBoxExchangeSuccess.Image = pictureBoxExchangeSuccess.InitialImage;
                    // only to test connection do log off immediately
                    session.Logoff();
                }
                else
                {
                    pictureBoxExchangeSuccess.Image = pictureBoxExchangeSuccess.ErrorImage;
                }
            }
            catch (Exception ex)
            {
                // Any exception marks the test as failed and shows its message to the user.
                pictureBoxExchangeSuccess.Image = pictureBoxExchangeSuccess.ErrorImage;
                MessageBox.Show("Error at connecting to Exchange Server: " + ex.Message);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Gets called when one of the settings textboxes gets changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exchangeSettings_Changed(object sender, EventArgs e)
        {
            // Every edit is stored at once, subject to the allowEvents guard in SetExchangeValues.
            SetExchangeValues();
            // Any edit invalidates an earlier successful test, so the marker goes back to the
            // error image.
            pictureBoxExchangeSuccess.Image = pictureBoxExchangeSuccess.ErrorImage;
        }
        #endregion

        #region Content controls
        /// <summary>
        /// Gets called when the auto delete setting is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkAutoDelete_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAutoDelete.Checked != Program.MySettings.DSAutoDelete)
            {
                Program.MySettings.DSAutoDelete = numericUpDownDeleteDays.Enabled = chkAutoDelete.Checked;
                EventLogger.Log("USER;Set 'auto delete DS files' to " + Program.MySettings.DSAutoDelete.ToString());
            }
        }

        /// <summary>
        /// Gets called when the content sync setting is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkTimeSync_CheckedChanged(object sender, EventArgs e)
        {
            if (chkTimeSync.Checked != Program.MySettings.DSSyncTime)
            {
                Program.MySettings.DSSyncTime = chkTimeSync.Checked;
                EventLogger.Log("USER;Set 'automatic DS time sync' to " + Program.MySettings.DSSyncTime.ToString());
            }
        }

        /// <summary>
        /// Gets called when the number value is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDownDeleteDays_ValueChanged(object sender, EventArgs e)
        {
            if (numericUpDownDeleteDays.Value != Program.MySettings.DSAutoDeleteInDays)
            {
                Program.MySettings.DSAutoDeleteInDays = (int)numericUpDownDeleteDays.Value;
                EventLogger.Log("USER;Set 'auto delete in days' to " + Program.MySettings.DSAutoDeleteInDays.ToString());
            }
        }
        #endregion

        #region PowerPoint controls
        /// <summary>
        /// Test the powerpoint settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTestPowerPoint_Click(object sender, EventArgs e)
        {
	        // Prefers a test presentation placed next to the executable and asks the user for a
	        // file only if it is missing.
	        string FileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\iseotest.ppt";

			if (!File.Exists(FileName))
			{
				OpenFileDialog dlg = new OpenFileDialog();

				dlg.Filter = "PowerPoint (*.ppt, *.pps, *.pptx, *.ppsx)|*.ppt;*.pps;*.pptx;*.ppsx" +
							 "|All Files|*.*";
			
				// If the dialog is cancelled, FileName keeps the missing default path and is still
				// handed to the viewer.
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					FileName = dlg.FileName;
				}
			}

            // The stored flag picks the player. It is either an external viewer executable, which
            // must exist on disk, or the built-in PPTForm.
            if (Program.MySettings.StartPowerpointAsProcess)
			{  
                string path = Program.MySettings.PathToPowerpointViewer;
                if (File.Exists(path))
                {
                    // The presentation and the viewer executable are both passed to the form,
                    // which is shown modally.
                    PPTViewerForm ppt = new PPTViewerForm(FileName,path);
                    ppt.ShowDialog();
                }
                else
                {
                    MessageBox.Show("Path to PowerPoint ('" + path + "') is not set correctly!");
                }
			}
			else
			{								
				// Built-in playback takes only the file name and is also shown modally.
				PPTForm ppt = new PPTForm();
				ppt.Filename = FileName;
				ppt.ShowDialog();
			}
        }

        /// <summary>
        /// Gets called when the use of the Powerpoint Viewer is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkUserPowerPointViewer_Click(object sender, EventArgs e)
        {
            // Handles Click rather than CheckedChanged, so only user clicks change the setting.
            // The path panel is shown only while the external viewer is used.
            Program.MySettings.StartPowerpointAsProcess = panelPowerPointPath.Visible = chkUserPowerPointViewer.Checked;
        }

        /// <summary>
        /// Gets called when the search button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearchPowerPointPath_Click(object sender, EventArgs e)
        {
            // The filter offers only the two viewer executables by exact file name.
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Filter = "PowerPoint Viewer|pptview.exe|PowerPoint|powerpnt.exe";

            // The dialog starts in the folder of the current path, which is the text before its
            // last backslash, when a path containing ".exe" is stored.
            if (Program.MySettings.PathToPowerpointViewer != "" && Program.MySettings.PathToPowerpointViewer.Contains(".exe"))
            {
                dlg.InitialDirectory = Program.MySettings.PathToPowerpointViewer.Substring(0, Program.MySettings.PathToPowerpointViewer.LastIndexOf("\\"));
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Setting the text raises TextChanged, which stores the new path in the settings.
                txtPowerPointPath.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Gets called when the powerpoint Path gets changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtPowerPointPath_TextChanged(object sender, EventArgs e)
        {
            // Stored on every keystroke without checking that the file exists. The PowerPoint test
            // checks existence only when it runs.
            Program.MySettings.PathToPowerpointViewer = txtPowerPointPath.Text;
        }

        /// <summary>
        /// Gets called when the user wants to download the power point viewer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the viewer download page with the system's default handler for web addresses.
            Process.Start("http://www.microsoft.com/download/en/details.aspx?id=13");
        }
        #endregion

        #region Live video controls
        #region Basic settings controls
        /// <summary>
        /// Gets called when a video channel is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxChannels_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection of -1, set when the tab is hidden, is ignored.
            if (listBoxChannels.SelectedIndex != -1)
            {
                // A null slot is an empty channel. It shows only the create button, and any
                // running capture is stopped.
                if (Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] != null)
                {
                    btnCreateChannel.Visible = false;
                    panelVideoSettings.Visible = true;

                    // The type combo is set from the slot's class: index 1 for DVB and index 0 for
                    // analog.
                    if (Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] is DVBSettings)
                    {
                        comboLiveVideoType2.SelectedIndex = 1;
                        PlayDVBVideo2();
                    }
                    else
                    {
                        comboLiveVideoType2.SelectedIndex = 0;
                    }

                    // Called directly because SelectedIndexChanged fires only when the index
                    // actually changes. Moving between two channels of the same type must still
                    // refill the form.
                    comboLiveVideoType2_SelectedIndexChanged(null, null);

                    // The analog capture is built only once the form holds this channel's values.
                    if (comboLiveVideoType2.SelectedIndex == 0)
                    {
                        // Builds the selected channel's capture and refreshes its video source
                        // list.
                        ApplyAdapterSettings2(true);
                    }
                }
                else
                {
                    StopLiveVideo2();
                    btnCreateChannel.Visible = true;
                    panelVideoSettings.Visible = false;
                }
            }
        }

        /// <summary>
        /// Gets called when the Analog/Digital selection is modified
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboLiveVideoType2_SelectedIndexChanged(object sender, EventArgs e)
        {            
            // Index 0 shows the analog controls and anything else the DVB controls. Each branch
            // refills its group from the slot.
            if (comboLiveVideoType2.SelectedIndex == 0)
            {
                groupDVB.Visible = false;
                groupDirectShow.Visible = true;
                // Filling the analog group can also replace a DVB slot with fresh analog settings.
                FillDirectShowSetting();
            }
            else
            {
                groupDVB.Visible = true;
                groupDirectShow.Visible = false;
                // Filling the DVB group can also replace an analog slot with fresh DVB settings.
                FillDVBSettings();
            }
        }

        /// <summary>
        /// Fills the form with DVB settings
        /// </summary>
        private void FillDVBSettings()
        {
            // Choosing DVB for an analog slot replaces that slot with default DVBSettings, so its
            // stored analog values are discarded.
            if (Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] != null)
            {
                if (!(Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] is DVBSettings))
                {
                    Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] = new DVBSettings();
                }

                DVBSettings vSettings = (DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex];
                // Each assignment can raise a DVB change handler. Those handlers compare with the
                // stored value first, so reloading the stored values does not rewrite them.
                comboDVBType2.SelectedItem = vSettings.DVBType;
                comboBandWidth2.SelectedItem = vSettings.DVBBandwidth;
                numSymbolRate2.Value = vSettings.DVBSymbolrate;
                numFrequency2.Value = vSettings.DVBFrequency;
                numProgram2.Value = vSettings.DVBProgram;
            }
        }
        #endregion

        #region Analog settings controls
        /// <summary>
        /// Fills the form with Analog settings
        /// </summary>
        private void FillDirectShowSetting()
        {
            // The format list and device lists are rebuilt with their handlers detached. Both
            // device combos end on "(none)".
            LoadVideoFormats2();
            // The device lists are rebuilt before the stored device names are selected below,
            // because the names can only be matched against items that are already listed.
            LoadAVAdapters2();

            if (Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] != null)
            {
                // Choosing analog for a DVB slot replaces it with default LiveVideoSettings, so
                // the DVB values are discarded.
                if (!(Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] is LiveVideoSettings))
                {
                    Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] = new LiveVideoSettings();
                }

                LiveVideoSettings vSettings = (LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex];
                // The handlers are attached again by now, so selecting a device raises
                // comboVideoInput2_SelectedIndexChanged, which stores the name and rebuilds the
                // capture.
                comboVideoInput2.SelectedItem = vSettings.VideoInput;
                // The stored source index is applied only if the rebuild above produced a source
                // list. A stored -1 keeps the current selection.
                if (comboVideoPort2.Items.Count > 0 && vSettings.VideoSourceIndex > -1)
                {
                    comboVideoPort2.SelectedIndex = vSettings.VideoSourceIndex;
                }

                comboVideoFormat2.SelectedItem = vSettings.VideoFormat;
                numLiveChannel.Value = vSettings.VideoChannel;
                numFramerate2.Value = (decimal)vSettings.VideoFrames;
                numResolutionH2.Value = vSettings.VideoSizeH;
                numResolutionV2.Value = vSettings.VideoSizeV;
                // Selecting the audio device rebuilds the capture again and refreshes the audio
                // source list. After that, the stored audio source index is applied the same way
                // as the video one.
                comboAudioInput2.SelectedItem = vSettings.AudioInput;
                if (comboAudioPort2.Items.Count > 0 && vSettings.AudioSourceIndex > -1)
                {
                    comboAudioPort2.SelectedIndex = vSettings.AudioSourceIndex;
                }
            }
        }

        /// <summary>
        /// Gets called when the video input device is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboVideoInput2_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoInput = comboVideoInput2.SelectedItem.ToString();
            // The slot is cast to LiveVideoSettings without a type check, so this handler relies
            // on the list channel being analog.
            ApplyAdapterSettings2(true);
        }

        /// <summary>
        /// Gets called when the video port device is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboVideoPort2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only on a real change of source with a running capture and a selected item, so
            // refills that land on the stored index do nothing.
            if (((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoSourceIndex != comboVideoPort2.SelectedIndex && 
                filters != null && captureManager != null && comboVideoPort2.SelectedIndex > -1)
            {
                try
                {
                    captureManager.VideoSource = captureManager.VideoSources[comboVideoPort2.SelectedIndex];
                    ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoSourceIndex = comboVideoPort2.SelectedIndex;
                    captureManager.PreviewWindow = this.panelLiveVideo2;
                }
                catch
                {
                    // If switching the source fails, the preview is detached and the stored index
                    // keeps its old value.
                    captureManager.PreviewWindow = null;
                }                  
            }
        }

        /// <summary>
        /// Gets called when the video format is modified
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboVideoFormat2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The format is only applied to a running capture. Without one, the selection is
            // neither applied nor stored.
            if (captureManager != null && comboVideoFormat2.SelectedItem != null)
            {
                // The slot stores the standard's name, so the comparison and the stored value both
                // use the enum's ToString().
                if (((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoFormat != comboVideoFormat2.SelectedItem.ToString())
                {
                    captureManager.VideoFormat = (DShowNET.AnalogVideoStandard)comboVideoFormat2.SelectedItem;
                    ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoFormat = comboVideoFormat2.SelectedItem.ToString();
                }
            }
        }

        /// <summary>
        /// Gets called when the resolution or framerate is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frame2_Changed(object sender, EventArgs e)
        {
            // Not guarded by allowEvents. ApplyFrameSettings2 itself does nothing unless the slot
            // is analog and a capture is running.
            ApplyFrameSettings2();
        }

        /// <summary>
        /// Gets called when the live channel is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numLiveChannel_ValueChanged(object sender, EventArgs e)
        {
            // The channel is changed only for a capture that has a tuner and only when the value
            // differs from the stored one.
            if (filters != null && captureManager != null && captureManager.Tuner != null && 
                (decimal)((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoChannel != numLiveChannel.Value)
            {
                // One chained assignment stores the channel in the slot and tunes the capture to
                // it.
                captureManager.Tuner.Channel = ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).VideoChannel = (int)numLiveChannel.Value;
            }
        }

        /// <summary>
        /// Gets called when the audio input device is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboAudioInput2_SelectedIndexChanged(object sender, EventArgs e)
        {
            ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).AudioInput = comboAudioInput2.SelectedItem.ToString();
            // false makes the rebuild refresh the audio source list instead of the video one.
            ApplyAdapterSettings2(false);
        }

        /// <summary>
        /// Gets called when the audio port is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboAudioPort2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same rule as the video source: only a real change with a running capture and a
            // selected item is applied and stored.
            if (((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).AudioSourceIndex != comboAudioPort2.SelectedIndex && 
                filters != null && captureManager != null && comboAudioPort2.SelectedIndex > -1)
            {
                try
                {
                    captureManager.AudioSource = captureManager.AudioSources[comboAudioPort2.SelectedIndex];
                    ((LiveVideoSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).AudioSourceIndex = comboAudioPort2.SelectedIndex;
                    captureManager.PreviewWindow = this.panelLiveVideo2;
                }
                catch
                {
                    captureManager.PreviewWindow = null;
                }                 
            }
        }
        #endregion        

        #region DVB settings controls
        /// <summary>
        /// Gets called when the DVB type is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboDVBType2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null item, for example while the combo is being refilled, is ignored.
            if (comboDVBType2.SelectedItem != null)
            {
                if (((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBType != comboDVBType2.SelectedItem.ToString())
                {
                    // The type's position in the combo decides the visible field: positions 0 and
                    // 1 show the symbol rate and positions 2 and up show the bandwidth.
                    panelBandWidth2.Visible = comboDVBType2.SelectedIndex >= 2;
                    panelSymbolRate2.Visible = comboDVBType2.SelectedIndex < 2;

                    ((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBType = comboDVBType2.SelectedItem.ToString();

                    PlayDVBVideo2();
                }
            }
        }

        /// <summary>
        /// Gets called when the DVB frequency is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numFrequency2_ValueChanged(object sender, EventArgs e)
        {
            // Each DVB field is stored and retuned only when it differs from the slot, so
            // FillDVBSettings reloading the stored values triggers no retune.
            if ((decimal)((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBFrequency != numFrequency2.Value)
            {
                ((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBFrequency = (int)numFrequency2.Value;

                PlayDVBVideo2();
            }
        }

        /// <summary>
        /// Gets called when the DVB program is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numProgram2_ValueChanged(object sender, EventArgs e)
        {
            // The program number is stored as an int and then shown in the status text by
            // PlayDVBVideo2.
            if ((decimal)((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBProgram != numProgram2.Value)
            {
                ((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBProgram = (int)numProgram2.Value;

                PlayDVBVideo2();
            }
        }

        /// <summary>
        /// Gets called when the DVB SymbolRate is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numSymbolRate2_ValueChanged(object sender, EventArgs e)
        {
            // The symbol rate is stored only when the value differs and is then shown again
            // through PlayDVBVideo2.
            if ((decimal)((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBSymbolrate != numSymbolRate2.Value)
            {
                ((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBSymbolrate = (int)numSymbolRate2.Value;

                PlayDVBVideo2();
            }
        }

        /// <summary>
        /// Gets called when the DVB Bandwidth is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBandWidth2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Turns the chosen bandwidth entry into a number. Index 0 stores -1, and any other
            // entry stores its leading digit.
            if (comboBandWidth2.SelectedItem != null)
            {
                int iTmp = -1;
                if (comboBandWidth2.SelectedIndex > 0)
                {
                    // Only the first character is parsed. For example, an entry whose text starts
                    // with "7" stores 7, and a two-digit value would store only its first digit.
                    iTmp = int.Parse(comboBandWidth2.SelectedItem.ToString().Substring(0, 1));
                }

                if (((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBBandwidth != iTmp)
                {
                    ((DVBSettings)Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex]).DVBBandwidth = iTmp;

                    PlayDVBVideo2();
                }
            }
        }
        #endregion
        #endregion

        #region entire tabpanel controls
        /// <summary>
        /// Gets called when Create channel button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCreateChannel_Click(object sender, EventArgs e)
        {
            // Does nothing when no channel is selected.
            if (listBoxChannels.SelectedIndex != -1)
            {
                // A new channel always starts as analog. The refresh that follows shows its
                // controls and builds its capture.
                Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] = new LiveVideoSettings();
                listBoxChannels_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Gets called when Delete channel button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteChannel_Click(object sender, EventArgs e)
        {
            // The capture is stopped before the slot is emptied, and the refresh then shows the
            // create button for the empty slot.
            StopLiveVideo2();
            // The slot is set to null rather than removed, so the list entries and slot indexes
            // stay aligned.
            Program.MySettings.LiveVideoChannels[listBoxChannels.SelectedIndex] = null;
            listBoxChannels_SelectedIndexChanged(null, null);
        }
        #endregion

		#region Admin login controls
		/// <summary>
		/// Gets called when the 'use admin password' checkbox is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkUseAdminPassword_Click(object sender, EventArgs e)
		{
			// Click runs after the checkbox has toggled, so this branch sees the new state.
			if (chkUseAdminPassword.Checked)
			{				
				// When the prompt is confirmed, the stored password is cleared, the entered flag
				// is reset, and the settings are saved at once rather than on leaving the screen.
				using (PasswordPrompt dlg = new PasswordPrompt())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        chkUseAdminPassword.Checked = false;
                        Program.MySettings.AdminPassword = "";
                        Program.MySettings.AdminPasswordEntered = false;
                        Program.MySettings.Save();
                    }
                    else
                    {
                        // If the prompt is cancelled, the checkbox is kept checked.
                        chkUseAdminPassword.Checked = true;
                    }
                }
			}
            else
            {
                // A confirmed creation prompt leaves the box checked. Cancelling leaves it
                // unchecked, and no setting is changed here.
                using (PasswordCreatePrompt dlg = new PasswordCreatePrompt())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        chkUseAdminPassword.Checked = true;
                    }
                }
            }
		}
		#endregion

        #region Form controls
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is released here, and only when disposing
            // from code rather than from the finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // The base class releases the control's own resources after the container has been
            // disposed.
            base.Dispose(disposing);
        }
        #endregion
    }
}
