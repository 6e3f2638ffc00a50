using System.Drawing;
using System.IO;
using priberel;
using priberel.AppCode;
using priberel.Controls.WF;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using Tests.Devices;
using Xunit;
using static Tests.Viewer.ViewerSession;

namespace Tests.Viewer
{
    [Collection("Viewer")]
    public class MediaTests
    {
        [Fact]
        public void MediaControlShowsImageAndPresentationAndBrowserSitsOnPage()
        {
            ControlPropertiesMedia media = new ControlPropertiesMedia(200, 150, 10, 10);
            media.Id = 1;
            media.RemoteIndex = 5;
            media.Name = "Screen";
            ControlPropertiesWebbrowser web = new ControlPropertiesWebbrowser(300, 200, 300, 10);
            web.Id = 2;
            string image = Path.Combine(Root, "red.png");
            using (Bitmap red = new Bitmap(20, 20))
            {
                using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
                red.Save(image);
            }
            WFProject running = Start(NewProject("Media", Page("One", media, web)));
            try
            {
                WFMediaNew control = (WFMediaNew)running.FindObjectInProject(1, false);
                Assert.IsType<WFMediaPPT>(control);
                Program.CurrentScreen.Invoke(Program.CurrentScreen.PlayMediaDelegate, (byte)5, image, false, false, null, false);
                Assert.NotNull(control.Image);

                // A presentation goes to the viewer program of the settings, docked over the area.
                string viewer = Path.Combine(Root, "viewer.sh");
                string shown = Path.Combine(Root, "shown.txt");
                File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > " + shown + "\n");
                System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
                Program.MySettings.PathToPowerpointViewer = viewer;
                string slides = Path.Combine(Root, "talk.ppt");
                File.WriteAllText(slides, "");
                Program.CurrentScreen.Invoke(Program.CurrentScreen.PlayMediaDelegate, (byte)5, slides, false, false, null, false);
                WaitUntil(() => File.Exists(shown) && File.ReadAllText(shown).Trim() == slides);
                WFPage page = (WFPage)running.Pages[0];
                Assert.True(OnScreen(() => Child<System.Windows.Forms.Panel>(page, new Rectangle(10, 10, 200, 150))));

                // The browser is a window of the page at its place; Mono has no engine to load pages
                // (README, Stand-ins).
                Assert.True(OnScreen(() => Child<MyBrowser>(page, new Rectangle(300, 10, 300, 200))));
            }
            finally
            {
                Program.MySettings.PathToPowerpointViewer = "";
                Stop();
            }
        }

        [Fact]
        public void TextFieldPollsItsWebResource()
        {
            using (HttpPeer web = new HttpPeer())
            {
                web.Body = "21.5 C";
                DeviceWebResource weather = new DeviceWebResource("Weather", null, 0);
                // The field's GetText command: address, interval in seconds, alternative text.
                IxvaraCommand poll = weather.CreateCommand("GetText");
                poll.ConnectionIndex = 1;
                poll.Trigger = CommandTrigger.OnChange;
                poll.Parameters[0].Value = web.Url("/temp");
                poll.Parameters[1].Value = 1;
                poll.Parameters[2].Value = "n/a";
                ControlPropertiesTextfield field = new ControlPropertiesTextfield(200, 40, 10, 10);
                field.Commands.Add(poll);
                ProjectProperties project = NewProject("Weather", Page("One", field));
                project.Devices.Add(weather);
                // Behind the licence gate: the test sets the licence in its own call.
                Program.License = new LicenseModelPremium();
                try
                {
                    Start(project);
                    // The start waits 2 s for its devices; then the field fetches at once and again each second.
                    WaitUntil(() => { lock (web.Requests) return web.Requests.Count >= 2; }, 6000);
                }
                finally
                {
                    Stop();
                    Program.License = null;
                }
            }
        }

        static bool Child<T>(WFPage page, Rectangle bounds)
        {
            foreach (System.Windows.Forms.Control child in page.Controls)
            {
                if (child.GetType() == typeof(T) && child.Bounds == bounds && child.Visible)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
