/*
 * Checks rules that the simulated camera enforces and the editors rely on: user sets can be stored
 * and loaded, a running acquisition locks them, and a software trigger counts frames. Each test
 * builds its own Program in a using block and opens camera 0's window. It drives the editors by
 * calling their handlers by name through Ui, then reads the camera back through MyCamera getters.
 * Ui.Answering collects the message texts an action shows, so a refused step is checked by its
 * message and a quiet one by an empty result.
 */
using System.Windows.Forms;
using BGAPI;
using bgapiViewer;
using bgapiViewer.Extended_API_controls;
using Xunit;

namespace CLConfigTool.Tests
{
    /// <summary>The rules of the simulated camera that the editors rest on: user sets, acquisition, trigger.</summary>
    public class CameraRulesTests
    {
        [Fact]
        public void UserSet_StoresTheValues_FactorySettingsRestore_AndLoadBringsThemBack()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                MyCamera camera = p.Node(0).myCamera;
                // Written straight to the camera so that user set 1 gets a value other than the
                // factory 20000 that the reset below brings back.
                camera.setExposure(12345);
                UserSetControl userSets = CameraWindowTests.OpenEditor<UserSetControl>(form, "User Set");
                ToolTipCombo sets = Ui.Get<ToolTipCombo>(userSets, "comboBox_userset");

                // The combo's index is taken from the enum, so index 0 is the factory settings;
                // storing there is expected to fail with INVALIDPARAMETER (-5) and show that code.
                sets.SelectedIndex = (int)BGAPI_UserSet.BGAPI_USERSET_FACTORYSETTINGS;
                Assert.Equal(new[] { "The user set BGAPI_USERSET_FACTORYSETTINGS is read only and can not be overwritten. doUserSetStore failed with error code -5" },
                    Ui.Answering(() => Ui.Click(userSets, "button_store_Click")));
                sets.SelectedIndex = (int)BGAPI_UserSet.BGAPI_USERSET_USERSET1;
                Ui.Click(userSets, "button_store_Click");

                // The Reset editor's button restores the factory settings, so exposure returns to
                // 20000 and only loading user set 1 can bring 12345 back.
                Ui.Click(CameraWindowTests.OpenEditor<FactorySettingsControl>(form, "Reset"), "button1_Click");
                Assert.Equal(20000, FeatureEditorTests.Current(camera.getExposure));

                Ui.Click(userSets, "button_load_Click");
                Assert.Equal(12345, FeatureEditorTests.Current(camera.getExposure));
            }
        }

        [Fact]
        public void Acquisition_StartedFromTheStartEntry_LocksTheUserSets_UntilStopped()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                ComboBox start = Ui.Get<ComboBox>(CameraWindowTests.OpenEditor<StartControl>(form, "Start"), "comboBox1");
                UserSetControl userSets = CameraWindowTests.OpenEditor<UserSetControl>(form, "User Set");
                // Index 1 is user set 1, chosen before acquisition starts so that the load below
                // targets a set the running camera locks.
                Ui.Get<ToolTipCombo>(userSets, "comboBox_userset").SelectedIndex = 1;

                // Choosing an item in the Start editor's combo is enough to start or stop
                // acquisition; no button is pressed.
                start.SelectedItem = "Start";
                Assert.True(p.Node(0).myCamera.mbIsRunning);
                Assert.Equal(new[] { "The selected user set is locked." }, Ui.Answering(() => Ui.Click(userSets, "button_load_Click")));

                start.SelectedItem = "Stop";
                Assert.False(p.Node(0).myCamera.mbIsRunning);
                Assert.Empty(Ui.Answering(() => Ui.Click(userSets, "button_load_Click")));
            }
        }

        [Fact]
        public void SoftwareTrigger_IsRefusedWhileTheTriggerIsOff_AndCountsFramesWhenOn()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                MyCamera camera = p.Node(0).myCamera;
                // Both counters are zeroed first so that the two triggers below give exactly 2,
                // whatever was counted earlier.
                camera.setFrameCounter(0, 0);
                camera.setCounter(BGAPI_Counter.BGAPI_COUNTER_1, 0);
                TriggerControl trigger = CameraWindowTests.OpenEditor<TriggerControl>(form, "Trigger");
                // With triggering still off, a software trigger is refused with NOTAVAILABLE (-3)
                // and nothing is counted.
                Assert.Equal((int)BGAPI_RetCode.NOTAVAILABLE, camera.doTrigger());

                Ui.Get<CheckBox>(trigger, "checkBox_enable").Checked = true;
                Ui.Click(trigger, "button_software_Click");
                Ui.Click(trigger, "button_software_Click");

                BGAPI_FeatureState state = new BGAPI_FeatureState();
                BGAPIX_TypeRangeINT software = new BGAPIX_TypeRangeINT(), hardware = new BGAPIX_TypeRangeINT(), counter = new BGAPIX_TypeRangeINT();
                // The frame counter reports software and hardware counts separately; only the
                // software count is expected to be 2, and counter 1 counts the same two triggers.
                camera.getFrameCounter(ref state, ref software, ref hardware);
                Assert.Equal(2, software.current);
                camera.getCounter(BGAPI_Counter.BGAPI_COUNTER_1, ref state, ref counter);
                Assert.Equal(2, counter.current);
            }
        }
    }
}
