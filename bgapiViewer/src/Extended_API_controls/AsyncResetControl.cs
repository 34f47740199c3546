/*
 * Shows a camera's async reset feature as a checkbox and a button, and disables the whole control
 * if the feature state can't be read or the camera reports the feature unavailable. Both the
 * checkbox and the button call doAsyncReset with the checkbox value. After a successful call, both
 * re-read the feature state into AsyncState. mUpdateFlag is raised while the constructor sets the
 * checkbox, so that setting doesn't reach the camera.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
  /// <summary>
  /// Summary description for AsyncResetControl.
  /// </summary>
  public class AsyncResetControl : PropStateControl 
  {
    private System.Windows.Forms.CheckBox checkBox1;
    private System.Windows.Forms.Button button1;
	private BGAPI.Camera mCamera;

	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;
    /// <summary>
    /// While true, checkBox1_CheckedChanged skips the camera call, so code can set the checkbox
    /// without sending a reset.
    /// </summary>
    private bool mUpdateFlag = false; // helper flag

	public AsyncResetControl(BGAPI.Camera camera)
	{ //Required for Windows.Forms Designer support
      InitializeComponent();

	  mCamera = camera;
	  if (!RefreshAsyncResetControls()) 
	    this.Enabled = false;
	  else 
	  { if (AsyncState.bIsAvail == false) 
	      this.Enabled = false;
		else
		{ mUpdateFlag = true;
	      checkBox1.Checked = false;
		  mUpdateFlag = false;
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
      this.checkBox1 = new System.Windows.Forms.CheckBox();
      this.button1 = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // checkBox1
      // 
      this.checkBox1.BackColor = System.Drawing.Color.AliceBlue;
      this.checkBox1.Location = new System.Drawing.Point(0, 0);
      this.checkBox1.Name = "checkBox1";
      this.checkBox1.Size = new System.Drawing.Size(80, 24);
      this.checkBox1.TabIndex = 0;
      this.checkBox1.Text = "Use Delay";
      this.checkBox1.UseVisualStyleBackColor = false;
      this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
      // 
      // button1
      // 
      this.button1.BackColor = System.Drawing.SystemColors.Window;
      this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.button1.Location = new System.Drawing.Point(80, 0);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(70, 24);
      this.button1.TabIndex = 1;
      this.button1.Text = "Do It";
      this.button1.UseVisualStyleBackColor = false;
      this.button1.Click += new System.EventHandler(this.button1_Click);
      // 
      // AsyncResetControl
      // 
      this.BackColor = System.Drawing.Color.AliceBlue;
      this.Controls.Add(this.button1);
      this.Controls.Add(this.checkBox1);
      this.Name = "AsyncResetControl";
      this.Size = new System.Drawing.Size(150, 24);
      this.ResumeLayout(false);
    }
	#endregion

	#region Refresh
	/// <summary>
	/// Filled through the ref argument by each refresh; the constructor reads bIsAvail from it
	/// right after the first refresh.
	/// </summary>
	BGAPI.BGAPI_FeatureState AsyncState = new BGAPI.BGAPI_FeatureState(); 
	
	public bool RefreshAsyncResetControls() 
	{	if (mCamera.getAsyncReset( ref AsyncState) != (int)BGAPI_RetCode.SUCCESS)
			return false;
		return true;
	}
	#endregion Refresh	

    #region Interactions

    /// <summary>
    /// A user toggle sends a reset at once, the same as the button; a failing return code is
    /// ignored without a message.
    /// </summary>
    private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
    {
		if (mUpdateFlag == false)
		{ int retValue = mCamera.doAsyncReset( checkBox1.Checked);
		  if (retValue == (int)BGAPI_RetCode.SUCCESS)
		    RefreshAsyncResetControls();
		}
	}

    private void button1_Click(object sender, System.EventArgs e)
    { int retValue = mCamera.doAsyncReset(checkBox1.Checked);
      if (retValue == (int)BGAPI_RetCode.SUCCESS)
	    RefreshAsyncResetControls();
	}
    #endregion Interactions
  }
}
