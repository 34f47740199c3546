using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
  /// <summary>
  /// Summary description for CoolerControl.
  /// </summary>
  public class CoolerControl : PropStateControl 
  {
    /// <summary>
    /// Two fixed entries, index 0 means cooler off and index 1 means on, which the change handler
    /// depends on.
    /// </summary>
    private ToolTipCombo comboBox1;
	private BGAPI.Camera mCamera;

	/// <summary>
	/// Required designer variable.
	/// </summary>
    private System.ComponentModel.Container components = null;
    private bool m_SelectedIndexFlag = false; // helper flag
	public CoolerControl(BGAPI.Camera camera)
	{ //Required for Windows.Forms Designer support
	  InitializeComponent();

	  mCamera = camera;
	  // If the state cannot be read, the whole control is disabled and the combo box stays empty.
	  if (!RefreshCoolerControls()) 
	    this.Enabled = false;
	  else 
	  { if (CoolerState.bIsAvail == false) 
	      this.Enabled = false;
		else
		{ comboBox1.Items.Clear();
	      comboBox1.Items.Add("Disable");
		  comboBox1.Items.Add("Enable");
		  comboBox1.AdjustDropDownWidth();

		  // Setting SelectedIndex raises SelectedIndexChanged; the flag keeps that programmatic
		  // change from being sent back to the camera.
		  m_SelectedIndexFlag = true;
	      comboBox1.SelectedIndex = CoolerState.bIsEnabled ? 1 : 0;
		  m_SelectedIndexFlag = false;
		}
	  }
	}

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

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent() {
      this.comboBox1 = new ToolTipCombo();
      this.SuspendLayout();
      // 
      // comboBox1
      // 
      this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBox1.Location = new System.Drawing.Point(0, 0);
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.Size = new System.Drawing.Size(150, 21);
      this.comboBox1.TabIndex = 0;
      this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
      // 
      // CoolerControl
      // 
      this.BackColor = System.Drawing.Color.AliceBlue;
      this.Controls.Add(this.comboBox1);
      this.Name = "CoolerControl";
      this.Size = new System.Drawing.Size(150, 21);
      this.ResumeLayout(false);
    }
	#endregion

	#region Refresh
	private BGAPI.BGAPI_FeatureState CoolerState = new BGAPI.BGAPI_FeatureState(); 
	/// <summary>
	/// Returns true only when getCooler returns 1; any other code leaves the control unusable at
	/// construction.
	/// </summary>
	public bool RefreshCoolerControls() 
	{	if (mCamera.getCooler( ref CoolerState) != (int)BGAPI_RetCode.SUCCESS)
			return false;
		return true;
	}
	#endregion Refresh	

    #region Interactions

    /// <summary>
    /// Writes the chosen state to the camera unless the change came from the constructor. A failure
    /// is shown and the combo box goes back to the camera's state.
    /// </summary>
    private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
		if (m_SelectedIndexFlag == false)
		{ int retValue = mCamera.setCooler( comboBox1.SelectedIndex==0 ? false : true);
		  if (retValue == (int)BGAPI_RetCode.SUCCESS)
		    RefreshCoolerControls(); // only for state of the control itself. Not for the other GUI part in the viewer!!
		  else
		  { MessageBox.Show("Camera.setCooler returns with error code " + retValue.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
		    m_SelectedIndexFlag = true;
		    comboBox1.SelectedIndex = CoolerState.bIsEnabled ? 1 : 0;
		    m_SelectedIndexFlag = false;
		  }
		}
	}
	#endregion Interactions
  }
}
