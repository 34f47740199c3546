using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer
{
	/// <summary>
	/// The Info dialog ("? > Info"): program name and version.
	/// </summary>
	public class bgapiInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label_name;
		private System.Windows.Forms.Label label_version;
		private System.Windows.Forms.Button button_ok;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public bgapiInfo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The version is the one of the program's assembly.
			this.label_version.Text = "Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label_name = new System.Windows.Forms.Label();
			this.label_version = new System.Windows.Forms.Label();
			this.button_ok = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label_name
			// 
			this.label_name.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.label_name.Location = new System.Drawing.Point(16, 16);
			this.label_name.Name = "label_name";
			this.label_name.Size = new System.Drawing.Size(248, 24);
			this.label_name.TabIndex = 0;
			this.label_name.Text = "CLConfigTool";
			// 
			// label_version
			// 
			this.label_version.Location = new System.Drawing.Point(16, 48);
			this.label_version.Name = "label_version";
			this.label_version.Size = new System.Drawing.Size(248, 20);
			this.label_version.TabIndex = 1;
			this.label_version.Text = "Version";
			// 
			// button_ok
			// 
			this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_ok.Location = new System.Drawing.Point(189, 80);
			this.button_ok.Name = "button_ok";
			this.button_ok.Size = new System.Drawing.Size(75, 23);
			this.button_ok.TabIndex = 2;
			this.button_ok.Text = "OK";
			// 
			// bgapiInfo
			// 
			this.AcceptButton = this.button_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.button_ok;
			this.ClientSize = new System.Drawing.Size(280, 115);
			this.Controls.Add(this.button_ok);
			this.Controls.Add(this.label_version);
			this.Controls.Add(this.label_name);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "bgapiInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Info";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
