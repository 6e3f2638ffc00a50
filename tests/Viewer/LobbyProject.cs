using System.Drawing;
using priberel.AppCode;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using static Tests.Viewer.ViewerSession;

namespace Tests.Viewer
{
    /// <summary>
    /// The project most viewer tests play: four pages and every kind of control, with the
    /// commands a designer would give them. Started once for the class and closed after it.
    /// </summary>
    public class LobbyProject : System.IDisposable
    {
        public const int Jump = 1, Toggle = 2, Toggle2 = 3, FaderA = 4, FaderB = 5, Label = 6, Field = 7,
            Lamp = 8, Bar = 9, Chart = 10, Keys = 11, Texts = 12, Bound = 13, Hide = 14;

        public readonly WFProject Project;

        public LobbyProject()
        {
            Program_Reset();
            ProjectProperties project = NewProject("Lobby",
                Page("Start",
                    Button(Jump, 10, 10, ButtonMode.Push,
                        On(CommandTrigger.OnButtonDown, Assign("Pressed", "yes")),
                        ViewerSession.Command(CommandTrigger.OnClick, new byte[] { ControlCommands.CONTROL_PAGE }, "1")),
                    Button(Toggle, 120, 10, ButtonMode.Switch,
                        On(CommandTrigger.OnButtonDown, Assign("Switch", "on")),
                        On(CommandTrigger.OnButtonUp, Assign("Switch", "off")),
                        OnWings(CommandTrigger.OnClick, DigitalCommand.SWITCH_GROUP_VALUE, 0, 5, 9),
                        Link("SwitchLink", 5)),
                    Button(Toggle2, 230, 10, ButtonMode.Switch, Link("SwitchLink", 5)),
                    Fader(FaderA, 10,
                        OnWings(CommandTrigger.OnChange, DigitalCommand.FADE_SET_GROUP_VALUE, 0, 3, 0, 0),
                        On(CommandTrigger.OnChange, Assign("Level", "%Value%")),
                        Link("FaderLink", 3)),
                    Fader(FaderB, 60, Link("FaderLink", 3)),
                    Control(new ControlPropertiesLabel(200, 30, 120, 70), Label),
                    Control(new ControlPropertiesTextfield(200, 30, 120, 110), Field),
                    Control(new ControlPropertiesIndicator(40, 40, 330, 70), Lamp,
                        On(CommandTrigger.OnIndicatorOn, Assign("Lamp", "on"))),
                    Control(new ControlPropertiesStatusbar(200, 20, 380, 70), Bar),
                    Control(new ControlPropertiesChart(200, 100, 380, 100), Chart),
                    Keyboard(),
                    Button(Texts, 230, 240, ButtonMode.Push,
                        SetText(Label, "Floor %Floor%"),
                        SetText(Field, "Room %Floor%-%Wing%"),
                        ViewerSession.Command(CommandTrigger.OnClick, new byte[] { ControlCommands.CONTROL_SET_OBJECT, ControlCommands.SET_OBJECT_INDICATOR_STATUS }, Lamp, "on"),
                        ViewerSession.Command(CommandTrigger.OnClick, new byte[] { ControlCommands.CONTROL_SET_OBJECT, ControlCommands.SET_OBJECT_VALUE_0_100 }, Bar, 40),
                        ViewerSession.Command(CommandTrigger.OnClick, new byte[] { ControlCommands.CONTROL_SET_OBJECT, ControlCommands.SET_OBJECT_VALUE_0_100 }, Chart, 7)),
                    BoundLabel(),
                    Button(Hide, 340, 240, ButtonMode.Push, On(CommandTrigger.OnClick, Assign("Show", "0")))),
                Page("Second"),
                Page("Secret"));
            project.Pages[2].Password = "1234";
            project.StartPageIndex = 7;
            project.Devices.Add(new DeviceWingsPlatinum("Wings", null, 0));
            foreach (string name in new[] { "Floor=3", "Wing=B", "Show=1", "Pressed=", "Switch=", "Level=", "Lamp=", "Loaded=" })
            {
                SystemVariable variable = new SystemVariable();
                variable.Name = name.Split('=')[0];
                variable.Value = name.Split('=')[1];
                project.SystemVariables.Add(variable);
            }
            IxvaraCommand key = ViewerSession.Command(CommandTrigger.OnClick, new byte[] { ControlCommands.CONTROL_PAGE }, "0");
            key.HardwareButtonCode = 'p';
            project.HardwareCommands.Add(key);
            project.OnLoadCommands.Add(On(CommandTrigger.OnLoad, Assign("Loaded", "yes")));
            Project = Start(project);
            // The on-load commands run last of the start, after connections and linkages.
            WaitUntil(() => Variable("Loaded") == "yes");
        }

        static void Program_Reset()
        {
            priberel.Program.License = null;
            priberel.Program.InDebugMode = false;
        }

        public string Variable(string name)
        {
            return "" + Project.Properties.FindSystemVariable(name).Value;
        }

        public priberel.Controls.WF.WFControl Find(int id)
        {
            return (priberel.Controls.WF.WFControl)Project.FindObjectInProject(id, false);
        }

        static IxvaraCommand Assign(string variable, string value)
        {
            return ViewerSession.Command(CommandTrigger.OnClick, new byte[] { ControlCommands.CONTROL_VARIABLE, ControlCommands.VARIABLE_ASSIGN }, variable, value, false);
        }

        static IxvaraCommand On(CommandTrigger trigger, IxvaraCommand command)
        {
            command.Trigger = trigger;
            return command;
        }

        static IxvaraCommand SetText(int id, string text)
        {
            return ViewerSession.Command(CommandTrigger.OnClick, new byte[] { ControlCommands.CONTROL_SET_OBJECT, ControlCommands.SET_OBJECT_TEXT }, id, text, false);
        }

        /// <summary>
        /// A command to the Wings Platinum show control on connection 1.
        /// </summary>
        static IxvaraCommand OnWings(CommandTrigger trigger, params byte[] values)
        {
            IxvaraCommand command = ViewerSession.Command(trigger, values);
            command.ConnectionIndex = 1;
            return command;
        }

        /// <summary>
        /// Marks the control as one of a linked group; the marker itself does not run.
        /// </summary>
        static IxvaraCommand Link(string name, int group)
        {
            IxvaraCommand command = ViewerSession.Command(CommandTrigger.OnClick, new byte[0], "" + group);
            command.Name = name;
            command.Enabled = false;
            return command;
        }

        static ControlProperties Control(ControlProperties control, int id, params IxvaraCommand[] commands)
        {
            control.Id = id;
            control.Name = "C" + id;
            control.Text = "C" + id;
            control.Commands.AddRange(commands);
            return control;
        }

        static ControlProperties Button(int id, int x, int y, ButtonMode mode, params IxvaraCommand[] commands)
        {
            ControlPropertiesButton button = new ControlPropertiesButton(100, 40, x, y);
            button.ButtonMode = mode;
            return Control(button, id, commands);
        }

        static ControlProperties Fader(int id, int x, params IxvaraCommand[] commands)
        {
            ControlPropertiesFader fader = new ControlPropertiesFader(40, 160, x, 70);
            fader.MinValue = 0;
            fader.MaxValue = 100;
            return Control(fader, id, commands);
        }

        static ControlProperties Keyboard()
        {
            ControlPropertiesKeyboard keyboard = new ControlPropertiesKeyboard(90, 60, 120, 150);
            keyboard.Keys = "abcdef";
            keyboard.ButtonCountHoriz = 3;
            keyboard.ButtonCountVert = 2;
            IxvaraCommand type = SetText(Field, "");
            type.Name = "SetTextfieldText";
            type.Parameters[2].Value = true;
            return Control(keyboard, Keys, type);
        }

        static ControlProperties BoundLabel()
        {
            ControlPropertiesLabel label = new ControlPropertiesLabel(100, 30, 10, 300);
            label.VisibilityConditionValue1 = "Show";
            label.VisibilityConditionOperator = IfClauseType.Equal;
            label.VisibilityConditionValue2 = "1";
            return Control(label, Bound);
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
