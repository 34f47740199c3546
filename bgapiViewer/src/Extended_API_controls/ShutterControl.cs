/*
 * Offers the camera's shutter modes in a drop-down list and sends the chosen mode to the camera.
 * The constructor loads state and list through RefreshShutterControls, lists each mode's enum name
 * and preselects the current one. bUpdateFlag keeps that programmatic selection from reaching the
 * camera.
 */
using System;
using BGAPI;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// Summary description for ShutterControl.
	/// </summary>
	public class ShutterControl : PropStateControl
	{
		private Camera mCamera;
		private System.Windows.Forms.ComboBox comboBox1;
		private bool bUpdateFlag = false;
		private BGAPI.BGAPI_FeatureState ShutterState = new BGAPI.BGAPI_FeatureState();
		private BGAPI.BGAPIX_TypeListINT ShutterList = new BGAPI.BGAPIX_TypeListINT();

		private System.ComponentModel.Container components = null;

		public ShutterControl(Camera camera)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
				
			mCamera = camera;

			int x;

			if (RefreshShutterControls()==false)
			{
				this.Enabled=false;
				return;
			}

			// Unlike the readout control, a locked feature also disables this control, as does an
			// unavailable one.
			if (ShutterState.bIsAvail == false || ShutterState.bIsLock == true)
			{
				this.Enabled=false;
				return;
			}
			

			comboBox1.Items.Clear();

			for (x=0; x< ShutterList.length; x++)
			{
				comboBox1.Items.Add(((BGAPI.BGAPI_Shutter) ShutterList.array[x]).ToString());
			}

			// Setting SelectedIndex below fires the change handler, and this flag makes it skip
			// the setShutter call.
			bUpdateFlag = true;

			if (ShutterList.length >0)
							comboBox1.SelectedIndex = ShutterList.current;

			bUpdateFlag = false;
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
			this.comboBox1.Size = new System.Drawing.Size(150, 21);
			this.comboBox1.TabIndex = 5;
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// ShutterControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.comboBox1);
			this.Name = "ShutterControl";
			this.Size = new System.Drawing.Size(150, 21);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Public, so other code can reload ShutterState and ShutterList. It returns false on any
		/// code other than SUCCESS.
		/// </summary>
		public bool RefreshShutterControls()
		{
			if (mCamera.getShutter(ref ShutterState, ref ShutterList) != (int)BGAPI_RetCode.SUCCESS)
				return false;
	
			return true;
		}

		
		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!bUpdateFlag) 
			{
				// The list position is used as the shutter enum value. The fields are reread only
				// when the set succeeds.
				if (mCamera.setShutter( (BGAPI.BGAPI_Shutter) comboBox1.SelectedIndex) == (int)BGAPI_RetCode.SUCCESS)
					RefreshShutterControls();
			} 
			
		}
	}
}
