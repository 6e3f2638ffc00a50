/*
 * Runs a list of commands for an owning control or system variable, executing each enabled command
 * whose trigger matches one of the triggers for this run. Every constructor stores the command
 * list, the owner and the triggers, then binds the handler delegates. Work walks the commands
 * under a lock on the instance. For Load-triggered runs it disables the owner control's event
 * execution while the commands run, and it reports per-command errors through that control. It
 * then finalizes indicator status, restores the flag in a finally block, and clears IsRunning.
 * Stop aborts the worker thread and clears IsRunning itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using System.Drawing;
using priberel.Controls;
using SharedLibrary.Code;
using System.Drawing.Printing;
using priberel.Forms;
using BCGSoft.Controls.TabStrip;

namespace priberel.AppCode
{
    public partial class CommandExecutor : ICommandExecutor
    {
        /// <summary>
        /// Stop sets this back to null after the abort, so a second Stop skips the abort.
        /// </summary>
        private Thread workerThread;
        private bool isRunning;
        /// <summary>
        /// Walked in list order by Work, which skips null entries and disabled commands.
        /// </summary>
        private List<IxvaraCommand> commands;
        /// <summary>
        /// Stays null when the executor was built for a system variable or with no owner; Work then
        /// skips the flag updates, the OnValueChanged path and error reporting.
        /// </summary>
        private IxvaraControl parentControl;
        private SystemVariable parentSystemVariable;
        /// <summary>
        /// A command runs when its own trigger is in this list; a command that has a hardware
        /// button code is checked against the integer value of each trigger here.
        /// </summary>
        private List<CommandTrigger> triggers;

        /// <summary>
        /// Each of these is bound to its handler method by InitializeDelegates, which every
        /// constructor calls.
        /// </summary>
        private SetObjectProperty SetObjectPropertyDelegate;
        private FaderIncrement FaderIncrementDelegate;
        private FaderDecrement FaderDecrementDelegate;
        private PageJump PageJumpDelegate;
        private ObjectVisible ObjectVisibleDelegate;
        private TimerStatus TimerStatusDelegate;
        private SetDisplayStatus SetDisplayStatusDelegate;

        private Bitmap printMemoryImage;
        PrintDocument printDocument = new PrintDocument();

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int SendMessage(int hWnd, int hMsg, int wParam, int lParam);

        [DllImport("winmm.DLL", EntryPoint = "PlaySound", SetLastError = true)]
        private static extern bool PlaySound(string szSound, int hMod, PlaySoundFlags flags);
       
        private List<bool> TemporaryIndicatorStatus = new List<bool>();

        #region Constructors

        public CommandExecutor(List<IxvaraCommand> commands, IxvaraControl parent, List<CommandTrigger> triggers)
        {
            this.commands = commands;
            this.parentControl = parent;
            this.triggers = triggers;
            this.IsRunning = false;
            InitializeDelegates();
        }

        public CommandExecutor(List<IxvaraCommand> commands, List<CommandTrigger> triggers)
        {
            this.commands = commands;
            this.triggers = triggers;
            this.IsRunning = false;
            InitializeDelegates();
        }

        public CommandExecutor(List<IxvaraCommand> commands, SystemVariable parent, List<CommandTrigger> triggers)
        {
            this.commands = commands;
            this.parentSystemVariable = parent;
            this.triggers = triggers;
            this.IsRunning = false;
            InitializeDelegates();
        }

        /// <summary>
        /// The owner is matched by exact runtime type, so a null parent, or an instance of a
        /// subclass of either type, fills neither field and behaves like the constructor without an
        /// owner.
        /// </summary>
        public CommandExecutor(List<IxvaraCommand> commands, object parent, List<CommandTrigger> triggers)
        {
            this.commands = commands;
            if (parent != null)
            {
                if (parent.GetType() == typeof(SystemVariable))
                    this.parentSystemVariable = (SystemVariable)parent;

                if (parent.GetType() == typeof(IxvaraControl))
                    this.parentControl = (IxvaraControl)parent;
            }
            this.triggers = triggers;
            this.IsRunning = false;
            InitializeDelegates();
        }


        #endregion

        private void InitializeDelegates()
        {
            this.SetObjectPropertyDelegate = new SetObjectProperty(SetObjectPropertyMethod);
            this.FaderIncrementDelegate = new FaderIncrement(FaderIncrementMethod);
            this.FaderDecrementDelegate = new FaderDecrement(FaderDecrementMethod);
            this.PageJumpDelegate = new PageJump(PageJumpMethod);
            this.ObjectVisibleDelegate = new ObjectVisible(ObjectVisibleMethod);
            this.TimerStatusDelegate = new TimerStatus(TimerStatusMethod);
            this.SetDisplayStatusDelegate = new SetDisplayStatus(SetDisplayStatusMethod);
        }

        #region Control Methods

        /// <summary>
        /// Exceptions thrown by Abort are ignored. IsRunning is cleared here because an aborted
        /// Work may never reach its own last line.
        /// </summary>
        public void Stop()
        {
            if (this.workerThread != null)
            {
                try
                {
                    this.workerThread.Abort();
                }
                catch (Exception ex)
                { }
                finally
                {
                    this.workerThread = null;
                }
            }
            this.IsRunning = false;
        }

        #endregion

        #region Process Commands

        private void Work()
        {
            // Locking the instance keeps two runs on the same executor from walking the command
            // list at the same time.
            lock (this)
            {
                try
                {
                    // Only Load-triggered runs with more than five commands disable the owner's
                    // events before the loop starts. With six commands this happens before the
                    // first one runs; with five or fewer, the flag is set only when a Wait command
                    // is reached.
                    if (this.commands.Count > 5 && parentControl != null && this.triggers.Contains(CommandTrigger.Load))
                    {
                        // Process wait events
                        parentControl.EventExecutionDisabled = true;
                    }

                    // Keeps the name of the last command started, so the outer catch can also
                    // report which command was running.
                    String CurrentCommand = "";

                    // The actual command execution happens here
                    try
                    {
                        foreach (IxvaraCommand cmdObj in this.commands)
                        {
                            if (cmdObj != null && cmdObj.Enabled == true)
                            {
                                // Find the command that matches the latest trigger event and dispatch execution
                                try
                                {
                                    CurrentCommand = cmdObj.Name;

                                    // A Wait command in a Load run disables the owner's events,
                                    // unless the check before the loop has already done so.
                                    if (CurrentCommand.Equals("Wait") && parentControl != null && !parentControl.EventExecutionDisabled && this.triggers.Contains(CommandTrigger.Load))
                                    {
                                        parentControl.EventExecutionDisabled = true;
                                    }

                                    // With an owner, OnValueChanged commands run only when
                                    // SpecialValueTrigger equals the control's current Value. The
                                    // continue keeps them off the trigger and hardware-button
                                    // paths even when the values differ.
                                    if (parentControl != null && cmdObj.Trigger == CommandTrigger.OnValueChanged)
                                    {
                                        if (cmdObj.SpecialValueTrigger == parentControl.Value)
                                        {
                                            ExecuteEvent(cmdObj);
                                        }
                                        continue;
                                    }

                                    // Normal dispatch
                                    if (this.triggers.Contains(cmdObj.Trigger))
                                    {
                                        ExecuteEvent(cmdObj);
                                    }
                                    // Dispatch via hardware button presses.
                                    else if (cmdObj.HardwareButtonCode != HardwareButton.None)
                                    {
                                        // This path is reached only when the command's trigger is
                                        // not in the list; each current trigger is converted to
                                        // its integer value before it is compared with the button
                                        // code.
                                        foreach (CommandTrigger ar in this.triggers)
                                        {
                                            int i = (int)ar;
                                            if (cmdObj.HardwareButtonCode.Equals(i))
                                            {
                                                ExecuteEvent(cmdObj);
                                            }
                                        }
                                    }
                                }
                                catch (ThreadAbortException tex)
                                { }
                                catch (Exception ex)
                                {
                                    // A failing command is reported only while
                                    // Program.CurrentScreen is set, and the loop then moves on to
                                    // the next command.
                                    if (parentControl != null && Program.CurrentScreen != null)
                                        parentControl.EventErrorOccurred(CurrentCommand, ex.Message);
                                }
                            }
                        } // END foreach (IxvaraCommand cmdObj in this.commands)
                    }
                    catch (ThreadAbortException ex)
                    {}
                    catch (Exception exc)
                    {
                        // This catches failures outside a single command's handling, such as the
                        // list changing during enumeration, and reports them under the last
                        // command name.
                        if (parentControl != null && Program.CurrentScreen != null)
                            parentControl.EventErrorOccurred(CurrentCommand, exc.Message);
                    }

                    // This runs after the loop even when some commands failed, because their
                    // errors were caught above.
                    FinalizeIndicatorStatusUpdate();
                }
                catch (Exception ex)
                { }
                finally
                {
                    // Process wait events
                    try
                    {
                        // Placed in finally so that a Load run resets the owner's flag even after
                        // an exception. Runs with other triggers never set the flag, so they leave
                        // it untouched.
                        if (parentControl != null && this.triggers.Contains(CommandTrigger.Load))
                        {
                            parentControl.EventExecutionDisabled = false;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }

                // Reached only when the lock block completes normally; an aborted run relies on
                // Stop to clear the flag.
                this.IsRunning = false;
            }
        }

        #endregion
    }
}
