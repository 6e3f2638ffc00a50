using System;
using System.Threading;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.Forms;
using SharedLibrary.Components;
using Xunit;
using static Tests.Viewer.ViewerSession;

namespace Tests.Viewer
{
    /// <summary>
    /// Projects started from the picker window, on its own thread as the program's main window.
    /// </summary>
    [Collection("Viewer")]
    public class PickerTests
    {
        [Fact]
        public void PickerShowsDemoMessageEndsRunningProjectForTheNextAndGetsControlBack()
        {
            string first = Save(NewProject("First", Page("One")));
            string second = Save(NewProject("Second", Page("Two")));
            ProjectView view = null;
            Exception failed = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    view = new ProjectView();
                    Application.Run(view);
                }
                catch (Exception ex)
                {
                    failed = ex;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            WaitUntil(() => failed != null || (view != null && view.IsHandleCreated));
            Assert.Null(failed);
            Program.ProjectView = view;
            try
            {
                // Without a licence, on a machine with a network adapter, the picker says so first.
                Program.WirelessAdapterCount = 1;
                view.BeginInvoke(new MethodInvoker(() => view.ExecuteProject(first)));
                Form message = null;
                WaitUntil(() => (message = (Form)view.Invoke(new Func<Form>(() => Open(RM.GetString("LICENSE"))))) != null);
                view.Invoke(new MethodInvoker(message.Close));
                WaitUntil(() => Program.CurrentProject != null && Program.CurrentProject.Name == "First" && Program.CurrentScreen != null);
                Form firstScreen = Program.CurrentScreen;

                Program.WirelessAdapterCount = -1;
                view.Invoke(new MethodInvoker(() => view.ExecuteProject(second)));
                WaitUntil(() => Program.CurrentProject != null && Program.CurrentProject.Name == "Second" && Program.CurrentScreen != null && Program.CurrentScreen.Visible);
                Assert.True(firstScreen.IsDisposed);

                ProjectExecutor.Close();
                WaitUntil(() => !ProjectExecutor.IsRunning && Program.CurrentProject == null);
                Assert.False(Program.SuppressProjectFinalize);
                Assert.True((bool)view.Invoke(new Func<bool>(() => view.Visible && !view.IsDisposed)));
            }
            finally
            {
                Program.WirelessAdapterCount = -1;
                Program.ProjectView = null;
                if (ProjectExecutor.IsRunning)
                {
                    Stop();
                }
                view.Invoke(new MethodInvoker(view.Dispose));
                ui.Join(5000);
            }
        }

        static Form Open(string caption)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Text == caption && form.Visible)
                {
                    return form;
                }
            }
            return null;
        }
    }
}
