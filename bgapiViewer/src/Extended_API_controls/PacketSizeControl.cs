using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Sets the size in bytes of the stream packets the camera sends, within the camera's range.
    /// </summary>
    public class PacketSizeControl : PropStateControl
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TrackBar trackBar1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label mMinimum;
        private System.Windows.Forms.Label mMaximum;
        private BGAPI.Camera mCamera;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private bool mUpdateFlag = false; // helper flag

        private BGAPI.BGAPI_FeatureState PacketSizeState = new BGAPI.BGAPI_FeatureState();
        private BGAPI.BGAPIX_TypeRangeINT tPacketSize = new BGAPI.BGAPIX_TypeRangeINT();

        public PacketSizeControl(BGAPI.Camera camera)
        {
            // Required for Windows.Forms Designer support
            InitializeComponent();

            mCamera = camera;

            // A failed read, an unavailable feature or a locked one (while images are taken)
            // leaves the control disabled.
            if (RefreshPacketSizeControls() == false)
            {
                this.Enabled = false;
                return;
            }
            if ((PacketSizeState.bIsAvail == false) || (PacketSizeState.bIsLock == true))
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
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.mMinimum = new System.Windows.Forms.Label();
            this.mMaximum = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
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
            // trackBar1
            // 
            this.trackBar1.AutoSize = false;
            this.trackBar1.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar1.Location = new System.Drawing.Point(0, 24);
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(150, 16);
            this.trackBar1.TabIndex = 2;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "min";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "max";
            // 
            // mMinimum
            // 
            this.mMinimum.BackColor = System.Drawing.SystemColors.Window;
            this.mMinimum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMinimum.Location = new System.Drawing.Point(40, 48);
            this.mMinimum.Name = "mMinimum";
            this.mMinimum.Size = new System.Drawing.Size(110, 16);
            this.mMinimum.TabIndex = 5;
            // 
            // mMaximum
            // 
            this.mMaximum.BackColor = System.Drawing.SystemColors.Window;
            this.mMaximum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMaximum.Location = new System.Drawing.Point(40, 72);
            this.mMaximum.Name = "mMaximum";
            this.mMaximum.Size = new System.Drawing.Size(110, 16);
            this.mMaximum.TabIndex = 6;
            // 
            // PacketSizeControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.mMaximum);
            this.Controls.Add(this.mMinimum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.trackBar1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Name = "PacketSizeControl";
            this.Size = new System.Drawing.Size(150, 88);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Reads the packet size and its range and shows them. Returns true only when getPacketSize
        /// returns 1.
        /// </summary>
        public bool RefreshPacketSizeControls()
        {
            if (mCamera.getPacketSize(ref PacketSizeState, ref tPacketSize) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            // The flag keeps these programmatic changes from being sent back to the camera.
            mUpdateFlag = true;
            textBox1.Text = tPacketSize.current.ToString();
            mMinimum.Text = tPacketSize.minimum.ToString();
            mMaximum.Text = tPacketSize.maximum.ToString();
            // BeginInit/EndInit let the limits and the value change without being checked against
            // each other in between.
            trackBar1.BeginInit();
            trackBar1.Minimum = tPacketSize.minimum;
            trackBar1.Maximum = tPacketSize.maximum;
            trackBar1.Value = Math.Min(Math.Max(tPacketSize.current, tPacketSize.minimum), tPacketSize.maximum);
            trackBar1.EndInit();
            mUpdateFlag = false;
            return true;
        }
        #endregion Refresh

        #region Interactions
        /// <summary>
        /// Sends a packet size; afterwards the controls show what the camera reports, so a refused
        /// value does not stay on screen.
        /// </summary>
        private void SetPacketSize(int size)
        {
            int ret = mCamera.setPacketSize(size);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setPacketSize returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            RefreshPacketSizeControls();
        }

        /// <summary>
        /// Sends the typed size unchanged; the camera refuses a value outside its range. Text that
        /// is not a number is replaced by the camera's value.
        /// </summary>
        private void SetTypedPacketSize()
        {
            int size;
            if (Int32.TryParse(textBox1.Text, out size) == true)
                SetPacketSize(size);
            else
                RefreshPacketSizeControls();
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            if (mUpdateFlag == false)
                SetTypedPacketSize();
        }

        private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if ((mUpdateFlag == false) && (e.KeyCode == Keys.Enter))
                SetTypedPacketSize();
        }

        private void trackBar1_Scroll(object sender, System.EventArgs e)
        {
            if (mUpdateFlag == false)
                SetPacketSize(trackBar1.Value);
        }
        #endregion Interactions
    }
}
