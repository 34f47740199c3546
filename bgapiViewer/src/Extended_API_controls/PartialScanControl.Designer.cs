namespace bgapiViewer.Extended_API_controls 
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    public class PartialScanControl : bgapiViewer.Extended_API_controls.PropStateControl
    {
		private System.Windows.Forms.Button buttonL;
		private System.Windows.Forms.NumericUpDown numericUpDownL;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TrackBar trackBarL;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.Label left_min;
		private System.Windows.Forms.Label left_max;
		private System.Windows.Forms.Label top_max;
		private System.Windows.Forms.Label top_min;
		private System.Windows.Forms.TrackBar trackBarT;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown numericUpDownT;
		private System.Windows.Forms.Button buttonT;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label right_max;
		private System.Windows.Forms.Label right_min;
		private System.Windows.Forms.TrackBar trackBarR;
		private System.Windows.Forms.NumericUpDown numericUpDownR;
		private System.Windows.Forms.Button buttonR;
		private System.Windows.Forms.TrackBar trackBarB;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown numericUpDownB;
		private System.Windows.Forms.Button buttonB;
		private System.Windows.Forms.Label bottom_min;
		private System.Windows.Forms.Label bottom_max;

		private object mlock = new object();
		private bool m_DisableRefresh = false;
		private BGAPI.BGAPI_FeatureState PartialScanState = new BGAPI.BGAPI_FeatureState();
		private BGAPI.BGAPIX_TypeROI tPartialScanRoi = new BGAPI.BGAPIX_TypeROI();
		private BGAPI.Camera mCamera;
		private CameraForm mCamForm;

        private System.ComponentModel.Container components = null;
        
        public PartialScanControl(BGAPI.Camera camera, CameraForm camform)
        {
            InitializeComponent();

			mCamera = camera;
			mCamForm = camform;
            if (!RefreshPartialScanControls())
            {
                this.Enabled = false;
            }
            else
            {
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        // NOTE: The following procedure is required by the Windows Form Designer.
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
			this.buttonL = new System.Windows.Forms.Button();
			this.numericUpDownL = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.trackBarL = new System.Windows.Forms.TrackBar();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.left_min = new System.Windows.Forms.Label();
			this.left_max = new System.Windows.Forms.Label();
			this.top_max = new System.Windows.Forms.Label();
			this.top_min = new System.Windows.Forms.Label();
			this.trackBarT = new System.Windows.Forms.TrackBar();
			this.label4 = new System.Windows.Forms.Label();
			this.numericUpDownT = new System.Windows.Forms.NumericUpDown();
			this.buttonT = new System.Windows.Forms.Button();
			this.right_max = new System.Windows.Forms.Label();
			this.right_min = new System.Windows.Forms.Label();
			this.trackBarR = new System.Windows.Forms.TrackBar();
			this.label5 = new System.Windows.Forms.Label();
			this.numericUpDownR = new System.Windows.Forms.NumericUpDown();
			this.buttonR = new System.Windows.Forms.Button();
			this.bottom_max = new System.Windows.Forms.Label();
			this.bottom_min = new System.Windows.Forms.Label();
			this.trackBarB = new System.Windows.Forms.TrackBar();
			this.label6 = new System.Windows.Forms.Label();
			this.numericUpDownB = new System.Windows.Forms.NumericUpDown();
			this.buttonB = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarT)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownT)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarR)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownR)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownB)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonL
			// 
			this.buttonL.BackColor = System.Drawing.SystemColors.Window;
			this.buttonL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonL.Location = new System.Drawing.Point(113, 32);
			this.buttonL.Name = "buttonL";
			this.buttonL.Size = new System.Drawing.Size(33, 20);
			this.buttonL.TabIndex = 1;
			this.buttonL.Text = "set";
			this.buttonL.UseVisualStyleBackColor = false;
			this.buttonL.Click += new System.EventHandler(this.buttonL_Click);
			// 
			// numericUpDownL
			// 
			this.numericUpDownL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericUpDownL.Location = new System.Drawing.Point(48, 32);
			this.numericUpDownL.Name = "numericUpDownL";
			this.numericUpDownL.Size = new System.Drawing.Size(64, 20);
			this.numericUpDownL.TabIndex = 2;
			this.numericUpDownL.ValueChanged += new System.EventHandler(this.numericUpDownL_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Left";
			// 
			// trackBarL
			// 
			this.trackBarL.AutoSize = false;
			this.trackBarL.LargeChange = 16;
			this.trackBarL.Location = new System.Drawing.Point(40, 56);
			this.trackBarL.Name = "trackBarL";
			this.trackBarL.Size = new System.Drawing.Size(104, 24);
			this.trackBarL.TabIndex = 4;
			this.trackBarL.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarL.Scroll += new System.EventHandler(this.trackBarL_Scroll);
			// 
			// checkBox1
			// 
			this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBox1.Location = new System.Drawing.Point(8, 0);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(104, 24);
			this.checkBox1.TabIndex = 5;
			this.checkBox1.Text = "Enabled";
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
			// 
			// left_min
			// 
			this.left_min.Location = new System.Drawing.Point(48, 80);
			this.left_min.Name = "left_min";
			this.left_min.Size = new System.Drawing.Size(40, 16);
			this.left_min.TabIndex = 6;
			this.left_min.Text = "label2";
			// 
			// left_max
			// 
			this.left_max.Location = new System.Drawing.Point(106, 80);
			this.left_max.Name = "left_max";
			this.left_max.Size = new System.Drawing.Size(40, 16);
			this.left_max.TabIndex = 7;
			this.left_max.Text = "label3";
			this.left_max.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// top_max
			// 
			this.top_max.Location = new System.Drawing.Point(106, 152);
			this.top_max.Name = "top_max";
			this.top_max.Size = new System.Drawing.Size(40, 16);
			this.top_max.TabIndex = 13;
			this.top_max.Text = "label3";
			this.top_max.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// top_min
			// 
			this.top_min.Location = new System.Drawing.Point(48, 152);
			this.top_min.Name = "top_min";
			this.top_min.Size = new System.Drawing.Size(40, 16);
			this.top_min.TabIndex = 12;
			this.top_min.Text = "label2";
			// 
			// trackBarT
			// 
			this.trackBarT.AutoSize = false;
			this.trackBarT.LargeChange = 10;
			this.trackBarT.Location = new System.Drawing.Point(40, 128);
			this.trackBarT.Name = "trackBarT";
			this.trackBarT.Size = new System.Drawing.Size(104, 24);
			this.trackBarT.TabIndex = 11;
			this.trackBarT.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarT.Scroll += new System.EventHandler(this.trackBarT_Scroll);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 112);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 16);
			this.label4.TabIndex = 10;
			this.label4.Text = "Top";
			// 
			// numericUpDownT
			// 
			this.numericUpDownT.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericUpDownT.Location = new System.Drawing.Point(48, 104);
			this.numericUpDownT.Name = "numericUpDownT";
			this.numericUpDownT.Size = new System.Drawing.Size(64, 20);
			this.numericUpDownT.TabIndex = 9;
			this.numericUpDownT.ValueChanged += new System.EventHandler(this.numericUpDownT_ValueChanged);
			// 
			// buttonT
			// 
			this.buttonT.BackColor = System.Drawing.SystemColors.Window;
			this.buttonT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonT.Location = new System.Drawing.Point(113, 104);
			this.buttonT.Name = "buttonT";
			this.buttonT.Size = new System.Drawing.Size(33, 20);
			this.buttonT.TabIndex = 8;
			this.buttonT.Text = "set";
			this.buttonT.UseVisualStyleBackColor = false;
			this.buttonT.Click += new System.EventHandler(this.buttonT_Click);
			// 
			// right_max
			// 
			this.right_max.Location = new System.Drawing.Point(106, 224);
			this.right_max.Name = "right_max";
			this.right_max.Size = new System.Drawing.Size(40, 16);
			this.right_max.TabIndex = 19;
			this.right_max.Text = "label3";
			this.right_max.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// right_min
			// 
			this.right_min.Location = new System.Drawing.Point(48, 224);
			this.right_min.Name = "right_min";
			this.right_min.Size = new System.Drawing.Size(40, 16);
			this.right_min.TabIndex = 18;
			this.right_min.Text = "label2";
			// 
			// trackBarR
			// 
			this.trackBarR.AutoSize = false;
			this.trackBarR.LargeChange = 16;
			this.trackBarR.Location = new System.Drawing.Point(40, 200);
			this.trackBarR.Name = "trackBarR";
			this.trackBarR.Size = new System.Drawing.Size(104, 24);
			this.trackBarR.TabIndex = 17;
			this.trackBarR.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarR.Scroll += new System.EventHandler(this.trackBarR_Scroll);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(0, 184);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 16);
			this.label5.TabIndex = 16;
			this.label5.Text = "Right";
			// 
			// numericUpDownR
			// 
			this.numericUpDownR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericUpDownR.Location = new System.Drawing.Point(48, 176);
			this.numericUpDownR.Name = "numericUpDownR";
			this.numericUpDownR.Size = new System.Drawing.Size(64, 20);
			this.numericUpDownR.TabIndex = 15;
			this.numericUpDownR.ValueChanged += new System.EventHandler(this.numericUpDownR_ValueChanged);
			// 
			// buttonR
			// 
			this.buttonR.BackColor = System.Drawing.SystemColors.Window;
			this.buttonR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonR.Location = new System.Drawing.Point(113, 176);
			this.buttonR.Name = "buttonR";
			this.buttonR.Size = new System.Drawing.Size(33, 20);
			this.buttonR.TabIndex = 14;
			this.buttonR.Text = "set";
			this.buttonR.UseVisualStyleBackColor = false;
			this.buttonR.Click += new System.EventHandler(this.buttonR_Click);
			// 
			// bottom_max
			// 
			this.bottom_max.Location = new System.Drawing.Point(106, 296);
			this.bottom_max.Name = "bottom_max";
			this.bottom_max.Size = new System.Drawing.Size(40, 16);
			this.bottom_max.TabIndex = 25;
			this.bottom_max.Text = "label3";
			this.bottom_max.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// bottom_min
			// 
			this.bottom_min.Location = new System.Drawing.Point(48, 296);
			this.bottom_min.Name = "bottom_min";
			this.bottom_min.Size = new System.Drawing.Size(40, 16);
			this.bottom_min.TabIndex = 24;
			this.bottom_min.Text = "label2";
			// 
			// trackBarB
			// 
			this.trackBarB.AutoSize = false;
			this.trackBarB.LargeChange = 10;
			this.trackBarB.Location = new System.Drawing.Point(40, 272);
			this.trackBarB.Name = "trackBarB";
			this.trackBarB.Size = new System.Drawing.Size(104, 24);
			this.trackBarB.TabIndex = 23;
			this.trackBarB.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBarB.Scroll += new System.EventHandler(this.trackBarB_Scroll);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(0, 256);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 16);
			this.label6.TabIndex = 22;
			this.label6.Text = "Bottom";
			// 
			// numericUpDownB
			// 
			this.numericUpDownB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.numericUpDownB.Location = new System.Drawing.Point(48, 248);
			this.numericUpDownB.Name = "numericUpDownB";
			this.numericUpDownB.Size = new System.Drawing.Size(64, 20);
			this.numericUpDownB.TabIndex = 21;
			this.numericUpDownB.ValueChanged += new System.EventHandler(this.numericUpDownB_ValueChanged);
			// 
			// buttonB
			// 
			this.buttonB.BackColor = System.Drawing.SystemColors.Window;
			this.buttonB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonB.Location = new System.Drawing.Point(113, 248);
			this.buttonB.Name = "buttonB";
			this.buttonB.Size = new System.Drawing.Size(33, 20);
			this.buttonB.TabIndex = 20;
			this.buttonB.Text = "set";
			this.buttonB.UseVisualStyleBackColor = false;
			this.buttonB.Click += new System.EventHandler(this.buttonB_Click);
			// 
			// PartialScanControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.bottom_max);
			this.Controls.Add(this.bottom_min);
			this.Controls.Add(this.trackBarB);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.numericUpDownB);
			this.Controls.Add(this.buttonB);
			this.Controls.Add(this.right_max);
			this.Controls.Add(this.right_min);
			this.Controls.Add(this.trackBarR);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.numericUpDownR);
			this.Controls.Add(this.buttonR);
			this.Controls.Add(this.top_max);
			this.Controls.Add(this.top_min);
			this.Controls.Add(this.trackBarT);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.numericUpDownT);
			this.Controls.Add(this.buttonT);
			this.Controls.Add(this.left_max);
			this.Controls.Add(this.left_min);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.trackBarL);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.numericUpDownL);
			this.Controls.Add(this.buttonL);
			this.Name = "PartialScanControl";
			this.Size = new System.Drawing.Size(150, 320);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarT)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownT)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarR)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownR)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownB)).EndInit();
			this.ResumeLayout(false);

        }
        
		   private bool RefreshPartialScanControls()
		   {
			   int result; //result of last GrabberAPI function

			   lock(mlock)
			   {
			   //refresh information
				   result = 0;
				   if ((result = mCamera.getPartialScan(ref PartialScanState, ref tPartialScanRoi)) != (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   System.Windows.Forms.MessageBox.Show("Parial Scan failed with error " + result.ToString());
					   return false;
				   }

				   if (!PartialScanState.bIsAvail || PartialScanState.bIsLock)
				   {
					   this.Enabled = false;
					   return false;
				   }

				   this.Enabled = true;
	
				   m_DisableRefresh = true;

				   checkBox1.Checked = PartialScanState.bIsEnabled;

				   numericUpDownL.BeginInit();
				   numericUpDownL.Maximum = tPartialScanRoi.maxleft;
				   numericUpDownL.Value =  tPartialScanRoi.curleft;
				   numericUpDownL.Minimum =  tPartialScanRoi.minleft;
				   numericUpDownL.EndInit();
				   trackBarL.BeginInit();
				   trackBarL.Maximum = tPartialScanRoi.maxleft;
				   trackBarL.Minimum = tPartialScanRoi.minleft;
				   trackBarL.Value = tPartialScanRoi.curleft;
				   trackBarL.EndInit();
				   left_min.Text = tPartialScanRoi.minleft.ToString();
				   left_max.Text = tPartialScanRoi.maxleft.ToString();


				   numericUpDownT.BeginInit();
				   numericUpDownT.Maximum = tPartialScanRoi.maxtop;
				   numericUpDownT.Value =  tPartialScanRoi.curtop;
				   numericUpDownT.Minimum =  tPartialScanRoi.mintop;
				   numericUpDownT.EndInit();
				   trackBarT.BeginInit();
				   trackBarT.Maximum = tPartialScanRoi.maxtop;
				   trackBarT.Minimum = tPartialScanRoi.mintop;
				   trackBarT.Value = tPartialScanRoi.curtop;
				   trackBarT.EndInit();
				   top_min.Text = tPartialScanRoi.mintop.ToString();
				   top_max.Text = tPartialScanRoi.maxtop.ToString();

				   numericUpDownR.BeginInit();
				   numericUpDownR.Maximum = tPartialScanRoi.maxright;
				   numericUpDownR.Value =  tPartialScanRoi.curright;
				   numericUpDownR.Minimum =  tPartialScanRoi.minright;
				   numericUpDownR.EndInit();
				   trackBarR.BeginInit();
				   trackBarR.Maximum = tPartialScanRoi.maxright;
				   trackBarR.Minimum = tPartialScanRoi.minright;
				   trackBarR.Value = tPartialScanRoi.curright;
				   trackBarR.EndInit();
				   right_min.Text = tPartialScanRoi.minright.ToString();;
				   right_max.Text = tPartialScanRoi.maxright.ToString();;

				   numericUpDownB.BeginInit();
				   numericUpDownB.Maximum = tPartialScanRoi.maxbottom;
				   numericUpDownB.Value =  tPartialScanRoi.curbottom;
				   numericUpDownB.Minimum =  tPartialScanRoi.minbottom;
				   numericUpDownB.EndInit();
				   trackBarB.BeginInit();
				   trackBarB.Maximum = tPartialScanRoi.maxbottom;
				   trackBarB.Minimum = tPartialScanRoi.minbottom;
				   trackBarB.Value = tPartialScanRoi.curbottom;
				   trackBarB.EndInit();
				   bottom_min.Text = tPartialScanRoi.minbottom.ToString();;
				   bottom_max.Text = tPartialScanRoi.maxbottom.ToString();;
			   

				   m_DisableRefresh = false;
				   return true;

				   
			   }
		   }
		   private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
		   {
			   if (!m_DisableRefresh)
			   {
				   BGAPI.BGAPIX_TypeROI setRoi = new BGAPI.BGAPIX_TypeROI();

				   if (checkBox1.Checked)
				   {
					   if (mCamForm.PartialScanRectValid) setRoi = mCamForm.LastPartialScanRoi;
					   else setRoi = tPartialScanRoi;
				   }
				   else
				   {
					   mCamForm.LastPartialScanRoi = tPartialScanRoi;
					   mCamForm.PartialScanRectValid = true;
					   setRoi = tPartialScanRoi;
				   }
				   if (mCamera.setPartialScan(checkBox1.Checked, setRoi.curleft, setRoi.curtop, setRoi.curright, setRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   RefreshPartialScanControls();
				   }
			   }
		   }

		   private void buttonL_Click(object sender, System.EventArgs e)
		   {
			   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, (int)numericUpDownL.Value, tPartialScanRoi.curtop, tPartialScanRoi.curright, tPartialScanRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
			   {
				   RefreshPartialScanControls();
			   }
		   }

		   private void trackBarL_Scroll(object sender, System.EventArgs e)
		   {
			   if (!m_DisableRefresh)
			   {
				   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, trackBarL.Value, tPartialScanRoi.curtop, tPartialScanRoi.curright, tPartialScanRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   RefreshPartialScanControls();
					   numericUpDownL.Value = tPartialScanRoi.curleft;
				   }
			   }
		   }

		   private void numericUpDownL_ValueChanged(object sender, System.EventArgs e)
		   {
			   if (!m_DisableRefresh)
			   {
				   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, (int)numericUpDownL.Value, tPartialScanRoi.curtop, tPartialScanRoi.curright, tPartialScanRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   RefreshPartialScanControls();

				   }
			   }
		   }

		   private void numericUpDownT_ValueChanged(object sender, System.EventArgs e)
		   {
			   if (!m_DisableRefresh)
			   {
				   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, tPartialScanRoi.curleft, (int)numericUpDownT.Value, tPartialScanRoi.curright, tPartialScanRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   RefreshPartialScanControls();
				   }
			   }
		   }

		   private void buttonT_Click(object sender, System.EventArgs e)
		   {
			   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, tPartialScanRoi.curleft, (int)numericUpDownT.Value, tPartialScanRoi.curright, tPartialScanRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
			   {
				   RefreshPartialScanControls();
			   }
		   }

		   private void trackBarT_Scroll(object sender, System.EventArgs e)
		   {
			   if (!m_DisableRefresh)
			   {
				   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, tPartialScanRoi.curleft, trackBarT.Value, tPartialScanRoi.curright, tPartialScanRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   RefreshPartialScanControls();
					   numericUpDownT.Value = tPartialScanRoi.curtop;
				   }
			   }
		   }

		   private void numericUpDownR_ValueChanged(object sender, System.EventArgs e)
		   {
			   if (!m_DisableRefresh)
			   {
				   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, tPartialScanRoi.curleft, tPartialScanRoi.curtop, (int)numericUpDownR.Value, tPartialScanRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   RefreshPartialScanControls();
				   }
			   }
		   }

		   private void buttonR_Click(object sender, System.EventArgs e)
		   {
			   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, tPartialScanRoi.curleft, tPartialScanRoi.curtop, (int)numericUpDownR.Value, tPartialScanRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
			   {
				   RefreshPartialScanControls();
			   }
		   }

		   private void trackBarR_Scroll(object sender, System.EventArgs e)
		   {
			   if (!m_DisableRefresh)
			   {
				   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, tPartialScanRoi.curleft, tPartialScanRoi.curtop, trackBarR.Value, tPartialScanRoi.curbottom) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   RefreshPartialScanControls();
					   numericUpDownR.Value = tPartialScanRoi.curright;
				   }
			   }
		   }

		   private void numericUpDownB_ValueChanged(object sender, System.EventArgs e)
		   {
			   if (!m_DisableRefresh)
			   {
				   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, tPartialScanRoi.curleft, tPartialScanRoi.curtop, tPartialScanRoi.curright, (int)numericUpDownB.Value) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   RefreshPartialScanControls();
				   }
			   }
		   }

		   private void buttonB_Click(object sender, System.EventArgs e)
		   {
			   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, tPartialScanRoi.curleft, tPartialScanRoi.curtop, tPartialScanRoi.curright, (int)numericUpDownB.Value) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
			   {
				   RefreshPartialScanControls();
			   }
		   }

		   private void trackBarB_Scroll(object sender, System.EventArgs e)
		   {
			   if (!m_DisableRefresh)
			   {
				   if (mCamera.setPartialScan(PartialScanState.bIsEnabled, tPartialScanRoi.curleft, tPartialScanRoi.curtop, tPartialScanRoi.curright, trackBarB.Value) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				   {
					   RefreshPartialScanControls();
					   numericUpDownB.Value = tPartialScanRoi.curbottom;
				   }
			   }
		   }

    }
}
