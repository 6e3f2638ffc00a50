/*
 * Keeps a log of byte messages sent to and received from one connection controller and shows them
 * in two tabs, as text or as hex. The public Sent and Received delegate fields are bound in the
 * constructor to SentMethod and ReceivedMethod, which append each message to its buffer and redraw
 * that tab. The active and asciiMode flags, set by the two checkbox handlers, decide whether
 * messages are kept and how every stored message is shown. On closing, the controller's Logger is
 * cleared in the current project and the open protocol window count is lowered.
 */
using System;
using System.Text;
using System.Windows.Forms;
using priberel.AppCode;
using SharedLibrary.Helper;

namespace priberel.Forms
{
    public partial class DebugWindowDeviceProtocol : System.Windows.Forms.Form
    {
        public delegate void Sent(byte[] bytes);
        public delegate void Received(byte[] bytes);
        ConnectionController controller;
        public Received ReceivedDelegate;
        public Sent SentDelegate;
        
        bool active=true;
        bool asciiMode=true;
        /// <summary>
        /// Each entry holds one message; the whole buffer is rendered again on every update, so a
        /// mode switch also changes how older messages look.
        /// </summary>
        byte[][] SentBuffer = new byte[0][];
        byte[][] ReceivedBuffer = new byte[0][];

        public DebugWindowDeviceProtocol(ConnectionController controller)
        {
            InitializeComponent();
            InitBCGText();
            this.controller = controller;
            this.Text = controller.Name;
            SentDelegate = new Sent(SentMethod);
            ReceivedDelegate = new Received(ReceivedMethod);
            Program.HelpProvider.SetHelpKeyword(this, "100039");
            Program.HelpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
        }

        private void InitBCGText()
        {
            tabItem1.Label = SharedLibrary.Components.RM.GetString("SENT");
            tabItem2.Label = SharedLibrary.Components.RM.GetString("RECEIVED");
        }

        /// <summary>
        /// Builds a new array one slot longer, copies the old references and puts ins last, e.g.
        /// src of length 2 gives length 3 with ins at index 2; the byte arrays themselves are not
        /// copied.
        /// </summary>
        private static byte[][] Add(byte[][] src, byte[] ins)
        {
            byte[][] result = new byte[src.Length + 1][];
            Array.Copy(src, 0, result, 0, src.Length);
            Array.Copy(new byte[][]{ins}, 0, result, src.Length, 1);
            return result;
        }

        /// <summary>
        /// While not active, messages are dropped rather than held back, so nothing sent in that
        /// time shows up later.
        /// </summary>
        void SentMethod(byte[] bytes)
        {
            if (active)
            {
                SentBuffer = Add(SentBuffer, bytes);
                UpdateSent();
            }
        }

        void ReceivedMethod(byte[] bytes)
        {
            if (active)
            {
                ReceivedBuffer = Add(ReceivedBuffer, bytes);
                UpdateReceived();
            }
        }

        private void UpdateViews()
        {
            UpdateSent();
            UpdateReceived();
        }

        /// <summary>
        /// Each message becomes one line ending in CRLF, decoded with the system default encoding
        /// in ASCII mode or through HexEncoding otherwise.
        /// </summary>
        private void UpdateReceived()
        {
            string historyString = "";
            for (int i = 0; i < ReceivedBuffer.Length; i++)
            {
                if (asciiMode)
                {
                    historyString += System.Text.Encoding.Default.GetString(ReceivedBuffer[i]) + "\r\n";
                }
                else
                {
                    historyString += HexEncoding.ToString(ReceivedBuffer[i]) + "\r\n";
                }
            }

            txtReceived.Text = historyString;
            if (txtReceived.Text.Length > 0)
            {
                // The text always ends in a newline when not empty, so Length - 1 puts the caret
                // on the final line feed and ScrollToCaret shows the newest message.
                txtReceived.SelectionStart = txtReceived.Text.Length - 1;
                txtReceived.ScrollToCaret();
            }
        }

        private void UpdateSent()
        {
            string historyString = "";
            for (int i = 0; i < SentBuffer.Length; i++)
            {
                if (asciiMode)
                {
                    historyString += System.Text.Encoding.Default.GetString(SentBuffer[i]) + "\r\n";
                }
                else
                {
                    historyString += HexEncoding.ToString(SentBuffer[i]) + "\r\n";
                }
            }

            txtSent.Text = historyString;
            if (txtSent.Text.Length > 0)
            {
                txtSent.SelectionStart = txtSent.Text.Length - 1;
                txtSent.ScrollToCaret();
            }
        }

        private void OnExecuteCommand(object sender, BCGSoft.Controls.Shared.ExecuteCommandEventArgs e)
        {
            if (e.CommandID == commandBarManager1.CustomizeButtonID)
            {  //커스터마이징 대화상자를 보임
                commandBarManager1.ShowCustomizeDialog();
                return;
            }
        }

        private void OnUpdateCmdUIHandler(object sender, BCGSoft.ControlBars.UpdateCmdUIEventArgs e)
        {

        }

        private void OnLoadForm(object sender, EventArgs e)
        {
            tabControlEx1.SelectedIndex = 0;

            if ((controller.DeviceType == SharedLibrary.Devices.DeviceProtocolType.RASPI_SOCKET) ||
                 (controller.DeviceType == SharedLibrary.Devices.DeviceProtocolType.AVE_THALITA) ||
                 (controller.DeviceType == SharedLibrary.Devices.DeviceProtocolType.DENON_AVR))
                chkAsciiMode.Checked = true;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // The controller is looked up by IndexOf, and its Logger is cleared only when the list
            // exists and contains it; the window counter goes down in every case.
            if (Program.CurrentProject.Controllers != null && Program.CurrentProject.Controllers.Contains(controller))
            {
                int index = Program.CurrentProject.Controllers.IndexOf(controller);
                Program.CurrentProject.Controllers[index].Logger = null;
            }
            Program.OpenedProtocolWindows--;
        }

        private void chkActive_Click(object sender, EventArgs e)
        {
            // The handler flips Checked itself, copies it into the flag and redraws both tabs from
            // the stored buffers.
            chkActive.Checked = !chkActive.Checked;
            active = chkActive.Checked;
            UpdateViews();
        }

        private void chkAsciiMode_Click(object sender, EventArgs e)
        {
            chkAsciiMode.Checked = !chkAsciiMode.Checked;
            asciiMode = chkAsciiMode.Checked;
            UpdateViews();
        }
    }
}
