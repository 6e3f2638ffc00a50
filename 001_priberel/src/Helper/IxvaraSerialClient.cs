/*
 * Links one serial port to a device protocol object, which turns the bytes that come in and go out
 * into device commands. The constructor stores the port settings, picks a protocol by type and
 * points that protocol back at this connection. Main opens the port, initializes the protocol and
 * then stays in Receive, which polls the port and hands each chunk to the protocol, the
 * controller's logger and LastReceivedString. Send can pass bytes through the protocol before
 * writing them, and Close tears the link down. Client exists only after Main has run.
 */
using System;
using System.IO.Ports;
using priberel.AppCode;
using priberel.DeviceProtocols;
using SharedLibrary.Devices;

namespace priberel.Helper
{
    /// <summary>
    /// Serieller Client (RS232).
    /// </summary>
    public class IxvaraSerialClient : DeviceConnection
    {
        #region Private
        /// <summary>
        /// These port settings are captured by the constructor and are read only when Main builds
        /// the SerialPort, so changing them has no effect until Main runs again.
        /// </summary>
        private string portName;
        private int baudRate;
        private System.IO.Ports.Parity parity;
        private int dataBits;
        private System.IO.Ports.StopBits stopBits;
        #endregion

        #region Public Property
        /// <summary>
        /// Main creates this, so it is null before Main has run; Send and Close both check for null
        /// before using it.
        /// </summary>
        public SerialPort Client;
        #endregion

        /// <summary>
        /// Initialisiert einen neuen Serial Client.
        /// </summary>
        /// <param name="portName">Name des Ports.</param>
        /// <param name="baudRate">Baudrate.</param>
        /// <param name="parity">Parität.</param>
        /// <param name="dataBits">Datenbits.</param>
        /// <param name="stopBits">Stopbits.</param>
        public IxvaraSerialClient(ConnectionController controller, DeviceProtocolType protocolType, string portName, int baudRate, System.IO.Ports.Parity parity, int dataBits, System.IO.Ports.StopBits stopBits)
        {
            // The parameter is stripped of spaces before it is stored, so "COM 3" is kept and
            // later opened as "COM3".
            portName = portName.Replace(" ", "");
            this.portName = portName;
            this.baudRate = baudRate;
            this.parity = parity;
            this.dataBits = dataBits;
            this.stopBits = stopBits;
            this.Controller = controller;
            // Types missing from this switch fall back to DeviceProtocolRaw, which includes types
            // handled only by the TCP classes, such as ABB or SCLan.
            switch (protocolType)
            {
                case DeviceProtocolType.SCMaster16:
                    this.DeviceProtocol = new DeviceProtocolSCMaster16();
                    break;
                case DeviceProtocolType.SCMaster4:
                    this.DeviceProtocol = new DeviceProtocolSCMaster4();
                    break;
                case DeviceProtocolType.SCMasterLite:
                    this.DeviceProtocol = new DeviceProtocolSCMasterLite();
                    break;
                case DeviceProtocolType.WingsPlatinum:
                    this.DeviceProtocol = new DeviceProtocolWingsPlatinum();
                    break;
                case DeviceProtocolType.MIX16x4:
                    this.DeviceProtocol = new DeviceProtocolMIX16x4();
                    break;
                case DeviceProtocolType.IR:
                    this.DeviceProtocol = new DeviceProtocolIR();
                    break;
                case DeviceProtocolType.WebResource:
                    this.DeviceProtocol = new DeviceProtocolWebResource();
                    break;
                case DeviceProtocolType.SCNetModule:
                    this.DeviceProtocol = new DeviceProtocolSCNetModule();
                    break;
                case DeviceProtocolType.SCPCControl:
                    this.DeviceProtocol = new DeviceProtocolSCPCControl();
                    break;
                case DeviceProtocolType.SCMediaEnginePlayer:
                    this.DeviceProtocol = new DeviceProtocolSCMediaEnginePlayer();
                    break;
                case DeviceProtocolType.IxvaraHA:
                    this.DeviceProtocol = new DeviceProtocolIxvara();
                    break;
                // SCRemote is the only protocol here that receives extra data: it gets the
                // controller's ButtonAssociations right after it is created.
                case DeviceProtocolType.SCRemote:
                    this.DeviceProtocol = new DeviceProtocolSCRemote();
                    ((DeviceProtocolSCRemote)this.DeviceProtocol).ButtonAssociations = controller.ButtonAssociations;
                    break;
                default:
                    this.DeviceProtocol = new DeviceProtocolRaw();
                    break;
            }
            // This is set after the switch, so whichever protocol was chosen gets a reference to
            // this connection.
            this.DeviceProtocol.Connection = this;
        }
        /// <summary>
        /// Verbindung.
        /// </summary>
        public override void Main()
        {
            try
            {
                // A new SerialPort is built on every call to Main, using the stored settings.
                this.Client = new SerialPort(portName, this.baudRate, this.parity, this.dataBits, this.stopBits);
                this.Client.Open();
                // Connected becomes true only if both Open and Initialize succeed; if either
                // throws, the catch blocks below handle it with Connected left as it was.
                this.DeviceProtocol.Initialize();
                this.Connected = true;
                // Receive loops without end, so Main only returns through one of the catch blocks.
                this.Receive();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // When the thread is aborted, Close shuts the port and the protocol down.
                this.Close();
            }
            catch (System.Net.Sockets.SocketException se)
            {
                this.ErrorMessage = se.Message;
                this.Error();
            }
            catch (System.Exception)
            {
                // Other failures, such as SerialPort.Open throwing for a missing or busy port,
                // call Error without updating ErrorMessage.
                this.Error();
            }
        }
        /// <summary>
        /// Empfang.
        /// </summary>
        private void Receive()
        {
            while (true)
            {
                // When no bytes are waiting the loop sleeps for 100 ms, so new input is noticed up
                // to about 100 ms late.
                if (this.Client.BytesToRead > 0)
                {
                    // The buffer is sized to the bytes available at this moment, but Read may
                    // return fewer.
                    byte[] bytes = new byte[this.Client.BytesToRead];
                    int count = this.Client.Read(bytes, 0, bytes.Length);
                    if (count > 0)
                    {
                        // The raw bytes read from the port are trimmed to the count actually read
                        // before being passed to the protocol.
                        Array.Resize(ref bytes, count);
                        this.DeviceProtocol.ProcessInput(bytes);
                        // logging
                        try
                        {
                            // The logger is invoked asynchronously; if that call throws,
                            // Controller.Logger is set to null, which turns logging off for the
                            // whole controller.
                            if (Controller.Logger != null)
                                Controller.Logger.BeginInvoke(Controller.Logger.ReceivedDelegate, new object[] {bytes});
                        }
                        catch
                        {
                            Controller.Logger = null;
                        }
                        
                        // Only chunks shorter than 1000 bytes replace LastReceivedString, decoded
                        // as ASCII; a 1200-byte chunk leaves the previous string in place.
                        if (bytes.Length < 1000)
                            Controller.LastReceivedString = System.Text.Encoding.ASCII.GetString(bytes,0 , bytes.Length);
                        bytes = null;
                    }
                    else
                        System.Threading.Thread.Sleep(100);
                }
                else
                    System.Threading.Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Schließt die Verbindung.
        /// </summary>
        public override void Close()
        {
            try
            {
                // If the port never opened, Close does nothing, and the protocol is not shut down
                // either.
                if (this.Client != null && this.Client.IsOpen)
                {
                    this.Connected = false;
                    if (this.Client != null) this.Client.Close();
                    this.DeviceProtocol.Shutdown();
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Sendet Befehle.
        /// </summary>
        /// <param name="byteData">Bytedaten.</param>
        /// <param name="wrapProtocol">Ankommender Befehl intern zur Übergabe. Standardbefehle wie Ein-/Aus werden über das Protokoll umgewandelt.</param>
        public override void Send(byte[] byteData, bool wrapProtocol)
        {
            try
            {
                // While the port is closed the data is dropped and Connected is set to false.
                if (this.Client != null && this.Client.IsOpen)
                {
                    if (wrapProtocol)
                        byteData = this.DeviceProtocol.ProcessOutput(byteData);
                    // A null from ProcessOutput, or a null byteData passed with wrapProtocol
                    // false, ends the call without writing.
                    if (byteData == null)
                        return;
                    this.Client.Write(byteData, 0, byteData.Length);
                    // logging
                    try
                    {
                        if (Controller.Logger != null)
                            Controller.Logger.BeginInvoke(Controller.Logger.SentDelegate, new object[] { byteData });
                    }
                    catch
                    {
                        Controller.Logger = null;
                    }
                }
                else
                    this.Connected = false;
            }
            catch (Exception)
            {
                // Write failures are reported through Error, and the data is not retried.
                this.Error();
            }
        }
    }
}
