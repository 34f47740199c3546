/*
 * Checks the camera window as the user meets it: opening and closing a camera from the tree, its
 * feature entries and their editors, the serial command window, saving a configuration file,
 * starting acquisition on open, and camera messages. Entries and OpenEditor are the shared way
 * into an editor, and CameraRulesTests and FeatureEditorTests use them too; Type feeds the serial
 * window. Each test owns a fresh Program. Failures of the camera system are produced by creating a
 * second system holder through EntryPoint and opening or releasing things behind the program's
 * back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BGAPI;
using bgapiViewer;
using bgapiViewer.Extended_API_controls;
using Xunit;

namespace CLConfigTool.Tests
{
    /// <summary>The camera window: its entries, their editors, the serial window, the configuration file.</summary>
    public class CameraWindowTests
    {
        /// <summary>
        /// Keys each entry of the feature panel by the text of its button, which is the feature's
        /// name; two entries with the same text would make ToDictionary throw ArgumentException.
        /// </summary>
        internal static Dictionary<string, PropControl> Entries(CameraForm form)
        {
            return Ui.Get<PropPanel>(form, "featurePanel1").Controls.OfType<PropControl>()
                .ToDictionary(c => Ui.Get<Button>(c, "button1").Text);
        }

        /// <summary>Clicks the entry and returns the editor it opens.</summary>
        internal static T OpenEditor<T>(CameraForm form, string entry) where T : PropStateControl
        {
            PropControl pc = Entries(form)[entry];
            // The click toggles, so on an entry whose editor is already open it closes the editor,
            // PropStateControlRef becomes null and the cast gives null; call this once per entry.
            Ui.Click(pc, "button1_Click");
            return (T)pc.PropStateControlRef;
        }

        [Fact]
        public void DoubleClick_OpensTheWindowWithAnEntryPerFeature_AndClosesIt()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                // The title is the camera's model followed by its serial in parentheses; the
                // node's image index is 1 while the camera is open and 0 when it is closed.
                Assert.Equal("CL-Sim 1280C(SIM00001)", form.Text);
                Assert.Equal(1, p.Node(0).ImageIndex);
                Dictionary<string, PropControl> colour = Entries(form);
                Assert.Equal(BPropState.ENABLED, colour["Exposure"].getPropState());
                Assert.Equal(BPropState.DISABLED, colour["Trigger"].getPropState());
                Assert.Equal(BPropState.LOCKED, colour["Gain"].getPropState());   // auto gain is on

                // The second node is a mono camera; the Except lists the entries only the colour
                // camera has, sorted so that the comparison does not depend on panel order.
                CameraForm mono = p.Open(1);
                Dictionary<string, PropControl> monoEntries = Entries(mono);
                Assert.Equal(BPropState.NOTSUPPORTED, monoEntries["WhiteBalance"].getPropState());
                Assert.Equal(new[] { "HeartBeatTimeout", "IPConfiguration", "Multicast", "PacketDelay", "PacketSize", "SystemCommand", "Transmission Delay" },
                    colour.Keys.Except(monoEntries.Keys).OrderBy(k => k).ToArray());

                // A second double-click on an open node closes it: the form is disposed and the
                // node drops both its form and its camera.
                p.DoubleClick(0);
                Assert.True(form.IsDisposed);
                Assert.Null(p.Node(0).camForm);
                Assert.Null(p.Node(0).myCamera);
                Assert.Equal(0, p.Node(0).ImageIndex);
            }
        }

        [Fact]
        public void EnterOnTheSelectedCamera_OpensIt_AndSpaceClosesIt()
        {
            using (Program p = new Program())
            {
                // The key handler acts on the selected node, so the node is selected before each
                // key press.
                p.Main.treeView1.SelectedNode = p.Node(1);
                Ui.Call(p.Main, "treeView1_KeyDown", p.Main.treeView1, new KeyEventArgs(Keys.Return));
                Assert.Equal("CL-Sim 1280M(SIM00002)", p.Node(1).camForm.Text);

                p.Main.treeView1.SelectedNode = p.Node(1);
                Ui.Call(p.Main, "treeView1_KeyDown", p.Main.treeView1, new KeyEventArgs(Keys.Space));
                Assert.Null(p.Node(1).camForm);
                Assert.Null(p.Node(1).myCamera);
            }
        }

        [Fact]
        public void DoubleClick_LeavesTheNodeClosed_WhenTheCameraCanNotBeCreatedOrOpened()
        {
            using (Program p = new Program())
            {
                // Another holder of the same system opens camera 0 first: the program's open fails.
                BGAPI.System system = null;
                EntryPoint.createSystem(0, ref system);
                Camera other = null;
                system.createCamera(0, ref other);
                // The other holder opens camera 0 first, so the program's own open is refused with
                // NOTAVAILABLE (-3), and the status box logs it.
                other.open();
                // Ui.Answering takes the message box the failure raises, so the test does not
                // block on it.
                Ui.Answering(() => p.DoubleClick(0));
                Assert.Contains("open camera 0 failed with -3.", p.Main.StatusBox.Text);
                Assert.Equal(0, p.Node(0).ImageIndex);
                Assert.Null(p.Node(0).camForm);
                Assert.Null(p.Node(0).myCamera);

                // Releasing the other holder's camera frees camera 0, so the next double-click
                // opens it and the one after closes it again.
                system.releaseCamera(ref other);
                p.DoubleClick(0);
                Assert.NotNull(p.Node(0).camForm);
                p.DoubleClick(0);

                // The system is released elsewhere: createCamera fails, and each double-click tries again.
                system.release();
                Ui.Answering(() => p.DoubleClick(0));
                Ui.Answering(() => p.DoubleClick(0));
                // NOTOPEN (-6) once per attempt: two logged lines show that each double-click
                // called createCamera again instead of keeping a failed state.
                Assert.Equal(2, p.StatusLineCount("create camera 0 failed with -6."));
                Assert.Equal(0, p.Node(0).ImageIndex);
            }
        }

        [Fact]
        public void DoubleClick_KeepsTheCamera_WhenItsReleaseFails_AndTriesAgainNextTime()
        {
            using (Program p = new Program())
            {
                p.Open(0);
                BGAPI.System system = null;
                EntryPoint.createSystem(0, ref system);
                system.release();   // released elsewhere: the camera object no longer reaches the camera

                // Closing tries to release the camera; that release fails with INVALIDPARAMETER
                // (-5), so the node keeps its open icon and its MyCamera.
                Ui.Answering(() => p.DoubleClick(0));
                Assert.Equal(1, p.Node(0).ImageIndex);
                Assert.NotNull(p.Node(0).myCamera);
                // The second double-click is again a close attempt, not an open, as the two logged
                // release failures show.
                Ui.Answering(() => p.DoubleClick(0));
                Assert.Equal(2, p.StatusLineCount("release camera 0 failed with -5."));
            }
        }

        [Fact]
        public void ClickingAnEntry_OpensItsEditorBelowIt_AndClickingAgainClosesIt()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                PropControl exposure = Entries(form)["Exposure"];
                PropControl next = Entries(form)["Flash"];
                // Size and position are taken before any editor opens, so the test can check that
                // closing restores them exactly.
                int height = exposure.Height, nextTop = next.Top;

                Ui.Click(exposure, "button1_Click");
                Assert.IsType<ExposureControl>(exposure.PropStateControlRef);
                // The open editor sits inside its entry, which grows, and the entries below it
                // move down.
                Assert.True(exposure.Height > height);
                Assert.True(next.Top > nextTop);

                Ui.Click(exposure, "button1_Click");
                Assert.Null(exposure.PropStateControlRef);
                Assert.Equal(height, exposure.Height);
                Assert.Equal(nextTop, next.Top);
            }
        }

        [Fact]
        public void ExposureEditor_WritesTheValue_AndRefusesOneOutOfRange()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                ExposureControl editor = OpenEditor<ExposureControl>(form, "Exposure");
                TextBox box = Ui.Get<TextBox>(editor, "textBox1");
                // The editor opens showing the camera's current exposure of 20000.
                Assert.Equal("20000", box.Text);

                box.Text = "12345";
                // Only Return writes the typed text to the camera.
                Ui.Call(editor, "textBox1_KeyDown", box, new KeyEventArgs(Keys.Return));
                Assert.Equal(12345, FeatureEditorTests.Current(p.Node(0).myCamera.getExposure));

                // 5 lies below the exposure range, so setExposure returns OUTOFRANGE (-4); the
                // camera keeps 12345 and the box is set back to it.
                box.Text = "5";
                Assert.Equal(new[] { "Function setExposure retunred with error -4" },
                    Ui.Answering(() => Ui.Call(editor, "textBox1_KeyDown", box, new KeyEventArgs(Keys.Return))));
                Assert.Equal(12345, FeatureEditorTests.Current(p.Node(0).myCamera.getExposure));
                Assert.Equal("12345", box.Text);
            }
        }

        /// <summary>Types a line into the serial window and presses Enter.</summary>
        internal static void Type(CameraForm form, string command)
        {
            TextBox serial = Ui.Get<TextBox>(form, "textBox1");
            // The command is appended after the existing output with a line break, as typing at
            // the end of the window leaves it, and only then is KeyUp with Return raised.
            serial.Text += command + Environment.NewLine;
            Ui.Call(form, "textBox1_KeyUp", serial, new KeyEventArgs(Keys.Return));
        }

        [Fact]
        public void SerialWindow_ShowsTheCamerasAnswer_OrTheErrorOfAnUnknownCommand()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                Type(form, "set Exposure 777");
                Type(form, "get Exposure");
                Type(form, "reboot now");

                string[] lines = Ui.Get<TextBox>(form, "textBox1").Lines;
                // Only the last seven lines are compared: each command echoed after ">", then the
                // camera's answer, and a fresh ">" prompt at the end; an unknown command gives
                // UNKNOWNCOMMAND (-7).
                Assert.Equal(new[] { ">set Exposure 777", "OK", ">get Exposure", "Exposure = 777", ">reboot now", "Command failed with error -7", ">" },
                    lines.Skip(lines.Length - 7).ToArray());
                // A set through the serial window reaches the camera itself.
                Assert.Equal(777, FeatureEditorTests.Current(p.Node(0).myCamera.getExposure));
            }
        }

        [Fact]
        public void SerialWindow_ClearedByTheUser_TakesTheNextCommand()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                TextBox serial = Ui.Get<TextBox>(form, "textBox1");
                // Clearing also removes the prompt, so the command is typed with its own ">" as a
                // user would retype it.
                serial.Text = "";
                Type(form, ">get Exposure");
                Assert.Contains("Exposure = 20000", serial.Lines);
            }
        }

        [Fact]
        public void SaveConfigurationFile_WritesTheCamerasCurrentValues()
        {
            // A fresh name in the temporary folder, so the save writes to a path no earlier run
            // used.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                p.Node(0).myCamera.setExposure(4321);

                // The second argument handles the save dialog: it finds the file-name combo by the
                // proposed name (the window title plus ".xml"), puts the temporary path there and
                // presses Save.
                Ui.Answering(() => Ui.Click(form, "menuItem19_Click"), dialog =>
                {
                    dialog.Controls.OfType<ComboBox>().First(c => c.Text == form.Text + ".xml").Text = file;
                    Ui.Button(dialog, "Save").PerformClick();
                });
            }

            // The file is read only after the using block has disposed the program.
            System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
            xml.Load(file);
            Assert.Equal("SIM00001", xml.DocumentElement.GetAttribute("serial"));
            // The root element carries the serial and each Feature element its name and value; the
            // saved value is the 4321 set just before saving, not the factory 20000.
            Assert.Equal("4321", xml.SelectSingleNode("/CameraConfiguration/Feature[@name='Exposure']/@value").Value);
        }

        [Fact]
        public void StartOption_StartsAcquisitionWhenTheWindowOpens_AndClosingStopsIt()
        {
            using (Program p = new Program())
            {
                // The option sits in the main window's camera option panel and takes effect when a
                // camera window opens.
                CheckBox option = Ui.Get<CheckBox>(p.Main.CameraOptionPanel, "checkBox_startacquisition");
                option.Checked = true;
                p.DoubleClick(0);
                Assert.True(p.Node(0).myCamera.mbIsRunning);
                // While acquiring, switching to the factory user set is refused with LOCKED (-58).
                Assert.Equal((int)BGAPI_RetCode.LOCKED, p.Node(0).myCamera.setUserSet(BGAPI_UserSet.BGAPI_USERSET_FACTORYSETTINGS));

                // This double-click closes the window; the option is cleared before the next open
                // so that the reopened camera does not start again.
                p.DoubleClick(0);
                option.Checked = false;
                p.DoubleClick(0);
                Assert.False(p.Node(0).myCamera.mbIsRunning);
                Assert.Equal((int)BGAPI_RetCode.SUCCESS, p.Node(0).myCamera.setUserSet(BGAPI_UserSet.BGAPI_USERSET_FACTORYSETTINGS));
            }
        }

        [Fact]
        public void CameraMessages_ReachTheMessageWindow()
        {
            using (Program p = new Program())
            {
                p.Open(0);
                MyCamera camera = p.Node(0).myCamera;
                // Only the trigger message is switched on, so no exposure start message may
                // appear.
                camera.setMessage(BGAPI_MessageId.BGAPI_MESSAGEID_TRIGGER, BGAPI_MessageState.BGAPI_MESSAGESTATE_ON);
                camera.setTrigger(true);
                camera.doTrigger();

                // A message line holds the message id, the window title and the camera's text.
                Assert.Contains("BGAPI_MESSAGEID_TRIGGER: CL-Sim 1280C(SIM00001): trigger from BGAPI_TRIGGERSOURCE_SOFTWARE",
                    Ui.Get<TextBox>(p.Main.MessageOutputWindow, "textBox_messages").Text);
                Assert.DoesNotContain("EXPOSURESTART", Ui.Get<TextBox>(p.Main.MessageOutputWindow, "textBox_messages").Text);
                // The camera's settings outlast its window, so the trigger and message settings
                // changed here are reset for tests that open it later.
                camera.doFactorySettings();
            }
        }
    }
}
