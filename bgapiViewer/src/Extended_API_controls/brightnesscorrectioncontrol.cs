/*
 * Shows a camera's brightness correction as a Disabled/Enabled drop-down and writes the user's
 * choice back to the camera. The constructor reads the feature state once. If that read fails, the
 * whole control is disabled; if the feature is unavailable or locked, only the emptied list is
 * disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	public class BrightnessCorrectionControl : PropStateControl
	{
		private System.ComponentModel.Container components = null;

		private BGAPI.Camera mCamera;
		/// <summary>
		/// True only while code sets the selection; it also makes the refresh method skip the
		/// camera read.
		/// </summary>
		private bool m_SelectedIndexFlag = false;
		private BGAPI.BGAPI_FeatureState BRCState = new BGAPI.BGAPI_FeatureState();
		private ToolTipCombo comboBox1;

		public BrightnessCorrectionControl(BGAPI.Camera camera)
		{
			InitializeComponent();

			mCamera = camera;
			if (!RefreshBrightnessCorrectionControls())
			{
				this.Enabled = false;
			}
			else
			{
				if (!(BRCState.bIsAvail && !BRCState.bIsLock))
					{
						comboBox1.Items.Clear();
						comboBox1.Enabled = false;
					}
					else
					{
						comboBox1.Enabled = true; // Necessary workaround to run AdjustDropDownWidth()

						comboBox1.Items.Clear();
						comboBox1.Items.Add("Disabled");
						comboBox1.Items.Add("Enabled");
						comboBox1.AdjustDropDownWidth();

						m_SelectedIndexFlag = true;
						// Index 0 means Disabled and 1 means Enabled; the flag stops the resulting
						// change event from writing back to the camera.
						comboBox1.SelectedIndex = (BRCState.bIsEnabled == false) ? 0 : 1 ;
						m_SelectedIndexFlag = false;
					}
			}			
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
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
			// BrightnessCorrectionControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.comboBox1);
			this.Name = "BrightnessCorrectionControl";
			this.Size = new System.Drawing.Size(150, 21);
			this.ResumeLayout(false);

		}
		#endregion

		public bool RefreshBrightnessCorrectionControls()
		{
			if (!m_SelectedIndexFlag)
			{
				// Fills BRCState; any non-success code makes the refresh report failure.
				if (mCamera.getBrightnessCorrection(ref BRCState) != (int)BGAPI.BGAPI_RetCode.SUCCESS) // 1means success
					return false;
			}
			return true;
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!m_SelectedIndexFlag)
			{
				// Set Brightness Correction  
				// 1 means success 
				if (mCamera.setBrightnessCorrection(comboBox1.SelectedIndex == 0 ? false: true) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				{
					// Rereads the state after a successful write; the selection is not updated
					// from it.
					RefreshBrightnessCorrectionControls();
				}
			}
		}

	}
}
