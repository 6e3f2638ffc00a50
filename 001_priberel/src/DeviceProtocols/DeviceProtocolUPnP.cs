/*
 * Discovers UPnP root devices on a background thread every 30 seconds and sorts media servers and
 * media renderers into the public lists. Outgoing bytes are logged and passed through unchanged,
 * and incoming bytes are only logged. When the number of found devices changes, both lists are
 * replaced, the connection is marked connected and the admin view's Refresh is queued onto the UI
 * thread. Shutdown aborts the search thread and marks the connection disconnected.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UPNPLib;
using priberel.Controls;
using priberel.Helper;

namespace priberel.DeviceProtocols
{
    public class DeviceProtocolUPnP : DeviceProtocol
    {
        /// <summary>
        /// FindDevices replaces these lists whole rather than editing them, so a reader holding an
        /// earlier list keeps seeing it unchanged.
        /// </summary>
        public List<UPnPDevice> Servers = new List<UPnPDevice>();
        public List<UPnPDevice> Renderers = new List<UPnPDevice>();
        Thread findDevicesThread;

        #region DeviceProtocol implementation
        public override void Initialize()
        {
            findDevicesThread = new Thread(new ThreadStart(FindDevices));
            findDevicesThread.Priority = ThreadPriority.BelowNormal;
            findDevicesThread.Start();
        }

        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
            return bytes_out;
        }

        public override void ProcessInput(byte[] bytes_out)
        {
            EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_out);
        }

        public override void Shutdown()
        {
            if(findDevicesThread!=null)
            {
                try
                {
                    // The search loop has no exit of its own, so aborting is the only way it
                    // stops; any exception from Abort is ignored.
                    findDevicesThread.Abort();
                }
                catch(Exception) { }
                findDevicesThread = null;
            }
            Connection.Connected = false;
        }
        #endregion DeviceProtocol implementation

        private void FindDevices()
        {
            int num_of_devices = 0;
            // Starting at -1 means the first scan always counts as a change, even with zero
            // devices, so the first result is published and Connected is set.
            int old_num_of_devices = -1;
            UPnPDeviceFinderClass finder;
            finder = new UPnPDeviceFinderClass();
            string upnp_device_type = "upnp:rootdevice";
            while (true)
            {
                num_of_devices = 0;
                IUPnPDevices devices = finder.FindByType(upnp_device_type, 0);
                List<UPnPDevice> servers = new List<UPnPDevice>();
                List<UPnPDevice> renderers = new List<UPnPDevice>();
                foreach (UPnPDevice device in devices)
                {
                    if (device.Type.StartsWith("urn:schemas-upnp-org:device:MediaServer"))
                        servers.Add(device);
                    else 
                    if (device.Type.StartsWith("urn:schemas-upnp-org:device:MediaRenderer"))
                        renderers.Add(device);
                    num_of_devices++;
                }
                // Only the total is compared: if a renderer disappears while a server appears, the
                // count stays the same and the lists are not updated.
                if (num_of_devices != old_num_of_devices)
                {
                    old_num_of_devices = num_of_devices;
                    Servers = servers;
                    Renderers = renderers;
                    Connection.Connected = true;
                    if (Program.UPnPAdmin != null)
                        Program.CurrentScreen.BeginInvoke(new EventHandler(Program.UPnPAdmin.Refresh));
                }
                Thread.Sleep(30000);
            }
        }
    }
}
