/*
 * Lets the user pick a slow-down factor from floats the camera supplies, reached through the
 * generic feature and value interface instead of a typed getter. RefreshSlowDownControls fetches
 * the feature, checks that it is available, and reads the current float and the allowed factors
 * into fields. The constructor builds the list from those fields. On a new choice, the handler
 * puts the chosen float into the cached feature's value, sends the feature back, then reads
 * everything again.
 */
using System;
using BGAPI;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// Summary description for SlowDownControl.
	/// </summary>
	public class SlowDownControl : PropStateControl
	{
		private System.Windows.Forms.ComboBox comboBox1;
		private Camera mCamera;
		private bool mSelectedIndexFlag = false;
		private BGAPI.BGAPI_FeatureState SlowDownState = new BGAPI.BGAPI_FeatureState();
		
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This is a 32-entry buffer that getArrayFloat fills. floatarraylen counts the valid
		/// entries, and curfloat holds the camera's current factor.
		/// </summary>
		float[] floatarray = new float[32];
		int floatarraylen=0;
		float curfloat=0;
		/// <summary>
		/// The feature is kept as a field so the change handler modifies and resends the same
		/// object the refresh fetched.
		/// </summary>
		private BGAPI.Feature feature = new BGAPI.Feature();

		public SlowDownControl(Camera camera)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.mCamera = camera;

			int selectedIndex;

			if (RefreshSlowDownControls()==false)
			{
				this.Enabled=false;
				return;
			}

			// RefreshSlowDownControls already fails for an unavailable feature, so this repeats
			// that condition.
			if (SlowDownState.bIsAvail == false )
			{
				this.Enabled=false;
				return;
			}

			comboBox1.Items.Clear();

			
			// The match uses exact float equality, and index 0 is used when nothing matches. For
			// example, factors {1, 2, 4} with current 2 select index 1, while a current 3 selects
			// index 0.
			selectedIndex=0;
			for (int x=0; x< floatarraylen; x++)
			{
				comboBox1.Items.Add(floatarray[x].ToString());

				if (floatarray[x] == curfloat)
					selectedIndex=x;
			}

			// The flag keeps the handler from writing the preselected factor back to the camera.
			if (floatarraylen >0)
			{
				mSelectedIndexFlag = true;
				comboBox1.SelectedIndex = selectedIndex;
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
			// SlowDownControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.comboBox1);
			this.Name = "SlowDownControl";
			this.Size = new System.Drawing.Size(150, 21);
			this.ResumeLayout(false);

		}
		#endregion

		private bool RefreshSlowDownControls()
		{
			BGAPI.Value value;
			BGAPI.Value parameterList;
			BGAPI.Value factorArray;
			
			// Each step depends on the previous one, and any failure returns false, leaving fields
			// set by earlier steps in place.
			if (mCamera.getFeature(BGAPI.BGAPI_FeatureId.BGAPI_FEATURE_SLOW_DOWN, ref feature) != (int)BGAPI_RetCode.SUCCESS)
				return false;

			if (feature.getState(ref SlowDownState) != (int)BGAPI_RetCode.SUCCESS) 
				return false;

			if (SlowDownState.bIsAvail == false) 
				return false;

			value = new BGAPI.Value();

			if (feature.getValue(ref value) != (int)BGAPI_RetCode.SUCCESS)
				return false;

			if (value.getFloat(ref curfloat) != (int)BGAPI_RetCode.SUCCESS)
				return false;

			// The allowed factors sit in the value's parameter list as a list value that holds a
			// float array.
			parameterList = new BGAPI.Value();

			if (value.getParameterList(ref parameterList) != (int)BGAPI_RetCode.SUCCESS)
				return false;

			factorArray = new BGAPI.Value();

			if(parameterList.getListValue(ref factorArray) != (int)BGAPI_RetCode.SUCCESS)
				return false;

			if (factorArray.getArrayFloat(floatarray, ref floatarraylen) != (int)BGAPI_RetCode.SUCCESS)
				return false;	
		
			return true;
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (mSelectedIndexFlag == false)
			{
				// The chosen float is set on a value taken from the cached feature, and then the
				// feature is sent with setFeature. Each failure shows an error box and returns
				// without a refresh.
				BGAPI.Value value = new Value();

				if (feature.getValue(ref value) != (int)BGAPI_RetCode.SUCCESS)
				{
					MessageBox.Show("Error getValue for SlowDown Feature", "CLConfigTool error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}

				// SelectedIndex indexes floatarray directly, matching the order in which the
				// constructor added the items.
				if (value.setFloat(floatarray[comboBox1.SelectedIndex])!=(int)BGAPI_RetCode.SUCCESS)
				{
					MessageBox.Show("Error setFloat for SlowDown Feature", "CLConfigTool error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}

				if (mCamera.setFeature(ref feature) != (int)BGAPI_RetCode.SUCCESS)
				{
					MessageBox.Show("Error setFeature for SlowDown Feature", "CLConfigTool error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}


				// The result is ignored, and the combo items are not rebuilt from the reread
				// values.
				RefreshSlowDownControls();

			}
		}
	}
}
