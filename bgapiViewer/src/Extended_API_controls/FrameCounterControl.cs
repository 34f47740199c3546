/*
 * Shows the camera's software and hardware frame counters (current, min, max, prev, next) and lets
 * the user set both counters. The constructor reads the counters once. If that read fails or the
 * feature is unavailable, it disables the control and adds no timer handler. Otherwise it adds its
 * handler to a timer shared by all instances and runs it every 20 ms, refreshing the labels while
 * the control is visible. Dispose removes the handler and stops the timer when the last registered
 * instance is disposed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;


namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// shows the FrameCounter State, retrieved by using
	/// Camera.getFrameCounter(...)
	/// </summary>
	public class FrameCounterControl : PropStateControl
	{
		private BGAPI.Camera mCamera;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label mMinimumSW;
		private System.Windows.Forms.Label mMaximumSW;
		private System.Windows.Forms.Label mPreviousSW;
		private System.Windows.Forms.Label mNextSW;
		private System.Windows.Forms.Label mCurrentSW;
        private System.Windows.Forms.TextBox textBoxSW;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label mCurrentHW;
        private System.Windows.Forms.Label mNextHW;
        private System.Windows.Forms.Label mPreviousHW;
        private System.Windows.Forms.Label mMaximumHW;
        private System.Windows.Forms.Label mMinimumHW;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button buttonCounter;
        private System.Windows.Forms.TextBox textBoxHW;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;

		/// <summary>
		/// The timer is static, so every instance shares it, and each constructor adds another Tick
		/// handler to it. mTimerUsers counts the instances whose handler is on it; mTick is this
		/// instance's handler, null until added and after it is removed.
		/// </summary>
		private static System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();
		private static int mTimerUsers = 0;
		private EventHandler mTick = null;
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread, so the labels can be set directly. Hidden
		/// controls skip the camera read.
		/// </summary>
		private void TimerEventProcessor(Object myObject,EventArgs myEventArgs ) 
		{
			if ( Visible )
            	RefreshFrameCounterControls();
        }

        /// <summary>
        /// Refilled on every refresh; only bIsAvail is checked, and only in the constructor.
        /// </summary>
        private BGAPI.BGAPI_FeatureState FrameCounterState = new BGAPI.BGAPI_FeatureState();
		private BGAPI.BGAPIX_TypeRangeINT tSw = new BGAPI.BGAPIX_TypeRangeINT();
        private BGAPI.BGAPIX_TypeRangeINT tHw = new BGAPI.BGAPIX_TypeRangeINT();

		private System.ComponentModel.Container components = null;

		public FrameCounterControl(BGAPI.Camera camera)
		{
			InitializeComponent();

			mCamera = camera;

			bool bBoolReturn;

            bBoolReturn = RefreshFrameCounterControls();
			if ( false == bBoolReturn )
			{
				Enabled = false;
				return;
			}

            bBoolReturn = FrameCounterState.bIsAvail;
			if ( false == bBoolReturn)
			{
				Enabled = false;
				return;
			}

			// The handler is stored in mTick so Dispose can remove exactly this delegate. Interval
			// and Start are applied again for each instance, always with the same 20 ms.
			mTimer.Tick += mTick = new EventHandler(TimerEventProcessor);
			mTimerUsers++;
			mTimer.Interval = 20;
			mTimer.Start();
		}

		/// <summary>
		/// Stops the shared timer, so ticks stop for every instance; the handlers and mTimerUsers
		/// are left unchanged.
		/// </summary>
		public void
			StopTimer()
		{
			mTimer.Stop();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Removes this instance's handler. The shared timer stops with the last instance, so
			// the others keep their refreshes.
			if (mTick != null)
			{
				mTimer.Tick -= mTick;
				// Clearing mTick means a second Dispose call neither removes the handler again nor
				// decrements mTimerUsers twice.
				mTick = null;
				if (--mTimerUsers == 0) StopTimer();
			}

			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.mMinimumSW = new System.Windows.Forms.Label();
            this.mMaximumSW = new System.Windows.Forms.Label();
            this.mPreviousSW = new System.Windows.Forms.Label();
            this.mNextSW = new System.Windows.Forms.Label();
            this.mCurrentSW = new System.Windows.Forms.Label();
            this.textBoxSW = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.mCurrentHW = new System.Windows.Forms.Label();
            this.mNextHW = new System.Windows.Forms.Label();
            this.mPreviousHW = new System.Windows.Forms.Label();
            this.mMaximumHW = new System.Windows.Forms.Label();
            this.mMinimumHW = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.buttonCounter = new System.Windows.Forms.Button();
            this.textBoxHW = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 119);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "min";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 143);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "max";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 167);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "prev";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 191);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "next";
            // 
            // mMinimumSW
            // 
            this.mMinimumSW.BackColor = System.Drawing.SystemColors.Window;
            this.mMinimumSW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMinimumSW.Location = new System.Drawing.Point(48, 119);
            this.mMinimumSW.Name = "mMinimumSW";
            this.mMinimumSW.Size = new System.Drawing.Size(96, 16);
            this.mMinimumSW.TabIndex = 6;
            this.mMinimumSW.Text = "label5";
            // 
            // mMaximumSW
            // 
            this.mMaximumSW.BackColor = System.Drawing.SystemColors.Window;
            this.mMaximumSW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMaximumSW.Location = new System.Drawing.Point(48, 143);
            this.mMaximumSW.Name = "mMaximumSW";
            this.mMaximumSW.Size = new System.Drawing.Size(96, 16);
            this.mMaximumSW.TabIndex = 7;
            this.mMaximumSW.Text = "label6";
            // 
            // mPreviousSW
            // 
            this.mPreviousSW.BackColor = System.Drawing.SystemColors.Window;
            this.mPreviousSW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mPreviousSW.Location = new System.Drawing.Point(48, 167);
            this.mPreviousSW.Name = "mPreviousSW";
            this.mPreviousSW.Size = new System.Drawing.Size(96, 16);
            this.mPreviousSW.TabIndex = 8;
            this.mPreviousSW.Text = "label7";
            // 
            // mNextSW
            // 
            this.mNextSW.BackColor = System.Drawing.SystemColors.Window;
            this.mNextSW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mNextSW.Location = new System.Drawing.Point(48, 191);
            this.mNextSW.Name = "mNextSW";
            this.mNextSW.Size = new System.Drawing.Size(96, 16);
            this.mNextSW.TabIndex = 9;
            this.mNextSW.Text = "label8";
            // 
            // mCurrentSW
            // 
            this.mCurrentSW.BackColor = System.Drawing.SystemColors.Window;
            this.mCurrentSW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mCurrentSW.Location = new System.Drawing.Point(48, 95);
            this.mCurrentSW.Name = "mCurrentSW";
            this.mCurrentSW.Size = new System.Drawing.Size(96, 16);
            this.mCurrentSW.TabIndex = 11;
            this.mCurrentSW.Text = "label5";
            // 
            // textBoxSW
            // 
            this.textBoxSW.AcceptsReturn = true;
            this.textBoxSW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSW.Location = new System.Drawing.Point(88, 0);
            this.textBoxSW.Multiline = true;
            this.textBoxSW.Name = "textBoxSW";
            this.textBoxSW.Size = new System.Drawing.Size(56, 20);
            this.textBoxSW.TabIndex = 0;
            this.textBoxSW.Text = "0";
            this.textBoxSW.WordWrap = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(0, 80);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(150, 135);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Software Counter";
            // 
            // mCurrentHW
            // 
            this.mCurrentHW.BackColor = System.Drawing.SystemColors.Window;
            this.mCurrentHW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mCurrentHW.Location = new System.Drawing.Point(48, 241);
            this.mCurrentHW.Name = "mCurrentHW";
            this.mCurrentHW.Size = new System.Drawing.Size(96, 16);
            this.mCurrentHW.TabIndex = 24;
            this.mCurrentHW.Text = "label7";
            // 
            // mNextHW
            // 
            this.mNextHW.BackColor = System.Drawing.SystemColors.Window;
            this.mNextHW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mNextHW.Location = new System.Drawing.Point(48, 337);
            this.mNextHW.Name = "mNextHW";
            this.mNextHW.Size = new System.Drawing.Size(96, 16);
            this.mNextHW.TabIndex = 22;
            this.mNextHW.Text = "label8";
            // 
            // mPreviousHW
            // 
            this.mPreviousHW.BackColor = System.Drawing.SystemColors.Window;
            this.mPreviousHW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mPreviousHW.Location = new System.Drawing.Point(48, 313);
            this.mPreviousHW.Name = "mPreviousHW";
            this.mPreviousHW.Size = new System.Drawing.Size(96, 16);
            this.mPreviousHW.TabIndex = 21;
            this.mPreviousHW.Text = "label7";
            // 
            // mMaximumHW
            // 
            this.mMaximumHW.BackColor = System.Drawing.SystemColors.Window;
            this.mMaximumHW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMaximumHW.Location = new System.Drawing.Point(48, 289);
            this.mMaximumHW.Name = "mMaximumHW";
            this.mMaximumHW.Size = new System.Drawing.Size(96, 16);
            this.mMaximumHW.TabIndex = 20;
            this.mMaximumHW.Text = "label6";
            // 
            // mMinimumHW
            // 
            this.mMinimumHW.BackColor = System.Drawing.SystemColors.Window;
            this.mMinimumHW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMinimumHW.Location = new System.Drawing.Point(48, 265);
            this.mMinimumHW.Name = "mMinimumHW";
            this.mMinimumHW.Size = new System.Drawing.Size(96, 16);
            this.mMinimumHW.TabIndex = 19;
            this.mMinimumHW.Text = "label5";
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 337);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(40, 16);
            this.label13.TabIndex = 18;
            this.label13.Text = "next";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(8, 313);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(40, 16);
            this.label14.TabIndex = 17;
            this.label14.Text = "prev";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(8, 289);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(40, 16);
            this.label15.TabIndex = 16;
            this.label15.Text = "max";
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(8, 265);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(40, 16);
            this.label16.TabIndex = 15;
            this.label16.Text = "min";
            // 
            // buttonCounter
            // 
            this.buttonCounter.BackColor = System.Drawing.SystemColors.Window;
            this.buttonCounter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCounter.Location = new System.Drawing.Point(0, 52);
            this.buttonCounter.Name = "buttonCounter";
            this.buttonCounter.Size = new System.Drawing.Size(144, 22);
            this.buttonCounter.TabIndex = 14;
            this.buttonCounter.Text = "set";
            this.buttonCounter.UseVisualStyleBackColor = false;
            this.buttonCounter.Click += new System.EventHandler(this.buttonCounter_Click);
            // 
            // textBoxHW
            // 
            this.textBoxHW.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxHW.Location = new System.Drawing.Point(88, 26);
            this.textBoxHW.Name = "textBoxHW";
            this.textBoxHW.Size = new System.Drawing.Size(56, 20);
            this.textBoxHW.TabIndex = 13;
            this.textBoxHW.Text = "0";
            this.textBoxHW.WordWrap = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox4.Location = new System.Drawing.Point(0, 224);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(150, 139);
            this.groupBox4.TabIndex = 25;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Hardware Counter";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(-3, 2);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(80, 16);
            this.label21.TabIndex = 26;
            this.label21.Text = "SW Counter";
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(-3, 28);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(85, 16);
            this.label22.TabIndex = 27;
            this.label22.Text = "HW Counter";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 95);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 16);
            this.label6.TabIndex = 10;
            this.label6.Text = "cur";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 241);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(40, 16);
            this.label8.TabIndex = 23;
            this.label8.Text = "cur";
            // 
            // FrameCounterControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.label22);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.textBoxSW);
            this.Controls.Add(this.mCurrentHW);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.mNextHW);
            this.Controls.Add(this.mPreviousHW);
            this.Controls.Add(this.mMaximumHW);
            this.Controls.Add(this.mMinimumHW);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.buttonCounter);
            this.Controls.Add(this.textBoxHW);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.mCurrentSW);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.mNextSW);
            this.Controls.Add(this.mPreviousSW);
            this.Controls.Add(this.mMaximumSW);
            this.Controls.Add(this.mMinimumSW);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Name = "FrameCounterControl";
            this.Size = new System.Drawing.Size(151, 364);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		/// <summary>
		/// A single getFrameCounter call fills both ranges. If it fails, the labels keep their
		/// previous text.
		/// </summary>
		private bool 
		RefreshFrameCounterControls()
		{
			int ret;

            ret = mCamera.getFrameCounter(ref FrameCounterState, ref tSw, ref tHw);
			if ( (int)BGAPI_RetCode.SUCCESS != ret )
				return false;

			// Casting to uint shows negative int values as unsigned; for example, -1 is shown as
			// 4294967295.
			mCurrentSW.Text = ((uint)(tSw.current)).ToString();
			mMinimumSW.Text = ((uint)(tSw.minimum)).ToString();
			mMaximumSW.Text = ((uint)(tSw.maximum)).ToString();
			mPreviousSW.Text = ((uint)(tSw.prev)).ToString();
            mNextSW.Text = ((uint)(tSw.next)).ToString();

            mCurrentHW.Text = ((uint)(tHw.current)).ToString();
            mMinimumHW.Text = ((uint)(tHw.minimum)).ToString();
            mMaximumHW.Text = ((uint)(tHw.maximum)).ToString();
            mPreviousHW.Text = ((uint)(tHw.prev)).ToString();
            mNextHW.Text = ((uint)(tHw.next)).ToString();

			return true;
		}

        /// <summary>
        /// Convert.ToUInt32 throws on text that is non-numeric, negative or too large, and the
        /// catch then uses 0; for example, "abc" or "-5" becomes 0. The later cast to int wraps
        /// values above int.MaxValue, so 4294967295 is sent as -1. The labels are refreshed only
        /// after a successful set, and a failure shows no message.
        /// </summary>
        private void buttonCounter_Click(object sender, System.EventArgs e)
        {
            uint hw, sw;

            try
            {
                hw = Convert.ToUInt32(this.textBoxHW.Text);
            }
            catch
            {
                hw = 0;
            }
            try
            {
                sw = Convert.ToUInt32(this.textBoxSW.Text);
            }
            catch
            {
                sw = 0;
            }

            if (mCamera.setFrameCounter((int)sw, (int)hw) == (int)BGAPI_RetCode.SUCCESS)
            {
                RefreshFrameCounterControls();
            }

        }

    }
}
