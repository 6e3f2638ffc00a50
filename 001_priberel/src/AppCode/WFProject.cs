/*
 * Builds the Windows Forms screen for a viewer project: it adds every page to the screen, shows
 * the start page, starts a screensaver timer when the project asks for one and shows the debug
 * strip in debug mode. Run places the screen and runs it as the message loop of the calling
 * thread.
 */
using System.Windows.Forms;
using priberel.Controls;
using priberel.Controls.WF;
using priberel.Forms;
using System.Drawing;

namespace priberel.AppCode
{
  public class WFProject : ViewerProject
  {
    private IxvaraScreenWF screen;
    private Timer screensaverTimer;
    public WFProject(SharedLibrary.Code.Properties.ProjectProperties props)
      : base(props)
    {
      screen = new IxvaraScreenWF(this);

      foreach (IPage page in this.Pages)
      {
        try
        {
          screen.Controls.Add((WFPage)page);
        }
        catch { }
      }
      
      // A start page index out of range falls back to the first page; with no pages, none is
      // shown.
      if (Pages.Count > 0 && Pages.Count > props.StartPageIndex)
      {
        Pages[props.StartPageIndex].Show();
      }
      else if (Pages.Count > 0)
      {
        Pages[0].Show();
      }
      
      // Without touch or key input for the wait time, the screensaver page is shown.
      if (props.UseScreensaverPage)
      {
        screensaverTimer = new Timer();
        // A wait of zero or less becomes one second; 30 seconds gives 30000 ms.
        screensaverTimer.Interval = System.Math.Max(1, props.ScreensaverWaitSeconds) * 1000;
        // The timer stops after the jump, so the screensaver page is shown once until new input
        // restarts the timer.
        screensaverTimer.Tick += delegate { screensaverTimer.Stop(); PageJumpMethod(props.ScreensaverPageIndex, true, false, "-"); };
        foreach (IPage page in this.Pages)
        {
          ((Control)page).MouseDown += delegate { screensaverTimer.Stop(); screensaverTimer.Start(); };
          ((Control)page).KeyPress += delegate { screensaverTimer.Stop(); screensaverTimer.Start(); };
        }
        screensaverTimer.Start();
      }

      screen.DebugToolStrip.Visible = Program.InDebugMode;
      if (Program.InDebugMode)
      {
        screen.DebugToolStrip.Location = new Point(screen.Size.Width - 20, 0);
        screen.DebugToolStrip.BringToFront();
      }
    }      

    public override IxvaraScreenBase Screen
    {
      get
      {
        return screen;
      }
    }

    #region ViewerProject Members

    public override void Run(Point location)
    {
        
        screen.Location = location;
        // Blocks until the screen is closed.
        Application.Run(screen);
    }

    #endregion
  }
}
