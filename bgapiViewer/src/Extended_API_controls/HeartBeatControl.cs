using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Switches the heartbeat on or off and sets its timeout in milliseconds within the camera's
    /// range.
    /// </summary>
    public class HeartBeatControl : PropStateControl
    {
        private System.Windows.Forms.CheckBox checkBox_enable;
        private System.Windows.Forms.Label label_timeout;
        private System.Windows.Forms.TextBox textBox_timeout;
        private System.Windows.Forms.Button button_timeout;
        private System.Windows.Forms.Label label_range;
        private BGAPI.Camera mCamera;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Only the refresh methods set this to true, and only while they fill the controls.
        /// </summary>
        private bool mUpdateFlag = false; // helper flag

        private BGAPI.BGAPI_FeatureState EnableState = new BGAPI.BGAPI_FeatureState();
        private BGAPI.BGAPI_FeatureState TimeoutState = new BGAPI.BGAPI_FeatureState();
        private BGAPI.BGAPIX_TypeRangeINT tTimeout = new BGAPI.BGAPIX_TypeRangeINT();

        public HeartBeatControl(BGAPI.Camera camera)
        {
            // Required for Windows.Forms Designer support
            InitializeComponent();

            mCamera = camera;

            // Refresh also fills EnableState and TimeoutState, so it must run before the
            // availability checks below read them. If it fails, the whole control stays disabled.
            if (RefreshHeartBeatControls() == false)
            {
                this.Enabled = false;
                return;
            }
            // The control is disabled only when neither feature exists. If one exists, its half
            // stays usable.
            if ((EnableState.bIsAvail == false) && (TimeoutState.bIsAvail == false))
            {
                this.Enabled = false;
                return;
            }
            // Each half can be changed only when its own feature is available and not locked.
            if ((EnableState.bIsAvail == false) || (EnableState.bIsLock == true))
                checkBox_enable.Enabled = false;
            if ((TimeoutState.bIsAvail == false) || (TimeoutState.bIsLock == true))
            {
                label_timeout.Enabled = false;
                textBox_timeout.Enabled = false;
                button_timeout.Enabled = false;
                label_range.Enabled = false;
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
            this.checkBox_enable = new System.Windows.Forms.CheckBox();
            this.label_timeout = new System.Windows.Forms.Label();
            this.textBox_timeout = new System.Windows.Forms.TextBox();
            this.button_timeout = new System.Windows.Forms.Button();
            this.label_range = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkBox_enable
            // 
            this.checkBox_enable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox_enable.Location = new System.Drawing.Point(0, 0);
            this.checkBox_enable.Name = "checkBox_enable";
            this.checkBox_enable.Size = new System.Drawing.Size(150, 24);
            this.checkBox_enable.TabIndex = 0;
            this.checkBox_enable.Text = "Enabled";
            this.checkBox_enable.CheckedChanged += new System.EventHandler(this.checkBox_enable_CheckedChanged);
            // 
            // label_timeout
            // 
            this.label_timeout.Location = new System.Drawing.Point(0, 26);
            this.label_timeout.Name = "label_timeout";
            this.label_timeout.Size = new System.Drawing.Size(150, 16);
            this.label_timeout.TabIndex = 1;
            this.label_timeout.Text = "Timeout (ms)";
            // 
            // textBox_timeout
            // 
            this.textBox_timeout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_timeout.Location = new System.Drawing.Point(0, 44);
            this.textBox_timeout.Name = "textBox_timeout";
            this.textBox_timeout.Size = new System.Drawing.Size(100, 20);
            this.textBox_timeout.TabIndex = 2;
            this.textBox_timeout.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_timeout_KeyDown);
            // 
            // button_timeout
            // 
            this.button_timeout.BackColor = System.Drawing.SystemColors.Window;
            this.button_timeout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_timeout.Location = new System.Drawing.Point(104, 44);
            this.button_timeout.Name = "button_timeout";
            this.button_timeout.Size = new System.Drawing.Size(46, 20);
            this.button_timeout.TabIndex = 3;
            this.button_timeout.Text = "set";
            this.button_timeout.UseVisualStyleBackColor = false;
            this.button_timeout.Click += new System.EventHandler(this.button_timeout_Click);
            // 
            // label_range
            // 
            this.label_range.Location = new System.Drawing.Point(0, 68);
            this.label_range.Name = "label_range";
            this.label_range.Size = new System.Drawing.Size(150, 16);
            this.label_range.TabIndex = 4;
            this.label_range.Text = "min - max";
            // 
            // HeartBeatControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.label_range);
            this.Controls.Add(this.button_timeout);
            this.Controls.Add(this.textBox_timeout);
            this.Controls.Add(this.label_timeout);
            this.Controls.Add(this.checkBox_enable);
            this.Name = "HeartBeatControl";
            this.Size = new System.Drawing.Size(150, 86);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Reads both features and shows them. Returns true only when both calls return 1.
        /// </summary>
        public bool RefreshHeartBeatControls()
        {
            if (mCamera.getGVSHeartBeatEnable(ref EnableState) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            // When the enable read fails, the timeout is not read and the controls keep their
            // previous contents.
            if (mCamera.getGVSHeartBeatTimeout(ref TimeoutState, ref tTimeout) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            // The flag keeps these programmatic changes from being sent back to the camera.
            mUpdateFlag = true;
            checkBox_enable.Checked = EnableState.bIsEnabled;
            textBox_timeout.Text = tTimeout.current.ToString();
            // With minimum 100 and maximum 5000 the label reads "100 - 5000 ms".
            label_range.Text = tTimeout.minimum.ToString() + " - " + tTimeout.maximum.ToString() + " ms";
            mUpdateFlag = false;
            return true;
        }
        #endregion Refresh

        #region Interactions
        private void checkBox_enable_CheckedChanged(object sender, System.EventArgs e)
        {
            if (mUpdateFlag == true) return;

            int ret = mCamera.setGVSHeartBeatEnable(checkBox_enable.Checked);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setGVSHeartBeatEnable returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This runs even after an error, so a refused change puts the check box back to the
            // camera's state.
            RefreshHeartBeatControls();
        }

        /// <summary>
        /// Sends the typed timeout unchanged; the camera refuses a value outside its range. Text
        /// that is not a number is replaced by the camera's value.
        /// </summary>
        private void SetTimeout()
        {
            int timeout;
            // TryParse also fails for text outside the Int32 range, so such text is handled like
            // text that is not a number.
            if (Int32.TryParse(textBox_timeout.Text, out timeout) == true)
            {
                int ret = mCamera.setGVSHeartBeatTimeout(timeout);
                if (ret != (int)BGAPI_RetCode.SUCCESS)
                {
                    MessageBox.Show("Camera.setGVSHeartBeatTimeout returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // This runs in every case, so the box always ends up showing the value the camera
            // holds.
            RefreshHeartBeatControls();
        }

        private void button_timeout_Click(object sender, System.EventArgs e)
        {
            if (mUpdateFlag == false)
                SetTimeout();
        }

        private void textBox_timeout_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only Enter sends the value; other keys are left to the text box.
            if ((mUpdateFlag == false) && (e.KeyCode == Keys.Enter))
                SetTimeout();
        }
        #endregion Interactions
    }
}
