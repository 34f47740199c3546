using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Selects one of the camera's I/O lines and sets its state, high or low.
    /// </summary>
    public class IOControl : PropStateControl
    {
        private System.Windows.Forms.Label label_line;
        private ToolTipCombo comboBox_line;
        private System.Windows.Forms.CheckBox checkBox_high;
        private BGAPI.Camera mCamera;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private bool mUpdateFlag = false; // helper flag

        private BGAPI.BGAPI_FeatureState LineState = new BGAPI.BGAPI_FeatureState();
        /// <summary>array holds the line numbers, current the index of the selected line.</summary>
        private BGAPI.BGAPIX_TypeListINT tLines = new BGAPI.BGAPIX_TypeListINT();
        /// <summary>current holds the state of every line as bits: bit n set means line n is high.</summary>
        private BGAPI.BGAPIX_TypeINT tLineStatus = new BGAPI.BGAPIX_TypeINT();

        public IOControl(BGAPI.Camera camera, CameraForm camform)
        {
            // Required for Windows.Forms Designer support
            InitializeComponent();

            mCamera = camera;

            if (mCamera.getLines(ref LineState, ref tLines, ref tLineStatus) != (int)BGAPI_RetCode.SUCCESS)
            {
                this.Enabled = false;
                return;
            }
            if (LineState.bIsAvail == false)
            {
                this.Enabled = false;
                return;
            }

            // Items are added in list order, so a combo index is an index into tLines.array.
            comboBox_line.Items.Clear();
            for (int i = 0; i < tLines.length; i++)
            {
                comboBox_line.Items.Add("Line " + tLines.array[i].ToString());
            }
            comboBox_line.AdjustDropDownWidth();
            RefreshIOControls();

            // A locked feature still shows the selected line and its state.
            if (LineState.bIsLock == true)
            {
                comboBox_line.Enabled = false;
                checkBox_high.Enabled = false;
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
            this.label_line = new System.Windows.Forms.Label();
            this.comboBox_line = new ToolTipCombo();
            this.checkBox_high = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label_line
            // 
            this.label_line.Location = new System.Drawing.Point(0, 0);
            this.label_line.Name = "label_line";
            this.label_line.Size = new System.Drawing.Size(150, 16);
            this.label_line.TabIndex = 0;
            this.label_line.Text = "Line";
            // 
            // comboBox_line
            // 
            this.comboBox_line.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_line.Location = new System.Drawing.Point(0, 17);
            this.comboBox_line.Name = "comboBox_line";
            this.comboBox_line.Size = new System.Drawing.Size(150, 21);
            this.comboBox_line.TabIndex = 1;
            this.comboBox_line.SelectedIndexChanged += new System.EventHandler(this.comboBox_line_SelectedIndexChanged);
            // 
            // checkBox_high
            // 
            this.checkBox_high.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox_high.Location = new System.Drawing.Point(0, 42);
            this.checkBox_high.Name = "checkBox_high";
            this.checkBox_high.Size = new System.Drawing.Size(150, 24);
            this.checkBox_high.TabIndex = 2;
            this.checkBox_high.Text = "High";
            this.checkBox_high.CheckedChanged += new System.EventHandler(this.checkBox_high_CheckedChanged);
            // 
            // IOControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.checkBox_high);
            this.Controls.Add(this.comboBox_line);
            this.Controls.Add(this.label_line);
            this.Name = "IOControl";
            this.Size = new System.Drawing.Size(150, 66);
            this.ResumeLayout(false);
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Rereads the lines, selects the camera's selected line and shows its state. Returns true
        /// only when getLines returns 1 with a selected index inside the list.
        /// </summary>
        public bool RefreshIOControls()
        {
            if (mCamera.getLines(ref LineState, ref tLines, ref tLineStatus) != (int)BGAPI_RetCode.SUCCESS)
                return false;
            if ((tLines.current < 0) || (tLines.current >= comboBox_line.Items.Count))
                return false;

            // The flag keeps these programmatic changes from being sent back to the camera.
            mUpdateFlag = true;
            comboBox_line.SelectedIndex = tLines.current;
            checkBox_high.Checked = IsHigh(tLines.array[tLines.current]);
            mUpdateFlag = false;
            return true;
        }

        private bool IsHigh(int line)
        {
            return (tLineStatus.current & (1 << line)) != 0;
        }
        #endregion Refresh

        #region Interactions
        /// <summary>
        /// Selects the chosen line in the camera, keeping the state it has.
        /// </summary>
        private void comboBox_line_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (mUpdateFlag == true) return;
            if (comboBox_line.SelectedIndex < 0) return;

            int line = tLines.array[comboBox_line.SelectedIndex];
            SetLine(line, IsHigh(line));
        }

        /// <summary>
        /// Sets the selected line high or low.
        /// </summary>
        private void checkBox_high_CheckedChanged(object sender, System.EventArgs e)
        {
            if (mUpdateFlag == true) return;
            if (comboBox_line.SelectedIndex < 0) return;

            SetLine(tLines.array[comboBox_line.SelectedIndex], checkBox_high.Checked);
        }

        /// <summary>
        /// Writes the line and its state; afterwards the controls show what the camera reports.
        /// </summary>
        private void SetLine(int line, bool high)
        {
            int ret = mCamera.setLines(line, high);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setLines returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            RefreshIOControls();
        }
        #endregion Interactions
    }
}
