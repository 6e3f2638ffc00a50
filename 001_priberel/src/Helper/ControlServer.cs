/*
 * Runs a network client for the control server on a background thread and tracks whether that
 * thread was started. Connect copies the device name, server address and port from the program
 * settings into the client and starts its Main loop. Disconnect stops the client and discards it
 * with its thread, so the next Connect builds a fresh client. Setting Status pushes the new value
 * to the server only when it changes and the client reports a connection.
 */
using System;
using System.Threading;

namespace priberel.Helper
{
    public class ControlServer
    {
        private ServerStatus innerStatus = ServerStatus.Unknown;
        public ServerStatus Status
        {
            get
            {
                return innerStatus;
            }
            set
            {
                // Equal values are ignored, so repeated assignments send no duplicate ident
                // messages.
                if (innerStatus != value)
                {
                    innerStatus = value;

                    if (client != null && client.Connected)
                    {
                        client.SendIdentMessage(innerStatus);
                    }
                }
            }
        }

        NetworkClient client = new NetworkClient();
        public bool Connected = false;
        public bool LogErrorWritten = false;
        Thread clientThread = null;

        public void Connect()
        {
            try
            {
                if (!Connected)
                {
                    if (client == null)
                        client = new NetworkClient();

                    client.Name = Program.MySettings.DeviceName;
                    client.IPAddress = Program.MySettings.ServerIP;
                    client.Port = Program.MySettings.ServerPort;

                    // The client's Main loop runs on its own thread at below-normal priority, so
                    // Connect returns as soon as the thread starts.
                    clientThread = new Thread(new ThreadStart(client.Main));

                    clientThread.Priority = ThreadPriority.BelowNormal;
                    clientThread.Start();
                    // Connected means the thread was started, not that the server link is up. It
                    // is this flag that keeps a second Connect from starting another thread.
                    Connected = true;
                }
            }
            catch (Exception)
            {
                Connected = false;
            }
        }
        public void Disconnect()
        {
            if (client != null)
            {
                // LogErrorWritten is cleared only after a session without error, so a client that
                // ended in error keeps the flag set.
                if (!client.ErrorOccured)
                    LogErrorWritten = false;
                client.Stop();

                try
                {
                    if (clientThread != null)
                    {
                        // Abort is attempted only on a thread still marked Running, after Stop has
                        // asked the client to finish.
                        if (clientThread.ThreadState == System.Threading.ThreadState.Running)
                        {
                            clientThread.Abort();
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                }
                finally
                {
                    // Clearing the fields in finally lets Connect create a new client and thread
                    // even if the abort threw.
                    clientThread = null;
                    client = null;
                    Connected = false;
                }
            }
        }
    }
}
