using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Shows the camera's current timestamp, read only; the button reads it again. The ticks are
    /// turned into a time by CameraForm.getTimeStampString, with the tick length the camera window
    /// read when it opened.
    /// </summary>
    public class TimestampControl : PropStateControl
    {
        private System.Windows.Forms.Label label_timestamp;
        private System.Windows.Forms.Button button_read;
        private BGAPI.Camera mCamera;
        private CameraForm mCameraForm;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private BGAPI.BGAPI_FeatureState TimeStampState = new BGAPI.BGAPI_FeatureState();
        private BGAPI.BGAPIX_TypeINT tHigh = new BGAPI.BGAPIX_TypeINT();
        private BGAPI.BGAPIX_TypeINT tLow = new BGAPI.BGAPIX_TypeINT();
        private BGAPI.BGAPIX_TypeINT tFrequencyHigh = new BGAPI.BGAPIX_TypeINT();
        private BGAPI.BGAPIX_TypeINT tFrequencyLow = new BGAPI.BGAPIX_TypeINT();

        public TimestampControl(BGAPI.Camera camera, CameraForm camform)
        {
            // Required for Windows.Forms Designer support
            InitializeComponent();

            mCamera = camera;
            mCameraForm = camform;

            if (RefreshTimestampControls() == false)
            {
                this.Enabled = false;
                return;
            }
            if (TimeStampState.bIsAvail == false)
                this.Enabled = false;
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
            this.label_timestamp = new System.Windows.Forms.Label();
            this.button_read = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_timestamp
            // 
            this.label_timestamp.BackColor = System.Drawing.SystemColors.Window;
            this.label_timestamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_timestamp.Location = new System.Drawing.Point(0, 0);
            this.label_timestamp.Name = "label_timestamp";
            this.label_timestamp.Size = new System.Drawing.Size(150, 20);
            this.label_timestamp.TabIndex = 0;
            this.label_timestamp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button_read
            // 
            this.button_read.BackColor = System.Drawing.SystemColors.Window;
            this.button_read.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_read.Location = new System.Drawing.Point(0, 24);
            this.button_read.Name = "button_read";
            this.button_read.Size = new System.Drawing.Size(150, 23);
            this.button_read.TabIndex = 1;
            this.button_read.Text = "Read timestamp";
            this.button_read.UseVisualStyleBackColor = false;
            this.button_read.Click += new System.EventHandler(this.button_read_Click);
            // 
            // TimestampControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.button_read);
            this.Controls.Add(this.label_timestamp);
            this.Name = "TimestampControl";
            this.Size = new System.Drawing.Size(150, 47);
            this.ResumeLayout(false);
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Reads the timestamp and shows it. Returns true only when getTimeStamp returns 1; otherwise
        /// the last value stays on screen.
        /// </summary>
        public bool RefreshTimestampControls()
        {
            if (mCamera.getTimeStamp(ref TimeStampState, ref tHigh, ref tLow, ref tFrequencyHigh, ref tFrequencyLow) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            // The words are unsigned 32 bit values carried in ints.
            label_timestamp.Text = mCameraForm.getTimeStampString((ulong)(uint)tHigh.current, (ulong)(uint)tLow.current);
            return true;
        }
        #endregion Refresh

        #region Interactions
        private void button_read_Click(object sender, System.EventArgs e)
        {
            RefreshTimestampControls();
        }
        #endregion Interactions
    }
}
