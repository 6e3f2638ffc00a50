using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.Controls;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using Xunit;
using zalneria;

namespace Tests.MainWindow
{
    [Collection("MainWindow")]
    public class ZalneriaTests : IDisposable
    {
        readonly string root;

        public ZalneriaTests()
        {
            root = Kit.Init();
        }

        public void Dispose()
        {
            Kit.EndProject();
            Kit.Cleanup(root);
        }

        static c_localNodePort Port(c_localNode node, string name)
        {
            for (int i = 0; i < node.Count; i++)
                if (node[i].mName == name)
                    return node[i];
            throw new Exception("no port " + name);
        }

        static string Text(c_localNodePort port, int index)
        {
            List<c_localNodeValue> values = (List<c_localNodeValue>)typeof(c_localNodePort)
                .GetField("mValues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(port);
            return values[index].ValueString;
        }

        static void OnScreen(Action action)
        {
            Program.CurrentScreen.Invoke(new MethodInvoker(action));
        }

        [Fact]
        public void NodePublishesControlsAndVariablesAndWritesReachThem()
        {
            string path = Kit.WriteProject("Zal", p =>
            {
                ControlPropertiesFader fader = new ControlPropertiesFader(40, 200, 10, 10);
                fader.Id = 1;
                fader.Name = "Volume";
                fader.MinValue = 0;
                fader.MaxValue = 100;
                fader.Value = 10;
                ControlPropertiesTextfield note = new ControlPropertiesTextfield(200, 30, 60, 10);
                note.Id = 2;
                note.Name = "Note";
                note.Text = "hello";
                note.TickerMode = TickMode.Off;
                p.Pages[0].Controls.Add(fader);
                p.Pages[0].Controls.Add(note);
                SystemVariable temp = new SystemVariable();
                temp.Name = "Temp";
                temp.Value = "21";
                p.SystemVariables.Add(temp);
            });
            ProjectExecutor.ProjectPath = path;
            ProjectExecutor.Run();
            c_zalneria library = c_zalneria.getInstance();
            Assert.True(Kit.WaitFor(() => library.mNodeAnnounced && library.mLocalNode.mName == "Ixvara: Zal"));
            c_localNode node = library.mLocalNode;
            c_localNodePort faders = Port(node, "Faders");
            c_localNodePort texts = Port(node, "Textfield");
            c_localNodePort variables = Port(node, "System Variables");
            IxvaraControl volume = Program.CurrentProject.FindObjectInProject("Volume");
            IxvaraControl noteControl = Program.CurrentProject.FindObjectInProject("Note");
            SystemVariable variable = Program.CurrentProject.Properties.FindSystemVariable("Temp");

            // Published as they are ...
            Assert.Equal(10, faders.getValue(0));
            Assert.Equal("hello", Text(texts, 0));
            Assert.Equal(21, variables.getValue(0));

            // ... and as they change in the project.
            OnScreen(() => volume.Value = 42);
            Assert.Equal(42, faders.getValue(0));

            // Values written through the node reach the controls and the variable.
            OnScreen(() =>
            {
                faders.setValuesRange(0, 0, new object[] { 7 });
                texts.setValuesRange(0, 0, new object[] { "typed" });
                variables.setValuesRange(0, 0, new object[] { "30" });
            });
            Assert.Equal(7, volume.Value);
            Assert.Equal("typed", noteControl.Text);
            Assert.Equal("30", "" + variable.Value);
        }
    }
}
