/*
 * Two user controls let the viewer read and change a camera's frame rate and flip type. Each
 * constructor asks the camera for a feature state and a list or range of values. It disables the
 * whole control if the query fails or the feature is unavailable. Otherwise it fills a combo box
 * while a flag blocks the change handler, so the initial selection is not sent back to the camera.
 * After every successful set call the control queries the camera again, so the displayed values
 * match what the camera accepted. Continuous frame rates are mapped onto the integer track bar by
 * scaling them by 100.
 */
using System;
using System.Windows.Forms;

namespace bgapiViewer
{
  namespace Extended_API_controls
  {
    /* **********************************************************
  * FramesPerSecondControl                                    *
  * ********************************************************** */
    public class FramesPerSecondControl : bgapiViewer.Extended_API_controls.PropStateControl
    {
      public FramesPerSecondControl(BGAPI.Camera camera)
      {
        this.InitializeComponent();
        this.mCamera = camera;

        // Besides querying the camera, the refresh fills the continuous min, max, prev and next
        // labels, the track bar and the text box, so a failure here leaves the control disabled
        // with the designer placeholder texts.
        if (!this.RefreshFramesPerSecondsControls())
        {
          this.Enabled = false;
        }
        else if (!this.FPSState.bIsAvail && !this.FPSContinuousState.bIsAvail)
        {
          this.Enabled = false;
        }
        else
        {
          this.Enabled = true;
          // init discrete frame rate controls
          if (!this.FPSState.bIsAvail || this.FPSState.bIsLock || !this.FPSState.bIsImpl)
          {
            this.comboBox1.Enabled = false;
            this.label_discrete.Enabled = false;
          }
          else
          {
            this.comboBox1.Items.Clear();

            for (int ii = 0; ii < this.tFrameRate.length; ii = ii + 1)
            {
              this.comboBox1.Items.Add(this.tFrameRate.array[ii]);
            }
            // The flag stays set while SelectedIndex is assigned, so the camera's current rate is
            // shown without calling setFramesPerSeconds.
            m_SelectedIndexFlag = true;
            // When the list is empty, the combo box keeps no selection and no index is assigned.
            if (0 < this.tFrameRate.length)
            {
              this.comboBox1.AdjustDropDownWidth();
              comboBox1.SelectedIndex = this.tFrameRate.current;
            }
            m_SelectedIndexFlag = false;
          }

          // init continuous frame rate controls
          if (!this.FPSContinuousState.bIsAvail || this.FPSContinuousState.bIsLock || !this.FPSContinuousState.bIsImpl)
          {
            this.label_continuous.Enabled = false;
            this.textBox_continuous.Enabled = false;
            this.button_continuous.Enabled = false;
            this.trackBar_continuous.Enabled = false;
            this.label_min.Enabled = false;
            this.label_max.Enabled = false;
            this.label_next.Enabled = false;
            this.label_prev.Enabled = false;
            this.mMaximum.Enabled = false;
            this.mMinimum.Enabled = false;
            this.mNext.Enabled = false;
            this.mPrevious.Enabled = false;
          }
        }
      }

      /* Used Windows.Forms variables */
      private bgapiViewer.ToolTipCombo comboBox1;
      private System.Windows.Forms.Label label_discrete;
      private System.Windows.Forms.TrackBar trackBar_continuous;
      private System.Windows.Forms.Label mNext;
      private System.Windows.Forms.Label mPrevious;
      private System.Windows.Forms.Label mMaximum;
      private System.Windows.Forms.Label mMinimum;
      private System.Windows.Forms.Label label_next;
      private System.Windows.Forms.Label label_prev;
      private System.Windows.Forms.Label label_max;
      private System.Windows.Forms.Label label_min;
      private System.Windows.Forms.Button button_continuous;
      private System.Windows.Forms.TextBox textBox_continuous;
      private System.Windows.Forms.Label label_continuous;

      /* Used BGAPI variables */
      private BGAPI.Camera mCamera;
      /// <summary>
      /// Both states are filled by reference from the camera calls in
      /// RefreshFramesPerSecondsControls.
      /// </summary>
      private BGAPI.BGAPI_FeatureState FPSState = new BGAPI.BGAPI_FeatureState();
      private BGAPI.BGAPI_FeatureState FPSContinuousState = new BGAPI.BGAPI_FeatureState();

      /// <summary>
      /// This holds the discrete rates plus the index of the camera's current one, and the index
      /// selects both the combo entry and the value compared in the refresh.
      /// </summary>
      private BGAPI.BGAPIX_TypeListFLOAT tFrameRate = new BGAPI.BGAPIX_TypeListFLOAT();

      private BGAPI.BGAPIX_TypeRangeFLOAT tContinuousFrameRate = new BGAPI.BGAPIX_TypeRangeFLOAT();

      // misc
      private float mContinuousFPS;
      /// <summary>
      /// This is true only while the constructor fills and selects the combo box, so
      /// comboBox1_SelectedIndexChanged ignores those programmatic changes.
      /// </summary>
      bool m_SelectedIndexFlag = false;

      #region Component Designer generierter Code

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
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

      private void InitializeComponent()
      {
        this.comboBox1 = new bgapiViewer.ToolTipCombo();
        this.label_discrete = new System.Windows.Forms.Label();
        this.trackBar_continuous = new System.Windows.Forms.TrackBar();
        this.mNext = new System.Windows.Forms.Label();
        this.mPrevious = new System.Windows.Forms.Label();
        this.mMaximum = new System.Windows.Forms.Label();
        this.mMinimum = new System.Windows.Forms.Label();
        this.label_next = new System.Windows.Forms.Label();
        this.label_prev = new System.Windows.Forms.Label();
        this.label_max = new System.Windows.Forms.Label();
        this.label_min = new System.Windows.Forms.Label();
        this.button_continuous = new System.Windows.Forms.Button();
        this.textBox_continuous = new System.Windows.Forms.TextBox();
        this.label_continuous = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.trackBar_continuous)).BeginInit();
        this.SuspendLayout();
        // 
        // comboBox1
        // 
        this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBox1.Location = new System.Drawing.Point(1, 19);
        this.comboBox1.Name = "comboBox1";
        this.comboBox1.Size = new System.Drawing.Size(149, 21);
        this.comboBox1.TabIndex = 1;
        this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
        // 
        // label_discrete
        // 
        this.label_discrete.AutoSize = true;
        this.label_discrete.Location = new System.Drawing.Point(-2, 2);
        this.label_discrete.Name = "label_discrete";
        this.label_discrete.Size = new System.Drawing.Size(46, 13);
        this.label_discrete.TabIndex = 2;
        this.label_discrete.Text = "Discrete";
        // 
        // trackBar_continuous
        // 
        this.trackBar_continuous.AllowDrop = true;
        this.trackBar_continuous.AutoSize = false;
        this.trackBar_continuous.BackColor = System.Drawing.Color.AliceBlue;
        this.trackBar_continuous.Cursor = System.Windows.Forms.Cursors.Default;
        this.trackBar_continuous.Location = new System.Drawing.Point(0, 89);
        this.trackBar_continuous.Maximum = 100;
        this.trackBar_continuous.Minimum = 5;
        this.trackBar_continuous.Name = "trackBar_continuous";
        this.trackBar_continuous.Size = new System.Drawing.Size(150, 16);
        this.trackBar_continuous.TabIndex = 21;
        this.trackBar_continuous.TickStyle = System.Windows.Forms.TickStyle.None;
        this.trackBar_continuous.Value = 5;
        this.trackBar_continuous.Scroll += new System.EventHandler(this.trackBar_continuous_Scroll);
        // 
        // mNext
        // 
        this.mNext.BackColor = System.Drawing.SystemColors.Window;
        this.mNext.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.mNext.Location = new System.Drawing.Point(40, 185);
        this.mNext.Name = "mNext";
        this.mNext.Size = new System.Drawing.Size(110, 16);
        this.mNext.TabIndex = 20;
        this.mNext.Text = "label8";
        // 
        // mPrevious
        // 
        this.mPrevious.BackColor = System.Drawing.SystemColors.Window;
        this.mPrevious.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.mPrevious.Location = new System.Drawing.Point(40, 161);
        this.mPrevious.Name = "mPrevious";
        this.mPrevious.Size = new System.Drawing.Size(110, 16);
        this.mPrevious.TabIndex = 19;
        this.mPrevious.Text = "label7";
        // 
        // mMaximum
        // 
        this.mMaximum.BackColor = System.Drawing.SystemColors.Window;
        this.mMaximum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.mMaximum.Location = new System.Drawing.Point(40, 137);
        this.mMaximum.Name = "mMaximum";
        this.mMaximum.Size = new System.Drawing.Size(110, 16);
        this.mMaximum.TabIndex = 18;
        this.mMaximum.Text = "label6";
        // 
        // mMinimum
        // 
        this.mMinimum.BackColor = System.Drawing.SystemColors.Window;
        this.mMinimum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.mMinimum.Location = new System.Drawing.Point(40, 113);
        this.mMinimum.Name = "mMinimum";
        this.mMinimum.Size = new System.Drawing.Size(110, 16);
        this.mMinimum.TabIndex = 17;
        this.mMinimum.Text = "label5";
        // 
        // label_next
        // 
        this.label_next.Location = new System.Drawing.Point(0, 185);
        this.label_next.Name = "label_next";
        this.label_next.Size = new System.Drawing.Size(40, 16);
        this.label_next.TabIndex = 16;
        this.label_next.Text = "next";
        // 
        // label_prev
        // 
        this.label_prev.Location = new System.Drawing.Point(0, 161);
        this.label_prev.Name = "label_prev";
        this.label_prev.Size = new System.Drawing.Size(40, 16);
        this.label_prev.TabIndex = 15;
        this.label_prev.Text = "prev";
        // 
        // label_max
        // 
        this.label_max.Location = new System.Drawing.Point(0, 137);
        this.label_max.Name = "label_max";
        this.label_max.Size = new System.Drawing.Size(40, 16);
        this.label_max.TabIndex = 14;
        this.label_max.Text = "max";
        // 
        // label_min
        // 
        this.label_min.Location = new System.Drawing.Point(0, 113);
        this.label_min.Name = "label_min";
        this.label_min.Size = new System.Drawing.Size(40, 16);
        this.label_min.TabIndex = 13;
        this.label_min.Text = "min";
        // 
        // button_continuous
        // 
        this.button_continuous.BackColor = System.Drawing.SystemColors.Window;
        this.button_continuous.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.button_continuous.Location = new System.Drawing.Point(104, 65);
        this.button_continuous.Name = "button_continuous";
        this.button_continuous.Size = new System.Drawing.Size(46, 20);
        this.button_continuous.TabIndex = 12;
        this.button_continuous.Text = "set";
        this.button_continuous.UseVisualStyleBackColor = false;
        this.button_continuous.Click += new System.EventHandler(this.button_continuous_Click);
        // 
        // textBox_continuous
        // 
        this.textBox_continuous.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.textBox_continuous.Location = new System.Drawing.Point(0, 65);
        this.textBox_continuous.Name = "textBox_continuous";
        this.textBox_continuous.Size = new System.Drawing.Size(100, 20);
        this.textBox_continuous.TabIndex = 11;
        this.textBox_continuous.Text = "textBox1";
        this.textBox_continuous.TextChanged += new System.EventHandler(this.textBox_continuous_TextChanged);
        // 
        // label_continuous
        // 
        this.label_continuous.AutoSize = true;
        this.label_continuous.Location = new System.Drawing.Point(-2, 48);
        this.label_continuous.Name = "label_continuous";
        this.label_continuous.Size = new System.Drawing.Size(60, 13);
        this.label_continuous.TabIndex = 22;
        this.label_continuous.Text = "Continuous";
        // 
        // FramesPerSecondControl
        // 
        this.BackColor = System.Drawing.Color.AliceBlue;
        this.Controls.Add(this.label_continuous);
        this.Controls.Add(this.trackBar_continuous);
        this.Controls.Add(this.mNext);
        this.Controls.Add(this.mPrevious);
        this.Controls.Add(this.mMaximum);
        this.Controls.Add(this.mMinimum);
        this.Controls.Add(this.label_next);
        this.Controls.Add(this.label_prev);
        this.Controls.Add(this.label_max);
        this.Controls.Add(this.label_min);
        this.Controls.Add(this.button_continuous);
        this.Controls.Add(this.textBox_continuous);
        this.Controls.Add(this.label_discrete);
        this.Controls.Add(this.comboBox1);
        this.Name = "FramesPerSecondControl";
        this.Size = new System.Drawing.Size(150, 207);
        ((System.ComponentModel.ISupportInitialize)(this.trackBar_continuous)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

      }

      /// <summary>
      /// The discrete query passes the current image format index, which is read by casting mCamera
      /// to MyCamera, so the camera object must be that type or the cast throws.
      /// </summary>
      private bool RefreshFramesPerSecondsControls()
      {
        // get Frame rate - discrete
        if (this.mCamera.getFramesPerSeconds(((MyCamera)mCamera).CurrentImageFormatList.current, ref this.FPSState, ref this.tFrameRate) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
        // On the first call from the constructor the combo box has no items, so no selection is
        // changed; later it is moved to the camera's current rate only when the two differ.
        if (this.comboBox1.SelectedItem != null)
        {
          if (this.tFrameRate.array[this.tFrameRate.current] != (float)this.comboBox1.SelectedItem)
            this.comboBox1.SelectedItem = this.tFrameRate.array[this.tFrameRate.current];
        }

        // get Frame rate - continuous
        if (this.mCamera.getFramesPerSecondsContinuous(ref this.FPSContinuousState, ref this.tContinuousFrameRate) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
        if (this.FPSContinuousState.bIsAvail)
        {
          this.mMinimum.Text = this.tContinuousFrameRate.minimum.ToString();
          this.mMaximum.Text = this.tContinuousFrameRate.maximum.ToString();
          this.mPrevious.Text = this.tContinuousFrameRate.prev.ToString();
          this.mNext.Text = this.tContinuousFrameRate.next.ToString();
          // BeginInit and EndInit wrap the range and value changes, so the new minimum, maximum
          // and value are applied together rather than checked one by one against the old range.
          this.trackBar_continuous.BeginInit();
          // Scaling by 100 keeps two decimals on the integer track bar: a range of 1.5 to 30 with
          // 25 current gives Minimum 150, Maximum 3000 and Value 2500.
          this.trackBar_continuous.Maximum = (int)(System.Convert.ToDouble(this.mMaximum.Text) * 100);
          this.trackBar_continuous.Minimum = (int)(System.Convert.ToDouble(this.mMinimum.Text) * 100);
          this.trackBar_continuous.Value = (int)(this.tContinuousFrameRate.current * 100);
          this.trackBar_continuous.EndInit();
          this.mContinuousFPS = this.tContinuousFrameRate.current;
          // Setting the text fires textBox_continuous_TextChanged, which parses the same value
          // back into mContinuousFPS.
          this.textBox_continuous.Text = this.mContinuousFPS.ToString();
        }
        
        return true;
      }

      private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
      {
        if (!m_SelectedIndexFlag)
        {
          // SelectedItem holds a float from tFrameRate.array, so the unboxing cast matches; the
          // controls are refreshed only on success.
          if (this.mCamera.setFramesPerSeconds((float)comboBox1.SelectedItem) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
          {
            this.RefreshFramesPerSecondsControls();
          }
        }
      }

      #endregion

      private void textBox_continuous_TextChanged(object sender, EventArgs e)
      {
        float fps = 0f;
        try
        {
          // Parsing uses the current culture, and any text that fails to parse, such as "abc" or
          // an empty box, falls back to the range minimum, so the set button then sends that
          // minimum.
          fps = (float)System.Convert.ToDouble(this.textBox_continuous.Text);
        }
        catch
        {
          fps = this.tContinuousFrameRate.minimum;
        }
        this.mContinuousFPS = fps;
      }

      private void button_continuous_Click(object sender, EventArgs e)
      {
        // This sends the last value parsed from the text box, not the text itself, and on failure
        // shows the camera's return code.
        int Status = this.mCamera.setFramesPerSecondsContinuous(this.mContinuousFPS);
        if (Status == (int)BGAPI.BGAPI_RetCode.SUCCESS)
        {
          this.RefreshFramesPerSecondsControls();
        }
        else
        {
          MessageBox.Show("Camera.setFramesPerSecondsContinuous returns with error code " + Status, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

      private void trackBar_continuous_Scroll(object sender, EventArgs e)
      {
        // The value is divided back by 100 and clamped, because the bar limits were truncated when
        // scaled: a minimum of 1.505 gives Minimum 150, which reads as 1.50 and is raised to
        // 1.505.
        float fps = this.trackBar_continuous.Value / 100f;
        int Status = 0;
        if (fps > this.tContinuousFrameRate.maximum)
        {
          fps = this.tContinuousFrameRate.maximum;
        }
        else if (fps < this.tContinuousFrameRate.minimum)
        {
          fps = this.tContinuousFrameRate.minimum;
        }
        // Unlike the set button, a failed call here shows no message and leaves the labels
        // unchanged.
        Status = this.mCamera.setFramesPerSecondsContinuous(fps);
        if (Status == (int)BGAPI.BGAPI_RetCode.SUCCESS)
        {
          this.RefreshFramesPerSecondsControls();
          this.textBox_continuous.Text = this.mContinuousFPS.ToString();
        }
      }
    }

    /* **********************************************************
    * FlipControl                                               *
    * ********************************************************** */
    public class FlipControl : bgapiViewer.Extended_API_controls.PropStateControl
    {
      public FlipControl(BGAPI.Camera camera, CameraForm camform)
      {
        this.InitializeComponent();
        this.mCamera = camera;
        this.CamForm = camform;

        if (!this.RefreshFlipControls())
        {
          this.Enabled = false;
        }
        else if (!this.mFlipState.bIsAvail)
        {
          this.Enabled = false;
        }
        else
        {
          // The flag blocks comboBox1_SelectedIndexChanged while the list is filled and the
          // current entry is selected, so the camera's own setting is not written back to it.
          bUpdateFlag = true;
          for (int ii = 0; ii < this.mFlipList.length; ii++)
          {
            // Each int is stored as BGAPI_FlipType, so the combo box shows enum names and the
            // handler can cast SelectedItem straight back.
            this.comboBox1.Items.Add((BGAPI.BGAPI_FlipType)this.mFlipList.array[ii]);
          }
          comboBox1.AdjustDropDownWidth();
          // The camera's current flip type is selected by its index in the list returned from
          // getFlipType.
          comboBox1.SelectedIndex = this.mFlipList.current;
          bUpdateFlag = false;
        }

      }

      /* Used Windows.Forms variables */
      private bgapiViewer.ToolTipCombo comboBox1;

      /* Used BGAPI variables */
      private BGAPI.Camera mCamera;
      private CameraForm CamForm;

      /* Used variables */
      private bool bUpdateFlag = false;

      private BGAPI.BGAPI_FeatureState mFlipState = new BGAPI.BGAPI_FeatureState();
      private BGAPI.BGAPIX_TypeListINT mFlipList = new BGAPI.BGAPIX_TypeListINT();

      #region Component Designer generierter Code

      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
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

      private void InitializeComponent()
      {
        this.comboBox1 = new bgapiViewer.ToolTipCombo();
        this.SuspendLayout();
        // 
        // comboBox1
        // 
        this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBox1.Location = new System.Drawing.Point(0, 0);
        this.comboBox1.Name = "comboBox1";
        this.comboBox1.Size = new System.Drawing.Size(152, 21);
        this.comboBox1.TabIndex = 0;
        this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
        // 
        // FlipControl
        // 
        this.BackColor = System.Drawing.Color.AliceBlue;
        this.Name = "FlipControl";
        this.Controls.Add(this.comboBox1);
        this.Size = new System.Drawing.Size(150, 21);
        this.ResumeLayout(false);

      }

      /// <summary>
      /// This only re-reads the state and list from the camera; it does not rebuild the combo box
      /// items.
      /// </summary>
      private bool RefreshFlipControls()
      {
        if (this.mCamera.getFlipType(ref this.mFlipState, ref this.mFlipList) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
        return true;
      }

      private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
      {
        int Status = 0;
        if (!this.bUpdateFlag)
        {
          // On failure the combo box keeps the user's choice and the returned code is shown.
          if ((Status = this.mCamera.setFlipType((BGAPI.BGAPI_FlipType)comboBox1.SelectedItem)) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
          {
            this.RefreshFlipControls();
          }
          else
          {
            MessageBox.Show("Camera.setFlipType returns with error code " + Status, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          }
        }
      }

      #endregion
    }
  }
}
