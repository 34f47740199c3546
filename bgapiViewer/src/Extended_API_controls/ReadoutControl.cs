/*
 * Shows the camera's readout modes in a drop-down list and writes the user's choice back to the
 * camera. The constructor reads the feature state and list once, fills the combo box with each
 * entry's enum name and preselects the current entry. A flag stops that preselection from being
 * sent back to the camera as a change.
 */
using System;
using BGAPI;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// Summary description for ReadoutControl.
	/// </summary>
	public class ReadoutControl : PropStateControl
	{
		private System.Windows.Forms.ComboBox comboBox1;
		private Camera mCamera;
		private bool mSelectedIndexFlag = false;
		private BGAPI.BGAPI_FeatureState ReadoutState = new BGAPI.BGAPI_FeatureState();
		private BGAPI.BGAPIX_TypeListINT ReadoutList = new BGAPI.BGAPIX_TypeListINT();
		
		private System.ComponentModel.Container components = null;

		public ReadoutControl(Camera camera)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.mCamera = camera;

			int x;


			// A failed read or an unavailable feature leaves the whole control disabled with an
			// empty list.
			if (RefreshReadoutControls()==false)
			{
				this.Enabled=false;
				return;
			}

			if (ReadoutState.bIsAvail == false )
			{
				this.Enabled=false;
				return;
			}

			comboBox1.Items.Clear();

			
			for (x=0; x< ReadoutList.length; x++)
			{
				comboBox1.Items.Add(((BGAPI.BGAPI_Readout) ReadoutList.array[x]).ToString());
			}

			// This is skipped for an empty list, where no index can be selected.
			if (ReadoutList.length >0)
			{
				// Setting SelectedIndex raises SelectedIndexChanged, so the flag makes the handler
				// ignore it and the current mode is not written back.
				mSelectedIndexFlag = true;
				comboBox1.SelectedIndex = ReadoutList.current;
				mSelectedIndexFlag = false;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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
			this.comboBox1 = new System.Windows.Forms.ComboBox();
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
			// ReadoutControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.comboBox1);
			this.Name = "ReadoutControl";
			this.Size = new System.Drawing.Size(150, 21);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fills ReadoutState and ReadoutList from the camera and returns true only when getReadout
		/// returns SUCCESS.
		/// </summary>
		private bool RefreshReadoutControls()
		{
			if (mCamera.getReadout(ref ReadoutState, ref ReadoutList) != (int)BGAPI_RetCode.SUCCESS)
				return false;
	
			return true;
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (mSelectedIndexFlag == false)
			{
				// The combo position is cast straight to the readout enum. On success, the state
				// and list fields are read again, but the combo items stay as they were built.
				if (mCamera.setReadout((BGAPI.BGAPI_Readout) comboBox1.SelectedIndex) == (int)BGAPI_RetCode.SUCCESS)
				{
					RefreshReadoutControls();
				}
			}
		}
	}
}
