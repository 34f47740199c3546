/*
 * A WinForms control that shows and changes the PWM outputs of a BGAPI camera. The constructor
 * reads the list of PWM outputs and fills the selection combo, then selects the first entry. Each
 * selection stores the chosen output in currentPWM, which every later get and set call uses, and
 * reloads frequency, duty cycle, over power threshold and the enable flag from the camera. Each
 * float setting can be changed two ways: text typed into a box is parsed into a pending field and
 * sent only when "set" is clicked, while scrolling the track bar sends its integer position at
 * once. After each successful write, the matching Refresh method reads the value and range back
 * and rewrites the controls, and any failure is shown in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    public class PWMControl : bgapiViewer.Extended_API_controls.PropStateControl
    {
        #region UI Declaration
        private bgapiViewer.ToolTipCombo comboBox_pwm;

        private System.Windows.Forms.Label label_frequency;
        private System.Windows.Forms.TrackBar trackBar_frequency;
        private System.Windows.Forms.Button button_frequency;
        private System.Windows.Forms.TextBox textBox_frequency;
        private System.Windows.Forms.TrackBar trackBar_dutycycle;
        private System.Windows.Forms.Button button_dutycycle;
        private System.Windows.Forms.TextBox textBox_dutycycle;
        private System.Windows.Forms.Label label_dutycycle;
        private System.Windows.Forms.TrackBar trackBar_opt;
        private System.Windows.Forms.Button button_opt;
        private System.Windows.Forms.TextBox textBox_opt;
        private System.Windows.Forms.Label label_opt;
        private System.Windows.Forms.Label label_enable;
        private System.Windows.Forms.CheckBox enabled;

        #endregion
        /// <summary>
        /// Availability and lock state of the PWM feature as a whole, read once in the constructor.
        /// </summary>
        private BGAPI_FeatureState PWMState;
        /// <summary>
        /// List of PWM output ids reported by the camera, stored as ints and cast to BGAPI_PWM when
        /// the combo is filled.
        /// </summary>
        private BGAPIX_TypeArrayINT tPWM;
        /// <summary>
        /// Output that all get and set calls address; replaced by the combo selection.
        /// </summary>
        private ViewerPWM currentPWM;

        /// <summary>
        /// Last range and current value read by the matching Refresh method; the TextChanged
        /// handlers fall back to current when text does not parse.
        /// </summary>
        private BGAPIX_TypeRangeFLOAT tFrequency;
        private BGAPIX_TypeRangeFLOAT tDutyCycle;
        private BGAPIX_TypeRangeFLOAT tOverPowerThreshold;

        private BGAPI.Camera mCamera;

        /// <summary>
        /// Pending values parsed from the text boxes; they reach the camera only through the "set"
        /// button handlers.
        /// </summary>
        private float mFrequency;
        private float mDutyCycle;
        private float mOverPowerThreshold;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components stays null unless the designer adds container-owned parts, so the check
            // keeps Dispose from dereferencing null.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox_pwm = new bgapiViewer.ToolTipCombo();
            this.label_frequency = new System.Windows.Forms.Label();
            this.trackBar_frequency = new System.Windows.Forms.TrackBar();
            this.button_frequency = new System.Windows.Forms.Button();
            this.textBox_frequency = new System.Windows.Forms.TextBox();
            this.trackBar_dutycycle = new System.Windows.Forms.TrackBar();
            this.button_dutycycle = new System.Windows.Forms.Button();
            this.textBox_dutycycle = new System.Windows.Forms.TextBox();
            this.label_dutycycle = new System.Windows.Forms.Label();
            this.trackBar_opt = new System.Windows.Forms.TrackBar();
            this.button_opt = new System.Windows.Forms.Button();
            this.textBox_opt = new System.Windows.Forms.TextBox();
            this.label_opt = new System.Windows.Forms.Label();
            this.label_enable = new System.Windows.Forms.Label();
            this.enabled = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_frequency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_dutycycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_opt)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBox_pwm
            // 
            this.comboBox_pwm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_pwm.FormattingEnabled = true;
            this.comboBox_pwm.Location = new System.Drawing.Point(0, 3);
            this.comboBox_pwm.Name = "comboBox_pwm";
            this.comboBox_pwm.Size = new System.Drawing.Size(150, 21);
            this.comboBox_pwm.TabIndex = 0;
            this.comboBox_pwm.SelectedIndexChanged += new System.EventHandler(this.comboBox_pwm_SelectedIndexChanged);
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
            // trackBar_dutycycle
            // 
            this.trackBar_dutycycle.AllowDrop = true;
            this.trackBar_dutycycle.AutoSize = false;
            this.trackBar_dutycycle.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar_dutycycle.Cursor = System.Windows.Forms.Cursors.Default;
            this.trackBar_dutycycle.Location = new System.Drawing.Point(0, 125);
            this.trackBar_dutycycle.Maximum = 100;
            this.trackBar_dutycycle.Minimum = 5;
            this.trackBar_dutycycle.Name = "trackBar_dutycycle";
            this.trackBar_dutycycle.Size = new System.Drawing.Size(150, 16);
            this.trackBar_dutycycle.TabIndex = 45;
            this.trackBar_dutycycle.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_dutycycle.Value = 5;
            this.trackBar_dutycycle.Scroll += new System.EventHandler(this.trackBar_dutycycle_Scroll);
            // 
            // button_dutycycle
            // 
            this.button_dutycycle.BackColor = System.Drawing.SystemColors.Window;
            this.button_dutycycle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_dutycycle.Location = new System.Drawing.Point(104, 101);
            this.button_dutycycle.Name = "button_dutycycle";
            this.button_dutycycle.Size = new System.Drawing.Size(46, 20);
            this.button_dutycycle.TabIndex = 44;
            this.button_dutycycle.Text = "set";
            this.button_dutycycle.UseVisualStyleBackColor = false;
            this.button_dutycycle.Click += new System.EventHandler(this.button_dutycycle_Click);
            // 
            // textBox_dutycycle
            // 
            this.textBox_dutycycle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_dutycycle.Location = new System.Drawing.Point(0, 101);
            this.textBox_dutycycle.Name = "textBox_dutycycle";
            this.textBox_dutycycle.Size = new System.Drawing.Size(100, 20);
            this.textBox_dutycycle.TabIndex = 43;
            this.textBox_dutycycle.Text = "textBox1";
            this.textBox_dutycycle.TextChanged += new System.EventHandler(this.textBox_dutycycle_TextChanged);
            // 
            // label_dutycycle
            // 
            this.label_dutycycle.AutoSize = true;
            this.label_dutycycle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_dutycycle.Location = new System.Drawing.Point(-3, 85);
            this.label_dutycycle.Name = "label_dutycycle";
            this.label_dutycycle.Size = new System.Drawing.Size(68, 13);
            this.label_dutycycle.TabIndex = 42;
            this.label_dutycycle.Text = "Duty Cycle";
            // 
            // trackBar_opt
            // 
            this.trackBar_opt.AllowDrop = true;
            this.trackBar_opt.AutoSize = false;
            this.trackBar_opt.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar_opt.Cursor = System.Windows.Forms.Cursors.Default;
            this.trackBar_opt.Location = new System.Drawing.Point(0, 185);
            this.trackBar_opt.Maximum = 100;
            this.trackBar_opt.Minimum = 5;
            this.trackBar_opt.Name = "trackBar_opt";
            this.trackBar_opt.Size = new System.Drawing.Size(150, 16);
            this.trackBar_opt.TabIndex = 49;
            this.trackBar_opt.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_opt.Value = 5;
            this.trackBar_opt.Scroll += new System.EventHandler(this.trackBar_opt_Scroll);
            // 
            // button_opt
            // 
            this.button_opt.BackColor = System.Drawing.SystemColors.Window;
            this.button_opt.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_opt.Location = new System.Drawing.Point(104, 161);
            this.button_opt.Name = "button_opt";
            this.button_opt.Size = new System.Drawing.Size(46, 20);
            this.button_opt.TabIndex = 48;
            this.button_opt.Text = "set";
            this.button_opt.UseVisualStyleBackColor = false;
            this.button_opt.Click += new System.EventHandler(this.button_opt_Click);
            // 
            // textBox_opt
            // 
            this.textBox_opt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_opt.Location = new System.Drawing.Point(0, 161);
            this.textBox_opt.Name = "textBox_opt";
            this.textBox_opt.Size = new System.Drawing.Size(100, 20);
            this.textBox_opt.TabIndex = 47;
            this.textBox_opt.Text = "textBox1";
            this.textBox_opt.TextChanged += new System.EventHandler(this.textBox_opt_TextChanged);
            // 
            // label_opt
            // 
            this.label_opt.AutoSize = true;
            this.label_opt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_opt.Location = new System.Drawing.Point(-3, 145);
            this.label_opt.Name = "label_opt";
            this.label_opt.Size = new System.Drawing.Size(133, 13);
            this.label_opt.TabIndex = 46;
            this.label_opt.Text = "Over Power Threshold";
            // 
            // label_enable
            // 
            this.label_enable.AutoSize = true;
            this.label_enable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_enable.Location = new System.Drawing.Point(-3, 204);
            this.label_enable.Name = "label_enable";
            this.label_enable.Size = new System.Drawing.Size(80, 13);
            this.label_enable.TabIndex = 50;
            this.label_enable.Text = "PWM Enable";
            // 
            // enabled
            // 
            this.enabled.AutoSize = true;
            this.enabled.Location = new System.Drawing.Point(1, 220);
            this.enabled.Name = "enabled";
            this.enabled.Size = new System.Drawing.Size(65, 17);
            this.enabled.TabIndex = 51;
            this.enabled.Text = "Enabled";
            this.enabled.UseVisualStyleBackColor = true;
            this.enabled.CheckedChanged += new System.EventHandler(this.enabled_CheckedChanged);
            // 
            // PWMControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.enabled);
            this.Controls.Add(this.label_enable);
            this.Controls.Add(this.trackBar_opt);
            this.Controls.Add(this.button_opt);
            this.Controls.Add(this.textBox_opt);
            this.Controls.Add(this.label_opt);
            this.Controls.Add(this.trackBar_dutycycle);
            this.Controls.Add(this.button_dutycycle);
            this.Controls.Add(this.textBox_dutycycle);
            this.Controls.Add(this.label_dutycycle);
            this.Controls.Add(this.trackBar_frequency);
            this.Controls.Add(this.button_frequency);
            this.Controls.Add(this.textBox_frequency);
            this.Controls.Add(this.label_frequency);
            this.Controls.Add(this.comboBox_pwm);
            this.Name = "PWMControl";
            this.Size = new System.Drawing.Size(150, 241);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_frequency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_dutycycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_opt)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public PWMControl(BGAPI.Camera camera)
        {
            PWMState = new BGAPI_FeatureState();
            tPWM = new BGAPIX_TypeArrayINT();
            // Placeholder until a combo entry is selected; with an empty PWM list it is never
            // replaced.
            currentPWM = new ViewerPWM(default(BGAPI_PWM));

            tFrequency = new BGAPIX_TypeRangeFLOAT();
            tDutyCycle = new BGAPIX_TypeRangeFLOAT();
            tOverPowerThreshold = new BGAPIX_TypeRangeFLOAT();

            InitializeComponent();

            mCamera = camera;
            // Fills PWMState and tPWM through the ref arguments, so both must be allocated before
            // this call.
            mCamera.getPWM(ref PWMState, ref tPWM);

            // If the feature is missing or locked, the whole control is disabled and the combo
            // stays empty, so no refresh ever runs.
            if (!PWMState.bIsAvail || PWMState.bIsLock)
            {
                this.Enabled = false;
            }
            else
            {
                comboBox_pwm.Items.Clear();

                // One entry per reported id, in the order the camera returns them.
                for (int i = 0; i < tPWM.length; i++)
                {
                    ViewerPWM pwm = new ViewerPWM((BGAPI_PWM)tPWM.array[i]);
                    comboBox_pwm.Items.Add(pwm);
                }

                if (tPWM.length > 0)
                {
                    comboBox_pwm.AdjustDropDownWidth();
                    // Setting SelectedIndex raises SelectedIndexChanged, which performs the first
                    // read of all settings; with an empty list nothing is selected and the
                    // designer defaults remain.
                    comboBox_pwm.SelectedIndex = 0;
                }
            }
        }

        private void comboBox_pwm_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // currentPWM must be set before the refreshes, because each of them queries the output
            // it names.
            currentPWM = (ViewerPWM)comboBox_pwm.SelectedItem;
            this.RefreshFrequencyControls();
            this.RefreshDutyCycleControls();
            this.RefreshOverPowerThresholdControls();
            this.RefreshEnable();
        }
        
        private void textBox_frequency_TextChanged(object sender, System.EventArgs e)
        {
            // Runs on every keystroke and also when a Refresh method rewrites the box, so the
            // pending value then matches the camera's current value.
            float val = 0;
            try
            {
                val = (float)Convert.ToDouble(textBox_frequency.Text);
            }
            catch
            {
                // For example, text "abc" leaves mFrequency at the last value the camera reported
                // rather than zero.
                val = tFrequency.current;
            }

            mFrequency = val;
        }

        private void button_frequency_Click(object sender, System.EventArgs e)
        {
            int retVal = 0;
            // Sends the pending value; on success the refresh rewrites the text box with the value
            // the camera reports back.
            retVal = mCamera.setPWMFrequency(currentPWM.Pwm, mFrequency);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setPWMFrequency returns with error code " + retVal, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                this.RefreshFrequencyControls();
        }

        private void trackBar_frequency_Scroll(object sender, System.EventArgs e)
        {
            int retVal = 0;
            // The track bar holds only whole numbers, so this path can set only integer
            // frequencies.
            retVal = mCamera.setPWMFrequency(currentPWM.Pwm, (float)trackBar_frequency.Value);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setPWMFrequency returns with error code " + retVal, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                this.RefreshFrequencyControls();
        }

        /// <summary>
        /// Reads state and range for currentPWM and syncs the frequency controls; returns false
        /// only when the read fails, and true when the feature is merely unavailable or locked.
        /// </summary>
        private bool RefreshFrequencyControls()
        {
            int retVal = 0;
            BGAPI_FeatureState featureState = new BGAPI_FeatureState();

            // tFrequency is passed by ref, so a successful call replaces the stored range and
            // current value used elsewhere.
            retVal = mCamera.getPWMFrequency(currentPWM.Pwm, ref featureState, ref tFrequency);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.getPWMFrequency returns with error code " + retVal, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                label_frequency.Enabled = false;
                trackBar_frequency.Enabled = false;
                button_frequency.Enabled = false;
                textBox_frequency.Enabled = false;
                return false;
            }
            // Controls are usable only when the setting exists for this output and is not locked;
            // otherwise they are greyed out.
            if (featureState.bIsAvail && !featureState.bIsLock) {
                label_frequency.Enabled = true;
                trackBar_frequency.Enabled = true;
                button_frequency.Enabled = true;
                textBox_frequency.Enabled = true;

                // BeginInit and EndInit defer the track bar's range check on Value, so setting a
                // new range that excludes the old value does not throw in between.
                trackBar_frequency.BeginInit();
                trackBar_frequency.Minimum = (int)tFrequency.minimum;
                trackBar_frequency.Maximum = (int)tFrequency.maximum;
                // The float range is truncated to int: a range of 0.5 to 99.9 with current 12.7
                // gives a bar from 0 to 99 at position 12.
                trackBar_frequency.Value = (int)tFrequency.current;
                trackBar_frequency.EndInit();
                // Writing Text raises textBox_frequency_TextChanged, which copies this value into
                // mFrequency.
                textBox_frequency.Text = tFrequency.current.ToString();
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

        private void textBox_dutycycle_TextChanged(object sender, System.EventArgs e)
        {
            // Same parsing and fallback as the frequency box, using tDutyCycle.current when the
            // text does not parse.
            float val = 0;
            try
            {
                val = (float)Convert.ToDouble(textBox_dutycycle.Text);
            }
            catch
            {
                val = tDutyCycle.current;
            }

            mDutyCycle = val;
        }

        private void button_dutycycle_Click(object sender, System.EventArgs e)
        {
            int retVal = 0;
            // Sends the pending duty cycle; a successful write is followed by a read-back.
            retVal = mCamera.setPWMDutyCycle(currentPWM.Pwm, mDutyCycle);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setPWMDutyCycle returns with error code " + retVal, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                this.RefreshDutyCycleControls();
        }

        private void trackBar_dutycycle_Scroll(object sender, System.EventArgs e)
        {
            int retVal = 0;
            // Sends the integer track bar position at once.
            retVal = mCamera.setPWMDutyCycle(currentPWM.Pwm, (float)trackBar_dutycycle.Value);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setPWMDutyCycle returns with error code " + retVal, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                this.RefreshDutyCycleControls();
        }

        /// <summary>
        /// Same pattern as RefreshFrequencyControls, for the duty cycle range of currentPWM.
        /// </summary>
        private bool RefreshDutyCycleControls()
        {
            int retVal = 0;
            BGAPI_FeatureState featureState = new BGAPI_FeatureState();

            retVal = mCamera.getPWMDutyCycle(currentPWM.Pwm, ref featureState, ref tDutyCycle);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.getPWMDutyCycle returns with error code " + retVal, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                label_dutycycle.Enabled = false;
                trackBar_dutycycle.Enabled = false;
                button_dutycycle.Enabled = false;
                textBox_dutycycle.Enabled = false;
                return false;
            }
            if (featureState.bIsAvail && !featureState.bIsLock) {
                label_dutycycle.Enabled = true;
                trackBar_dutycycle.Enabled = true;
                button_dutycycle.Enabled = true;
                textBox_dutycycle.Enabled = true;

                trackBar_dutycycle.BeginInit();
                trackBar_dutycycle.Minimum = (int)tDutyCycle.minimum;
                trackBar_dutycycle.Maximum = (int)tDutyCycle.maximum;
                // Truncated to int as in the frequency case; the text box below keeps the full
                // float value.
                trackBar_dutycycle.Value = (int)tDutyCycle.current;
                trackBar_dutycycle.EndInit();
                textBox_dutycycle.Text = tDutyCycle.current.ToString();
            }
            else
            {
                label_dutycycle.Enabled = false;
                trackBar_dutycycle.Enabled = false;
                button_dutycycle.Enabled = false;
                textBox_dutycycle.Enabled = false;
            }
            return true;
        }

        private void textBox_opt_TextChanged(object sender, System.EventArgs e)
        {
            // Same parsing and fallback as the other boxes, using tOverPowerThreshold.current.
            float val = 0;
            try
            {
                val = (float)Convert.ToDouble(textBox_opt.Text);
            }
            catch
            {
                val = tOverPowerThreshold.current;
            }

            mOverPowerThreshold = val;
        }

        private void button_opt_Click(object sender, System.EventArgs e)
        {
            int retVal = 0;
            // Sends the pending threshold; a successful write is followed by a read-back.
            retVal = mCamera.setPWMOverPowerThreshold(currentPWM.Pwm, mOverPowerThreshold);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setPWMOverPowerThreshold returns with error code " + retVal, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                this.RefreshOverPowerThresholdControls();
        }

        private void trackBar_opt_Scroll(object sender, System.EventArgs e)
        {
            int retVal = 0;
            // Sends the integer track bar position at once.
            retVal = mCamera.setPWMOverPowerThreshold(currentPWM.Pwm, (float)trackBar_opt.Value);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setPWMOverPowerThreshold returns with error code " + retVal, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                this.RefreshOverPowerThresholdControls();
        }

        /// <summary>
        /// Same pattern as RefreshFrequencyControls, for the over power threshold of currentPWM.
        /// </summary>
        private bool RefreshOverPowerThresholdControls()
        {
            int retVal = 0;
            BGAPI_FeatureState featureState = new BGAPI_FeatureState();

            retVal = mCamera.getPWMOverPowerThreshold(currentPWM.Pwm, ref featureState, ref tOverPowerThreshold);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.getPWMOverPowerThreshold returns with error code " + retVal, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                label_opt.Enabled = false;
                trackBar_opt.Enabled = false;
                button_opt.Enabled = false;
                textBox_opt.Enabled = false;
                return false;
            }
            if (featureState.bIsAvail && !featureState.bIsLock) {

                label_opt.Enabled = true;
                trackBar_opt.Enabled = true;
                button_opt.Enabled = true;
                textBox_opt.Enabled = true;

                trackBar_opt.BeginInit();
                trackBar_opt.Minimum = (int)tOverPowerThreshold.minimum;
                trackBar_opt.Maximum = (int)tOverPowerThreshold.maximum;
                trackBar_opt.Value = (int)tOverPowerThreshold.current;
                trackBar_opt.EndInit();
                textBox_opt.Text = tOverPowerThreshold.current.ToString();
            }
            else
            {
                label_opt.Enabled = false;
                trackBar_opt.Enabled = false;
                button_opt.Enabled = false;
                textBox_opt.Enabled = false;
            }
            return true;
        }

        /// <summary>
        /// Reads the on/off state of currentPWM and syncs the checkbox; unlike the float refreshes
        /// it returns nothing.
        /// </summary>
        private void RefreshEnable()
        {
            int retVal = 0;
            BGAPI_FeatureState featureState = new BGAPI_FeatureState();

            retVal = mCamera.getPWMEnable(currentPWM.Pwm, ref featureState);
            // On a failed read the message is shown and both controls are disabled before the
            // state check below runs.
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.getPWMEnable returns with error code " + retVal,
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                label_enable.Enabled = false;
                enabled.Enabled = false;
            }

            if (featureState.bIsAvail && !featureState.bIsLock) {
                label_enable.Enabled = true;
                enabled.Enabled = true;
                // Assigning a different Checked value raises enabled_CheckedChanged, which sends
                // that value through setPWMEnable.
                enabled.Checked = featureState.bIsEnabled;
            }
            else
            {
                label_enable.Enabled = false;
                enabled.Enabled = false;
            }
        }

        private void enabled_CheckedChanged(object sender, System.EventArgs e)
        {
            int retVal = 0;
            // Writes the checkbox state to the selected output; on success RefreshEnable reads it
            // back.
            retVal = mCamera.setPWMEnable(currentPWM.Pwm, enabled.Checked);
            if (retVal != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setPWMEnable returns with error code " + retVal,
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                this.RefreshEnable();
        }

        // Entry of the PWM selection list, shown without the "BGAPI_" prefix
        public class ViewerPWM
        {
            /// <summary>
            /// PWM output id used in every camera call for this entry.
            /// </summary>
            public BGAPI_PWM Pwm;

            public ViewerPWM(BGAPI_PWM pwm)
            {
                Pwm = pwm;
            }

            /// <summary>
            /// Combo display text: a name that starts with "BGAPI_" loses those six characters, and
            /// any other name is shown unchanged.
            /// </summary>
            public override string ToString()
            {
                string s = "BGAPI_";
                string t = Pwm.ToString();
                if (t.IndexOf(s, 0) == 0)
                    t = t.Substring(s.Length);
                return (t);
            }
        }
    }
}
