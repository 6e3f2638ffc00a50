using System;
using System.Windows.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using priberel.Helper;

namespace priberel.Controls.WF
{
    public class WFWebbrowser : WFControl, IWebbrowser
    {
        private Control browser;

        private void firefoxBrowser_DocumentCompleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Every browser action does nothing unless the hosted control is a MyBrowser.
        /// </summary>
        public void Stop()
        {
            if (browser != null)
            {
                if (browser is MyBrowser)
                    ((MyBrowser)browser).Stop();
            }
        }

        public void Refresh()
        {
            if (browser != null)
            {
                if (browser is MyBrowser)
                    ((MyBrowser)browser).Refresh();
            }
        }

        public void BrowseBack()
        {
            if (browser != null)
            {
                if (browser is MyBrowser)
                    ((MyBrowser)browser).GoBack();
            }
        }

        public void BrowseForward()
        {
            if (browser != null)
            {
                if (browser is MyBrowser)
                    ((MyBrowser)browser).GoForward();
            }
        }

        public void SetURL(string url)
        {
            if (browser != null)
            {
                if (browser is MyBrowser)
                {
                    // A malformed URL throws in the Uri constructor and is ignored, so the current
                    // page stays.
                    try
                    {
                        ((MyBrowser)browser).Url = new Uri(url);
                    }
                    catch { }
                }
            }
        }

        public void SetVisible(bool visible)
        {
            if (browser != null)
            {
                browser.Visible = visible;
            }
        }
    }

}
