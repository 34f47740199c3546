/*
 * A WinForms user control for viewing and setting a camera's analog gain (float) and digital gain
 * (int) through BGAPI. The constructor reads each gain from the camera, wraps each available one
 * in a ViewerGain and puts it into the combo box, and the selected item then drives every handler.
 * RefreshGainControls reads the selected gain again, stores its range and state in that
 * ViewerGain, and fills the labels, the track bar and the text box. Edits in the text box only
 * stage a pending value, which the set button writes, while scrolling the track bar writes to the
 * camera at once and then refreshes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
	public class GainControl : PropStateControl
	{

		/// <summary>
		/// Holds one gain kind for the combo box. The constructor overload that is called sets
		/// bAnalog, which decides whether every accessor reads GainRangeFloat or GainRangeInt, and
		/// the other range keeps its default. ToString supplies the item text.
		/// </summary>
		public class ViewerGain
		{
			public BGAPI.BGAPIX_TypeRangeFLOAT GainRangeFloat;
			public BGAPI.BGAPIX_TypeRangeINT GainRangeInt;
			private BGAPI.BGAPI_FeatureState State;

			private float mGainAnalog;
			private int mGainDigital;

			private bool bAnalog = true;
			private string sText = "";

			public ViewerGain(BGAPI.BGAPIX_TypeRangeFLOAT rf, BGAPI.BGAPI_FeatureState s)
			{
				bAnalog = true;
				GainRangeFloat = rf;
				State = s;
				sText = "Analog Gain";
				mGainAnalog = rf.current;
			}

			public ViewerGain(BGAPI.BGAPIX_TypeRangeINT ri, BGAPI.BGAPI_FeatureState s)
			{
				bAnalog = false;
				GainRangeInt = ri;
				State = s;
				sText = "Digital Gain";
				mGainDigital = ri.current;
			}

			public bool IsAvail
			{
				get
				{
					return State.bIsAvail;
				}
			}

			public bool IsImpl
			{
				get
				{
					return State.bIsImpl;
				}
			}

			public bool IsLocked
			{
				get
				{
					return State.bIsLock;
				}
			}

			public bool IsEnabled
			{
				get
				{
					return State.bIsEnabled;
				}
			}

			public BGAPI.BGAPIX_TypeRangeFLOAT GainAnalog
			{
				set
				{
					GainRangeFloat = value;
				}
			}

			public BGAPI.BGAPIX_TypeRangeINT GainDigital
			{
				set
				{
					GainRangeInt = value;
				}
			}

			public BGAPI.BGAPI_FeatureState GainState
			{
				set
				{
					State = value;
				}
			}

			public bool IsAnalog
			{
				get
				{
					return bAnalog;
				}
			}

			/// <summary>
			/// These string forms use the current culture, the same culture textBox1_TextChanged
			/// parses with, so a shown value reads back.
			/// </summary>
			public string Current()
			{
				return bAnalog ? GainRangeFloat.current.ToString() : GainRangeInt.current.ToString();
			}

			public string Minimum()
			{
				return bAnalog ? GainRangeFloat.minimum.ToString() : GainRangeInt.minimum.ToString();
			}

			public string Maximum()
			{
				return bAnalog ? GainRangeFloat.maximum.ToString() : GainRangeInt.maximum.ToString();
			}

			public string Prev()
			{
				return bAnalog ? GainRangeFloat.prev.ToString() : GainRangeInt.prev.ToString();
			}

			public string Next()
			{
				return bAnalog ? GainRangeFloat.next.ToString() : GainRangeInt.next.ToString();
			}

			/// <summary>
			/// The track bar takes only integers, so analog values are scaled by 100 and truncated.
			/// For example, a range of 1.0 to 12.5 becomes 100 to 1250. Digital values pass through
			/// unchanged.
			/// </summary>
			public int MaximumTrackBar()
			{
				return bAnalog ? (int)(GainRangeFloat.maximum * 100) : GainRangeInt.maximum;
			}

			public int MinimumTrackBar()
			{
				return bAnalog ? (int)(GainRangeFloat.minimum * 100) : GainRangeInt.minimum;
			}

			public int CurrentTrackBar()
			{
				return bAnalog ? (int)(GainRangeFloat.current * 100) : GainRangeInt.current;
			}

			/// <summary>
			/// Turns a track bar position back into an analog gain and clamps it to the range. For
			/// example, 437 gives 4.37, and with a maximum of 4.0 it gives 4.0.
			/// </summary>
			public float ValueTrackBarAnalog(int trackbarval)
			{
				float value = trackbarval / 100.0f;
				if (value > GainRangeFloat.maximum)
					value = GainRangeFloat.maximum;
				else if (value < GainRangeFloat.minimum)
					value = GainRangeFloat.minimum;
				return value;
			}

			public int ValueTrackBarDigital(int trackbarval)
			{
				int value = trackbarval;
				if (value > GainRangeInt.maximum)
					value = GainRangeInt.maximum;
				else if (value < GainRangeInt.minimum)
					value = GainRangeInt.minimum;
				return value;
			}

			/// <summary>
			/// Pending analog value, staged by textBox1_TextChanged and written by button1_Click.
			/// It starts at the range's current value.
			/// </summary>
			public float GainToSetAnalog
			{
				set
				{
					mGainAnalog = value;
				}
				get
				{
					return mGainAnalog;
				}
			}

			public int GainToSetDigital
			{
				set
				{
					mGainDigital = value;
				}
				get
				{
					return mGainDigital;
				}
			}

			override public string ToString()
			{
				return sText;
			}
		}

        
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label mMinimum;
		private System.Windows.Forms.Label mMaximum;
		private System.Windows.Forms.Label mPrevious;
		private System.Windows.Forms.Label mNext;
		private System.Windows.Forms.TrackBar trackBar1;
		private ToolTipCombo comboBox_gaintype;

		private System.ComponentModel.Container components = null;

		private BGAPI.Camera mCamera;

		/// <summary>
		/// Querying the camera in the constructor means the control is ready or disabled as soon as
		/// it is built.
		/// </summary>
		public GainControl(BGAPI.Camera camera)
		{
			InitializeComponent();

			mCamera = camera;

			// init gain

			BGAPI.BGAPI_FeatureState wFeatureState = new BGAPI.BGAPI_FeatureState();
			BGAPI.BGAPIX_TypeRangeFLOAT rangefloat = new BGAPI.BGAPIX_TypeRangeFLOAT();

			// Any read error disables the whole control and returns, so if the analog read fails
			// the digital gain is never queried.
			int err = mCamera.getGain(ref wFeatureState, ref rangefloat);
            if (err != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.getGain returns with error code " + err.ToString(), 
					"Error BGAPI Viewer Extended API",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Enabled = false;
				return;
			}

			// A gain kind that is not available gets no combo entry.
			if (wFeatureState.bIsAvail)
			{
				GainControl.ViewerGain gain = new ViewerGain(rangefloat, wFeatureState);
				comboBox_gaintype.Items.Add(gain);				
			}

			BGAPI.BGAPIX_TypeRangeINT rangeint = new BGAPI.BGAPIX_TypeRangeINT();
			wFeatureState = new BGAPI.BGAPI_FeatureState();

			err = mCamera.getDigitalGain(ref wFeatureState, ref rangeint);
            if (err != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.getGain returns with error code " + err.ToString(), 
					"Error BGAPI Viewer Extended API",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Enabled = false;
				return;
			}

			if (wFeatureState.bIsAvail)
			{
				GainControl.ViewerGain gain = new ViewerGain(rangeint, wFeatureState);
				comboBox_gaintype.Items.Add(gain);				
			}
			
			if (comboBox_gaintype.Items.Count > 0)
			{
				comboBox_gaintype.AdjustDropDownWidth();
				// Setting SelectedIndex from -1 to 0 raises SelectedIndexChanged, so a refresh and
				// the enable check already run here.
				comboBox_gaintype.SelectedIndex = 0;
			}
			else
				this.Enabled = false;

			// Refreshes again and then enables the controls unless the selected gain is locked.
			// With an empty combo box the refresh returns false and everything stays disabled.
			if (!RefreshGainControls())
			{
 				EnableControls(false);
			}
			else
			{
				EnableControls(!((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).IsLocked);
				textBox1.Text = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).Current();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's component container is released here. The camera is not disposed
			// by this control.
			if( disposing )
			{
				if (components != null) 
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
			this.comboBox_gaintype = new bgapiViewer.ToolTipCombo();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox1.Location = new System.Drawing.Point(0, 27);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(98, 20);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "textBox1";
			this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.SystemColors.Window;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.Location = new System.Drawing.Point(104, 27);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(46, 20);
			this.button1.TabIndex = 1;
			this.button1.Text = "set";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 75);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "min";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 99);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "max";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 123);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "prev";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 147);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 16);
			this.label4.TabIndex = 5;
			this.label4.Text = "next";
			// 
			// mMinimum
			// 
			this.mMinimum.BackColor = System.Drawing.SystemColors.Window;
			this.mMinimum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mMinimum.Location = new System.Drawing.Point(40, 75);
			this.mMinimum.Name = "mMinimum";
			this.mMinimum.Size = new System.Drawing.Size(107, 16);
			this.mMinimum.TabIndex = 6;
			this.mMinimum.Text = "label5";
			// 
			// mMaximum
			// 
			this.mMaximum.BackColor = System.Drawing.SystemColors.Window;
			this.mMaximum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mMaximum.Location = new System.Drawing.Point(40, 99);
			this.mMaximum.Name = "mMaximum";
			this.mMaximum.Size = new System.Drawing.Size(107, 16);
			this.mMaximum.TabIndex = 7;
			this.mMaximum.Text = "label6";
			// 
			// mPrevious
			// 
			this.mPrevious.BackColor = System.Drawing.SystemColors.Window;
			this.mPrevious.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mPrevious.Location = new System.Drawing.Point(40, 123);
			this.mPrevious.Name = "mPrevious";
			this.mPrevious.Size = new System.Drawing.Size(107, 16);
			this.mPrevious.TabIndex = 8;
			this.mPrevious.Text = "label7";
			// 
			// mNext
			// 
			this.mNext.BackColor = System.Drawing.SystemColors.Window;
			this.mNext.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.mNext.Location = new System.Drawing.Point(40, 147);
			this.mNext.Name = "mNext";
			this.mNext.Size = new System.Drawing.Size(107, 16);
			this.mNext.TabIndex = 9;
			this.mNext.Text = "label8";
			// 
			// trackBar1
			// 
			this.trackBar1.AllowDrop = true;
			this.trackBar1.AutoSize = false;
			this.trackBar1.BackColor = System.Drawing.Color.AliceBlue;
			this.trackBar1.Cursor = System.Windows.Forms.Cursors.Default;
			this.trackBar1.Location = new System.Drawing.Point(0, 51);
			this.trackBar1.Maximum = 100;
			this.trackBar1.Minimum = 5;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Size = new System.Drawing.Size(150, 21);
			this.trackBar1.TabIndex = 10;
			this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar1.Value = 5;
			this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
			// 
			// comboBox_gaintype
			// 
			this.comboBox_gaintype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_gaintype.FormattingEnabled = true;
			this.comboBox_gaintype.Location = new System.Drawing.Point(0, 0);
			this.comboBox_gaintype.Name = "comboBox_gaintype";
			this.comboBox_gaintype.Size = new System.Drawing.Size(150, 21);
			this.comboBox_gaintype.TabIndex = 11;
			this.comboBox_gaintype.SelectedIndexChanged += new System.EventHandler(this.comboBox_gaintype_SelectedIndexChanged);
			// 
			// GainControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.comboBox_gaintype);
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
			this.Name = "GainControl";
			this.Size = new System.Drawing.Size(150, 173);
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion

        /// <summary>
        /// This runs on every keystroke and also when code assigns textBox1.Text. Text that does
        /// not parse stores the camera's current gain as the pending value, so pressing set leaves
        /// the gain as it is and shows the camera's value again.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Parsing uses the current culture. An empty or malformed entry throws and falls
				// into the catch.
				if (((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).IsAnalog)
					((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainToSetAnalog = (float)System.Convert.ToDouble(textBox1.Text);
				else
					((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainToSetDigital = System.Convert.ToInt32(textBox1.Text);
			}
			catch
			{
				if (((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).IsAnalog)
					((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainToSetAnalog = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainRangeFloat.current;
				else
					((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainToSetDigital = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainRangeInt.current;
			}

		}

		/// <summary>
		/// Writes the pending value for the selected gain kind. On success the display is refreshed
		/// from the camera, so it shows the value the camera accepted. On failure a message is
		/// shown and the display is left unchanged.
		/// </summary>
		private void button1_Click(object sender, EventArgs e)
		{
			int result = 0;

            if (((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).IsAnalog)
            {
                result = mCamera.setGain(((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainToSetAnalog);
                if (result != (int)BGAPI_RetCode.SUCCESS)
                {
                    MessageBox.Show("Camera.setGain returns with error code " + result.ToString(),
                        "Error BGAPI Viewer Extended API",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                result = mCamera.setDigitalGain(((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainToSetDigital);
                if (result != (int)BGAPI_RetCode.SUCCESS)
                {
                    MessageBox.Show("Camera.setDigitalGain returns with error code " + result.ToString(),
                        "Error BGAPI Viewer Extended API", 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            if (result == (int)BGAPI_RetCode.SUCCESS)
				RefreshGainControls();
		}

		/// <summary>
		/// Returns false, without touching any displayed value, when the combo box is empty or the
		/// camera read fails. On success the selected ViewerGain gets the fresh range and state
		/// before any display is derived from it.
		/// </summary>
		private bool RefreshGainControls()
		{
			if (comboBox_gaintype.Items.Count <= 0)
			{
				return false;
			}
			else
			{
				// One state object serves either branch, because only the selected gain kind is
				// read.
				BGAPI.BGAPI_FeatureState wFeatureState = new BGAPI.BGAPI_FeatureState();

				if (((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).IsAnalog)
				{
					BGAPI.BGAPIX_TypeRangeFLOAT rangefloat = new BGAPI.BGAPIX_TypeRangeFLOAT();
					if (mCamera.getGain(ref wFeatureState, ref rangefloat) != (int)BGAPI_RetCode.SUCCESS)
						return false;

					((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainAnalog = rangefloat;
				}
				else
				{
					BGAPI.BGAPIX_TypeRangeINT rangeint = new BGAPI.BGAPIX_TypeRangeINT ();
					if (mCamera.getDigitalGain(ref wFeatureState, ref rangeint) != (int)BGAPI_RetCode.SUCCESS)
						return false;
					
					((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainDigital = rangeint;
				}
				((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainState = wFeatureState;

				
				mMinimum.Text = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).Minimum();
				mMaximum.Text = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).Maximum();
				mPrevious.Text = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).Prev();
				mNext.Text = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).Next();

				// The track bar range and value are set between BeginInit and EndInit as one
				// batch, and are computed through the same times-100 scaling used for scrolling.
				trackBar1.BeginInit();
				trackBar1.Maximum = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).MaximumTrackBar();
				trackBar1.Minimum = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).MinimumTrackBar();
				trackBar1.Value = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).CurrentTrackBar();
				trackBar1.EndInit();

				// Assigning the text raises textBox1_TextChanged, which copies this current value
				// into the pending GainToSet value.
				textBox1.Text = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).Current();
				
				return true;
			}			
		}

		/// <summary>
		/// Each scroll step writes to the camera straight away, bypassing the set button. A failed
		/// write leaves the display as it was.
		/// </summary>
		private void trackBar1_Scroll(object sender, EventArgs e)
		{
			if (((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).IsAnalog)
			{
				if (mCamera.setGain(((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).ValueTrackBarAnalog(trackBar1.Value)) == (int)BGAPI_RetCode.SUCCESS)
				{
					RefreshGainControls();
					// After the refresh, the pending value already holds the camera's current
					// value parsed from the text box, so this shows that value again.
					textBox1.Text = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainToSetAnalog.ToString();
				}
			}				
			else
			{
				if (mCamera.setDigitalGain(((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).ValueTrackBarDigital(trackBar1.Value)) == (int)BGAPI_RetCode.SUCCESS)
				{
					RefreshGainControls();
					textBox1.Text = ((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).GainToSetDigital.ToString();
				}
			}
		}

		/// <summary>
		/// Shows the chosen gain type's range and value. Controls are enabled only when the gain is
		/// available, implemented and not locked.
		/// </summary>
		private void comboBox_gaintype_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The refresh result is ignored, and the checks below read the state cached by the
			// last successful refresh.
			RefreshGainControls();
			if (!((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).IsAvail || 
				((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).IsLocked || 
				!((GainControl.ViewerGain)comboBox_gaintype.SelectedItem).IsImpl)
				EnableControls(false);
			else
				EnableControls(true);
		}

		/// <summary>
		/// The combo box is left untouched so the user can still switch to another gain kind while
		/// these are disabled.
		/// </summary>
		private void EnableControls(bool bEna)
		{
			textBox1.Enabled = bEna;
			button1.Enabled = bEna;
			trackBar1.Enabled = bEna;
			label1.Enabled = bEna;
			label2.Enabled = bEna;
			label3.Enabled = bEna;
			label4.Enabled = bEna;
			mMinimum.Enabled = bEna;
			mMaximum.Enabled = bEna;
			mPrevious.Enabled = bEna;
			mNext.Enabled = bEna;
			
		}
	}
}
