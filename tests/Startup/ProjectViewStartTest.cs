using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using priberel;
using priberel.Controls;
using priberel.Forms;
using priberel.Helper;
using SharedLibrary.Code.Properties;
using Xunit;

namespace Tests.Startup
{
    public class ProjectViewStartTest
    {
        [Fact]
        public void StartWindowListsTheProjectsInTheProjectsFolder()
        {
            string projects = Path.Combine(Path.GetTempPath(), "priberel-start-" + Path.GetRandomFileName());
            string savedProjects = Program.MySettings.PathProjects;
            string savedStartup = Program.MySettings.StartupProject;
            List<string> titles = new List<string>();
            Exception failure = null;

            // As Program.Main does before new ProjectView(): paths, value processor, licence check;
            // the projects folder is a temporary one holding one project.
            Thread ui = new Thread(() =>
            {
                try
                {
                    ProjectProperties project = new ProjectProperties();
                    project.Name = "Lobby";
                    Directory.CreateDirectory(Path.Combine(projects, "Lobby"));
                    Assert.True(project.Serialize(Path.Combine(projects, "Lobby", "Lobby.ixvara")));

                    Program.MySettings.PathProjects = Program.PathProjects = projects;
                    Program.MySettings.StartupProject = "";
                    Program.ValueProcessor = new ValueProcessor();
                    Program.CheckUnlockCodeAndSetLicense();

                    using (ProjectView view = new ProjectView())
                    {
                        view.Show();
                        Application.DoEvents();
                        ProjectSelector selector = (ProjectSelector)typeof(ProjectView)
                            .GetField("projectSelector1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                        CollectTitles(selector, titles);
                    }
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();

            Program.MySettings.PathProjects = Program.PathProjects = savedProjects;
            Program.MySettings.StartupProject = savedStartup;
            Directory.Delete(projects, true);

            Assert.Null(failure);
            Assert.Contains("Lobby", titles);
        }

        static void CollectTitles(Control parent, List<string> titles)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is ProjectPreview)
                {
                    titles.Add(((ProjectPreview)child).Title);
                }
                CollectTitles(child, titles);
            }
        }
    }
}
