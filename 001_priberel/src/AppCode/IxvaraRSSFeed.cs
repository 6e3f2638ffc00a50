/*
 * Polls an RSS or RDF feed on a background thread and puts up to ten headlines, joined by " *** ",
 * into a text field whenever they change. Initialize keeps the field and starts the thread,
 * Download loops with a sleep of RefreshInterval minutes between polls, and Dispose aborts the
 * thread. The feed field is written by the polling thread and read by GetCurrentItem and
 * GetAllRSSHeadlines.
 */
using System;
using System.Windows.Forms;
using priberel.Helper;
using SharedLibrary;
using System.Threading;

namespace priberel.AppCode
{
    public class IxvaraRSSFeed
    {
        public string URL;
        public bool RDF;
        private Thread downloadItemsThread;
        private RSSReader reader;
        private RssFeed feed;
        private priberel.Controls.ITextfield child;

        /// <summary>
        /// Minutes between polls: 1 gives a sleep of 60 * 1000 = 60,000 ms, and the value is read
        /// again on every loop.
        /// </summary>
        public int RefreshInterval = 1;
        /// <summary>
        /// Set a century back so the feed reads as never updated until the first fetch.
        /// </summary>
        public DateTime LastUpdate = DateTime.Now.AddYears(-100);

        /// <summary>
        /// Last text pushed to the field; starting empty means the first non-empty result is always
        /// written.
        /// </summary>
        private string oldHeadlines = "";
        #region PluginBase Methods

        /// <summary>
        /// The thread reads URL and RDF on its first poll, so they need to be set before this call.
        /// </summary>
        public void Initialize(priberel.Controls.ITextfield child)
        {
            this.child = child;
            downloadItemsThread = new Thread(new ThreadStart(Download));
            downloadItemsThread.Priority = ThreadPriority.BelowNormal;
            downloadItemsThread.Start();
        }

        /// <summary>
        /// Runs until the thread is aborted; any other exception during a poll is traced and the
        /// next poll still runs.
        /// </summary>
        private void Download()
        {
            try
            {
                while (true)
                {
                    try
                    {
                    reader = new RSSReader();
                    reader.RdfMode = this.RDF;
                    feed = reader.Retrieve(URL);
                    LastUpdate = DateTime.Now;
                    string newHeadlines = GetAllRSSHeadlines(10, " *** ", 0);
                    // No headlines: the other mode is tried once, and the flipped RDF value is
                    // kept for later polls.
                    if (newHeadlines.Equals(string.Empty))
                    {
                        this.RDF = !this.RDF;
                        reader.RdfMode = this.RDF;
                        feed = reader.Retrieve(URL);
                        LastUpdate = DateTime.Now;
                        newHeadlines = GetAllRSSHeadlines(10, " *** ", 0);
                    }

                    // The field is written only when the text changed, and this assignment runs on
                    // the polling thread.
                    if (child != null && (!oldHeadlines.Equals(newHeadlines)))
                    {
                        oldHeadlines = newHeadlines;
                        child.Text = newHeadlines;
                    }
                    }
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError(ex.ToString());
                    }
                    // The sleep sits outside the inner try, so a failed poll still waits a full
                    // interval before the next one.
                    Thread.Sleep(this.RefreshInterval * 60 * 1000);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception)
            {
            }
        }


        public void ProcessInput(byte[] bytes_in)
        {
        }
        public byte[] ProcessOutput(byte[] bytes_out)
        {
            return bytes_out;
        }

        public void Dispose()
        {
            try
            {
                downloadItemsThread.Abort();
            }
            catch (Exception)
            {
            }
            reader = null;
            downloadItemsThread = null;
            child = null;
        }
        #endregion

        #region Custom Functions
        /// <summary>
        /// A null feed or an offset outside the item list is swallowed and yields an empty RssItem.
        /// </summary>
        internal RssItem GetCurrentItem(int offset)
        {
            lock (this)
                try
                {
                    return feed.Items[offset];
                }
                catch (Exception)
                {
                    // do nothing
                }

            return new RssItem();
        }

        /// <summary>
        /// Example: items A, B and C with max_number 10, separator " *** " and line_break 0 give "A
        /// *** B *** C"; with line_break 1 each separator is wrapped in "\r\n".
        /// </summary>
        internal string GetAllRSSHeadlines(int max_number, string separator, int line_break)
        {
            string rssHeadlines = "";
            for (int i = 0; i < feed.Items.Count; i++)
            {
                if (i >= max_number)
                {
                    break;
                }
                rssHeadlines += feed.Items[i].Title;

                // A separator is only added between two taken items, never after the last one.
                if (i < feed.Items.Count - 1 && i < max_number - 1)
                {
                    if (line_break == 1)
                    {
                        rssHeadlines += "\r\n";
                    }
                    rssHeadlines += separator;
                    if (line_break == 1)
                    {
                        rssHeadlines += "\r\n";
                    }
                }
            }
            return rssHeadlines;
        }
        #endregion
    }
}
