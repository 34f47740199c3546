/*
 * Panel that shows and changes a camera's exposure time and exposure mode through the BGAPI camera
 * object. RefreshExposureControls reads the exposure state, the integer exposure range and the
 * mode list into fields that every handler shares. It then fills the min/max/prev/next labels and
 * maps the range onto a log-scaled track bar. The text box, set button, Enter key and track bar
 * each write an exposure time with setExposure and, on success, re-read through
 * RefreshExposureControls so the display follows what the camera reports. The mode combo writes
 * the chosen mode, and m_DisableRefresh must be set around any selection made in code so that the
 * change handler does not send it back to the camera.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	public class ExposureControl : PropStateControl
	{
		private TextBox textBox1;
		private Button button1;

        /// <summary>
        /// Availability and lock flags of the exposure feature, filled by getExposure in
        /// RefreshExposureControls.
        /// </summary>
        BGAPI.BGAPI_FeatureState ExposureState; 
        /// <summary>
        /// Exposure range read from the camera (minimum, maximum, prev, next, current), used by the
        /// labels, the track bar mapping and the text fallback.
        /// </summary>
        BGAPI.BGAPIX_TypeRangeINT tExposure;
        private BGAPI.Camera mCamera;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label mMinimum;
        private Label mMaximum;
        private Label mPrevious;
        private Label mNext;
        private TrackBar trackBar1;

        /// <summary>
        /// Exposure time the set button sends; typing updates it, and a refresh resets it to the
        /// camera's current value whenever the feature is available.
        /// </summary>
        int mExposureTime;
        BGAPI.BGAPI_FeatureState StateOfExpoMode;
        /// <summary>
        /// Mode list read from the camera; current is an index into array, as both the combo's
        /// SelectedIndex and the comparison in the mode handler use it.
        /// </summary>
        BGAPI.BGAPIX_TypeListINT tExposureMode;

        private Container components = null;

		public ExposureControl(BGAPI.Camera camera, CameraForm camform)
		{
            InitializeComponent();

            this.mCamera = camera;
            ViewerExposureMode viewerExposureMode;

            // If either read fails the whole control is disabled and the mode combo is never
            // filled.
            if (RefreshExposureControls() == false) { this.Enabled = false; return; }

            // The control stays enabled as long as either exposure time or exposure mode is
            // available and unlocked; enabling of the individual time controls is left to
            // RefreshExposureControls.
            if ((ExposureState.bIsAvail == false || ExposureState.bIsLock == true) &&
                (StateOfExpoMode.bIsAvail == false || StateOfExpoMode.bIsLock == true))
                this.Enabled = false;

            if (ExposureState.bIsAvail == true)
            {
                mExposureTime = tExposure.current;
                textBox1.Text = mExposureTime.ToString();
            }

            toolTipCombo_expomode.Enabled = StateOfExpoMode.bIsAvail;
            if (toolTipCombo_expomode.Enabled == true)
            {
                toolTipCombo_expomode.Items.Clear();
                for (int i = 0; i < tExposureMode.length; i++)
                {
                    // Items wrap the enum value so the combo shows the shortened name from
                    // ViewerExposureMode.ToString, in the camera's list order.
                    viewerExposureMode = new ViewerExposureMode((BGAPI.BGAPI_ExposureMode)tExposureMode.array[i]);
                    toolTipCombo_expomode.Items.Add(viewerExposureMode);
                }
                // Suppresses the mode handler so setting the initial selection does not write the
                // mode back to the camera.
                m_DisableRefresh = true;
                toolTipCombo_expomode.SelectedIndex = tExposureMode.current;
                toolTipCombo_expomode.AdjustDropDownWidth();
                m_DisableRefresh=false;
            }

		}

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
		protected override void Dispose( bool disposing )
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.mMinimum = new System.Windows.Forms.Label();
            this.mMaximum = new System.Windows.Forms.Label();
            this.mPrevious = new System.Windows.Forms.Label();
            this.mNext = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.toolTipCombo_expomode = new bgapiViewer.ToolTipCombo();
            this.label_mode = new System.Windows.Forms.Label();
            this.label_time = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.Location = new System.Drawing.Point(0, 61);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(80, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.Window;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(80, 61);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(70, 20);
            this.button1.TabIndex = 1;
            this.button1.Text = "set";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 109);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "min";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 133);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "max";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 157);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "prev";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 181);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "next";
            // 
            // mMinimum
            // 
            this.mMinimum.BackColor = System.Drawing.SystemColors.Window;
            this.mMinimum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMinimum.Location = new System.Drawing.Point(40, 109);
            this.mMinimum.Name = "mMinimum";
            this.mMinimum.Size = new System.Drawing.Size(110, 16);
            this.mMinimum.TabIndex = 6;
            this.mMinimum.Text = "label5";
            // 
            // mMaximum
            // 
            this.mMaximum.BackColor = System.Drawing.SystemColors.Window;
            this.mMaximum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMaximum.Location = new System.Drawing.Point(40, 133);
            this.mMaximum.Name = "mMaximum";
            this.mMaximum.Size = new System.Drawing.Size(110, 16);
            this.mMaximum.TabIndex = 7;
            this.mMaximum.Text = "label6";
            // 
            // mPrevious
            // 
            this.mPrevious.BackColor = System.Drawing.SystemColors.Window;
            this.mPrevious.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mPrevious.Location = new System.Drawing.Point(40, 157);
            this.mPrevious.Name = "mPrevious";
            this.mPrevious.Size = new System.Drawing.Size(110, 16);
            this.mPrevious.TabIndex = 8;
            this.mPrevious.Text = "label7";
            // 
            // mNext
            // 
            this.mNext.BackColor = System.Drawing.SystemColors.Window;
            this.mNext.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mNext.Location = new System.Drawing.Point(40, 181);
            this.mNext.Name = "mNext";
            this.mNext.Size = new System.Drawing.Size(110, 16);
            this.mNext.TabIndex = 9;
            this.mNext.Text = "label8";
            // 
            // trackBar1
            // 
            this.trackBar1.AllowDrop = true;
            this.trackBar1.AutoSize = false;
            this.trackBar1.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar1.Cursor = System.Windows.Forms.Cursors.Default;
            this.trackBar1.Location = new System.Drawing.Point(0, 85);
            this.trackBar1.Maximum = 100;
            this.trackBar1.Minimum = 5;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(150, 16);
            this.trackBar1.TabIndex = 10;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar1.Value = 5;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // toolTipCombo_expomode
            // 
            this.toolTipCombo_expomode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolTipCombo_expomode.FormattingEnabled = true;
            this.toolTipCombo_expomode.Location = new System.Drawing.Point(0, 17);
            this.toolTipCombo_expomode.Name = "toolTipCombo_expomode";
            this.toolTipCombo_expomode.Size = new System.Drawing.Size(150, 21);
            this.toolTipCombo_expomode.TabIndex = 11;
            this.toolTipCombo_expomode.SelectedIndexChanged += new System.EventHandler(this.toolTipCombo_expomode_SelectedIndexChanged);
            // 
            // label_mode
            // 
            this.label_mode.AutoSize = true;
            this.label_mode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_mode.Location = new System.Drawing.Point(-3, 0);
            this.label_mode.Name = "label_mode";
            this.label_mode.Size = new System.Drawing.Size(94, 13);
            this.label_mode.TabIndex = 37;
            this.label_mode.Text = "Exposure Mode";
            // 
            // label_time
            // 
            this.label_time.AutoSize = true;
            this.label_time.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_time.Location = new System.Drawing.Point(-3, 44);
            this.label_time.Name = "label_time";
            this.label_time.Size = new System.Drawing.Size(90, 13);
            this.label_time.TabIndex = 38;
            this.label_time.Text = "Exposure Time";
            // 
            // ExposureControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.label_time);
            this.Controls.Add(this.label_mode);
            this.Controls.Add(this.toolTipCombo_expomode);
            this.Controls.Add(this.trackBar1);
            this.Controls.Add(this.mNext);
            this.Controls.Add(this.mPrevious);
            this.Controls.Add(this.mMaximum);
            this.Controls.Add(this.mMinimum);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Name = "ExposureControl";
            this.Size = new System.Drawing.Size(150, 202);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void textBox1_TextChanged(object sender, System.EventArgs e)
        {
            int t = 0;
            try
                {
                // Text that does not convert to an int (including empty text) falls back to the
                // camera's current exposure, so the button then resends that value.
                t = System.Convert.ToInt32(textBox1.Text);
                }
            catch
                {
                t = tExposure.current;
                }

            mExposureTime = t;
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Nothing changes on failure; on success the refresh overwrites mExposureTime with the
            // value the camera now reports, and the text box then shows it.
            if (mCamera.setExposure(mExposureTime) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
                {
                RefreshExposureControls();
                textBox1.Text = mExposureTime.ToString();
                }
        }

        /// <summary>
        /// Returns false only when reading exposure or exposure mode fails; an unavailable exposure
        /// feature still returns true but greys out the time controls and leaves labels, track bar
        /// and mExposureTime untouched.
        /// </summary>
        private bool RefreshExposureControls()
            {
            if (mCamera.getExposure(ref ExposureState, ref tExposure) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
            if (mCamera.getExposureMode(ref StateOfExpoMode, ref tExposureMode) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;

            if (ExposureState.bIsAvail == false) EnableControls(false);
            else
                {
                if (ExposureState.bIsLock == false) EnableControls(true);
                else EnableControls(false);

                mMinimum.Text = tExposure.minimum.ToString();
                mMaximum.Text = tExposure.maximum.ToString();
                mPrevious.Text = tExposure.prev.ToString();
                mNext.Text = tExposure.next.ToString();

                trackBar1.BeginInit();
                // The track bar works in hundredths of a decade: with range 10 to 1000 and current
                // 100 it gets Minimum 100, Maximum 301 and Value 200. The +1 lets the top position
                // reach past the truncated maximum, and the scroll handler clamps it back.
                trackBar1.Maximum = (int)(100 * Math.Log10(tExposure.maximum)) + 1;
                trackBar1.Minimum = (int)(100 * Math.Log10(tExposure.minimum));
                trackBar1.Value = (int)(100 * Math.Log10(tExposure.current));
                trackBar1.EndInit();
                
                mExposureTime = tExposure.current;
                }

            // everything went fine
            return true;
            }

        private void EnableControls(bool enable)
            {
            mMinimum.Enabled = enable;
            mMaximum.Enabled = enable; 
            mPrevious.Enabled = enable; 
            mNext.Enabled = enable; 
            trackBar1.Enabled = enable;
            button1.Enabled = enable; 
            textBox1.Enabled = enable; 
            label1.Enabled = enable; 
            label2.Enabled = enable; 
            label3.Enabled = enable;
            label4.Enabled = enable;
            }

        private void trackBar1_Scroll(object sender, System.EventArgs e)
            {
            // Inverse of the log mapping: Value 250 gives 10^2.5 = 316.2, truncated to 316.
            double v = Math.Pow(10, trackBar1.Value / 100.0);
            int r = (int) v;
            // A position that maps back onto the current exposure is nudged up by one, so each
            // scroll step requests a new value.
            if (r == tExposure.current) r++;
            // Clamps into the camera range; for example, Maximum 301 gives 10^3.01 = 1023, which
            // is cut back to 1000.
            if(r > tExposure.maximum)
                r = tExposure.maximum;
            else
                if(r < tExposure.minimum)
                    r = tExposure.minimum;
            if(mCamera.setExposure(r) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
                {
                RefreshExposureControls();
                textBox1.Text = mExposureTime.ToString();
                }
            }

        private void textBox1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
            {
            // Enter writes the typed value straight to the camera instead of waiting for the set
            // button.
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
                {
                int exposureTime = 0;
                try
                {
                    exposureTime = System.Convert.ToInt32(textBox1.Text);
                    int r = 0;
                    // On an error code the message shows it and mExposureTime keeps its previous
                    // value; either way, the refresh and the text reset show what the camera now
                    // holds.
                    if ((r = mCamera.setExposure(exposureTime)) != (int)BGAPI.BGAPI_RetCode.SUCCESS)
                    MessageBox.Show("Function setExposure retunred with error " + r.ToString(), "Error - Extended API Exposure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else
                        mExposureTime = exposureTime;
                    RefreshExposureControls();
                    textBox1.Text = mExposureTime.ToString();
                }
                catch
                {
                    // Reached for example when the text does not convert to an int; the text box
                    // keeps the rejected text.
                    MessageBox.Show("Invalid input. Only integer values between minimum and maximum were accepted.", "Error - Extended API Exposure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                }
            }

        private void toolTipCombo_expomode_SelectedIndexChanged(object sender, System.EventArgs e)
            {
            // Skipped while code itself changes the selection.
            if (m_DisableRefresh == false)
                {
                int r = 0;
                ViewerExposureMode selected = (ViewerExposureMode)toolTipCombo_expomode.SelectedItem;
                if ((r = mCamera.setExposureMode(selected.ExposureMode)) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
                    RefreshExposureControls();
                else
                    MessageBox.Show("Camera.setExposureMode returns with error code " + r.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // keep the combo in line with the mode the camera reports
                if ((int)selected.ExposureMode != tExposureMode.array[tExposureMode.current])
                    {
                    // After a failed write tExposureMode still holds the last read, so the combo
                    // returns to the previous mode; the flag keeps that reselection from writing
                    // to the camera again.
                    m_DisableRefresh = true;
                    toolTipCombo_expomode.SelectedIndex = tExposureMode.current;
                    m_DisableRefresh = false;
                    }
                }
            }

        public class ViewerExposureMode
        {
            public BGAPI.BGAPI_ExposureMode ExposureMode;

            //initializes the combobox items
            public ViewerExposureMode(BGAPI.BGAPI_ExposureMode ro)
            {
                ExposureMode = ro;
            }

            /// <summary>
            /// Handle text in combobox
            /// </summary>
            public override string ToString()
            {
                // The displayed enum name drops this prefix only when it starts with it; other
                // names show unchanged.
                string prefix = "BGAPI_EXPOSUREMODE_";
                string item = ExposureMode.ToString();

                if (item.IndexOf(prefix, 0) == 0)
                {
                    item = item.Substring(prefix.Length);
                }

                return item;
            }
        }

        // member following
        private ToolTipCombo toolTipCombo_expomode;
        /// <summary>
        /// Set while code changes the mode combo's selection, so its handler skips the camera
        /// write.
        /// </summary>
        private bool m_DisableRefresh;
        private Label label_mode;
        private Label label_time;

    }
}
