using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Action commands: sets the camera's device key and sends an action command with a device
    /// key. The camera acts on the command only when the key is its own. The key typed last is kept
    /// in CameraForm.LastDeviceKey and shown again when the editor is opened again.
    /// </summary>
    public class SystemCommandControl : PropStateControl
    {
        private System.Windows.Forms.Label label_key;
        private System.Windows.Forms.TextBox textBox_key;
        private System.Windows.Forms.Button button_set;
        private System.Windows.Forms.Label label_camerakey;
        private System.Windows.Forms.Button button_send;
        private BGAPI.Camera mCamera;
        private CameraForm mCameraForm;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private bool mUpdateFlag = false; // helper flag

        private BGAPI.BGAPI_FeatureState ActionState = new BGAPI.BGAPI_FeatureState();
        private BGAPI.BGAPIX_TypeRangeINT tDeviceKey = new BGAPI.BGAPIX_TypeRangeINT();

        public SystemCommandControl(BGAPI.Camera camera, CameraForm camform)
        {
            // Required for Windows.Forms Designer support
            InitializeComponent();

            mCamera = camera;
            mCameraForm = camform;

            // The text box shows the key typed last, not the camera's key.
            mUpdateFlag = true;
            textBox_key.Text = mCameraForm.LastDeviceKey.ToString();
            mUpdateFlag = false;

            if (RefreshSystemCommandControls() == false)
            {
                this.Enabled = false;
                return;
            }
            if ((ActionState.bIsAvail == false) || (ActionState.bIsLock == true))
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
            this.label_key = new System.Windows.Forms.Label();
            this.textBox_key = new System.Windows.Forms.TextBox();
            this.button_set = new System.Windows.Forms.Button();
            this.label_camerakey = new System.Windows.Forms.Label();
            this.button_send = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_key
            // 
            this.label_key.Location = new System.Drawing.Point(0, 0);
            this.label_key.Name = "label_key";
            this.label_key.Size = new System.Drawing.Size(150, 16);
            this.label_key.TabIndex = 0;
            this.label_key.Text = "Device key";
            // 
            // textBox_key
            // 
            this.textBox_key.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_key.Location = new System.Drawing.Point(0, 17);
            this.textBox_key.Name = "textBox_key";
            this.textBox_key.Size = new System.Drawing.Size(100, 20);
            this.textBox_key.TabIndex = 1;
            this.textBox_key.TextChanged += new System.EventHandler(this.textBox_key_TextChanged);
            // 
            // button_set
            // 
            this.button_set.BackColor = System.Drawing.SystemColors.Window;
            this.button_set.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_set.Location = new System.Drawing.Point(104, 17);
            this.button_set.Name = "button_set";
            this.button_set.Size = new System.Drawing.Size(46, 20);
            this.button_set.TabIndex = 2;
            this.button_set.Text = "set";
            this.button_set.UseVisualStyleBackColor = false;
            this.button_set.Click += new System.EventHandler(this.button_set_Click);
            // 
            // label_camerakey
            // 
            this.label_camerakey.Location = new System.Drawing.Point(0, 41);
            this.label_camerakey.Name = "label_camerakey";
            this.label_camerakey.Size = new System.Drawing.Size(150, 16);
            this.label_camerakey.TabIndex = 3;
            this.label_camerakey.Text = "Camera key:";
            // 
            // button_send
            // 
            this.button_send.BackColor = System.Drawing.SystemColors.Window;
            this.button_send.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_send.Location = new System.Drawing.Point(0, 60);
            this.button_send.Name = "button_send";
            this.button_send.Size = new System.Drawing.Size(150, 23);
            this.button_send.TabIndex = 4;
            this.button_send.Text = "Send action command";
            this.button_send.UseVisualStyleBackColor = false;
            this.button_send.Click += new System.EventHandler(this.button_send_Click);
            // 
            // SystemCommandControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.button_send);
            this.Controls.Add(this.label_camerakey);
            this.Controls.Add(this.button_set);
            this.Controls.Add(this.textBox_key);
            this.Controls.Add(this.label_key);
            this.Name = "SystemCommandControl";
            this.Size = new System.Drawing.Size(150, 83);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Reads the camera's device key and shows it. Returns true only when getActionCommands
        /// returns 1.
        /// </summary>
        public bool RefreshSystemCommandControls()
        {
            if (mCamera.getActionCommands(ref ActionState, ref tDeviceKey) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            label_camerakey.Text = "Camera key: " + ((uint)tDeviceKey.current).ToString();
            return true;
        }
        #endregion Refresh

        #region Interactions
        /// <summary>
        /// Keeps a valid typed key in CameraForm.LastDeviceKey; other text leaves it unchanged.
        /// </summary>
        private void textBox_key_TextChanged(object sender, System.EventArgs e)
        {
            if (mUpdateFlag == true) return;

            uint key;
            if (UInt32.TryParse(textBox_key.Text.Trim(), out key) == true)
                mCameraForm.LastDeviceKey = key;
        }

        /// <summary>
        /// Returns false, and shows the last valid key again, when the text is not a key.
        /// </summary>
        private bool CheckTypedKey()
        {
            uint key;
            if (UInt32.TryParse(textBox_key.Text.Trim(), out key) == true)
                return true;

            mUpdateFlag = true;
            textBox_key.Text = mCameraForm.LastDeviceKey.ToString();
            mUpdateFlag = false;
            return false;
        }

        /// <summary>
        /// Makes the typed key the camera's device key; the camera refuses a key outside its range.
        /// </summary>
        private void button_set_Click(object sender, System.EventArgs e)
        {
            if (CheckTypedKey() == false) return;

            int ret = mCamera.setActionCommands(unchecked((int)mCameraForm.LastDeviceKey));
            if (ret != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setActionCommands returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            RefreshSystemCommandControls();
        }

        /// <summary>
        /// Sends an action command with the typed key.
        /// </summary>
        private void button_send_Click(object sender, System.EventArgs e)
        {
            if (CheckTypedKey() == false) return;

            int ret = mCamera.doActionCommand(unchecked((int)mCameraForm.LastDeviceKey));
            if (ret != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.doActionCommand returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion Interactions
    }
}
