/*
 * Polls an RSS or RDF feed on a background thread and keeps the most recently parsed feed for
 * headline queries. Initialize starts the download loop. Each pass replaces feed, stamps
 * LastUpdate, marks the connection up and sleeps for RefreshInterval minutes. Any exception other
 * than an abort ends the loop after the error is reported on the connection. Shutdown aborts the
 * thread, and GetCurrentItem and GetAllRSSHeadlines read whatever feed the loop last stored.
 */
using System;
using priberel.Helper;
using System.Threading;
using SharedLibrary.Helper;
using System.Net.Sockets;
using System.Windows.Forms;
using SharedLibrary.Devices;
using SharedLibrary;

namespace priberel.DeviceProtocols {
    public class DeviceProtocolRSSFeed : DeviceProtocol {
        RSSReader reader;
        RssFeed feed;
        Thread downloadItemsThread;

        public string URL;
        public bool RDF;

        /// <summary>
        /// Minutes between retrievals: the loop sleeps RefreshInterval * 60000 ms, so the default
        /// of 1 waits 60000 ms.
        /// </summary>
        public int RefreshInterval = 1;
        /// <summary>
        /// Starts a century in the past so it lies far before any real update until the first
        /// retrieval sets it.
        /// </summary>
        public DateTime LastUpdate = DateTime.Now.AddYears(-100);

        #region Overrides

        public override void Initialize() {
            downloadItemsThread = new Thread(Download);
            downloadItemsThread.Priority = ThreadPriority.BelowNormal;
            downloadItemsThread.Start();
        }

        void Download() {
            try {
                while (true) {
                    // A fresh reader is built on every pass, so a changed RDF flag takes effect on
                    // the next retrieval.
                    reader = new RSSReader();
                    reader.RdfMode = RDF;
                    feed = reader.Retrieve(URL);
                    LastUpdate = DateTime.Now;
                    if (Connection != null) {
                        Connection.Connected = true;
                    }
                    Thread.Sleep(RefreshInterval * 60000);
                }
            } catch (ThreadAbortException) {
            } catch (Exception ex) {
                if (Connection != null) {
                    Connection.Connected = false;
                    Connection.ErrorMessage = ex.Message;
                    Connection.Error();
                }
            }
        }

        public override void ProcessInput(byte[] bytes_in) {
        }

        public override byte[] ProcessOutput(byte[] bytes_out) {
            EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
            return bytes_out;
        }

        public override void Shutdown() {
            if (Connection != null) {
                Connection.Connected = false;
            }
            try {
                // Abort raises ThreadAbortException inside Download, where the empty catch absorbs
                // it.
                downloadItemsThread.Abort();
            } catch {
            }
            reader = null;
            downloadItemsThread = null;
        }

        #endregion

        internal RssItem GetCurrentItem(int offset) {
            lock (this) {
                try {
                    return feed.Items[offset];
                } catch { }
                // Reached when feed is null or offset is out of range.
                return default(RssItem);
            }
        }

        internal string GetAllRSSHeadlines(int max_number, string separator, bool line_break) {
            string result = "";
            if (feed == null) {
                return result;
            }
            for (int i = 0; i < feed.Items.Count; i++) {
                if (i >= max_number) {
                    break;
                }
                result += feed.Items[i].Title;
                // A separator goes only between titles. With titles A, B, C, max_number 2 and
                // separator " | ", the result is "A | B". line_break wraps each separator in
                // CRLFs.
                if (i < feed.Items.Count - 1 && i < max_number - 1) {
                    if (line_break) {
                        result += "\r\n";
                    }
                    result += separator;
                    if (line_break) {
                        result += "\r\n";
                    }
                }
            }
            return result;
        }
    }
}
