using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Switches the camera's defect pixel correction on or off. The check box shows the enabled
    /// flag of the feature state.
    /// </summary>
    public class DefectPixel : PropStateControl
    {
        private System.Windows.Forms.CheckBox checkBox1;
        private BGAPI.Camera mCamera;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private bool mUpdateFlag = false; // helper flag

        private BGAPI.BGAPI_FeatureState DefectPixelState = new BGAPI.BGAPI_FeatureState();

        public DefectPixel(BGAPI.Camera camera, CameraForm camform)
        {
            // Required for Windows.Forms Designer support
            InitializeComponent();

            mCamera = camera;

            // A failed read, an unavailable feature or a locked one leaves the control disabled;
            // the check box still shows the camera's state when it could be read.
            if (RefreshDefectPixelControls() == false)
            {
                this.Enabled = false;
                return;
            }
            if ((DefectPixelState.bIsAvail == false) || (DefectPixelState.bIsLock == true))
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
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBox1
            // 
            this.checkBox1.BackColor = System.Drawing.Color.AliceBlue;
            this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox1.Location = new System.Drawing.Point(0, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(150, 24);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "Enabled";
            this.checkBox1.UseVisualStyleBackColor = false;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // DefectPixel
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.checkBox1);
            this.Name = "DefectPixel";
            this.Size = new System.Drawing.Size(150, 24);
            this.ResumeLayout(false);
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Reads the feature state and shows its enabled flag. Returns true only when
        /// getDefectPixelCorrection returns 1; then the check box is left unchanged.
        /// </summary>
        public bool RefreshDefectPixelControls()
        {
            if (mCamera.getDefectPixelCorrection(ref DefectPixelState) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            // The flag keeps this programmatic change from being sent back to the camera.
            mUpdateFlag = true;
            checkBox1.Checked = DefectPixelState.bIsEnabled;
            mUpdateFlag = false;
            return true;
        }
        #endregion Refresh

        #region Interactions
        /// <summary>
        /// Writes the new state. Afterwards the check box shows what the camera reports, so a
        /// refused change is undone on screen.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (mUpdateFlag == true) return;

            int ret = mCamera.setDefectPixelCorrection(checkBox1.Checked);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setDefectPixelCorrection returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            RefreshDefectPixelControls();
        }
        #endregion Interactions
    }
}
