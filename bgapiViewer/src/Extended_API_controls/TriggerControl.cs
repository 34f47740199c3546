/*
 * Builds a trigger settings panel for one camera. The constructor reads the trigger, source,
 * activation and delay feature states and fills the checkbox, two combo boxes and the numeric box
 * from them, disabling parts reported unavailable or locked. Each user change is written straight
 * to the camera; a failing return code is shown in a message box and the control keeps the user's
 * choice. Changing the source re-reads activation and delay and rebuilds those controls.
 * mbCheckState is raised around every programmatic change so the change handlers don't write those
 * values back. Delays read at start or written successfully are passed to the owning CameraForm
 * through LastTriggerDelay.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;


namespace bgapiViewer.Extended_API_controls
{
  /// <summary>
  /// Summary description for TriggerControl.
  /// </summary>
  public class TriggerControl : PropStateControl
  {
    private System.Windows.Forms.CheckBox checkBox_enable;
    private BGAPI.Camera mCamera;
	private CameraForm mCameraForm;
    private ToolTipCombo comboBox_source;
    private System.Windows.Forms.Label label_source;
    private System.Windows.Forms.Label label_activation;
    private ToolTipCombo comboBox_activation;
    private System.Windows.Forms.Label label_delay;
    private System.Windows.Forms.NumericUpDown numericUpDown_delay;
    private System.Windows.Forms.Label label_software;
    private System.Windows.Forms.Button button_software;
    private System.Windows.Forms.Button button_delay;

    public TriggerControl(BGAPI.Camera camera, CameraForm camForm) 
	{ // required for Windows Form Designer support
	  components = null;
      // Starts false; each later programmatic change must set it true before and false after.
      mbCheckState = false;
      StateTrigger = new BGAPI_FeatureState();
      StateSource = new BGAPI_FeatureState();
      StateActivation = new BGAPI_FeatureState();
      StateDelay = new BGAPI_FeatureState();
      tSource = new BGAPIX_TypeListINT();
      tActivation = new BGAPIX_TypeListINT();
      tDelay = new BGAPIX_TypeRangeINT();
      // Set true only in the source loop below, so it stays false when the source feature is
      // unavailable or locked.
      bSupportSWTrigger = false;

	  // initialize ui components
      InitializeComponent();

      mCamera = camera;
      mCameraForm = camForm;
      
      // get all current values from camera
      // get trigger state
      mCamera.getTrigger(ref StateTrigger);

      // get trigger ui controls values
      if ((StateTrigger.bIsAvail == false) || (StateTrigger.bIsLock == true))
      { checkBox_enable.Enabled = false;
      }

      // get trigger source and init UI ctrls
      TriggerControl.ViewerTriggerSource ts;
      // Fills StateSource and tSource; tSource.array holds source codes, length their count, and
      // current the index of the active one.
      mCamera.getTriggerSource(ref StateSource, ref tSource);
      // The source list is filled when the feature is available and unlocked, also while the
      // camera reports it not enabled because triggering is off, so a source can be chosen before
      // triggering is switched on. Otherwise the combo box stays empty and disabled.
      if ((StateSource.bIsAvail == true) && (StateSource.bIsLock == false))
      { for (int i = 0; i < tSource.length; i++)
        { ts = new ViewerTriggerSource((BGAPI_TriggerSource)tSource.array[i]);
          // Items are added in tSource.array order, so a combo index equals an array index and
          // tSource.current can be used as SelectedIndex.
          comboBox_source.Items.Add(ts);
          // Any ASYNCIN1 or SOFTWARE entry sets the flag, which the software trigger checks below
          // require for SOFTWARE.
          if ((ts.TriggerSource == BGAPI_TriggerSource.BGAPI_TRIGGERSOURCE_ASYNCIN1) || (ts.TriggerSource == BGAPI_TriggerSource.BGAPI_TRIGGERSOURCE_SOFTWARE))
            bSupportSWTrigger = true;
        }
        // Setting SelectedIndex on an empty combo box would throw, so selection is skipped when
        // the camera lists no sources.
        if (comboBox_source.Items.Count > 0)
        { mbCheckState = true;
          comboBox_source.AdjustDropDownWidth();
          // With mbCheckState true, comboBox_source_SelectedIndexChanged returns at once instead
          // of calling setTriggerSource.
          comboBox_source.SelectedIndex = tSource.current;
          mbCheckState = false;
        }

      }
      else
      { label_source.Enabled = false;
        comboBox_source.Enabled = false;
      }

      // get trigger activation and init UI ctrls
      TriggerControl.ViewerTriggerActivation ta;
      mCamera.getTriggerActivation(ref StateActivation, ref tActivation);
      // Same pattern as the source list: fill from tActivation.array, then select
      // tActivation.current under mbCheckState.
      if ((StateActivation.bIsAvail == true) && (StateActivation.bIsLock == false))
      { for (int i = 0; i < tActivation.length; i++)
        { ta = new ViewerTriggerActivation((BGAPI_Activation)tActivation.array[i]);
          comboBox_activation.Items.Add(ta);
        }
        if (comboBox_activation.Items.Count > 0)
        { mbCheckState = true;
          comboBox_activation.AdjustDropDownWidth();
          comboBox_activation.SelectedIndex = tActivation.current;
          mbCheckState = false;
        }
      }
      else
      { label_activation.Enabled = false;
        comboBox_activation.Enabled = false;
      }

      // get trigger delay and init UI ctrls
      mCamera.getTriggerDelay(ref StateDelay, ref tDelay);
      // Only bIsAvail is checked for the delay; a locked delay still gets an editable box.
      if (StateDelay.bIsAvail == true)
      { mbCheckState = true;
        // Between BeginInit and EndInit the box doesn't clamp Value to a half-set range; e.g.
        // moving from 0..100 to 200..500 with current 300, setting Minimum first would otherwise
        // push Value to 200.
        numericUpDown_delay.BeginInit();
        numericUpDown_delay.Minimum = tDelay.minimum;
        numericUpDown_delay.Maximum = tDelay.maximum;
        numericUpDown_delay.Value = (decimal)tDelay.current;
        numericUpDown_delay.EndInit();
        mbCheckState = false;
		// Hands the camera's delay to the form so it starts with the value the camera reported.
		mCameraForm.LastTriggerDelay = tDelay.current;
      }
      else
      { numericUpDown_delay.Enabled = false;
        label_delay.Enabled = false;
        // The set button is disabled with the box, since it only sends the box's value.
        button_delay.Enabled = false;
      }

      // handle software trigger stuff
      if ((tSource.array[tSource.current] == (int)BGAPI_TriggerSource.BGAPI_TRIGGERSOURCE_ASYNCIN1) || (tSource.array[tSource.current] == (int)BGAPI_TriggerSource.BGAPI_TRIGGERSOURCE_SOFTWARE && bSupportSWTrigger == true))
      { label_software.Enabled = true;
        // Reached when the camera's current source is ASYNCIN1, or SOFTWARE with bSupportSWTrigger
        // set; this check doesn't look at StateTrigger.bIsEnabled, while both handlers do.
        button_software.Enabled = true;
      }
      else
      { label_software.Enabled = false;
        button_software.Enabled = false;
      }


      // finally, set form state to form values
      mbCheckState = true;
      // Set under mbCheckState so showing the camera's state doesn't call setTrigger.
      checkBox_enable.Checked = StateTrigger.bIsEnabled;

      // Re-applies tSource.current if the selected item's source differs from the camera's current
      // source, still under mbCheckState.
      if (comboBox_source.Items.Count > 0)
      { if (((TriggerControl.ViewerTriggerSource)comboBox_source.SelectedItem).TriggerSource != (BGAPI_TriggerSource)tSource.array[tSource.current])
          comboBox_source.SelectedIndex = tSource.current;
      }
      // From here on, user edits reach the camera.
      mbCheckState = false;
	}

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
	{ if( disposing )
		{ if(components != null)
		  { components.Dispose();
		  }
		}
	  base.Dispose( disposing );
	}

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.checkBox_enable = new System.Windows.Forms.CheckBox();
      this.comboBox_source = new ToolTipCombo();
      this.label_source = new System.Windows.Forms.Label();
      this.label_activation = new System.Windows.Forms.Label();
      this.comboBox_activation = new ToolTipCombo();
      this.label_delay = new System.Windows.Forms.Label();
      this.numericUpDown_delay = new System.Windows.Forms.NumericUpDown();
      this.label_software = new System.Windows.Forms.Label();
      this.button_software = new System.Windows.Forms.Button();
      this.button_delay = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_delay)).BeginInit();
      this.SuspendLayout();
      // 
      // checkBox_enable
      // 
      this.checkBox_enable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.checkBox_enable.Location = new System.Drawing.Point(0, -3);
      this.checkBox_enable.Name = "checkBox_enable";
      this.checkBox_enable.Size = new System.Drawing.Size(104, 24);
      this.checkBox_enable.TabIndex = 0;
      this.checkBox_enable.Text = "Enabled";
      this.checkBox_enable.CheckedChanged += new System.EventHandler(this.checkBox_enable_CheckedChanged);
      // 
      // comboBox_source
      // 
      this.comboBox_source.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox_source.FormattingEnabled = true;
      this.comboBox_source.Location = new System.Drawing.Point(0, 45);
      this.comboBox_source.Name = "comboBox_source";
      this.comboBox_source.Size = new System.Drawing.Size(148, 21);
      this.comboBox_source.TabIndex = 7;
      this.comboBox_source.SelectedIndexChanged += new System.EventHandler(this.comboBox_source_SelectedIndexChanged);
      // 
      // label_source
      // 
      this.label_source.AutoSize = true;
      this.label_source.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_source.Location = new System.Drawing.Point(-3, 28);
      this.label_source.Name = "label_source";
      this.label_source.Size = new System.Drawing.Size(91, 13);
      this.label_source.TabIndex = 36;
      this.label_source.Text = "Trigger Source";
      // 
      // label_activation
      // 
      this.label_activation.AutoSize = true;
      this.label_activation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_activation.Location = new System.Drawing.Point(-3, 78);
      this.label_activation.Name = "label_activation";
      this.label_activation.Size = new System.Drawing.Size(108, 13);
      this.label_activation.TabIndex = 37;
      this.label_activation.Text = "Trigger Activation";
      // 
      // comboBox_activation
      // 
      this.comboBox_activation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox_activation.FormattingEnabled = true;
      this.comboBox_activation.Location = new System.Drawing.Point(0, 94);
      this.comboBox_activation.Name = "comboBox_activation";
      this.comboBox_activation.Size = new System.Drawing.Size(148, 21);
      this.comboBox_activation.TabIndex = 38;
      this.comboBox_activation.SelectedIndexChanged += new System.EventHandler(this.comboBox_activation_SelectedIndexChanged);
      // 
      // label_delay
      // 
      this.label_delay.AutoSize = true;
      this.label_delay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_delay.Location = new System.Drawing.Point(-3, 128);
      this.label_delay.Name = "label_delay";
      this.label_delay.Size = new System.Drawing.Size(83, 13);
      this.label_delay.TabIndex = 39;
      this.label_delay.Text = "Trigger Delay";
      // 
      // numericUpDown_delay
      // 
      this.numericUpDown_delay.Location = new System.Drawing.Point(0, 145);
      this.numericUpDown_delay.Name = "numericUpDown_delay";
      this.numericUpDown_delay.Size = new System.Drawing.Size(105, 20);
      this.numericUpDown_delay.TabIndex = 40;
      this.numericUpDown_delay.ValueChanged += new System.EventHandler(this.numericUpDown_delay_ValueChanged);
      // 
      // label_software
      // 
      this.label_software.AutoSize = true;
      this.label_software.Enabled = false;
      this.label_software.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label_software.Location = new System.Drawing.Point(-3, 177);
      this.label_software.Name = "label_software";
      this.label_software.Size = new System.Drawing.Size(101, 13);
      this.label_software.TabIndex = 41;
      this.label_software.Text = "Software Trigger";
      // 
      // button_software
      // 
      this.button_software.BackColor = System.Drawing.SystemColors.Window;
      this.button_software.Enabled = false;
      this.button_software.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button_software.Location = new System.Drawing.Point(0, 193);
      this.button_software.Name = "button_software";
      this.button_software.Size = new System.Drawing.Size(144, 23);
      this.button_software.TabIndex = 42;
      this.button_software.Text = "Do It";
      this.button_software.UseVisualStyleBackColor = false;
      this.button_software.Click += new System.EventHandler(this.button_software_Click);
      // 
      // button_delay
      // 
      this.button_delay.BackColor = System.Drawing.SystemColors.Window;
      this.button_delay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button_delay.Location = new System.Drawing.Point(112, 145);
      this.button_delay.Name = "button_delay";
      this.button_delay.Size = new System.Drawing.Size(36, 21);
      this.button_delay.TabIndex = 43;
      this.button_delay.Text = "set";
      this.button_delay.UseVisualStyleBackColor = false;
      this.button_delay.Click += new System.EventHandler(this.button_delay_Click);
      // 
      // TriggerControl
      // 
      this.BackColor = System.Drawing.Color.AliceBlue;
      this.Controls.Add(this.button_delay);
      this.Controls.Add(this.button_software);
      this.Controls.Add(this.label_software);
      this.Controls.Add(this.numericUpDown_delay);
      this.Controls.Add(this.label_delay);
      this.Controls.Add(this.comboBox_activation);
      this.Controls.Add(this.label_activation);
      this.Controls.Add(this.label_source);
      this.Controls.Add(this.comboBox_source);
      this.Controls.Add(this.checkBox_enable);
      this.Name = "TriggerControl";
      this.Size = new System.Drawing.Size(151, 223);
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_delay)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
       
    #region Access + Members

    private System.ComponentModel.Container components;
    /// <summary>
    /// True while code sets control values; the checkbox, both combo boxes and the numeric box
    /// handlers then return without a camera call.
    /// </summary>
    private bool mbCheckState;
	// variables to cache camera trigger settings
    private BGAPI_FeatureState StateTrigger;
    private BGAPI_FeatureState StateSource;
    private BGAPI_FeatureState StateActivation;
    private BGAPI_FeatureState StateDelay;

    /// <summary>
    /// The list types carry array, length and current index; tDelay carries minimum, maximum and
    /// current for the numeric box.
    /// </summary>
    private BGAPIX_TypeListINT tSource;
    private BGAPIX_TypeListINT tActivation;
    private BGAPIX_TypeRangeINT tDelay;

    /// <summary>
    /// True only if the source list read in the constructor had ASYNCIN1 or SOFTWARE; the handlers
    /// don't recompute it.
    /// </summary>
    private bool bSupportSWTrigger; 

    #endregion

	#region Interactions

    #region BoolControl_Handlers
    /// <summary>
    /// Writes the new trigger state, then re-reads trigger and source to decide the software
    /// trigger button; each failing read shows its code and stops the chain.
    /// </summary>
    private void checkBox_enable_CheckedChanged(object sender, System.EventArgs e)
    { int ret;
      if (mbCheckState == false)
      { ret = mCamera.setTrigger(checkBox_enable.Checked);
        if (ret == (int)BGAPI_RetCode.SUCCESS)
        { ret = mCamera.getTrigger(ref StateTrigger);
          if (ret != (int)BGAPI_RetCode.SUCCESS)
          { System.Windows.Forms.MessageBox.Show("Camera.getTrigger returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          else
          { ret = mCamera.getTriggerSource(ref StateSource, ref tSource);
            if (ret != (int)BGAPI_RetCode.SUCCESS)
            { System.Windows.Forms.MessageBox.Show("Camera.getTriggerSource returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            { if (((tSource.array[tSource.current] == (int)BGAPI_TriggerSource.BGAPI_TRIGGERSOURCE_ASYNCIN1) || (tSource.array[tSource.current] == (int)BGAPI_TriggerSource.BGAPI_TRIGGERSOURCE_SOFTWARE && bSupportSWTrigger == true)) && (StateTrigger.bIsEnabled == true))
              { label_software.Enabled = true;
                button_software.Enabled = true;
              }
              else
              { label_software.Enabled = false;
                button_software.Enabled = false;
              }
			}
          }
        }
      }
    }
    #endregion

    #region ComboControl_Handlers
    /// <summary>
    /// Writes the chosen source, then refreshes activation, delay and the software trigger button
    /// from the camera.
    /// </summary>
    private void comboBox_source_SelectedIndexChanged(object sender, System.EventArgs e)
    { if (mbCheckState == true)
        return;
      int ret;
      // Every item in comboBox_source is a ViewerTriggerSource, so the cast holds whenever an item
      // is selected.
      ret = mCamera.setTriggerSource( ((TriggerControl.ViewerTriggerSource)comboBox_source.SelectedItem).TriggerSource);
      if (ret != (int)BGAPI_RetCode.SUCCESS)
        System.Windows.Forms.MessageBox.Show("Camera.setTriggerSource returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
      else
      { ret = mCamera.getTriggerActivation(ref StateActivation, ref tActivation);
        if (ret != (int)BGAPI_RetCode.SUCCESS)
          System.Windows.Forms.MessageBox.Show("Camera.getTriggerActivation returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
        else
        { if ((StateActivation.bIsAvail == false) || (StateActivation.bIsLock == true))
          { label_activation.Enabled = false;
            comboBox_activation.Enabled = false;
          }
          else
          { label_activation.Enabled = true;
            comboBox_activation.Enabled = true;
			// The list is rebuilt from the freshly read tActivation, so its entries and indices
			// match what the camera now offers.
			comboBox_activation.Items.Clear();

            TriggerControl.ViewerTriggerActivation ta;
            for (int i=0; i<tActivation.length; i++)
            { ta = new ViewerTriggerActivation((BGAPI_Activation)tActivation.array[i]);
              comboBox_activation.Items.Add(ta);
            }
            if (comboBox_activation.Items.Count > 0)
            { mbCheckState = true;
              comboBox_activation.AdjustDropDownWidth();
              comboBox_activation.SelectedIndex = tActivation.current;
              mbCheckState = false;
			}
          }
        }

        // Runs whether or not the activation read succeeded, because it sits outside that branch.
        ret = mCamera.getTriggerDelay(ref StateDelay, ref tDelay);
        if (ret != (int)BGAPI_RetCode.SUCCESS)
          System.Windows.Forms.MessageBox.Show("Camera.getTriggerDelay returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
        else
        { if (StateDelay.bIsAvail == true)
          { mbCheckState = true;
            numericUpDown_delay.BeginInit();
            numericUpDown_delay.Minimum = tDelay.minimum;
            numericUpDown_delay.Maximum = tDelay.maximum;
            numericUpDown_delay.Value = (decimal) tDelay.current;
            numericUpDown_delay.EndInit();
            mbCheckState = false;
          }
        }

        // && binds tighter than ||, so SOFTWARE needs bSupportSWTrigger while ASYNCIN1 doesn't;
        // both need the cached StateTrigger.bIsEnabled, and the source comes from the combo box
        // rather than tSource.
        if ((((TriggerControl.ViewerTriggerSource)comboBox_source.SelectedItem).TriggerSource == BGAPI.BGAPI_TriggerSource.BGAPI_TRIGGERSOURCE_ASYNCIN1 || ((TriggerControl.ViewerTriggerSource)comboBox_source.SelectedItem).TriggerSource == BGAPI.BGAPI_TriggerSource.BGAPI_TRIGGERSOURCE_SOFTWARE && bSupportSWTrigger == true) && StateTrigger.bIsEnabled == true)
        { label_software.Enabled = true;
          button_software.Enabled = true;
        }
        else
        { label_software.Enabled = false;
          button_software.Enabled = false;
        }
      }
    }

    private void comboBox_activation_SelectedIndexChanged(object sender, System.EventArgs e)
    { if (mbCheckState == true)
        return;
      int ret;
      // Only writes the activation; nothing is re-read afterwards.
      ret = mCamera.setTriggerActivation( ((TriggerControl.ViewerTriggerActivation)comboBox_activation.SelectedItem).TriggerActivation);
      if (ret != (int)BGAPI_RetCode.SUCCESS)
        System.Windows.Forms.MessageBox.Show("Camera.setTriggerActivation returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    #endregion

    #region TriggerControls_Handlers

    /// <summary>
    /// This also fires when the value changes programmatically, including during the refresh after
    /// a source change; mbCheckState keeps those changes from being written back to the camera.
    /// </summary>
    private void numericUpDown_delay_ValueChanged(object sender, System.EventArgs e)
    { if (mbCheckState == true)
        return;
      // Value is whole with the default zero decimal places, so the int cast loses nothing.
      int ret = mCamera.setTriggerDelay((int)numericUpDown_delay.Value);
      if (ret != (int)BGAPI_RetCode.SUCCESS)
        System.Windows.Forms.MessageBox.Show("Camera.setTriggerDelay returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
	  else
		 mCameraForm.LastTriggerDelay = (int)numericUpDown_delay.Value;
    }

    /// <summary>
    /// Sends one software trigger; whether this is allowed is governed only by the button's Enabled
    /// state.
    /// </summary>
    private void button_software_Click(object sender, System.EventArgs e)
    { int ret = mCamera.doTrigger();
      if (ret != (int)BGAPI_RetCode.SUCCESS)
        System.Windows.Forms.MessageBox.Show("Camera.doTrigger returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// Sends the box's value again without a change, which ValueChanged alone can't do when the
    /// value stays the same.
    /// </summary>
    private void button_delay_Click(object sender, System.EventArgs e)
    { int ret = mCamera.setTriggerDelay((int)numericUpDown_delay.Value);
      if (ret != (int)BGAPI_RetCode.SUCCESS)
        System.Windows.Forms.MessageBox.Show("Camera.setTriggerDelay returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
	  else
		 mCameraForm.LastTriggerDelay = (int)numericUpDown_delay.Value;
    }

    #endregion

    #endregion

	#region Helpers
    // helper classes because we need the enums BGAPI_TriggerSource, BGAPI_Activation
    // and we need a ToString function to display them in the controls
    public class ViewerTriggerSource
    { public BGAPI_TriggerSource TriggerSource;
      public ViewerTriggerSource(BGAPI_TriggerSource ts)
      { TriggerSource = ts;
      }
      /// <summary>
      /// Shows the enum name without its prefix, e.g. BGAPI_TRIGGERSOURCE_SOFTWARE becomes
      /// SOFTWARE; a name lacking the prefix is shown whole.
      /// </summary>
      public override string ToString() // used in the dropdown list box
      { string remove = "BGAPI_TRIGGERSOURCE_";
        string myString = TriggerSource.ToString();
        // Only a match at index 0 strips; the prefix found later in the name leaves it unchanged.
        if (myString.IndexOf(remove, 0) == 0) // == 0 means 'at start'
        { myString = myString.Substring(remove.Length);
        }
        return myString;
      }
    }

    public class ViewerTriggerActivation
    { public BGAPI_Activation TriggerActivation;
      public ViewerTriggerActivation(BGAPI_Activation ta)
      { TriggerActivation = ta;
      }
      /// <summary>
      /// Strips BGAPI_ACTIVATION_ from the start of the enum name the same way as the source
      /// wrapper.
      /// </summary>
      public override string ToString() // used in the dropdown list box
      { string remove = "BGAPI_ACTIVATION_";
        string myString = TriggerActivation.ToString();
        if (myString.IndexOf(remove, 0) == 0) // == 0 means 'at start'
        { myString = myString.Substring(remove.Length);
        }
        return myString;
      }
    }
    #endregion
  }

}
