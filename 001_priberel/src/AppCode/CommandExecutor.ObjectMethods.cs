/*
 * Part of the command executor that carries out commands touching project objects, controllers and
 * timers, and writes incoming status back to the control or system variable that owns the command.
 * Fade3Values walks three channel levels toward targets in the SC-LAN protocol's SendValues buffer
 * and sends the whole buffer after each step. The SetStatus overloads route text or booleans
 * through the shared parentControl and parentSystemVariable fields. The fader, timer and page-jump
 * methods act through Program.CurrentProject. Start runs Work either on the caller's thread or on
 * a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SharedLibrary.Code;
using System.Windows.Forms;
using System.Data;

using System.Threading;
using SharedLibrary.Devices;
using SharedLibrary.Controls;
using priberel.Controls;

using SharedLibrary;
using priberel.Controls.WF;
using priberel.Helper;
using priberel.DeviceProtocols;
using SharedLibrary.Code.Properties;
using SharedLibrary.Components;

namespace priberel.AppCode
{
    public partial class CommandExecutor: ICommandExecutor
    {        
        /// <summary>
        /// Bit values for the Win32 PlaySound call; because of [Flags] they are combined with
        /// bitwise OR.
        /// </summary>
        [Flags]
        public enum PlaySoundFlags : int
        {
            /// <summary>
            /// Being zero, this flag is always reported as present by HasFlag and only means that
            /// no async bit is set.
            /// </summary>
            SND_SYNC = 0x0000,  /* play synchronously (default) */
            SND_ASYNC = 0x0001,  /* play asynchronously */
            SND_NODEFAULT = 0x0002,  /* silence (!default) if sound not found */
            SND_LOOP = 0x0008,  /* loop the sound until next sndPlaySound */
            SND_NOSTOP = 0x0010,  /* don't stop any currently playing sound */
            SND_NOWAIT = 0x00002000, /* don't wait if the driver is busy */
            SND_FILENAME = 0x00020000, /* name is file name */
            SND_PURGE = 0x40,  /* purge non-static events for task */
            SND_RESOURCE = 0x00040004  /* name is resource name or atom */
        }

        /// <summary>
        /// These signatures match FaderDecrementMethod and FaderIncrementMethod below, so those
        /// methods can be wrapped as delegate instances.
        /// </summary>
        private delegate void FaderDecrement(int object_id, int step);
        private delegate void FaderIncrement(int object_id, int step);

        private delegate void ObjectVisible(int object_id, bool visible);
        /// <summary>
        /// Matches PageJumpMethod below, which forwards to the project's own page jump.
        /// </summary>
        private delegate void PageJump(int index, bool ForceAllowAccess, bool is_remote_index, string pageTransition);
        private delegate void SetDisplayStatus(bool turnOff);
        private delegate void SetObjectProperty(int ObjectId, int ObjectProperty, object ObjectValue);
        /// <summary>
        /// Matches TimerStatusMethod below, taking a timer's position in the project's timer list.
        /// </summary>
        private delegate void TimerStatus(int timer_id, bool enabled);

        #region ObjectMethods
        
        /// <summary>
        /// Ramps three channels from start to target levels over parameters[9] milliseconds. It
        /// blocks the calling thread with Thread.Sleep between steps. The controller at
        /// connectionIndex must use DeviceProtocolSCLan, since each write casts to it.
        /// </summary>
        private void Fade3Values(int connectionIndex, List<byte> values, List<IxvaraCommandParameter> parameters, int parentControlValue)
        {
            // In the processed array, indices 1, 4 and 7 are the SendValues slots for the three
            // channels. Indices 2, 5 and 8 hold their start levels and 3, 6 and 9 their target
            // levels.
            byte[] trueValues = Program.ValueProcessor.ProcessValue(values, parameters, parentControlValue);
            // Only slots 2 and 5 change below: slot 2 takes the channel slot and slot 5 the level
            // written into it.
            byte[] newValues = { 0xab, 0, trueValues[1], 0, 1, trueValues[3] };
            double r2 = trueValues[2];
            double g2 = trueValues[5];
            double b2 = trueValues[8];
            int r1 = trueValues[3];
            int g1 = trueValues[6];
            int b1 = trueValues[9];
            int time = int.Parse(parameters[9].Value.ToString());
            int dR = r1 - (int)r2;
            int dG = g1 - (int)g2;
            int dB = b1 - (int)b2;
            // The step count is the largest absolute change, so the widest-moving channel moves
            // about one level per step. Example: R 0→100, G 50→50, B 200→100 gives dR=100, dG=0,
            // dB=-100 and 100 steps.
            int steps = Math.Max(Math.Abs(dR), Math.Max(Math.Abs(dG), Math.Abs(dB)));
            // When every start equals its target, nothing is written or sent.
            if (steps != 0)
            {
                // Per-step delay in milliseconds; with time=1000 and 100 steps, each step sleeps
                // 10 ms.
                double timeBetweenColors = (double)time / (double)Math.Abs(steps);
                // Per-step increments; in the example above R adds 1.0, G adds 0 and B adds -1.0
                // each step.
                double toAddR = (double)dR / (double)steps;
                double toAddG = (double)dG / (double)steps;
                double toAddB = (double)dB / (double)steps;
                // The loop runs once per step and sends the start levels first. Its last pass
                // sends start + (steps-1) × increment, so the exact targets are sent after the
                // loop.
                for (double actualR = r2, actualG = g2, actualB = b2; steps > 0; steps--)
                {
                    // If a level cannot be converted to a byte or written into SendValues, the
                    // loop ends, but the final target block below still runs.
                    try
                    {
                        r2 = actualR;
                        newValues[2] = trueValues[1];
                        // Casting the double to int truncates toward zero, so 99.6 is written as
                        // 99.
                        newValues[5] = Convert.ToByte((int)r2);
                        ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[newValues[2]] = byte.Parse(newValues[5].ToString());                    
                    }
                    catch
                    {
                        break;
                    }
                    try
                    {
                        g2 = actualG;
                        newValues[2] = trueValues[4];
                        newValues[5] = Convert.ToByte((int)g2);
                        ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[newValues[2]] = byte.Parse(newValues[5].ToString());
                    }
                    catch
                    {
                        break;
                    }
                    try
                    {
                        b2 = actualB;
                        newValues[2] = trueValues[7];
                        newValues[5] = Convert.ToByte((int)b2);
                        ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[newValues[2]] = byte.Parse(newValues[5].ToString());
                    }
                    catch
                    {
                        break;
                    }
                    // The packet is a 0xa0 header byte followed by the entire SendValues buffer.
                    // Other channels already in the buffer are resent unchanged with each step.
                    byte[] scLanPacket = new byte[((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length + 1];
                    scLanPacket[0] = 0xa0;
                    Array.Copy(((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues, 0, scLanPacket, 1, ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length);
                    Program.CurrentProject.Controllers[connectionIndex].Connection.Send(scLanPacket, true);
                    // The running levels stay as doubles, so fractional increments such as 0.5 add
                    // up across steps instead of being lost to truncation.
                    actualR = r2 + toAddR;
                    actualG = g2 + toAddG;
                    actualB = b2 + toAddB;
                    Thread.Sleep((int)Math.Round(timeBetweenColors, 0));
                }
                // Writes the exact targets after the loop, so the fade ends on them even when
                // truncation or an early break stopped short.
                newValues[2] = trueValues[1];
                newValues[5] = Convert.ToByte(r1);
                ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[newValues[2]] = byte.Parse(newValues[5].ToString());
                
                newValues[2] = trueValues[4];
                newValues[5] = Convert.ToByte(g1);
                ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[newValues[2]] = byte.Parse(newValues[5].ToString());
                
                newValues[2] = trueValues[7];
                newValues[5] = Convert.ToByte(b1);
                ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues[newValues[2]] = byte.Parse(newValues[5].ToString());
                                
                byte[] scLanPacket1 = new byte[((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length + 1];
                scLanPacket1[0] = 0xa0;
                Array.Copy(((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues, 0, scLanPacket1, 1, ((DeviceProtocolSCLan)Program.CurrentProject.Controllers[connectionIndex].Connection.DeviceProtocol).SendValues.Length);
                Program.CurrentProject.Controllers[connectionIndex].Connection.Send(scLanPacket1, true);
            }
        }        
        /// <summary>
        /// Sends an ASCII relay command to the controller. values[1] and values[2] are printed as
        /// decimal numbers, so 3 and 1 give "setstate,1:3,1" ending in a carriage return.
        /// </summary>
        private void SendiTachRelayValue(int connectionIndex, byte[] values)
        {
            List<byte> packet = new List<byte>();
            String sndData = "setstate,1:" + values[1] + "," + values[2] +
                        "\r";
            byte[] byteData = Encoding.Default.GetBytes(sndData);
            packet.AddRange(byteData);
            Program.CurrentProject.Controllers[connectionIndex].Send(packet.ToArray());
        }
        private void GetiTachRelayValue(int connectionIndex, byte[] values)
        {
        }
        /// <summary>
        /// Formats a count of seconds as hh:mm:ss with two-digit zero padding. Example: 3725 gives
        /// hr=1, minutes 62-60=2 and seconds 3725-3600-120=5, so "01:02:05". Hours do not wrap at
        /// 24 and can exceed two digits.
        /// </summary>
        private string ParseTime(double p)
        {
            int hr = (int)Math.Floor(p / 3600);
            int dHr = (int)Math.Floor(p / 60.0) - (hr * 60);
            int dMin = (int)(p - (hr * 3600) - (dHr * 60));
            string txt_hr = "" + hr;
            if (txt_hr.Length == 1)
                txt_hr = "0" + txt_hr;
            string txt_min = "" + dHr;
            if (txt_min.Length == 1)
                txt_min = "0" + txt_min;
            string txt_sec = "" + dMin;
            if (txt_sec.Length == 1)
                txt_sec = "0" + txt_sec;
            return txt_hr + ":" + txt_min + ":" + txt_sec;
        }
        /// <summary>
        /// Resolves "%" placeholders in each command parameter in place. The converted value
        /// replaces the original text, so the same command object keeps the resolved value
        /// afterwards.
        /// </summary>
        private void ParseAllEventParametersAndValue(IxvaraCommand evt)
        {
            if (evt != null)
            {
                if (evt.Parameters != null)
                {
                    // Any exception on one parameter, for example a bad ConnectionIndex or a short
                    // Values array, is swallowed and the loop moves on to the next parameter.
                    for (int i = 0; i < evt.Parameters.Count; i++)
                    {
                        try
                        {
                            // Some parameters are left unresolved depending on the device type and
                            // the command's first value byte. For iServe, parameter 0 is skipped
                            // when Values is 0xd1 followed by 0x00, 0x01 or 0x03, and every
                            // parameter is skipped when Values[0] is 0xd3. For AMX, parameter 3 is
                            // skipped for 0x00 or 0x02 and parameter 2 for 0x03.
                            if (Program.CurrentProject.Controllers[evt.ConnectionIndex].DeviceType == DeviceProtocolType.iServe)
                            {
                                if (evt.Values[0] == 0xd1 && i == 0)
                                {
                                    if (evt.Values[1] == 0x00 || evt.Values[1] == 0x01 || evt.Values[1] == 0x03)
                                        continue;
                                }
                                else if (evt.Values[0] == 0xd3)
                                    continue;
                            }
                            else if(Program.CurrentProject.Controllers[evt.ConnectionIndex].DeviceType == DeviceProtocolType.AMX)
                            {
                                if (evt.Values[0] == 0x00 || evt.Values[0] == 0x02)
                                {
                                    if (i == 3)
                                        continue;
                                }
                                else if (evt.Values[0] == 0x03)
                                {
                                    if (i == 2)
                                        continue;
                                }
                            }
                            if (evt.Parameters[i].Value != null && evt.Parameters[i].Value.ToString().IndexOf("%") > -1)
                            {
                                string temp_value = "";
                                // The owning control's properties take priority over the owning
                                // system variable when expanding placeholders. With neither set,
                                // only project-level values are used.
                                if (parentControl != null)
                                {
                                    temp_value = Program.CurrentProject.Properties.ParseString(evt.Parameters[i].Value.ToString(), parentControl.Properties);
                                }
                                else if (parentSystemVariable != null)
                                {
                                    temp_value = Program.CurrentProject.Properties.ParseString(evt.Parameters[i].Value.ToString(), parentSystemVariable);
                                }
                                else
                                    temp_value = Program.CurrentProject.Properties.ParseString(evt.Parameters[i].Value.ToString());
                                try
                                {
                                    // A result starting with "0", such as "007" or "0.5", is kept
                                    // as text so leading zeros survive; numeric results otherwise
                                    // get ModifyValue added.
                                    if (temp_value.StartsWith("0"))
                                        evt.Parameters[i].Value = temp_value;
                                    else
                                        evt.Parameters[i].Value = int.Parse(temp_value) + evt.Parameters[i].ModifyValue;
                                }
                                catch
                                {
                                    try
                                    {
                                        if (temp_value.Contains(".") && temp_value.LastIndexOf('.') != temp_value.IndexOf('.'))
                                            evt.Parameters[i].Value = temp_value;
                                        else
                                            evt.Parameters[i].Value = double.Parse(temp_value) + evt.Parameters[i].ModifyValue;
                                    }
                                    catch
                                    {
                                        // Anything that parses neither as int nor as double is
                                        // stored as the expanded text.
                                        evt.Parameters[i].Value = temp_value;
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }
        /// <summary>
        /// Prefix match that returns the first line starting with the name, so "Vol" also matches a
        /// "Volume" line appearing earlier. Returns -1 when no line matches.
        /// </summary>
        private int FindVariableLineIndex(string[] variableLines, string variableName)
        {
            for (int i = 0; i < variableLines.Length; i++)
            {
                if (variableLines[i].StartsWith(variableName))
                    return i;
            }
            return -1;
        }        
        /// <summary>
        /// Applies the text to the owning control according to its object type and then to the
        /// owning system variable. When both are set, both are updated.
        /// </summary>
        public void SetStatus(string status_text)
        {            
            if (parentControl != null)
            {
                switch (parentControl.Properties.ObjectType)
                {
                    case ObjectType.Label:
                    case ObjectType.Textfield:
                        parentControl.Text = (status_text);
                        break;
                    // Indicators only queue "1" or "0" into TemporaryIndicatorStatus; any other
                    // text is ignored.
                    case ObjectType.Indicator:
                        if (status_text.Equals("1"))
                            TemporaryIndicatorStatus.Add(true);
                        else if (status_text.Equals("0"))
                            TemporaryIndicatorStatus.Add(false);
                        break;
                    case ObjectType.On_Off_Button:                        
                        if (status_text.Equals("1"))
                            ((IButton)parentControl).UpdateValueMethod(1);
                        else if (status_text.Equals("0"))
                            ((IButton)parentControl).UpdateValueMethod(0);
                        break;
                    // Text is parsed as a double and rounded with Math.Round's default to-even
                    // rule, so "2.5" gives 2. Unparsable text leaves the value unchanged.
                    case ObjectType.Slider:
                    case ObjectType.Numeric:
                        try
                        {
                            parentControl.Value = (int)Math.Round(double.Parse(status_text));
                        }
                        catch (Exception)
                        {
                        }
                        break;
                }
            }
            if (parentSystemVariable != null)
            {
                SetSystemVariableValue(parentSystemVariable, status_text);                
            }            
        }
        /// <summary>
        /// Acts only when the owning control is a WFTextfield; for any other control, and for a
        /// system variable alone, nothing happens. Any exception is swallowed.
        /// </summary>
        public void SetStatus(string status_text, bool isHTML)
        {
            if (parentControl != null && parentControl is WFTextfield)
            {
                try
                {
                    if (isHTML)
                    {
                        ((WFTextfield)parentControl).PlayWebContent(status_text);
                    }
                    else
                    {
                        ((WFTextfield)parentControl).HideWebBrowser();
                        // The plain-text path hides the browser first and then goes through the
                        // string overload, which also updates the owning system variable.
                        SetStatus(status_text);
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// A boolean only affects Indicator controls, and a system variable receives 1 or 0.
        /// </summary>
        public void SetStatus(bool status_bool)
        {
            if (parentControl != null)
            {
                ObjectType oType = parentControl.Properties.ObjectType;
                if (oType == ObjectType.Indicator)
                {
                    if (status_bool)
                        TemporaryIndicatorStatus.Add(true);
                    else
                        TemporaryIndicatorStatus.Add(false);
                }                
            }
            if (parentSystemVariable != null)
            {
                if (status_bool)
                {
                    SetSystemVariableValue(parentSystemVariable, 1);
                }
                else
                {
                    SetSystemVariableValue(parentSystemVariable, 0);
                }
            }
        }
        /// <summary>
        /// Minutes since midnight below 720 means before noon; 11:59 is 719 and returns "a.m.".
        /// </summary>
        private string GetAMorPM()
        {
            if (DateTime.Now.TimeOfDay.Minutes + (DateTime.Now.TimeOfDay.Hours * 60) < 720)
                return "a.m.";
            else
                return "p.m.";
        }
        /// <summary>
        /// Pads to two digits, so 7 becomes "07" and 12 stays "12".
        /// </summary>
        private string Expand(long i)
        {
            if (i < 10)
                return "0" + i;
            return "" + i;
        }
        /// <summary>
        /// Only hours above 12 are shifted, so 13 becomes "1" while 0 and 12 are returned
        /// unchanged.
        /// </summary>
        private string Hour12(long i)
        {
            if (i > 12)
                return "" + (i - 12);
            return "" + i;
        }        
        /// <summary>
        /// Starts or stops the project timer at index p and logs the change. An index outside the
        /// timer list only writes a log line with the current timer count.
        /// </summary>
        private void TimerStatusMethod(int p, bool enabled)
        {
            if (p >= 0 && p < Program.CurrentProject.Properties.Timers.Count)
            {
                if (enabled)
                {
                    EventLogger.Log("TIMER;Started;" + Program.CurrentProject.Properties.Timers[p].Name);
                    Program.CurrentProject.Properties.Timers[p].Enable();
                }
                else
                {
                    EventLogger.Log("TIMER;Stopped;" + Program.CurrentProject.Properties.Timers[p].Name);
                    Program.CurrentProject.Properties.Timers[p].Disable(false);
                }
            }
            else
                Program.WriteLog("Timer at position " + p + " does not exist. Total timer count: " + Program.CurrentProject.Properties.Timers.Count);
        }
        private void PageJumpMethod(int index, bool ForceAllowAccess, bool is_remote_index, string pageTransition)
        {
            Program.CurrentProject.PageJumpMethod(index, ForceAllowAccess, is_remote_index, pageTransition);
        }        
        /// <summary>
        /// Moves the object's value toward MinValue by step, clamps at MinValue, and then fires its
        /// OnRelease and OnStatusChange events even when the value did not change.
        /// </summary>
        private void FaderDecrementMethod(int objectid, int step)
        {
            IxvaraControl t = Program.CurrentProject.FindObjectInProject(objectid, false);
            if (t != null)
            {
                // With Max above Min, decrementing subtracts: Min=0, Value=3, step=5 clamps to 0.
                if (t.Properties.MaxValue > t.Properties.MinValue)
                {
                    if (t.Properties.Value - step >= t.Properties.MinValue)
                        t.Value -= step;
                    else
                        t.Value = t.Properties.MinValue;
                    t.ExecuteEvents(new List<CommandTrigger> { CommandTrigger.OnRelease,  CommandTrigger.OnStatusChange });
                }
                else
                {
                    // With Max at or below Min, the value moves upward toward Min: Min=100, Max=0,
                    // Value=90, step=5 gives 95, while Value=98 clamps to 100.
                    if (t.Properties.Value + step <= t.Properties.MinValue)
                        t.Value += step;
                    else
                        t.Value = t.Properties.MinValue;
                    t.ExecuteEvents(new List<CommandTrigger> { CommandTrigger.OnRelease, CommandTrigger.OnStatusChange });
                }                
            }
            else
            {
                // An object id not found in the project raises an exception with the localized
                // INVALID_OBJECT text.
                throw new Exception(RM.GetString("INVALID_OBJECT"));
            }
            t = null;
        }
        /// <summary>
        /// Mirror of FaderDecrementMethod: moves toward MaxValue by step, clamps there and fires
        /// the same two events.
        /// </summary>
        private void FaderIncrementMethod(int objectid, int step)
        {
            IxvaraControl t = Program.CurrentProject.FindObjectInProject(objectid, false);
            if (t != null)
            {
                if (t.Properties.MaxValue > t.Properties.MinValue)
                {
                    if (t.Value + step <= t.Properties.MaxValue)
                        t.Value += step;
                    else
                        t.Value = t.Properties.MaxValue;
                    t.ExecuteEvents(new List<CommandTrigger> { CommandTrigger.OnRelease,  CommandTrigger.OnStatusChange });
                }
                else
                {
                    // With Max at or below Min, incrementing subtracts toward Max: Min=100, Max=0,
                    // Value=3, step=5 clamps to 0.
                    if (t.Value - step >= t.Properties.MaxValue)
                        t.Value -= step;
                    else
                        t.Value = t.Properties.MaxValue;
                    t.ExecuteEvents(new List<CommandTrigger> { CommandTrigger.OnRelease, CommandTrigger.OnStatusChange });
                }
            }
            else
            {
                throw new Exception(RM.GetString("INVALID_OBJECT"));
            }
            t = null;
        }
        #endregion
        
        /// <summary>
        /// Sets the running flag before checking the command list, so with a null or empty list the
        /// flag is true and nothing runs.
        /// </summary>
        public void Start(bool new_thread)
        {
            isRunning = true;
            if (commands != null && commands.Count > 0)
            {
                // With new_thread set, Work runs on a thread-pool thread and Start returns at
                // once; otherwise Work runs to completion before Start returns.
                if (new_thread)
                {
                    System.ComponentModel.BackgroundWorker background = new System.ComponentModel.BackgroundWorker();
                    background.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
                    background.RunWorkerAsync();
                }
                else                    
                    Work();
            }
        }
        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Work();            
        }               
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                isRunning = value;
            }
        }
    }
    /// <summary>
    /// Holds a file dialog and its result, so the dialog can be shown from a method with no
    /// parameters.
    /// </summary>
    public class DialogState
    {
        public DialogResult result;
        public FileDialog dialog;

        /// <summary>
        /// Matches the ThreadStart signature; dialog must be set first. Windows Forms dialogs need
        /// the running thread to be STA, and result is filled only after the dialog closes.
        /// </summary>
        public void ThreadProcShowDialog()
        {
            result = dialog.ShowDialog();
        }

    }

    /// <summary>
    /// Public list fields that stay null until assigned.
    /// </summary>
    public class CalendarXML
    {

        public List<object> Appointments;

        public List<object> Appointments_Series;
    }

    /// <summary>
    /// A single public list field that stays null until assigned.
    /// </summary>
    public class PlaylistEditorXML
    {

        public List<object> Playlists;
    }
}
