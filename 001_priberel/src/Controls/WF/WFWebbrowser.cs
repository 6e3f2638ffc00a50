/*
 * Web browser control that creates a MyBrowser as a sibling control on the parent page, placed and
 * sized from the properties. It forwards stop, refresh, back, forward, URL, zoom and visibility
 * calls to that browser, and Dispose removes it from the page again.
 */
using System;
using System.Windows.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using priberel.Helper;

namespace priberel.Controls.WF
{
    public class WFWebbrowser : WFControl, IWebbrowser
    {
        /// <summary>
        /// Typed as Control; every call except SetVisible checks for MyBrowser before using browser
        /// features.
        /// </summary>
        private Control browser;

        /// <summary>
        /// The browser is a child window of the page at the control's place. If no browser can be
        /// created, the control stays empty and every browser action does nothing.
        /// </summary>
        public WFWebbrowser(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
            ControlPropertiesWebbrowser webProps = props as ControlPropertiesWebbrowser;
            try
            {
                MyBrowser myBrowser = new MyBrowser();
                myBrowser.Location = props.RealLocation;
                myBrowser.Size = props.RealSize;
                myBrowser.Visible = props.Visible;
                myBrowser.ScriptErrorsSuppressed = true;
                if (webProps != null)
                {
                    myBrowser.ScrollBarsEnabled = webProps.ShowScrollbars;
                }
                // The browser joins the parent page's controls, so the cast requires a WFPage
                // parent.
                browser = myBrowser;
                ((WFPage)parentPage).Controls.Add(browser);
                // Brought to the front so it sits above the page's other content.
                browser.BringToFront();
                if (webProps != null)
                {
                    // Zoom is applied only when it differs from 100 percent.
                    if (webProps.ZoomFactorInPercent != 100)
                    {
                        myBrowser.Zoom(webProps.ZoomFactorInPercent);
                    }
                    // A null or empty Url leaves the browser without a page.
                    if (!string.IsNullOrEmpty(webProps.Url))
                    {
                        SetURL(webProps.Url);
                    }
                }
            }
            catch (Exception ex)
            {
                browser = null;
                // Any failure leaves browser null and is written to the program log with its stack
                // trace.
                Program.WriteLog("WFWebbrowser: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void firefoxBrowser_DocumentCompleted(object sender, EventArgs e)
        {
        }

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
                    // new Uri throws for a string that is not an absolute URI; that exception is
                    // swallowed and the current page stays.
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
                // Works for any Control, so no MyBrowser check is needed.
                browser.Visible = visible;
            }
        }

        /// <summary>
        /// Changes the zoom by step percent, e.g. 10 from 100 gives 110.
        /// </summary>
        public void ZoomByStep(int step)
        {
            if (browser != null)
            {
                if (browser is MyBrowser)
                    ((MyBrowser)browser).Zoom(((MyBrowser)browser).ZoomFactor + step);
            }
        }

        public void ZoomTo(int zoomFactorInPercent)
        {
            if (browser != null)
            {
                // Sets an absolute percent, unlike ZoomByStep, which adds to the current
                // ZoomFactor.
                if (browser is MyBrowser)
                    ((MyBrowser)browser).Zoom(zoomFactorInPercent);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && browser != null)
            {
                try
                {
                    // Removed from the page first because the page, not this control, holds it;
                    // errors during removal or disposal are ignored.
                    if (browser.Parent != null)
                    {
                        browser.Parent.Controls.Remove(browser);
                    }
                    browser.Dispose();
                }
                catch { }
                // Nulled so every later call sees no browser.
                browser = null;
            }
            base.Dispose(disposing);
        }
    }

}
