using System;
using System.IO;
using System.Text;
using System.Drawing;
using SharedLibrary.Components;
using SharedLibrary;
using SharedLibrary.Code;
using SharedLibrary.Code.Templates;
using SharedLibrary.Devices;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SharedLibrary.Code.Properties
{
    [Serializable()]
    public class ProjectProperties : ISerializable, IDisposable
    {
        public string Name = "";
        public string FileName = "";
        protected bool invalidated = false;
        protected Size resolution = new Size(800, 600);
        protected bool isDSSlave = false;
        public ProjectDesign Design = new ProjectDesign();
        protected int activePageIndex = -1;
        public int StartPageIndex;
        public bool UseScreensaverPage;
		public int ScreensaverPageIndex;
        public int ScreensaverWaitSeconds = 60;
        protected List<PageProperties> pages = new List<PageProperties>();
        protected List<IxvaraTimer> timers = new List<IxvaraTimer>();
        protected List<SystemVariable> systemVariables = new List<SystemVariable>();
        protected List<MacroFunction> macroFunctions = new List<MacroFunction>();
        protected List<IxvaraDevice> devices = new List<IxvaraDevice>();
        protected List<ControlTemplate> objectTemplates = new List<ControlTemplate>();
        protected List<PageTemplate> pageTemplates = new List<PageTemplate>();
        protected List<IxvaraCommand> hardwareCommands = new List<IxvaraCommand>();
        protected List<IxvaraCommand> onLoadCommands = new List<IxvaraCommand>();
        protected List<string> audioFiles = new List<string>();
        protected List<ScheduledOperations> scheduledOperations = new List<ScheduledOperations>();
        public Image DefaultImage;
        public string DefaultImageText = RM.GetString("NO_IMAGE");
        public Image PleaseStandByImage;
        public NoImageOperation NoImageOperation;
        public PleaseStandByOperation PleaseStandByOperation;
        
        public List<List<int>> MIX16x4ZonChas = new List<List<int>>(3);
        public CommandTrigger[] Triggers = new CommandTrigger[] { CommandTrigger.OnLoad };
        public CommandType[] AllowedCommandTypes = new CommandType[] { CommandType.Send };
        public CalendarStartEndAction CalendarStartEndAction;
        public byte CalendarTriggerStop;
        public bool ShowScheduledOperationsInCalendar = true;
        public int WaitTimeBetweenTLs;
        public int CalendarTriggerStopDuration;
        public bool AllowPlaybackViewerListNavigation = true;
        public bool MediaLogEnable;
        public string MediaLogFormat = "CSV";
        public int JukeboxStartMarker = 253;
        public int JukeboxTimeout;
        public int LastUsedControlID;
        public int PlaylistEndMacroFunctionIndex = -1;
        public int WingsPlatinumConnectionIndex = -1;
        public string TemporarySystemVariable = "";
        public string IxvaraVersion = "";
        public ushort LastUsedPageID = 10;


        // Renderer
        public ControlTemplateCalendar CalendarTemplate = new ControlTemplateCalendar();
        public ControlTemplateList ListTemplate = new ControlTemplateList();

        public ProjectProperties()
        {
        }

	    // Deserializes the object. 	
        protected ProjectProperties(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {                
				ActivePageIndex = info.GetInt32("ActivePageIndex");
                try
                {
                    CalendarStartEndAction = (CalendarStartEndAction)info.GetValue("CalendarStartEndAction", typeof(CalendarStartEndAction));
                    CalendarTriggerStop = info.GetByte("CalendarTriggerStop");
                    CalendarTriggerStopDuration = info.GetInt32("CalendarTriggerStopDuration");
                    CalendarTemplate = (ControlTemplateCalendar)info.GetValue("CalendarRenderer", typeof(ControlTemplateCalendar));
                    ListTemplate = (ControlTemplateList)info.GetValue("ListRenderer", typeof(ControlTemplateList));
                }
                catch
                {
                }
                DefaultImage = (Image)info.GetValue("DefaultImage", typeof(Image)); 
                try
                {
                    DefaultImageText = info.GetString("DefaultImageText");
                }
                catch
                {
                    DefaultImageText = RM.GetString("NO_IMAGE");
                }
                Design = (ProjectDesign)info.GetValue("Design", typeof(ProjectDesign));
                devices = (List<IxvaraDevice>)info.GetValue("Devices", typeof(List<IxvaraDevice>));
                Name = info.GetString("Name");
                FileName = info.GetString("FileName");
                try
                {
                    IsDigitalSignageSlave = info.GetBoolean("IsDigitalSignageSlave");
                }
                catch
                {
                    IsDigitalSignageSlave = false;
                }
                JukeboxStartMarker = info.GetInt32("JukeboxStartMarker");
                macroFunctions = (List<MacroFunction>)info.GetValue("MacroFunctions", typeof(List<MacroFunction>));
                MediaLogEnable = info.GetBoolean("MediaLogEnable");
                MediaLogFormat = info.GetString("MediaLogFormat");
                MIX16x4ZonChas = (List<List<int>>)info.GetValue("MIX16x4ZonChas", typeof(List<List<int>>));
                NoImageOperation = (NoImageOperation)info.GetValue("NoImageOperation", typeof(NoImageOperation));
                pages = (List<PageProperties>)info.GetValue("Pages", typeof(List<PageProperties>));
                PlaylistEndMacroFunctionIndex = info.GetInt32("PlaylistEndMacroFunctionIndex");
                PleaseStandByImage = (Image)info.GetValue("PleaseStandByImage", typeof(Image)); 
                PleaseStandByOperation = (PleaseStandByOperation)info.GetValue("PleaseStandByOperation", typeof(PleaseStandByOperation));
                Resolution = (Size)info.GetValue("Resolution", typeof(Size));
                ShowScheduledOperationsInCalendar = info.GetBoolean("ShowScheduledOperationsInCalendar");
                StartPageIndex = info.GetInt32("StartPageIndex");
                systemVariables = (List<SystemVariable>)info.GetValue("SystemVariables", typeof(List<SystemVariable>));
                objectTemplates = (List<ControlTemplate>)info.GetValue("Templates", typeof(List<ControlTemplate>));
                TemporarySystemVariable = info.GetString("TemporarySystemVariable");
                timers = (List<IxvaraTimer>)info.GetValue("Timers", typeof(List<IxvaraTimer>));
                WaitTimeBetweenTLs = info.GetInt32("WaitTimeBetweenTLs");
                WingsPlatinumConnectionIndex = info.GetInt32("WingsPlatinumConnectionIndex");
                hardwareCommands = (List<IxvaraCommand>)info.GetValue("HardwareCommands", typeof(List<IxvaraCommand>));
                onLoadCommands = (List<IxvaraCommand>)info.GetValue("OnLoadCommands", typeof(List<IxvaraCommand>));
                audioFiles = (List<string>)info.GetValue("AudioFiles", typeof(List<string>));
                scheduledOperations = (List<ScheduledOperations>)info.GetValue("ScheduledCommands", typeof(List<ScheduledOperations>));
                try
                {
                    IxvaraVersion = info.GetString("IxvaraVersion");
                }
                catch
                {
                    IxvaraVersion = "2.0.8";
                }
                try
                {
                    UseScreensaverPage = info.GetBoolean("UseScreensaverPage");
                    ScreensaverPageIndex = info.GetInt32("ScreensaverPageIndex");
                    ScreensaverWaitSeconds = info.GetInt32("ScreensaverWaitSeconds");
                }
                catch
                {
                    UseScreensaverPage = false;
                    ScreensaverPageIndex = StartPageIndex;
                    ScreensaverWaitSeconds = 60;
                }
                try
                {
                    LastUsedPageID = (ushort)info.GetValue("LastUsedPageID", typeof(ushort));
                }
                catch
                {
                    LastUsedPageID = 10;
                }
            }
            catch
            {
            }
        }

	    // Serializes the object.		
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("ActivePageIndex", ActivePageIndex);
            info.AddValue("AudioFiles", AudioFiles);
            info.AddValue("CalendarStartEndAction", CalendarStartEndAction);
            info.AddValue("CalendarTriggerStop", CalendarTriggerStop);
            info.AddValue("CalendarTriggerStopDuration", CalendarTriggerStopDuration);
            info.AddValue("CalendarRenderer", CalendarTemplate);
            info.AddValue("ListRenderer", ListTemplate);
            info.AddValue("DefaultImage", DefaultImage);
            info.AddValue("DefaultImageText", DefaultImageText);
            info.AddValue("Design", Design);
            info.AddValue("Devices", Devices);
            info.AddValue("Name", Name);
            info.AddValue("FileName", FileName);
            info.AddValue("HardwareCommands", HardwareCommands);
            info.AddValue("IsDigitalSignageSlave", IsDigitalSignageSlave);
            info.AddValue("IxvaraVersion", IxvaraVersion);
            info.AddValue("JukeboxStartMarker", JukeboxStartMarker);
            info.AddValue("MacroFunctions", MacroFunctions);
            info.AddValue("MediaLogEnable", MediaLogEnable);
            info.AddValue("MediaLogFormat", MediaLogFormat);
            info.AddValue("MIX16x4ZonChas", MIX16x4ZonChas);
            info.AddValue("NoImageOperation", NoImageOperation);
            info.AddValue("OnLoadCommands", OnLoadCommands);
            info.AddValue("Pages", Pages);
            info.AddValue("PlaylistEndMacroFunctionIndex", PlaylistEndMacroFunctionIndex);
            info.AddValue("PleaseStandByImage", PleaseStandByImage); 
            info.AddValue("PleaseStandByOperation", PleaseStandByOperation);
            info.AddValue("Resolution", Resolution);
            info.AddValue("ScheduledCommands", ScheduledCommands);
            info.AddValue("ShowScheduledOperationsInCalendar", ShowScheduledOperationsInCalendar);
            info.AddValue("StartPageIndex", StartPageIndex);
            info.AddValue("UseScreensaverPage", UseScreensaverPage);
			info.AddValue("ScreensaverPageIndex", ScreensaverPageIndex);
            info.AddValue("ScreensaverWaitSeconds", ScreensaverWaitSeconds);
            info.AddValue("SystemVariables", SystemVariables);
            info.AddValue("Templates", Templates);
            info.AddValue("TemporarySystemVariable", TemporarySystemVariable);
            info.AddValue("Timers", Timers);
            info.AddValue("WaitTimeBetweenTLs", WaitTimeBetweenTLs);            
            info.AddValue("WingsPlatinumConnectionIndex", WingsPlatinumConnectionIndex);  
            info.AddValue("License", LicenseType.Premium);
            info.AddValue("ObjectsToCheck", null);
			info.AddValue("OS", OSType.XP);
            info.AddValue("UseDirect3D", false);
            info.AddValue("LastUsedPageID", LastUsedPageID);
        }



        // Methods ==============================================

        public Size Resolution
        {
            get { return resolution; }
            set
            {
                resolution = value;
            }
        }

        public int ActivePageIndex
        {
            get { return activePageIndex; }
            set 
            { 
                activePageIndex = value;
            }
        }

        public PageProperties ActivePage
        {
            get
            {
                if (ActivePageIndex >= 0 && ActivePageIndex < Pages.Count)
                    return Pages[ActivePageIndex];
                else
                    return null;
            }
            set
            {
                for(int i=0; i < Pages.Count; i++)
                    if (Pages[i].Name == value.Name)
                    {
                        ActivePageIndex = i;
                        break;
                    }
            }
        }

        public List<PageProperties> Pages
        {
            get { return pages; }
        }

        public List<IxvaraDevice> Devices
        {
            get { return devices; }
        }

        public List<IxvaraTimer> Timers
        {
            get { return timers; }
        }

        public List<MacroFunction> MacroFunctions
        {
            get { return macroFunctions; }
        }

        public List<SystemVariable> SystemVariables
        {
            get { return systemVariables; }
        }

        public List<ControlTemplate> Templates
        {
            get { return objectTemplates; }
        }
        
        public List<PageTemplate> PageTemplates
        {
            get { return pageTemplates; }
        }

        public List<IxvaraCommand> HardwareCommands
        {
            get { return hardwareCommands; }
        }

        public List<IxvaraCommand> OnLoadCommands
        {
            get { return onLoadCommands; }
        }

        public List<string> AudioFiles
        {
            get { return audioFiles; }
        }

        public List<ScheduledOperations> ScheduledCommands
        {
            get { return scheduledOperations; }
        }

        public int ObjectCount
        {
            get
            {
                int count = 0;
                for (int i = 0; i < Pages.Count; i++)
                {
                    count += Pages[i].Controls.Count;
                }
                return count;
            }
        }

        public bool HasWingsPlatinumConnections
        {
            get
            {
                for(int i=0;i<devices.Count;i++)
                    if(devices[i] is DeviceWingsPlatinum)
                        return true;
                return false;
            }
        }

        public LicenseModel License
        {
            get 
            { 
                return new LicenseModelPremium(); 
            }
        }

        public bool IsDigitalSignageSlave
        {
            get
            {
                return isDSSlave;
            }
            set
            {
                isDSSlave = value;
            }
        }

        public bool Serialize(string path)
        {
            Stream myStream = null;
            try
            {
                myStream = File.OpenWrite(path);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bin = 
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bin.Serialize(myStream, this);
                myStream.Close();
                return File.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (myStream != null)
                    myStream.Close();
            }
        }

        public static ProjectProperties Deserialize(string path)
        {
            Stream myStream = null;
            ProjectProperties retObj = null;
            try
            {
                if (File.Exists(path))
                {
                    myStream = File.OpenRead(path);
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bin = 
                        new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();                    
                    retObj = (ProjectProperties)bin.Deserialize(myStream);
                    retObj.FileName = path;
                    myStream.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (myStream != null)
                    myStream.Close();
            }
            return retObj;
        }
        
        public ControlTemplate GetObjectTemplateByName(string templateName, ObjectType type)
        {
            foreach (ControlTemplate templ in Templates)
            {
                if (templ.Name == templateName)
                {

                    if (templ is ControlTemplateButton && type == ObjectType.Button)
                        return templ;
                    if (templ is ControlTemplateChart && type == ObjectType.Chart)
                        return templ;
                    if (templ is ControlTemplateFader && type == ObjectType.Fader)
                        return templ;
                    if (templ is ControlTemplateIndicator && type == ObjectType.Indicator)
                        return templ;
                    if (templ is ControlTemplateKeyboard && type == ObjectType.Keyboard)
                        return templ;
                    if (templ is ControlTemplateLabel && type == ObjectType.Label)
                        return templ;
                    if (templ is ControlTemplateMedia && type == ObjectType.Media)
                        return templ;
                    if (templ is ControlTemplateStatusbar && type == ObjectType.Statusbar)
                        return templ;
                    if (templ is ControlTemplateTextfield && type == ObjectType.Textfield)
                        return templ;
                }
            }

            if (templateName == Design.TemplateButton.Name && type == ObjectType.Button)
                return Design.TemplateButton;
            if (templateName == Design.TemplateChart.Name && type == ObjectType.Chart)
                return Design.TemplateChart;
            if (templateName == Design.TemplateFader.Name && type == ObjectType.Fader)
                return Design.TemplateFader;
            if (templateName == Design.TemplateIndicator.Name && type == ObjectType.Indicator)
                return Design.TemplateIndicator;
            if (templateName == Design.TemplateKeyboard.Name && type == ObjectType.Keyboard)
                return Design.TemplateKeyboard;
            if (templateName == Design.TemplateLabel.Name && type == ObjectType.Label)
                return Design.TemplateLabel;
            if (templateName == Design.TemplateMedia.Name && type == ObjectType.Media)
                return Design.TemplateMedia;
            if (templateName == Design.TemplateStatusbar.Name && type == ObjectType.Statusbar)
                return Design.TemplateStatusbar;
            if (templateName == Design.TemplateTextfield.Name && type == ObjectType.Textfield)
                return Design.TemplateTextfield;
            
            return null;
        }

        public string ParseString(string s)
        {
            if (s != null)
            {
                try
                {
                    int loopCounter = 0;
                    while (s.Contains("%"))
                    {
                        for (int i = 0; i < systemVariables.Count; i++)
                        {
                            s = s.Replace("%" + systemVariables[i].Name + "%", "" + systemVariables[i].Value);
                        }
                        loopCounter++;
                        if (loopCounter == 10)
                            break;
                    }
                }
                catch (Exception) { }
            }
            return s;
        }

        public string ParseString(string s, ControlProperties obj)
        {
            if (s != null)
            {
                s = ParseString(s);
                if (obj != null)
                {
                    if (obj.ObjectType == ObjectType.Keyboard || obj.ObjectType == ObjectType.Textfield)
                        s = s.Replace("%Value%", obj.Text);
                    else
                        s = s.Replace("%Value%", "" + obj.Value);
                }
            }
            return s;
        }

        public string ParseString(string s, SystemVariable sysvar)
        {
            if (s != null)
            {
                s = ParseString(s);
                if (sysvar != null)
                    s = s.Replace("%Value%", "" + sysvar.Value);
            }
            return s;
        }

        public ControlProperties FindControl(int id)
        {
            if (Pages != null && Pages.Count > 0)
                for (int i = 0; i < Pages.Count; i++)
                {
                    for (int j = 0; j < Pages[i].Controls.Count; j++)
                    {
                        ControlProperties p = Pages[i].Controls[j];
                        if (p.Id == id) return p;
                    }
                }
            return null;
        }

        public IxvaraDevice FindDevice(string name)
        {
            // in sendcommands will find ports too, e.g. Virtual IPR1:1
            string devicename = name.Split(':')[0];
            foreach (IxvaraDevice d in devices)
                if (d.DisplayName == devicename || d.Name == devicename)
                    return d;
            return null;
        }

        public IxvaraTimer FindTimer(string name)
        {
            foreach (IxvaraTimer t in timers)
                if (t.Name == name)
                    return t;
            return null;
        }

        public SystemVariable FindSystemVariable(string var_name)
        {
            lock (this)
            {
                if (var_name != null && !var_name.Equals(""))
                {
                    //remove %
                    var_name = var_name.Replace("%", "");
                    //find variable
                    for (int i = 0; i < systemVariables.Count; i++)
                    {
                        //find the first match as the iPad sometimes sends the same remote index over
                        if (systemVariables[i].Name.ToLower().Equals(var_name.ToLower()))
                            return systemVariables[i];
                    }
                    try
                    {
                        // if it doesn't exist, maybe it's a number that got passed
                        int tO = (int)Int32.Parse(var_name);
                        SystemVariable sysvar = new SystemVariable();
                        sysvar.Value = "" + tO;
                        return sysvar;
                    }
                    catch (Exception) { }
                    try
                    {
                        // if it doesn't exist, maybe it's a number (type double) that got passed
                        double tO = (double)Double.Parse(var_name);
                        SystemVariable sysvar = new SystemVariable();
                        sysvar.Value = "" + tO;
                        return sysvar;
                    }
                    catch (Exception) { }
                }
                return null;
            }
        }

        public MacroFunction FindMacroFunction(int ri)
        {
            for (int i = 0; i < MacroFunctions.Count; i++)
                if (MacroFunctions[i].RemoteIndex == ri) return MacroFunctions[i];
            return null;
        }

        public MacroFunction FindMacroFunction(string name)
        {
            for (int i = 0; i < MacroFunctions.Count; i++)
                if (MacroFunctions[i].Name.Equals(name)) return MacroFunctions[i];
            return null;
        }

        public ScheduledOperations FindScheduledCommand(string name)
        {
            foreach (ScheduledOperations s in scheduledOperations)
                if (s.Name == name)
                    return s;
            return null;
        }

        public List<int> FindWingsPlatinumConnectionIndices()
        {
            List<int> indices = new List<int>();
            for (int i = 0; i < devices.Count; i++)
                if (devices[i] is DeviceWingsPlatinum)
                    indices.Add(i);
            return indices;
        }

        public int GetPageIndexFromRemoteIndex(int remote_index)
        {
            if (remote_index > 0)
            {
                for (int i = 0; i < Pages.Count; i++)
                    if (Pages[i].RemoteIndex == remote_index) return i;
            }
            return -1;
        }

        public int CreateUniqueId()
        {
            foreach (PageProperties page in this.Pages)
                foreach (ControlProperties obj in page.Controls)
                {
                    if (obj.Id > LastUsedControlID)
                        LastUsedControlID = obj.Id;
                }
            LastUsedControlID++;
            return LastUsedControlID;
        }

        public ushort CreateUniquePageID()
        {
            foreach (PageProperties page in Pages)
            {
                if (page.UniqueID > LastUsedPageID)
                    LastUsedPageID = page.UniqueID;
            }
            LastUsedPageID += 10;
            return LastUsedPageID;
        }   


        #region IDisposable Members

        ~ProjectProperties()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // checked - all images & pages
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {

                    for (int i=0;i<pages.Count;i++)
                    {
                        if (pages[i] != null)
                            pages[i].Dispose();
                        pages[i] = null;
                        if (DefaultImage != null)
                            DefaultImage.Dispose();
                        DefaultImage = null;
                        if (PleaseStandByImage != null)
                            PleaseStandByImage.Dispose();
                        PleaseStandByImage = null;
                    }                    
                }
                this.disposed = true;
            }
        }

        #endregion

        private bool disposed;
    }
}
