/*
 * Implements the executor behaviours for the calendar execution flag, outgoing mail, EIB
 * group-address writes, SCLAN fades and readings of the current Outlook appointment. Each
 * behaviour reaches shared state through Program.CurrentProject, mostly through its Controllers
 * list indexed by a connection number, and casts that controller's DeviceProtocol to the type it
 * expects. Results go back through this executor's parentControl, parentSystemVariable or
 * SetStatus rather than through return values. The Outlook readers share one pattern: look up the
 * calendar, ask it for the current appointment with the same five filter arguments, and map a
 * disconnection or any exception to a fixed fallback. The SCLAN fades block the caller, sending a
 * full output frame at each step and sleeping between steps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using priberel.DeviceProtocols;
using priberel.EIB;
using SharedLibrary;
using SharedLibrary.Code;
using System.IO;
using System.Net;
using System.Net.Mail;

namespace priberel.AppCode
{
    public partial class CommandExecutor : ICommandExecutor
    {
        #region private methods
        /// <summary>
        /// Publishes whether calendar execution is enabled to whichever targets this executor is
        /// bound to. These are the parent control, the parent system variable, or both when both
        /// are set. Nothing happens when there is no current project.
        /// </summary>
        private void GetCalendarExecutionStatus()
        {
            if (Program.CurrentProject != null)
            {
                if (this.parentControl != null)
                {
                    // Only two control types react. For any other ObjectType the control is left
                    // unchanged, though the system variable below is still updated.
                    switch ((int) this.parentControl.Properties.ObjectType)
                    {
                        // Indicators with a temporary list get the flag appended as a bool to
                        // TemporaryIndicatorStatus instead of having a value set directly.
                        case (int) Definitions.IndicatorType.IndicatorTypeWithTemporaryControl: //indicator with temp list
                            if (Program.CurrentProject.CalendarExecutionEnabled)
                            {
                                TemporaryIndicatorStatus.Add(true);
                            }
                            else
                            {
                                TemporaryIndicatorStatus.Add(false);
                            }
                            break;
                        // Dynamic labels show the localized ENABLED or DISABLED text taken from
                        // the resource manager.
                        case (int) Definitions.IndicatorType.DynamicLabel: //label
                            if (Program.CurrentProject.CalendarExecutionEnabled)
                            {
                                this.parentControl.Text = Components.RM.GetString("ENABLED");
                            }
                            else
                            {
                                this.parentControl.Text = Components.RM.GetString("DISABLED");
                            }
                            break;
                    }
                }
                // The system variable receives 1 for enabled and 0 for disabled, independent of
                // the control branch above.
                if (this.parentSystemVariable != null)
                {
                    if (Program.CurrentProject.CalendarExecutionEnabled)
                    {
                        this.SetSystemVariableValue(this.parentSystemVariable, 1);
                    }
                    else
                    {
                        this.SetSystemVariableValue(this.parentSystemVariable, 0);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Turns calendar execution back on and, when a jukebox calendar exists, restarts its
        /// current appointment. The flag is set first, so it stays on even when there is no
        /// calendar to restart.
        /// </summary>
        private void CalendarReactivate()
        {
            Program.CurrentProject.CalendarExecutionEnabled = true;
            if (Program.CurrentProject.JukeboxCalendar != null)
            {
                Program.CurrentProject.JukeboxCalendar.RestartCurrentAppointment();
            }
        }

        /// <summary>
        /// Deletes the calendar's appointment through DeleteAppointment. Unlike the other calendar
        /// helpers, it throws a localized CALENDAR_NOT_FOUND exception when there is no project or
        /// no calendar, so the caller must handle that case.
        /// </summary>
        private void DeleteSelectedCalendarItem()
        {
            if ((Program.CurrentProject != null) && (Program.CurrentProject.JukeboxCalendar != null))
            {
                Program.CurrentProject.JukeboxCalendar.DeleteAppointment();
            }
            else
            {
                throw new Exception(Components.RM.GetString("CALENDAR_NOT_FOUND"));
            }
        }

        /// <summary>
        /// Sends one plain mail over SMTP, optionally authenticated and with at most one file
        /// attached. Every failure is caught and written to the program log, including a
        /// non-numeric port rejected by Convert.ToInt32 or an SMTP error. Callers therefore get no
        /// exception and no result.
        /// </summary>
        private void SendEMail(string host, string port, string username, string password, string from, string to, string subject, string body, string filename)
        {
            try
            {
                MailMessage mail = new MailMessage();
                mail.To.Add(to);
                MailAddress fromAddress = new MailAddress(from);
                mail.From = fromAddress;
                mail.Subject = subject;
                mail.Body = body;
                SmtpClient smtp = new SmtpClient(host, Convert.ToInt32(port));
                // Credentials are set only when a username is given. With a null or empty username
                // the client sends without a login and the password is ignored.
                if (!string.IsNullOrEmpty(username))
                {
                    NetworkCredential login = new NetworkCredential(username, password);
                    smtp.Credentials = login;
                }
                // The attachment is optional: a null or empty name, or a path that does not exist,
                // simply sends the mail without it.
                if (filename != null && filename != "" && File.Exists(filename))
                {
                    // Errors while building the attachment are swallowed, so the mail still goes
                    // out, just without the file.
                    try
                    {
                        Attachment attachment = new Attachment(filename, System.Net.Mime.MediaTypeNames.Application.Octet);
                        // Add time stamp information for the file.
                        System.Net.Mime.ContentDisposition disposition = attachment.ContentDisposition;
                        // The file's creation, write and access times are copied into the MIME
                        // content disposition, so the receiver sees the file's own timestamps.
                        disposition.CreationDate = File.GetCreationTime(filename);
                        disposition.ModificationDate = File.GetLastWriteTime(filename);
                        disposition.ReadDate = File.GetLastAccessTime(filename);
                        mail.Attachments.Add(attachment);
                    }
                    catch { }
                }
                // Send is synchronous and blocks the calling thread until the SMTP exchange ends
                // or fails.
                smtp.Send(mail);
            }
            catch (Exception ex)
            {
                Program.WriteLog("Error in SendEMail: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes one value to an EIB group address through an N146 connection. The value type
        /// picks a PDU translator and the string value is encoded into an APDU. That APDU is
        /// wrapped in a CEMI_L_DATA2 frame from the connection's sender address and passed to
        /// ProcessOutput.
        /// </summary>
        private void GroupAddressWrite(priberel.DeviceProtocols.DeviceProtocolSiemensN146 connection, string group_address, string value_type, string value)
        {
            PointPDUXlator pduValue = null;
            // The type names must match exactly, since the switch is case-sensitive. Any
            // unrecognised name, including a differently spelled or cased one, falls to the ASCII
            // string translator.
            switch (value_type)
            {
                case "1 Bit":
                    pduValue = new PointPDUXlator_Boolean();
                    pduValue.pointType_Minor = PointPDUXlator_Boolean.DPT_NONE;
                    break;

                case "1 Byte":
                    pduValue = new PointPDUXlator_8BitUnsigned();
                    pduValue.pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_NONE;
                    break;

                case "2 Byte":
                    pduValue = new PointPDUXlator_2ByteFloat();
                    pduValue.pointType_Minor = PointPDUXlator_2ByteFloat.DPT_NONE;
                    break;

                // 3 Bit values use the dimming-control subtype, set through a cast to the 3-bit
                // translator's own pointType_Minor.
                case "3 Bit":
                    pduValue = new PointPDUXlator_3BitControlled();
                    ((PointPDUXlator_3BitControlled) pduValue).pointType_Minor = PointPDUXlator_3BitControlled.DPT_Control_Dimming;
                    break;

                default:
                    pduValue = new PointPDUXlator_String();
                    pduValue.pointType_Minor = PointPDUXlator_String.DPT_String_ASCII;
                    break;
            }
            if (pduValue != null)
            {
                pduValue.setServiceType(2);
                pduValue.setASDUfromString(value);
                // Anything from the first colon on is dropped before parsing, so "1/2/3:abc"
                // becomes "1/2/3". An address without a colon is used as is.
                if (group_address.Contains(":"))
                {
                    group_address = group_address.Split(new char[] { ':' })[0];
                }
                EIBAddress out_grp_addr = new EIBAddress(group_address);
                // The frame is built with the fixed first argument 16, the connection's own
                // SenderAddress as source and the encoded APDU as payload. It is then serialized
                // to bytes for ProcessOutput.
                CEMI_L_DATA2 cemi_Product_Output_l_data = new CEMI_L_DATA2(16, connection.SenderAddress, out_grp_addr, pduValue.getAPDUByteArray());
                connection.ProcessOutput(cemi_Product_Output_l_data.toByteArray());
            }
        }

        /// <summary>
        /// Same encoding as the N146 overload, but for an N148 connection, where the frame is a
        /// CEMI_L_DATA3. Keep both overloads in step when changing the type mapping or the address
        /// handling.
        /// </summary>
        private void GroupAddressWrite(priberel.DeviceProtocols.DeviceProtocolSiemensN148 connection, string group_address, string value_type, string value)
        {
            PointPDUXlator pduValue = null;
            switch (value_type)
            {
                case "1 Bit":
                    pduValue = new PointPDUXlator_Boolean();
                    pduValue.pointType_Minor = PointPDUXlator_Boolean.DPT_NONE;
                    break;

                case "1 Byte":
                    pduValue = new PointPDUXlator_8BitUnsigned();
                    pduValue.pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_NONE;
                    break;

                case "2 Byte":
                    pduValue = new PointPDUXlator_2ByteFloat();
                    pduValue.pointType_Minor = PointPDUXlator_2ByteFloat.DPT_NONE;
                    break;

                case "3 Bit":
                    pduValue = new PointPDUXlator_3BitControlled();
                    ((PointPDUXlator_3BitControlled)pduValue).pointType_Minor = PointPDUXlator_3BitControlled.DPT_Control_Dimming;
                    break;

                default:
                    pduValue = new PointPDUXlator_String();
                    pduValue.pointType_Minor = PointPDUXlator_String.DPT_String_ASCII;
                    break;
            }
            if (pduValue != null)
            {
                pduValue.setServiceType(2);
                pduValue.setASDUfromString(value);
                if (group_address.Contains(":"))
                {
                    group_address = group_address.Split(new char[] { ':' })[0];
                }
                EIBAddress out_grp_addr = new EIBAddress(group_address);
                // Unlike CEMI_L_DATA2, this frame type also takes the connection itself as a fifth
                // argument.
                CEMI_L_DATA3 cemi_Product_Output_l_data = new CEMI_L_DATA3(16, connection.SenderAddress, out_grp_addr, pduValue.getAPDUByteArray(), connection);
                connection.ProcessOutput(cemi_Product_Output_l_data.toByteArray());
            }
        }
        #endregion


        #region SCLAN
        /// <summary>
        /// Passes the raw bytes unchanged to the controller at the given index in the current
        /// project's controller list. An index outside that list throws.
        /// </summary>
        private void SendSCLANValue(int connectionIndex, byte[] values)
        {
            Program.CurrentProject.Controllers[connectionIndex].Send(values);
        }

        /// <summary>
        /// Fades one SCLAN value from the level the device last reported to the target, one unit
        /// per step, sending the whole output table after each step. The call blocks for the whole
        /// fade because it sleeps between steps on the calling thread.
        /// </summary>
        private void FadeSCLANValue(int connectionIndex, List<byte> values, List<IxvaraCommandParameter> parameters, int parentControlValue)
        {
            // The value processor turns the configured bytes and parameters into a command. Byte 1
            // of it is used as a 1-based slot number and byte 2 as the target level.
            byte[] dummyCommand = Program.ValueProcessor.ProcessValue(values, parameters, parentControlValue);

            byte[] sclanCommand = new byte[6];
            sclanCommand[0] = 171;
            sclanCommand[1] = 0;
            sclanCommand[2] = dummyCommand[1];
            sclanCommand[3] = 0;
            sclanCommand[4] = 1;
            sclanCommand[5] = dummyCommand[2];
            // The start level is read from the protocol's ReturnValues at the slot minus one, so
            // slot 1 reads index 0. A slot byte of 0 gives index -1 and throws.
            int startValue = ((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).ReturnValues[int.Parse((dummyCommand[1] - 1).ToString())];
            int endValue = dummyCommand[2];
            // parameters[2] holds the total fade time, which is divided by the number of steps and
            // passed to Thread.Sleep in milliseconds. For example, 1000 with a start of 20 and a
            // target of 70 gives 50 steps of 20 ms each.
            int valuesCount = (int)parameters[2].Value;
            int value = endValue - startValue;
            // When the start and the target already match, nothing is sent at all.
            if (value != 0)
            {
                // This is integer division, so a time shorter than the number of steps gives a
                // delay of 0. For example, 100 spread over 200 steps makes the fade run without
                // pauses.
                int delay = valuesCount / Math.Abs(value);
                int step = 1;
                if (value < 0)
                {
                    step = -1;
                }
                // Each pass sends the current level and then moves one step, so the loop ends
                // before the target itself is sent. From 20 to 70 it sends 20 through 69.
                while (startValue != endValue)
                {
                    // The level is stored into the shared SendValues table at the slot's index.
                    // The frame below therefore carries this level together with every other
                    // slot's last value.
                    sclanCommand[5] = System.Convert.ToByte(startValue);
                    ((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[sclanCommand[2] - 1] = (byte)int.Parse(sclanCommand[5].ToString());

                    // Each frame is the fixed byte 160 followed by a copy of the entire SendValues
                    // table, so changing one slot still resends all slots.
                    byte[] cmd = new byte[((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length + 1];
                    cmd[0] = 160;
                    Array.Copy(((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues, 0, cmd, 1, ((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length);
                    
                    Program.CurrentProject.Controllers[connectionIndex].Connection.Send(cmd, true);
                    startValue += step;
                    System.Threading.Thread.Sleep(delay);
                }
                // This final send delivers the target level itself, which the loop stops short of,
                // and leaves SendValues holding the target.
                sclanCommand[5] = System.Convert.ToByte(endValue);
                ((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[sclanCommand[2] - 1] = (byte)int.Parse(sclanCommand[5].ToString());

                byte[] newCmd = new byte[((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length + 1];
                newCmd[0] = 160;
                Array.Copy(((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues, 0, newCmd, 1, ((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length);

                Program.CurrentProject.Controllers[connectionIndex].Connection.Send(newCmd, true);
            }
        }

        /// <summary>
        /// Works like FadeSCLANValue with two differences. The start level is byte 3 of the
        /// processed command instead of the device's ReturnValues, and the fade time is
        /// parameters[3] instead of parameters[2].
        /// </summary>
        private void FadeSCLANValue2(int connectionIndex, List<byte> values, List<IxvaraCommandParameter> parameters, int parentControlValue)
        {
            byte[] dummyCommand = Program.ValueProcessor.ProcessValue(values, parameters, parentControlValue);

            byte[] sclanCommand = new byte[6];
            sclanCommand[0] = 171;
            sclanCommand[1] = 0;
            sclanCommand[2] = dummyCommand[1];
            sclanCommand[3] = 0;
            sclanCommand[4] = 1;
            sclanCommand[5] = dummyCommand[2];
            // Because the start comes from the command, the fade begins at the configured level
            // even if the device currently reports another one. For example, a start of 200 and a
            // target of 50 fades downward with step -1.
            int startValue = dummyCommand[3];
            int endValue = dummyCommand[2];
            int valuesCount = (int)parameters[3].Value;
            int value = endValue - startValue;
            if (value != 0)
            {
                int delay = valuesCount / Math.Abs(value);
                int step = 1;
                if (value < 0)
                {
                    step = -1;
                }
                while (startValue != endValue)
                {
                    sclanCommand[5] = System.Convert.ToByte(startValue);
                    ((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[sclanCommand[2] - 1] = (byte)int.Parse(sclanCommand[5].ToString());

                    byte[] cmd = new byte[((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length + 1];
                    cmd[0] = 160;
                    Array.Copy(((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues, 0, cmd, 1, ((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length);

                    Program.CurrentProject.Controllers[connectionIndex].Connection.Send(cmd, true);
                    startValue += step;
                    System.Threading.Thread.Sleep(delay);
                }
                // As in FadeSCLANValue, this last frame is what actually sends the target level.
                sclanCommand[5] = System.Convert.ToByte(endValue);

                ((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[sclanCommand[2] - 1] = (byte)int.Parse(sclanCommand[5].ToString());

                byte[] newCmd = new byte[((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length + 1];
                newCmd[0] = 160;
                Array.Copy(((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues, 0, newCmd, 1, ((DeviceProtocols.DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length);

                Program.CurrentProject.Controllers[connectionIndex].Connection.Send(newCmd, true);
            }
        }
        #endregion

        #region Outlook Calendar
        /// <summary>
        /// Sets the status to 1 when the current appointment is running now and to 0 otherwise. It
        /// is also 0 when the connection is down, when the controller is not an Outlook calendar or
        /// when the lookup fails.
        /// </summary>
        private void GetCurrentOutlookAppointmentActive(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                // The outer try covers the controller lookup and the cast. A wrong index or a
                // controller of another protocol type ends in the outer catch.
                DeviceProtocolOutlookCalendar calendar = (DeviceProtocolOutlookCalendar) Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (calendar.Connection.Connected)
                {
                    try
                    {
                        DeviceProtocols.OfflineOutlookAppointment appt = calendar.GetCurrentAppointment(p_2, p_3, allday, blank, categories);
                        // An appointment ending exactly now counts as over, while one starting
                        // exactly now counts as running. A null appointment throws here and lands
                        // in the inner catch.
                        if ((appt.Start.CompareTo(DateTime.Now) <= 0) && (appt.End.CompareTo(DateTime.Now) > 0))
                        {
                            this.SetStatus("1");
                        }
                        else
                        {
                            this.SetStatus("0");
                        }
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("0");
                        return;
                    }
                }
                this.SetStatus("0");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("0");
            }
        }

        /// <summary>
        /// Shows the current appointment's end date as a short date string. Like the other text
        /// readers, it shows "Loading..." for a disconnected calendar and an empty string after any
        /// lookup or cast failure.
        /// </summary>
        private void GetCurrentOutlookAppointmentDateEnd(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        this.SetStatus(cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories).End.ToShortDateString());
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Start-date counterpart of the end-date reader, with the same "Loading..." and
        /// empty-string fallbacks.
        /// </summary>
        private void GetCurrentOutlookAppointmentDateStart(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        this.SetStatus(cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories).Start.ToShortDateString());
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Shows the current appointment's Location text, with the same fallbacks.
        /// </summary>
        private void GetCurrentOutlookAppointmentLocation(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        this.SetStatus(cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories).Location);
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Shows the end time as a short time string after the adjustments below.
        /// </summary>
        private void GetCurrentOutlookAppointmentTimeEnd(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        DeviceProtocols.OfflineOutlookAppointment appt = cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories);
                        // All-day appointments are shown as ending at 23:59:59 on their End date,
                        // whatever time End holds.
                        if (appt.AllDayEvent)
                        {
                            appt.End = new DateTime(appt.End.Year, appt.End.Month, appt.End.Day, 23, 59, 59);
                        }
                        else
                        {
                            // An end stored one millisecond short of a full second is rounded up.
                            // For example, 10:59:59.999 becomes 11:00:00.000, so the short time
                            // reads 11:00 and not 10:59.
                            if (appt.End.Millisecond == 999)
                            {
                                appt.End = appt.End.AddMilliseconds(1);
                            }
                        }
                        this.SetStatus(appt.End.ToShortTimeString());
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Shows the start time as a short time string, adjusting all-day and .999 values in the
        /// same way as the end-time reader.
        /// </summary>
        private void GetCurrentOutlookAppointmentTimeStart(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        DeviceProtocols.OfflineOutlookAppointment appt = cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories);
                        if (appt.AllDayEvent)
                        {
                            // All-day appointments are shown as starting at midnight of their
                            // Start date.
                            appt.Start = new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day, 0, 0, 0);
                        }
                        else
                        {
                            if (appt.Start.Millisecond == 999)
                            {
                                appt.Start = appt.Start.AddMilliseconds(1);
                            }
                        }
                        this.SetStatus(appt.Start.ToShortTimeString());
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Shows the appointment's Body text, with the usual fallbacks.
        /// </summary>
        private void GetCurrentOutlookAppointmentText(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        this.SetStatus(cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories).Body);
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Pushes the current appointment's attachments into the parent control as images.
        /// parentControl is cast to IMedia on every path, including the catch blocks, so it must
        /// implement that interface.
        /// </summary>
        private void GetCurrentOutlookAppointmentImage(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar calendar = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                // Unlike the text readers, a disconnected calendar shows no placeholder here; the
                // control is reset just as on any failure.
                if (calendar.Connection.Connected)
                {
                    try
                    {
                        DeviceProtocols.OfflineOutlookAppointment appt = calendar.GetCurrentAppointment(p_2, p_3, allday, blank, categories);
                        // Only a non-null appointment with at least one attachment updates the
                        // images, passing the attachment modification date along. Every other path
                        // applies the same reset: the image loop is turned off, the image is
                        // cleared and LastImageCreationTime is set ten years back.
                        if ((appt != null) && (appt.Attachments != null) && (appt.Attachments.Length > 0))
                        {
                            ((priberel.Controls.IMedia)this.parentControl).UpdateImagesFromByteArray(appt.Attachments, appt.AttachmentModifiedDate);
                        }
                        else
                        {
                            ((priberel.Controls.IMedia)this.parentControl).EnableImageLoop = false;
                            ((priberel.Controls.IMedia)this.parentControl).Image = null;
                            ((priberel.Controls.IMedia)this.parentControl).LastImageCreationTime = DateTime.Now.AddYears(-10);
                        }
                        return;
                    }
                    catch (Exception)
                    {
                        ((priberel.Controls.IMedia)this.parentControl).EnableImageLoop = false;
                        ((priberel.Controls.IMedia)this.parentControl).Image = null;
                        ((priberel.Controls.IMedia)this.parentControl).LastImageCreationTime = DateTime.Now.AddYears(-10);
                        return;
                    }
                }
                ((priberel.Controls.IMedia)this.parentControl).EnableImageLoop = false;
                ((priberel.Controls.IMedia)this.parentControl).Image = null;
                ((priberel.Controls.IMedia)this.parentControl).LastImageCreationTime = DateTime.Now.AddYears(-10);
                return;
            }
            catch (Exception)
            {
                ((priberel.Controls.IMedia)this.parentControl).EnableImageLoop = false;
                ((priberel.Controls.IMedia)this.parentControl).Image = null;
                ((priberel.Controls.IMedia)this.parentControl).LastImageCreationTime = DateTime.Now.AddYears(-10);
            }
        }

        /// <summary>
        /// Maps the appointment's busy status to a code: busy is 1, free 0, out of office 2 and
        /// tentative 3. Any other busy status sets nothing, so the previous status stays. A
        /// disconnected calendar or any failure gives 0.
        /// </summary>
        private void GetCurrentOutlookAppointmentStatus(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        switch (cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories).BusyStatus)
                        {
                            case (Redemption.rdoBusyStatus.olBusy):
                                this.SetStatus("1");
                                break;

                            case (Redemption.rdoBusyStatus.olFree):
                                this.SetStatus("0");
                                break;

                            case (Redemption.rdoBusyStatus.olOutOfOffice):
                                this.SetStatus("2");
                                break;

                            case (Redemption.rdoBusyStatus.olTentative):
                                this.SetStatus("3");
                                break;
                        }
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("0");
                        return;
                    }
                }
                this.SetStatus("0");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("0");
            }
        }

        /// <summary>
        /// Lists attendees one per line, each trimmed and followed by CRLF, with required attendees
        /// first and optional ones after them.
        /// </summary>
        private void GetCurrentOutlookAppointmentAttendees(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        string status = "";
                        DeviceProtocols.OfflineOutlookAppointment currentAppointment = cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories);
                        if ((currentAppointment != null) && (!currentAppointment.RequiredAttendees.Equals("")))
                        {
                            string[] list = currentAppointment.RequiredAttendees.Split(new char[] {';'});
                            for (int i = 0; i < list.Length; i++)
                            {
                                // Only the first required entry is compared with the organizer,
                                // and it is skipped when it matches. For example, "Org; Ann; Bob"
                                // with organizer "Org" gives Ann and Bob on two lines, while the
                                // organizer anywhere later in the list is kept.
                                if ((i == 0) && (list[i].Trim().Equals(currentAppointment.Organizer.Trim())))
                                {
                                    continue;
                                }
                                status = status + list[i].Trim() + "\r\n";
                            }
                        }
                        // Optional attendees are appended without any organizer check, and a
                        // trailing ';' yields an empty entry and so an empty line. A null attendee
                        // string throws on Equals and ends in the inner catch, which shows an
                        // empty string.
                        if ((currentAppointment != null) && (!currentAppointment.OptionalAttendees.Equals("")))
                        {
                            string[] list2 = currentAppointment.OptionalAttendees.Split(new char[] {';'});
                            for (int j = 0; j < list2.Length; j++)
                            {
                                status = status + list2[j].Trim() + "\r\n";
                            }
                        }
                        this.SetStatus(status);
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Shows the appointment's Subject, with the usual fallbacks.
        /// </summary>
        private void GetCurrentOutlookAppointmentName(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        this.SetStatus(cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories).Subject);
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Describes when the current appointment starts relative to now. It tests whole calendar
        /// days first, then hours, then minutes, and finally whether the appointment is still
        /// running.
        /// </summary>
        private void GetCurrentOutlookAppointmentTimeStartRelative(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        DeviceProtocols.OfflineOutlookAppointment appt = cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories);
                        // Both dates are cut to midnight, so the day difference counts calendar
                        // days. At 23:50, an appointment at 00:30 the next day reads TOMORROW
                        // although it is only 40 minutes away.
                        DateTime todayDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                        DateTime apptDate = new DateTime(appt.Start.Year, appt.Start.Month, appt.Start.Day);
                        TimeSpan daysDifference = apptDate.Subtract(todayDate);
                        TimeSpan timeDifference = appt.Start.Subtract(DateTime.Now);
                        // The casts truncate, so 1.9 days counts as 1. An appointment that started
                        // on an earlier day has negative differences, skips every case up to the
                        // ACTIVE or EXPIRED check and falls through to it.
                        if ((int) daysDifference.TotalDays == 1)
                        {
                            this.SetStatus(Components.RM.GetString("TOMORROW"));
                        }
                        else if ((int) daysDifference.TotalDays > 1)
                        {
                            this.SetStatus(Components.RM.GetString("IN") + " " + (int) daysDifference.TotalDays + " " +Components.RM.GetString("DAYS_4"));
                        }
                        else if ((int) timeDifference.TotalHours == 1)
                        {
                            // Same-day appointments are counted in truncated hours, so one 90
                            // minutes ahead gives 1 and shows IN 1 HOUR.
                            this.SetStatus(Components.RM.GetString("IN") + " " + (int) timeDifference.TotalHours + " " + Components.RM.GetString("HOUR"));
                        }
                        else if ((int) timeDifference.TotalHours > 1)
                        {
                            this.SetStatus(Components.RM.GetString("IN") + " " + (int) timeDifference.TotalHours + " " + Components.RM.GetString("HOURS"));
                        }
                        else if ((timeDifference.TotalMinutes > 0) && (timeDifference.TotalMinutes <= 1))
                        {
                            // Anything up to one minute ahead, such as 30 seconds, reads IN 1
                            // MINUTE.
                            this.SetStatus(Components.RM.GetString("IN") + " 1 " + Components.RM.GetString("MINUTE"));
                        }
                        else if (((int) timeDifference.TotalMinutes < 60) && ((int) timeDifference.TotalMinutes > 1))
                        {
                            // Under an hour but over one whole minute ahead counts in minutes, so
                            // 45 minutes ahead gives IN 45 MINUTES.
                            this.SetStatus(Components.RM.GetString("IN") + " " + (int) timeDifference.TotalMinutes + " " + Components.RM.GetString("MINUTES"));
                        }
                        else if (DateTime.Now.CompareTo(appt.End) <= 0)
                        {
                            // Once no future case matches, the appointment reads ACTIVE while now
                            // is at or before its end and EXPIRED after it.
                            this.SetStatus(Components.RM.GetString("ACTIVE"));
                        }
                        else
                        {
                            this.SetStatus(Components.RM.GetString("EXPIRED"));
                        }
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Shows the appointment's Organizer, with the usual "Loading..." and empty-string
        /// fallbacks.
        /// </summary>
        private void GetCurrentOutlookAppointmentOrganizer(int p, int p_2, string p_3, int allday, int blank, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        DeviceProtocols.OfflineOutlookAppointment currentAppointment = cf.GetCurrentAppointment(p_2, p_3, allday, blank, categories);
                        this.SetStatus(currentAppointment.Organizer);
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }

        /// <summary>
        /// Shows the appointment's Categories text. The fifth argument is passed to
        /// GetCurrentAppointment in the same position as blank in the other readers.
        /// </summary>
        private void GetCurrentOutlookAppointmentCategories(int p, int p_2, string p_3, int allday, int blankLocation, string categories)
        {
            try
            {
                DeviceProtocolOutlookCalendar cf = (DeviceProtocolOutlookCalendar)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol;
                if (cf.Connection.Connected)
                {
                    try
                    {
                        DeviceProtocols.OfflineOutlookAppointment currentAppointment = cf.GetCurrentAppointment(p_2, p_3, allday, blankLocation, categories);
                        this.SetStatus(currentAppointment.Categories);
                        return;
                    }
                    catch (Exception)
                    {
                        this.SetStatus("");
                        return;
                    }
                }
                this.SetStatus("Loading...");
                return;
            }
            catch (Exception)
            {
                this.SetStatus("");
            }
        }
        #endregion
    }
}
