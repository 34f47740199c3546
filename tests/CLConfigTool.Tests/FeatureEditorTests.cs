/*
 * Checks each feature editor of the camera window: it is opened through its entry, must show the
 * camera's value, and must write the user's change back. Simulated settings are changed before
 * opening through Program.Feature, which returns one camera's feature by name or by a
 * SimulatedCamera.Key. Results are read back there or through MyCamera getters with the small
 * helpers Enabled, Chosen and Current. Text editors are expected to write only on Return or a
 * button click and to keep the old value when the text is not a number. Several tests run under a
 * culture whose currency separator is a comma, to check that decimals are read with the number
 * separator.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BGAPI;
using bgapiViewer;
using bgapiViewer.Extended_API_controls;
using Xunit;

namespace CLConfigTool.Tests
{
    /// <summary>
    /// The feature editors of the camera window: each opened through its entry, showing the camera's
    /// value, and writing the user's change to the camera.
    /// </summary>
    public class FeatureEditorTests
    {
        /// <summary>
        /// These delegates match the camera's getter signatures, so a getter such as
        /// camera.getExposure can be passed as a method group; RangeGetter is internal because the
        /// other test classes call Current.
        /// </summary>
        delegate int StateGetter(ref BGAPI_FeatureState state);
        delegate int ListGetter(ref BGAPI_FeatureState state, ref BGAPIX_TypeListINT list);
        internal delegate int RangeGetter(ref BGAPI_FeatureState state, ref BGAPIX_TypeRangeINT range);

        static bool Enabled(StateGetter get)
        {
            BGAPI_FeatureState state = new BGAPI_FeatureState();
            // The getter must return SUCCESS before the state it filled is trusted; only the
            // enabled flag is returned.
            Assert.Equal((int)BGAPI_RetCode.SUCCESS, get(ref state));
            return state.bIsEnabled;
        }

        /// <summary>The value the camera has chosen from its list.</summary>
        static int Chosen(ListGetter get)
        {
            BGAPI_FeatureState state = new BGAPI_FeatureState();
            BGAPIX_TypeListINT list = new BGAPIX_TypeListINT();
            Assert.Equal((int)BGAPI_RetCode.SUCCESS, get(ref state, ref list));
            // A failed getter stops the test at the assert, before the array is touched; otherwise
            // current indexes the array, so array { 0, 1, 2 } with current 2 gives 2.
            return list.array[list.current];
        }

        internal static int Current(RangeGetter get)
        {
            BGAPI_FeatureState state = new BGAPI_FeatureState();
            BGAPIX_TypeRangeINT range = new BGAPIX_TypeRangeINT();
            Assert.Equal((int)BGAPI_RetCode.SUCCESS, get(ref state, ref range));
            return range.current;
        }

        /// <summary>The camera's time in nanoseconds (its ticks are microseconds).</summary>
        static long CameraTime(Camera camera)
        {
            BGAPI_FeatureState state = new BGAPI_FeatureState();
            BGAPIX_TypeINT high = new BGAPIX_TypeINT(), low = new BGAPIX_TypeINT(), frequencyHigh = new BGAPIX_TypeINT(), frequencyLow = new BGAPIX_TypeINT();
            Assert.Equal((int)BGAPI_RetCode.SUCCESS, camera.getTimeStamp(ref state, ref high, ref low, ref frequencyHigh, ref frequencyLow));
            // Both halves go through uint, so a low half with its top bit set is not sign-extended
            // and does not wipe the high half when ORed; high 1 and low 5 give 4294967301
            // microseconds, times 1000 for nanoseconds.
            return ((long)(uint)high.current << 32 | (uint)low.current) * 1000;
        }

        /// <summary>A time shown as "0d:0h:00m:01s:234ms:567us000ns", in nanoseconds.</summary>
        static long ShownTime(string text)
        {
            long[] n = Regex.Matches(text, @"\d+").Cast<Match>().Select(m => long.Parse(m.Value)).ToArray();
            // Seven numbers are required, so text of any other shape fails here rather than giving
            // a wrong time.
            Assert.Equal(7, n.Length);
            long[] scale = { 24, 60, 60, 1000, 1000, 1000 };
            long value = n[0];
            // Folds left with each unit's size: for the summary's example 0, 0, 0, 1, 234, 567, 0
            // the value runs 0, 0, 1, 1234, 1234567 and ends at 1234567000 nanoseconds.
            for (int i = 0; i < scale.Length; i++) value = value * scale[i] + n[i + 1];
            return value;
        }

        /// <summary>Runs the action with the user's own regional setting of a comma as the currency
        /// decimal separator, while numbers keep the point.</summary>
        static void WithCurrencyComma(Action action)
        {
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            // GetCultureInfo returns a read-only culture whose NumberFormat cannot be changed, so
            // a clone is edited instead; its NumberDecimalSeparator stays ".".
            CultureInfo culture = (CultureInfo)CultureInfo.GetCultureInfo("en-US").Clone();
            culture.NumberFormat.CurrencyDecimalSeparator = ",";
            Thread.CurrentThread.CurrentCulture = culture;
            // The finally restores the thread's culture even when an assert inside the action
            // throws, so later tests on this thread parse as before.
            try { action(); }
            finally { Thread.CurrentThread.CurrentCulture = before; }
        }

        [Fact]
        public void Counter_WritesTheTypedValueOnEnter_ATooLargeOneAsTheMaximum_AndOpensWithoutCounters()
        {
            using (Program p = new Program())
            {
                Setting counter = Program.Feature(0, SimulatedCamera.Key("Counter", BGAPI_Counter.BGAPI_COUNTER_1));
                // The maximum is set before the editor opens so the editor reads it; 1000 is also
                // what a too large entry must become.
                counter.Max = 1000;
                CounterControl editor = CameraWindowTests.OpenEditor<CounterControl>(p.Open(0), "Counter control");
                TextBox box = Ui.Get<TextBox>(editor, "textBox_value");

                box.Text = "250";
                // A key other than Return leaves the counter at its starting 0.
                Ui.Call(editor, "textBox_value_KeyDown", box, new KeyEventArgs(Keys.D0));
                Assert.Equal(0, counter.Value);
                Ui.Call(editor, "textBox_value_KeyDown", box, new KeyEventArgs(Keys.Return));
                Assert.Equal(250, counter.Value);

                // 99999999999 does not fit an int; the button is expected to write the maximum
                // 1000 rather than refuse.
                box.Text = "99999999999";
                Ui.Click(editor, "button_value_Click");
                Assert.Equal(1000, counter.Value);

                // Camera 1 is given an empty list of counters; its editor must then open disabled
                // and show no message.
                Program.Feature(1, "Counters").List = new double[0];
                CameraForm mono = p.Open(1);
                Assert.Empty(Ui.Answering(() => Assert.False(CameraWindowTests.OpenEditor<CounterControl>(mono, "Counter control").Enabled)));
            }
        }

        [Fact]
        public void DefectPixelCorrection_SwitchesTheCorrectionOff()
        {
            using (Program p = new Program())
            {
                DefectPixel editor = CameraWindowTests.OpenEditor<DefectPixel>(p.Open(0), "DefectPixelCorrection");
                CheckBox box = Ui.Get<CheckBox>(editor, "checkBox1");
                // The correction is on when the editor opens.
                Assert.True(box.Checked);

                box.Checked = false;
                Assert.False(Enabled(p.Node(0).myCamera.getDefectPixelCorrection));
            }
        }

        [Fact]
        public void DeviceClock_OffersOnlyAvailableClocks_AndKeepsTheFrequencyOnATypo()
        {
            using (Program p = new Program())
            {
                // With the sensor clock unavailable, the clock choice offers only the general
                // clock.
                Program.Feature(0, "SensorClockFrequency").Avail = false;
                DeviceClockControl editor = CameraWindowTests.OpenEditor<DeviceClockControl>(p.Open(0), "Device Clock");
                Assert.Equal(new[] { "GENERAL" }, Ui.Get<ComboBox>(editor, "comboBox_DeviceClock").Items.Cast<object>().Select(i => i.ToString()));

                // Without the clock frequency features the clocks are edited as a range, typed in MHz.
                Program.Feature(1, "CameraLinkClockFrequency").Avail = false;
                Program.Feature(1, "SensorClockFrequency").Avail = false;
                editor = CameraWindowTests.OpenEditor<DeviceClockControl>(p.Open(1), "Device Clock");
                // "fast" is not a number, so the click must leave the general clock at 40e6 Hz
                // rather than write another value.
                Ui.Get<TextBox>(editor, "textBox_frequency").Text = "fast";
                Ui.Click(editor, "button_frequency_Click");
                Assert.Equal(40e6, Program.Feature(1, SimulatedCamera.Key("DeviceClockFrequency", BGAPI_DeviceClock.BGAPI_DEVICECLOCK_GENERAL)).Value);
            }
        }

        [Fact]
        public void GainAutoBalance_WritesTheChosenMode()
        {
            using (Program p = new Program())
            {
                GainAutoBalanceControl editor = CameraWindowTests.OpenEditor<GainAutoBalanceControl>(p.Open(0), "GainAutoBalance");
                ComboBox modes = Ui.Get<ComboBox>(editor, "comboBox1");
                Assert.Equal("OFF", modes.SelectedItem.ToString());

                // Index 2 is CONTINUOUS, which is also the enum value the camera reports; the
                // combo still shows it after the write.
                modes.SelectedIndex = 2;
                Assert.Equal((int)BGAPI_AutomaticMode.BGAPI_AUTOMATICMODE_CONTINUOUS, Chosen(p.Node(0).myCamera.getGainAutoBalance));
                Assert.Equal("CONTINUOUS", modes.SelectedItem.ToString());
            }
        }

        [Fact]
        public void Gain_KeepsTheGainOnATypo_AndShowsTheChosenTypesRange()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                MyCamera camera = p.Node(0).myCamera;
                // Auto gain is switched off first because it locks the gain, and 6 is written
                // directly so that the typo's effect shows.
                camera.setGainAutoMode(BGAPI_AutomaticMode.BGAPI_AUTOMATICMODE_OFF);
                camera.setGain(6);
                GainControl editor = CameraWindowTests.OpenEditor<GainControl>(form, "Gain");
                TextBox box = Ui.Get<TextBox>(editor, "textBox1");

                // Text that is not a number leaves the gain at 6.
                box.Text = "six";
                Ui.Click(editor, "button1_Click");
                Assert.Equal(6, Program.Feature(0, "Gain").Value);

                Ui.Get<ComboBox>(editor, "comboBox_gaintype").SelectedIndex = 1;   // digital gain
                // After the switch the editor shows the digital range 1 to 4, and the box shows
                // that gain's current value 1.
                Assert.Equal(new[] { "1", "4", "1" }, new[] { Ui.Get<Label>(editor, "mMinimum").Text, Ui.Get<Label>(editor, "mMaximum").Text, box.Text });
            }
        }

        [Fact]
        public void HDR_ShowsTheNumberOfImagesTheCameraTook_AndTakesAParameterWithTheNumberSeparator()
        {
            using (Program p = new Program())
            {
                HDRControl editor = CameraWindowTests.OpenEditor<HDRControl>(p.Open(0), "HDR");
                NumericUpDown images = Ui.Get<NumericUpDown>(editor, "numericUpDown_numberofimages");
                // The editor opens with the camera's two images.
                Assert.Equal(2, images.Value);

                // Changing the spinner writes at once, and the spinner still shows 3 after the
                // camera answers.
                images.Value = 3;
                Assert.Equal(3, Current(p.Node(0).myCamera.getHDRNumberOfImages));
                Assert.Equal(3, images.Value);

                DataGridView grid = Ui.Get<DataGridView>(editor, "dataGridView_parameter");
                grid.Rows[1].Cells[1].Value = "1500.5";   // exposure of image 0
                // DataGridViewCellEventArgs takes column then row, so this reports cell (1, 1) as
                // edited; "1500.5" must be read with the point under a comma currency setting and
                // show no message.
                WithCurrencyComma(() => Assert.Empty(Ui.Answering(() =>
                    Ui.Call(editor, "dataGridView_parameter_CellEndEdit", grid, new DataGridViewCellEventArgs(1, 1)))));
                // The key nests image index 0 inside the parameter kind; the value is compared to
                // three decimal places.
                Assert.Equal(1500.5, Program.Feature(0, SimulatedCamera.Key(SimulatedCamera.Key("HDRParameter", 0), BGAPI_HDRParameter.BGAPI_HDRPARAMETER_EXPOSURE)).Value, 3);
            }
        }

        [Fact]
        public void HeartBeat_SwitchesOff_AndSetsTheTimeout()
        {
            using (Program p = new Program())
            {
                HeartBeatControl editor = CameraWindowTests.OpenEditor<HeartBeatControl>(p.Open(0), "HeartBeatTimeout");
                TextBox timeout = Ui.Get<TextBox>(editor, "textBox_timeout");
                // The editor shows the current timeout of 3000 ms and the camera's range.
                Assert.Equal("3000", timeout.Text);
                Assert.Equal("500 - 60000 ms", Ui.Get<Label>(editor, "label_range").Text);

                Ui.Get<CheckBox>(editor, "checkBox_enable").Checked = false;
                timeout.Text = "4500";
                // Unchecking alone switches the heart beat off; the button writes the typed 4500.
                Ui.Click(editor, "button_timeout_Click");
                Assert.False(Enabled(p.Node(0).myCamera.getGVSHeartBeatEnable));
                Assert.Equal(4500, Current(p.Node(0).myCamera.getGVSHeartBeatTimeout));
            }
        }

        [Fact]
        public void ImageFormat_WritesTheChosenFormat_AndKeepsTheCamerasListCurrent()
        {
            using (Program p = new Program())
            {
                ImageFormatControl editor = CameraWindowTests.OpenEditor<ImageFormatControl>(p.Open(0), "ImageFormat");
                ComboBox formats = Ui.Get<ComboBox>(editor, "comboBox1");
                Assert.Equal("Format 0", formats.SelectedItem);

                formats.SelectedIndex = 2;
                MyCamera camera = p.Node(0).myCamera;
                // Choosing index 2 writes format 2 to the camera, and MyCamera's own
                // CurrentImageFormatList is kept in step.
                Assert.Equal(2, Chosen(camera.getImageFormat));
                Assert.Equal(2, camera.CurrentImageFormatList.current);
                camera.doFactorySettings();   // the next window opens with format 0 again
            }
        }

        [Fact]
        public void IO_SelectsALine_AndSetsItHigh()
        {
            using (Program p = new Program())
            {
                IOControl editor = CameraWindowTests.OpenEditor<IOControl>(p.Open(0), "I/O's");
                ComboBox line = Ui.Get<ComboBox>(editor, "comboBox_line");
                CheckBox high = Ui.Get<CheckBox>(editor, "checkBox_high");
                Assert.Equal("Line 0", line.SelectedItem);
                Assert.False(high.Checked);

                line.SelectedIndex = 2;
                high.Checked = true;
                BGAPI_FeatureState state = new BGAPI_FeatureState();
                BGAPIX_TypeListINT lines = new BGAPIX_TypeListINT();
                BGAPIX_TypeINT status = new BGAPIX_TypeINT();
                Assert.Equal((int)BGAPI_RetCode.SUCCESS, p.Node(0).myCamera.getLines(ref state, ref lines, ref status));
                Assert.Equal(2, lines.array[lines.current]);
                Assert.Equal(1 << 2, status.current);
            }
        }

        [Fact]
        public void Lab_ShowsGainsAtAMaximumWithAThirdDecimal_AndTakesAGainWithTheNumberSeparator()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                foreach (string c in new[] { "L", "a", "b" })
                {
                    // Maximum and value are set together so that 3.999 is both the current value
                    // and the top of the range.
                    Program.Feature(0, "Gain" + c).Max = 3.999;
                    Program.Feature(0, "Gain" + c).Value = 3.999;
                }
                LabControl editor = CameraWindowTests.OpenEditor<LabControl>(form, "Lab Control");
                // Choosing "Gain" in the combo shows the three gains on their sliders.
                Ui.Get<ToolTipCombo>(editor, "comboBox1").SelectedItem = "Gain";
                foreach (string c in new[] { "L", "a", "b" })
                    Assert.Equal(399, Ui.Get<TrackBar>(editor, "trackBar_" + c).Value);

                WithCurrencyComma(() =>
                {
                    TextBox box = Ui.Get<TextBox>(editor, "textBox_L");
                    box.Clear();
                    box.AppendText("1.5");   // typed, so the caret follows the text
                    // The click must read "1.5" with the point as the number separator although
                    // the currency separator is a comma.
                    Ui.Click(editor, "button_L_Click");
                });
                Assert.Equal(1.5, Program.Feature(0, "GainL").Value, 3);
            }
        }

        [Fact]
        public void LookUpTable_ShowsEachTablesOwnIndex_AndRefusesAnEmptyValue()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                // Green's table index is set to 200 before the editor opens, while red keeps 0.
                Program.Feature(0, SimulatedCamera.Key("LookUpTableState", BGAPI_LookUpTable.BGAPI_LOOKUPTABLE_GREEN)).Value = 200;
                LookUpTableControl editor = CameraWindowTests.OpenEditor<LookUpTableControl>(form, "LookUpTable Hardware");
                ComboBox tables = Ui.Get<ToolTipCombo>(editor, "comboBox_lut");
                ComboBox index = Ui.Get<ComboBox>(editor, "comboBox_index");
                // Red is chosen first so that choosing green is a change and loads green's own
                // index.
                tables.SelectedIndex = 0;
                tables.SelectedIndex = 1;
                Assert.Equal(200, index.SelectedIndex);
                tables.SelectedIndex = 0;
                Assert.Equal(0, index.SelectedIndex);

                // An empty value is refused with "Invalid input" rather than written.
                Ui.Get<ComboBox>(editor, "comboBox_value").Text = "";
                Assert.Equal(new[] { "Invalid input" }, Ui.Answering(() => Ui.Click(editor, "button_set_Click")));
            }
        }

        [Fact]
        public void LookUpTableGamma_KeepsEachChannelsGamma_WhenAnotherChannelIsChosen()
        {
            using (Program p = new Program())
            {
                LookUpTableGammaControl editor = CameraWindowTests.OpenEditor<LookUpTableGammaControl>(p.Open(0), "LookUpTableGamma");
                TextBox gamma = Ui.Get<TextBox>(editor, "textBoxGamma");
                // Setting the text alone is expected to write red's table; no button is pressed.
                gamma.Text = "1.50";   // red

                // Switching to green shows green's own gamma of 1, not red's 1.50.
                Ui.Get<RadioButton>(editor, "radioButtonGreen").Checked = true;
                Assert.Equal("1", gamma.Text);
                // The middle of the 4096 entries: 2048 for gamma 1.0, 4096 * 0.5^1.5 for 1.5.
                Assert.Equal(2048, Program.Feature(0, "LookupTableGammaG").Values[2048]);
                Assert.Equal(1448, Program.Feature(0, "LookupTableGammaR").Values[2048]);
            }
        }

        [Fact]
        public void LookUpTableGamma_ReportsATableTheCameraRejects()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                // With the table locked every write is refused with LOCKED (-58).
                Program.Feature(0, "LookupTableGamma").Lock = true;
                LookUpTableGammaControl editor = null;
                string[] refused = { "Camera.setLookupTableGamma returns with error code " + (int)BGAPI_RetCode.LOCKED };
                // Opening the editor already writes the table, so the refusal shows here; editor
                // is assigned inside the lambda so it can be used afterwards.
                Assert.Equal(refused, Ui.Answering(() => editor = CameraWindowTests.OpenEditor<LookUpTableGammaControl>(form, "LookUpTableGamma")));

                // Enabling the table writes it again and meets the same refusal.
                Assert.Equal(refused, Ui.Answering(() => Ui.Get<CheckBox>(editor, "checkBoxEnable").Checked = true));
            }
        }

        [Fact]
        public void PacketDelay_WritesTheTypedDelayOnEnter()
        {
            using (Program p = new Program())
            {
                PacketDelayControl editor = CameraWindowTests.OpenEditor<PacketDelayControl>(p.Open(0), "PacketDelay");
                TextBox box = Ui.Get<TextBox>(editor, "textBox1");
                // The delay starts at 0.
                Assert.Equal("0", box.Text);

                box.Text = "250";
                Ui.Call(editor, "textBox1_KeyDown", box, new KeyEventArgs(Keys.Return));
                BGAPI_FeatureState state = new BGAPI_FeatureState();
                BGAPIX_TypeINT delay = new BGAPIX_TypeINT();
                Assert.Equal((int)BGAPI_RetCode.SUCCESS, p.Node(0).myCamera.getGVSPacketDelay(ref state, ref delay));
                Assert.Equal(250, delay.current);
            }
        }

        [Fact]
        public void PacketSize_ShowsTheRange_AndWritesTheSliderValue()
        {
            using (Program p = new Program())
            {
                PacketSizeControl editor = CameraWindowTests.OpenEditor<PacketSizeControl>(p.Open(0), "PacketSize");
                TextBox box = Ui.Get<TextBox>(editor, "textBox1");
                // The box shows the current packet size and the labels the camera's range, 576 to
                // 9000.
                Assert.Equal(new[] { "1500", "576", "9000" },
                    new[] { box.Text, Ui.Get<Label>(editor, "mMinimum").Text, Ui.Get<Label>(editor, "mMaximum").Text });

                // Setting Value from code does not raise Scroll in Windows Forms, so the handler
                // is called by hand to write the slider's value.
                Ui.Get<TrackBar>(editor, "trackBar1").Value = 4000;
                Ui.Click(editor, "trackBar1_Scroll");
                Assert.Equal(4000, Current(p.Node(0).myCamera.getPacketSize));
                Assert.Equal("4000", box.Text);
            }
        }

        [Fact]
        public void PixelFormat_WritesTheChosenFormatOfTheCurrentImageFormat()
        {
            using (Program p = new Program())
            {
                PixelFormatControl editor = CameraWindowTests.OpenEditor<PixelFormatControl>(p.Open(0), "PixelFormat");
                ComboBox formats = Ui.Get<ComboBox>(editor, "comboBox1");
                // The editor opens on the pixel format the camera reports for image format 0,
                // shown in hexadecimal.
                Assert.Equal("0x01080001", formats.SelectedItem);

                formats.SelectedIndex = 2;
                MyCamera camera = p.Node(0).myCamera;
                // getPixelFormat takes the image format first, so this lambda with typed ref
                // parameters fixes it at 0 and fits ListGetter.
                Assert.Equal(0x01100005, Chosen((ref BGAPI_FeatureState s, ref BGAPIX_TypeListINT l) => camera.getPixelFormat(0, ref s, ref l)));
            }
        }

        [Fact]
        public void Scaling_ShowsFactorsAtAMaximumNotExactInFloat_AndTakesAFactorWithTheNumberSeparator()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                foreach (string axis in new[] { "X", "Y" })
                {
                    // 1.17 has no exact float value; with it as both maximum and value, opening
                    // the editor must show no message.
                    Program.Feature(0, "ScalingFactor" + axis).Max = 1.17;
                    Program.Feature(0, "ScalingFactor" + axis).Value = 1.17;
                }
                ScalingControl editor = null;
                Assert.Empty(Ui.Answering(() => editor = CameraWindowTests.OpenEditor<ScalingControl>(form, "Scaling")));
                // The sliders hold hundredths: 1.17 as a float lies just below 1.17, so a
                // hundredfold value cut down to a whole number gives 116.
                Assert.Equal(116, Ui.Get<TrackBar>(editor, "trackBar_x").Value);
                Assert.Equal(116, Ui.Get<TrackBar>(editor, "trackBar_y").Value);

                WithCurrencyComma(() =>
                {
                    TextBox box = Ui.Get<TextBox>(editor, "textBox_x");
                    box.Clear();
                    box.AppendText("0.5");   // typed, so the caret follows the text
                    // The factor typed with a point must be read as 0.5 while the currency
                    // separator is a comma.
                    Ui.Click(editor, "button_x_Click");
                });
                Assert.Equal(0.5, Program.Feature(0, "ScalingFactorX").Value, 3);
            }
        }

        [Fact]
        public void SystemCommand_SetsTheTypedDeviceKey()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                SystemCommandControl editor = CameraWindowTests.OpenEditor<SystemCommandControl>(form, "SystemCommand");
                Label cameraKey = Ui.Get<Label>(editor, "label_camerakey");
                // The editor shows the camera's current key, 0.
                Assert.Equal("Camera key: 0", cameraKey.Text);

                Ui.Get<TextBox>(editor, "textBox_key").Text = "1234";
                Ui.Click(editor, "button_set_Click");
                Assert.Equal(1234, Current(p.Node(0).myCamera.getActionCommands));
                Assert.Equal("Camera key: 1234", cameraKey.Text);
                // Setting the key also updates the label and the form's LastDeviceKey, which is
                // held as an unsigned value.
                Assert.Equal(1234u, form.LastDeviceKey);
            }
        }

        [Fact]
        public void Temperature_ShowsBothSensors_AndTheCooledValueAfterATick()
        {
            using (Program p = new Program())
            {
                TemperatureControl editor = CameraWindowTests.OpenEditor<TemperatureControl>(p.Open(0), "Temperature");
                Label shown = Ui.Get<Label>(editor, "label_temperature");
                // Both sensors are shown, one per line, with the degree sign.
                Assert.Equal("Sensor 0: 45 \u00B0C" + Environment.NewLine + "Sensor 1: 40 \u00B0C", shown.Text);

                p.Node(0).myCamera.setCooler(true);
                // Calling the timer's handler directly refreshes the label without waiting for the
                // timer; only sensor 0 shows the cooled 25 °C.
                Ui.Click(editor, "timer1_Tick");
                Assert.Equal("Sensor 0: 25 \u00B0C" + Environment.NewLine + "Sensor 1: 40 \u00B0C", shown.Text);
            }
        }

        [Fact]
        public void TestPattern_WritesTheChosenPattern()
        {
            using (Program p = new Program())
            {
                TestPatternControl editor = CameraWindowTests.OpenEditor<TestPatternControl>(p.Open(0), "TestPattern");
                ComboBox patterns = Ui.Get<ComboBox>(editor, "comboBox1");
                Assert.Equal("Off", patterns.SelectedItem);

                // Index 3 writes pattern 3; index 0 is "Off".
                patterns.SelectedIndex = 3;
                Assert.Equal(3, Chosen(p.Node(0).myCamera.getTestPattern));
                Assert.Equal("Pattern 3", patterns.SelectedItem);
            }
        }

        [Fact]
        public void Timer_WritesTheTypedDelayAndDurationOnEnter()
        {
            using (Program p = new Program())
            {
                TimerControl editor = CameraWindowTests.OpenEditor<TimerControl>(p.Open(0), "Timer control");
                foreach (string name in new[] { "Delay", "Duration" })
                {
                    Setting timer = Program.Feature(0, SimulatedCamera.Key("Timer" + name, BGAPI_Timer.BGAPI_TIMER_1));
                    // The starting value is read from the setting, so the check does not depend on
                    // the timer's default.
                    double before = timer.Value;
                    TextBox box = Ui.Get<TextBox>(editor, "textBox_" + name.ToLower());

                    box.Text = "250";
                    // A digit key does not write; only Return does.
                    Ui.Call(editor, "textBox_" + name.ToLower() + "_KeyDown", box, new KeyEventArgs(Keys.D0));
                    Assert.Equal(before, timer.Value);
                    Ui.Call(editor, "textBox_" + name.ToLower() + "_KeyDown", box, new KeyEventArgs(Keys.Return));
                    Assert.Equal(250, timer.Value);
                }
            }
        }

        [Fact]
        public void Timestamp_ShowsTheCamerasTime_AndALaterOneWhenReadAgain()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                // Camera time is read just before the editor opens and again after it, so the
                // shown time must lie between them, both ends included.
                long before = CameraTime(p.Node(0).myCamera);
                TimestampControl editor = CameraWindowTests.OpenEditor<TimestampControl>(form, "Timestamp");
                Label shown = Ui.Get<Label>(editor, "label_timestamp");
                long first = ShownTime(shown.Text);
                Assert.InRange(first, before, CameraTime(p.Node(0).myCamera));

                // 20 ms lets the camera's microsecond clock move on before the read button is
                // pressed.
                Thread.Sleep(20);
                Ui.Click(editor, "button_read_Click");
                Assert.True(ShownTime(shown.Text) > first);
            }
        }

        [Fact]
        public void Transmission_WritesTheTypedDelayOnEnter()
        {
            using (Program p = new Program())
            {
                TransmissionControl editor = CameraWindowTests.OpenEditor<TransmissionControl>(p.Open(0), "Transmission Delay");
                TextBox box = Ui.Get<TextBox>(editor, "textBox1");

                box.Text = "250";
                Ui.Call(editor, "textBox1_KeyDown", box, new KeyEventArgs(Keys.D0));
                // A digit key leaves the delay at 0; Return writes 250.
                Assert.Equal(0, Program.Feature(0, "TransmissionDelay").Value);
                Ui.Call(editor, "textBox1_KeyDown", box, new KeyEventArgs(Keys.Return));
                Assert.Equal(250, Program.Feature(0, "TransmissionDelay").Value);
            }
        }

        [Fact]
        public void Trigger_OffersTheSources_WhileTriggeringIsOff()
        {
            using (Program p = new Program())
            {
                CameraForm form = p.Open(0);
                Program.Feature(0, "TriggerSource").Enabled = false;   // as a camera may report it while triggering is off
                TriggerControl editor = CameraWindowTests.OpenEditor<TriggerControl>(form, "Trigger");

                // Triggering is switched on before the source is chosen; index 2 of the source
                // list matches ASYNCIN2.
                Ui.Get<CheckBox>(editor, "checkBox_enable").Checked = true;
                Ui.Get<ComboBox>(editor, "comboBox_source").SelectedIndex = 2;
                Assert.Equal((int)BGAPI_TriggerSource.BGAPI_TRIGGERSOURCE_ASYNCIN2, Chosen(p.Node(0).myCamera.getTriggerSource));
            }
        }

        [Fact]
        public void WhiteBalance_SwitchesOn_WhileAFactorBoxIsEmpty()
        {
            using (Program p = new Program())
            {
                WhiteBalanceControl editor = CameraWindowTests.OpenEditor<WhiteBalanceControl>(p.Open(0), "WhiteBalance");
                // The red factor's box is emptied before white balance is switched on.
                Ui.Get<TextBox>(editor, "textBoxR").Text = "";

                Ui.Get<CheckBox>(editor, "checkBox1").Checked = true;
                // Checking the box must switch white balance on despite the empty box, leaving the
                // red factor at 1.
                Assert.True(Program.Feature(0, "WhiteBalance").Enabled);
                Assert.Equal(1, Program.Feature(0, "WhiteBalanceRed").Value);
            }
        }
    }
}
