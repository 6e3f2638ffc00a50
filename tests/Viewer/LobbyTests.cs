using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using priberel;
using priberel.Controls.WF;
using priberel.Forms;
using SharedLibrary.Code.Properties;
using Xunit;
using static Tests.Viewer.ViewerSession;

namespace Tests.Viewer
{
    [CollectionDefinition("Viewer", DisableParallelization = true)]
    public class ViewerCollection { }

    /// <summary>
    /// One running project for the class; each test touches it as a user does, through the
    /// page's mouse and key handlers on the screen thread.
    /// </summary>
    [Collection("Viewer")]
    public class LobbyTests : IClassFixture<LobbyProject>
    {
        readonly LobbyProject lobby;

        public LobbyTests(LobbyProject lobby)
        {
            this.lobby = lobby;
            OnScreen(() => lobby.Project.PageJumpMethod(0, true, false, "-"));
        }

        WFPage Current
        {
            get { return (WFPage)lobby.Project.CurrentPage; }
        }

        Point Center(int id, int dx = 0, int dy = 0)
        {
            WFControl control = lobby.Find(id);
            return new Point(control.Left + control.Width / 2 + dx, control.Top + control.Height / 2 + dy);
        }

        void Mouse(string what, Point p, MouseButtons button = MouseButtons.Left)
        {
            OnScreen(() =>
            {
                MouseEventArgs e = new MouseEventArgs(button, 1, p.X, p.Y, 0);
                WFPage page = Current;
                if (what == "down") page.OnMouseDown(e);
                else if (what == "up") page.OnMouseUp(e);
                else page.OnMouseMove(e);
            });
        }

        void Click(int id)
        {
            Mouse("move", Center(id), MouseButtons.None);
            Mouse("down", Center(id));
            Mouse("up", Center(id));
        }

        [Fact]
        public void StartShowsFirstPageForOutOfRangeIndexWithControlsDrawn()
        {
            Assert.Same(lobby.Project.Pages[0], lobby.Project.CurrentPage);
            Assert.Equal(0, lobby.Project.Properties.ActivePageIndex);
            Assert.True(OnScreen(() => Current.Visible && Current.Parent == Program.CurrentScreen));
            Bitmap shot = OnScreen(() => Snapshot(Current));
            Point button = Center(LobbyProject.Texts);
            // The button's image sits at its place; beside it the page background shows.
            Assert.NotEqual(shot.GetPixel(button.X, button.Y), shot.GetPixel(button.X, button.Y - 30));
        }

        [Fact]
        public void OnLoadCommandsRanAtStart()
        {
            Assert.Equal("yes", lobby.Variable("Loaded"));
        }

        [Fact]
        public void MomentaryButtonIsDownWhileHeldAndItsClickJumpsPage()
        {
            Mouse("move", Center(LobbyProject.Jump), MouseButtons.None);
            Mouse("down", Center(LobbyProject.Jump));
            Assert.Equal(ObjectStatus.Down, lobby.Find(LobbyProject.Jump).Status);
            WaitUntil(() => lobby.Variable("Pressed") == "yes");
            Mouse("up", Center(LobbyProject.Jump));
            Assert.NotEqual(ObjectStatus.Down, lobby.Find(LobbyProject.Jump).Status);
            WaitUntil(() => lobby.Project.CurrentPage == lobby.Project.Pages[1]);
            Assert.True(OnScreen(() => ((WFPage)lobby.Project.Pages[1]).Visible));
            Assert.Equal(1, lobby.Project.Properties.ActivePageIndex);
        }

        [Fact]
        public void HardwareKeyJumpsPage()
        {
            OnScreen(() => lobby.Project.PageJumpMethod(1, true, false, "-"));
            OnScreen(() => typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Current, new object[] { new KeyPressEventArgs('p') }));
            WaitUntil(() => lobby.Project.CurrentPage == lobby.Project.Pages[0]);
        }

        [Fact]
        public void PasswordPageAsksAndOpensOnlyWithThePassword()
        {
            // The jump comes queued, as from a command; the dialog then holds the screen thread.
            Program.CurrentScreen.BeginInvoke(new MethodInvoker(() => lobby.Project.PageJumpMethod(2, false, false, "-")));
            PasswordRequest request = null;
            WaitUntil(() => (request = OnScreen(() => FindOpen<PasswordRequest>())) != null);
            OnScreen(() =>
            {
                request.Controls["txtPassword"].Text = "0000";
                ((Button)request.Controls["btnOK"]).PerformClick();
            });
            WaitUntil(() => OnScreen(() => request.Visible && request.Controls["labelWrong"].Visible));
            Assert.Same(lobby.Project.Pages[0], lobby.Project.CurrentPage);
            OnScreen(() =>
            {
                request.Controls["txtPassword"].Text = "1234";
                ((Button)request.Controls["btnOK"]).PerformClick();
            });
            // the time is recorded after the jump
            WaitUntil(() => Program.LastPasswordRequest.ContainsKey(2));
            Assert.Same(lobby.Project.Pages[2], lobby.Project.CurrentPage);
        }

        [Fact]
        public void ToggleButtonSwitchesOnAndOffAndLinkedSwitchFollows()
        {
            WFButton toggle = (WFButton)lobby.Find(LobbyProject.Toggle);
            WFButton linked = (WFButton)lobby.Find(LobbyProject.Toggle2);

            Click(LobbyProject.Toggle);
            Assert.Equal(ObjectStatus.Down, toggle.Status);
            Assert.Equal(ObjectStatus.ACTIVE, toggle.MouseStatusBeforeMouseDown);
            WaitUntil(() => lobby.Variable("Switch") == "on");
            // The switch command tells its group "on": the linked switch gets value 1.
            WaitUntil(() => linked.Value == 1);

            Click(LobbyProject.Toggle);
            Assert.Equal(ObjectStatus.Normal, toggle.Status);
            Assert.Equal(ObjectStatus.DEFAULT, toggle.MouseStatusBeforeMouseDown);
            WaitUntil(() => lobby.Variable("Switch") == "off");
            WaitUntil(() => linked.Value == 0);
        }

        [Fact]
        public void FaderMovesReportsItsValueAndLinkedFaderFollows()
        {
            WFFader fader = (WFFader)lobby.Find(LobbyProject.FaderA);
            WFFader linked = (WFFader)lobby.Find(LobbyProject.FaderB);
            Point top = new Point(fader.Left + 20, fader.Top + 40);
            Mouse("move", top, MouseButtons.None);
            Mouse("down", top);
            // the press's commands run on a thread of their own: they end before the release's start
            WaitUntil(() => lobby.Variable("Level") == "75" && linked.Value == 75);
            Mouse("move", new Point(top.X, fader.Top + 120));
            Mouse("up", new Point(top.X, fader.Top + 120));
            // 120 of 160 pixels down a vertical fader from 0 to 100 is 25.
            Assert.Equal(25, fader.Value);
            WaitUntil(() => lobby.Variable("Level") == "25");
            WaitUntil(() => linked.Value == 25);
        }

        [Fact]
        public void LabelAndTextFieldShowTextWithVariablesReplaced()
        {
            // the chart is the button's last command: its value tells that this click's commands ran
            OnScreen(() => lobby.Find(LobbyProject.Chart).Value = 0);
            Click(LobbyProject.Texts);
            WaitUntil(() => lobby.Find(LobbyProject.Label).Text == "Floor 3");
            WaitUntil(() => lobby.Find(LobbyProject.Field).Text == "Room 3-B");
            WaitUntil(() => lobby.Find(LobbyProject.Chart).Value == 7);
        }

        [Fact]
        public void IndicatorStatusBarAndChartTakeTheirValues()
        {
            OnScreen(() => lobby.Find(LobbyProject.Chart).Value = 0);
            Click(LobbyProject.Texts);
            WaitUntil(() => ((WFIndicator)lobby.Find(LobbyProject.Lamp)).StateIsOn);
            WaitUntil(() => lobby.Variable("Lamp") == "on");
            WaitUntil(() => lobby.Find(LobbyProject.Bar).Value == 40);
            WaitUntil(() => lobby.Find(LobbyProject.Chart).Value == 7);
        }

        [Fact]
        public void KeyboardTypesIntoTextField()
        {
            WFControl keys = lobby.Find(LobbyProject.Keys);
            WFControl field = lobby.Find(LobbyProject.Field);
            OnScreen(() => field.Text = "x");
            Size key = ((ControlPropertiesKeyboard)keys.Properties).ButtonSizeNorm;
            // The second key of the first row is "b".
            Point b = new Point(keys.Left + key.Width + key.Width / 2, keys.Top + key.Height / 2);
            Mouse("move", b, MouseButtons.None);
            Mouse("down", b);
            Mouse("up", b);
            WaitUntil(() => field.Text == "xb");
        }

        [Fact]
        public void ControlHidesWhenItsVariableChanges()
        {
            WFControl bound = lobby.Find(LobbyProject.Bound);
            Assert.True(bound.Visible);
            Click(LobbyProject.Hide);
            WaitUntil(() => !bound.Visible);
            OnScreen(() => lobby.Project.Properties.FindSystemVariable("Show").Value = "1");
            Assert.True(bound.Visible);
        }

        [Fact]
        public void NoLicenceWatermarksEveryPageAndOpensNoConnection()
        {
            foreach (WFPage page in lobby.Project.Pages)
            {
                Bitmap shot = OnScreen(() => Snapshot(page));
                // The dark box behind "DEMO VERSION" fills each corner.
                Assert.True(shot.GetPixel(1, 1).GetBrightness() < 0.6 && shot.GetPixel(page.Width - 2, page.Height - 2).GetBrightness() < 0.6);
            }
            foreach (priberel.AppCode.ConnectionController controller in lobby.Project.Controllers)
            {
                Assert.Null(controller.Connection);
                Assert.False(controller.Alive);
            }
        }

        static Bitmap Snapshot(Control page)
        {
            Bitmap shot = new Bitmap(page.Width, page.Height);
            page.DrawToBitmap(shot, new Rectangle(0, 0, page.Width, page.Height));
            return shot;
        }

        static T FindOpen<T>() where T : Form
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form is T && form.Visible)
                {
                    return (T)form;
                }
            }
            return null;
        }
    }
}
