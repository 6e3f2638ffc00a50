/*
 * Saves a list of OfflineOutlookAppointment objects to an XML file and loads it back. Each
 * appointment is flattened into a positional List<object> inside a CalendarXML that XmlSerializer
 * writes, and reading rebuilds the objects from those positions. WriteXML writes to a "_tmp" file,
 * replaces the target and refreshes a ".backup" copy; ReadXML turns to that backup when the main
 * file is missing or unreadable. The xml and appointments fields carry the data between the public
 * methods and the helpers.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using SharedLibrary.Code;
using System.Collections.Generic;
using priberel.DeviceProtocols;
using priberel.Helper;
using System.Xml.Serialization;

namespace priberel.AppCode
{
    /// <summary>
    /// Serialization method
    /// </summary>
    public class OutlookXMLReaderWriter
    {
        #region Attributes
        /// <summary>
        /// Replaced, not refilled, by WriteXML and ReadXML, so a list obtained through the property
        /// before a read stays the old one.
        /// </summary>
        private List<OfflineOutlookAppointment> appointments = new List<OfflineOutlookAppointment>();
        private CalendarXML xml;
        #endregion
        public List<OfflineOutlookAppointment> Appointments { get { return appointments; } }

        /// <summary>
        /// Write XML of the given calendar
        /// </summary>
        public bool WriteXML(List<OfflineOutlookAppointment> apps, string filename)
        {
            try
            {
                // The old file is saved first, so a failed write still leaves the last good
                // content in ".backup".
                if (File.Exists(filename))
                {
                    File.Copy(filename, filename + ".backup", true);
                }
                // Errors from here onward, apart from those caught by the inner try blocks, reach
                // the outer catch and make the method return false.
                Directory.CreateDirectory(Directory.GetParent(filename).FullName);
                appointments = apps;
                CopyToSource();

                try { File.Delete(filename + "_tmp"); }
                catch { }
                // File.Create truncates an existing file, so no bytes from an older temp file
                // remain.
                using (Stream s = File.Create(filename + "_tmp"))
                {
                    XmlSerializer x = new XmlSerializer(typeof(CalendarXML));
                    x.Serialize(s, xml);
                }

                // Delete and copy errors are swallowed; the File.Exists check at the end decides
                // the result.
                try { File.Delete(filename); }
                catch { }

                try
                {
                    File.Copy(filename + "_tmp", filename);
                }
                catch { }

                // After a write, ".backup" holds the new content, so the fallback in ReadXML
                // restores the latest save.
                if (File.Exists(filename))
                {
                    File.Copy(filename, filename + ".backup", true);
                }

                return File.Exists(filename);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Read XML of the given calendar
        /// </summary>
        public bool ReadXML(string filename)
        {
            if (File.Exists(filename))
            {
                try
                {
                    // Cleared before parsing, so a failed read leaves an empty list rather than
                    // the previous data.
                    appointments = new List<OfflineOutlookAppointment>();
                    using (Stream s = File.OpenRead(filename))
                    {
                        XmlSerializer x = new XmlSerializer(typeof(CalendarXML));
                        xml = (CalendarXML)x.Deserialize(s);
                        CopyFromSource();
                    }
                    return true;
                }
                catch (System.Exception ex)
                {
                    // Reading the backup failed as well: the error is only logged, with no message
                    // box, and false is returned.
                    if (filename.EndsWith(".backup")) //! this has to be the last check -> NO RECURSION
                    {
                        Program.WriteLog(Components.RM.GetString("ERROR_LOADING_CALENDAR_DATA") + ".\r\n" + ex.Message);
                    }
                    else
                    {
                        // The backup is copied over the broken main file before being read, so the
                        // next load of the main file finds readable content.
                        if (File.Exists(filename + ".backup"))
                        {
                            File.Copy(filename + ".backup", filename, true);
                        }
                        return (ReadXML(filename + ".backup"));
                    }
                    return false;
                }
            }
            else if (!filename.EndsWith(".backup") || File.Exists(filename + ".backup"))
            {
                return ReadXML(filename + ".backup");
            }
            return false;
        }

        #region Helper Function
        private void CopyFromSource()
        {
            appointments = ObjectListToAppointmentList(xml.Appointments);
        }

        private void CopyToSource()
        {
            xml = new CalendarXML();
            xml.Appointments = AppointmentListToObjectArray(appointments);
        }

        /// <summary>
        /// Values are read by fixed position in the order AppointmentToObjectArray writes them; a
        /// wrong type or a short list throws and sends ReadXML to the backup.
        /// </summary>
        private List<OfflineOutlookAppointment> ObjectListToAppointmentList(List<object> array)
        {
            List<OfflineOutlookAppointment> appointments = new List<OfflineOutlookAppointment>();
            for (int counter = 0; counter < array.Count; counter++)
            {
                List<object> CurrentAppointment = (List<object>)array[counter];
                OfflineOutlookAppointment appo = new OfflineOutlookAppointment();

                appo.AllDayEvent = (bool)CurrentAppointment[0];
                appo.AttachmentModifiedDate = (DateTime)CurrentAppointment[1];
                // Position 2 holds only an empty string placeholder, so attachments are not
                // restored and are always null after a load.
                appo.Attachments = null;
                appo.Body = (string)CurrentAppointment[3];
                appo.BusyStatus = (Redemption.rdoBusyStatus)CurrentAppointment[4];
                appo.Categories = (string)CurrentAppointment[5];
                appo.End = (DateTime)CurrentAppointment[6];
                appo.Location = (string)CurrentAppointment[7];
                appo.ModifiedDate = (DateTime)CurrentAppointment[8];
                appo.OptionalAttendees = (string)CurrentAppointment[9];
                appo.Organizer = (string)CurrentAppointment[10];
                appo.RequiredAttendees = (string)CurrentAppointment[11];
                appo.Start = (DateTime)CurrentAppointment[12];
                appo.Subject = (string)CurrentAppointment[13];

                appointments.Add(appo);
            }
            return appointments;
        }

        private List<object> AppointmentListToObjectArray(List<OfflineOutlookAppointment> list)
        {
            List<object> array = new List<object>();
            foreach (OfflineOutlookAppointment appo in list)
            {
                array.Add(AppointmentToObjectArray(appo));
            }
            return array;
        }

        private List<object> AppointmentToObjectArray(OfflineOutlookAppointment appointment)
        {
            // The order of these 14 values defines the positions read by
            // ObjectListToAppointmentList; both must change together.
            return new List<object>() { 
                appointment.AllDayEvent, appointment.AttachmentModifiedDate, "", 
                appointment.Body, appointment.BusyStatus, appointment.Categories, 
                appointment.End, appointment.Location, appointment.ModifiedDate,
                appointment.OptionalAttendees, appointment.Organizer, appointment.RequiredAttendees,
                appointment.Start, appointment.Subject
            };
        }
        #endregion
    }
}
