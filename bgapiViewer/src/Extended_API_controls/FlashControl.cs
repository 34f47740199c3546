/*
 * Shows the camera's flash on/off state, flash activation mode and flash delay, and writes user
 * changes back to the camera. The constructor calls RefreshFlashControls to read all three
 * features. It disables the whole control if a read fails or if the flash or activation feature is
 * unavailable or locked; otherwise it fills the activation combo. The checkbox and combo handlers
 * write one value, read it back, and reset the widget to the camera's value when the two differ.
 * bUpdateFlag is raised around every change made from code so that those changes skip the
 * handlers' camera writes. Delay writes also pass a trigger delay that is cached on the owning
 * CameraForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// shows and sets the Flash state, activation and delay of the camera.
    /// </summary>
    public class FlashControl : bgapiViewer.Extended_API_controls.PropStateControl
    {
        private System.Windows.Forms.CheckBox checkBox_enabled;
        private ToolTipCombo comboBox_activation;
        private BGAPI.Camera mCamera;
        private CameraForm mCameraForm;
        private System.Windows.Forms.Label label_source;
        /// <summary>
        /// True while code is setting widget values. The change handlers then return without
        /// writing to the camera, which keeps a refresh from echoing values back or recursing.
        /// </summary>
        private bool bUpdateFlag = false;
        private System.Windows.Forms.Button button_delay;
        private System.Windows.Forms.NumericUpDown numericUpDown_delay;
        private System.Windows.Forms.Label label_delay;
        /// <summary>
        /// Filled by getFlash. The constructor checks bIsAvail and bIsLock, and the checkbox shows
        /// bIsEnabled.
        /// </summary>
        private BGAPI.BGAPI_FeatureState FlashState = new BGAPI.BGAPI_FeatureState();
        private BGAPI.BGAPI_FeatureState FlashActivationState = new BGAPI.BGAPI_FeatureState();
        private BGAPI.BGAPI_FeatureState FlashDelayState = new BGAPI.BGAPI_FeatureState();
        /// <summary>
        /// Activation values in camera order plus the index of the current one. The combo items are
        /// added in this same order, so a combo index equals an index into array.
        /// </summary>
        private BGAPI.BGAPIX_TypeListINT tFlashActivation = new BGAPI.BGAPIX_TypeListINT();
        /// <summary>
        /// Delay range with minimum, maximum and current, copied into the NumericUpDown by
        /// RefreshFlashControls.
        /// </summary>
        private BGAPI.BGAPIX_TypeRangeINT tFlashDelay = new BGAPI.BGAPIX_TypeRangeINT();

        private System.ComponentModel.Container components = null;

        public FlashControl(BGAPI.Camera camera, CameraForm camForm)
        {
            components = null;

            InitializeComponent();

            mCamera = camera;
            mCameraForm = camForm;

            int i;
            bool bBoolReturn;
            ViewerFlashActivation ViewerFA;

            // Must run before the checks below, because it fills the state fields they read.
            // Setting Enabled to false on this control also disables all of its child widgets.
            bBoolReturn = RefreshFlashControls();
            if (!bBoolReturn)
            {
                Enabled = false;
                return;
            }

            bBoolReturn = FlashState.bIsAvail && !FlashState.bIsLock;
            if (!bBoolReturn)
            {
                Enabled = false;
                return;
            }

            bBoolReturn = FlashActivationState.bIsAvail && !FlashActivationState.bIsLock;
            if (!bBoolReturn)
            {
                Enabled = false;
                return;
            }
            else
            {
                comboBox_activation.Items.Clear();

                // Wraps each activation value in array order, so that SelectedIndex = current
                // below selects the camera's current mode.
                for (i = 0; i < tFlashActivation.length; i++)
				{
					ViewerFA = new ViewerFlashActivation((BGAPI.BGAPI_Activation)tFlashActivation.array[i]);
					comboBox_activation.Items.Add(ViewerFA);
				}

				bUpdateFlag = true;

				checkBox_enabled.Checked = FlashState.bIsEnabled;

				// SelectedIndex is set only when the list has entries, so the index can refer to
				// an existing item.
				if (tFlashActivation.length > 0)
				{
					comboBox_activation.AdjustDropDownWidth();
					comboBox_activation.SelectedIndex = tFlashActivation.current;
				}

				checkBox_enabled.Checked = FlashState.bIsEnabled;

				bUpdateFlag = false;
            }

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox_enabled = new System.Windows.Forms.CheckBox();
            this.comboBox_activation = new bgapiViewer.ToolTipCombo();
            this.label_source = new System.Windows.Forms.Label();
            this.button_delay = new System.Windows.Forms.Button();
            this.numericUpDown_delay = new System.Windows.Forms.NumericUpDown();
            this.label_delay = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_delay)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBox_enabled
            // 
            this.checkBox_enabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox_enabled.Location = new System.Drawing.Point(0, 0);
            this.checkBox_enabled.Name = "checkBox_enabled";
            this.checkBox_enabled.Size = new System.Drawing.Size(72, 24);
            this.checkBox_enabled.TabIndex = 1;
            this.checkBox_enabled.Text = "Enabled";
            this.checkBox_enabled.CheckedChanged += new System.EventHandler(this.checkBox_enabled_CheckedChanged);
            // 
            // comboBox_activation
            // 
            this.comboBox_activation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_activation.Location = new System.Drawing.Point(0, 47);
            this.comboBox_activation.Name = "comboBox_activation";
            this.comboBox_activation.Size = new System.Drawing.Size(150, 21);
            this.comboBox_activation.TabIndex = 4;
            this.comboBox_activation.SelectedIndexChanged += new System.EventHandler(this.comboBox_activation_SelectedIndexChanged);
            // 
            // label_source
            // 
            this.label_source.AutoSize = true;
            this.label_source.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_source.Location = new System.Drawing.Point(-3, 29);
            this.label_source.Name = "label_source";
            this.label_source.Size = new System.Drawing.Size(98, 13);
            this.label_source.TabIndex = 37;
            this.label_source.Text = "Flash Activation";
            // 
            // button_delay
            // 
            this.button_delay.BackColor = System.Drawing.SystemColors.Window;
            this.button_delay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_delay.Location = new System.Drawing.Point(101, 95);
            this.button_delay.Name = "button_delay";
            this.button_delay.Size = new System.Drawing.Size(49, 21);
            this.button_delay.TabIndex = 46;
            this.button_delay.Text = "set";
            this.button_delay.UseVisualStyleBackColor = false;
            this.button_delay.Click += new System.EventHandler(this.button_delay_Click);
            // 
            // numericUpDown_delay
            // 
            this.numericUpDown_delay.Location = new System.Drawing.Point(3, 95);
            this.numericUpDown_delay.Name = "numericUpDown_delay";
            this.numericUpDown_delay.Size = new System.Drawing.Size(92, 20);
            this.numericUpDown_delay.TabIndex = 45;
            this.numericUpDown_delay.ValueChanged += new System.EventHandler(this.numericUpDown_delay_ValueChanged);
            // 
            // label_delay
            // 
            this.label_delay.AutoSize = true;
            this.label_delay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_delay.Location = new System.Drawing.Point(0, 78);
            this.label_delay.Name = "label_delay";
            this.label_delay.Size = new System.Drawing.Size(73, 13);
            this.label_delay.TabIndex = 44;
            this.label_delay.Text = "Flash Delay";
            // 
            // FlashControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.button_delay);
            this.Controls.Add(this.numericUpDown_delay);
            this.Controls.Add(this.label_delay);
            this.Controls.Add(this.label_source);
            this.Controls.Add(this.comboBox_activation);
            this.Controls.Add(this.checkBox_enabled);
            this.Name = "FlashControl";
            this.Size = new System.Drawing.Size(150, 121);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_delay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        ///sets all my control states based on BGAPI states
        public bool RefreshFlashControls()
        {
            // Reads flash, activation and delay in that order and returns false at the first call
            // that fails. In that case the later state fields keep whatever they held before. The
            // delay widgets are enabled only when the delay feature is available and not locked.
            bool bBoolReturn;

            //get Flash state
            bBoolReturn = mCamera.getFlash(ref FlashState) == (int)BGAPI_RetCode.SUCCESS;
            if (!bBoolReturn) return false;

            //get Flash Activation
            bBoolReturn = mCamera.getFlashActivation(ref FlashActivationState, ref tFlashActivation) == (int)BGAPI_RetCode.SUCCESS;
            if (!bBoolReturn) return false;

            //get Flash Delay
            bBoolReturn = mCamera.getFlashDelay(ref FlashDelayState, ref tFlashDelay) == (int)BGAPI_RetCode.SUCCESS;
            if (!bBoolReturn) return false;

            bBoolReturn = FlashDelayState.bIsAvail && !FlashDelayState.bIsLock;
            if (bBoolReturn)
            {
                numericUpDown_delay.Enabled = true;
                label_delay.Enabled = true;
                button_delay.Enabled = true;

                // Changing Minimum, Maximum or Value can raise ValueChanged, which would otherwise
                // call setFlashDelay.
                bUpdateFlag = true;

                // Minimum and Maximum are set before Value, because NumericUpDown rejects a Value
                // outside its current range.
                numericUpDown_delay.Minimum = (decimal)tFlashDelay.minimum;
                numericUpDown_delay.Maximum = (decimal)tFlashDelay.maximum;
                numericUpDown_delay.Value = (decimal)tFlashDelay.current;

                bUpdateFlag = false;
            }
            else
            {
                numericUpDown_delay.Enabled = false;
                label_delay.Enabled = false;
                button_delay.Enabled = false;
            }

            return true;
        }

        /// <summary>
        /// Runs only for user clicks. The new state is sent, an error is shown on failure, and the
        /// state is always read back afterwards.
        /// </summary>
        private void checkBox_enabled_CheckedChanged(object sender, System.EventArgs e)
        {
            int hr;

            if (!bUpdateFlag)
            {
                hr = mCamera.setFlash(checkBox_enabled.Checked);
                if ((int)BGAPI_RetCode.SUCCESS != hr)
                {
                    MessageBox.Show("Camera.setFlash returns with error code " + hr.ToString(),
                        "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                hr = mCamera.getFlash(ref FlashState);
                if ((int)BGAPI_RetCode.SUCCESS != hr)
                {
                    MessageBox.Show("Camera.getFlash returns with error code " + hr.ToString(),
                        "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // When the camera did not take the new state, the checkbox is reset to the
                // read-back value under bUpdateFlag so this handler does not fire again.
                if (FlashState.bIsEnabled != checkBox_enabled.Checked)
                {
                    // there was an error setting new state, re-update display
                    bUpdateFlag = true;
                    checkBox_enabled.Checked = FlashState.bIsEnabled;
                    bUpdateFlag = false;
                }
            }
        }

        /// <summary>
        /// The selected item is cast to ViewerFlashActivation, which holds because the constructor
        /// adds only that type to the combo.
        /// </summary>
        private void comboBox_activation_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int hr = 0;

            if (!bUpdateFlag)
            {
                //change Flash Activation
                hr = mCamera.setFlashActivation(((ViewerFlashActivation)comboBox_activation.SelectedItem).FlashActivation);

                if ((int)BGAPI_RetCode.SUCCESS != hr)
                {
                    MessageBox.Show("Camera.setFlashActivation returns with error code " + hr.ToString(),
                        "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                //re-read Flash Activation State
                hr = mCamera.getFlashActivation(ref FlashActivationState, ref tFlashActivation);

                if ((int)BGAPI_RetCode.SUCCESS != hr)
                {
                    MessageBox.Show("Camera.getFlashActivation returns with error code " + hr.ToString(),
                        "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Compares the chosen value with the camera's current one after the re-read.
                // Example: the list is [A, B, C] and the user picks C, but the camera stays on A
                // with current 0; the combo is then reset to index 0.
                if ((int)(((ViewerFlashActivation)comboBox_activation.SelectedItem).FlashActivation) != tFlashActivation.array[tFlashActivation.current])
                {
                    //Error setting new Activation, re-read from camera
                    bUpdateFlag = true;
                    comboBox_activation.SelectedIndex = tFlashActivation.current;
                    bUpdateFlag = false;
                }
            }
        }

        /// <summary>
        /// Writes the delay on every user change to the NumericUpDown, each arrow click included.
        /// </summary>
        private void numericUpDown_delay_ValueChanged(object sender, System.EventArgs e)
        {
            int hr, curTriggerDelay;

            if (bUpdateFlag)
                return;

            hr = 0;
            curTriggerDelay = 0;
            // -1 marks that no trigger delay is cached yet. The cache is filled only when
            // getTriggerDelay succeeds and the feature is available and unlocked. Otherwise 0 is
            // passed and the cache stays at -1, so the next change tries the read again.
            if (mCameraForm.LastTriggerDelay == -1)
            {
                BGAPI.BGAPI_FeatureState TriggerDelayState = new BGAPI.BGAPI_FeatureState();
                BGAPI.BGAPIX_TypeRangeINT tTriggerDelay = new BGAPI.BGAPIX_TypeRangeINT();
                hr = mCamera.getTriggerDelay(ref TriggerDelayState, ref tTriggerDelay);
                if (hr == (int)BGAPI_RetCode.SUCCESS && TriggerDelayState.bIsAvail && !TriggerDelayState.bIsLock )
                {
                    mCameraForm.LastTriggerDelay = curTriggerDelay = tTriggerDelay.current;
                }
            }
            else
                curTriggerDelay = mCameraForm.LastTriggerDelay;

            // The decimal Value is cast to int, and any fractional part is dropped.
            hr = mCamera.setFlashDelay((int)numericUpDown_delay.Value, curTriggerDelay);

            if ((int)BGAPI_RetCode.SUCCESS != hr)
            {
                MessageBox.Show("Camera.setFlashDelay returns with error code " + hr.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends the same write as the ValueChanged handler, but without the bUpdateFlag check, so
        /// it resends the shown value even when nothing changed.
        /// </summary>
        private void button_delay_Click(object sender, System.EventArgs e)
        {
            int hr, curTriggerDelay;

            hr = 0;
            curTriggerDelay = 0;
            if (mCameraForm.LastTriggerDelay == -1)
            {
                BGAPI.BGAPI_FeatureState TriggerDelayState = new BGAPI.BGAPI_FeatureState();
                BGAPI.BGAPIX_TypeRangeINT tTriggerDelay = new BGAPI.BGAPIX_TypeRangeINT();
                hr = mCamera.getTriggerDelay(ref TriggerDelayState, ref tTriggerDelay);
                if (hr == (int)BGAPI_RetCode.SUCCESS && TriggerDelayState.bIsAvail && !TriggerDelayState.bIsLock )
                {
                    mCameraForm.LastTriggerDelay = curTriggerDelay = tTriggerDelay.current;
                }
            }
            else
                curTriggerDelay = mCameraForm.LastTriggerDelay;

            hr = mCamera.setFlashDelay((int)numericUpDown_delay.Value, curTriggerDelay);

            if ((int)BGAPI_RetCode.SUCCESS != hr)
            {
                MessageBox.Show("Camera.setFlashDelay returns with error code " + hr.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Combo item for one activation value. The combo displays whatever ToString returns.
        /// </summary>
        public class ViewerFlashActivation
        {
            public BGAPI.BGAPI_Activation FlashActivation;

            public ViewerFlashActivation(BGAPI.BGAPI_Activation fa)
            {
                FlashActivation = fa;
            }

            override public string ToString()
            {
                // The prefix is removed only when the enum name starts with it; for example, a
                // name BGAPI_ACTIVATION_X is shown as X. Other names, and numeric text for values
                // that have no name, are shown unchanged.
                const string pattern = "BGAPI_ACTIVATION_";
                string strp = FlashActivation.ToString();
                if (strp.IndexOf(pattern, 0) == 0)
                {
                    strp = strp.Substring(pattern.Length);
                }
                return strp;
            }
        }
    }
}
