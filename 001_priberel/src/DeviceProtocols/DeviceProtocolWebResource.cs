/*
 * Fetches HTTP resources through a web client that gets its proxy and credentials from the
 * controller settings. Sending a "SendHTTPRequest <url>" command starts a download, and GetImage
 * and GetText start downloads whose user state is an object array holding the target control or
 * variable. When a download finishes, the client calls DownloadCompletedMethod. It routes the
 * bytes by the array's contents to FinalizeGetImage or FinalizeGetText and then clears the
 * client's busy flag and thread. Failed or cancelled downloads fall back to the alternate text, an
 * empty value, or a blank background.
 */
using System;
using System.Text;
using System.Net;
using priberel.Helper;
using priberel.Controls;
using System.IO;
using SharedLibrary.Code;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.DeviceProtocols
{
    public class DeviceProtocolWebResource : DeviceProtocol
    {
        public DownloadCompleted DownloadCompletedDelegate;

        private IxvaraWebClient webClient;

        #region DeviceProtocol implementation
        public override void Initialize()
        {
            webClient = new IxvaraWebClient();
            // A proxy is used only when the host is non-empty and the port is non-zero.
            if (Connection.Controller.WebProxyHost != "" && Connection.Controller.WebProxyPort != 0)
                webClient.Proxy = new WebProxy(Connection.Controller.WebProxyHost, Connection.Controller.WebProxyPort);
            if (Connection.Controller.AuthentificationRequired)
                webClient.Credentials = new NetworkCredential(Connection.Controller.WebUserName, Connection.Controller.WebPassword);
            // The delegate is kept in a field and given to the client as its completion callback.
            DownloadCompletedDelegate = new DownloadCompleted(DownloadCompletedMethod);
            webClient.DownloadCompletedCallback = DownloadCompletedDelegate;
            Connection.Connected = true;
        }

        public override void Shutdown()
        {
            Connection.Connected = false;
            if (webClient != null)
            {
                webClient.CancelRequest();
                webClient.Dispose();
                webClient = null;
            }
        }

        public override void ProcessInput(byte[] bytes_out)
        {
        }

        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
            String command = Encoding.ASCII.GetString(bytes_out, 0, bytes_out.Length);
            // After Shutdown, webClient is null and commands are ignored. The user state passed
            // here is null, so on completion the result is not routed to any control and only the
            // cleanup runs.
            if (command.StartsWith("SendHTTPRequest") && webClient != null)
            {
                // needed if an error occurs in the path
                webClient.DownloadDataAsync(new Uri(command.Substring(command.IndexOf(" ") + 1)), null,SharedLibrary.Components.RM.GetString("ERROR"));
            }
            return bytes_out;
        }

        #endregion DeviceProtocol implementation

        public void GetImage(String url, IMedia img, String alternate_text)
        {
            // If a download is already running, the request is dropped rather than queued, and the
            // caller gets no notice.
            if (!webClient.IsBusy)
                webClient.DownloadDataAsync(new Uri(url), new Object[] { img, null }, alternate_text);
        }

        public void GetText(String url, ITextfield txt, SystemVariable var, String alternate_text)
        {
            if (!webClient.IsBusy)
            {
                // Slot 0 holds the text field and slot 1 the variable. When txt is null, the
                // completion handler uses slot 1 instead.
                Object[] arr = new Object[2];
                arr[0] = txt;
                arr[1] = var;
                webClient.DownloadDataAsync(new Uri(url), arr, alternate_text);
            }
        }

        public delegate void DownloadCompleted(bool Cancelled, object UserState, byte[] Result, string AlternateText);

        private void DownloadCompletedMethod(bool cancelled, object userState, byte[] result, String alternateText)
        {
            try
            {
                // Only array state is handled. Image requests pass an array holding the IMedia
                // first, so they reach FinalizeGetImage here.
                if (userState is Object[])
                {
                    Object[] obj_array = (Object[])userState;
                    // A null first slot is the case where the target is a SystemVariable from
                    // GetText.
                    if (obj_array[0] != null)
                    {
                        if (obj_array[0] is IMedia)
                            FinalizeGetImage(cancelled, (IMedia)obj_array[0], result, alternateText);
                        else
                            if (obj_array[0] is ITextfield)
                                FinalizeGetText(cancelled, (ITextfield)obj_array[0], result, alternateText);
                    }
                    else
                        if (obj_array[1] != null && obj_array[1] is SystemVariable)
                            FinalizeGetText(cancelled, (SystemVariable)obj_array[1], result, alternateText);
                }
            }
            catch (Exception) { }
            // This cleanup runs after every completion, whether routing succeeded or threw, so the
            // client accepts the next request.
            try { webClient.IsBusy = false; }
            catch (Exception) { }
            try { webClient.Thread.Abort(); }
            catch (Exception) { }
            try { webClient.Thread = null; }
            catch (Exception) { }
        }

        private void FinalizeGetText(bool cancelled, object userState, byte[] result, String alternateText)
        {
            try
            {
                // The text is decoded with Encoding.Default, the system's ANSI code page.
                if (!cancelled && result != null)
                {
                    try
                    {
                        // A text field gets its Text only if it is also an IxvaraControl.
                        if (userState is IxvaraControl)
                            ((IxvaraControl)userState).Text = Encoding.Default.GetString(result);
                        else if (userState is SystemVariable)
                            ((SystemVariable)userState).Value = Encoding.Default.GetString(result);
                    }
                    catch (Exception)
                    {
                        if (userState is IxvaraControl)
                            ((IxvaraControl)userState).Text = alternateText;
                    }
                }
                else
                {
                    // On cancellation or a null result, a SystemVariable keeps its previous value.
                    // Only controls show the alternate text.
                    if (userState is IxvaraControl)
                        ((IxvaraControl)userState).Text = alternateText;
                }
            }
            catch (Exception) 
            {
                // If setting the fallback itself throws, the control or variable is cleared to an
                // empty string.
                if(userState!=null)
                    if (userState is IxvaraControl)
                        ((IxvaraControl)userState).Text = "";
                    else
                        if (userState is SystemVariable)
                            ((SystemVariable)userState).Value = "";
            }
        }

        private static void FinalizeGetImage(bool cancelled, object userState, byte[] result, String alternateText)
        {
            try
            {
                if (!cancelled && result != null)
                {
                    using (MemoryStream ms = new MemoryStream(result))
                    {
                        ms.Position = 0;
                        // The old image is disposed before it is replaced, which releases its GDI
                        // resources.
                        if (((IMedia)userState).Image != null)
                        {
                            ((IMedia)userState).Image.Dispose();
                            ((IMedia)userState).Image = null;
                        }
                        // The decoded bitmap is scaled to the control's RealSize, for example
                        // 800x600 to 200x150. The using disposes the full-size original and only
                        // the scaled copy is kept.
                        using (Image img = new Bitmap(ms))
                            ((IMedia)userState).Image = new Bitmap(img, ((IxvaraControl)userState).Properties.RealSize.Width, ((IxvaraControl)userState).Properties.RealSize.Height);
                    }
                }
                else
                    throw new Exception("");
            }
            catch (Exception)
            {
                // Any failure, including a cancelled or null download, ends here. The background
                // is replaced with a bitmap the size of the control, filled with BackColor, and
                // the control is repainted.
                if (userState != null && userState is IMedia)
                {
                    try
                    {
                        if (((IMedia)userState).Background != null)
                        {
                            ((IMedia)userState).Background.Dispose();
                            ((IMedia)userState).Background = null;
                        }
                    }
                    catch (Exception) { };
                    // If the blank bitmap cannot be created, the background is left null and the
                    // control is still invalidated so it repaints.
                    try
                    {
                        ((IMedia)userState).Background = new Bitmap(((IxvaraControl)userState).Properties.RealSize.Width, ((IxvaraControl)userState).Properties.RealSize.Height);
                        using (Graphics g = Graphics.FromImage(((IMedia)userState).Background))
                            g.Clear(((IxvaraControl)userState).Properties.BackColor);
                        ((IxvaraControl)userState).Invalidate();
                    }
                    catch (Exception) 
                    {
                        ((IMedia)userState).Background = null;
                        ((IxvaraControl)userState).Invalidate();
                    }
                }
            }
        }
    }
}
