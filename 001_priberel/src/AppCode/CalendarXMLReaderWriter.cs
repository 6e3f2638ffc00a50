/*
 * Saves two appointment lists, single and series, to an XML file and loads them back. Each
 * Appointment is flattened into a positional List<object>, gathered into a CalendarXML and written
 * with XmlSerializer; reading reverses the steps. WriteXML stores the lists, CopyToSource builds
 * the xml field, and the data goes to a "_tmp" file that then replaces the target, with a
 * ".backup" copy refreshed before and after. ReadXML falls back to that ".backup" file when the
 * main file is missing or cannot be read, and the helpers share the xml and list fields with both
 * public methods.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SharedLibrary.Code;
using System.Collections.Generic;
using priberel.Helper;
using System.Xml.Serialization;

namespace priberel.AppCode
{
    /// <summary>
    /// Serialization method
    /// </summary>
    public class CalendarXMLReaderWriter
    {
        #region Attributes
        /// <summary>
        /// Both lists are replaced, not refilled, by WriteXML and ReadXML, so a list a caller got
        /// from the properties before a read stays the old list.
        /// </summary>
        private List<Appointment> appointments = new List<Appointment>();
        private List<Appointment> appointmentsSeries = new List<Appointment>();
        /// <summary>
        /// Serializable form of the lists: CopyToSource rebuilds it on each write, and each
        /// successful deserialize replaces it.
        /// </summary>
        private CalendarXML xml;
        #endregion
        public List<Appointment> Appointments { get { return appointments; } }
        public List<Appointment> AppointmentSeries { get { return appointmentsSeries; } }

        /// <summary>
        /// Write XML of the given calendar
        /// </summary>
        public bool WriteXML(List<Appointment> apps, List<Appointment> appSeries, string FileName)
        {
            try
            {
                // Saving the old file first means a failed write still leaves the last good
                // content in ".backup".
                if (File.Exists(FileName))
                {
                    File.Copy(FileName, FileName + ".backup", true);
                }
                // Any exception from here onward, outside the inner try blocks, reaches the outer
                // catch and makes the method return false.
                Directory.CreateDirectory(Directory.GetParent(FileName).FullName);
                // The caller's lists are stored by reference, and CopyToSource reads them from
                // these fields.
                appointments = apps;
                appointmentsSeries = appSeries;

                CopyToSource();

                // FileMode.OpenOrCreate below does not truncate an existing file, so this delete
                // keeps an older, longer temp file from leaving trailing bytes.
                try { File.Delete(FileName + "_tmp"); }
                catch { }
                // Serializing into the temp file first means an exception during Serialize leaves
                // the target file untouched.
                using (Stream s = File.Open(FileName + "_tmp", FileMode.OpenOrCreate, FileAccess.Write))
                {
                    XmlSerializer x = new XmlSerializer(typeof(CalendarXML));
                    x.Serialize(s, xml);
                }

                // Errors from the delete and the copy are swallowed; only the File.Exists check at
                // the end reports the outcome.
                try { File.Delete(FileName); }
                catch { }

                try
                {
                    File.Copy(FileName + "_tmp", FileName);
                }
                catch { }

                // After a write, ".backup" mirrors the new content, so the fallback in ReadXML
                // restores the latest save.
                if (File.Exists(FileName))
                {
                    File.Copy(FileName, FileName + ".backup", true);
                }

                return File.Exists(FileName);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Read XML of the given calendar
        /// </summary>
        public bool ReadXML(string FileName)
        {
            if (File.Exists(FileName))
            {
                try
                {
                    // The lists are cleared before parsing, so a failed read leaves them empty
                    // rather than holding the previous calendar.
                    appointments = new List<Appointment>();
                    appointmentsSeries = new List<Appointment>();
                    using (Stream s = File.Open(FileName, FileMode.Open, FileAccess.Read))
                    {
                        XmlSerializer x = new XmlSerializer(typeof(CalendarXML));
                        xml = (CalendarXML)x.Deserialize(s);
                        CopyFromSource();
                    }
                    return true;
                }
                catch (System.Exception ex)
                {
                    // The recursive call below passes a name ending in ".backup", so a failure
                    // while reading that backup lands in this branch, reports the error and
                    // returns false instead of recursing again.
                    if (FileName.EndsWith(".backup")) //! this has to be the last check -> NO RECURSION
                    {
                        string Message = Components.RM.GetString("ERROR_LOADING_CALENDAR_DATA") + ".\r\n" + ex.Message;
                        MessageBox.Show(Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Program.WriteLog(Message);
                    }
                    else
                    {
                        // The backup is copied over the broken main file before it is read, so the
                        // next load of the main file finds readable content.
                        if (File.Exists(FileName + ".backup"))
                        {
                            File.Copy(FileName + ".backup", FileName, true);
                        }
                        return (ReadXML(FileName + ".backup"));
                    }
                    return false;
                }
            }
            else if (!FileName.EndsWith(".backup") || File.Exists(FileName + ".backup"))
            {
                return ReadXML(FileName + ".backup");
            }
            return false;
        }

        #region Helper Function
        /// <summary>
        /// Requires xml to be set, which ReadXML does just before calling this.
        /// </summary>
        private void CopyFromSource()
        {
            appointments = ObjectListToAppointmentList(xml.Appointments);
            appointmentsSeries = ObjectListToAppointmentList(xml.Appointments_Series);
        }

        private void CopyToSource()
        {
            xml = new CalendarXML();
            xml.Appointments = AppointmentListToObjectArray(appointments);
            xml.Appointments_Series = AppointmentListToObjectArray(appointmentsSeries);
        }

        /// <summary>
        /// Each element must be a List&lt;object&gt; whose values sit at the positions
        /// AppointmentToObjectArray writes; a wrong type or a short list throws, and ReadXML then
        /// falls back to the backup.
        /// </summary>
        private List<Appointment> ObjectListToAppointmentList(List<object> array)
        {
            List<Appointment> appointments = new List<Appointment>();
            for (int counter = 0; counter < array.Count; counter++)
            {
                List<object> CurrentAppointment = (List<object>)array[counter];
                Appointment app = new Appointment();

                app.Title = (string)CurrentAppointment[0];
                app.Locked = (bool)CurrentAppointment[1];
                app.Color = Components.String2Color((string)CurrentAppointment[2]);
                app.BorderColor = Components.String2Color((string)CurrentAppointment[3]);
                app.TextColor = Components.String2Color((string)CurrentAppointment[4]);
                app.StartDate = (DateTime)CurrentAppointment[5];
                app.EndDate = (DateTime)CurrentAppointment[6];
                app.Monday = (bool)CurrentAppointment[7];
                app.Tuesday = (bool)CurrentAppointment[8];
                app.Wednesday = (bool)CurrentAppointment[9];
                app.Thursday = (bool)CurrentAppointment[10];
                app.Friday = (bool)CurrentAppointment[11];
                app.Saturday = (bool)CurrentAppointment[12];
                app.Sunday = (bool)CurrentAppointment[13];
                app.Series = (bool)CurrentAppointment[14];
                app.ExcludedDays = (string)CurrentAppointment[15];


                // Positions 16 to 18 are read in this try, so a list with only 16 entries still
                // loads, with ExpirationDateUsed and Loop set to false.
                try
                {
                    app.ExpirationDate = (DateTime)CurrentAppointment[16];
                    app.ExpirationDateUsed = (bool)CurrentAppointment[17];
                    app.Loop = (bool)CurrentAppointment[18];
                }
                catch (Exception)
                {
                    app.ExpirationDateUsed = false;
                    app.Loop = false;
                }

                appointments.Add(app);
            }
            return appointments;
        }

        private List<object> AppointmentListToObjectArray(List<Appointment> list)
        {
            List<object> array = new List<object>();
            foreach (Appointment app in list)
            {
                array.Add(AppointmentToObjectArray(app));
            }
            return array;
        }

        /// <summary>
        /// The order here defines the positions that ObjectListToAppointmentList reads; both must
        /// change together.
        /// </summary>
        private List<object> AppointmentToObjectArray(Appointment appointment)
        {
            return new List<object>() { 
                appointment.Title, appointment.Locked, Components.Color2String(appointment.Color), 
                Components.Color2String(appointment.BorderColor), 
                Components.Color2String(appointment.TextColor), appointment.StartDate, 
                appointment.EndDate, appointment.Monday, appointment.Tuesday, 
                appointment.Wednesday, appointment.Thursday, appointment.Friday, 
                appointment.Saturday, appointment.Sunday, appointment.Series, 
                appointment.ExcludedDays, appointment.ExpirationDate, appointment.ExpirationDateUsed, appointment.Loop };
        }
        #endregion
    }
}
