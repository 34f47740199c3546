/*
 * Lets the user choose one of a camera's device clocks and change its frequency. The constructor
 * probes the camera link and sensor clock frequency features and lists one clock entry for each
 * one the camera reports. Only when neither is found does it read the camera's device-clock list
 * and take the extended path, disabling itself if that list is unavailable or locked. The extended
 * path edits through a text box, set button and track bar, while the feature path fills a
 * drop-down from the feature's allowed values and writes the choice back with setFeature.
 * Frequencies are held in Hz and shown in MHz.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Summary description for DeviceClock.
    /// </summary>
	public class DeviceClockControl : PropStateControl
	{
        /// <summary>
        /// Lists the clocks found by the constructor; its selection decides which clock the
        /// frequency editors read and write.
        /// </summary>
        private ToolTipCombo comboBox_DeviceClock;

        private BGAPI.Camera mCamera;
        /// <summary>
        /// True when the clocks came from getDeviceClock and are edited through the text box,
        /// button and track bar; false when they came from the frequency features and are edited
        /// through comboBox_frequency.
        /// </summary>
        private bool mUseExtendedAPI;
        /// <summary>
        /// Set while a frequency drop-down is being rebuilt, so that the selection changes this
        /// causes are not written to the camera.
        /// </summary>
        private bool mUpdateFlag;

        /// <summary>
        /// Feature, state and value last read for the camera link clock frequency. The value object
        /// is kept so the drop-down handler can set a new float on it and pass the same feature
        /// back to setFeature.
        /// </summary>
        private BGAPI_FeatureState CameraLinkClockFrequencyState = new BGAPI_FeatureState();
        private Feature CameraLinkClockFrequencyFeature = new Feature();
        private BGAPI.Value CameraLinkClockFrequencyValue = new BGAPI.Value();
        /// <summary>
        /// Current camera link clock frequency in Hz, used to preselect the matching drop-down
        /// entry.
        /// </summary>
        private float curcameralinkfrequency;
        /// <summary>
        /// Allowed camera link frequencies in Hz, filled by getArrayFloat; only the first
        /// cameralinkfrequencyarraylen entries are valid.
        /// </summary>
        private float[] cameralinkfrequencyarray = new float[32];
        private int cameralinkfrequencyarraylen;

        /// <summary>
        /// Same set of fields as above, for the sensor clock frequency feature.
        /// </summary>
        private BGAPI_FeatureState SensorClockFrequencyState = new BGAPI_FeatureState();
        private Feature SensorClockFrequencyFeature = new Feature();
        private BGAPI.Value SensorClockFrequencyValue = new BGAPI.Value();   
        private float cursensorfrequency; 
        private float[] sensorfrequencyarray = new float[32];
        private int sensorfrequencyarraylen;

        /// <summary>
        /// Wraps a clock enum value so the combo box shows a short name instead of the full enum
        /// name.
        /// </summary>
        public class ViewerDeviceClock
        {
            public BGAPI_DeviceClock DeviceClock;

            public ViewerDeviceClock(BGAPI_DeviceClock deviceclock)
            {
                DeviceClock = deviceclock;
            }

            /// <summary>
            /// Strips the enum prefix only when the name starts with it, so
            /// BGAPI_DEVICECLOCK_SENSOR shows as SENSOR; any other text is returned unchanged.
            /// </summary>
            public override string ToString()
            {
                string prefix = "BGAPI_DEVICECLOCK_";
                string str = DeviceClock.ToString();
                if (str.IndexOf(prefix, 0) == 0)
                {
                    str = str.Substring(prefix.Length);
                }
                return str;
            }
        }

        /// <summary>
        /// State and clock list from getDeviceClock, read only when neither frequency feature is
        /// available.
        /// </summary>
        private BGAPI_FeatureState DeviceClockState = new BGAPI_FeatureState();
        private BGAPIX_TypeArrayINT tDeviceClock = new BGAPIX_TypeArrayINT();
        /// <summary>
        /// Clock whose frequency the handlers read and write; replaced by the selected item
        /// whenever comboBox_DeviceClock's selection changes.
        /// </summary>
        private ViewerDeviceClock currentDeviceClock = new ViewerDeviceClock(BGAPI_DeviceClock.BGAPI_DEVICECLOCK_GENERAL);

        private Label label_frequency;
        private TrackBar trackBar_frequency;
        private Button button_frequency;
        private TextBox textBox_frequency;
        private ComboBox comboBox_frequency;   
        /// <summary>
        /// Range and current value from getDeviceClockFrequency, in Hz; its limits clamp the typed
        /// value before it is sent.
        /// </summary>
        private BGAPIX_TypeRangeFLOAT tFrequency = new BGAPIX_TypeRangeFLOAT();   
        /// <summary>
        /// Frequency in Hz parsed from the text box and sent when the set button is clicked.
        /// </summary>
        private float mFrequency;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the clock list in a fixed order of preference and then picks which editor to
        /// show; any exception along the way disables the whole control.
        /// </summary>
        public DeviceClockControl( BGAPI.Camera camera )
        {
            try
            {
                InitializeComponent();

                mCamera = camera;

                comboBox_DeviceClock.Items.Clear();

                /*
                 * Check for Device CameraLinkClockFrequency:
                 * - if available, add to DeviceClock comboBox
                 */                
                if (RefreshDeviceCameraLinkClockFrequencyControls())
                {
                    // The camera link feature is listed under the GENERAL clock, which the
                    // drop-down handler maps back to the camera link feature.
                    currentDeviceClock = new ViewerDeviceClock(BGAPI_DeviceClock.BGAPI_DEVICECLOCK_GENERAL);
                    comboBox_DeviceClock.Items.Add(currentDeviceClock);
                    mUseExtendedAPI = false;
                }
                if (RefreshDeviceSensorClockFrequencyControls())
                {
                    currentDeviceClock = new ViewerDeviceClock(BGAPI_DeviceClock.BGAPI_DEVICECLOCK_SENSOR);
                    comboBox_DeviceClock.Items.Add(currentDeviceClock);
                    mUseExtendedAPI = false;
                }
                // The device-clock list is read only when neither frequency feature answered, so
                // the two paths never mix in one list.
                if (comboBox_DeviceClock.Items.Count == 0)
                {
                    /*
                     * Check for Device Clock:
                     * - if available, add to DeviceClock comboBox
                     * - else disable complete control   
                     */                
                    camera.getDeviceClock(ref DeviceClockState, ref tDeviceClock);

                    // A missing or locked clock list leaves nothing to edit, so the control is
                    // disabled and the layout step below is skipped.
                    if ((DeviceClockState.bIsAvail == false) || (DeviceClockState.bIsLock == true))
                    {
                        Enabled = false;
                        return;
                    }

                    // Each int in the array is cast to a clock enum; only the first length entries
                    // are used.
                    for (int i = 0; i < tDeviceClock.length; i++)
                    {
                        currentDeviceClock = new ViewerDeviceClock((BGAPI_DeviceClock)tDeviceClock.array[i]);
                        comboBox_DeviceClock.Items.Add(currentDeviceClock);
                    }
                    mUseExtendedAPI = true;
                }

                if (comboBox_DeviceClock.Items.Count > 0)
                {
                    comboBox_DeviceClock.AdjustDropDownWidth();
                    // Setting the index raises SelectedIndexChanged, which loads the first clock's
                    // frequency into the editors. In feature mode the first entry is GENERAL when
                    // the camera link feature exists, otherwise SENSOR.
                    comboBox_DeviceClock.SelectedIndex = 0;
                }

                // Only one editor is shown: extended mode keeps the text box, button and track
                // bar, while feature mode moves the drop-down into the text box's place and hides
                // the rest.
                if(mUseExtendedAPI)
                {
                    comboBox_frequency.Visible = false;
                }
                else
                {
                    comboBox_frequency.Location = textBox_frequency.Location;
                    comboBox_frequency.Visible = true;
                    textBox_frequency.Visible = false;
                    button_frequency.Visible = false;
                    trackBar_frequency.Visible = false;
                }
            }
            catch
            {
                // A control left half set up is not offered for editing.
                Enabled = false;
            }
        }

        #region Eventhandlers

        private void comboBox_DeviceClock_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            currentDeviceClock = (ViewerDeviceClock)comboBox_DeviceClock.SelectedItem;
            if(mUseExtendedAPI)
            {            
                RefreshFrequencyControls();
            }
            else
            {
                // In feature mode the feature is re-read before the drop-down is rebuilt, and the
                // drop-down is left as it was if any read fails.
                if(currentDeviceClock.DeviceClock == BGAPI_DeviceClock.BGAPI_DEVICECLOCK_GENERAL)
                {
                    if(RefreshDeviceCameraLinkClockFrequencyControls())
                       RefreshDeviceCameraLinkClockFrequencyCombo();
                }
                else
                {
                    if(RefreshDeviceSensorClockFrequencyControls())
                        RefreshDeviceSensorClockFrequencyCombo();
                }
            }
        }

        /// <summary>
        /// Keeps mFrequency in step with the text box. RefreshFrequencyControls also writes the
        /// text box, so this runs after each refresh too and leaves mFrequency at the camera's
        /// current frequency.
        /// </summary>
        private void textBox_frequency_TextChanged(object sender, System.EventArgs e)
        {
            float value = 0;
            try
            {
                // Text is read as MHz, so "48.5" ends up as 48,500,000 Hz below.
                value = (float)Convert.ToDouble(textBox_frequency.Text);
            }
            catch
            {
                // Text that is not a number falls back to the camera's current frequency, in MHz
                // like the text.
                value = tFrequency.current / 1000000;
            }
            mFrequency = value * 1000000;
        }

        private void button_frequency_Click(object sender, System.EventArgs e)
        {
            int err=0;

            // Clamps to the range last read by RefreshFrequencyControls; with a maximum of
            // 80,000,000 Hz, a typed 100 is sent as 80 MHz.
            if (mFrequency < tFrequency.minimum) mFrequency = tFrequency.minimum;
            if (mFrequency > tFrequency.maximum) mFrequency = tFrequency.maximum;

            // On success the editors are re-read, so they show the value the camera actually
            // holds.
            err = mCamera.setDeviceClockFrequency(currentDeviceClock.DeviceClock, mFrequency);
            if (err != (int)BGAPI_RetCode.SUCCESS)
            {
                System.Windows.Forms.MessageBox.Show("Camera.setDeviceClockFrequency returns with error code " + err.ToString(),
                    "Error BGAPI Viewer Extended API", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            else
                RefreshFrequencyControls();
        }

        private void trackBar_frequency_Scroll(object sender, System.EventArgs e)
        {
            int err=0;

            // The track bar counts whole MHz, so a position of 40 sends 40,000,000 Hz.
            err = mCamera.setDeviceClockFrequency(currentDeviceClock.DeviceClock, trackBar_frequency.Value * 1000000f);
            if (err != (int)BGAPI_RetCode.SUCCESS)
            {
                System.Windows.Forms.MessageBox.Show("Camera.setDeviceClockFrequency returns with error code " + err.ToString(),
                    "Error BGAPI Viewer Extended API", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            else
                RefreshFrequencyControls();
        }

        private void comboBox_frequency_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int err=0;

            // Skips selection changes made by the combo refresh methods, including those caused by
            // clearing the items and presetting the index.
            if (!mUpdateFlag)
            {
                if (currentDeviceClock.DeviceClock == BGAPI_DeviceClock.BGAPI_DEVICECLOCK_GENERAL)
                {
                    // Items are floats in MHz and are converted back to Hz before being set on the
                    // value held from the last feature read; the feature is written only if
                    // setFloat succeeds.
                    if ((err = CameraLinkClockFrequencyValue.setFloat((float)comboBox_frequency.SelectedItem * 1000000)) != (int)BGAPI_RetCode.SUCCESS)
                        System.Windows.Forms.MessageBox.Show("CameraLinkClockFrequencyValue.setFloat returns with error code " + err.ToString(),
                            "Error BGAPI Viewer Extended API", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    else
                    {
                        if ((err = mCamera.setFeature(ref CameraLinkClockFrequencyFeature)) == (int)BGAPI_RetCode.SUCCESS)
                        {
                            // Re-reads the feature so the stored current frequency and allowed
                            // list match the camera; the drop-down itself is not rebuilt.
                            RefreshDeviceCameraLinkClockFrequencyControls();
                        }
                        else
                            System.Windows.Forms.MessageBox.Show("Camera.setFeature returns with error code " + err.ToString(),
                            "Error BGAPI Viewer Extended API", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
                else
                {
                    if ((err = SensorClockFrequencyValue.setFloat((float)comboBox_frequency.SelectedItem * 1000000)) != (int)BGAPI_RetCode.SUCCESS)
                        System.Windows.Forms.MessageBox.Show("SensorClockFrequencyValue.setFloat returns with error code " + err.ToString(),
                            "Error BGAPI Viewer Extended API", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    else
                    {
                        if ((err = mCamera.setFeature(ref SensorClockFrequencyFeature)) == (int)BGAPI_RetCode.SUCCESS)
                        {
                            RefreshDeviceSensorClockFrequencyControls();
                        }
                        else
                            System.Windows.Forms.MessageBox.Show("Camera.setFeature returns with error code " + err.ToString(),
                            "Error BGAPI Viewer Extended API", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the selected clock's frequency range into tFrequency and shows it in the extended
        /// editors. Returns false only when the read fails, after disabling the editors; an
        /// unavailable or locked frequency still returns true, with the editors disabled.
        /// </summary>
        private bool RefreshFrequencyControls()
        {
            int err=0;
            BGAPI_FeatureState tempState = new BGAPI_FeatureState();

            err = mCamera.getDeviceClockFrequency(currentDeviceClock.DeviceClock, ref tempState, ref tFrequency);
            if(err != (int)BGAPI_RetCode.SUCCESS)
            {
                System.Windows.Forms.MessageBox.Show("Camera.getDeviceClockFrequency returns with error code " + err.ToString(),
                    "Error BGAPI Viewer Extended API", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                label_frequency.Enabled = false;
                trackBar_frequency.Enabled = false;
                button_frequency.Enabled = false;
                textBox_frequency.Enabled = false;
                return false;
            }

            if(tempState.bIsAvail && (!tempState.bIsLock))
            {
                label_frequency.Enabled = true;
                trackBar_frequency.Enabled = true;
                button_frequency.Enabled = true;  
                textBox_frequency.Enabled = true;

                // Track bar limits and position are whole MHz, truncated: a range of 5,000,000 to
                // 80,000,000 Hz with current 48,500,000 gives 5 to 80 at position 48, while the
                // text box shows 48.5.
                trackBar_frequency.BeginInit();
                trackBar_frequency.Minimum = (int)(tFrequency.minimum/1000000);
                trackBar_frequency.Maximum = (int)(tFrequency.maximum/1000000);
                trackBar_frequency.Value = (int)(tFrequency.current/1000000);
                trackBar_frequency.EndInit();
                textBox_frequency.Text = (tFrequency.current/1000000).ToString();
            }
            else
            {
                label_frequency.Enabled = false;
                trackBar_frequency.Enabled = false;
                button_frequency.Enabled = false;  
                textBox_frequency.Enabled = false;
            }
            return true;
        }

        /// <summary>
        /// Reads the camera link clock frequency feature, its current value and its list of allowed
        /// values into the fields above. Returns false at the first call that fails or when the
        /// feature is unavailable; the constructor uses that result to decide whether to list the
        /// GENERAL clock.
        /// </summary>
        private bool RefreshDeviceCameraLinkClockFrequencyControls()
        {
            BGAPI.Value valueList;
            BGAPI.Value valueArray;

            if(mCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATUREID_CAMERALINKCLOCKFREQUENCY, ref CameraLinkClockFrequencyFeature) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if(CameraLinkClockFrequencyFeature.getState(ref CameraLinkClockFrequencyState) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if(CameraLinkClockFrequencyState.bIsAvail == false)
                return false;
            if(CameraLinkClockFrequencyFeature.getValue(ref CameraLinkClockFrequencyValue) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if(CameraLinkClockFrequencyValue.getFloat(ref curcameralinkfrequency) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            
            // The allowed frequencies sit in a parameter list, whose list value holds the float
            // array.
            valueList = new BGAPI.Value();
            if(CameraLinkClockFrequencyValue.getParameterList(ref valueList) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            
            valueArray = new BGAPI.Value();
            if(valueList.getListValue(ref valueArray) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            // Fills cameralinkfrequencyarray and its length, which the combo refresh reads.
            if(valueArray.getArrayFloat(cameralinkfrequencyarray, ref cameralinkfrequencyarraylen) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            return true;
        }

        /// <summary>
        /// Rebuilds the drop-down from the allowed frequencies, shown in MHz, and selects the entry
        /// exactly equal to the current frequency, falling back to the first when none matches.
        /// With 40, 60 and 80 MHz allowed and a current 60,000,000 Hz, index 1 is selected.
        /// </summary>
        private void RefreshDeviceCameraLinkClockFrequencyCombo()
        {
            // Raised first so that clearing and reselecting do not reach
            // comboBox_frequency_SelectedIndexChanged and write back to the camera.
            mUpdateFlag = true;
            int index = 0;
            comboBox_frequency.Items.Clear();
            for (int i=0; i<cameralinkfrequencyarraylen; i++)
            {
                comboBox_frequency.Items.Add(cameralinkfrequencyarray[i]/1000000);
                if(cameralinkfrequencyarray[i] == curcameralinkfrequency)
                    index = i;
            }
            comboBox_frequency.SelectedIndex = index;
            mUpdateFlag = false;
        }

        /// <summary>
        /// Same steps as the camera link reader, for the sensor clock frequency feature; its result
        /// decides whether the SENSOR clock is listed.
        /// </summary>
        private bool RefreshDeviceSensorClockFrequencyControls()
        {
            BGAPI.Value valueList = null;
            BGAPI.Value valueArray = null;

            if(mCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATUREID_SENSORCLOCKFREQUENCY, ref SensorClockFrequencyFeature) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if(SensorClockFrequencyFeature.getState(ref SensorClockFrequencyState) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if(SensorClockFrequencyState.bIsAvail == false)
                return false;
            if(SensorClockFrequencyFeature.getValue(ref SensorClockFrequencyValue) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if(SensorClockFrequencyValue.getFloat(ref cursensorfrequency) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            if(SensorClockFrequencyValue.getParameterList(ref valueList) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            
            if(valueList.getListValue(ref valueArray) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            if(valueArray.getArrayFloat(sensorfrequencyarray, ref sensorfrequencyarraylen) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            return true;
        }

        /// <summary>
        /// Sensor counterpart of the camera link combo refresh, with the same update flag guard and
        /// exact-match preselection.
        /// </summary>
        private void RefreshDeviceSensorClockFrequencyCombo()
        {
            mUpdateFlag = true;
            int index = 0;
            comboBox_frequency.Items.Clear();
            for (int i=0; i<sensorfrequencyarraylen; i++)
            {
                comboBox_frequency.Items.Add(sensorfrequencyarray[i]/1000000);
                if(sensorfrequencyarray[i] == cursensorfrequency)
                    index = i;
            }
            comboBox_frequency.SelectedIndex = index;
            mUpdateFlag = false;
        }

        #endregion 

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Releases the designer's component container only when disposing, before the base
            // control disposes itself.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox_DeviceClock = new ToolTipCombo();
            this.label_frequency = new System.Windows.Forms.Label();
            this.trackBar_frequency = new System.Windows.Forms.TrackBar();
            this.button_frequency = new System.Windows.Forms.Button();
            this.textBox_frequency = new System.Windows.Forms.TextBox();
            this.comboBox_frequency = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_frequency)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBox_DeviceClock
            // 
            this.comboBox_DeviceClock.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_DeviceClock.FormattingEnabled = true;
            this.comboBox_DeviceClock.Location = new System.Drawing.Point(0, 3);
            this.comboBox_DeviceClock.Name = "comboBox_DeviceClock";
            this.comboBox_DeviceClock.Size = new System.Drawing.Size(150, 21);
            this.comboBox_DeviceClock.TabIndex = 0;
            this.comboBox_DeviceClock.SelectedIndexChanged += new System.EventHandler(this.comboBox_DeviceClock_SelectedIndexChanged);
            // 
            // label_frequency
            // 
            this.label_frequency.AutoSize = true;
            this.label_frequency.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_frequency.Location = new System.Drawing.Point(-3, 26);
            this.label_frequency.Name = "label_frequency";
            this.label_frequency.Size = new System.Drawing.Size(66, 13);
            this.label_frequency.TabIndex = 38;
            this.label_frequency.Text = "Frequency";
            // 
            // trackBar_frequency
            // 
            this.trackBar_frequency.AllowDrop = true;
            this.trackBar_frequency.AutoSize = false;
            this.trackBar_frequency.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar_frequency.Cursor = System.Windows.Forms.Cursors.Default;
            this.trackBar_frequency.Location = new System.Drawing.Point(0, 66);
            this.trackBar_frequency.Maximum = 100;
            this.trackBar_frequency.Minimum = 5;
            this.trackBar_frequency.Name = "trackBar_frequency";
            this.trackBar_frequency.Size = new System.Drawing.Size(150, 16);
            this.trackBar_frequency.TabIndex = 41;
            this.trackBar_frequency.TickFrequency = 10;
            this.trackBar_frequency.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_frequency.Value = 5;
            this.trackBar_frequency.Scroll += new System.EventHandler(this.trackBar_frequency_Scroll);
            // 
            // button_frequency
            // 
            this.button_frequency.BackColor = System.Drawing.SystemColors.Window;
            this.button_frequency.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_frequency.Location = new System.Drawing.Point(104, 42);
            this.button_frequency.Name = "button_frequency";
            this.button_frequency.Size = new System.Drawing.Size(46, 20);
            this.button_frequency.TabIndex = 40;
            this.button_frequency.Text = "set";
            this.button_frequency.UseVisualStyleBackColor = false;
            this.button_frequency.Click += new System.EventHandler(this.button_frequency_Click);
            // 
            // textBox_frequency
            // 
            this.textBox_frequency.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_frequency.Location = new System.Drawing.Point(0, 42);
            this.textBox_frequency.Name = "textBox_frequency";
            this.textBox_frequency.Size = new System.Drawing.Size(100, 20);
            this.textBox_frequency.TabIndex = 39;
            this.textBox_frequency.Text = "textBox1";
            this.textBox_frequency.TextChanged += new System.EventHandler(this.textBox_frequency_TextChanged);
            // 
            // comboBox_frequency
            // 
            this.comboBox_frequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_frequency.FormattingEnabled = true;
            this.comboBox_frequency.Location = new System.Drawing.Point(0, 51);
            this.comboBox_frequency.Name = "comboBox_frequency";
            this.comboBox_frequency.Size = new System.Drawing.Size(150, 21);
            this.comboBox_frequency.TabIndex = 42;
            this.comboBox_frequency.SelectedIndexChanged += new System.EventHandler(this.comboBox_frequency_SelectedIndexChanged);
            // 
            // DeviceClockControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.comboBox_frequency);
            this.Controls.Add(this.trackBar_frequency);
            this.Controls.Add(this.button_frequency);
            this.Controls.Add(this.textBox_frequency);
            this.Controls.Add(this.label_frequency);
            this.Controls.Add(this.comboBox_DeviceClock);
            this.Name = "DeviceClockControl";
            this.Size = new System.Drawing.Size(150, 88);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_frequency)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
