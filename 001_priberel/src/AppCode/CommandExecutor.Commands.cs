/*
 * Implements individual commands for CommandExecutor. These cover conditional execution of nested
 * command lists, substring and zero-padding helpers, RSS feed readers, timeline and playlist
 * control for DeviceProtocolWingsPlatinum controllers, a line sender for an HD player, and group
 * address reads and writes over three DeviceProtocol types. Device commands find their controller
 * by index p in Program.CurrentProject.Controllers and cast its DeviceProtocol to the expected
 * type. Read-style commands hand their result to SetStatus or SetSystemVariableValue, which target
 * whichever of parentControl or parentSystemVariable this executor was created for. Most methods
 * catch every exception and then either swallow it, write an error text, or log it, so a bad index
 * or a wrong controller type rarely escapes to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Windows.Forms;
using System.Drawing;
using priberel.Helper;
using priberel.Jukebox;
using SharedLibrary.Components;
using SharedLibrary.Code;
using SharedLibrary.Devices;
using priberel.Controls;
using priberel.DeviceProtocols;
using priberel.EIB;
using System.Threading;
using SharedLibrary.Helper;
using System.Data;
using System.Web;
using SharedLibrary.Code.Properties;
namespace priberel.AppCode
{
    public partial class CommandExecutor : ICommandExecutor
    {
        #region en commands
        /// <summary>
        /// Evaluates "input1 operator input2" and, if true, runs the nested commands. Both inputs
        /// are first tried as numbers. If either fails to parse, every operator falls back to a
        /// string comparison. Example: "10" &gt; "9" compares 10.0 with 9.0 and is true. "10" &gt;
        /// "9a" falls back to strings, and "10" sorts before "9a", so it is false. An operator that
        /// matches no case leaves the flag false, so nothing runs.
        /// </summary>
        private void PerformIfClause(string input1, string booleanOperator, string input2, List<IxvaraCommand> commands)
        {
            try
            {
                bool commandsNeedToBeExecuted = false;

                //zuerst versuchen, input in einfache double-werte umzuwandeln um zahlen zu vergleichen
                bool stringComparison = false;
                // These defaults are only read when both Parse calls succeeded; otherwise
                // stringComparison is true and the string branches are used.
                double number1 = 0;
                double number2 = 0;
                try
                {
                    // Double.Parse follows the current culture. If input1 parses but input2
                    // throws, number1 is already set but is ignored, because the flag switches the
                    // whole comparison to strings.
                    number1 = Double.Parse(input1);
                    number2 = Double.Parse(input2);

                }
                catch (Exception)
                {
                    //wenn Exception, dann muss ein String-Vergleich durchgeführt werden
                    stringComparison = true;
                }

                // Operators are matched exactly as text, so spacing or other spellings such as "="
                // or "<>" fall through without a match.
                switch (booleanOperator)
                {
                    case "==":
                        if (stringComparison)
                        {
                            if (input1.Equals(input2))
                                commandsNeedToBeExecuted = true;
                        }
                        else
                        {
                            // double.Equals counts two NaN values as equal, while the <, <=, > and
                            // >= cases below are false whenever NaN is involved.
                            if (number1.Equals(number2))
                                commandsNeedToBeExecuted = true;
                        }
                        break;
                    case "!=":
                        if (stringComparison)
                        {
                            if (!input1.Equals(input2))
                                commandsNeedToBeExecuted = true;
                        }
                        else
                        {
                            if (!number1.Equals(number2))
                                commandsNeedToBeExecuted = true;
                        }
                        break;
                    case "<=":
                        if (stringComparison)
                        {
                            // String.CompareTo is culture-sensitive, so the ordering follows the
                            // current culture's collation rules rather than raw character codes.
                            if (input1.CompareTo(input2) <= 0)
                                commandsNeedToBeExecuted = true;
                        }
                        else
                        {
                            if (number1 <= number2)
                                commandsNeedToBeExecuted = true;
                        }
                        break;
                    case "<":
                        if (stringComparison)
                        {
                            if (input1.CompareTo(input2) < 0)
                                commandsNeedToBeExecuted = true;
                        }
                        else
                        {
                            if (number1 < number2)
                                commandsNeedToBeExecuted = true;
                        }
                        break;
                    case ">=":
                        if (stringComparison)
                        {
                            if (input1.CompareTo(input2) >= 0)
                                commandsNeedToBeExecuted = true;
                        }
                        else
                        {
                            if (number1 >= number2)
                                commandsNeedToBeExecuted = true;
                        }
                        break;
                    case ">":
                        if (stringComparison)
                        {
                            if (input1.CompareTo(input2) > 0)
                                commandsNeedToBeExecuted = true;
                        }
                        else
                        {
                            if (number1 > number2)
                                commandsNeedToBeExecuted = true;
                        }
                        break;

                }

                if (commandsNeedToBeExecuted)
                {
                    // The nested commands get their own executor whose trigger list holds only
                    // START_IF_COMMAND, so they run outside this executor's parent control or
                    // variable context.
                    CommandExecutor newExecutor =  new priberel.AppCode.CommandExecutor(commands, new List<CommandTrigger>() { CommandTrigger.START_IF_COMMAND }); //Commands müssen natürlich unabhängig von Site oder Action ausgeführt werden
                    newExecutor.Start(false);
                }
            }
            catch (Exception e)
            {
                // Any failure, including a null input reaching Equals/CompareTo or an error while
                // building or starting the nested executor, is logged here and not passed on to
                // the caller.
                Program.WriteLog(e.ToString());
            }
        }

        /// <summary>
        /// Writes the substring of input starting at position into the named system variable,
        /// clamping length to the end of the string. Example: "ABCDEF", position 2, length 10 gives
        /// 12 &gt;= 6, so length becomes 6 - 2 = 4 and "CDEF" is stored. With position 6 or more
        /// nothing is written, and the variable keeps its old value.
        /// </summary>
        private void PerformSubstring(String input, int position, int length, String outputVariable)
        {
            SystemVariable dest = Program.CurrentProject.Properties.FindSystemVariable(outputVariable);
            if (position < input.Length)
            {
                // The >= test also fires when the requested range ends exactly at the string end.
                // For example, 2 + 4 on six characters recomputes length to the same 4, so the
                // result is unchanged.
                if (position + length >= input.Length)
                    length = input.Length - position;
                SetSystemVariableValue(dest, input.Substring(position, length));
            }
        }

        /// <summary>
        /// Left-pads input with '0' characters up to length and stores it in the named variable.
        /// Example: "7" with length 3 becomes "007". "1234" with length 3 is stored unchanged, and
        /// length 0 or less adds nothing. Nothing is written if no variable with that name exists.
        /// </summary>
        private void PerformAddLeadingZero(String input, int length, String outputVariable)
        {
            SystemVariable dest = Program.CurrentProject.Properties.FindSystemVariable(outputVariable);
            if (dest != null)
            {
                while (input.Length < length)
                    input = "0" + input;

                SetSystemVariableValue(dest, input);
            }
        }

        #endregion

        #region RSS Kommandos
        /// <summary>
        /// Shows the enclosure image of the RSS item at offset in the parent media control, scaled
        /// to the control's RealSize. It only reloads when the controller is connected and the
        /// feed's LastUpdate differs from the control's LastImageCreationTime, so repeated calls
        /// with an unchanged feed do no network work. Extensions are checked case-insensitively via
        /// ToLower. Any failure ends in the catch block, which clears the image.
        /// </summary>
        private void GetNextRSSItemImage(int p, int offset)
        {
            try
            {
                // A controller index out of range, or a controller whose protocol is not
                // DeviceProtocolRSSFeed, throws here and lands in the catch, which blanks the
                // image.
                DeviceProtocolRSSFeed c = ((DeviceProtocolRSSFeed)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol);

                //Laden nur durchführen, wenn
                //- verbunden und
                //- wenn LastUpdate sich geändert hat
                if (c.Connection.Connected && c.LastUpdate.CompareTo(((IMedia)parentControl).LastImageCreationTime) != 0)
                {
                    //Laden nur, wenn enclosure existiert und ein Bild als Attachment dranhängt
                    if (c.GetCurrentItem(offset).Enclosure != null && (c.GetCurrentItem(offset).Enclosure.ToLower().EndsWith(".jpeg") || c.GetCurrentItem(offset).Enclosure.ToLower().EndsWith(".jpg") || c.GetCurrentItem(offset).Enclosure.ToLower().EndsWith(".gif") || c.GetCurrentItem(offset).Enclosure.ToLower().EndsWith(".png") || c.GetCurrentItem(offset).Enclosure.ToLower().EndsWith(".bmp") || c.GetCurrentItem(offset).Enclosure.ToLower().EndsWith(".tif")))
                    {
                        #region INFO
                        /* Info: 
                        * WebClient OpenRead fehlerhaft:
                        * - wird bei local files file://../../ nicht in file:/// umgewandelt und ist damit nicht aufrufbar
                        * - URL Escapt UTF-8 Zeichen im Vergleich zum IE nicht sondern belässt volle Unicode-Zeichen was das Laden kaputt macht */
                        #endregion

                        ((IMedia)parentControl).LastImageCreationTime = c.LastUpdate; //Bild wurde jetzt geladen

                        // The timestamp above is stored before the download. If the download or
                        // decode fails, the catch moves it ten years back, so it no longer equals
                        // LastUpdate and the next call tries again.
                        String URL = c.GetCurrentItem(offset).Enclosure;

                        // The Bitmap constructor reads the image from the response stream while it
                        // is still open; the using block closes the stream once both bitmaps are
                        // built.
                        using (System.IO.Stream stream = new WebClient().OpenRead(URL))
                        {
                            // fullsize is the decoded original and bmp a resized copy at the
                            // control's RealSize. The control receives whatever Program.CopyImage
                            // returns for bmp.
                            Bitmap bmp = null, fullsize = new Bitmap(stream);

                            bmp = new Bitmap(fullsize, parentControl.Properties.RealSize);
                            ((IMedia)parentControl).EnableImageLoop = false; //Loop vor Bildzuweisung abschalten sonst läufts Menthor ins Timeout
                            ((IMedia)parentControl).Image = Program.CopyImage(bmp);
                            // Both working bitmaps are released after the assignment, so the
                            // control must not depend on bmp or fullsize staying alive.
                            bmp.Dispose();
                            fullsize.Dispose();
                        }
                    }
                    else
                        throw new Exception(); //kein Attachment vorhanden oder nicht unterstützter Typ
                }
            }
            catch (Exception)
            {
                ((IMedia)parentControl).EnableImageLoop = false; //Loop vor Bildzuweisung abschalten sonst läufts Menthor ins Timeout

                //Empfehlung: Leeres Bild statt nichts zuweisen damit vorher angezeigte Bilder nicht stehenbleiben und somit die Fehlbedienung der Anzeige suggerieren

                ((IMedia)parentControl).Image = null;
                ((IMedia)parentControl).LastImageCreationTime = DateTime.Now.AddYears(-10); //institierung des Zeitpunkts beim Verlassen der Seite (macht der RedrawLoop-Thread)
            }
        }

        /// <summary>
        /// Puts the Description of the RSS item at offset into the parent control or, when there is
        /// no control, into the parent system variable. A disconnected feed changes nothing. Any
        /// exception, for example a bad controller index or a failing GetCurrentItem, writes "RSS
        /// Feed Error" through SetStatus instead.
        /// </summary>
        private void GetNextRSSItemText(int p, int offset)
        {
            try
            {
                DeviceProtocolRSSFeed c = ((DeviceProtocolRSSFeed)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol);

                if (c.Connection.Connected)
                {
                    RssItem item = c.GetCurrentItem(offset);
                    string value = item.Description;

                    if (parentControl != null)
                    {
                        // Checking the timestamp as well as the text means an unchanged
                        // description is still pushed again after each feed refresh, and
                        // LastRSSUpdate is updated so the next call compares against the new
                        // refresh time.
                        if (!parentControl.Text.Equals(value) || c.LastUpdate.CompareTo(parentControl.LastRSSUpdate) != 0) //Description refreshed sich nur, wenn sich die Update-Zeit geändert hat oder der Wert verschieden ist (könnte an der HTML/Text Sonderbehandlung liegen)
                        {
                            parentControl.LastRSSUpdate = c.LastUpdate; //Description wurde jetzt geladen
                            SetStatus(value, item.IsHTML); //Text aus Description setzen, IsHTML gib SetStatus() den nötigen Hinweis, dass HTML, bspw. im Statusbar, wo zwischen diesem und Text unterschieden wird, angezeigt werden muss
                        }
                    }
                    else if (parentSystemVariable != null)
                    {
                        // For a system variable only the value is compared, without any timestamp;
                        // SetStatus runs just when the stored value differs from the new
                        // description.
                        if (!parentSystemVariable.Value.Equals(value))
                            SetStatus(value); //Text aus Description setzen, Anmerkung: IsHTML wird hier nicht berücksichtigt, weil Text in eine Systemvariable gegeben wird, die Therorie meint das wäre Plaintext
                    }


                }
            }
            catch
            {
                // The error text goes through the same SetStatus path, so it overwrites whatever
                // the control or variable showed before.
                SetStatus("RSS Feed Error");
            }
        }

        /// <summary>
        /// Same flow as GetNextRSSItemText but with the item's Title. SetStatus gets no HTML flag
        /// here, so the headline is always passed as plain text.
        /// </summary>
        private void GetNextRSSItemHeadline(int p, int offset)
        {
            try
            {
                DeviceProtocolRSSFeed c = ((DeviceProtocolRSSFeed)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol);

                if (c.Connection.Connected)
                {
                    string value = c.GetCurrentItem(offset).Title;

                    if (parentControl != null)
                    {
                        if (!parentControl.Text.Equals(value) || c.LastUpdate.CompareTo(parentControl.LastRSSUpdate) != 0) //Headline refreshed sich nur, wenn sich die Update-Zeit geändert hat oder der Wert verschieden ist
                        {
                            parentControl.LastRSSUpdate = c.LastUpdate; //Headline wurde jetzt geladen
                            SetStatus(value);
                        }
                    }
                    else if (parentSystemVariable != null)
                    {
                        if (!parentSystemVariable.Value.Equals(value))
                            SetStatus(value); //Text aus Description setzen
                    }


                }
            }
            catch
            {
                SetStatus("RSS Feed Error");
            }
        }

        /// <summary>
        /// Shows the feed's combined headline string, built by the protocol's own
        /// GetAllRSSHeadlines from max_number, separator and line_break, using the same change
        /// check as the single-item readers.
        /// </summary>
        private void GetAllRSSHeadlines(int p, int max_number, string separator, bool line_break)
        {
            try
            {
                DeviceProtocolRSSFeed c = ((DeviceProtocolRSSFeed)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol);

                if (c.Connection.Connected)
                {
                    string value = c.GetAllRSSHeadlines(max_number, separator, line_break);

                    if (parentControl != null)
                    {
                        if (!parentControl.Text.Equals(value) || c.LastUpdate.CompareTo(parentControl.LastRSSUpdate) != 0) //Headline refreshed sich nur, wenn sich die Update-Zeit geändert hat oder der Wert verschieden ist
                        {
                            parentControl.LastRSSUpdate = c.LastUpdate; //Headlines wurden jetzt geladen
                            SetStatus(value);
                        }
                    }
                    else if (parentSystemVariable != null)
                    {
                        if (!parentSystemVariable.Value.Equals(value))
                            SetStatus(value);
                    }


                }
            }
            catch
            {
                SetStatus("RSS Feed Error");
            }
        }


        #endregion

        #region Jukebox

        #region timeline commands

        /// <summary>
        /// Only p_2 == 1 enables looping on controller p; 0, 2 or any other value disables it.
        /// </summary>
        private void LoopEnable(int p, int p_2)
        {
            ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).LoopCurrentTimeline = (p_2 == 1);
        }


        /// <summary>
        /// Passes the current loop flag to the bool overload of SetStatus.
        /// </summary>
        private void GetLoopEnabled(int p)
        {
            SetStatus(((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).LoopCurrentTimeline);
        }
        #endregion

        #region playlist commands

        /// <summary>
        /// Stops the appointment playback on the project's ParentWP. The order is to run the stop
        /// trigger first, then send a fixed two-byte command over ParentWP's connection, then clear
        /// CurrentPlayingPlaylist. Nothing happens when there is no project or no ParentWP.
        /// </summary>
        private void WingsAppointmentStop()
        {
            if (Program.CurrentProject != null && Program.CurrentProject.ParentWP != null)
            {
                Program.CurrentProject.ExecuteWingsStopTriggerIfSet();

                byte[] data = new byte[2];
                data[0] = 0x3C;
                data[1] = 0x00;
                Program.CurrentProject.ParentWP.Connection.Send(data, true);

                // With this cleared, GetPlaylistPlayingName reports "" and
                // GetPlaylistPlayingStatus reports false. PlaylistPrev, PlaylistNext,
                // PlaylistRestart and PlaylistStop then do nothing until a playlist is set again.
                Program.CurrentProject.ParentWP.CurrentPlayingPlaylist = null;
            }
        }

        /// <summary>
        /// Reports one field of an appointment, chosen by type: "Name", "StartTime", "EndTime",
        /// "Duration" or "Date". Times and dates use the current culture's short formats. An
        /// unknown type sets nothing, while a null appointment sets an empty string.
        /// </summary>
        private void GetAppointmentDetail(Appointment a, string type)
        {
            if (a != null)
            {
                if (type == "Name")
                {
                    SetStatus(a.Title);
                }
                else if (type == "StartTime")
                {
                    SetStatus(a.StartDate.ToShortTimeString());
                }
                else if (type == "EndTime")
                {
                    SetStatus(a.EndDate.ToShortTimeString());
                }
                else if (type == "Duration")
                {
                    // Example: a 45-minute span gives "45 min". A 95-minute span exceeds 60, so it
                    // becomes Hours 1 and Minutes 35, which gives "1:35 h". Exactly 60 minutes
                    // stays "60 min". TimeSpan.Hours excludes whole days, so a 25-hour span prints
                    // "1:00 h".
                    TimeSpan diff = a.EndDate - a.StartDate;
                    // Math.Round defaults to rounding halves to even, so 30.5 minutes prints "30
                    // min".
                    String durationString = Math.Round(diff.TotalMinutes, 0) + " min"; ;
                    if (diff.TotalMinutes > 60)
                    {
                        string minutesString = diff.Minutes.ToString();
                        // Pads one-digit minutes so that 1 h 5 min prints "1:05 h" rather than
                        // "1:5 h".
                        if (diff.Minutes < 10)
                            minutesString = "0" + minutesString;

                        durationString = diff.Hours + ":" + minutesString + " h";
                    }
                    SetStatus(durationString);
                }
                else if (type == "Date")
                {
                    SetStatus(a.StartDate.ToShortDateString());
                }
            }
            else
                SetStatus("");
        }
        #endregion

        #region wingsplatinum v1 commands
        /// <summary>
        /// Reports the name of the current timeline on controller p. A parent control only gets it
        /// when its ObjectType is WP_TIMELINE_DISPLAY, while a parent system variable always gets
        /// it, and both are updated if both are set. A failed lookup (bad index, wrong protocol,
        /// unset CurrentTimeline) writes "-".
        /// </summary>
        private void GetCurrentTimeline(int p)
        {
            if (parentControl != null)
            {
                ObjectType type = parentControl.Properties.ObjectType;
                switch (type)
                {
                    case ObjectType.WP_TIMELINE_DISPLAY:
                        try
                        {
                            parentControl.Text = ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).Timelines[((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).CurrentTimeline].Name;
                        }
                        catch (Exception)
                        {
                            parentControl.Text = "-"; //Keine Verbindung oder Systemvariable nicht initialisiert
                        }
                        break;
                }
            }

            if (parentSystemVariable != null)
            {
                try
                {
                    SetSystemVariableValue(parentSystemVariable, ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).Timelines[((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).CurrentTimeline].Name);
                }
                catch (Exception)
                {
                    SetSystemVariableValue(parentSystemVariable, "-"); //Keine Verbindung oder Systemvariable nicht initialisiert
                }
            }
        }

        /// <summary>
        /// Reports the playback locator of controller p in a form that depends on the target. A
        /// timeline display label shows the time relative to the current timeline's start via
        /// ParseTime. A position bar gets absolute values scaled by 100, and a system variable gets
        /// the raw relative number. Errors are swallowed, so targets keep their previous values.
        /// </summary>
        private void GetCurrentLocatorPosition(int p)
        {
            if (parentControl != null)
            {
                try
                {
                    switch (parentControl.Properties.ObjectType)
                    {
                        case ObjectType.WP_TIMELINE_DISPLAY:
                            // Example: LocatorPosition 75.0 and CurrentTimelineOffset 60.0 produce
                            // ParseTime(15.0).
                            parentControl.Text = ParseTime(((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).LocatorPosition - ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).CurrentTimelineOffset);
                            break;
                        // Scaling by 100 keeps two decimal places in the int range values. For
                        // example, offset 10.0 gives MinValue 1000, duration 30.0 gives MaxValue
                        // 3000, and locator 15.0 gives Value 1500. The cast truncates, so 12.345
                        // becomes 1234.
                        case ObjectType.WP_TIMELINE_POSITION_BAR:
                            ((IStatusbar)parentControl).MinValue = (int)(((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).CurrentTimelineOffset * 100);
                            ((IStatusbar)parentControl).MaxValue = (int)(((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).CurrentTimelineDuration * 100);
                            parentControl.Value = (int)(((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).LocatorPosition * 100);
                            break;

                    }
                }
                catch (Exception)
                {

                }
            }

            // The variable receives the unformatted double difference, not the ParseTime text the
            // label shows.
            if (parentSystemVariable != null)
            {
                try
                {
                    //In der System-Variable wird der Wert relativ zum Start der aktuellen Timeline übergeben ("Zeitstrahl läuft von 0 an")
                    SetSystemVariableValue(parentSystemVariable, ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).LocatorPosition - ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).CurrentTimelineOffset);
                }
                catch (Exception)
                {

                }
            }
        }
        #endregion

        #region wingsplatinum v2 commands
        /// <summary>
        /// Reports the state of slave slave_id on controller p. An indicator control appends one
        /// entry to TemporaryIndicatorStatus per call: false when Status is 2, true for any other
        /// value. A display label shows StatusText, and a system variable gets the numeric Status.
        /// An unknown slave or bad index throws inside each try and is ignored, leaving that target
        /// unchanged.
        /// </summary>
        private void GetSlaveStatus(int p, long slave_id)
        {
            if (parentControl != null)
            {
                ObjectType type = parentControl.Properties.ObjectType;
                switch (type)
                {
                    case ObjectType.WP_INDICATOR:
                        try
                        {
                            if (((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol.Connection.DeviceProtocol).FindSlave(slave_id).Status != 2)
                                TemporaryIndicatorStatus.Add(true);
                            else
                                TemporaryIndicatorStatus.Add(false);
                        }
                        catch (Exception)
                        {

                        }
                        break;
                    case ObjectType.WP_TIMELINE_DISPLAY:
                        try
                        {
                            parentControl.Text = ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).FindSlave(slave_id).StatusText;
                        }
                        catch (Exception)
                        {

                        }
                        break;
                }
            }

            if (parentSystemVariable != null)
            {
                try
                {
                    SetSystemVariableValue(parentSystemVariable, ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).FindSlave(slave_id).Status);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Same shape as GetSlaveStatus but reports the slave's IP; only WP_TIMELINE_DISPLAY
        /// controls and the system variable are updated, and lookup failures are silently ignored.
        /// </summary>
        private void GetSlaveIP(int p, long slave_id)
        {
            if (parentControl != null)
            {
                ObjectType type = parentControl.Properties.ObjectType;
                switch (type)
                {
                    case ObjectType.WP_TIMELINE_DISPLAY:
                        try
                        {
                            parentControl.Text = ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).FindSlave(slave_id).IP;
                        }
                        catch (Exception)
                        {

                        }
                        break;
                }
            }

            if (parentSystemVariable != null)
            {
                try
                {
                    SetSystemVariableValue(parentSystemVariable, ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).FindSlave(slave_id).IP);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Same shape as GetSlaveIP but reports the slave's Name.
        /// </summary>
        private void GetSlaveName(int p, long slave_id)
        {

            if (parentControl != null)
            {
                ObjectType type = parentControl.Properties.ObjectType;
                switch (type)
                {
                    case ObjectType.WP_TIMELINE_DISPLAY:
                        try
                        {
                            parentControl.Text = ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).FindSlave(slave_id).Name;
                        }
                        catch (Exception)
                        {

                        }
                        break;
                }
            }

            if (parentSystemVariable != null)
            {
                try
                {
                    SetSystemVariableValue(parentSystemVariable, ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).FindSlave(slave_id).Name);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Reports the name of the playing playlist, or "" when none is playing. Without a project
        /// or ParentWP nothing is set at all.
        /// </summary>
        private void GetPlaylistPlayingName()
        {
            if (Program.CurrentProject != null && Program.CurrentProject.ParentWP != null)
            {
                if (Program.CurrentProject.ParentWP.CurrentPlayingPlaylist != null)
                {
                    SetStatus(Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.Name);
                }
                else
                {
                    SetStatus("");
                }
            }
        }


        /// <summary>
        /// Reports true while ParentWP has a playing playlist and false otherwise; nothing is set
        /// when there is no project or ParentWP.
        /// </summary>
        private void GetPlaylistPlayingStatus()
        {
            if (Program.CurrentProject != null && Program.CurrentProject.ParentWP != null)
            {
                if (Program.CurrentProject.ParentWP.CurrentPlayingPlaylist != null)
                {
                    SetStatus(true);
                }
                else
                {
                    SetStatus(false);
                }
            }
        }

        /// <summary>
        /// Reports the application version of controller p. A WP_TIMELINE_DISPLAY label takes
        /// precedence; the system variable is only written when there is no such label. Both
        /// branches require p to be within Controllers and the device type to be WINGS_PLATINUM,
        /// and a Version of 0 or less is shown as "".
        /// </summary>
        private void GetWingsApplicationVersion(int p)
        {
            try
            {
                if (parentControl != null && parentControl.Properties.ObjectType == ObjectType.WP_TIMELINE_DISPLAY) //Hier können nur Labels Version angezeigt haben
                {
                    if (Program.CurrentProject.Controllers.Count > p && Program.CurrentProject.Controllers[p].DeviceType == DeviceProtocolType.WINGS_PLATINUM)
                    {
                        if (((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).Version <= 0)
                            parentControl.Text = "";
                        else
                        {
                            // Version and RevisionString are joined, and every comma becomes a dot
                            // so a culture with a decimal comma still shows a dotted number. For
                            // example, Version 2.5 printed as "2,5" with RevisionString "b"
                            // becomes "2.5b". Any comma inside RevisionString is converted too.
                            String value = "" + ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).Version + ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).RevisionString;
                            value = value.Replace(',', '.');
                            parentControl.Text = value;
                        }
                    }
                }
                else if (parentSystemVariable != null)
                {
                    if (Program.CurrentProject.Controllers.Count > p && Program.CurrentProject.Controllers[p].DeviceType == DeviceProtocolType.WINGS_PLATINUM)
                    {
                        if (((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).Version <= 0)
                            SetSystemVariableValue(parentSystemVariable, "");
                        else
                        {
                            String value = "" + ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).Version + ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).RevisionString;
                            value = value.Replace(',', '.');
                            SetSystemVariableValue(parentSystemVariable, value);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Maps controller p's ApplicationStatus code onto a label text (-1 "", 0 Stopped, 1 Play,
        /// 2 Pause, 3 Record, 4 Record Pause, 5 Busy). Other codes leave the label text as it was.
        /// Independently, the raw code is written as text to the system variable.
        /// </summary>
        private void GetWingsApplicationStatus(int p)
        {
            try
            {
                if (parentControl != null && parentControl.Properties.ObjectType == ObjectType.WP_TIMELINE_DISPLAY && Program.CurrentProject.Controllers.Count > p && Program.CurrentProject.Controllers[p].DeviceType == DeviceProtocolType.WINGS_PLATINUM)
                {
                    switch (((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).ApplicationStatus)
                    {
                        case -1:
                            parentControl.Text = "";
                            break;
                        case 0:
                            parentControl.Text = "Stopped";
                            break;
                        case 1:
                            parentControl.Text = "Play";
                            break;
                        case 2:
                            parentControl.Text = "Pause";
                            break;
                        case 3:
                            parentControl.Text = "Record";
                            break;
                        case 4:
                            parentControl.Text = "Record Pause";
                            break;
                        case 5:
                            parentControl.Text = "Busy";
                            break;
                    }
                }
                // The exact type test excludes subclasses of SystemVariable. This branch skips the
                // Count and DeviceType checks above, so a bad p or wrong protocol throws and is
                // swallowed by the catch.
                if (parentSystemVariable != null && parentSystemVariable.GetType() == typeof(SystemVariable))
                {
                    SetSystemVariableValue(parentSystemVariable, "" + ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).ApplicationStatus);
                }
            }
            catch (Exception)
            {

            }
        }

        //Spielt den vorherigen Timeline im aktuellen Playlist-Kontext ab
        private void PlaylistPrev()
        {
            // Steps back one timeline only when the index is above 0; at 0 nothing happens. The
            // order is to move the index, refresh the viewer, run the stop trigger, then start
            // playback, so the trigger fires before the new start.
            if (Program.CurrentProject.ParentWP != null && Program.CurrentProject.ParentWP.CurrentPlayingPlaylist != null)
            {
                if (Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.CurrentPlayingIndex > 0)
                {
                    Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.CurrentPlayingIndex--;

                    Program.CurrentProject.ParentWP.UpdatePlaybackViewer();

                    //###TRIGGER: Vor dem erneuten Starten, damit der Stopp "zycio" ist ;-)
                    Program.CurrentProject.ExecuteWingsStopTriggerIfSet();

                    Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.Play(false);//Forcing ist hier unnötig, weil die Timeline auf den Master unverändert in die SPielliste geladen wird
                }
            }
        }

        private void PlaylistNext()
        {
            if (Program.CurrentProject.ParentWP != null && Program.CurrentProject.ParentWP.CurrentPlayingPlaylist != null)
            {
                // Advances the index under this bound and then follows the same sequence as
                // PlaylistPrev: viewer update, stop trigger, then Play(false).
                if (Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.CurrentPlayingIndex < Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.Timelines.Count)
                {
                    Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.CurrentPlayingIndex++;

                    Program.CurrentProject.ParentWP.UpdatePlaybackViewer();

                    //###TRIGGER: Vor dem erneuten Starten, damit der Stopp "zycio" ist ;-)
                    Program.CurrentProject.ExecuteWingsStopTriggerIfSet();

                    Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.Play(false);//Forcing ist hier unnötig, weil die Timeline auf den Master unverändert in die SPielliste geladen wird
                }
            }
        }

        /// <summary>
        /// Replays the current playlist with Play(true), without touching the index, refreshing the
        /// viewer or running the stop trigger.
        /// </summary>
        private void PlaylistRestart()
        {
            if (Program.CurrentProject.ParentWP != null && Program.CurrentProject.ParentWP.CurrentPlayingPlaylist != null)
            {
                Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.Play(true);
            }
        }

        /// <summary>
        /// IgnoreOnFinish is set on controller p before PlaylistStop, so the flag is already in
        /// place when the stop runs. If controller p is not a DeviceProtocolWingsPlatinum, the cast
        /// throws and PlaylistStop is not reached.
        /// </summary>
        private void AbortTimelineLoopsAndPlaylistPlayback(int p)
        {
            Program.WriteLog("AbortTimelineLoopsAndPlaylistPlayback()");
            ((DeviceProtocolWingsPlatinum)Program.CurrentProject.Controllers[p].Connection.DeviceProtocol).IgnoreOnFinish = true; //Wenn cancel() die OnFinish auslöst, darf diese bei einmaligem Playback nicht ausgeführt werden, denn so wird beim Programmende bspw. eine Wiedergabe verursacht.

            PlaylistStop();
        }


        /// <summary>
        /// Stops the current playlist and then drops the reference, so later queries report that
        /// nothing is playing. The log line is only written when there was a playlist to stop.
        /// </summary>
        private void PlaylistStop()
        {
            if (Program.CurrentProject != null && Program.CurrentProject.ParentWP != null && Program.CurrentProject.ParentWP.CurrentPlayingPlaylist != null)
            {
                Program.CurrentProject.ParentWP.CurrentPlayingPlaylist.Stop();

                Program.CurrentProject.ParentWP.CurrentPlayingPlaylist = null;

                Program.WriteLog("PlaylistStop()");
            }
        }

        /// <summary>
        /// Starts the playlist whose name is p, linking it to the project's CurrentStartAppointment
        /// before Play(true). An unknown name returns null and nothing happens. Any exception is
        /// replaced by a new one carrying the localized PLAYLIST_NOT_FOUND text, and the original
        /// exception is not attached.
        /// </summary>
        private void PlaylistPlay(String p)
        {
            try
            {
                //Suche eine Playlist anhand des Namen und starte die Wiedergabe
                WingsPlatinumPlaylist playlistToPlay = Program.CurrentProject.FindPlaylist(p);
                if (playlistToPlay != null)
                {
                    playlistToPlay.ParentAppointment = Program.CurrentProject.CurrentStartAppointment;
                    playlistToPlay.Play(true);
                }
            }
            catch
            {
                throw new Exception(RM.GetString("PLAYLIST_NOT_FOUND"));
            }
        }

        /// <summary>
        /// Same as PlaylistPlay but for a single timeline found by name, started with Play(false),
        /// and reported with the same PLAYLIST_NOT_FOUND resource text on failure.
        /// </summary>
        private void TimelinePlay(String p)
        {
            try
            {
                //Suche eine Timeline anhand des Namen und starte die Wiedergabe
                WingsPlatinumTimeline tl = Program.CurrentProject.FindTimeline(p);
                if (tl != null)
                {
                    tl.ParentAppointment = Program.CurrentProject.CurrentStartAppointment;
                    tl.Play(false);
                }
            }
            catch (Exception)
            {
                throw new Exception(RM.GetString("PLAYLIST_NOT_FOUND"));
            }
        }
        #endregion

        #endregion

        #region hd player command

        /// <summary>
        /// Sends value as one line: its bytes in Encoding.Default, whose code page depends on the
        /// runtime and system, followed by CR and LF. Example: "PLAY" becomes four text bytes plus
        /// 0x0D 0x0A, six bytes in total.
        /// </summary>
        private void SendValueToHDPlayer(string value, ConnectionController controller)
        {
            List<byte> data = new List<byte>();
            byte[] valueBytes = Encoding.Default.GetBytes(value);
            data.AddRange(valueBytes);
            data.Add(0x0d); //\r\n
            data.Add(0x0a);
            controller.Send(data.ToArray());
        }
        #endregion

        #region KNX EIB I-CLIQ
        /// <summary>
        /// Reports a group address value through a DeviceProtocolABB connection. Anything after the
        /// first ':' is dropped, for example "1/2/3:Light" becomes "1/2/3". The address is then
        /// rebuilt from the parts EIBAddress parses out. With refresh set, a read request is sent
        /// when the address is not cached yet or its last write is more than SCSecond.Second ticks
        /// old. SetStatus is then called at once with the currently cached value; no reply is
        /// awaited here.
        /// </summary>
        private void GroupAddressRead(DeviceProtocolABB connection, string group_address, Boolean refresh)
        {
            //Extract group address from corresponding control
            if (group_address.Contains(":"))
                group_address = group_address.Split(new char[] { ':' })[0];

            EIBGroupAddress ga;
            EIBAddress gaTmp = new EIBAddress(group_address);
            gaTmp.isGroup = true;
            // Both FindGroupAddress and GetGroupAddressValue use this rebuilt string, so the
            // lookup key always has the main/middle/sub form built from the parsed parts.
            group_address = gaTmp.getMainGroup() + "/" + gaTmp.getMiddleGroup() + "/" + gaTmp.getSubGroup8();
            ga = connection.FindGroupAddress(group_address);

            if (refresh)
            {
                if (ga == null || ga.LastWriteTime + SCSecond.Second < DateTime.Now.Ticks) //SetStatus() soll im Normalfall selbst den Wert der Gruppenadresse ermitteln
                {
                    // The read request is built with the Boolean translator whatever the address's
                    // actual data type; only its APDU with service type 0 is used in the frame.
                    PointPDUXlator_Boolean a = new PointPDUXlator_Boolean();
                    a.setServiceType(0);
                    EIBAddress destinationGroup = new EIBAddress(group_address);
                    CEMI_L_DATA cemiFrame = new CEMI_L_DATA(0x10, connection.SenderAddress, destinationGroup, a.getAPDUByteArray());
                    connection.ProcessOutput(cemiFrame.toByteArray());
                }
            }

            SetStatus(connection.GetGroupAddressValue(group_address));
        }

        /// <summary>
        /// Same flow as the DeviceProtocolABB overload, except the read frame is built with
        /// CEMI_L_DATA2 for a DeviceProtocolSiemensN146 connection.
        /// </summary>
        private void GroupAddressRead(DeviceProtocolSiemensN146 connection, string group_address, Boolean refresh)
        {
            //Extract group address from corresponding control
            if (group_address.Contains(":"))
                group_address = group_address.Split(new char[] { ':' })[0];

            EIBGroupAddress ga;
            EIBAddress gaTmp = new EIBAddress(group_address);
            gaTmp.isGroup = true;
            group_address = gaTmp.getMainGroup() + "/" + gaTmp.getMiddleGroup() + "/" + gaTmp.getSubGroup8();
            ga = connection.FindGroupAddress(group_address);

            if (refresh)
            {
                if (ga == null || ga.LastWriteTime + SCSecond.Second < DateTime.Now.Ticks) //SetStatus() soll im Normalfall selbst den Wert der Gruppenadresse ermitteln
                {
                    PointPDUXlator_Boolean a = new PointPDUXlator_Boolean();
                    a.setServiceType(0);
                    EIBAddress destinationGroup = new EIBAddress(group_address);
                    CEMI_L_DATA2 cemiFrame = new CEMI_L_DATA2(0x10, connection.SenderAddress, destinationGroup, a.getAPDUByteArray());
                    connection.ProcessOutput(cemiFrame.toByteArray());
                }
            }

            SetStatus(connection.GetGroupAddressValue(group_address));
        }

        /// <summary>
        /// Same flow again for DeviceProtocolSiemensN148, whose CEMI_L_DATA3 frame is also given
        /// the connection itself.
        /// </summary>
        private void GroupAddressRead(DeviceProtocolSiemensN148 connection, string group_address, Boolean refresh)
        {
            //Extract group address from corresponding control
            if (group_address.Contains(":"))
                group_address = group_address.Split(new char[] { ':' })[0];

            EIBGroupAddress ga;
            EIBAddress gaTmp = new EIBAddress(group_address);
            gaTmp.isGroup = true;
            group_address = gaTmp.getMainGroup() + "/" + gaTmp.getMiddleGroup() + "/" + gaTmp.getSubGroup8();
            ga = connection.FindGroupAddress(group_address);

            if (refresh)
            {
                if (ga == null || ga.LastWriteTime + SCSecond.Second < DateTime.Now.Ticks) //SetStatus() soll im Normalfall selbst den Wert der Gruppenadresse ermitteln
                {
                    PointPDUXlator_Boolean a = new PointPDUXlator_Boolean();
                    a.setServiceType(0);
                    EIBAddress destinationGroup = new EIBAddress(group_address);
                    CEMI_L_DATA3 cemiFrame = new CEMI_L_DATA3(0x10, connection.SenderAddress, destinationGroup, a.getAPDUByteArray(), connection);
                    connection.ProcessOutput(cemiFrame.toByteArray());
                }
            }

            SetStatus(connection.GetGroupAddressValue(group_address));
        }

        /// <summary>
        /// Sends value to a group address through a DeviceProtocolABB connection. value_type picks
        /// the data point translator: "1 Bit", "1 Byte", "2 Byte" and "3 Bit" are matched exactly,
        /// and any other text is sent as an ASCII string. Unlike GroupAddressRead, the address is
        /// not rebuilt through EIBAddress parts and no cache entry is checked or updated here.
        /// </summary>
        private void GroupAddressWrite(DeviceProtocolABB connection, string group_address, string value_type, string value)
        {
            PointPDUXlator p = null;
            switch (value_type)
            {
                case "1 Bit":
                    p = new PointPDUXlator_Boolean();
                    p.pointType_Minor = PointPDUXlator_Boolean.DPT_NONE;
                    break;
                case "1 Byte":
                    p = new PointPDUXlator_8BitUnsigned();
                    p.pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_NONE;
                    break;
                case "2 Byte":
                    p = new PointPDUXlator_2ByteFloat();
                    p.pointType_Minor = PointPDUXlator_2ByteFloat.DPT_NONE;
                    break;
                case "3 Bit":
                    p = new PointPDUXlator_3BitControlled();
                    ((PointPDUXlator_3BitControlled)p).pointType_Minor = PointPDUXlator_3BitControlled.DPT_Control_Dimming;
                    break;
                default: //string
                    p = new PointPDUXlator_String();
                    p.pointType_Minor = PointPDUXlator_String.DPT_String_ASCII;
                    break;
            }

            if (p != null) //only if write command
            {
                // The service type is set before the value is converted, and the frame is built
                // only after both, so the APDU taken below holds the written value.
                p.setServiceType(2);
                p.setASDUfromString(value);

                //Extract group address from corresponding control
                if (group_address.Contains(":"))
                    group_address = group_address.Split(new char[] { ':' })[0];

                // Only the text before the first ':' is used as the destination, matching how
                // GroupAddressRead strips a control suffix.
                EIBAddress destinationGroup = new EIBAddress(group_address);

                CEMI_L_DATA cemiFrame = new CEMI_L_DATA(0x10, connection.SenderAddress, destinationGroup, p.getAPDUByteArray());
                connection.ProcessOutput(cemiFrame.toByteArray());
            }
        }
        #endregion
    }
}
