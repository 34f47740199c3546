/*
 * Shows a camera's white-balance feature as a panel with an enable box, a one-shot balance over a
 * region of interest (ROI), and red, green and blue factors. RefreshWhiteBalanceControls reads the
 * state, factor ranges and ROI from the camera in one getWhiteBalance call, caches them in fields,
 * and writes them into the ROI and factor inputs and their range labels. Each handler builds a
 * request from one changed value plus the cached rest and sends it with setWhiteBalance or
 * doWhiteBalance. On success it calls the refresh, so the panel shows what the camera now reports.
 */
namespace bgapiViewer.Extended_API_controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using BGAPI;

    public class WhiteBalanceControl : PropStateControl
    {
        private CheckBox checkBox1;
        private Label label1;
        /// <summary>
        /// numericUpDownL, T, R and B hold the ROI edges that button1 sends; the ROI sliders do not
        /// read them.
        /// </summary>
        private NumericUpDown numericUpDownL;
        private Label bottom_max;
        private Label bottom_min;
        /// <summary>
        /// ROI sliders such as this one send a new balance on every Scroll, changing one edge and
        /// taking the other three from the cached WhiteBalanceRoi.
        /// </summary>
        private TrackBar trackBarB;
        private Label label6;
        private NumericUpDown numericUpDownB;
        private Label right_max;
        private Label right_min;
        private TrackBar trackBarR;
        private Label label5;
        private NumericUpDown numericUpDownR;
        private Label top_max;
        private Label top_min;
        private TrackBar trackBarT;
        private Label label4;
        private NumericUpDown numericUpDownT;
        private Label left_max;
        private Label left_min;
        private TrackBar trackBarL;
        private Button button1;
        private Label label2;
        private Label label3;
        private Label label7;
        /// <summary>
        /// Factor entry boxes are only acted on when Return is pressed; the refresh overwrites them
        /// with the camera's current factor.
        /// </summary>
        private TextBox textBoxR;
        /// <summary>
        /// The min and max label texts are parsed back as clamp bounds by the text-box handlers, so
        /// they must keep holding plain numbers.
        /// </summary>
        private Label red_max;
        private Label red_min;
        /// <summary>
        /// Colour sliders work in hundredths of a factor: a factor of 1.25 is position 125.
        /// </summary>
        private TrackBar trackBarRed;
        private Label green_max;
        private Label green_min;
        private TrackBar trackBarGreen;
        private TextBox textBoxG;
        private Label blue_max;
        private Label blue_min;
        private TrackBar trackBarBlue;
        private TextBox textBoxB;
        private GroupBox groupBox1;
        /// <summary>
        /// Stays null here, so Dispose has no components to release.
        /// </summary>
        private Container components = null;
        /// <summary>
        /// Camera that every read and write goes through; it is set after InitializeComponent and
        /// before the first refresh.
        /// </summary>
        private Camera mCamera;
        /// <summary>
        /// True only while code sets checkBox1, so that checkBox1_CheckedChanged does not send that
        /// change back to the camera.
        /// </summary>
        private bool mUpdateFlag = false;
        /// <summary>
        /// Cached results of the last successful getWhiteBalance; handlers reuse them as the
        /// unchanged parts of each request.
        /// </summary>
        private BGAPI_FeatureState WhiteBalanceState = new BGAPI_FeatureState();
        /// <summary>
        /// Factor ranges hold minimum, maximum and current as floats, which the refresh maps onto
        /// the ×100 slider scale.
        /// </summary>
        private BGAPIX_TypeRangeFLOAT WhiteBalanceWbred = new BGAPIX_TypeRangeFLOAT();
        private BGAPIX_TypeRangeFLOAT WhiteBalanceWbgreen = new BGAPIX_TypeRangeFLOAT();
        private BGAPIX_TypeRangeFLOAT WhiteBalanceWbblue = new BGAPIX_TypeRangeFLOAT();
        /// <summary>
        /// ROI limits and current edges, read as min/max/cur for each of left, top, right and
        /// bottom.
        /// </summary>
        private BGAPIX_TypeROI WhiteBalanceRoi = new BGAPIX_TypeROI();
        private GroupBox groupBox2;

        public WhiteBalanceControl(Camera camera)
        {
            this.InitializeComponent();
            this.mCamera = camera;
            // A failed read or an unavailable feature disables the whole control. On a failed read
            // the labels and text boxes keep their designer placeholder text.
            if (!this.RefreshWhiteBalanceControls())
            {
                base.Enabled = false;
            }
            else if (!this.WhiteBalanceState.bIsAvail)
            {
                base.Enabled = false;
            }
            else
            {
                // The flag is set around this assignment because CheckedChanged would otherwise
                // call setWhiteBalance with the state just read.
                this.mUpdateFlag = true;
                this.checkBox1.Checked = this.WhiteBalanceState.bIsEnabled;
                this.mUpdateFlag = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out one column 150 pixels wide. The two group boxes are added to Controls last, so
        /// they sit behind the inputs as frames rather than containing them. ROI sliders use a
        /// LargeChange of 16 pixels, and colour sliders use 10, which is a 0.10 factor step.
        /// AcceptsReturn keeps the Return key in the factor boxes rather than passing it to a
        /// form's default button.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox1 = new CheckBox();
            this.bottom_max = new Label();
            this.bottom_min = new Label();
            this.trackBarB = new TrackBar();
            this.label6 = new Label();
            this.numericUpDownB = new NumericUpDown();
            this.right_max = new Label();
            this.right_min = new Label();
            this.trackBarR = new TrackBar();
            this.label5 = new Label();
            this.numericUpDownR = new NumericUpDown();
            this.top_max = new Label();
            this.top_min = new Label();
            this.trackBarT = new TrackBar();
            this.label4 = new Label();
            this.numericUpDownT = new NumericUpDown();
            this.left_max = new Label();
            this.left_min = new Label();
            this.trackBarL = new TrackBar();
            this.label1 = new Label();
            this.numericUpDownL = new NumericUpDown();
            this.button1 = new Button();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label7 = new Label();
            this.textBoxR = new TextBox();
            this.red_max = new Label();
            this.red_min = new Label();
            this.trackBarRed = new TrackBar();
            this.green_max = new Label();
            this.green_min = new Label();
            this.trackBarGreen = new TrackBar();
            this.textBoxG = new TextBox();
            this.blue_max = new Label();
            this.blue_min = new Label();
            this.trackBarBlue = new TrackBar();
            this.textBoxB = new TextBox();
            this.groupBox1 = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.trackBarB.BeginInit();
            this.numericUpDownB.BeginInit();
            this.trackBarR.BeginInit();
            this.numericUpDownR.BeginInit();
            this.trackBarT.BeginInit();
            this.numericUpDownT.BeginInit();
            this.trackBarL.BeginInit();
            this.numericUpDownL.BeginInit();
            this.trackBarRed.BeginInit();
            this.trackBarGreen.BeginInit();
            this.trackBarBlue.BeginInit();
            base.SuspendLayout();
            this.checkBox1.FlatStyle = FlatStyle.Flat;
            this.checkBox1.Location = new Point(8, 2);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(0x48, 0x18);
            this.checkBox1.TabIndex = 6;
            this.checkBox1.Text = "Enabled";
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            this.bottom_max.Location = new Point(0x68, 280);
            this.bottom_max.Name = "bottom_max";
            this.bottom_max.Size = new Size(40, 0x10);
            this.bottom_max.TabIndex = 0x2d;
            this.bottom_max.Text = "label3";
            this.bottom_max.TextAlign = ContentAlignment.TopRight;
            this.bottom_min.Location = new Point(0x30, 280);
            this.bottom_min.Name = "bottom_min";
            this.bottom_min.Size = new Size(40, 0x10);
            this.bottom_min.TabIndex = 0x2c;
            this.bottom_min.Text = "label2";
            this.trackBarB.AutoSize = false;
            this.trackBarB.LargeChange = 0x10;
            this.trackBarB.Location = new Point(0x30, 0x108);
            this.trackBarB.Name = "trackBarB";
            this.trackBarB.Size = new Size(0x60, 0x10);
            this.trackBarB.TabIndex = 0x2b;
            this.trackBarB.TickStyle = TickStyle.None;
            this.trackBarB.Scroll += new EventHandler(this.trackBarB_Scroll);
            this.label6.Location = new Point(8, 0xf8);
            this.label6.Name = "label6";
            this.label6.Size = new Size(40, 0x10);
            this.label6.TabIndex = 0x2a;
            this.label6.Text = "Bottom";
            this.numericUpDownB.BorderStyle = BorderStyle.FixedSingle;
            this.numericUpDownB.Location = new Point(0x30, 240);
            this.numericUpDownB.Name = "numericUpDownB";
            this.numericUpDownB.Size = new Size(0x60, 20);
            this.numericUpDownB.TabIndex = 0x29;
            this.right_max.Location = new Point(0x68, 0xd8);
            this.right_max.Name = "right_max";
            this.right_max.Size = new Size(40, 0x10);
            this.right_max.TabIndex = 40;
            this.right_max.Text = "label3";
            this.right_max.TextAlign = ContentAlignment.TopRight;
            this.right_min.Location = new Point(0x30, 0xd8);
            this.right_min.Name = "right_min";
            this.right_min.Size = new Size(40, 0x10);
            this.right_min.TabIndex = 0x27;
            this.right_min.Text = "label2";
            this.trackBarR.AutoSize = false;
            this.trackBarR.LargeChange = 0x10;
            this.trackBarR.Location = new Point(0x30, 200);
            this.trackBarR.Name = "trackBarR";
            this.trackBarR.Size = new Size(0x60, 0x10);
            this.trackBarR.TabIndex = 0x26;
            this.trackBarR.TickStyle = TickStyle.None;
            this.trackBarR.Scroll += new EventHandler(this.trackBarR_Scroll);
            this.label5.Location = new Point(8, 0xb8);
            this.label5.Name = "label5";
            this.label5.Size = new Size(40, 0x10);
            this.label5.TabIndex = 0x25;
            this.label5.Text = "Right";
            this.numericUpDownR.BorderStyle = BorderStyle.FixedSingle;
            this.numericUpDownR.Location = new Point(0x30, 0xb0);
            this.numericUpDownR.Name = "numericUpDownR";
            this.numericUpDownR.Size = new Size(0x60, 20);
            this.numericUpDownR.TabIndex = 0x24;
            this.top_max.Location = new Point(0x68, 0x98);
            this.top_max.Name = "top_max";
            this.top_max.Size = new Size(40, 0x10);
            this.top_max.TabIndex = 0x23;
            this.top_max.Text = "label3";
            this.top_max.TextAlign = ContentAlignment.TopRight;
            this.top_min.Location = new Point(0x30, 0x98);
            this.top_min.Name = "top_min";
            this.top_min.Size = new Size(40, 0x10);
            this.top_min.TabIndex = 0x22;
            this.top_min.Text = "label2";
            this.trackBarT.AutoSize = false;
            this.trackBarT.LargeChange = 0x10;
            this.trackBarT.Location = new Point(0x30, 0x88);
            this.trackBarT.Name = "trackBarT";
            this.trackBarT.Size = new Size(0x60, 0x10);
            this.trackBarT.TabIndex = 0x21;
            this.trackBarT.TickStyle = TickStyle.None;
            this.trackBarT.Scroll += new EventHandler(this.trackBarT_Scroll);
            this.label4.Location = new Point(8, 120);
            this.label4.Name = "label4";
            this.label4.Size = new Size(40, 0x10);
            this.label4.TabIndex = 0x20;
            this.label4.Text = "Top";
            this.numericUpDownT.BorderStyle = BorderStyle.FixedSingle;
            this.numericUpDownT.Location = new Point(0x30, 0x70);
            this.numericUpDownT.Name = "numericUpDownT";
            this.numericUpDownT.Size = new Size(0x60, 20);
            this.numericUpDownT.TabIndex = 0x1f;
            this.left_max.Location = new Point(0x68, 0x58);
            this.left_max.Name = "left_max";
            this.left_max.Size = new Size(40, 0x10);
            this.left_max.TabIndex = 30;
            this.left_max.Text = "label3";
            this.left_max.TextAlign = ContentAlignment.TopRight;
            this.left_min.Location = new Point(0x30, 0x58);
            this.left_min.Name = "left_min";
            this.left_min.Size = new Size(40, 0x10);
            this.left_min.TabIndex = 0x1d;
            this.left_min.Text = "label2";
            this.trackBarL.AutoSize = false;
            this.trackBarL.LargeChange = 0x10;
            this.trackBarL.Location = new Point(0x30, 0x48);
            this.trackBarL.Name = "trackBarL";
            this.trackBarL.Size = new Size(0x60, 0x10);
            this.trackBarL.TabIndex = 0x1c;
            this.trackBarL.TickStyle = TickStyle.None;
            this.trackBarL.Scroll += new EventHandler(this.trackBarL_Scroll);
            this.label1.Location = new Point(8, 0x38);
            this.label1.Name = "label1";
            this.label1.Size = new Size(40, 0x10);
            this.label1.TabIndex = 0x1b;
            this.label1.Text = "Left";
            this.numericUpDownL.BorderStyle = BorderStyle.FixedSingle;
            this.numericUpDownL.Location = new Point(0x30, 0x30);
            this.numericUpDownL.Name = "numericUpDownL";
            this.numericUpDownL.Size = new Size(0x60, 20);
            this.numericUpDownL.TabIndex = 0x1a;
            this.button1.BackColor = SystemColors.Window;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Location = new Point(0x4e, 6);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x48, 0x17);
            this.button1.TabIndex = 0x2e;
            this.button1.Text = "Do It";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.label2.Location = new Point(8, 0x150);
            this.label2.Name = "label2";
            this.label2.Size = new Size(40, 20);
            this.label2.TabIndex = 0x2f;
            this.label2.Text = "Red";
            this.label3.Location = new Point(8, 400);
            this.label3.Name = "label3";
            this.label3.Size = new Size(40, 20);
            this.label3.TabIndex = 0x30;
            this.label3.Text = "Green";
            this.label7.Location = new Point(8, 0x1d0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(40, 20);
            this.label7.TabIndex = 0x31;
            this.label7.Text = "Blue";
            this.textBoxR.AcceptsReturn = true;
            this.textBoxR.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxR.ImeMode = ImeMode.NoControl;
            this.textBoxR.Location = new Point(0x30, 0x150);
            this.textBoxR.Multiline = true;
            this.textBoxR.Name = "textBoxR";
            this.textBoxR.Size = new Size(0x60, 20);
            this.textBoxR.TabIndex = 50;
            this.textBoxR.Text = "textBox1";
            this.textBoxR.KeyDown += new KeyEventHandler(this.textBoxR_KeyDown);
            this.red_max.Location = new Point(0x68, 0x178);
            this.red_max.Name = "red_max";
            this.red_max.Size = new Size(40, 0x10);
            this.red_max.TabIndex = 0x35;
            this.red_max.Text = "label3";
            this.red_max.TextAlign = ContentAlignment.TopRight;
            this.red_min.Location = new Point(0x30, 0x178);
            this.red_min.Name = "red_min";
            this.red_min.Size = new Size(40, 0x10);
            this.red_min.TabIndex = 0x34;
            this.red_min.Text = "label2";
            this.trackBarRed.AutoSize = false;
            this.trackBarRed.LargeChange = 10;
            this.trackBarRed.Location = new Point(0x30, 0x168);
            this.trackBarRed.Name = "trackBarRed";
            this.trackBarRed.Size = new Size(0x60, 0x10);
            this.trackBarRed.TabIndex = 0x33;
            this.trackBarRed.TickStyle = TickStyle.None;
            this.trackBarRed.Scroll += new EventHandler(this.trackBarRed_Scroll);
            this.green_max.Location = new Point(0x68, 440);
            this.green_max.Name = "green_max";
            this.green_max.Size = new Size(40, 0x10);
            this.green_max.TabIndex = 0x39;
            this.green_max.Text = "label3";
            this.green_max.TextAlign = ContentAlignment.TopRight;
            this.green_min.Location = new Point(0x30, 440);
            this.green_min.Name = "green_min";
            this.green_min.Size = new Size(40, 0x10);
            this.green_min.TabIndex = 0x38;
            this.green_min.Text = "label2";
            this.trackBarGreen.AutoSize = false;
            this.trackBarGreen.LargeChange = 10;
            this.trackBarGreen.Location = new Point(0x30, 0x1a8);
            this.trackBarGreen.Name = "trackBarGreen";
            this.trackBarGreen.Size = new Size(0x60, 0x10);
            this.trackBarGreen.TabIndex = 0x37;
            this.trackBarGreen.TickStyle = TickStyle.None;
            this.trackBarGreen.Scroll += new EventHandler(this.trackBarGreen_Scroll);
            this.textBoxG.AcceptsReturn = true;
            this.textBoxG.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxG.Location = new Point(0x30, 400);
            this.textBoxG.Multiline = true;
            this.textBoxG.Name = "textBoxG";
            this.textBoxG.Size = new Size(0x60, 20);
            this.textBoxG.TabIndex = 0x36;
            this.textBoxG.Text = "textBox2";
            this.textBoxG.KeyDown += new KeyEventHandler(this.textBoxG_KeyDown);
            this.blue_max.Location = new Point(0x68, 0x1f8);
            this.blue_max.Name = "blue_max";
            this.blue_max.Size = new Size(40, 0x10);
            this.blue_max.TabIndex = 0x3d;
            this.blue_max.Text = "label3";
            this.blue_max.TextAlign = ContentAlignment.TopRight;
            this.blue_min.Location = new Point(0x30, 0x1f8);
            this.blue_min.Name = "blue_min";
            this.blue_min.Size = new Size(40, 0x10);
            this.blue_min.TabIndex = 60;
            this.blue_min.Text = "label2";
            this.trackBarBlue.AutoSize = false;
            this.trackBarBlue.LargeChange = 10;
            this.trackBarBlue.Location = new Point(0x30, 0x1e8);
            this.trackBarBlue.Name = "trackBarBlue";
            this.trackBarBlue.Size = new Size(0x60, 0x10);
            this.trackBarBlue.TabIndex = 0x3b;
            this.trackBarBlue.TickStyle = TickStyle.None;
            this.trackBarBlue.Scroll += new EventHandler(this.trackBarBlue_Scroll);
            this.textBoxB.AcceptsReturn = true;
            this.textBoxB.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxB.Location = new Point(0x30, 0x1d0);
            this.textBoxB.Multiline = true;
            this.textBoxB.Name = "textBoxB";
            this.textBoxB.Size = new Size(0x60, 20);
            this.textBoxB.TabIndex = 0x3a;
            this.textBoxB.Text = "textBox3";
            this.textBoxB.KeyDown += new KeyEventHandler(this.textBoxB_KeyDown);
            this.groupBox1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.groupBox1.Location = new Point(0, 0x138);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(150, 0xd8);
            this.groupBox1.TabIndex = 0x3e;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "White Balance Factors";
            this.groupBox2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.groupBox2.Location = new Point(0, 0x20);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(150, 0x110);
            this.groupBox2.TabIndex = 0x3f;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "White Balance ROI";
            this.BackColor = Color.AliceBlue;
            base.Controls.Add(this.blue_max);
            base.Controls.Add(this.blue_min);
            base.Controls.Add(this.trackBarBlue);
            base.Controls.Add(this.textBoxB);
            base.Controls.Add(this.green_max);
            base.Controls.Add(this.green_min);
            base.Controls.Add(this.trackBarGreen);
            base.Controls.Add(this.textBoxG);
            base.Controls.Add(this.red_max);
            base.Controls.Add(this.red_min);
            base.Controls.Add(this.trackBarRed);
            base.Controls.Add(this.textBoxR);
            base.Controls.Add(this.label7);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.bottom_max);
            base.Controls.Add(this.bottom_min);
            base.Controls.Add(this.trackBarB);
            base.Controls.Add(this.label6);
            base.Controls.Add(this.numericUpDownB);
            base.Controls.Add(this.right_max);
            base.Controls.Add(this.right_min);
            base.Controls.Add(this.trackBarR);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.numericUpDownR);
            base.Controls.Add(this.top_max);
            base.Controls.Add(this.top_min);
            base.Controls.Add(this.trackBarT);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.numericUpDownT);
            base.Controls.Add(this.left_max);
            base.Controls.Add(this.left_min);
            base.Controls.Add(this.trackBarL);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.numericUpDownL);
            base.Controls.Add(this.checkBox1);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.groupBox2);
            base.Name = "WhiteBalanceControl";
            base.Size = new Size(150, 0x210);
            this.trackBarB.EndInit();
            this.numericUpDownB.EndInit();
            this.trackBarR.EndInit();
            this.numericUpDownR.EndInit();
            this.trackBarT.EndInit();
            this.numericUpDownT.EndInit();
            this.trackBarL.EndInit();
            this.numericUpDownL.EndInit();
            this.trackBarRed.EndInit();
            this.trackBarGreen.EndInit();
            this.trackBarBlue.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Returns false, leaving every control untouched, when the camera read fails. Otherwise it
        /// copies the ROI and factor data into the numeric boxes, labels, sliders and text boxes.
        /// The enable box is left as it is.
        /// </summary>
        public bool RefreshWhiteBalanceControls()
        {
            if (this.mCamera.getWhiteBalance(ref this.WhiteBalanceState, ref this.WhiteBalanceWbred, ref this.WhiteBalanceWbgreen, ref this.WhiteBalanceWbblue, ref this.WhiteBalanceRoi) != (int)BGAPI_RetCode.SUCCESS)
            {
                return false;
            }
            // BeginInit/EndInit let Minimum, Maximum and Value be set in this order even when the
            // new range does not overlap the old one; EndInit then applies the range.
            this.numericUpDownL.BeginInit();
            this.numericUpDownT.BeginInit();
            this.numericUpDownR.BeginInit();
            this.numericUpDownB.BeginInit();
            this.numericUpDownL.Minimum = this.WhiteBalanceRoi.minleft;
            this.numericUpDownT.Minimum = this.WhiteBalanceRoi.mintop;
            this.numericUpDownR.Minimum = this.WhiteBalanceRoi.minright;
            this.numericUpDownB.Minimum = this.WhiteBalanceRoi.minbottom;
            this.numericUpDownL.Maximum = this.WhiteBalanceRoi.maxleft;
            this.numericUpDownT.Maximum = this.WhiteBalanceRoi.maxtop;
            this.numericUpDownR.Maximum = this.WhiteBalanceRoi.maxright;
            this.numericUpDownB.Maximum = this.WhiteBalanceRoi.maxbottom;
            this.numericUpDownL.Value = this.WhiteBalanceRoi.curleft;
            this.numericUpDownT.Value = this.WhiteBalanceRoi.curtop;
            this.numericUpDownR.Value = this.WhiteBalanceRoi.curright;
            this.numericUpDownB.Value = this.WhiteBalanceRoi.curbottom;
            this.numericUpDownL.EndInit();
            this.numericUpDownT.EndInit();
            this.numericUpDownR.EndInit();
            this.numericUpDownB.EndInit();
            // These labels are only display for the ROI, unlike the factor labels, which the
            // text-box handlers also parse.
            this.left_min.Text = this.WhiteBalanceRoi.minleft.ToString();
            this.top_min.Text = this.WhiteBalanceRoi.mintop.ToString();
            this.right_min.Text = this.WhiteBalanceRoi.minright.ToString();
            this.bottom_min.Text = this.WhiteBalanceRoi.minbottom.ToString();
            this.left_max.Text = this.WhiteBalanceRoi.maxleft.ToString();
            this.top_max.Text = this.WhiteBalanceRoi.maxtop.ToString();
            this.right_max.Text = this.WhiteBalanceRoi.maxright.ToString();
            this.bottom_max.Text = this.WhiteBalanceRoi.maxbottom.ToString();
            this.trackBarL.BeginInit();
            this.trackBarT.BeginInit();
            this.trackBarR.BeginInit();
            this.trackBarB.BeginInit();
            this.trackBarL.Minimum = this.WhiteBalanceRoi.minleft;
            this.trackBarT.Minimum = this.WhiteBalanceRoi.mintop;
            this.trackBarR.Minimum = this.WhiteBalanceRoi.minright;
            this.trackBarB.Minimum = this.WhiteBalanceRoi.minbottom;
            this.trackBarL.Maximum = this.WhiteBalanceRoi.maxleft;
            this.trackBarT.Maximum = this.WhiteBalanceRoi.maxtop;
            this.trackBarR.Maximum = this.WhiteBalanceRoi.maxright;
            this.trackBarB.Maximum = this.WhiteBalanceRoi.maxbottom;
            this.trackBarL.Value = this.WhiteBalanceRoi.curleft;
            this.trackBarT.Value = this.WhiteBalanceRoi.curtop;
            this.trackBarR.Value = this.WhiteBalanceRoi.curright;
            this.trackBarB.Value = this.WhiteBalanceRoi.curbottom;
            this.trackBarL.EndInit();
            this.trackBarT.EndInit();
            this.trackBarR.EndInit();
            this.trackBarB.EndInit();
            this.textBoxR.Text = this.WhiteBalanceWbred.current.ToString();
            this.textBoxG.Text = this.WhiteBalanceWbgreen.current.ToString();
            this.textBoxB.Text = this.WhiteBalanceWbblue.current.ToString();
            this.red_min.Text = this.WhiteBalanceWbred.minimum.ToString();
            this.green_min.Text = this.WhiteBalanceWbgreen.minimum.ToString();
            this.blue_min.Text = this.WhiteBalanceWbblue.minimum.ToString();
            this.red_max.Text = this.WhiteBalanceWbred.maximum.ToString();
            this.green_max.Text = this.WhiteBalanceWbgreen.maximum.ToString();
            this.blue_max.Text = this.WhiteBalanceWbblue.maximum.ToString();
            this.trackBarRed.BeginInit();
            this.trackBarGreen.BeginInit();
            this.trackBarBlue.BeginInit();
            // The int cast truncates. For a minimum of 0.555 the slider minimum becomes 55, which
            // is 0.55 and slightly below the real minimum; the Scroll handlers clamp that back up.
            this.trackBarRed.Minimum = (int) (this.WhiteBalanceWbred.minimum * 100f);
            this.trackBarGreen.Minimum = (int) (this.WhiteBalanceWbgreen.minimum * 100f);
            this.trackBarBlue.Minimum = (int) (this.WhiteBalanceWbblue.minimum * 100f);
            this.trackBarRed.Maximum = (int) (this.WhiteBalanceWbred.maximum * 100f);
            this.trackBarGreen.Maximum = (int) (this.WhiteBalanceWbgreen.maximum * 100f);
            this.trackBarBlue.Maximum = (int) (this.WhiteBalanceWbblue.maximum * 100f);
            this.trackBarRed.Value = (int) (this.WhiteBalanceWbred.current * 100f);
            this.trackBarGreen.Value = (int) (this.WhiteBalanceWbgreen.current * 100f);
            this.trackBarBlue.Value = (int) (this.WhiteBalanceWbblue.current * 100f);
            this.trackBarRed.EndInit();
            this.trackBarGreen.EndInit();
            this.trackBarBlue.EndInit();
            return true;
        }

        /// <summary>
        /// Runs a balance over the edges typed into the four numeric boxes, then rereads everything
        /// if the camera accepts it.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (this.mCamera.doWhiteBalance((int) this.numericUpDownL.Value, (int) this.numericUpDownT.Value, (int) this.numericUpDownR.Value, (int) this.numericUpDownB.Value) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshWhiteBalanceControls();
            }
            // Set without mUpdateFlag, so if the cached state differs from the box, CheckedChanged
            // fires and sends that state through setWhiteBalance.
            this.checkBox1.Checked = this.WhiteBalanceState.bIsEnabled;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.mUpdateFlag)
            {
                // The factors are resent from the last values read, as the factor handlers do, so
                // an empty box or text not yet sent with Return does not matter here.
                if (this.mCamera.setWhiteBalance(this.checkBox1.Checked, this.WhiteBalanceWbred.current, this.WhiteBalanceWbgreen.current, this.WhiteBalanceWbblue.current) == (int)BGAPI_RetCode.SUCCESS)
                {
                    this.RefreshWhiteBalanceControls();
                }
                else
                {
                    // This assignment re-enters the handler with mUpdateFlag false. If the box was
                    // checked, it sends a request to disable the feature.
                    this.checkBox1.Checked = false;
                }
            }
        }

        /// <summary>
        /// Parses the blue factor on Return, clamps it to the range shown in the labels, and sends
        /// it with the cached enable state and the cached red and green factors.
        /// </summary>
        private void textBoxB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // If parsing fails, current stays 0, and the lower clamp lifts it to the minimum
                // whenever the minimum is above 0.
                float current = 0f;
                try
                {
                    current = (float) Convert.ToDouble(this.textBoxB.Text);
                }
                catch
                {
                    this.textBoxB.Text = this.blue_min.Text;
                }
                // Example: with labels 0.5 and 4, typing 7 sends 4 and typing 0.2 sends 0.5.
                if (current < ((float) Convert.ToDouble(this.blue_min.Text)))
                {
                    current = (float) Convert.ToDouble(this.blue_min.Text);
                }
                if (current > ((float) Convert.ToDouble(this.blue_max.Text)))
                {
                    current = (float) Convert.ToDouble(this.blue_max.Text);
                }
                // The box is emptied before sending; a successful refresh refills it with the
                // camera's value, while a failed send leaves it empty.
                this.textBoxB.Clear();
                if (this.mCamera.setWhiteBalance(this.WhiteBalanceState.bIsEnabled, this.WhiteBalanceWbred.current, this.WhiteBalanceWbgreen.current, current) == (int)BGAPI_RetCode.SUCCESS)
                {
                    this.RefreshWhiteBalanceControls();
                }
            }
        }

        /// <summary>
        /// Same steps as the blue handler, applied to the green factor and the green labels.
        /// </summary>
        private void textBoxG_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                float current = 0f;
                try
                {
                    current = (float) Convert.ToDouble(this.textBoxG.Text);
                }
                catch
                {
                    this.textBoxG.Text = this.green_min.Text;
                }
                if (current < ((float) Convert.ToDouble(this.green_min.Text)))
                {
                    current = (float) Convert.ToDouble(this.green_min.Text);
                }
                if (current > ((float) Convert.ToDouble(this.green_max.Text)))
                {
                    current = (float) Convert.ToDouble(this.green_max.Text);
                }
                this.textBoxG.Clear();
                if (this.mCamera.setWhiteBalance(this.WhiteBalanceState.bIsEnabled, this.WhiteBalanceWbred.current, current, this.WhiteBalanceWbblue.current) == (int)BGAPI_RetCode.SUCCESS)
                {
                    this.RefreshWhiteBalanceControls();
                }
            }
        }

        /// <summary>
        /// Same steps as the blue handler, applied to the red factor and the red labels.
        /// </summary>
        private void textBoxR_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                float current = 0f;
                try
                {
                    current = (float) Convert.ToDouble(this.textBoxR.Text);
                }
                catch
                {
                    this.textBoxR.Text = this.red_min.Text;
                }
                if (current < ((float) Convert.ToDouble(this.red_min.Text)))
                {
                    current = (float) Convert.ToDouble(this.red_min.Text);
                }
                if (current > ((float) Convert.ToDouble(this.red_max.Text)))
                {
                    current = (float) Convert.ToDouble(this.red_max.Text);
                }
                this.textBoxR.Clear();
                if (this.mCamera.setWhiteBalance(this.WhiteBalanceState.bIsEnabled, current, this.WhiteBalanceWbgreen.current, this.WhiteBalanceWbblue.current) == (int)BGAPI_RetCode.SUCCESS)
                {
                    this.RefreshWhiteBalanceControls();
                }
            }
        }

        /// <summary>
        /// Sends only the bottom edge from the slider. The other edges come from the last read ROI,
        /// not from the numeric boxes, which keep any unsent typed values until the refresh
        /// overwrites them.
        /// </summary>
        private void trackBarB_Scroll(object sender, EventArgs e)
        {
            if (this.mCamera.doWhiteBalance(this.WhiteBalanceRoi.curleft, this.WhiteBalanceRoi.curtop, this.WhiteBalanceRoi.curright, this.trackBarB.Value) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshWhiteBalanceControls();
            }
        }

        /// <summary>
        /// Converts the slider position back to a factor and sends it with the cached red and green
        /// factors and enable state.
        /// </summary>
        private void trackBarBlue_Scroll(object sender, EventArgs e)
        {
            // Example: position 150 gives 1.5.
            float blue = ((float) this.trackBarBlue.Value) / 100f;
            // The clamp covers truncation at the ends: with a minimum of 0.555, position 55 gives
            // 0.55, which becomes 0.555.
            if (blue > this.WhiteBalanceWbblue.maximum)
            {
                blue = this.WhiteBalanceWbblue.maximum;
            }
            else if (blue < this.WhiteBalanceWbblue.minimum)
            {
                blue = this.WhiteBalanceWbblue.minimum;
            }
            if (this.mCamera.setWhiteBalance(this.WhiteBalanceState.bIsEnabled, this.WhiteBalanceWbred.current, this.WhiteBalanceWbgreen.current, blue) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshWhiteBalanceControls();
            }
        }

        /// <summary>
        /// Same conversion and clamp as the blue slider, for green.
        /// </summary>
        private void trackBarGreen_Scroll(object sender, EventArgs e)
        {
            float green = ((float) this.trackBarGreen.Value) / 100f;
            if (green > this.WhiteBalanceWbgreen.maximum)
            {
                green = this.WhiteBalanceWbgreen.maximum;
            }
            else if (green < this.WhiteBalanceWbgreen.minimum)
            {
                green = this.WhiteBalanceWbgreen.minimum;
            }
            if (this.mCamera.setWhiteBalance(this.WhiteBalanceState.bIsEnabled, this.WhiteBalanceWbred.current, green, this.WhiteBalanceWbblue.current) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshWhiteBalanceControls();
            }
        }

        /// <summary>
        /// Changes only the left edge; the other three come from the cached ROI.
        /// </summary>
        private void trackBarL_Scroll(object sender, EventArgs e)
        {
            if (this.mCamera.doWhiteBalance(this.trackBarL.Value, this.WhiteBalanceRoi.curtop, this.WhiteBalanceRoi.curright, this.WhiteBalanceRoi.curbottom) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshWhiteBalanceControls();
            }
        }

        /// <summary>
        /// Changes only the right edge; the other three come from the cached ROI.
        /// </summary>
        private void trackBarR_Scroll(object sender, EventArgs e)
        {
            if (this.mCamera.doWhiteBalance(this.WhiteBalanceRoi.curleft, this.WhiteBalanceRoi.curtop, this.trackBarR.Value, this.WhiteBalanceRoi.curbottom) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshWhiteBalanceControls();
            }
        }

        /// <summary>
        /// Same conversion and clamp as the blue slider, for red.
        /// </summary>
        private void trackBarRed_Scroll(object sender, EventArgs e)
        {
            float red = ((float) this.trackBarRed.Value) / 100f;
            if (red > this.WhiteBalanceWbred.maximum)
            {
                red = this.WhiteBalanceWbred.maximum;
            }
            else if (red < this.WhiteBalanceWbred.minimum)
            {
                red = this.WhiteBalanceWbred.minimum;
            }
            if (this.mCamera.setWhiteBalance(this.WhiteBalanceState.bIsEnabled, red, this.WhiteBalanceWbgreen.current, this.WhiteBalanceWbblue.current) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshWhiteBalanceControls();
            }
        }

        /// <summary>
        /// Changes only the top edge; the other three come from the cached ROI.
        /// </summary>
        private void trackBarT_Scroll(object sender, EventArgs e)
        {
            if (this.mCamera.doWhiteBalance(this.WhiteBalanceRoi.curleft, this.trackBarT.Value, this.WhiteBalanceRoi.curright, this.WhiteBalanceRoi.curbottom) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshWhiteBalanceControls();
            }
        }
    }
}
