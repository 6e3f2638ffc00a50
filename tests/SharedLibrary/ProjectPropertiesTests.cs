using System;
using System.Drawing;
using System.IO;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.SharedLibrary
{
    public class ProjectPropertiesTests
    {
        static ProjectProperties NewProject()
        {
            ProjectProperties project = new ProjectProperties();
            project.Name = "Lobby";
            PageProperties start = new PageProperties("Start", new Size(800, 600), 10);
            ControlPropertiesButton button = new ControlPropertiesButton(100, 40, 10, 20);
            button.Id = 1;
            start.Controls.Add(button);
            project.Pages.Add(start);
            PageProperties second = new PageProperties("Second", new Size(800, 600), 20);
            ControlPropertiesTextfield field = new ControlPropertiesTextfield(200, 30, 5, 5);
            field.Id = 7;
            field.Text = "typed";
            second.Controls.Add(field);
            project.Pages.Add(second);
            return project;
        }

        static SystemVariable Variable(string name, object value)
        {
            SystemVariable variable = new SystemVariable();
            variable.Name = name;
            variable.Value = value;
            return variable;
        }

        [Fact]
        public void SavedProjectReadsBackWhole()
        {
            ProjectProperties project = NewProject();
            project.Devices.Add(new DeviceOwnDevice("Own", null, 0));
            IxvaraTimer timer = new IxvaraTimer();
            timer.Name = "Clock";
            timer.Interval = 1000;
            project.Timers.Add(timer);
            project.SystemVariables.Add(Variable("Temp", "21"));
            MacroFunction macro = new MacroFunction();
            macro.Name = "AllOff";
            project.MacroFunctions.Add(macro);
            string path = Path.Combine(Path.GetTempPath(), "priberel-test-" + Path.GetRandomFileName() + ".ixvara");
            try
            {
                Assert.True(project.Serialize(path));
                ProjectProperties read = ProjectProperties.Deserialize(path);

                Assert.Equal("Lobby", read.Name);
                Assert.Equal(path, read.FileName);
                Assert.Equal(new[] { "Start", "Second" }, read.Pages.ConvertAll(p => p.Name).ToArray());
                Assert.Equal(new Rectangle(10, 20, 100, 40), new Rectangle(read.Pages[0].Controls[0].RealLocation, read.Pages[0].Controls[0].RealSize));
                Assert.Equal("typed", read.FindControl(7).Text);
                Assert.IsType<DeviceOwnDevice>(Assert.Single(read.Devices));
                Assert.Equal("Own", read.Devices[0].Name);
                Assert.Equal(1000, Assert.Single(read.Timers).Interval);
                Assert.Equal("21", "" + read.FindSystemVariable("temp").Value);
                Assert.NotNull(read.FindMacroFunction("AllOff"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ParseStringFillsPlaceholders()
        {
            ProjectProperties project = NewProject();
            project.SystemVariables.Add(Variable("Room", "%Floor%-12"));
            project.SystemVariables.Add(Variable("Floor", "3"));

            // a variable's value may itself name a variable
            Assert.Equal("Room 3-12", project.ParseString("Room %Room%"));
            Assert.Equal("%Unknown%", project.ParseString("%Unknown%"));
            Assert.Null(project.ParseString(null));
            // %Value% is the text of a text field, the value of other controls
            Assert.Equal("got typed", project.ParseString("got %Value%", project.FindControl(7)));
            project.FindControl(1).Value = 42;
            Assert.Equal("got 42", project.ParseString("got %Value%", project.FindControl(1)));
        }

        [Fact]
        public void FindSystemVariableIgnoresCaseAndTakesNumbers()
        {
            ProjectProperties project = NewProject();
            project.SystemVariables.Add(Variable("Level", "5"));

            Assert.Same(project.SystemVariables[0], project.FindSystemVariable("%LEVEL%"));
            Assert.Equal("17", "" + project.FindSystemVariable("17").Value);
            Assert.Null(project.FindSystemVariable("Missing"));
            Assert.Null(project.FindSystemVariable(""));
        }

        [Fact]
        public void ControlIdsAreUniqueAndFound()
        {
            ProjectProperties project = NewProject();

            Assert.Equal(1, project.FindControl(1).Id);
            Assert.Null(project.FindControl(99));
            // the next id lies above every id in use, even when the counter lags behind
            Assert.Equal(8, project.CreateUniqueId());
            Assert.Equal(9, project.CreateUniqueId());
        }

        [Fact]
        public void DeviceCatalogueHandsOutCopiesOfItsCommands()
        {
            DeviceOwnDevice device = new DeviceOwnDevice("Own", null, 0);

            IxvaraCommand connect = device.CreateCommand("ControlServerConnect");
            Assert.Equal(new byte[] { 216, 0 }, connect.Values.ToArray());
            Assert.Equal(new[] { "IP", "Port" }, connect.Parameters.ConvertAll(p => p.Label).ToArray());
            Assert.Equal("127.0.0.1", connect.Parameters[0].Value);

            connect.Parameters[0].Value = "10.0.0.5";
            Assert.Equal("127.0.0.1", device.CreateCommand("ControlServerConnect").Parameters[0].Value);
            Assert.Null(device.CreateCommand("NoSuchCommand"));
        }

        [Fact]
        public void DriverFunctionThatFailsToConvertIsReported()
        {
            // A pause with no closing bracket in the second function.
            string driver = Path.Combine(Path.GetTempPath(), "amp" + Guid.NewGuid().ToString("N") + ".ptd");
            File.WriteAllText(driver, "[Driver]\r\nName=Amp\r\n[On]\r\nSend=\"ON\"\r\n[Wait]\r\nSend=\"A\"#pause(500\r\n");
            try
            {
                DeviceUserDevice device = new DeviceUserDevice("Amp", null, 0);
                device.DriverFilename = driver;
                Assert.Contains("Wait", Assert.ThrowsAny<Exception>(() => device.Commands).Message);
            }
            finally
            {
                File.Delete(driver);
            }
        }
    }
}
