/*
 * Edits a camera's transmission delay in three ways: a digits-only text box sent by the set button
 * or Enter, and a track bar on a logarithmic scale. It also shows the minimum, maximum, prev and
 * next values read from the camera. UpdateTransmissionControls reads state and range into tDelay,
 * and RefreshTransmissionControls copies tDelay into the controls. During the copy,
 * RefreshTransmissionControls raises bUpdateFlag so the write handlers ignore events it causes.
 * Typed values are clamped and sent by SetDelay, while scrolled values are converted back from the
 * log scale and sent directly; each successful write is followed by a fresh read.
 */
namespace bgapiViewer.Extended_API_controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using BGAPI;

    public class TransmissionControl : PropStateControl
    {
        private TextBox textBox1;
        private Button button1;
        private Camera mCamera;
        private BGAPI_FeatureState TransmissionState = default(BGAPI_FeatureState);
        private BGAPIX_TypeRangeINT tDelay = default(BGAPIX_TypeRangeINT);
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label mMinimum;
        private Label mMaximum;
        private Label mPrevious;
        private Label mNext;
        private TrackBar trackBar1;
        private int mDelay;
        /// <summary>
        /// Last text that passed the digit check; restored when an edit introduces any other
        /// character.
        /// </summary>
        private string mOldDelay;
        /// <summary>
        /// True only while RefreshTransmissionControls writes into the controls; the set, Enter and
        /// scroll handlers do nothing while it is set.
        /// </summary>
        private bool bUpdateFlag;
        private Container components = null;

        public TransmissionControl(Camera camera, 
            CameraForm camform)
        {
            this.InitializeComponent();
            this.mCamera = camera;
            if (!this.UpdateTransmissionControls())
            {
                base.Enabled = false;
            }
            else
            {
                // Enabled only when the read succeeds and the feature is available and not locked.
                // The refresh passes false because the read has just happened.
                if (!(this.TransmissionState.bIsAvail && !this.TransmissionState.bIsLock))
                {
                    base.Enabled = false;
                }
                else
                {
                    base.Enabled = true;
                    this.RefreshTransmissionControls(false);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBox1 = new TextBox();
            this.button1 = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.mMinimum = new Label();
            this.mMaximum = new Label();
            this.mPrevious = new Label();
            this.mNext = new Label();
            this.trackBar1 = new TrackBar();
            this.trackBar1.BeginInit();
            base.SuspendLayout();
            this.textBox1.BorderStyle = BorderStyle.FixedSingle;
            this.textBox1.Location = new Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(80, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "textBox1";
            this.textBox1.TextChanged += new EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyDown += new KeyEventHandler(this.textBox1_KeyDown);
            this.button1.BackColor = SystemColors.Window;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Location = new Point(80, 0);
            this.button1.Name = "button1";
            this.button1.Size = new Size(70, 20);
            this.button1.TabIndex = 1;
            this.button1.Text = "set";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.label1.Location = new Point(0, 0x30);
            this.label1.Name = "label1";
            this.label1.Size = new Size(40, 0x10);
            this.label1.TabIndex = 2;
            this.label1.Text = "min";
            this.label2.Location = new Point(0, 0x48);
            this.label2.Name = "label2";
            this.label2.Size = new Size(40, 0x10);
            this.label2.TabIndex = 3;
            this.label2.Text = "max";
            this.label3.Location = new Point(0, 0x60);
            this.label3.Name = "label3";
            this.label3.Size = new Size(40, 0x10);
            this.label3.TabIndex = 4;
            this.label3.Text = "prev";
            this.label4.Location = new Point(0, 120);
            this.label4.Name = "label4";
            this.label4.Size = new Size(40, 0x10);
            this.label4.TabIndex = 5;
            this.label4.Text = "next";
            this.mMinimum.BackColor = SystemColors.Window;
            this.mMinimum.BorderStyle = BorderStyle.FixedSingle;
            this.mMinimum.Location = new Point(40, 0x30);
            this.mMinimum.Name = "mMinimum";
            this.mMinimum.Size = new Size(110, 0x10);
            this.mMinimum.TabIndex = 6;
            this.mMinimum.Text = "label5";
            this.mMaximum.BackColor = SystemColors.Window;
            this.mMaximum.BorderStyle = BorderStyle.FixedSingle;
            this.mMaximum.Location = new Point(40, 0x48);
            this.mMaximum.Name = "mMaximum";
            this.mMaximum.Size = new Size(110, 0x10);
            this.mMaximum.TabIndex = 7;
            this.mMaximum.Text = "label6";
            this.mPrevious.BackColor = SystemColors.Window;
            this.mPrevious.BorderStyle = BorderStyle.FixedSingle;
            this.mPrevious.Location = new Point(40, 0x60);
            this.mPrevious.Name = "mPrevious";
            this.mPrevious.Size = new Size(110, 0x10);
            this.mPrevious.TabIndex = 8;
            this.mPrevious.Text = "label7";
            this.mNext.BackColor = SystemColors.Window;
            this.mNext.BorderStyle = BorderStyle.FixedSingle;
            this.mNext.Location = new Point(40, 120);
            this.mNext.Name = "mNext";
            this.mNext.Size = new Size(110, 0x10);
            this.mNext.TabIndex = 9;
            this.mNext.Text = "label8";
            this.trackBar1.AllowDrop = true;
            this.trackBar1.AutoSize = false;
            this.trackBar1.BackColor = Color.AliceBlue;
            this.trackBar1.Cursor = Cursors.Default;
            this.trackBar1.Location = new Point(0, 0x18);
            this.trackBar1.Maximum = 100;
            this.trackBar1.Minimum = 5;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new Size(150, 0x10);
            this.trackBar1.TabIndex = 10;
            this.trackBar1.TickStyle = TickStyle.None;
            this.trackBar1.Value = 5;
            this.trackBar1.Scroll += new EventHandler(this.trackBar1_Scroll);
            this.BackColor = Color.AliceBlue;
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
            this.Name = "TransmissionControl";
            this.Size = new Size(150, 0x88);
            this.trackBar1.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private bool RefreshTransmissionControls(bool bupdate)
        {
            if (bupdate)
            {
                if (!this.UpdateTransmissionControls())
                {
                    return false;
                }
            }
            this.bUpdateFlag = true;
            this.mMinimum.Text = this.tDelay.minimum.ToString();
            this.mMaximum.Text = this.tDelay.maximum.ToString();
            this.mPrevious.Text = this.tDelay.prev.ToString();
            this.mNext.Text = this.tDelay.next.ToString();
            // Track bar positions are 100 × log10 of the delay, so each factor of ten spans 100
            // steps. Example: a maximum of 10000 gives 401, with the +1 covering truncation; a
            // minimum of 10 gives 100; a current delay of 1000 gives 300. A zero minimum or
            // current maps to 0 because log10(0) is undefined.
            this.trackBar1.Maximum = ((int) (100.0 * Math.Log10((double) this.tDelay.maximum))) + 1;
            this.trackBar1.Minimum = (int) (100.0 * ((this.tDelay.minimum == 0) ? ((double) 0) : Math.Log10((double) this.tDelay.minimum)));
            this.trackBar1.Value = (int) (100.0 * ((this.tDelay.current == 0) ? ((double) 0) : Math.Log10((double) this.tDelay.current)));
            // Assigning Text raises textBox1_TextChanged, which sets mDelay and mOldDelay to the
            // value just read.
            this.textBox1.Text = this.tDelay.current.ToString();
            this.bUpdateFlag = false;
            return true;
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            int selectionStart = this.textBox1.SelectionStart;
            int length = this.textBox1.SelectionLength;
            if (this.textBox1.Text.Length > 0)
            {
                for (int index = 0; index < this.textBox1.Text.Length; index++)
                {
                    // Any character outside 0–9, including a minus sign, rejects the whole edit.
                    if (!((this.textBox1.Text[index] >= '0') && (this.textBox1.Text[index] <= '9')))
                    {
                        this.textBox1.Text = this.mOldDelay;
                        // Moves the caret back over the rejected character. Example: with text
                        // "12" and the caret at 2, typing "a" gives "12a" with the caret at 3; the
                        // text reverts to "12" and the caret to 2. The assignment above re-enters
                        // this handler with the restored text.
                        this.textBox1.SelectionStart = selectionStart - 1;
                        this.textBox1.SelectionLength = length;
                        break;
                    }
                }
            }
            try
            {
                // An empty string ends up as 0, which SetDelay then raises to the minimum; a number
                // too large for int ends up as int.MaxValue, which SetDelay lowers to the maximum.
                this.mDelay = Convert.ToInt32(this.textBox1.Text);
            }
            catch (OverflowException)
            {
                this.mDelay = int.MaxValue;
            }
            catch
            {
                this.mDelay = 0;
            }
            this.mOldDelay = this.textBox1.Text;
        }

        private void SetDelay()
        {
            int errcode = 0;
            // Clamps to the last read range before writing; for a range of 0 to 50000, typing
            // 99999 sends 50000.
            if (this.mDelay < this.tDelay.minimum)
            {
                this.mDelay = this.tDelay.minimum;
            }
            if (this.mDelay > this.tDelay.maximum)
            {
                this.mDelay = this.tDelay.maximum;
            }
            if ((errcode = this.mCamera.setTransmissionDelay(this.mDelay)) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshTransmissionControls(true);
            }
            else
            {
                // On failure the controls are not refreshed, so the text box keeps the typed
                // value.
                MessageBox.Show("Camera.setTransmissionDelay returns with error code " + errcode.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter sends the typed value to the camera.
            if (!this.bUpdateFlag && (e.KeyCode == Keys.Return))
            {
                this.SetDelay();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (!this.bUpdateFlag)
            {
                this.SetDelay();
            }
        }

        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            if (!this.bUpdateFlag)
            {
                int errcode = 0;
                // Inverse of the log mapping in RefreshTransmissionControls, truncated toward
                // zero: position 250 gives 10^2.5 ≈ 316.2, which is sent as 316.
                int delay = (int) Math.Pow(10.0, this.trackBar1.Value / 100.0);
                if (delay > this.tDelay.maximum)
                {
                    delay = this.tDelay.maximum;
                }
                else
                {
                    if (delay < this.tDelay.minimum)
                    {
                        delay = this.tDelay.minimum;
                    }
                }
                // The end positions snap to the exact limits, which the log mapping cannot
                // reproduce. With a minimum of 0, the leftmost position 0 would give 10^0 = 1;
                // with a maximum of 10000, the rightmost position 401 would give about 10232.
                if (this.trackBar1.Value == this.trackBar1.Minimum)
                {
                    delay = this.tDelay.minimum;
                }
                if (this.trackBar1.Value == this.trackBar1.Maximum)
                {
                    delay = this.tDelay.maximum;
                }
                if ((errcode = this.mCamera.setTransmissionDelay(delay)) == (int)BGAPI_RetCode.SUCCESS)
                {
                    this.RefreshTransmissionControls(true);
                    // After the refresh, mDelay already holds the camera's current delay through
                    // the text-changed handler, so this shows the accepted value.
                    this.textBox1.Text = this.mDelay.ToString();
                }
                else
                {
                    MessageBox.Show("Camera.setTransmissionDelay returns with error code " + errcode.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private bool UpdateTransmissionControls()
        {
            // Fills TransmissionState and tDelay in place; any return code other than SUCCESS
            // yields false.
            if (this.mCamera.getTransmissionDelay(ref this.TransmissionState, ref this.tDelay) != (int)BGAPI_RetCode.SUCCESS)
            {
                return false;
            }
            return true;
        }
    }
}
