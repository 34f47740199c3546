/*
 * Shows a camera's offset in a text box, a track bar and minimum/maximum labels, and writes new
 * values back to the camera. RefreshOffsetControls reads the state and range from the Camera and
 * copies them into the controls. The text box only records a pending value, which the set button
 * sends; the track bar sends its value on each scroll. After each successful write the control
 * reads the camera again, so the display shows what the camera accepted.
 */
namespace bgapiViewer.Extended_API_controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using BGAPI;

    public class OffsetControl : PropStateControl
    {
        private TextBox textBox1;
        private Button button1;
        private Camera mCamera;
        /// <summary>
        /// Filled in place by Camera.getOffset; its availability and lock flags decide whether the
        /// control is enabled.
        /// </summary>
        private BGAPI_FeatureState OffsetState = default(BGAPI_FeatureState);
        /// <summary>
        /// Range and current offset from the last successful read; its current value is also the
        /// fallback for text that cannot be parsed.
        /// </summary>
        private BGAPIX_TypeRangeINT tOffset = default(BGAPIX_TypeRangeINT);
        private Label label1;
        private Label label2;
        private Label mMinimum;
        private Label mMaximum;
        private TrackBar trackBar1;
        /// <summary>
        /// Value the set button sends; written by text edits and by each successful refresh.
        /// </summary>
        private int mOffset;
        private Container components = null;

        public OffsetControl(Camera camera)
        {
            this.InitializeComponent();
            this.mCamera = camera;
            // A failed read, an unavailable feature or a locked feature each disable the whole
            // control; after a failed read the controls keep their designer placeholder text.
            if (!this.RefreshOffsetControls())
            {
                base.Enabled = false;
            }
            else
            {
                if (!this.OffsetState.bIsAvail)
                {
                    base.Enabled = false;
                }
                else
                {
                    if (this.OffsetState.bIsLock)
                    {
                        base.Enabled = false;
                    }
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
            this.mMinimum = new Label();
            this.mMaximum = new Label();
            this.trackBar1 = new TrackBar();
            this.trackBar1.BeginInit();
            base.SuspendLayout();
            this.textBox1.BorderStyle = BorderStyle.FixedSingle;
            this.textBox1.Location = new Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(100, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "textBox1";
            this.textBox1.TextChanged += new EventHandler(this.textBox1_TextChanged);
            this.button1.BackColor = SystemColors.Window;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Location = new Point(0x68, 0);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x2e, 20);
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
            this.Controls.Add(this.mMaximum);
            this.Controls.Add(this.mMinimum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Name = "OffsetControl";
            this.Size = new Size(150, 0x58);
            this.trackBar1.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private bool RefreshOffsetControls()
        {
            if (this.mCamera.getOffset(ref this.OffsetState, ref this.tOffset) != (int)BGAPI_RetCode.SUCCESS)
            {
                return false;
            }
            // Assigning Text raises textBox1_TextChanged, which already sets mOffset; the explicit
            // assignment below sets the same value.
            this.textBox1.Text = this.tOffset.current.ToString();
            this.mMinimum.Text = this.tOffset.minimum.ToString();
            this.mMaximum.Text = this.tOffset.maximum.ToString();
            this.trackBar1.BeginInit();
            // The track bar range is parsed back from the label text just written, so it matches
            // the camera's minimum and maximum.
            this.trackBar1.Maximum = Convert.ToInt32(this.mMaximum.Text);
            this.trackBar1.Minimum = Convert.ToInt32(this.mMinimum.Text);
            this.trackBar1.Value = this.tOffset.current;
            this.trackBar1.EndInit();
            this.mOffset = this.tOffset.current;
            return true;
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            int current = 0;
            try
            {
                current = Convert.ToInt32(this.textBox1.Text);
            }
            catch
            {
                // Text that is not a whole number, such as "12a" or an empty box, falls back to
                // the offset last read.
                current = this.tOffset.current;
            }
            this.mOffset = current;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // A rejected write leaves the controls unchanged and shows no message.
            if (this.mCamera.setOffset(this.mOffset) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshOffsetControls();
            }
        }

        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            if (this.mCamera.setOffset(this.trackBar1.Value) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshOffsetControls();
                // After the refresh, mOffset holds the camera's current offset, so the text box
                // shows the accepted value.
                this.textBox1.Text = this.mOffset.ToString();
            }
        }
    }
}
