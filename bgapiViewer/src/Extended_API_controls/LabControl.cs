/*
 * A WinForms user control that shows and sets a camera's offset or gain for the L, a and b
 * channels through a BGAPI Camera object. The constructor reads all six feature states and ranges
 * from the camera, fills the combo box with the modes that have at least one available channel,
 * and reselects the mode remembered on the CameraForm. RefreshLabControls fills the three rows
 * (label, text box, set button, track bar) from the cached state of whichever mode is selected.
 * Typed text is filtered character by character and parsed into mL, ma or mb, which Enter or the
 * set button clamps and writes to the camera; a track bar scroll writes its position directly.
 * Every successful write re-reads all six features and refreshes the rows, and mUpdateFlag keeps
 * the input handlers quiet while the controls are being filled in code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// One instance drives one camera; it reads state from the camera at construction and after
    /// each successful write, never on a timer.
    /// </summary>
    public class LabControl : PropStateControl
    {
        private Camera mCamera;
        private CameraForm mCameraForm;
        /// <summary>
        /// True while controls are being set in code; the combo, key and button handlers return at
        /// once while it is set.
        /// </summary>
        private bool mUpdateFlag;

        /// <summary>
        /// Range and current value of each offset channel, filled through ref by the camera's
        /// getOffset calls in UpdateLabControls.
        /// </summary>
        private BGAPIX_TypeRangeINT mtOL = new BGAPIX_TypeRangeINT();
        private BGAPIX_TypeRangeINT mtOa = new BGAPIX_TypeRangeINT();
        private BGAPIX_TypeRangeINT mtOb = new BGAPIX_TypeRangeINT();
        /// <summary>
        /// Range and current value of each gain channel as floats, filled by the getGain calls in
        /// UpdateLabControls.
        /// </summary>
        private BGAPIX_TypeRangeFLOAT mtGL = new BGAPIX_TypeRangeFLOAT();
        private BGAPIX_TypeRangeFLOAT mtGa = new BGAPIX_TypeRangeFLOAT();
        private BGAPIX_TypeRangeFLOAT mtGb = new BGAPIX_TypeRangeFLOAT();

        /// <summary>
        /// Availability and lock flags for each of the six features; a row is enabled only when its
        /// feature is available and not locked.
        /// </summary>
        private BGAPI_FeatureState mStateOL = new BGAPI_FeatureState();
        private BGAPI_FeatureState mStateOa = new BGAPI_FeatureState();
        private BGAPI_FeatureState mStateOb = new BGAPI_FeatureState();
        private BGAPI_FeatureState mStateGL = new BGAPI_FeatureState();
        private BGAPI_FeatureState mStateGa = new BGAPI_FeatureState();
        private BGAPI_FeatureState mStateGb = new BGAPI_FeatureState();

        /// <summary>
        /// Text each box held after its last TextChanged run, restored when a disallowed character
        /// is typed.
        /// </summary>
        private string mOldL;
        private string mOlda;
        private string mOldb;
        /// <summary>
        /// Value parsed from each box: an integer for Offset, stored as a double, or a double for
        /// Gain; 0 whenever parsing fails.
        /// </summary>
        private double mL;
        private double ma;
        private double mb;

        /// <summary>
        /// Track bars work in hundredths of a gain unit, so a gain of 2.5 sits at position 250.
        /// </summary>
        private const float mTrackBarFactor = 100.0f;

        private ToolTipCombo comboBox1;
        private System.Windows.Forms.TrackBar trackBar_L;
        private System.Windows.Forms.Button button_L;
        private System.Windows.Forms.TextBox textBox_L;
        private System.Windows.Forms.Label label_L;
        private System.Windows.Forms.TrackBar trackBar_a;
        private System.Windows.Forms.Button button_a;
        private System.Windows.Forms.TextBox textBox_a;
        private System.Windows.Forms.Label label_a;
        private System.Windows.Forms.TrackBar trackBar_b;
        private System.Windows.Forms.Button button_b;
        private System.Windows.Forms.TextBox textBox_b;
        private System.Windows.Forms.Label label_b;
        private System.ComponentModel.Container components = null;


        /// <summary>
        /// InitializeComponent has to run first, because the camera read and the combo filling
        /// below both touch the created controls.
        /// </summary>
        public LabControl(Camera camera, CameraForm camform)
        {
            InitializeComponent();
            mCamera = camera;
            mCameraForm = camform;

            // If any of the six reads fails, the whole control is disabled and the combo stays
            // empty.
            if (!UpdateLabControls())
            {
                this.Enabled = false;
                return;
            }

            // Each mode is listed only when at least one of its three channels is available, so
            // the list has zero, one or two entries.
            comboBox1.Items.Clear();
            if (mStateOL.bIsAvail || mStateOa.bIsAvail || mStateOb.bIsAvail)
                comboBox1.Items.Add("Offset");
            if (mStateGL.bIsAvail || mStateGa.bIsAvail || mStateGb.bIsAvail)
                comboBox1.Items.Add("Gain");

            // Neither mode available: the control is disabled with no selection, so no handler
            // ever sees a null SelectedItem.
            if (0 == comboBox1.Items.Count)
            {
                this.Enabled = false;
                return;
            }

            // Looks for the mode last chosen on this CameraForm; if it is no longer listed, the
            // first entry is used.
            int iItemNo = 0;
            for (int ii = 0; ii < comboBox1.Items.Count; ii++)
            {
                if (comboBox1.Items[ii].ToString() == camform.LastLabItem)
                {
                    iItemNo = ii;
                    break;
                }
            }

            mUpdateFlag = true;  // to omit handling the eventhandler SelectedIndexChanged
            comboBox1.AdjustDropDownWidth();
            comboBox1.SelectedIndex = iItemNo;
            mUpdateFlag = false;

            // The states read a moment ago are still current, so the rows are filled without a
            // second camera read.
            RefreshLabControls(false);

        }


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
            this.comboBox1 = new ToolTipCombo();
            this.trackBar_L = new System.Windows.Forms.TrackBar();
            this.button_L = new System.Windows.Forms.Button();
            this.textBox_L = new System.Windows.Forms.TextBox();
            this.label_L = new System.Windows.Forms.Label();
            this.trackBar_a = new System.Windows.Forms.TrackBar();
            this.button_a = new System.Windows.Forms.Button();
            this.textBox_a = new System.Windows.Forms.TextBox();
            this.label_a = new System.Windows.Forms.Label();
            this.trackBar_b = new System.Windows.Forms.TrackBar();
            this.button_b = new System.Windows.Forms.Button();
            this.textBox_b = new System.Windows.Forms.TextBox();
            this.label_b = new System.Windows.Forms.Label();

            ((System.ComponentModel.ISupportInitialize)(this.trackBar_L)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_a)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_b)).BeginInit();
            this.SuspendLayout();

            // comboBox1
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(0, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(150, 21);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);

            // trackBar_L
            this.trackBar_L.AllowDrop = true;
            this.trackBar_L.AutoSize = false;
            this.trackBar_L.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar_L.Cursor = System.Windows.Forms.Cursors.Default;
            this.trackBar_L.Location = new System.Drawing.Point(5, 81);
            this.trackBar_L.Maximum = 100;
            this.trackBar_L.Minimum = 5;
            this.trackBar_L.Name = "trackBar_L";
            this.trackBar_L.Size = new System.Drawing.Size(143, 21);
            this.trackBar_L.TabIndex = 38;
            this.trackBar_L.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_L.Value = 5;
            this.trackBar_L.Scroll += new System.EventHandler(this.trackBar_L_Scroll);

            // button_L
            this.button_L.BackColor = System.Drawing.SystemColors.Window;
            this.button_L.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_L.Location = new System.Drawing.Point(102, 57);
            this.button_L.Name = "button_L";
            this.button_L.Size = new System.Drawing.Size(46, 20);
            this.button_L.TabIndex = 37;
            this.button_L.Text = "set";
            this.button_L.UseVisualStyleBackColor = false;
            this.button_L.Click += new System.EventHandler(this.button_L_Click);

            // textBox_L
            this.textBox_L.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_L.Location = new System.Drawing.Point(5, 57);
            this.textBox_L.Name = "textBox_L";
            this.textBox_L.Size = new System.Drawing.Size(91, 20);
            this.textBox_L.TabIndex = 36;
            this.textBox_L.TextChanged += new System.EventHandler(this.textBox_L_TextChanged);
            this.textBox_L.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_L_KeyDown);

            // label_L
            this.label_L.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_L.Location = new System.Drawing.Point(2, 38);
            this.label_L.Name = "label_L";
            this.label_L.Size = new System.Drawing.Size(104, 16);
            this.label_L.TabIndex = 35;
            this.label_L.Text = "L - Luminance";

            // trackBar_a
            this.trackBar_a.AllowDrop = true;
            this.trackBar_a.AutoSize = false;
            this.trackBar_a.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar_a.Cursor = System.Windows.Forms.Cursors.Default;
            this.trackBar_a.Location = new System.Drawing.Point(5, 148);
            this.trackBar_a.Maximum = 100;
            this.trackBar_a.Minimum = 5;
            this.trackBar_a.Name = "trackBar_a";
            this.trackBar_a.Size = new System.Drawing.Size(143, 21);
            this.trackBar_a.TabIndex = 42;
            this.trackBar_a.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_a.Value = 5;
            this.trackBar_a.Scroll += new System.EventHandler(this.trackBar_a_Scroll);

            // button_a
            this.button_a.BackColor = System.Drawing.SystemColors.Window;
            this.button_a.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_a.Location = new System.Drawing.Point(102, 124);
            this.button_a.Name = "button_a";
            this.button_a.Size = new System.Drawing.Size(46, 20);
            this.button_a.TabIndex = 41;
            this.button_a.Text = "set";
            this.button_a.UseVisualStyleBackColor = false;
            this.button_a.Click += new System.EventHandler(this.button_a_Click);

            // textBox_a
            this.textBox_a.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_a.Location = new System.Drawing.Point(5, 124);
            this.textBox_a.Name = "textBox_a";
            this.textBox_a.Size = new System.Drawing.Size(91, 20);
            this.textBox_a.TabIndex = 40;
            this.textBox_a.TextChanged += new System.EventHandler(this.textBox_a_TextChanged);
            this.textBox_a.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_a_KeyDown);

            // label_a
            this.label_a.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_a.Location = new System.Drawing.Point(2, 105);
            this.label_a.Name = "label_a";
            this.label_a.Size = new System.Drawing.Size(148, 16);
            this.label_a.TabIndex = 39;
            this.label_a.Text = "a - component";

            // trackBar_b
            this.trackBar_b.AllowDrop = true;
            this.trackBar_b.AutoSize = false;
            this.trackBar_b.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar_b.Cursor = System.Windows.Forms.Cursors.Default;
            this.trackBar_b.Location = new System.Drawing.Point(5, 213);
            this.trackBar_b.Maximum = 100;
            this.trackBar_b.Minimum = 5;
            this.trackBar_b.Name = "trackBar_b";
            this.trackBar_b.Size = new System.Drawing.Size(143, 21);
            this.trackBar_b.TabIndex = 46;
            this.trackBar_b.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_b.Value = 5;
            this.trackBar_b.Scroll += new System.EventHandler(this.trackBar_b_Scroll);

            // button_b
            this.button_b.BackColor = System.Drawing.SystemColors.Window;
            this.button_b.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_b.Location = new System.Drawing.Point(102, 189);
            this.button_b.Name = "button_b";
            this.button_b.Size = new System.Drawing.Size(46, 20);
            this.button_b.TabIndex = 45;
            this.button_b.Text = "set";
            this.button_b.UseVisualStyleBackColor = false;
            this.button_b.Click += new System.EventHandler(this.button_b_Click);

            // textBox_b
            this.textBox_b.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_b.Location = new System.Drawing.Point(5, 189);
            this.textBox_b.Name = "textBox_b";
            this.textBox_b.Size = new System.Drawing.Size(91, 20);
            this.textBox_b.TabIndex = 44;
            this.textBox_b.TextChanged += new System.EventHandler(this.textBox_b_TextChanged);
            this.textBox_b.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_b_KeyDown);

            // label_b
            this.label_b.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_b.Location = new System.Drawing.Point(2, 170);
            this.label_b.Name = "label_b";
            this.label_b.Size = new System.Drawing.Size(145, 16);
            this.label_b.TabIndex = 43;
            this.label_b.Text = "b - component";

            // LabControl
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.trackBar_b);
            this.Controls.Add(this.button_b);
            this.Controls.Add(this.textBox_b);
            this.Controls.Add(this.label_b);
            this.Controls.Add(this.trackBar_a);
            this.Controls.Add(this.button_a);
            this.Controls.Add(this.textBox_a);
            this.Controls.Add(this.label_a);
            this.Controls.Add(this.trackBar_L);
            this.Controls.Add(this.button_L);
            this.Controls.Add(this.textBox_L);
            this.Controls.Add(this.label_L);
            this.Controls.Add(this.comboBox1);
            this.Name = "LabControl";
            this.Size = new System.Drawing.Size(150, 241);
            
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_L)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_a)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_b)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Reads the three offsets, then the three gains, and stops at the first call that does not
        /// return SUCCESS. The features after that point keep their previous values, and the caller
        /// only sees false.
        /// </summary>
        private bool UpdateLabControls()
        {
            if ((int)BGAPI_RetCode.SUCCESS != mCamera.getOffsetL(ref mStateOL, ref mtOL))
                return false;
            if ((int)BGAPI_RetCode.SUCCESS != mCamera.getOffseta(ref mStateOa, ref mtOa))
                return false;
            if ((int)BGAPI_RetCode.SUCCESS != mCamera.getOffsetb(ref mStateOb, ref mtOb))
                return false;

            if ((int)BGAPI_RetCode.SUCCESS != mCamera.getGainL(ref mStateGL, ref mtGL))
                return false;
            if ((int)BGAPI_RetCode.SUCCESS != mCamera.getGaina(ref mStateGa, ref mtGa))
                return false;
            if ((int)BGAPI_RetCode.SUCCESS != mCamera.getGainb(ref mStateGb, ref mtGb))
                return false;

            return true;
        }

        /// <summary>
        /// With bUpdate true the camera is re-read first, and a failed read returns false before
        /// any control changes. A disabled row keeps the text and range it last showed. If the
        /// selected item is neither "Offset" nor "Gain", the rows are left as they are.
        /// </summary>
        private bool RefreshLabControls(bool bUpdate)
        {
            if (bUpdate)
            {
                if (!UpdateLabControls()) return false;
            }

            // Setting a text box's Text below still raises its TextChanged handler, which does not
            // check this flag, so mL, ma, mb and the old texts follow the refreshed values. Track
            // bar Scroll fires only on user action, so assigning Value here writes nothing to the
            // camera.
            mUpdateFlag = true;
            if (comboBox1.SelectedItem.ToString() == "Offset")
            {
                if (mStateOL.bIsAvail && !mStateOL.bIsLock)
                {
                    label_L.Enabled = true;
                    textBox_L.Enabled = true;
                    button_L.Enabled = true;
                    trackBar_L.Enabled = true;
                    textBox_L.Text = mtOL.current.ToString();
                    // Minimum and Maximum are set before Value, so the current value is checked
                    // against the new range rather than the one left from the other mode or the
                    // designer.
                    trackBar_L.Minimum = mtOL.minimum;
                    trackBar_L.Maximum = mtOL.maximum;
                    trackBar_L.Value = mtOL.current;
                }
                else
                {
                    label_L.Enabled = false;
                    textBox_L.Enabled = false;
                    button_L.Enabled = false;
                    trackBar_L.Enabled = false;
                }

                if (mStateOa.bIsAvail && !mStateOa.bIsLock)
                {
                    label_a.Enabled = true;
                    textBox_a.Enabled = true;
                    button_a.Enabled = true;
                    trackBar_a.Enabled = true;
                    textBox_a.Text = mtOa.current.ToString();
                    trackBar_a.Minimum = mtOa.minimum;
                    trackBar_a.Maximum = mtOa.maximum;
                    trackBar_a.Value = mtOa.current;
                }
                else
                {
                    label_a.Enabled = false;
                    textBox_a.Enabled = false;
                    button_a.Enabled = false;
                    trackBar_a.Enabled = false;
                }

                if (mStateOb.bIsAvail && !mStateOb.bIsLock)
                {
                    label_b.Enabled = true;
                    textBox_b.Enabled = true;
                    button_b.Enabled = true;
                    trackBar_b.Enabled = true;
                    textBox_b.Text = mtOb.current.ToString();
                    trackBar_b.Minimum = mtOb.minimum;
                    trackBar_b.Maximum = mtOb.maximum;
                    trackBar_b.Value = mtOb.current;
                }
                else
                {
                    label_b.Enabled = false;
                    textBox_b.Enabled = false;
                    button_b.Enabled = false;
                    trackBar_b.Enabled = false;
                }
            }
            else if (comboBox1.SelectedItem.ToString() == "Gain")
            {
                if (mStateGL.bIsAvail && !mStateGL.bIsLock)
                {
                    label_L.Enabled = true;
                    textBox_L.Enabled = true;
                    button_L.Enabled = true;
                    trackBar_L.Enabled = true;
                    textBox_L.Text = mtGL.current.ToString();
                    // Bounds are truncated, while the current value is rounded to the nearest
                    // hundredth. For example, 1.237 * 100 + 0.5 = 124.2, which becomes 124. A
                    // current value at a maximum that truncates down (3.999 gives 400 against 399)
                    // is held at Maximum.
                    trackBar_L.Maximum = (int)(mtGL.maximum * mTrackBarFactor);
                    // Maximum is set before Minimum here, the opposite order to the Offset path;
                    // Value is assigned last in both paths.
                    trackBar_L.Minimum = (int)(mtGL.minimum * mTrackBarFactor);
                    trackBar_L.Value = Math.Min((int)(mtGL.current * mTrackBarFactor + 0.5), trackBar_L.Maximum);
                    // One large step (Page Up or Page Down, or a click on the track) moves the
                    // gain by 1.0. The Offset path never sets LargeChange, so after a visit to
                    // Gain it keeps this 100.
                    trackBar_L.LargeChange = 100;
                }
                else
                {
                    label_L.Enabled = false;
                    textBox_L.Enabled = false;
                    button_L.Enabled = false;
                    trackBar_L.Enabled = false;
                }

                if (mStateGa.bIsAvail && !mStateGa.bIsLock)
                {
                    label_a.Enabled = true;
                    textBox_a.Enabled = true;
                    button_a.Enabled = true;
                    trackBar_a.Enabled = true;
                    textBox_a.Text = mtGa.current.ToString();
                    trackBar_a.Maximum = (int)(mtGa.maximum * mTrackBarFactor);
                    trackBar_a.Minimum = (int)(mtGa.minimum * mTrackBarFactor);
                    trackBar_a.Value = Math.Min((int)(mtGa.current * mTrackBarFactor + 0.5), trackBar_a.Maximum);
                    trackBar_a.LargeChange = 100;
                }
                else
                {
                    label_a.Enabled = false;
                    textBox_a.Enabled = false;
                    button_a.Enabled = false;
                    trackBar_a.Enabled = false;
                }

                if (mStateGb.bIsAvail && !mStateGb.bIsLock)
                {
                    label_b.Enabled = true;
                    textBox_b.Enabled = true;
                    button_b.Enabled = true;
                    trackBar_b.Enabled = true;
                    textBox_b.Text = mtGb.current.ToString();
                    trackBar_b.Maximum = (int)(mtGb.maximum * mTrackBarFactor);
                    trackBar_b.Minimum = (int)(mtGb.minimum * mTrackBarFactor);
                    trackBar_b.Value = Math.Min((int)(mtGb.current * mTrackBarFactor + 0.5), trackBar_b.Maximum);
                    trackBar_b.LargeChange = 100;
                }
                else
                {
                    label_b.Enabled = false;
                    textBox_b.Enabled = false;
                    button_b.Enabled = false;
                    trackBar_b.Enabled = false;
                }
            }

            mUpdateFlag = false;
            return true;
        }

        /// <summary>
        /// Stores the choice on the CameraForm so that the next LabControl built for it opens in
        /// the same mode, then refills the rows from the cached states without reading the camera.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mUpdateFlag) return; // avoid handling this event while initializing

            mCameraForm.LastLabItem = comboBox1.SelectedItem.ToString();

            RefreshLabControls(false);
        }

        /// <summary>
        /// Runs on every text change, including the ones made by RefreshLabControls and by this
        /// handler's own restore.
        /// </summary>
        private void textBox_L_TextChanged(object sender, EventArgs e)
        {
            int start = textBox_L.SelectionStart;
            int length = textBox_L.SelectionLength;

            if (textBox_L.Text.Length > 0)
            {
                // Offset accepts digits plus a minus sign only as the first character. Gain
                // accepts digits and the current culture's decimal separator, so "1.5" is refused
                // where that separator is ",". The filter does not count separators, so "1.2.3"
                // passes here and then fails to parse.
                for (int pos = 0; pos < textBox_L.Text.Length; pos++)
                {
                    bool err = false;
                    if (comboBox1.SelectedItem.ToString() == "Offset")
                        err = !((textBox_L.Text[pos] >= '0' && textBox_L.Text[pos] <= '9') ||
                                ((textBox_L.Text[pos] == '-') && (pos == 0)));
                    else if (comboBox1.SelectedItem.ToString() == "Gain")
                        err = !((textBox_L.Text[pos] >= '0' && textBox_L.Text[pos] <= '9') ||
                                (textBox_L.Text[pos].ToString() == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));

                    // At the first bad character the previous text comes back and the caret is
                    // moved one place left of where it ended up. For example, typing "x" after
                    // "12" leaves the caret at 3; "12" is restored with the caret at 2. Assigning
                    // Text re-enters this handler, where the old text passes the filter.
                    if (err)
                    {
                        textBox_L.Text = mOldL;  // use old                      
                        textBox_L.SelectionStart = start - 1;
                        textBox_L.SelectionLength = length;
                        break;
                    }
                }
            }

            // Convert uses the current culture, the same one the separator filter checks. Empty
            // text, a lone "-", or a number out of Int32 range throws, and the catch turns mL into
            // 0.
            try
            {
                if (comboBox1.SelectedItem.ToString() == "Offset")
                    mL = Convert.ToInt32(textBox_L.Text);
                else if (comboBox1.SelectedItem.ToString() == "Gain")
                    mL = Convert.ToDouble(textBox_L.Text);
            }
            catch
            {
                mL = 0;
            }

            // Saved after every run, so this is the last text that passed the filter.
            mOldL = textBox_L.Text;
        }

        /// <summary>
        /// Clamps mL to the range read for the selected mode and writes it. For example, with an
        /// offset range of -50..50 a typed 80 is written as 50. On success the rows are refreshed
        /// from the camera, so the box then shows the value the camera reports. On failure only the
        /// error box appears, and the typed text stays in place.
        /// </summary>
        private void SetL()
        {
            int ret = 0;
            if (comboBox1.SelectedItem.ToString() == "Offset")
            {
                // The clamped value also stays in mL, so pressing Enter again writes the same
                // value.
                if ((int)mL < mtOL.minimum) mL = mtOL.minimum;
                if ((int)mL > mtOL.maximum) mL = mtOL.maximum;
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setOffsetL((int)mL)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setOffsetL returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (comboBox1.SelectedItem.ToString() == "Gain")
            {
                // The comparison is made in double against the float range, and the value is
                // narrowed to float only for the call.
                if (mL < mtGL.minimum) mL = mtGL.minimum;
                if (mL > mtGL.maximum) mL = mtGL.maximum;
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setGainL((float)mL)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setGainL returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only Enter commits; every other key reaches the text box as usual.
        /// </summary>
        private void textBox_L_KeyDown(object sender, KeyEventArgs e)
        {
            if (mUpdateFlag) return;
            if (e.KeyCode == Keys.Enter)
            {
                SetL();
            }
        }

        private void button_L_Click(object sender, EventArgs e)
        {
            if (mUpdateFlag) return;
            SetL();
        }

        /// <summary>
        /// Writes the position on every Scroll event, and each successful write is followed by a
        /// full re-read of all six features and a refresh. For Gain, position 137 is sent as 1.37f;
        /// Offset positions are sent unchanged.
        /// </summary>
        private void trackBar_L_Scroll(object sender, EventArgs e)
        {
            int ret = 0;
            if (comboBox1.SelectedItem.ToString() == "Offset")
            {
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setOffsetL(trackBar_L.Value)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setOffsetL returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (comboBox1.SelectedItem.ToString() == "Gain")
            {
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setGainL(trackBar_L.Value / mTrackBarFactor)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setGainL returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Same filter and parse as the L box, applied to the a box and stored in ma and mOlda.
        /// </summary>
        private void textBox_a_TextChanged(object sender, EventArgs e)
        {
            int start = textBox_a.SelectionStart;
            int length = textBox_a.SelectionLength;

            if (textBox_a.Text.Length > 0)
            {
                for (int pos = 0; pos < textBox_a.Text.Length; pos++)
                {
                    bool err = false;
                    if (comboBox1.SelectedItem.ToString() == "Offset")
                        err = !((textBox_a.Text[pos] >= '0' && textBox_a.Text[pos] <= '9') ||
                                ((textBox_a.Text[pos] == '-') && (pos == 0)));
                    else if (comboBox1.SelectedItem.ToString() == "Gain")
                        err = !((textBox_a.Text[pos] >= '0' && textBox_a.Text[pos] <= '9') ||
                                (textBox_a.Text[pos].ToString() == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));

                    // Restores mOlda and moves the caret one place left, as in the L handler.
                    if (err)
                    {
                        textBox_a.Text = mOlda;  // use old                      
                        textBox_a.SelectionStart = start - 1;
                        textBox_a.SelectionLength = length;
                        break;
                    }
                }
            }

            // Text that fails to parse leaves ma at 0, so Seta would then write the range bound
            // nearest to 0.
            try
            {
                if (comboBox1.SelectedItem.ToString() == "Offset")
                    ma = Convert.ToInt32(textBox_a.Text);
                else if (comboBox1.SelectedItem.ToString() == "Gain")
                    ma = Convert.ToDouble(textBox_a.Text);
            }
            catch
            {
                ma = 0;
            }

            mOlda = textBox_a.Text;
        }

        /// <summary>
        /// Clamps ma to the range of the selected mode, writes it to the a channel, then refreshes
        /// from the camera or shows the error code.
        /// </summary>
        private void Seta()
        {
            int ret = 0;
            if (comboBox1.SelectedItem.ToString() == "Offset")
            {
                if ((int)ma < mtOa.minimum) ma = mtOa.minimum;
                if ((int)ma > mtOa.maximum) ma = mtOa.maximum;
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setOffseta((int)ma)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setOffseta returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (comboBox1.SelectedItem.ToString() == "Gain")
            {
                if (ma < mtGa.minimum) ma = mtGa.minimum;
                if (ma > mtGa.maximum) ma = mtGa.maximum;
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setGaina((float)ma)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setGaina returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enter commits the a value; the check on mUpdateFlag matches the L box.
        /// </summary>
        private void textBox_a_KeyDown(object sender, KeyEventArgs e)
        {
            if (mUpdateFlag) return;
            if (e.KeyCode == Keys.Enter)
            {
                Seta();
            }
        }

        private void button_a_Click(object sender, EventArgs e)
        {
            if (mUpdateFlag) return;
            Seta();
        }

        /// <summary>
        /// Sends the a track bar position straight to the camera, divided by 100 for Gain.
        /// </summary>
        private void trackBar_a_Scroll(object sender, EventArgs e)
        {
            int ret = 0;
            if (comboBox1.SelectedItem.ToString() == "Offset")
            {
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setOffseta(trackBar_a.Value)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setOffseta returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (comboBox1.SelectedItem.ToString() == "Gain")
            {
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setGaina(trackBar_a.Value / mTrackBarFactor)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setGaina returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Same filter and parse as the L box, applied to the b box and stored in mb and mOldb.
        /// </summary>
        private void textBox_b_TextChanged(object sender, EventArgs e)
        {
            int start = textBox_b.SelectionStart;
            int length = textBox_b.SelectionLength;

            if (textBox_b.Text.Length > 0)
            {
                for (int pos = 0; pos < textBox_b.Text.Length; pos++)
                {
                    bool err = false;
                    if (comboBox1.SelectedItem.ToString() == "Offset")
                        err = !((textBox_b.Text[pos] >= '0' && textBox_b.Text[pos] <= '9') ||
                                ((textBox_b.Text[pos] == '-') && (pos == 0)));
                    else if (comboBox1.SelectedItem.ToString() == "Gain")
                        err = !((textBox_b.Text[pos] >= '0' && textBox_b.Text[pos] <= '9') ||
                                (textBox_b.Text[pos].ToString() == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));

                    // Restores mOldb and moves the caret one place left, as in the L handler.
                    if (err)
                    {
                        textBox_b.Text = mOldb;  // use old                      
                        textBox_b.SelectionStart = start - 1;
                        textBox_b.SelectionLength = length;
                        break;
                    }
                }
            }

            // Text that fails to parse leaves mb at 0.
            try
            {
                if (comboBox1.SelectedItem.ToString() == "Offset")
                    mb = Convert.ToInt32(textBox_b.Text);
                else if (comboBox1.SelectedItem.ToString() == "Gain")
                    mb = Convert.ToDouble(textBox_b.Text);
            }
            catch
            {
                mb = 0;
            }

            mOldb = textBox_b.Text;
        }

        /// <summary>
        /// Clamps mb to the range of the selected mode, writes it to the b channel, then refreshes
        /// from the camera or shows the error code.
        /// </summary>
        private void Setb()
        {
            int ret = 0;
            if (comboBox1.SelectedItem.ToString() == "Offset")
            {
                if ((int)mb < mtOb.minimum) mb = mtOb.minimum;
                if ((int)mb > mtOb.maximum) mb = mtOb.maximum;
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setOffsetb((int)mb)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setOffsetb returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (comboBox1.SelectedItem.ToString() == "Gain")
            {
                if (mb < mtGb.minimum) mb = mtGb.minimum;
                if (mb > mtGb.maximum) mb = mtGb.maximum;
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setGainb((float)mb)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setGainb returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Enter commits the b value; other keys go on to the box.
        /// </summary>
        private void textBox_b_KeyDown(object sender, KeyEventArgs e)
        {
            if (mUpdateFlag) return;
            if (e.KeyCode == Keys.Enter)
            {
                Setb();
            }
        }

        private void button_b_Click(object sender, EventArgs e)
        {
            if (mUpdateFlag) return;
            Setb();
        }

        /// <summary>
        /// Sends the b track bar position straight to the camera, divided by 100 for Gain; every
        /// successful write re-reads all six features.
        /// </summary>
        private void trackBar_b_Scroll(object sender, EventArgs e)
        {
            int ret = 0;
            if (comboBox1.SelectedItem.ToString() == "Offset")
            {
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setOffsetb(trackBar_b.Value)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setOffsetb returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (comboBox1.SelectedItem.ToString() == "Gain")
            {
                if ((int)BGAPI_RetCode.SUCCESS == (ret = mCamera.setGainb(trackBar_b.Value / mTrackBarFactor)))
                    RefreshLabControls(true);
                else
                    MessageBox.Show("Camera.setGainb returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
