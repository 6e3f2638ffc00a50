/*
 * On-screen keyboard control that turns a mouse release point into a grid cell. It finds the
 * matching key in the Keys string and writes that key into the click commands before they run.
 */
using System.Windows.Forms;
using System.Drawing;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using priberel.Helper;

namespace priberel.Controls.WF
{
    public class WFKeyboard : WFControl, IKeyboard
    {
        public WFKeyboard(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }

        public override void OnMouseUp(MouseButtons button, Point p)
        {
            Status = ObjectStatus.Normal;
            EnableRepeatTimer = false;

            int my = 0;
            int mx = 0;
            ControlPropertiesKeyboard prop = (ControlPropertiesKeyboard)props;
            Point tmpPoint = new Point(0,0);

            // Steps right one button width at a time, and after the decrement mx is the zero-based
            // column: with width 50, X=120 counts 3 steps and gives column 2, while X=100 gives
            // column 1.
            while(tmpPoint.X < p.X)
            {
                tmpPoint = new Point(tmpPoint.X + prop.ButtonSizeNorm.Width, tmpPoint.Y); 
                mx++;
            }
            while(tmpPoint.Y < p.Y)
            {
                tmpPoint = new Point(tmpPoint.X, tmpPoint.Y + prop.ButtonSizeNorm.Height);
                my++;
            }
            mx--;my--;

            // One-based key number counted row by row: with 10 buttons per row, row 1 column 2
            // gives 13.
            int buttonIndex = (my * prop.ButtonCountHoriz) + mx + 1;

            int tmpIndex = 0;
            bool keyPart = false;
            string tmpKeyName = "";
            string ret = "";
            // Each plain character is one key and each {NAME} group is one key, so for Keys
            // ab{ENTER}c key 3 returns {ENTER} and key 4 returns c. If the number lies beyond the
            // last key, ret stays empty.
            for (int i = 0; i < prop.Keys.Length; i++)
            {
                if (keyPart && prop.Keys[i] != '}')
                {
                    tmpKeyName += prop.Keys[i];
                }
                else if (prop.Keys[i] == '{')
                {
                    keyPart = true;
                    tmpKeyName = "";
                }
                else if (prop.Keys[i] == '}')
                {
                    keyPart = false;
                    tmpIndex++;
                }
                else
                {
                    tmpIndex++;
                    tmpKeyName = "";
                }

                if (tmpIndex == buttonIndex)
                {
                    if (tmpKeyName != "")
                    {
                        ret = "{" + tmpKeyName + "}";
                    }
                    else
                    {
                        ret = prop.Keys[i].ToString();
                    }
                    break;
                }
            }

            // The key goes into parameter 1 of these commands before ExecuteEvents, so they run
            // with the pressed key.
            foreach (IxvaraCommand cmd in Properties.Commands)
            {
                if (cmd.Name == "SetTextfieldText" || cmd.Name == "SetButtonText" || cmd.Name == "AssignSystemVariable")
                {
                    cmd.Parameters[1].Value = ret;
                }
            }
            EventLogger.Log("CONTROL;OnClick;" + props.Name+";"+ret);
            ExecuteEvents(new System.Collections.Generic.List<CommandTrigger>() { CommandTrigger.CLICK, CommandTrigger.OnClick });
        }
    }


}
