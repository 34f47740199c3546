using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using BGAPI;
using System.Collections.Generic;

namespace bgapiViewer
{
	public class CameraForm : System.Windows.Forms.Form
	{
        #region Extended Memebers GetRetVal-Code
        #region imports
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(
            out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(
            out long lpFrequency);

        [DllImport("user32.dll")]
        static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);

        const int SB_HORZ = 0x0;
        const int SB_VERT = 0x1;

        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        const int EM_LINESCROLL = 0xB6;
        #endregion

        private bool mDrawImages = true;

        private CameraTreeNode camNode = null;
        public CameraTreeNode CameraTreeNode { get { return camNode; } set { camNode = value; } }

        private MyCamera mMyCamera = null;

        private BGAPI_MESSAGE_CALLBACK msgcallback = new BGAPI_MESSAGE_CALLBACK(MessageOutputCtrl.MsgCallback);
        private uint mSwFrameCounter = 0;
        private uint mHwFrameCounter = 0;
        private uint mDrawFrameCounter = 0;
        private uint mHwLastFrameCounter = 0;

        private bool m_isdisposing = false;

        public bool DrawImages
        {
            get { return mDrawImages; }
            set { mDrawImages = value; }
        }

        private int mDroppedFrames = 0;

        private string msgText = "";

        private MainMenu mainMenu1;
        private PropPanel featurePanel1;
        private System.ComponentModel.IContainer components;

        private string mLastTimeStamp = "";
        private ulong mTimeStampPeriod_in_nsec = 0;
        public ulong TimeStampPeriod_in_nsec
        {
            get { return mTimeStampPeriod_in_nsec; }
            set { mTimeStampPeriod_in_nsec = value; }
        }

        private string mLastLabItem = "";

        public string LastLabItem
        {
            get { return mLastLabItem; }
            set { mLastLabItem = value; }
        }

        private uint mLastDeviceKey = 0;

        public uint LastDeviceKey
        {
            get { return mLastDeviceKey; }
            set { mLastDeviceKey = value; }
        }

        private int mLastTriggerDelay = -1;
        public int LastTriggerDelay
        {
            get { return mLastTriggerDelay; }
            set { mLastTriggerDelay = value; }
        }

        private int mLastLookUpTable = -1;

        public int LastLookUpTable
        {
            get { return mLastLookUpTable; }
            set { mLastLookUpTable = value; }
        }

        private int mLastUserSet = -1;

        public int LastUserSet
        {
            get { return mLastUserSet; }
            set { mLastUserSet = value; }
        }

        private BGAPIX_TypeROI tLastPartialScanRoi = new BGAPIX_TypeROI();

        public BGAPIX_TypeROI LastPartialScanRoi
        {
            get { return tLastPartialScanRoi; }
            set { tLastPartialScanRoi = value; }
        }

        private bool mPartialScanRectValid = false;

        public bool PartialScanRectValid
        {
            get { return mPartialScanRectValid; }
            set { mPartialScanRectValid = value; }
        }

        private long mTicksOfLastImage;
        private long mTicksOfLastImageOld;
        private long mOldSwCounter;
        private long mTicksOfLastDrawedImage;
        private long mTicksOfLastDrawedImageOld;
        private long mOldDrawCounter;

        private BGAPI_FeatureState StatisticState = new BGAPI_FeatureState();
        private BGAPIX_CameraStatistic tStatistic = new BGAPIX_CameraStatistic();

        public class FpsEntry
        {
            public int images;
            public double timeinms;
            public int ac;

            public FpsEntry(int img, double t, int c)
            {
                images = img;
                timeinms = t;
                ac = c;
            }
        }

        private List<FpsEntry> mFpsList = new List<FpsEntry>();
        private double mNewFps = 0;

        private List<FpsEntry> mDrawFpsList = new List<FpsEntry>();
        private double mNewDrawingFps = 0;

        private TextBox textBox1;
        private Label label1;
        private Panel panel1;
        private Splitter splitter1;
        private long mHPCFrequency;
        private int lastBandwidth;
        private long lastStatisticUpdateTime = DateTime.Now.Ticks;
        private bool b_blocktextChanged = false;
        #endregion
        private System.Windows.Forms.MenuItem menuItem18;
        private System.Windows.Forms.MenuItem menuItem19;

		public CameraForm(ref MyCamera camera, CameraTreeNode treeNode)
		{
		
            mTicksOfLastImageOld = mTicksOfLastImage;
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

            camNode = treeNode;

            mMyCamera = camera;

            textBox1.Text = textBox1.Text + Environment.NewLine + ">";

            int r = (int)BGAPI_RetCode.SUCCESS;

            Camera tempCamera;

            tempCamera = mMyCamera;

            featurePanel1.BasePanel = featurePanel1;
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.AsyncResetControl), "AsyncReset");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.AutoGainControl), "AutoGain");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.BrightnessCorrectionControl), "BrightnessCorrection");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.CameraInformation), "CameraInformation");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.CoolerControl), "Cooler");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.CounterControl), "Counter control");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.DefectPixel), "DefectPixelCorrection");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.DeviceClockControl), "Device Clock");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.ExposureControl), "Exposure");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.FlashControl), "Flash");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.FlipControl), "Flip Image");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.FrameCounterControl), "FrameCounter");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.FramesPerSecondControl), "FramesPerSeconds");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.GainControl), "Gain");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.GainAutoBalanceControl), "GainAutoBalance");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.GammaControl), "Gamma");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.HDRControl), "HDR");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.HeartBeatControl), "HeartBeatTimeout");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.ImageFormatControl), "ImageFormat");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.InterfaceTapsControl), "Interface Taps");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.IOControl), "I/O's");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.IPConfiguration), "IPConfiguration");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.LabControl), "Lab Control");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.LookUpTableControl), "LookUpTable Hardware");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.LookUpTableGammaControl), "LookUpTableGamma");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.MessageControl), "Messages");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.MulticastControl), "Multicast");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.OffsetControl), "Offset");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.PacketDelayControl), "PacketDelay");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.PacketSizeControl), "PacketSize");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.PartialScanControl), "PartialScan");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.PixelFormatControl), "PixelFormat");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.PWMControl), "PWM controller");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.ReadoutControl), "ReadoutMode");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.FactorySettingsControl), "Reset");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.ScalingControl), "Scaling");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.SensorDigitizationTapsControl), "Sensor Digitization Taps");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.StartControl), "Start");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.SystemCommandControl), "SystemCommand");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.TemperatureControl), "Temperature");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.TestPatternControl), "TestPattern");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.TimerControl), "Timer control");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.TimestampControl), "Timestamp");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.TransmissionControl), "Transmission Delay");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.TriggerControl), "Trigger");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.UserSetControl), "User Set");
            featurePanel1.AddControl(ref tempCamera, this, typeof(Extended_API_controls.WhiteBalanceControl), "WhiteBalance");

            BGAPI_FeatureState device_information_state = new BGAPI_FeatureState();
            BGAPIX_CameraInfo device_information = new BGAPIX_CameraInfo();
            if (mMyCamera.getDeviceInformation(ref device_information_state, ref device_information) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.Text = device_information.modelName + "(" + device_information.serialNumber + ")";
            }

            BGAPI_FeatureState fs_frame_count = new BGAPI_FeatureState();
            BGAPIX_TypeRangeINT softwareCounter = new BGAPIX_TypeRangeINT();
            BGAPIX_TypeRangeINT hardwareCounter = new BGAPIX_TypeRangeINT();
            mMyCamera.getFrameCounter(ref fs_frame_count, ref softwareCounter, ref hardwareCounter);
            if( fs_frame_count.bIsAvail == true )
            {
                mMyCamera.setFrameCounter(0,0);
            }

            BGAPI_FeatureState tsfs = new BGAPI_FeatureState();
            BGAPIX_TypeINT tsHigh = new BGAPIX_TypeINT();
            BGAPIX_TypeINT tsLow = new BGAPIX_TypeINT();
            BGAPIX_TypeINT frequencyLow = new BGAPIX_TypeINT();
            BGAPIX_TypeINT frequencyHigh = new BGAPIX_TypeINT();

            mMyCamera.getTimeStamp(ref tsfs, ref tsHigh, ref tsLow, ref frequencyHigh, ref frequencyLow);
            if(tsfs.bIsAvail == true)
            {
                ulong high_value = (ulong)frequencyHigh.current;
                ulong low_value = (ulong)frequencyLow.current;
                mTimeStampPeriod_in_nsec = high_value<<32 | low_value;
                if (mTimeStampPeriod_in_nsec != 0)
                    mTimeStampPeriod_in_nsec = 1000000000 / mTimeStampPeriod_in_nsec;
                else
                    mTimeStampPeriod_in_nsec = 1;
            }

            BGAPI_FeatureState state = new BGAPI_FeatureState();
            BGAPIX_TypeListINT listmsg = new BGAPIX_TypeListINT();
 
            r = mMyCamera.getMessage(ref state, ref listmsg);
            if (r != (int)BGAPI_RetCode.SUCCESS)
            {
                ((Form1)CameraTreeNode.TreeView.Parent).StatusBox.AppendText("BGAPI Viewer Function getMessage failed with " + r + "\n");
            }
            else if (state.bIsAvail == true && state.bIsLock == false )
            {
                r = mMyCamera.registerMessageCallback(this, msgcallback);
                if (r != (int)BGAPI_RetCode.SUCCESS)
                {
                    ((Form1)CameraTreeNode.TreeView.Parent).StatusBox.AppendText("initialize message callback failed with " + r + "\n");
                }
            }

            if(((Form1)CameraTreeNode.TreeView.Parent).CameraOptionPanel.StartImgAquisitionAfterInit == true)
            {
                if( mMyCamera.RefreshStartFeature() == true)
                {
                    mMyCamera.StartCamera();
                }
            }

            mDroppedFrames = 0;

            Feature fConfigFile = new Feature();
            BGAPI_FeatureState fsConfigFile = new BGAPI_FeatureState();
            mMyCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATUREID_CAMERA_CONFIGFILE, ref fConfigFile);
            fConfigFile.getState(ref fsConfigFile);
            if (!fsConfigFile.bIsAvail)
                menuItem19.Enabled = false;

            this.Focus();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (CameraTreeNode.Checked == true)
            {
                 CameraTreeNode.Checked = false;
            }
            else
            {
                mMyCamera.setStart(false);

                lock (typeof(CameraForm))
                {
                    m_isdisposing = true;
                }

                base.Dispose(disposing);
            }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.featurePanel1 = new bgapiViewer.PropPanel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem18});
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 0;
            this.menuItem18.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem19});
            this.menuItem18.Text = "Camera";
            // 
            // menuItem19
            // 
            this.menuItem19.Index = 0;
            this.menuItem19.Text = "Save Configuration File...";
            this.menuItem19.Click += new System.EventHandler(this.menuItem19_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(0, 19);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(229, 78);
            this.textBox1.TabIndex = 6;
            this.textBox1.Text = ">Enter Command here";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            this.textBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(229, 18);
            this.label1.TabIndex = 8;
            this.label1.Text = "Serial Communication Window";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 323);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(229, 97);
            this.panel1.TabIndex = 9;
            // 
            // splitter1
            // 
            this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 320);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(229, 3);
            this.splitter1.TabIndex = 10;
            this.splitter1.TabStop = false;
            // 
            // featurePanel1
            // 
            this.featurePanel1.AdjustSize = false;
            this.featurePanel1.AutoScroll = true;
            this.featurePanel1.BackColor = System.Drawing.Color.AliceBlue;
            this.featurePanel1.BasePanel = null;
            this.featurePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.featurePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.featurePanel1.Location = new System.Drawing.Point(0, 0);
            this.featurePanel1.Name = "featurePanel1";
            this.featurePanel1.Size = new System.Drawing.Size(229, 320);
            this.featurePanel1.TabIndex = 5;
            this.featurePanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.featurePanel1_Paint);
            // 
            // CameraForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(229, 421);
            this.Controls.Add(this.featurePanel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = System.Windows.Forms.ImeMode.Katakana;
            this.Menu = this.mainMenu1;
            this.Name = "CameraForm";
            this.Text = "CameraForm";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CameraForm_Paint);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CameraForm_KeyPress);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        private void CameraForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        private void featurePanel1_Paint(object sender, PaintEventArgs e)
        {
        }

        private void menuItem2_Click(object sender, System.EventArgs e)
        {

        }

        private void button_resetstatistic_Click(object sender, EventArgs e)
        {
               mMyCamera.resetStatistic();
       }

        private void CameraForm_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void menuItemConvertImage_Click(object sender, EventArgs e)
        {

        }

        public string getTimeStampString(ulong hvalue, ulong lvalue)
        {
            if (TimeStampPeriod_in_nsec == 0)
            {
                return (hvalue << 32 | lvalue).ToString();
            }

            ulong remainingNs = (hvalue << 32 | lvalue) * TimeStampPeriod_in_nsec;
            ulong days, hours, minutes, secs, milisecs, microsecs, nanosecs;

            days = remainingNs / (24UL * 3600 * 1000 * 1000) / 1000;

            remainingNs %= (24UL * 3600 * 1000 * 1000) * 1000;

            hours = remainingNs / (1000UL * 1000 * 3600) / 1000;

            remainingNs %= (1000UL * 1000 * 3600) * 1000;

            minutes = remainingNs / (60UL * 1000 * 1000) / 1000;
            remainingNs %= (60UL * 1000 * 1000) * 1000;

            secs = remainingNs / 1000 / 1000 / 1000;
            remainingNs %= 1000 * 1000 * 1000;

            milisecs = remainingNs / (1000 * 1000);
            remainingNs %= 1000 * 1000;

            microsecs = remainingNs / 1000;
            remainingNs %= 1000;

            nanosecs = remainingNs;

            return string.Concat(
                days.ToString(), "d:",
                hours.ToString(), "h:",
                minutes.ToString("D02"), "m:",
                secs.ToString("D02"), "s:",
                milisecs.ToString("D03"), "ms:",
                microsecs.ToString("D03"), "us",
                nanosecs.ToString("D03"), "ns");
        }

        private void button_changestatistic_Click(object sender, EventArgs e)
        {
        }

        private void menuItem19_Click(object sender, EventArgs e)
        {
            SaveFileDialog save = new SaveFileDialog();
            save.FileName = this.Text + ".xml"; // Default file name
            save.Filter = "All files (*.*)|*.*";
            if (save.ShowDialog() == DialogResult.OK)
            {
                int r = 0;
                Feature f = new Feature();
                Value value = new Value();
                string configXml = "testfile";

                r = this.mMyCamera.getFeature(BGAPI_FeatureId.BGAPI_FEATUREID_CAMERA_CONFIGFILE, ref f);
                if (r != (int)BGAPI_RetCode.SUCCESS)
                    MessageBox.Show("Function getFeature with FeatureId BGAPI_FEATUREID_CAMERA_CONFIGFILE retunred with error " + r,
                           "Error - BGAPI Viewer",
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Warning);
                else
                {
                    r = f.getValue(ref value);
                    if(r != (int)BGAPI_RetCode.SUCCESS)
                    MessageBox.Show("Function getValue with retunred with error " + r,
                                           "Error - BGAPI Viewer",
                                           MessageBoxButtons.OK,
                                           MessageBoxIcon.Warning);
                    else
                    { 
                        r = value.getString(ref configXml);
                        if(r != (int)BGAPI_RetCode.SUCCESS)
                            MessageBox.Show("Function getString with retunred with error " + r,
                                                           "Error - BGAPI Viewer",
                                                           MessageBoxButtons.OK,
                                                           MessageBoxIcon.Warning);
                        else
                        {
                            try
                            {
                                using (StreamWriter writer = new StreamWriter(save.FileName))
                                {
                                    writer.Write(configXml);
                                }
                            }
                            catch
                            {
                                MessageBox.Show("Error file access",
                                       "Error - BGAPI Viewer",
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (b_blocktextChanged) return;

            Trace.WriteLine("Serial Command: TextChanged");

            if (textBox1.Lines.Length > 1 && textBox1.Lines[textBox1.Lines.Length - 1] == "" && textBox1.Lines[textBox1.Lines.Length - 2].Length == 1)
            {
                b_blocktextChanged = true;
                textBox1.Text += ">";
                b_blocktextChanged = false;
                textBox1.SelectionStart = textBox1.Text.Length;      //Set the current caret position at the end
                textBox1.SelectionLength = 0;    //Clear any selection
                textBox1.ScrollToCaret();
            }
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            Trace.WriteLine("Serial Command: KeyDown " + e.Modifiers.ToString());
            if (e.Modifiers == Keys.None)
            {
                int curpos = textBox1.SelectionStart;
                int sollpos = textBox1.Text.LastIndexOf('>');

                if (curpos <= sollpos)
                {
                    Trace.WriteLine("Serial Command: KeyDown curpos <= sollpos");
                    textBox1.SelectionStart = textBox1.Text.Length;      //Set the current caret position at the end
                    textBox1.SelectionLength = 0;    //Clear any selection
                    textBox1.ScrollToCaret();

                }
            }
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            Trace.WriteLine("Serial Command: KeyPress");
        }

        private void textBox1_KeyUp(object sender, KeyEventArgs e)
        {
            Trace.WriteLine("Serial Command: KeyUp sender " + sender.GetType().ToString());

            if (e.KeyCode == Keys.Return)
            {
                bool insertPrompt = true;
                string command_text;
                command_text = textBox1.Lines[textBox1.Lines.GetLength(0) - 2];

                if (command_text.Length == 0)
                    command_text = ">";
                else if (command_text == ">")
                    insertPrompt = false;

                command_text = command_text.Substring(1);
                Trace.WriteLine("Serial Command: " + command_text);

                b_blocktextChanged = true;

                if (command_text.Length > 0)
                {
                    BGAPIX_TypeSTRING answer = new BGAPIX_TypeSTRING();
                    int retval = mMyCamera.setCommand(command_text, ref answer);
                    if (retval != (int)BGAPI_RetCode.SUCCESS)
                        textBox1.Text += "Command failed with error " + retval + Environment.NewLine;
                    else
                    {
                        if (answer.current.Length > 0)
                            textBox1.Text += answer.current + Environment.NewLine;
                    }
                }
                if (insertPrompt)
                    textBox1.Text += ">";

                b_blocktextChanged = false;

                textBox1.SelectionStart = textBox1.Text.Length;      //Set the current caret position at the end
                textBox1.SelectionLength = 0;    //Clear any selection
                textBox1.ScrollToCaret();
            }
            else
            {
                int curpos = textBox1.SelectionStart;
                int sollpos = textBox1.Text.LastIndexOf('>');

                if (curpos <= sollpos)
                {
                    Trace.WriteLine("Serial Command: KeyDown curpos <= sollpos");
                    textBox1.SelectionStart = textBox1.Text.Length;      //Set the current caret position at the end
                    textBox1.SelectionLength = 0;    //Clear any selection
                    textBox1.ScrollToCaret();

                }
            }
        }
    }
}
