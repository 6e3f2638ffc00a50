/*
 * Implements a page button that turns left-button presses and releases into command triggers, in
 * one of two behaviours chosen by the button mode stored in its properties. In Switch mode each
 * press toggles between Down and Normal and fires the pressed or released triggers, while the
 * release only fires the click triggers and the button-type action. In the other modes the press
 * shows Down and enables the repeat timer, and the release fires click and release triggers and
 * disables the timer. Enter and leave events replay a press or release when the left button is
 * held, and UpdateValueMethod sets the latched state from an external value and resets other
 * Switch buttons of the same group.
 */
using System.Collections.Generic;

namespace priberel.Controls.WF
{
    using SharedLibrary.Code;
    using SharedLibrary.Code.Properties;

    public class WFButton : WFControl, IButton
    {
        /// <summary>
        /// isButtonDown holds the latched state of a Switch-mode button and decides whether the
        /// next press latches or releases it; isMouseOver records whether the pointer is inside, so
        /// a non-switch release can return to the hover look instead of Normal.
        /// </summary>
        private bool isButtonDown = false, isMouseOver = false;
        public bool ShouldBeRedrawedByTimer = true;

        public WFButton(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
            // The repeat timer is created with the configured interval; the non-switch press sets
            // EnableRepeatTimer and the non-switch release clears it.
            this.CreateRepeatTimer(props.RepeatTimerInterval);
        }

        public override void OnMouseDown(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            // Only the left button does anything here; presses with other buttons change neither
            // state nor triggers.
            if (button == System.Windows.Forms.MouseButtons.Left)
            {
                if (ButtonMode == SharedLibrary.Code.Properties.ButtonMode.Switch)
                {
                    // A press on a latched switch releases it: it logs a mouse-up, fires the
                    // released triggers and returns the look to Normal, so the second press of a
                    // switch plays the role of a release.
                    if (this.isButtonDown)
                    {
                        Helper.EventLogger.Log("USER;OnMouseUp;" + this.props.Name);
                        this.MouseStatusBeforeMouseDown = ObjectStatus.Normal;
                        this.ExecuteEvents(new List<CommandTrigger>() { CommandTrigger.OnReleased, CommandTrigger.OnButtonUp });
                        this.isButtonDown = false;
                        this.Status = ObjectStatus.Normal;
                    }
                    else
                    {
                        // A press on an unlatched switch latches it Down and fires the pressed
                        // triggers; it stays Down after the mouse is released until pressed again
                        // or reset through UpdateValueMethod.
                        Helper.EventLogger.Log("USER;OnMouseDown;" + this.props.Name);
                        this.MouseStatusBeforeMouseDown = ObjectStatus.Down;
                        this.ExecuteEvents(new List<CommandTrigger>() { CommandTrigger.OnPressed, CommandTrigger.OnButtonDown });
                        this.Status = ObjectStatus.Down;
                        this.isButtonDown = true;
                    }
                }
                else
                {
                    // Momentary mode: the Down look is set and the pressed triggers fire before
                    // the repeat timer is enabled.
                    this.Status = ObjectStatus.Down;
                    this.ExecuteEvents(new List<CommandTrigger>() { CommandTrigger.OnPressed, CommandTrigger.OnButtonDown });
                    this.EnableRepeatTimer = true;
                }
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            if (button == System.Windows.Forms.MouseButtons.Left)
            {
                // Every left release fires the click triggers and the button-type action in both
                // modes; only non-switch buttons also fire the released triggers here, because a
                // switch already fired them on its second press.
                Helper.EventLogger.Log("USER;OnClick;" + this.props.Name);
                this.ExecuteEvents(new List<CommandTrigger>() { CommandTrigger.OnClicked, CommandTrigger.OnClick });
                this.ExecuteSpecialButtonEvents();

                if (ButtonMode != SharedLibrary.Code.Properties.ButtonMode.Switch)
                {
                    this.ExecuteEvents(new List<CommandTrigger>() { CommandTrigger.OnReleased, CommandTrigger.OnButtonUp });
                    // The look after release depends on the pointer: releasing inside the button
                    // shows MouseOver, releasing after the pointer left shows Normal.
                    if (this.isMouseOver)
                    {
                        this.Status = ObjectStatus.MouseOver;
                    }
                    else
                    {
                        this.Status = ObjectStatus.Normal;
                    }
                    this.EnableRepeatTimer = false;
                }
            }
        }

        /// <summary>
        /// Maps the ButtonType from the button properties to a playlist editor or playback viewer
        /// action, logging a fixed event name first; a type not listed in the switch does nothing.
        /// The cast assumes the properties are ControlPropertiesButton.
        /// </summary>
        private void ExecuteSpecialButtonEvents()
        {
            switch (((ControlPropertiesButton)this.props).ButtonType)
            {
                case ButtonType.Delete:
                    {
                        Helper.EventLogger.Log("USER;OnClick;JbDelete");
                        Program.CurrentProject.PlaylistEditor.DeleteClicked();
                    }
                    break;
                case ButtonType.Move:
                    {
                        Helper.EventLogger.Log("USER;OnClick;JbMoveShow");
                        Program.CurrentProject.PlaylistEditor.MoveClicked();
                    }
                    break;
                case ButtonType.New:
                    {
                        Helper.EventLogger.Log("USER;OnClick;JbNew");
                        Program.CurrentProject.PlaylistEditor.NewClicked();
                    }
                    break;
                case ButtonType.Duplicate:
                    {
                        Helper.EventLogger.Log("USER;OnClick;JbDuplicate");
                        Program.CurrentProject.PlaylistEditor.DuplicateClicked();
                    }
                    break;
                case ButtonType.Play:
                    {
                        Helper.EventLogger.Log("USER;OnClick;JbPlay");
                        Program.CurrentProject.PlaybackViewer.PlayClicked();
                    }
                    break;
                case ButtonType.Selsel:
                    {
                        Helper.EventLogger.Log("USER;OnClick;JbUnselectShow");
                        Program.CurrentProject.PlaylistEditor.UnselectClicked();
                    }
                    break;
                case ButtonType.Up:
                    {
                        Helper.EventLogger.Log("USER;OnClick;JbUp");
                        Program.CurrentProject.PlaylistEditor.UpClicked();
                    }
                    break;
                case ButtonType.Down:
                    {
                        Helper.EventLogger.Log("USER;OnClick;JbDown");
                        Program.CurrentProject.PlaylistEditor.DownClicked();
                    }
                    break;
            }
        }

        public override void OnMouseEnter(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            this.isMouseOver = true;
            // A latched switch keeps its Down look while hovered; switches in Normal state and all
            // non-switch buttons take the hover look.
            if (this.ButtonMode != SharedLibrary.Code.Properties.ButtonMode.Switch || this.Status == ObjectStatus.Normal)
            {
                this.Status = ObjectStatus.MouseOver;
            }
            // Entering with the left button held counts as a press, so sliding onto a button with
            // the button held triggers it.
            if (button == System.Windows.Forms.MouseButtons.Left)
            {
                this.OnMouseDown(button, p);
            }
        }

        public override void OnMouseLeave(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            this.isMouseOver = false;
            // Leaving with the left button held counts as a release, so the click triggers fire
            // even though the pointer ended outside the button.
            if (button == System.Windows.Forms.MouseButtons.Left)
            {
                this.OnMouseUp(button, p);
            }

            // The release above may have set MouseOver; this forces Normal for non-switch buttons,
            // while a switch only loses a hover look and keeps Down if latched.
            if (this.ButtonMode != SharedLibrary.Code.Properties.ButtonMode.Switch || this.Status == ObjectStatus.MouseOver)
            {
                this.Status = ObjectStatus.Normal;
            }
        }

        /// <summary>
        /// Reads and writes the mode directly in the properties object, so the mode is stored with
        /// the control's properties rather than in the button.
        /// </summary>
        public SharedLibrary.Code.Properties.ButtonMode ButtonMode
        {
            get { return ((ControlPropertiesButton)this.props).ButtonMode; }
            set { ((ControlPropertiesButton)this.props).ButtonMode = value; }
        }

        /// <summary>
        /// Applies an external value: 1 latches the button Down, any other value sets it Normal.
        /// The previous MouseStatus is captured first so the control is invalidated only when the
        /// look changes, for example 1 on a button already Down repaints nothing.
        /// </summary>
        public void UpdateValueMethod(int val)
        {
            ObjectStatus status = this.props.MouseStatus;
            if (val == 1)
            {
                this.props.MouseStatus = this.MouseStatusBeforeMouseDown = ObjectStatus.Down;

                // A button is skipped only when its Name equals this one's, so group members are
                // told apart by name. Each reset calls UpdateValueMethod(0), which never walks the
                // group again because only the value 1 does.
                if (this.props.GroupName != "")
                {
                    // Wenn Taster Teil einer Gruppe ist -> alle anderen Taster in Gruppe zurücksetzen
                    foreach (IxvaraControl cur in Program.CurrentProject.CurrentPage.IxvaraControls)
                    {
                        if (cur.Properties.Name != this.props.Name && cur.Properties.GroupName == this.props.GroupName && cur.Properties.ObjectType == ObjectType.Button)
                        {
                            // Non-switch buttons in the same group are left as they are; the cast
                            // to WFButton assumes every Button-type control on the current page is
                            // a WFButton.
                            if (((ControlPropertiesButton)cur.Properties).ButtonMode == SharedLibrary.Code.Properties.ButtonMode.Switch)
                            {
                                ((WFButton)cur).UpdateValueMethod(0);
                            }
                        }
                    }
                }
            }
            else
            {
                this.props.MouseStatus = this.MouseStatusBeforeMouseDown = ObjectStatus.Normal;
            }

            // isButtonDown follows the value so the next Switch-mode press toggles from the
            // externally set state, e.g. after a value of 1 the next press releases the button.
            this.isButtonDown = (val == 1);
            if (status != this.props.MouseStatus)
            {
                this.Invalidate();
            }
        }
    }
}
