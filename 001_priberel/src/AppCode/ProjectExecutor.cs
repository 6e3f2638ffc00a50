/*
 * Runs a project on its own STA thread. Run creates that thread with the configured culture.
 * Execute loads the project from ProjectPath, or, for the digital signage client, from a file
 * fetched through the signage database. It then scales the project to the screen when needed,
 * builds a WFProject, checks it against the licence, runs its screen until it closes and tears it
 * down. Static fields hold the running project and its properties; Close asks the current screen
 * to close itself on its own thread. DeviceConnection is the base for device links: subclasses
 * supply Main, Close and Send, and Error closes a link, waits and restarts it through its
 * controller.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;

using priberel.Forms;
using priberel.Controls;
using priberel.DigitalSignage;
using priberel.DigitalSignage.Database;

using SharedLibrary.Code.Properties;

using SharedLibrary.Controls;
using SharedLibrary.Devices;

namespace priberel.AppCode
{
  public partial class ProjectExecutor
  {
    /// <summary>
    /// Thread running Execute; each call to Run replaces it with a new one.
    /// </summary>
    private static Thread screenThread;
    private static ViewerProject viewerProject;
    public static string ProjectPath;

    /// <summary>
    /// Set at the start of Execute and cleared only when this run's project is cleared in its
    /// finally block.
    /// </summary>
    public static bool IsRunning;

    private static ProjectProperties projectProps;

    /// <summary>
    /// Multiplies the resolution, every page size and each control's location and size by factor,
    /// rounding positions and sizes with Math.Round. A control's font is scaled only for the first
    /// control met with each template, tracked in ts. Example: factor 1.5 turns 1280x720 into
    /// 1920x1080, and a control at (101, 40) sized 33x20 into (152, 60) sized 50x30, because
    /// Math.Round rounds halves to even.
    /// </summary>
    private void ScaleProject(ProjectProperties projectProps, double factor)
    {      
      if (factor != 1)
      {
         // ZoomValue is updated only when the project is actually rescaled.
         Program.ZoomValue = factor;

        projectProps.Resolution = new System.Drawing.Size((int)(projectProps.Resolution.Width * factor), (int)(projectProps.Resolution.Height * factor));

        List<SharedLibrary.Code.Templates.ControlTemplate> ts = new List<SharedLibrary.Code.Templates.ControlTemplate>();
        foreach (PageProperties page in projectProps.Pages)
        {
          page.Size = projectProps.Resolution;
          foreach (ControlProperties prop in page.Controls)
          {
            try
            {

              string s = prop.GetType() + prop.Template.Name;

              if (!ts.Contains(prop.Template))
              {
                prop.Font = new Font(prop.Font.Name, (float)(prop.Font.SizeInPoints * factor), prop.Font.Style, GraphicsUnit.Point);
                ts.Add(prop.Template);
              }
              prop.RealLocation = new System.Drawing.Point((int)Math.Round( prop.RealLocation.X * factor), (int)Math.Round(prop.RealLocation.Y * factor));              
              prop.RealSize = new System.Drawing.Size((int)Math.Round(prop.RealSize.Width * factor),(int)Math.Round(prop.RealSize.Height * factor));

              // Control images are rebuilt for the new size and font.
              prop.CreateObjectImages();
            }
            catch (Exception ex)
            {
              // An error on one control shows its message, and scaling goes on with the next
              // control.
              MessageBox.Show(ex.Message);
            }
          }          
        }
        ts.Clear();
      }
    }

    /// <summary>
    /// Connects to the display database if needed, finds this display by DSDisplayID and the
    /// project of its display group, copies that project to SlaveProject.tcpd in the DSSlaveProject
    /// folder and deserializes it. Throws when no display or no project is found. Returns null when
    /// deserializing fails. Without a database connection, the last local copy is used.
    /// </summary>
    private ProjectProperties DownloadDigitalSignageDisplayProject()
    {
      ProjectProperties tProjectProps = null;

      if (Program.DigitalSignageDBDisplay == null)
      {
        Program.ConnectDigitalSignageDB(DSMode.Display);
      }
      if (!Program.DigitalSignageDBDisplay.Connected)
      {
        Program.DigitalSignageDBDisplay.Connect(DSMode.Display);
      }

      String ProjectSlavePath = Program.CommonAppDataPath + "\\DSSlaveProject";

      if (Program.DigitalSignageDBDisplay.Connected)
      {
        Program.DigitalSignageDisplay = Program.DigitalSignageDBDisplay.DisplayAt(Program.MySettings.DSDisplayID);

        if (Program.DigitalSignageDisplay == null)
        {//no display found!           
          throw new Exception(SharedLibrary.Components.RM.GetString("DS_ERROR_DISPLAY"));
        }

        String location = Program.DigitalSignageDBDisplay.ProjectByDisplayGroup(Program.DigitalSignageDisplay.DisplayGroupId);
        if (location.Length == 0)
        {//no project for this display group
          throw new Exception(SharedLibrary.Components.RM.GetString("DS_ERROR_PROJECT"));
        }

        try
        {
          if (!System.IO.Directory.Exists(ProjectSlavePath))
          {
            System.IO.Directory.CreateDirectory(ProjectSlavePath);
          }
        }
        catch { }

        IFileStorage files = null;
        DSSettings settings = Program.DigitalSignageDBDisplay.Settings;
        switch (settings.TransferMode)
        {
          case TransferMode.SharedFolder:
            files = new FileStorageShared();
            files.Database = Program.DigitalSignageDBDisplay;
            // In shared folder mode, the file is copied only when the UTC last-write times of the
            // source and the local copy differ, so an unchanged project is not copied again.
            if (!System.IO.File.GetLastWriteTimeUtc(settings.PathSharedFolder + "\\" + location + ".tcpd").Equals(System.IO.File.GetLastWriteTimeUtc(ProjectSlavePath + "\\SlaveProject.tcpd")))
            {
              files.DownloadMedia(settings.PathSharedFolder + "\\" + location + ".tcpd", ProjectSlavePath + "\\SlaveProject.tcpd", true);
            }
            break;
          case TransferMode.FTP:
            files = new FileStorageFTP();
            files.Database = Program.DigitalSignageDBDisplay;

            // In FTP mode, the download goes to a temporary file and is skipped when that file's
            // creation time equals the FTP creation date.
            String filename = ProjectSlavePath + "\\SlaveProject_temp.tcpd";

            bool downloadProject = true;
            if (System.IO.File.Exists(filename))
            {
              System.DateTime ftpProjDate = files.CreationDate(location + ".tcpd");
              System.IO.FileInfo localFile = new System.IO.FileInfo(filename);
              if (localFile != null && ftpProjDate.CompareTo(localFile.CreationTime) == 0)
              {
                downloadProject = false;
              }
            }
            if (downloadProject)
            {
              files.DownloadMedia(location + ".tcpd", filename, true);              
              System.IO.File.Copy(filename, ProjectSlavePath + "\\SlaveProject.tcpd", true);
            }
            // When the download was skipped but SlaveProject.tcpd is missing, it is restored from
            // the temporary file.
            if (!System.IO.File.Exists(ProjectSlavePath + "\\SlaveProject.tcpd"))
            {
              System.IO.File.Copy(filename, ProjectSlavePath + "\\SlaveProject.tcpd", true);
            }
            break;
        }

        try
        {
          tProjectProps = ProjectProperties.Deserialize(ProjectSlavePath + "\\SlaveProject.tcpd");
        }
        catch (Exception ex)
        {//No Project found!
          // A project that cannot be read leaves tProjectProps null, and Execute then reports the
          // load error.
          Program.WriteLog(ex.ToString() + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);          
        }
      }
      else
      {//offline
        // Offline, the last project downloaded is used, if one exists.
        if (System.IO.File.Exists(ProjectSlavePath + "\\SlaveProject.tcpd"))
        {
          try
          {
            tProjectProps = ProjectProperties.Deserialize(ProjectSlavePath + "\\SlaveProject.tcpd");                            
          }
          catch (Exception ex)
          {
            Program.WriteLog(ex.ToString() + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);          
          }
        }
      }

      return tProjectProps;
    }

    /// <summary>
    /// BeginInvoke queues KillMe on the screen's own UI thread, so Close can be called from any
    /// thread; CurrentScreen is cleared at once without waiting for the screen to close. If
    /// queueing throws, CurrentScreen stays set.
    /// </summary>
    public static void Close()
    {
      if (Program.CurrentScreen != null)
      {
        try
        {
          Program.CurrentScreen.BeginInvoke(new EventHandler(Program.CurrentScreen.KillMe)); 
          Program.CurrentScreen = null;
          GC.Collect();
         }
        catch
        {
          GC.Collect();
        }
      }
    }

    /// <summary>
    /// Body of the screen thread: loads the project, builds its screen, checks it against the
    /// licence, starts its connections and runs the screen until it is closed. Afterwards the
    /// project is disposed and the program returns to the project list.
    /// </summary>
    private void Execute()
    {
      IsRunning = true;
      WFProject project = null;
      Thread dynamicComponents = null;

      try
      {
        if (Program.Server != null)
        {
          Program.Server.Status = priberel.Helper.ServerStatus.Loading;
        }

        // The standard client has no project file of its own; its project comes from the
        // digital signage database.
        if (ProjectPath.IndexOf("Digital Signage Client") > 0)
        {
          projectProps = DownloadDigitalSignageDisplayProject();
        }
        else
        {
          projectProps = ProjectProperties.Deserialize(ProjectPath);
        }

        // Null comes from a failed deserialization or a signage project that could not be read;
        // the finally block still runs with project null and clears the shared state.
        if (projectProps == null)
        {
          Program.ErrorOccured(SharedLibrary.Components.RM.GetString("ERROR_PROJECT_LOAD") + ": " + ProjectPath);
          return;
        }

        // A full-screen project is scaled to fill the primary screen, keeping its aspect ratio.
        double factor = 1;
        if (Program.MySettings.ScreenFullscreen && projectProps.Resolution.Width > 0 && projectProps.Resolution.Height > 0)
        {
          Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
          // Example: a 1280x720 project on a 1920x1200 screen gives min(1.5, 1.667) = 1.5, so it
          // fills the width at 1920x1080.
          factor = Math.Min((double)bounds.Width / projectProps.Resolution.Width, (double)bounds.Height / projectProps.Resolution.Height);
        }
        ScaleProject(projectProps, factor);

        // The project is stored before the licence check, so the finally block disposes it even
        // when the check throws.
        viewerProject = project = new WFProject(projectProps);
        Program.CurrentProject = project;
        Program.CurrentScreen = project.Screen;

        // Only a thrown restriction stops the start; the returned value is not used here.
        CheckProjectToLicense(project);

        Program.CurrentScreen.UpdateSettings();
        project.SetVisibilityVariableListeners();
        project.CreateBackgroundThreads();

        // Connections, timers and the jukebox start beside the screen, so the screen shows while
        // the devices are still connecting.
        dynamicComponents = new Thread(new ThreadStart(project.StartDynamicComponents));
        dynamicComponents.IsBackground = true;
        dynamicComponents.Start();

        if (Program.Server != null)
        {
          Program.Server.Status = priberel.Helper.ServerStatus.Running;
        }
        priberel.Helper.EventLogger.Log("SYSTEM;Project started: " + project.Name);

        // Blocks in the screen's message loop until the screen closes.
        project.Run(Program.MySettings.ProjectLocation);
      }
      catch (ThreadAbortException)
      {
      }
      catch (Exception ex)
      {
        // A licence restriction or a digital signage error ends the start with its message.
        Program.WriteLog(ex.ToString());
        MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
      }
      finally
      {
        if (project != null)
        {
          priberel.Helper.EventLogger.Log("SYSTEM;Project ended: " + project.Name);

          // A screen closed within its first seconds ends the start-up thread, so that it does not
          // go on over the closed pages. The jukebox is saved with its edits only after a start-up
          // that ran to its end, which loaded it.
          if (dynamicComponents != null)
          {
            if (dynamicComponents.IsAlive)
            {
              // Join waits until the aborted start-up thread has ended before the project is
              // disposed.
              dynamicComponents.Abort();
              dynamicComponents.Join();
            }
            else
            {
              project.SaveJukebox();
            }
          }

          // Disposing stops the connections, which still read Program.CurrentProject.
          project.Dispose();

          try
          {
            // The screen may already have been disposed when it closed.
            if (!project.Screen.IsDisposed)
            {
              project.Screen.Dispose();
            }
          }
          catch { }
        }

        // Only this run's project is cleared; a project started meanwhile stays current.
        if (Program.CurrentProject == null || Program.CurrentProject == project)
        {
          Program.CurrentProject = null;
          // CurrentScreen is cleared only while it is still this project's screen.
          if (project == null || Program.CurrentScreen == project.Screen)
          {
            Program.CurrentScreen = null;
          }
          viewerProject = null;
          projectProps = null;
          IsRunning = false;
        }

        // When another project replaces this one, the program does not return to the list.
        if (!Program.SuppressProjectFinalize)
        {
          if (Program.Server != null)
          {
            Program.Server.Status = priberel.Helper.ServerStatus.Idle;
          }

          if (Program.MySettings.HideTaskbar)
          {
            Taskbar.Show();
          }
          Cursor.Show();

          if (Program.ProjectView != null)
          {
            try
            {
              Program.ProjectView.BeginInvoke(new MethodInvoker(Program.ProjectView.BringToFront));
            }
            catch { }
          }
        }
        // The flag is reset after every run, so it affects only the run that was replaced.
        Program.SuppressProjectFinalize = false;

        GC.Collect();
      }
    }

    public static void Run()
    {
      // A new ProjectExecutor is made for each run, but the state it uses is static and shared
      // between runs.
      screenThread = new Thread(new ProjectExecutor().Execute);
      screenThread.CurrentCulture = CultureInfo.CreateSpecificCulture(priberel.Properties.Settings.Default.Language);
      screenThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
      // Windows Forms needs a single-threaded apartment for the screen and its controls.
      screenThread.SetApartmentState(ApartmentState.STA);
      screenThread.Start();
    }

    /// <summary>
    /// Starts with the controller count, removes Outlook event and inactive controllers, adds one
    /// for a digital signage slave, and subtracts one for each repeated endpoint. An endpoint is
    /// the IP, or else the Outlook profile when the IP is empty or 0.0.0.0. Example: 6 controllers,
    /// one inactive, one Outlook event, two of the rest sharing an IP give 4 - 1 = 3. Three
    /// connections are free of the limit, so 3 - 3 = 0 passes for any limit of zero or more.
    /// </summary>
    public static bool CheckProjectToLicense(ViewerProject project) {
      if (Program.License == null) {
        return false;
      }
        
      int conns = project.Controllers.Count;
      
      int addConn = 0;
      if (project.Properties.IsDigitalSignageSlave)
        addConn++;

      List<String> endPoints = new List<string>();
      foreach(ConnectionController con in project.Controllers)
      {
        if (con.DeviceType == DeviceProtocolType.OUTLOOK_EVENT)
        {
          conns--;
        }
        else if (con.IsActive)
        {
          if (con.IP != "" && con.IP != "0.0.0.0") {
            endPoints.Add(con.IP);
          } else if (con.OutlookProfile != "") {
            endPoints.Add(con.OutlookProfile);
          }
        }
        else
          conns--;
      }

      List<String> fEndPoints = new List<string>();
      foreach (String endPoint in endPoints)
      {
        if (!fEndPoints.Contains(endPoint))
          fEndPoints.Add(endPoint);
        else 
          addConn--;
      }
      
      // A limit of -1 means no limit, both here and for pages.
      if ((Program.License.MaxConnections != -1) && (conns + addConn - 3> Program.License.MaxConnections)) {
        throw new Exception(SharedLibrary.Components.RM.GetString("LICENSE_RESTRICT")+" "+Program.License.MaxConnections+" "+SharedLibrary.Components.RM.GetString("CONNECTIONS"));
      }

      int activePages = 0;
      foreach (IPage page in project.Pages) {
        if (page.Properties.IsActive) {
          activePages++;
        }
      }

      if ((Program.License.MaxPages != -1) && (activePages > Program.License.MaxPages)) {
        throw new Exception(SharedLibrary.Components.RM.GetString("LICENSE_RESTRICT") + " " + Program.License.MaxPages + " " + SharedLibrary.Components.RM.GetString("PAGES"));
      }

      // Any controller of an excluded type fails the check, whether active or not, always with the
      // LICENSE_RESTRICTION_OUTLOOK message.
      if (Program.License.ExludedDeviceTypes != null) {
        for (int i = 0; i < Program.License.ExludedDeviceTypes.Length; i++) {
          for (int j = 0; j < project.Controllers.Count; j++) {
            if (project.Controllers[j].DeviceType == Program.License.ExludedDeviceTypes[i]) {
              throw new Exception(SharedLibrary.Components.RM.GetString("LICENSE_RESTRICTION_OUTLOOK"));
            }
          }
        }
      }

      // True means all checks passed; false is returned only when no licence is loaded.
      return true;
    }
  }

  /// <summary>
  /// Base for one device link, holding its endpoints, protocol, error state and the controller that
  /// can restart it.
  /// </summary>
  public abstract class DeviceConnection
  {   
    public string IP;
    public int Port;
    protected bool innerConnected;
    public bool ErrorOccured;
    public string ErrorMessage = "";
    protected System.Net.IPEndPoint RemoteEnd;
    public System.Net.IPEndPoint LocalEnd;
    public ConnectionController Controller;

    public priberel.DeviceProtocols.DeviceProtocol DeviceProtocol;
    public delegate void ConnectionStateChanged();
    public event ConnectionStateChanged ConnectionStateChangedEvent;

    public abstract void Main();
    public abstract void Close();
    public abstract void Send(byte[] bytes, bool wrapProtocol);

    /// <summary>
    /// Marks the link as failed, closes it and waits 5.5 seconds before a restart is requested.
    /// </summary>
    public void Error()
    {
      ErrorOccured = true;

      Close();

      System.Threading.Thread.Sleep(5500);

      // The restart runs on a thread of its own: its Stop aborts the connection thread, which may
      // be this one, and would then never start the new connection.
      new System.Threading.Thread(delegate()
      {
        try
        {
          // Errors from the restart are dropped, so a failing restart leaves the link closed.
          Controller.KillAndRestart(null, null);
        }
        catch { }
      }).Start();
    }

    /// <summary>
    /// The event fires only when the value actually changes, so setting the same value twice raises
    /// it once.
    /// </summary>
    public bool Connected
    {
      get { return innerConnected; }
      set { if (innerConnected != value) {
        innerConnected = value;
        if (ConnectionStateChangedEvent != null)
        {
          ConnectionStateChangedEvent();
        }
      }}
    }
  }
}
