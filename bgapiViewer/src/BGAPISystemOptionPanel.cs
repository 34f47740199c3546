using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer
{
	/// <summary>
	/// The "System" page of the options dialog: lists the systems found by the last scan.
	/// </summary>
	public class BGAPISystemOptionPanel : System.Windows.Forms.TabPage
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox listBox_systems;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BGAPISystemOptionPanel()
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
			this.label1 = new System.Windows.Forms.Label();
			this.listBox_systems = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 18);
			this.label1.TabIndex = 0;
			this.label1.Text = "Systems";
			// 
			// listBox_systems
			// 
			this.listBox_systems.Location = new System.Drawing.Point(8, 40);
			this.listBox_systems.Name = "listBox_systems";
			this.listBox_systems.Size = new System.Drawing.Size(512, 160);
			this.listBox_systems.TabIndex = 1;
			// 
			// BGAPISystemOptionPanel
			// 
			this.Controls.Add(this.listBox_systems);
			this.Controls.Add(this.label1);
			this.Name = "BGAPISystemOptionPanel";
			this.Size = new System.Drawing.Size(528, 488);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Fills the list with the systems of the dialog's SystemTreeNodeList. The page must already
		/// be on the dialog's tab control (this.Parent.Parent is the BGAPIOptionen).
		/// </summary>
		public void InitControl()
		{
			listBox_systems.BeginUpdate();
			listBox_systems.Items.Clear();
			foreach (SystemTreeNode node in ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList)
			{
				listBox_systems.Items.Add(node.Text);
			}
			listBox_systems.EndUpdate();
		}

		/// <summary>
		/// Enables or disables the controls of this page.
		/// </summary>
		public void EnableControls(bool bEnable)
		{
			foreach (Control c in this.Controls)
			{
				c.Enabled = bEnable;
			}
		}
	}
}
