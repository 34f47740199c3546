/*
 * Asks the camera once, at construction, for its device information and shows it as one multi-line
 * text block in a single bordered label. The block has general, GigE and FireWire sections. The
 * constructor stores the camera and then runs the refresh. If the device-information query does
 * not return SUCCESS, the label gets no report text and the whole control is disabled. Nothing
 * here refreshes the text again, so it shows the state at creation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// Zusammenfassung für CameraInformation.
	/// </summary>
	public class CameraInformation : PropStateControl
	{
		/// <summary>
		/// Holds the whole report; it is sized to fill the control exactly (312 by 424).
		/// </summary>
		private System.Windows.Forms.Label label_info;

		private BGAPI.Camera mCamera = null;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Passed by reference to getDeviceInformation, so the call can fill this and the camera
		/// info struct below in place.
		/// </summary>
		private BGAPI.BGAPI_FeatureState InfoState = new BGAPI.BGAPI_FeatureState();
		private BGAPI.BGAPIX_CameraInfo tCameraInfo = new BGAPI.BGAPIX_CameraInfo();

		public CameraInformation( BGAPI.Camera camera )
		{
			InitializeComponent();

			mCamera = camera;

			// Runs after InitializeComponent so the label exists before text is written to it.
			if( RefreshCameraInformationControls() == false ) Enabled = false;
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
			this.label_info = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label_info
			// 
			this.label_info.BackColor = System.Drawing.SystemColors.Window;
			this.label_info.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label_info.Location = new System.Drawing.Point(0, 0);
			this.label_info.Name = "label_info";
			this.label_info.Size = new System.Drawing.Size(312, 424);
			this.label_info.TabIndex = 1;
			// 
			// CameraInformation
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.label_info);
			this.Name = "CameraInformation";
			this.Size = new System.Drawing.Size(312, 424);
			this.ResumeLayout(false);
		}
		#endregion

		bool RefreshCameraInformationControls()
		{
			// Returns before touching the label, so a failed query leaves the label text as it
			// was.
			if( mCamera.getDeviceInformation( ref InfoState, ref tCameraInfo ) != (int)BGAPI.BGAPI_RetCode.SUCCESS ) return false;
			
			// This first assignment replaces any previous text; every later line appends, each
			// ending in CRLF.
			label_info.Text = "General:\r\n";
			label_info.Text += "------------------------------------------------\r\n";
			label_info.Text += "Type: " + tCameraInfo.type.ToString() + "\r\n";
			label_info.Text += "Vendor name: " + tCameraInfo.vendorName + "\r\n";
			label_info.Text += "Vendor id: " + tCameraInfo.vendor.ToString() + "\r\n";
			label_info.Text += "ManufacturerInfo: " + tCameraInfo.manufactorInfo + "\r\n";
			label_info.Text += "Model name: " + tCameraInfo.modelName + "\r\n";
			label_info.Text += "Model id: " + tCameraInfo.modelIdent.ToString() + "\r\n";
			label_info.Text += "Serial number: " + tCameraInfo.serialNumber + "\r\n";
			label_info.Text += "Label/UserId: " + tCameraInfo.label + "\r\n";
			label_info.Text += "Sensor Data: " + tCameraInfo.eSensorData.ToString() + "\r\n";
			label_info.Text += "Sensor Type: " + tCameraInfo.eSensorType.ToString() + "\r\n";
			label_info.Text += "Spec version: " + tCameraInfo.specVersion.ToString() + "\r\n";
			label_info.Text += "Firmware version: " + tCameraInfo.firmwareVersion + "\r\n";
			label_info.Text += "Hardware version: " + tCameraInfo.hardwareVersion + "\r\n";
			label_info.Text += "Port: " + tCameraInfo.port.ToString() + "\r\n";
			label_info.Text += "\r\n";
			label_info.Text += "GigE specific:\r\n";
			label_info.Text += "------------------------------------------------\r\n";
			// Each of six bytes is written as two lowercase hex digits, so 0x0A gives "0a", and
			// the six are joined by colons.
			label_info.Text += "MAC Address: " + string.Format( "{0:x2}", tCameraInfo.MAC_Address[0] ) + ":" + 
				string.Format( "{0:x2}", tCameraInfo.MAC_Address[1] ) + ":" +
				string.Format( "{0:x2}", tCameraInfo.MAC_Address[2] ) + ":" +
				string.Format( "{0:x2}", tCameraInfo.MAC_Address[3] ) + ":" +
				string.Format( "{0:x2}", tCameraInfo.MAC_Address[4] ) + ":" +
				string.Format( "{0:x2}", tCameraInfo.MAC_Address[5] ) + "\r\n";
			label_info.Text += "IP Address: " + tCameraInfo.IP_Address[0].ToString() + "." +
				tCameraInfo.IP_Address[1].ToString() + "." + 
				tCameraInfo.IP_Address[2].ToString() + "." + 
				tCameraInfo.IP_Address[3].ToString() + "\r\n";
			label_info.Text += "IP Subnet mask: " + tCameraInfo.IP_SubnetMask[0].ToString() + "." +
				tCameraInfo.IP_SubnetMask[1].ToString() + "." + 
				tCameraInfo.IP_SubnetMask[2].ToString() + "." + 
				tCameraInfo.IP_SubnetMask[3].ToString() + "\r\n";
			label_info.Text += "IP Gateway: " + tCameraInfo.IP_Gateway[0].ToString() + "." +
				tCameraInfo.IP_Gateway[1].ToString() + "." + 
				tCameraInfo.IP_Gateway[2].ToString() + "." + 
				tCameraInfo.IP_Gateway[3].ToString() + "\r\n";
			label_info.Text += "Payload size: " + tCameraInfo.payloadsize.ToString() + "\r\n";
			label_info.Text += "MTU (maximum transmission unit): " + tCameraInfo.mtu.ToString() + "\r\n";
			label_info.Text += "\r\n";
			label_info.Text += "FireWire specific:\r\n";
			label_info.Text += "------------------------------------------------\r\n";
			// The GigE and FireWire sections are written whatever the camera's port or type, so
			// values that do not apply still appear.
			label_info.Text += "Logical Host Nr: " + tCameraInfo.hostnr.ToString() + "\r\n";

			return true;
		}
	}
}
