using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer
{
	/// <summary>
	/// The "Cameras" page of the options dialog: what happens when a camera is opened.
	/// </summary>
	public class BGAPICameraOptionPanel : System.Windows.Forms.TabPage
	{
		private System.Windows.Forms.CheckBox checkBox_startacquisition;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BGAPICameraOptionPanel()
		{
			InitializeComponent();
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
			this.checkBox_startacquisition = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// checkBox_startacquisition
			// 
			this.checkBox_startacquisition.Location = new System.Drawing.Point(8, 16);
			this.checkBox_startacquisition.Name = "checkBox_startacquisition";
			this.checkBox_startacquisition.Size = new System.Drawing.Size(320, 24);
			this.checkBox_startacquisition.TabIndex = 0;
			this.checkBox_startacquisition.Text = "Start image acquisition after init";
			// 
			// BGAPICameraOptionPanel
			// 
			this.Controls.Add(this.checkBox_startacquisition);
			this.Name = "BGAPICameraOptionPanel";
			this.Size = new System.Drawing.Size(528, 488);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Read by CameraForm when a camera opens: start image acquisition right away.
		/// </summary>
		public bool StartImgAquisitionAfterInit
		{
			get { return checkBox_startacquisition.Checked; }
		}

		/// <summary>
		/// Called when the page is added to the dialog. The option lives in the check box and
		/// depends on no system or camera, so there is nothing to refresh.
		/// </summary>
		public void InitControl()
		{
		}
	}
}
