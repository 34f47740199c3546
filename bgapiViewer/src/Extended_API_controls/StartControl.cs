/*
 * Offers stop and start for the camera in a drop-down. Through the MyCamera cast, the constructor
 * refreshes the stop and start features and adds "Stop" and "Start" only for features that are
 * available. It disables the control when either refresh fails or neither item was added. It then
 * preselects from whether the camera is running, with bUpdateFlag set so the handler does not act.
 * A user choice stops or starts the camera, and exceptions from those calls are shown in a message
 * box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// Zusammenfassung für StartControl.
	/// </summary>
	public class StartControl : PropStateControl
	{
		private ToolTipCombo comboBox1;

		private BGAPI.Camera mCamera = null;

		private System.ComponentModel.Container components = null;

		private CameraForm CamForm = null;

		private bool bUpdateFlag = false;

		public StartControl( BGAPI.Camera camera, CameraForm camform )
		{
			InitializeComponent();

			mCamera = camera;
			CamForm = camform;

			// mCamera must really be a MyCamera; the cast throws InvalidCastException otherwise.
			if( ((MyCamera)mCamera).RefreshStopFeature()== false ) { Enabled = false; return; }
			if( ((MyCamera)mCamera).StopState.bIsAvail ) comboBox1.Items.Add( "Stop" );
			if( ((MyCamera)mCamera).RefreshStartFeature() == false ) { Enabled = false; return; }
			if( ((MyCamera)mCamera).StartState.bIsAvail ) comboBox1.Items.Add( "Start" );
			if( comboBox1.Items.Count == 0 ) { Enabled = false; return; }
			bUpdateFlag = true;
			comboBox1.AdjustDropDownWidth();
			// Index 1 means running and 0 stopped, which matches the item order only when both
			// items were added.
			comboBox1.SelectedIndex = ((MyCamera)mCamera).mbIsRunning == true ? 1:0;
			bUpdateFlag = false;
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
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
			this.comboBox1.Size = new System.Drawing.Size(152, 21);
			this.comboBox1.TabIndex = 0;
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// StartControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.comboBox1);
			this.Name = "StartControl";
			this.Size = new System.Drawing.Size(150, 21);
			this.ResumeLayout(false);
		}
		#endregion

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( bUpdateFlag == true ) return;

			// The choice is read by position, not by item text: index 0 stops and any other index
			// starts.
			bool start = comboBox1.SelectedIndex == 0 ? false:true;
			try
			{
				if( start == true ) ((MyCamera)mCamera).StartCamera();
				else ((MyCamera)mCamera).StopCamera();
			}
			catch( Exception wException )
			{
				// A failed start or stop only shows the message; the selection is not set back.
				MessageBox.Show( wException.Message, "Error CL Configuration Tool", MessageBoxButtons.OK, MessageBoxIcon.Hand );
			}
		}
	}
}
