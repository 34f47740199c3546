namespace bgapiViewer.Extended_API_controls 
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    public class FactorySettingsControl : PropStateControl
    {
		private System.Windows.Forms.Button button1;

		private BGAPI.Camera mCamera;
		private System.ComponentModel.Container components = null;

		private BGAPI.BGAPI_FeatureState FactorySettingsState = new BGAPI.BGAPI_FeatureState();

        public FactorySettingsControl(BGAPI.Camera camera)
        {
            InitializeComponent();

			mCamera = camera;
			if (!RefreshFactorySettingsControls())
			{
				this.Enabled = false;
			}
			else
			{
				if (!FactorySettingsState.bIsAvail || FactorySettingsState.bIsLock)
				{
					this.Enabled = false;
				}
				else
				{
				}
			}
        }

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
        // NOTE: The following procedure is required by the Windows Form Designer.
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.SystemColors.Window;
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button1.Location = new System.Drawing.Point(0, 0);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "Do It";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// FactorySettingsControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.button1);
			this.Name = "FactorySettingsControl";
			this.Size = new System.Drawing.Size(75, 24);
			this.ResumeLayout(false);

        }
        
		public bool RefreshFactorySettingsControls()
		{
			if (mCamera.getFactorySettings(ref FactorySettingsState) != (int)BGAPI.BGAPI_RetCode.SUCCESS) 
				return false;
			return true;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			int result = 0;
			if ((result = mCamera.doFactorySettings()) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
			{
				RefreshFactorySettingsControls();
			}
			else System.Windows.Forms.MessageBox.Show("Function doFactorySettings retunred with error " + result.ToString(), "Error - Extended API PacketSize", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
		}


    }
}
