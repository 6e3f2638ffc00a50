using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using priberel;
using priberel.AppCode;
using priberel.Controls.WF;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Code.Templates;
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

        [Fact]
        public void TickerTextSitsWhereItsAlignmentSays()
        {
            // A vertical ticker aligned to the bottom, and a horizontal one aligned to the right.
            ControlPropertiesTextfield up = Ticker(1, TickMode.Vertical, 10);
            ((ControlTemplateTextfield)up.Template).AlignmentVertical = StringAlignment.Far;
            ControlPropertiesTextfield across = Ticker(2, TickMode.Horizontal, 60);
            ((ControlTemplateTextfield)across.Template).AlignmentHorizontal = StringAlignment.Far;
            WFProject running = Start(NewProject("Ticker", Page("One", up, across)));
            try
            {
                // Tickers draw while their window is in the foreground, which no window manager tells here.
                OnScreen(() => typeof(System.Windows.Forms.Form).GetMethod("OnActivated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Program.CurrentScreen, new object[] { System.EventArgs.Empty }));
                // 300 wide: the vertical ticker's text stays at the left, the paused horizontal one's at the right edge.
                Assert.InRange(TextColumns(running, 1).Max(), 0, 99);
                Assert.InRange(TextColumns(running, 2).Min(), 200, 299);
            }
            finally
            {
                Stop();
            }
        }

        static ControlPropertiesTextfield Ticker(int id, TickMode mode, int y)
        {
            ControlPropertiesTextfield field = new ControlPropertiesTextfield(300, 40, 10, y);
            field.Id = id;
            field.Text = "II";
            field.TickerMode = mode;
            field.ForeColor = Color.Red;
            return field;
        }

        /// <summary>The columns of the red text in the paused ticker's last drawn frame.</summary>
        static List<int> TextColumns(WFProject running, int id)
        {
            WFTextfield field = (WFTextfield)running.FindObjectInProject(id, false);
            field.TickerEnabled = false;
            object device = null;
            WaitUntil(() => (device = typeof(WFTextfield).GetField("device", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(field)) != null);
            System.Threading.Thread.Sleep(300);
            List<int> columns = new List<int>();
            WaitUntil(() =>
            {
                lock (device)
                {
                    Bitmap frame = (Bitmap)device.GetType().GetField("backBuffer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(device);
                    for (int x = 0; x < frame.Width; x++)
                        for (int y = 0; y < frame.Height; y++)
                        {
                            Color pixel = frame.GetPixel(x, y);
                            if (pixel.R > 200 && pixel.G < 80)
                                columns.Add(x);
                        }
                }
                return columns.Count > 0;
            });
            return columns;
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
