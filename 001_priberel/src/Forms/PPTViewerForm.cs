using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace priberel.Forms
{
    /// <summary>
    /// Shows a presentation in the external viewer program, whose window is docked into this
    /// window. Closing the window ends the viewer.
    /// </summary>
    public class PPTViewerForm : Form
    {
        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

        private string fileName;
        private string viewerPath;
        private Process viewer = null;
        private IntPtr viewerWindow = IntPtr.Zero;
        private Panel panelViewer;

        public PPTViewerForm(string fileName, string viewerPath)
        {
            this.fileName = fileName;
            this.viewerPath = viewerPath;
            InitializeComponent();
            this.Shown += new EventHandler(PPTViewerForm_Shown);
            this.FormClosed += new FormClosedEventHandler(PPTViewerForm_FormClosed);
            this.panelViewer.Resize += new EventHandler(panelViewer_Resize);
        }

        private void PPTViewerForm_Shown(object sender, EventArgs e)
        {
            try
            {
                this.viewer = Process.Start(new ProcessStartInfo(this.viewerPath, "\"" + this.fileName + "\""));
                // The viewer gets up to ten seconds to open its window.
                for (int i = 0; i < 100 && this.viewer != null && !this.viewer.HasExited && this.viewerWindow == IntPtr.Zero; i++)
                {
                    Thread.Sleep(100);
                    this.viewer.Refresh();
                    this.viewerWindow = this.viewer.MainWindowHandle;
                }
                if (this.viewerWindow != IntPtr.Zero)
                {
                    SetParent(this.viewerWindow, this.panelViewer.Handle);
                    MoveWindow(this.viewerWindow, 0, 0, this.panelViewer.Width, this.panelViewer.Height, true);
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("PPTViewerForm: " + ex.Message + "\r\n" + ex.StackTrace);
                MessageBox.Show(this, ex.Message, this.Text);
            }
        }

        private void panelViewer_Resize(object sender, EventArgs e)
        {
            if (this.viewerWindow != IntPtr.Zero)
            {
                MoveWindow(this.viewerWindow, 0, 0, this.panelViewer.Width, this.panelViewer.Height, true);
            }
        }

        private void PPTViewerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (this.viewer != null && !this.viewer.HasExited)
                {
                    this.viewer.Kill();
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("PPTViewerForm: " + ex.Message);
            }
            this.viewer = null;
            this.viewerWindow = IntPtr.Zero;
        }

        private void InitializeComponent()
        {
            this.panelViewer = new Panel();
            this.SuspendLayout();
            this.panelViewer.BackColor = Color.Black;
            this.panelViewer.Dock = DockStyle.Fill;
            this.panelViewer.Name = "panelViewer";
            this.ClientSize = new Size(800, 600);
            this.Controls.Add(this.panelViewer);
            this.Name = "PPTViewerForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "PowerPoint Viewer";
            this.ResumeLayout(false);
        }
    }
}
