/*
 * Shows the camera's list of sensor digitization tap modes in a drop-down and writes the chosen
 * mode back to the camera. The constructor reads the list and state once. It disables the control
 * if the read fails or the feature is not available, wraps each list entry in a ViewerTaps item
 * for display, and preselects the camera's current entry. While preselecting it raises
 * mSelectedIndexFlag so the selection handler does not write the value back. After a user choice
 * the handler writes the mode, rereads the list, and moves the selection back to the camera's
 * current entry if the two differ.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// Zusammenfassung für SensorDigitizationTapsControl.
	/// </summary>
	public class SensorDigitizationTapsControl : PropStateControl
	{
		private ToolTipCombo comboBox1;

		private BGAPI.Camera mCamera = null;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// True while the code itself changes the selection; the handler returns at once.
		/// </summary>
		private bool mSelectedIndexFlag = false;

		private BGAPI.BGAPI_FeatureState TapsState = new BGAPI.BGAPI_FeatureState();
		private BGAPI.BGAPIX_TypeListINT TapsList = new BGAPI.BGAPIX_TypeListINT();

		public SensorDigitizationTapsControl(BGAPI.Camera camera)
		{
			InitializeComponent();

			mCamera = camera;

			if( RefreshTapsControls() == false ) { Enabled = false; return; }
		
			if( TapsState.bIsAvail == false ) { Enabled = false; return; }
		
			comboBox1.Items.Clear();
			// Items are added in list order, so a combo index equals a list index; SelectedIndex =
			// TapsList.current depends on this.
			for( int i=0; i<TapsList.length; i++ )
			{
				ViewerTaps vt = new ViewerTaps( (BGAPI.BGAPI_SensorDigitizationTaps)TapsList.array[i] );
				comboBox1.Items.Add( vt );
			}

			if( TapsList.length > 0 )
			{
				mSelectedIndexFlag = true;
				comboBox1.AdjustDropDownWidth();
				comboBox1.SelectedIndex = TapsList.current;
				mSelectedIndexFlag = false;
			}
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBox1 = new ToolTipCombo();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new System.Drawing.Point(0,0);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(150, 21);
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

		bool RefreshTapsControls()
		{
			if( mCamera.getSensorDigitizationTaps( ref TapsState, ref TapsList ) != (int)BGAPI.BGAPI_RetCode.SUCCESS ) return false;
			return true;
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( mSelectedIndexFlag == true ) return;

			int r = 0;
			if( (r = mCamera.setSensorDigitizationTaps( ((ViewerTaps)comboBox1.SelectedItem).Taps )) != (int)BGAPI.BGAPI_RetCode.SUCCESS )
			{
				MessageBox.Show( "Camera.setSensorDigitizationTaps returns with error code " + r.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Hand );
			}
			else
			{
				// The reread's result is not checked; if it fails, the old list and current index
				// stay.
				RefreshTapsControls();
			}

			// If the write failed, or the camera ended up on another mode, the selection is set
			// back to the camera's current entry under the flag, so no second write happens.
			if( ((ViewerTaps)comboBox1.SelectedItem).Taps != (BGAPI.BGAPI_SensorDigitizationTaps)TapsList.array[TapsList.current] )
			{
				mSelectedIndexFlag = true;
				comboBox1.SelectedIndex = TapsList.current;
				mSelectedIndexFlag = false;
			}
		}

		public class ViewerTaps
		{
			public BGAPI.BGAPI_SensorDigitizationTaps Taps;

			public ViewerTaps( BGAPI.BGAPI_SensorDigitizationTaps taps )
			{
				Taps = taps;
			}

			/// <summary>
			/// A name starting with the prefix is shown without it; any other name is shown whole,
			/// including the bare number that Enum.ToString gives for an undefined value.
			/// </summary>
			public override string ToString()
			{
				string prefix = "BGAPI_SENSORDIGITIZATIONTAPS_";
				string name = Taps.ToString();

				if( name.IndexOf( prefix, 0 ) == 0 )
				{
					name = name.Substring( prefix.Length );					
				}
				return name;
			}
		};
	}
}
