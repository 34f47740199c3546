/*
 * Lets the user build red, green and blue lookup tables for a camera and send them through BGAPI.
 * The constructor reads the camera's table state, selects the red channel, 12 bit and the gamma
 * curve, and sends one finished table. Each control event after that updates a per-channel curve
 * or gamma field, or the shared table size. CreateLookUpTable then rebuilds all three arrays, and
 * SetLookUpTable sends them with the enable flag. While mUpdateFlag is set, every send is skipped.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// One set of curve, gamma and bit-depth controls serves all three channels. Whichever channel
	/// radio button is checked decides which channel's fields those controls read and write.
	/// </summary>
	public class LookUpTableGammaControl : PropStateControl
	{
		/// <summary>
		/// Curve per channel. CreateLookUpTable has a branch for each value except File, so a File
		/// channel keeps whatever array it held before.
		/// </summary>
		private enum GammaCurve
		{
			Positiv=0,
			Negativ=1,
			File=2,
			Gamma=3
		}

		/// <summary>
		/// Set once by the constructor, then read by the refresh and by every SetLookUpTable.
		/// </summary>
		private BGAPI.Camera		 mCamera;

		/// <summary>
		/// Gamma exponent per channel times 1000, kept within the track bar's range of 1 to 2000.
		/// So 1000 is exponent 1.0, the identity, and 500 is 0.5.
		/// </summary>
		private int mGammaR = 1000;
		private int mGammaG = 1000;
		private int mGammaB = 1000;

		/// <summary>
		/// These start as Positiv, the enum's 0, until the constructor sets all three to Gamma.
		/// </summary>
		private LookUpTableGammaControl.GammaCurve mRedCurve;
		private LookUpTableGammaControl.GammaCurve mGreenCurve;
		private LookUpTableGammaControl.GammaCurve mBlueCurve;

		private System.Windows.Forms.CheckBox checkBoxEnable;
		private System.Windows.Forms.RadioButton radioButtonRed;
		private System.Windows.Forms.RadioButton radioButtonGreen;
		private System.Windows.Forms.RadioButton radioButtonBlue;
		private System.Windows.Forms.GroupBox groupBoxColor;
		private System.Windows.Forms.RadioButton radioButton8bit;
		private System.Windows.Forms.RadioButton radioButton10bit;
		private System.Windows.Forms.RadioButton radioButton12bit;
		private System.Windows.Forms.RadioButton radioButtonPositiv;
		private System.Windows.Forms.RadioButton radioButtonNegativ;
		private System.Windows.Forms.RadioButton radioButtonFile;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.GroupBox groupBox1;

		/// <summary>
		/// Each rebuild replaces a Positiv, Negativ or Gamma channel's array with a new one of
		/// mSize entries.
		/// </summary>
		private int[] mLutR = new int[1];
		private int[] mLutG = new int[1];
		private int[] mLutB = new int[1];
		/// <summary>
		/// Entries per table: 256, 1024 or 4096 from the bit-depth buttons. It is 0 until one of
		/// them is checked.
		/// </summary>
		private int mSize;
		private System.Windows.Forms.RadioButton radioButtonGamma;
		private System.Windows.Forms.TextBox textBoxGamma;
		private System.Windows.Forms.TrackBar trackBarGamma;

		/// <summary>
		/// RefreshLookUpTableGammaControls fills these from the camera. The constructor reads
		/// bIsAvail, and the refresh reads bIsEnabled.
		/// </summary>
		private BGAPI.BGAPI_FeatureState			LookupTableGammaState = new BGAPI.BGAPI_FeatureState();
		private BGAPI.BGAPIX_TypeLargeArrayINT		LookupTableGammaR = new BGAPI.BGAPIX_TypeLargeArrayINT();
		private BGAPI.BGAPIX_TypeLargeArrayINT		LookupTableGammaG = new BGAPI.BGAPIX_TypeLargeArrayINT();
		private BGAPI.BGAPIX_TypeLargeArrayINT		LookupTableGammaB = new BGAPI.BGAPIX_TypeLargeArrayINT();

		/// <summary>
		/// True while the constructor fills the controls. SetLookUpTable sends nothing then, so
		/// the handlers those settings raise send no half-built tables; the constructor sends the
		/// finished one once.
		/// </summary>
		private bool mUpdateFlag = false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Either early return leaves the control disabled with mUpdateFlag still true, so
		/// SetLookUpTable sends nothing from then on.
		/// </summary>
		public LookUpTableGammaControl(BGAPI.Camera camera)
		{
			InitializeComponent();

			mCamera = camera;

			// Get values of the LookUpTable
			mUpdateFlag = true;
			if (!RefreshLookUpTableGammaControls())
			{
				this.Enabled = false;
				return;
			}
			if(LookupTableGammaState.bIsAvail == false)
			{
				this.Enabled = false;
				return;
			}

			// Checking these buttons raises their CheckedChanged handlers. The 12 bit handler sets
			// mSize to 4096 and already builds a table, using the curves as they stand before the
			// lines below; mUpdateFlag keeps it from being sent.
			radioButtonRed.Checked = true;
			radioButton12bit.Checked = true;
			radioButtonGamma.Checked = true;

			// set GammaCurves
			mRedCurve   = GammaCurve.Gamma;
			mGreenCurve = GammaCurve.Gamma;
			mBlueCurve  = GammaCurve.Gamma;
			mUpdateFlag = false;

			// Builds and sends the table, now with all three channels on the gamma curve at 4096
			// entries.
			CreateLookUpTable();
			SetLookUpTable();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBoxEnable = new System.Windows.Forms.CheckBox();
			this.radioButtonRed = new System.Windows.Forms.RadioButton();
			this.radioButtonGreen = new System.Windows.Forms.RadioButton();
			this.radioButtonBlue = new System.Windows.Forms.RadioButton();
			this.groupBoxColor = new System.Windows.Forms.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.trackBarGamma = new System.Windows.Forms.TrackBar();
			this.textBoxGamma = new System.Windows.Forms.TextBox();
			this.radioButtonGamma = new System.Windows.Forms.RadioButton();
			this.radioButtonFile = new System.Windows.Forms.RadioButton();
			this.radioButtonPositiv = new System.Windows.Forms.RadioButton();
			this.radioButtonNegativ = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.radioButton8bit = new System.Windows.Forms.RadioButton();
			this.radioButton10bit = new System.Windows.Forms.RadioButton();
			this.radioButton12bit = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBoxColor.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarGamma)).BeginInit();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBoxEnable
			// 
			this.checkBoxEnable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxEnable.Location = new System.Drawing.Point(8, 8);
			this.checkBoxEnable.Name = "checkBoxEnable";
			this.checkBoxEnable.Size = new System.Drawing.Size(104, 16);
			this.checkBoxEnable.TabIndex = 0;
			this.checkBoxEnable.Text = "Enabled";
			this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.checkBoxEnable_CheckedChanged);
			// 
			// radioButtonRed
			// 
			this.radioButtonRed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonRed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonRed.Location = new System.Drawing.Point(8, 16);
			this.radioButtonRed.Name = "radioButtonRed";
			this.radioButtonRed.Size = new System.Drawing.Size(40, 16);
			this.radioButtonRed.TabIndex = 1;
			this.radioButtonRed.Text = "red";
			this.radioButtonRed.CheckedChanged += new System.EventHandler(this.radioButtonRed_CheckedChanged);
			// 
			// radioButtonGreen
			// 
			this.radioButtonGreen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonGreen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonGreen.Location = new System.Drawing.Point(48, 16);
			this.radioButtonGreen.Name = "radioButtonGreen";
			this.radioButtonGreen.Size = new System.Drawing.Size(56, 16);
			this.radioButtonGreen.TabIndex = 2;
			this.radioButtonGreen.Text = "green";
			this.radioButtonGreen.CheckedChanged += new System.EventHandler(this.radioButtonGreen_CheckedChanged);
			// 
			// radioButtonBlue
			// 
			this.radioButtonBlue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonBlue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonBlue.Location = new System.Drawing.Point(100, 16);
			this.radioButtonBlue.Name = "radioButtonBlue";
			this.radioButtonBlue.Size = new System.Drawing.Size(48, 16);
			this.radioButtonBlue.TabIndex = 3;
			this.radioButtonBlue.Text = "blue";
			this.radioButtonBlue.CheckedChanged += new System.EventHandler(this.radioButtonBlue_CheckedChanged);
			// 
			// groupBoxColor
			// 
			this.groupBoxColor.Controls.Add(this.panel2);
			this.groupBoxColor.Controls.Add(this.panel1);
			this.groupBoxColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBoxColor.Location = new System.Drawing.Point(0, 72);
			this.groupBoxColor.Name = "groupBoxColor";
			this.groupBoxColor.Size = new System.Drawing.Size(150, 224);
			this.groupBoxColor.TabIndex = 4;
			this.groupBoxColor.TabStop = false;
			this.groupBoxColor.Text = "red options";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.trackBarGamma);
			this.panel2.Controls.Add(this.textBoxGamma);
			this.panel2.Controls.Add(this.radioButtonGamma);
			this.panel2.Controls.Add(this.radioButtonFile);
			this.panel2.Controls.Add(this.radioButtonPositiv);
			this.panel2.Controls.Add(this.radioButtonNegativ);
			this.panel2.Location = new System.Drawing.Point(3, 104);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(141, 112);
			this.panel2.TabIndex = 7;
			// 
			// trackBarGamma
			// 
			this.trackBarGamma.AutoSize = false;
			this.trackBarGamma.Cursor = System.Windows.Forms.Cursors.Hand;
			this.trackBarGamma.Location = new System.Drawing.Point(72, 64);
			this.trackBarGamma.Maximum = 2000;
			this.trackBarGamma.Minimum = 1;
			this.trackBarGamma.Name = "trackBarGamma";
			this.trackBarGamma.Size = new System.Drawing.Size(72, 16);
			this.trackBarGamma.TabIndex = 8;
			this.trackBarGamma.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarGamma.Value = 1;
			this.trackBarGamma.Scroll += new System.EventHandler(this.trackBarGamma_Scroll);
			// 
			// textBoxGamma
			// 
			this.textBoxGamma.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxGamma.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxGamma.Location = new System.Drawing.Point(72, 48);
			this.textBoxGamma.Name = "textBoxGamma";
			this.textBoxGamma.Size = new System.Drawing.Size(72, 20);
			this.textBoxGamma.TabIndex = 7;
			this.textBoxGamma.Text = "1";
			this.textBoxGamma.TextChanged += new System.EventHandler(this.textBoxGamma_TextChanged);
			// 
			// radioButtonGamma
			// 
			this.radioButtonGamma.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonGamma.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonGamma.Location = new System.Drawing.Point(8, 48);
			this.radioButtonGamma.Name = "radioButtonGamma";
			this.radioButtonGamma.Size = new System.Drawing.Size(64, 24);
			this.radioButtonGamma.TabIndex = 6;
			this.radioButtonGamma.Text = "gamma";
			this.radioButtonGamma.CheckedChanged += new System.EventHandler(this.radioButtonGamma_CheckedChanged);
			// 
			// radioButtonFile
			// 
			this.radioButtonFile.Enabled = false;
			this.radioButtonFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonFile.Location = new System.Drawing.Point(8, 72);
			this.radioButtonFile.Name = "radioButtonFile";
			this.radioButtonFile.Size = new System.Drawing.Size(104, 24);
			this.radioButtonFile.TabIndex = 5;
			this.radioButtonFile.Text = "curve from file";
			this.radioButtonFile.CheckedChanged += new System.EventHandler(this.radioButtonFile_CheckedChanged);
			// 
			// radioButtonPositiv
			// 
			this.radioButtonPositiv.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonPositiv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonPositiv.Location = new System.Drawing.Point(8, 0);
			this.radioButtonPositiv.Name = "radioButtonPositiv";
			this.radioButtonPositiv.Size = new System.Drawing.Size(104, 24);
			this.radioButtonPositiv.TabIndex = 3;
			this.radioButtonPositiv.Text = "positiv";
			this.radioButtonPositiv.CheckedChanged += new System.EventHandler(this.radioButtonPositiv_CheckedChanged);
			// 
			// radioButtonNegativ
			// 
			this.radioButtonNegativ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonNegativ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonNegativ.Location = new System.Drawing.Point(8, 24);
			this.radioButtonNegativ.Name = "radioButtonNegativ";
			this.radioButtonNegativ.Size = new System.Drawing.Size(104, 24);
			this.radioButtonNegativ.TabIndex = 4;
			this.radioButtonNegativ.Text = "negativ";
			this.radioButtonNegativ.CheckedChanged += new System.EventHandler(this.radioButtonNegativ_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.radioButton8bit);
			this.panel1.Controls.Add(this.radioButton10bit);
			this.panel1.Controls.Add(this.radioButton12bit);
			this.panel1.Location = new System.Drawing.Point(3, 24);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(85, 72);
			this.panel1.TabIndex = 6;
			//
			// radioButton8bit
			//
			this.radioButton8bit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton8bit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButton8bit.Location = new System.Drawing.Point(8, 0);
			this.radioButton8bit.Name = "radioButton8bit";
			this.radioButton8bit.Size = new System.Drawing.Size(48, 24);
			this.radioButton8bit.TabIndex = 0;
			this.radioButton8bit.Text = "8 bit";
			this.radioButton8bit.CheckedChanged += new System.EventHandler(this.radioButton8bit_CheckedChanged);
			// 
			// radioButton10bit
			// 
			this.radioButton10bit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton10bit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButton10bit.Location = new System.Drawing.Point(8, 24);
			this.radioButton10bit.Name = "radioButton10bit";
			this.radioButton10bit.Size = new System.Drawing.Size(56, 24);
			this.radioButton10bit.TabIndex = 1;
			this.radioButton10bit.Text = "10 bit";
			this.radioButton10bit.CheckedChanged += new System.EventHandler(this.radioButton10bit_CheckedChanged);
			// 
			// radioButton12bit
			// 
			this.radioButton12bit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButton12bit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButton12bit.Location = new System.Drawing.Point(8, 48);
			this.radioButton12bit.Name = "radioButton12bit";
			this.radioButton12bit.Size = new System.Drawing.Size(56, 24);
			this.radioButton12bit.TabIndex = 2;
			this.radioButton12bit.Text = "12 bit";
			this.radioButton12bit.CheckedChanged += new System.EventHandler(this.radioButton12bit_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radioButtonRed);
			this.groupBox1.Controls.Add(this.radioButtonBlue);
			this.groupBox1.Controls.Add(this.radioButtonGreen);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(0, 32);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(150, 40);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "color channel";
			// 
			// LookUpTableGammaControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.groupBoxColor);
			this.Controls.Add(this.checkBoxEnable);
			this.Controls.Add(this.groupBox1);
			this.Name = "LookUpTableGammaControl";
			this.Size = new System.Drawing.Size(150, 296);
			this.groupBoxColor.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarGamma)).EndInit();
			this.panel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region private
		/// <summary>
		/// Reads the state and the three camera tables through ref arguments, then mirrors the
		/// enable state into the check box. A false result makes the constructor disable the
		/// control.
		/// </summary>
		private bool RefreshLookUpTableGammaControls()
		{
			// A return value of 1 is taken as success. Setting checkBoxEnable below raises
			// checkBoxEnable_CheckedChanged, which sends nothing while mUpdateFlag is set.
			if( mCamera.getLookupTableGamma(
					ref LookupTableGammaState,
					ref LookupTableGammaR,
					ref LookupTableGammaG,
					ref LookupTableGammaB) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;

			checkBoxEnable.Checked = LookupTableGammaState.bIsEnabled;
			return true;
		}

		/// <summary>
		/// Rebuilds all three tables from the current curves, gamma values and mSize, no matter
		/// which control changed. Each channel matches at most one branch because its curve holds
		/// one value.
		/// </summary>
		private void CreateLookUpTable()
		{
			int i,j;

			// positiv
			if (mRedCurve == GammaCurve.Positiv)
			{
				mLutR = new int[mSize];
				// Identity: entry i is i, so the values run from 0 to mSize-1.
				for(i=0; i<mSize; i++)
					mLutR[i] = i;
			}
			if (mGreenCurve == GammaCurve.Positiv)
			{
				mLutG = new int[mSize];
				for(i=0; i<mSize; i++)
					mLutG[i] = i;
			}
			if (mBlueCurve == GammaCurve.Positiv)
			{
				mLutB = new int[mSize];
				for(i=0; i<mSize; i++)
					mLutB[i] = i;
			}
			// negativ
			if (mRedCurve == GammaCurve.Negativ)
			{
				mLutR = new int[mSize];
				// Writes mSize-1 down to 1 into entries 0 to mSize-2 and stops when i reaches 0,
				// so the last entry keeps the new array's default 0. With mSize 256, entry 0 is
				// 255, entry 254 is 1 and entry 255 is 0. This expects mSize above 0.
				for(i=mSize-1, j=0; i!=0; i--, j++)
					mLutR[j] = i;
			}
			if (mGreenCurve == GammaCurve.Negativ)
			{
				mLutG = new int[mSize];
				for(i=mSize-1, j=0; i!=0; i--, j++)
					mLutG[j] = i;
			}
			if (mBlueCurve == GammaCurve.Negativ)
			{
				mLutB = new int[mSize];
				for(i=mSize-1, j=0; i!=0; i--, j++)
					mLutB[j] = i;
			}
			// gamma
			if (mRedCurve == GammaCurve.Gamma)
			{
				mLutR = new int[mSize];
				// Entry i is mSize*(i/mSize)^(gamma/1000), truncated. With mSize 256 and mGammaR
				// 500, entry 64 gives 256*0.25^0.5 = 128, and entry 255 gives about 255.5, which
				// truncates to 255. Since i/mSize stays below 1, every value stays below mSize.
				for(i=0; i<mSize; i++)
					mLutR[i] = (int)(mSize * Math.Pow((double)i/mSize, (double)mGammaR/1000));
			}
			if (mGreenCurve == GammaCurve.Gamma)
			{
				mLutG = new int[mSize];
				for(i=0; i<mSize; i++)
					mLutG[i] = (int)(mSize * Math.Pow((double)i/mSize, (double)mGammaG/1000));
			}
			if (mBlueCurve == GammaCurve.Gamma)
			{
				mLutB = new int[mSize];
				for(i=0; i<mSize; i++)
					mLutB[i] = (int)(mSize * Math.Pow((double)i/mSize, (double)mGammaB/1000));
			}
		}

		/// <summary>
		/// Sends the enable state, the three tables and mSize. A non-success return code only shows
		/// a message box; the fields stay as they are.
		/// </summary>
		private void SetLookUpTable()
		{
			if (mUpdateFlag)
				return;
			int ret = 0;
			if( (ret = mCamera.setLookupTableGamma(checkBoxEnable.Checked, mLutR, mLutG, mLutB, mSize)) != (int)BGAPI.BGAPI_RetCode.SUCCESS)
				MessageBox.Show("Camera.setLookupTableGamma returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Loads red's stored curve and gamma into the shared controls. Checking a curve button
		/// raises its handler, which, with red now checked, stores that same curve back into
		/// mRedCurve and rebuilds and sends.
		/// </summary>
		private void radioButtonRed_CheckedChanged(object sender, System.EventArgs e)
		{
			// Also raised when the button is unchecked, with the new channel already checked;
			// the controls below would then store this channel's settings into that one.
			if (radioButtonRed.Checked == false)
				return;

			// set curvebuttons
			if (mRedCurve == GammaCurve.Positiv)
				radioButtonPositiv.Checked = true;
			else if (mRedCurve == GammaCurve.Negativ)
				radioButtonNegativ.Checked = true;
			else if (mRedCurve == GammaCurve.File)
				radioButtonFile.Checked = true;
			else if (mRedCurve == GammaCurve.Gamma)
				radioButtonGamma.Checked = true;

			// set Gamma
			double gamma = (double)mGammaR/1000;
			// Assigning a different text raises textBoxGamma_TextChanged, which parses it back
			// into mGammaR, moves the track bar, and builds and sends. For example, 1234 shows as
			// 1.234 and parses back to 1234.
			textBoxGamma.Text = gamma.ToString();
			// Needed when the text already read the same and TextChanged did not fire, as when two
			// channels both hold 1000.
			trackBarGamma.Value = mGammaR;
			// set groupBoxColor
			groupBoxColor.Text = "red options";
		}

		/// <summary>
		/// Same steps as the red handler, using mGreenCurve and mGammaG.
		/// </summary>
		private void radioButtonGreen_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonGreen.Checked == false)
				return;

			// set curvebuttons
			if (mGreenCurve == GammaCurve.Positiv)
				radioButtonPositiv.Checked = true;
			else if (mGreenCurve == GammaCurve.Negativ)
				radioButtonNegativ.Checked = true;
			else if (mGreenCurve == GammaCurve.File)
				radioButtonFile.Checked = true;
			else if (mGreenCurve == GammaCurve.Gamma)
				radioButtonGamma.Checked = true;

			// set Gamma
			double gamma = (double)mGammaG/1000;
			textBoxGamma.Text = gamma.ToString();
			trackBarGamma.Value = mGammaG;
			// set groupBoxColor
			groupBoxColor.Text = "green options";
		}

		/// <summary>
		/// Same steps as the red handler, using mBlueCurve and mGammaB.
		/// </summary>
		private void radioButtonBlue_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonBlue.Checked == false)
				return;

			// set curvebuttons
			if (mBlueCurve == GammaCurve.Positiv)
				radioButtonPositiv.Checked = true;
			else if (mBlueCurve == GammaCurve.Negativ)
				radioButtonNegativ.Checked = true;
			else if (mBlueCurve == GammaCurve.File)
				radioButtonFile.Checked = true;
			else if (mBlueCurve == GammaCurve.Gamma)
				radioButtonGamma.Checked = true;

			// set Gamma
			double gamma = (double)mGammaB/1000;
			textBoxGamma.Text = gamma.ToString();
			trackBarGamma.Value = mGammaB;
			// set groupBoxColor
			groupBoxColor.Text = "blue options";
		}

		/// <summary>
		/// There is no Checked test, so this runs both when the button is checked and when it is
		/// unchecked. Each time it stores Positiv for the selected channel and builds and sends;
		/// the newly checked curve button's handler stores its own curve as well. With no channel
		/// checked, it still builds and sends.
		/// </summary>
		private void radioButtonPositiv_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonRed.Checked == true)
				mRedCurve = GammaCurve.Positiv;
			else if (radioButtonGreen.Checked == true)
				mGreenCurve = GammaCurve.Positiv;
			else if (radioButtonBlue.Checked == true)
				mBlueCurve = GammaCurve.Positiv;

			CreateLookUpTable();
			SetLookUpTable();
		}

		/// <summary>
		/// Same as radioButtonPositiv_CheckedChanged, but storing Negativ.
		/// </summary>
		private void radioButtonNegativ_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonRed.Checked == true)
				mRedCurve = GammaCurve.Negativ;
			else if (radioButtonGreen.Checked == true)
				mGreenCurve = GammaCurve.Negativ;
			else if (radioButtonBlue.Checked == true)
				mBlueCurve = GammaCurve.Negativ;

			CreateLookUpTable();
			SetLookUpTable();
		}

		/// <summary>
		/// The designer disables this button, so only code can check it. Storing File leaves that
		/// channel's array untouched in CreateLookUpTable.
		/// </summary>
		private void radioButtonFile_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonRed.Checked == true)
				mRedCurve = GammaCurve.File;
			else if (radioButtonGreen.Checked == true)
				mGreenCurve = GammaCurve.File;
			else if (radioButtonBlue.Checked == true)
				mBlueCurve = GammaCurve.File;

			CreateLookUpTable();
			SetLookUpTable();
		}

		/// <summary>
		/// Same as radioButtonPositiv_CheckedChanged, but storing Gamma.
		/// </summary>
		private void radioButtonGamma_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButtonRed.Checked == true)
				mRedCurve = GammaCurve.Gamma;
			else if (radioButtonGreen.Checked == true)
				mGreenCurve = GammaCurve.Gamma;
			else if (radioButtonBlue.Checked == true)
				mBlueCurve = GammaCurve.Gamma;

			CreateLookUpTable();
			SetLookUpTable();
		}

		/// <summary>
		/// There is no Checked test, so unchecking this button also rebuilds and sends a table at
		/// 256 entries.
		/// </summary>
		private void radioButton8bit_CheckedChanged(object sender, System.EventArgs e)
		{
			mSize = 256;
			CreateLookUpTable();
			SetLookUpTable();
		}

		/// <summary>
		/// Same as the 8 bit handler, at 1024 entries.
		/// </summary>
		private void radioButton10bit_CheckedChanged(object sender, System.EventArgs e)
		{
			mSize = 1024;
			CreateLookUpTable();
			SetLookUpTable();
		}

		/// <summary>
		/// Same as the 8 bit handler, at 4096 entries.
		/// </summary>
		private void radioButton12bit_CheckedChanged(object sender, System.EventArgs e)
		{
			mSize = 4096;
			CreateLookUpTable();
			SetLookUpTable();
		}

		/// <summary>
		/// Resends the current tables with the new enable state. Nothing is rebuilt because the
		/// flag is a separate argument.
		/// </summary>
		private void checkBoxEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			SetLookUpTable();
		}

		/// <summary>
		/// Converts the text, in the current culture, to the selected channel's gamma times 1000.
		/// For example, "0.5" becomes 500, and "2.5" becomes 2500, then is clamped to 2000. Text
		/// that doesn't parse falls back to the minimum of 1.
		/// </summary>
		private void textBoxGamma_TextChanged(object sender, System.EventArgs e)
		{
			if (radioButtonRed.Checked == true)
			{
				try
				{
					mGammaR =(int)Math.Round(Convert.ToDouble(textBoxGamma.Text)*1000);
				}
				catch
				{
					mGammaR = trackBarGamma.Minimum;
				}

				// The clamp keeps the value inside Minimum to Maximum, because TrackBar.Value
				// throws outside that range.
				if (mGammaR < trackBarGamma.Minimum) mGammaR = trackBarGamma.Minimum;
				else if (mGammaR > trackBarGamma.Maximum) mGammaR = trackBarGamma.Maximum;
				trackBarGamma.Value = mGammaR;
			}
			else if (radioButtonGreen.Checked == true)
			{
				try
				{
					mGammaG = (int)Math.Round(Convert.ToDouble(textBoxGamma.Text)*1000);
				}
				catch
				{
					mGammaG = trackBarGamma.Minimum;
				}

				if (mGammaG < trackBarGamma.Minimum) mGammaG = trackBarGamma.Minimum;
				else if (mGammaG > trackBarGamma.Maximum) mGammaG = trackBarGamma.Maximum;
				trackBarGamma.Value = mGammaG;
			}
			else if (radioButtonBlue.Checked == true)
			{
				try
				{
					mGammaB = (int)Math.Round(Convert.ToDouble(textBoxGamma.Text)*1000);
				}
				catch
				{
					mGammaB = trackBarGamma.Minimum;
				}

				if (mGammaB < trackBarGamma.Minimum) mGammaB = trackBarGamma.Minimum;
				else if (mGammaB > trackBarGamma.Maximum) mGammaB = trackBarGamma.Maximum;
				trackBarGamma.Value = mGammaB;
			}
	
			// This also runs when no channel is checked, in which case no gamma changes.
			CreateLookUpTable();
			SetLookUpTable();
		}

		/// <summary>
		/// Stores the slider value for the selected channel. Writing a changed text raises
		/// textBoxGamma_TextChanged, which parses the same value back and builds and sends; the
		/// lines below then build and send once more.
		/// </summary>
		private void trackBarGamma_Scroll(object sender, System.EventArgs e)
		{
			if (radioButtonRed.Checked == true)
			{
				mGammaR = trackBarGamma.Value;
				double gamma = (double)mGammaR/1000;
				textBoxGamma.Text = gamma.ToString();
			}
			else if(radioButtonGreen.Checked == true)
			{
				mGammaG = trackBarGamma.Value;
				double gamma = (double)mGammaG/1000;
				textBoxGamma.Text = gamma.ToString();
			}
			else if(radioButtonBlue.Checked == true)
			{
				mGammaB = trackBarGamma.Value;
				double gamma = (double)mGammaB/1000;
				textBoxGamma.Text = gamma.ToString();
			}
		
			CreateLookUpTable();
			SetLookUpTable();
		}
		#endregion
	}
}
