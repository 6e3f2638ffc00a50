/*
 * Uploads a local file to an FTP URI with STOR. The upload runs as an asynchronous chain: request
 * stream, then file copy, then response, with one FtpState object carried through every step. The
 * calling thread pumps window messages until the state's event is set. Progress goes to an
 * optional label and progress bar through Invoke, and an exception captured in a callback is
 * rethrown by Upload.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Threading;

namespace priberel.DigitalSignage
{
    class FtpUploader
    {
        /// <summary>
        /// These fields are static, so they hold the controls and file size of the most recent
        /// Upload call; the callbacks read them from worker threads.
        /// </summary>
        static Label LblStatus = null;
        static ProgressBar Progress = null;
        static long fileLength = 0;

        public delegate void UpdateTextCallback(string text);
        /// <summary>
        /// Has to run on the label's UI thread, so callers reach it through Invoke.
        /// </summary>
        public static void UpdateText(string text) { LblStatus.Text = text; }

        public delegate void UpdateProgressCallback(long bytesRead, long bytesMaximum);
        /// <summary>
        /// Converts bytes sent into a value from 0 to 100; 1024 of 4096 bytes gives 25.
        /// </summary>
        public static void UpdateProgress(long bytesRead, long bytesMaximum) { Progress.Value = (int)(bytesRead * (100.00 / bytesMaximum)); }

        /// <summary>
        /// Blocks until the transfer finishes or fails. The progress bar is set up directly rather
        /// than through Invoke, so the caller must be on the thread that owns the controls.
        /// </summary>
        public static void Upload(Uri target, string fileName, string username, string password, Label lblStatus, ProgressBar progress)
        {
            LblStatus = lblStatus;
            fileLength = new FileInfo(fileName).Length;
            if (LblStatus != null) { LblStatus.Invoke(new UpdateTextCallback(UpdateText), new object[] { "upload ... / " + fileLength.ToString() }); }
            Progress = progress;
            if (Progress != null)
            {
                Progress.Step = 1;
                Progress.Minimum = 0;
                Progress.Maximum = 100;
                Progress.Visible = true;
                Progress.Invoke(new UpdateProgressCallback(UpdateProgress), new object[] { 5, fileLength });
            }

            ManualResetEvent OperationComplete;
            FtpState State = new FtpState();
            FtpWebRequest Request = (FtpWebRequest)WebRequest.Create(target); ;
            Request.Method = "STOR";
            Request.Credentials = new NetworkCredential(username, password);

            State.Request = Request;
            State.FileName = fileName;
            OperationComplete = State.OperationComplete;

            // Starts the chain; EndGetStreamCallback receives State when the request stream is
            // ready.
            Request.BeginGetRequestStream(new AsyncCallback(EndGetStreamCallback), State);
            bool Result = false;
            // Waiting in 200 ms slices while calling Application.DoEvents keeps the UI thread
            // processing messages. The callbacks' Invoke calls wait on that thread, so a plain
            // blocking wait here would stop them from finishing when Upload runs on the UI thread.
            do { Result = OperationComplete.WaitOne(200, true); Application.DoEvents(); } while (!Result);

            // If OperationException holds something, throw it as we are done.
            if (State.OperationException != null) { throw State.OperationException; }
        }

        /// <summary>
        /// Copies the file into the request stream in 2048-byte chunks and reports progress after
        /// each chunk; the loop ends after a read returns 0, which writes one empty chunk. Closing
        /// the request stream ends the upload body before BeginGetResponse. On failure the
        /// exception is stored and the event is set, so Upload wakes and rethrows it.
        /// </summary>
        private static void EndGetStreamCallback(IAsyncResult ar)
        {
            FtpState State = (FtpState)ar.AsyncState;
            Stream RequestStream = null;

            try
            {
                RequestStream = State.Request.EndGetRequestStream(ar);
                // Copy the file contents to the request stream.
                const int BufferSize = 2048;
                byte[] Buffer = new byte[BufferSize];
                int BytesRead = 0;
                int ReadLength = 0;

                FileStream FileStream = File.OpenRead(State.FileName);
                do
                {
                    ReadLength = FileStream.Read(Buffer, 0, BufferSize);
                    RequestStream.Write(Buffer, 0, ReadLength);
                    BytesRead += ReadLength;
                    if (LblStatus != null) { LblStatus.Invoke(new UpdateTextCallback(UpdateText), new object[] { BytesRead.ToString() + " / " + fileLength.ToString() }); }
                    if (Progress != null) { Progress.Invoke(new UpdateProgressCallback(UpdateProgress), new object[] { BytesRead, fileLength }); }
                } while (ReadLength != 0);
                FileStream.Close();

                RequestStream.Close();
                State.Request.BeginGetResponse(new AsyncCallback(EndGetResponseCallback), State);
            }
            catch (Exception e)
            {
                State.OperationException = e;
                State.OperationComplete.Set();
                return;
            }
        }

        /// <summary>
        /// Finishes the request, stores the server's status text and sets the event so Upload
        /// returns. On failure the error message is also shown in the status label before Upload
        /// rethrows the exception.
        /// </summary>
        private static void EndGetResponseCallback(IAsyncResult ar)
        {
            FtpState State = (FtpState)ar.AsyncState;
            FtpWebResponse Response = null;
            try
            {
                Response = (FtpWebResponse)State.Request.EndGetResponse(ar);
                Response.Close();
                State.StatusDescription = Response.StatusDescription;
                State.OperationComplete.Set();
            }
            catch (Exception e)
            {
                if (LblStatus != null) { LblStatus.Invoke(new UpdateTextCallback(UpdateText), new object[] { e.Message }); }
                State.OperationException = e;
                State.OperationComplete.Set();
                return;
            }
        }
    }

    // The FtpState class is passed as the state pbject through the
    // asynchronous operations.
    public class FtpState
    {
        /// <summary>
        /// Created unsignalled in the constructor, so Upload's wait lasts until one of the
        /// callbacks calls Set.
        /// </summary>
        private ManualResetEvent wait;
        private FtpWebRequest request;
        private string fileName;
        private Exception operationException = null;
        string status;

        public FtpState()
        {
            wait = new ManualResetEvent(false);
        }

        // The ManualResetEvent indicates when the
        // asynchronous operation is complete.
        public ManualResetEvent OperationComplete { get { return wait; } }

        // The WebRequest used for the 
        // asynchronous operation.
        public FtpWebRequest Request { get { return request; } set { request = value; } }

        // The name of the file being uploaded or downloaded
        public string FileName { get { return fileName; } set { fileName = value; } }

        // The exception generated in the course
        // of the asynchronous operation.
        public Exception OperationException { get { return operationException; } set { operationException = value; } }

        // The response description
        public string StatusDescription { get { return status; } set { status = value; } }
    }
}
