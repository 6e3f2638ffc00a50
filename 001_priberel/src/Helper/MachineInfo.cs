/*
 * Gathers identifying and network details about the local machine, mostly through WMI queries.
 * Several methods turn a volume serial or an adapter MAC address into a hex string. For MACs this
 * is usually an MD5 digest with the colons removed, built on the raw lookups GetMACAddress and
 * GetMACAddress2. GetWirelessStrength reads the signal from a WMI class or, if that yields
 * nothing, from netsh output, and updates the program's wireless status fields as a side effect.
 * Nearly every method swallows exceptions and returns an empty string, false or a default instead.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Text;
using System.Security.Cryptography;
using System.Management;
using System.Net.NetworkInformation;
using System.Net;
using System.Diagnostics;
using SharedLibrary.Helper;
using SharedLibrary.Components;

namespace priberel.Helper {
    public class MachineInfo
    {
        /// <summary>
        /// Hex-encodes the ASCII text of the drive's volume serial number; no hash is computed
        /// here. A null or empty letter falls back to drive C, and any WMI failure yields an empty
        /// string.
        /// </summary>
        public string GetVolumeSerialMD5(string strDriveLetter)
        {
            try
            {
                if (strDriveLetter == "" || strDriveLetter == null)
                    strDriveLetter = "C";
                ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + strDriveLetter + ":\"");
                disk.Get();
                return HexEncoding.ToString(ASCIIEncoding.ASCII.GetBytes(disk["VolumeSerialNumber"].ToString()));
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the colon-separated MAC of the first adapter that has a MAC and whose name
        /// starts with "Realtek". If none matches or the query fails, it returns an empty string.
        /// An adapter with a null Name throws on StartsWith, which also ends in an empty string.
        /// </summary>
        public string GetMACAddress()
        {
            try
            {
                //创建ManagementClass对象
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapter");
                //创建ManagementObjectCollection对象
                ManagementObjectCollection moc = mc.GetInstances();
                string NetcardStr = string.Empty;
                //遍历所有的网卡
               
                foreach (ManagementObject mo in moc)
                {
                    if (mo != null && mo["MacAddress"] != null && ((string)mo["Name"]).StartsWith("Realtek"))
                    {
                        NetcardStr += mo["MacAddress"].ToString();
                        // Only the first match is kept, so the += never appends a second address.
                        break;
                    }
                    mo.Dispose();
                }
                return NetcardStr;
            }
            catch
            {
                return "";
            }

        }

        /// <summary>
        /// Returns the hex MD5 of the Realtek MAC with colons stripped; "AA:BB:CC:DD:EE:FF" is
        /// hashed as "AABBCCDDEEFF". With no matching adapter it returns an empty string rather
        /// than a digest of empty input.
        /// </summary>
        public string GetMacAddressOfRealtek()
        {
            try
            {
                string macAddress = this.GetMACAddress();
                if (macAddress.Length > 0)
                {
                    macAddress = macAddress.Replace(":", "");
                    return SharedLibrary.Helper.HexEncoding.ToString(new MD5CryptoServiceProvider().ComputeHash(ASCIIEncoding.ASCII.GetBytes(macAddress)));
                }
                else
                {
                    return "";
                }
            }
            catch { return ""; }
        }

         /// <summary>
         /// Computes the same digest as GetMacAddressOfRealtek, but hands the bytes to
         /// HexEncoding.ToString as a List&lt;byte&gt;, so a different overload does the encoding.
         /// </summary>
         public string GetWiredMacAddress()
        {
            try
            {
                string macAddress = this.GetMACAddress();
                if (macAddress.Length > 0)
                {
                    macAddress = macAddress.Replace(":", "");
                    return SharedLibrary.Helper.HexEncoding.ToString(new List<byte>(new MD5CryptoServiceProvider().ComputeHash(ASCIIEncoding.ASCII.GetBytes(macAddress))));
                }
                else
                {
                    return "";
                }
            }
            catch { return ""; }
        }

        /// <summary>
        /// Works like GetMACAddress but over Win32_NetworkAdapterConfiguration and with no name
        /// filter. The first configuration entry that has any MAC wins, so enumeration order
        /// decides the adapter.
        /// </summary>
        public string GetMACAddress2()
        {
            try
            {
                //创建ManagementClass对象
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                //创建ManagementObjectCollection对象
                ManagementObjectCollection moc = mc.GetInstances();
                string NetcardStr = string.Empty;
                //遍历所有的网卡
                foreach (ManagementObject mo in moc)
                {
                    if (mo != null && mo["MacAddress"] != null)
                    {
                        NetcardStr += mo["MacAddress"].ToString();
                        break;
                    }
                    mo.Dispose();
                }
                return NetcardStr;
            }
            catch
            {
                return "";
            }
        }

         /// <summary>
         /// Hashes whatever GetMACAddress2 returns with no emptiness check, so a machine with no
         /// MAC still gets a digest of empty input.
         /// </summary>
         public string GetMACAddressesMD5()
        {
            try
            {
                string NetcardStr = this.GetMACAddress2();
                NetcardStr = NetcardStr.Replace(":", "");
                return HexEncoding.ToString(new MD5CryptoServiceProvider().ComputeHash(ASCIIEncoding.ASCII.GetBytes(NetcardStr)));
            }
            catch { return ""; }
        }

        /// <summary>
        /// Picks the first configuration entry with a MAC whose Caption does not start with "AXIS",
        /// strips the colons and returns the hex MD5. With no such entry the empty string is
        /// hashed. A null Caption throws, and the method then returns an empty string.
        /// </summary>
        public string GetMACAddressesWoAXIS()
        {
            try
            {
                //创建ManagementClass对象
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                //创建ManagementObjectCollection对象
                ManagementObjectCollection moc = mc.GetInstances();
                string NetcardStr = string.Empty;
                //遍历所有的网卡
                foreach (ManagementObject mo in moc)
                {
                    if (mo != null && mo["MacAddress"] != null && !mo["Caption"].ToString().StartsWith("AXIS"))
                    {
                        NetcardStr += mo["MacAddress"].ToString();
                        break;
                    }
                    mo.Dispose();
                }
                NetcardStr = NetcardStr.Replace(":", "");
                return HexEncoding.ToString(new MD5CryptoServiceProvider().ComputeHash(ASCIIEncoding.ASCII.GetBytes(NetcardStr)));
            }
            catch { return ""; }
        }

        /// <summary>
        /// Concatenates the ProcessorId of every processor, so two sockets give two IDs back to
        /// back. If that query throws, the OS serial number is used, and "0" comes back when both
        /// fail. A query that succeeds with no instances returns an empty string without trying the
        /// fallback.
        /// </summary>
        public string GetCPUId()
        {
            try
            {
                string cpuInfo = string.Empty; string cpuid = string.Empty;
                ManagementClass cimobject = new ManagementClass("Win32_Processor");
                foreach (ManagementObject mo in cimobject.GetInstances())
                {
                    cpuInfo += mo.Properties["ProcessorId"].Value.ToString();
                }
                return cpuInfo;
            }
            catch (Exception ex) { }

            //获取备用cpu编号
            try
            {
                string strInfo = string.Empty; string strSerialNumber = string.Empty;
                ManagementClass cimobject1 = new ManagementClass("Win32_OperatingSystem");
                foreach (ManagementObject mo in cimobject1.GetInstances())
                {
                    strInfo += mo.Properties["SerialNumber"].Value.ToString();
                }
                return strInfo;
            }
            catch (Exception ex) { }
            return "0";
        }

        public double GetWirelessStrength()
        {
            // -90 is both the starting value and the bottom of the dBm scale used below. Anything
            // left under 0 is clamped to 0 at the end.
            double signalQuality = -90;
            bool useProcess = true;
            #region try
            try
            {
                System.Management.ManagementScope oMs = new System.Management.ManagementScope("root\\wmi");
                System.Management.ObjectQuery oQuery = new System.Management.ObjectQuery("SELECT * FROM MSNdis_80211_ReceivedSignalStrength Where active=true");
                //Execute the query
                using (ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery))
                {
                    using (ManagementObjectCollection oReturnCollection = oSearcher.Get())
                    {
                        //Loop through the next object
                        foreach (ManagementObject oReturnObject in oReturnCollection)
                        {
                            // Any result from the WMI class disables the netsh fallback, even if
                            // no interface description matches its instance name.
                            useProcess = false;
                            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                            string instanceName = oReturnObject["InstanceName"].ToString();
                            // The WMI instance name is matched against interface descriptions by
                            // substring. Every matching interface overwrites the status fields, so
                            // the last match wins.
                            for (int i = 0; i < networkInterfaces.Length; i++)
                            {
                                if (networkInterfaces[i].Description.IndexOf(instanceName) > -1)
                                {
                                    if (networkInterfaces[i].OperationalStatus == OperationalStatus.Up)
                                    {
                                        Program.WirelessStatus = true;
                                        signalQuality = Convert.ToDouble(oReturnObject["Ndis80211ReceivedSignalStrength"]);
                                        double rssi = -90;
                                        double maxRssi = -55;

                                        // Maps dBm linearly onto percent: -90 becomes 0 and -55
                                        // becomes 100, with factor 35/100 = 0.35. For example, -72
                                        // gives (-72+90)/0.35 ≈ 51.4.
                                        double step = maxRssi - rssi;
                                        double stepInPercent = 100;
                                        double factor = step / stepInPercent;

                                        signalQuality -= rssi;
                                        signalQuality /= factor;
                                        // This comparison is made on the already scaled value, not
                                        // on dBm.
                                        if (signalQuality > -90)
                                            Program.WirelessStatusText = RM.GetString("CONNECTED");
                                        else
                                            Program.WirelessStatusText = RM.GetString("DISCONNECTED");
                                    }
                                    else
                                    {
                                        Program.WirelessStatus = false;
                                        Program.WirelessStatusText = RM.GetString("DISCONNECTED");
                                    }
                                }
                            }
                            networkInterfaces = null;
                            oReturnObject.Dispose();
                            // Only the first WMI result is used.
                            break;
                        }
                    }
                }
            }
            catch { }
            #endregion

            // Only when WMI returned nothing is netsh run; its output is split into lines, and the
            // text after each line's first colon is examined.
            if (useProcess)
            {
                #region netsh
                try
                {
                    Process proc = new Process();
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.FileName = "netsh";
                    proc.StartInfo.Arguments = "wlan show interface";
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.UseShellExecute = false;
                    proc.Start();
                    string consoleOut = proc.StandardOutput.ReadToEnd();
                    proc.WaitForExit();
                    string[] resLines = consoleOut.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        foreach (string lin in resLines)
                        {
                            if (lin.Contains("State"))
                            {
                                string tmp = lin.Substring(lin.IndexOf(':') + 1);

                                // "disconnected" contains "connected", so it has to be excluded
                                // explicitly.
                                if (tmp.Contains("connected") && !tmp.Contains("disconnected"))
                                {
                                    Program.WirelessStatus = true;
                                    Program.WirelessStatusText = RM.GetString("CONNECTED");
                                }
                                else
                                {
                                    Program.WirelessStatus = false;
                                    Program.WirelessStatusText = RM.GetString("DISCONNECTED");
                                }
                            }
                            else if (lin.Contains("Signal"))
                            {
                                string tmp = lin.Substring(lin.IndexOf(':') + 1);
                                tmp = tmp.Replace("%", "");
                                tmp = tmp.Trim();
                                // A line like "Signal : 87%" yields 87; an unparsable value leaves
                                // the previous reading in place.
                                try { signalQuality = int.Parse(tmp); } catch { }
                            }
                        }
                    }
                    catch { }
                }
                catch { }
                #endregion
            }
            // Clamps the result to 0..100; -50 dBm scales to about 114.3 and is returned as 100.
            if (signalQuality > 100)
                signalQuality = 100;
            else if (signalQuality < 0)
                signalQuality = 0;
            return signalQuality;
        }

        /// <summary>
        /// Returns true as soon as one non-loopback interface is Up, whatever its type; an
        /// enumeration error gives false.
        /// </summary>
        public static bool AnyNetworkAdapterConnected
        {
            get
            {
                try
                {
                    foreach (NetworkInterface interf in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (interf.OperationalStatus == OperationalStatus.Up
                            && interf.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                            return true;
                    }
                }
                catch { }
                return false;
            }
        }

        public string GetIPAddresses()
        {
            try
            {
                string ips = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (mo != null && mo["MacAddress"] != null && mo["IpAddress"] != null && ((string[])mo["IpAddress"]).Length > 0
                        && !((string[])mo["IpAddress"])[0].Equals("0.0.0.0"))
                    {
                        ips += ((string[])mo["IpAddress"])[0] + ",";
                    }
                    mo.Dispose();
                }
                if (ips.Length > 0)
                    ips = ips.Substring(0, ips.Length - 1);
                return ips;
            }
            catch { return ""; }
        }


        /// <summary>
        /// Treats successful DNS resolution of a fixed host as proof of internet access. Any
        /// resolution failure, including having no network, returns false.
        /// </summary>
        public static bool InternetConnectionExists()
        {
            try
            {
                Dns.GetHostEntry("www.vendor.example");
                return true;
            }
            catch { return false; }
         
        }
    }
}
