using System;
using System.Reflection;
using System.Windows.Forms;

namespace priberel.Controls.WF
{
    /// <summary>
    /// Web browser of a page that can zoom the shown page. The zoom is kept and applied again to
    /// every newly loaded document.
    /// </summary>
    public class MyBrowser : WebBrowser
    {
        // OLECMDID_OPTICAL_ZOOM with OLECMDEXECOPT_DONTPROMPTUSER of the hosted browser
        private const int OLECMDID_OPTICAL_ZOOM = 63;
        private const int OLECMDEXECOPT_DONTPROMPTUSER = 2;

        private int zoomFactor = 100;

        public MyBrowser()
        {
            this.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(MyBrowser_DocumentCompleted);
        }

        public int ZoomFactor
        {
            get { return this.zoomFactor; }
        }

        private void MyBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (this.zoomFactor != 100)
            {
                this.ApplyZoom();
            }
        }

        /// <summary>
        /// Sets the zoom in percent, limited to 5..400.
        /// </summary>
        public void Zoom(int zoomFactorInPercent)
        {
            this.zoomFactor = Math.Max(5, Math.Min(400, zoomFactorInPercent));
            this.ApplyZoom();
        }

        /// <summary>
        /// Uses the optical zoom of the hosted browser; where there is none, the document body is
        /// scaled by its style.
        /// </summary>
        private void ApplyZoom()
        {
            try
            {
                object activeX = this.ActiveXInstance;
                if (activeX != null)
                {
                    activeX.GetType().InvokeMember("ExecWB", BindingFlags.InvokeMethod, null, activeX,
                        new object[] { OLECMDID_OPTICAL_ZOOM, OLECMDEXECOPT_DONTPROMPTUSER, this.zoomFactor, null });
                    return;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("MyBrowser.Zoom: " + ex.Message);
            }
            try
            {
                if (this.Document != null && this.Document.Body != null)
                {
                    this.Document.Body.Style = "zoom:" + this.zoomFactor + "%";
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("MyBrowser.Zoom: " + ex.Message);
            }
        }
    }
}
