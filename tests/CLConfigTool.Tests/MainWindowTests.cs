/*
 * These tests drive the main window the way a user does: through Program, which builds Form1 and
 * lists the simulated cameras, and through Ui, which calls handlers by name and answers modal
 * dialogs. Most tests wrap Program in using, so Dispose deinitializes the window and resets each
 * simulated camera to its defaults. The trace tests all follow one order: open System > Options,
 * choose trace support and settings on the Trace tab, open and close a camera, turn trace support
 * OFF again, then read the trace file or the message window. The serial folder tests first point
 * the per-user settings at a new empty folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using bgapiViewer;
using Xunit;

namespace CLConfigTool.Tests
{
    /// <summary>The main window: start, rescan, serial folder, options with trace, info, message window.</summary>
    public class MainWindowTests
    {
        static string[] TreeTexts(Form1 main)
        {
            // Only the top-level nodes, in tree order, so the assertions check the camera names
            // and their order.
            return main.treeView1.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void Start_ListsBothCameras_AndRescanRebuildsTheTree()
        {
            using (Program p = new Program())
            {
                string[] cameras = { "CL-Sim 1280C(SIM00001)", "CL-Sim 1280M(SIM00002)" };
                Assert.Equal(cameras, TreeTexts(p.Main));
                Assert.Contains("2 camera(s) found.", p.Main.StatusBox.Text);

                Ui.Click(p.Main, "menuItemSystemRescan_Click");

                Assert.Equal(cameras, TreeTexts(p.Main));
                // StatusLineCount matches whole lines, so a count of 2 means the rescan added a
                // second status line, while the tree above still holds just two cameras.
                Assert.Equal(2, p.StatusLineCount("2 camera(s) found."));
            }
        }

        [Fact]
        public void Exit_ClosesTheCameraWindows_AndReleasesCamerasAndSystem()
        {
            // No using here: Exit does the release itself, and the camera object is kept so it can
            // be asked afterwards.
            Program p = new Program();
            CameraForm form = p.Open(0);
            MyCamera camera = p.Node(0).myCamera;

            Ui.Click(p.Main, "menuItemBeenden_Click");
            Application.DoEvents();   // takes up the quit message Exit leaves for a running message loop

            Assert.True(form.IsDisposed);
            Assert.Empty(p.Main.treeView1.Nodes);
            // open() on the old camera object answering NOTOPEN means Exit released it.
            Assert.Equal((int)BGAPI.BGAPI_RetCode.NOTOPEN, camera.open());
            BGAPI.System system = null;
            // Creating system 0 again must succeed after Exit; it is released straight away so
            // later tests can create it too.
            Assert.Equal((int)BGAPI.BGAPI_RetCode.SUCCESS, BGAPI.EntryPoint.createSystem(0, ref system));
            system.release();
        }

        [Fact]
        public void Options_ShowSystemCamerasAndTraceTabs_WithTheSystem()
        {
            using (Program p = new Program())
            {
                Ui.Click(p.Main, "menuItem7_Click");
                // The click returns without a dialog being answered, so the options window is not
                // modal; it is kept in mOptions and put away with Hide.
                BGAPIOptionen options = Ui.Get<BGAPIOptionen>(p.Main, "mOptions");
                TabControl tabs = Ui.Get<TabControl>(options, "tabControl1");

                Assert.Equal(new[] { "System", "Cameras", "Trace" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
                Assert.Equal(new object[] { "BGAPICameraLink (CustomInterfaceDevice)" },
                    Ui.Get<ListBox>(tabs.TabPages[0], "listBox_systems").Items.Cast<object>().ToArray());
                options.Hide();
            }
        }

        [Fact]
        public void Info_OpensTheInfoDialog()
        {
            using (Program p = new Program())
            {
                // Nothing answers the dialog, so Ui.Answering closes it with Cancel and returns
                // its title.
                Assert.Equal(new[] { "Info" }, Ui.Answering(() => Ui.Click(p.Main, "menuItem6_Click")));
            }
        }

        /// <summary>Points the per-user settings at an empty folder for the test.</summary>
        static string EmptySettings()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call yields a new folder
            // and no test sees settings another test stored.
            string dir = Path.Combine(Path.GetTempPath(), "clconfig-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The variable stays set for the rest of the process, so each settings test calls this
            // before it reads anything.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            return dir;
        }

        [Fact]
        public void SerialFolder_CancelledChoiceStoresNothing()
        {
            EmptySettings();
            Assert.Null(new SerialFolder().GetSerialFolder);

            // Starting at true makes the assertion prove that SelectSerialFolder returned false,
            // not that the lambda never ran.
            bool chosen = true;
            Ui.Answering(() => chosen = new SerialFolder().SelectSerialFolder(), dialog => Ui.Button(dialog, "Cancel").PerformClick());

            Assert.False(chosen);
            // A new instance reads the stored settings again, so a null here means the cancelled
            // choice wrote nothing.
            Assert.Null(new SerialFolder().GetSerialFolder);
        }

        [Fact]
        public void SerialFolder_ChosenFolderIsKeptForTheNextStart()
        {
            EmptySettings();

            // Application > Select Serial Path...: the user picks the personal folder.
            using (Program p = new Program())
                Ui.Answering(() => Ui.Click(p.Main, "menuItem9_Click"), dialog =>
                {
                    TreeView folders = dialog.Controls.OfType<TreeView>().First();
                    // The special folders sit under the first root node and show up only once it
                    // is expanded.
                    folders.Nodes[0].Expand();
                    folders.SelectedNode = folders.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
                    Ui.Button(dialog, "OK").PerformClick();
                });

            // A new SerialFolder stands for the next start: it has to read the path of the chosen
            // folder back from the settings.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), new SerialFolder().GetSerialFolder);
        }

        /// <summary>System > Options, Trace tab: GLOBAL support, the system panel enabled.</summary>
        static TracePanel EnableSystemTrace(Program p)
        {
            Ui.Click(p.Main, "menuItem7_Click");
            // Tab index 2 is Trace, after System and Cameras, as the Options test checks.
            TracePanelContainer trace = (TracePanelContainer)Ui.Get<TabControl>(Ui.Get<BGAPIOptionen>(p.Main, "mOptions"), "tabControl1").TabPages[2];
            Ui.Get<ComboBox>(trace, "comboBox_tracesupport").SelectedItem = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL;
            TracePanel panel = (TracePanel)Ui.Get<TabControl>(trace, "tabControl1").TabPages[0];
            // With GLOBAL support chosen, the first trace page becomes the system page; with the
            // default support it is "Global trace settings".
            Assert.Equal("System trace settings", panel.Text);
            Ui.Get<CheckBox>(panel, "checkBox_enable").Checked = true;
            return panel;
        }

        /// <summary>Trace support OFF again, the dialog closed.</summary>
        static void DisableTrace(Program p)
        {
            BGAPIOptionen options = Ui.Get<BGAPIOptionen>(p.Main, "mOptions");
            TabPage trace = Ui.Get<TabControl>(options, "tabControl1").TabPages[2];
            // Turning support OFF stops tracing for the later tests; Hide keeps the dialog in
            // mOptions instead of closing it.
            Ui.Get<ComboBox>(trace, "comboBox_tracesupport").SelectedItem = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF;
            options.Hide();
        }

        [Fact]
        public void TraceOff_KeepsTheFileNameTheUserEntered_WhenACameraOpens()
        {
            using (Program p = new Program())
            {
                Ui.Click(p.Main, "menuItem7_Click");
                BGAPIOptionen options = Ui.Get<BGAPIOptionen>(p.Main, "mOptions");
                TabPage trace = Ui.Get<TabControl>(options, "tabControl1").TabPages[2];
                TracePanel panel = (TracePanel)Ui.Get<TabControl>(trace, "tabControl1").TabPages[0];
                Assert.Equal("Global trace settings", panel.Text);
                panel.TraceFileName = "my_trace.log";

                // Opening the camera rebuilds the trace pages, and the file name typed into the
                // panel must survive that rebuild.
                p.DoubleClick(0);   // brings the trace pages up to date

                Assert.Equal("my_trace.log", panel.TraceFileName);
                options.Hide();
            }
        }

        [Fact]
        public void TraceToFile_FillsTheFileWithTheCallsOfTheCameraOpenedNext()
        {
            // GetTempFileName creates the empty file, so the trace writes into a file that already
            // exists.
            string file = Path.GetTempFileName();
            using (Program p = new Program())
            {
                TracePanel panel = EnableSystemTrace(p);
                panel.TraceFileName = file;
                Ui.Click(panel, "button_set_Click");

                // Opening a camera while the dialog is open brings the trace pages up to date.
                p.DoubleClick(0);
                // The first double-click opens the camera and the second closes it, so the trace
                // holds both getDeviceInformation from the open and releaseCamera from the close.
                p.DoubleClick(0);
                DisableTrace(p);
            }

            // Read only after Dispose, once the program is released and trace support is OFF.
            string lines = File.ReadAllText(file);
            Assert.Contains("BGAPI Camera CL-Sim 1280C(SIM00001): getDeviceInformation returns 1" + Environment.NewLine, lines);
            Assert.Contains("BGAPI System 0: releaseCamera returns 1" + Environment.NewLine, lines);
        }

        [Fact]
        public void TraceMaskWithoutInformation_WritesOnlyTheFailingCalls()
        {
            string file = Path.GetTempFileName();
            using (Program p = new Program())
            {
                TracePanel panel = EnableSystemTrace(p);
                panel.TraceFileName = file;
                // With the information mask cleared, calls that return 1 are not written.
                Ui.Get<CheckBox>(panel, "checkBox_information").Checked = false;

                CameraForm form = p.Open(0);
                CameraWindowTests.Type(form, "reboot now");
                DisableTrace(p);
            }

            // The whole file must be this one line: the setCommand that the typed command caused
            // returns -7 and is the only call written.
            Assert.Equal("BGAPI Camera CL-Sim 1280C(SIM00001): setCommand returns -7" + Environment.NewLine, File.ReadAllText(file));
        }

        [Fact]
        public void TraceToCallback_ShowsTheLinesInTheMessageWindow()
        {
            using (Program p = new Program())
            {
                TracePanel panel = EnableSystemTrace(p);
                Ui.Get<RadioButton>(panel, "radioButton_callback").Checked = true;

                p.DoubleClick(0);
                p.DoubleClick(0);
                DisableTrace(p);

                // The callback target sends the trace lines to the message window's text box
                // instead of a file.
                Assert.Contains("BGAPI Camera CL-Sim 1280C(SIM00001): getDeviceInformation returns 1",
                    Ui.Get<TextBox>(p.Main.MessageOutputWindow, "textBox_messages").Text);
                // A trace line arriving also asks for the message window to be shown.
                Assert.True(p.Main.mbMessageVisibleRequest);
            }
        }
    }
}
