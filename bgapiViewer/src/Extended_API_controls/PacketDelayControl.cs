using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Sets the delay between the stream packets the camera sends.
    /// </summary>
    public class PacketDelayControl : PropStateControl
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private BGAPI.Camera mCamera;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private bool mUpdateFlag = false; // helper flag

        private BGAPI.BGAPI_FeatureState PacketDelayState = new BGAPI.BGAPI_FeatureState();
        private BGAPI.BGAPIX_TypeINT tPacketDelay = new BGAPI.BGAPIX_TypeINT();

        public PacketDelayControl(BGAPI.Camera camera)
        {
            // Required for Windows.Forms Designer support
            InitializeComponent();

            mCamera = camera;

            // A failed read, an unavailable feature or a locked one leaves the control disabled.
            if (RefreshPacketDelayControls() == false)
            {
                this.Enabled = false;
                return;
            }
            if ((PacketDelayState.bIsAvail == false) || (PacketDelayState.bIsLock == true))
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
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(100, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.Window;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(104, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(46, 20);
            this.button1.TabIndex = 1;
            this.button1.Text = "set";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // PacketDelayControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Name = "PacketDelayControl";
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Reads the delay and shows it. Returns true only when getGVSPacketDelay returns 1.
        /// </summary>
        public bool RefreshPacketDelayControls()
        {
            if (mCamera.getGVSPacketDelay(ref PacketDelayState, ref tPacketDelay) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            mUpdateFlag = true;
            textBox1.Text = tPacketDelay.current.ToString();
            mUpdateFlag = false;
            return true;
        }
        #endregion Refresh

        #region Interactions
        /// <summary>
        /// Sends the typed delay; the camera refuses a value outside its range. Text that is not a
        /// number is replaced by the camera's value.
        /// </summary>
        private void SetPacketDelay()
        {
            int delay;
            if (Int32.TryParse(textBox1.Text, out delay) == true)
            {
                int ret = mCamera.setGVSPacketDelay(delay);
                if (ret != (int)BGAPI_RetCode.SUCCESS)
                {
                    MessageBox.Show("Camera.setGVSPacketDelay returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            RefreshPacketDelayControls();
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            if (mUpdateFlag == false)
                SetPacketDelay();
        }

        private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if ((mUpdateFlag == false) && (e.KeyCode == Keys.Enter))
                SetPacketDelay();
        }
        #endregion Interactions
    }
}
