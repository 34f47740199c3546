/*
 * Windows Forms user control that shows a camera's persistent IP settings and DHCP flag and writes
 * changes back through the BGAPI camera object. Each address (IP, subnet mask, gateway) is edited
 * as four byte-sized text boxes. RefreshIPConfigurationControls reads both settings into the
 * shared tEnable, tIp, tSubnet, tGateway and tEnableDHCP fields and copies them into the controls.
 * button_set_Click parses the boxes back into those same arrays before writing them. Every button
 * handler re-reads the device after a successful call, and the per-box TextChanged handlers limit
 * each entry to a value from 0 to 255.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    public class IPConfiguration : bgapiViewer.Extended_API_controls.PropStateControl
    {
        private System.Windows.Forms.GroupBox groupBox_forceip;
        /// <summary>
        /// The four boxes of each address hold one octet each: suffix 0 is the leftmost box (x =
        /// 80) and suffix 3 the rightmost (x = 152), matching array indexes 0 to 3.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_subnet3;
        private System.Windows.Forms.TextBox textBox_subnet2;
        private System.Windows.Forms.TextBox textBox_subnet1;
        private System.Windows.Forms.TextBox textBox_ip3;
        private System.Windows.Forms.TextBox textBox_ip2;
        private System.Windows.Forms.TextBox textBox_ip1;
        private System.Windows.Forms.TextBox textBox_subnet0;
        private System.Windows.Forms.TextBox textBox_ip0;
        private System.Windows.Forms.Button button_set;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBox_enable;
        private System.Windows.Forms.TextBox textBox_gateway3;
        private System.Windows.Forms.TextBox textBox_gateway2;
        private System.Windows.Forms.TextBox textBox_gateway1;
        private System.Windows.Forms.TextBox textBox_gateway0;
        /// <summary>
        /// Camera handle passed to the constructor; every read, write and reboot goes through it,
        /// and Dispose does not release it.
        /// </summary>
        private BGAPI.Camera mCamera;
        /// <summary>
        /// The "Apply IP Configuration" button, which asks the camera to reboot; the constructor
        /// disables it when the reboot feature reports failure, not implemented or not available.
        /// </summary>
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBox_dhcp;
        private System.Windows.Forms.Button button_dhcp;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// True only while RefreshIPConfigurationControls is writing values into the controls;
        /// button_set_Click ignores clicks while it is set, but the TextChanged handlers do not
        /// check it.
        /// </summary>
        private bool m_DisableRefresh = false;
        /// <summary>
        /// Filled by getGVSPersistentIP; the constructor disables the whole control when it reports
        /// the feature unavailable or locked.
        /// </summary>
        private BGAPI.BGAPI_FeatureState IPState = new BGAPI_FeatureState();
        private BGAPI.BGAPIX_TypeBOOL tEnable = new BGAPIX_TypeBOOL();
        /// <summary>
        /// These arrays are both the buffers the camera read fills and the buffers sent back on
        /// Set, so edits and device values share storage; the code indexes 0 to 3, so each needs at
        /// least four elements.
        /// </summary>
        private BGAPI.BGAPIX_TypeArrayBYTE tIp = new BGAPIX_TypeArrayBYTE();
        private BGAPI.BGAPIX_TypeArrayBYTE tSubnet = new BGAPIX_TypeArrayBYTE();
        private BGAPI.BGAPIX_TypeArrayBYTE tGateway = new BGAPIX_TypeArrayBYTE();
        /// <summary>
        /// Filled together with tEnableDHCP by getGVSDHCP; only tEnableDHCP.bcur is copied to
        /// checkBox_dhcp.
        /// </summary>
        private BGAPI.BGAPI_FeatureState DHCPState = new BGAPI_FeatureState();
        private BGAPI.BGAPIX_TypeBOOL tEnableDHCP = new BGAPIX_TypeBOOL();

        public IPConfiguration(BGAPI.Camera camera)
        {
            // Must run before the refresh below, which writes into the text boxes and check boxes
            // it creates.
            InitializeComponent();

            this.mCamera = camera;
            
            // If either camera read fails the whole control is disabled and the availability
            // checks and reboot probe are skipped.
            if(this.RefreshIPConfigurationControls() == false)
            {
                this.Enabled = false;
                return;
            }

            // Only the persistent IP state is checked here; the DHCP state read alongside it has
            // no effect on enabling.
            if(    this.IPState.bIsAvail == false
                || this.IPState.bIsLock == true)
            {
                this.Enabled = false;
                return;
            }
            
            // This probe only decides whether the reboot button stays usable; the Set buttons are
            // unaffected by its outcome.
            BGAPI.BGAPI_FeatureState bgfsReboot = new BGAPI_FeatureState();
            int retVal = mCamera.getReboot(ref bgfsReboot);
            if(retVal != (int)BGAPI_RetCode.SUCCESS || bgfsReboot.bIsImpl == false || bgfsReboot.bIsAvail == false)
                this.button1.Enabled = false; 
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
            this.groupBox_forceip = new System.Windows.Forms.GroupBox();
            this.checkBox_enable = new System.Windows.Forms.CheckBox();
            this.textBox_gateway3 = new System.Windows.Forms.TextBox();
            this.textBox_gateway2 = new System.Windows.Forms.TextBox();
            this.textBox_gateway1 = new System.Windows.Forms.TextBox();
            this.textBox_subnet3 = new System.Windows.Forms.TextBox();
            this.textBox_subnet2 = new System.Windows.Forms.TextBox();
            this.textBox_subnet1 = new System.Windows.Forms.TextBox();
            this.textBox_ip3 = new System.Windows.Forms.TextBox();
            this.textBox_ip2 = new System.Windows.Forms.TextBox();
            this.textBox_ip1 = new System.Windows.Forms.TextBox();
            this.textBox_gateway0 = new System.Windows.Forms.TextBox();
            this.textBox_subnet0 = new System.Windows.Forms.TextBox();
            this.textBox_ip0 = new System.Windows.Forms.TextBox();
            this.button_set = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.button_dhcp = new System.Windows.Forms.Button();
            this.checkBox_dhcp = new System.Windows.Forms.CheckBox();
            this.groupBox_forceip.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_forceip
            // 
            this.groupBox_forceip.Controls.Add(this.checkBox_enable);
            this.groupBox_forceip.Controls.Add(this.textBox_gateway3);
            this.groupBox_forceip.Controls.Add(this.textBox_gateway2);
            this.groupBox_forceip.Controls.Add(this.textBox_gateway1);
            this.groupBox_forceip.Controls.Add(this.textBox_subnet3);
            this.groupBox_forceip.Controls.Add(this.textBox_subnet2);
            this.groupBox_forceip.Controls.Add(this.textBox_subnet1);
            this.groupBox_forceip.Controls.Add(this.textBox_ip3);
            this.groupBox_forceip.Controls.Add(this.textBox_ip2);
            this.groupBox_forceip.Controls.Add(this.textBox_ip1);
            this.groupBox_forceip.Controls.Add(this.textBox_gateway0);
            this.groupBox_forceip.Controls.Add(this.textBox_subnet0);
            this.groupBox_forceip.Controls.Add(this.textBox_ip0);
            this.groupBox_forceip.Controls.Add(this.button_set);
            this.groupBox_forceip.Controls.Add(this.label3);
            this.groupBox_forceip.Controls.Add(this.label2);
            this.groupBox_forceip.Controls.Add(this.label4);
            this.groupBox_forceip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox_forceip.Location = new System.Drawing.Point(0, 0);
            this.groupBox_forceip.Name = "groupBox_forceip";
            this.groupBox_forceip.Size = new System.Drawing.Size(184, 152);
            this.groupBox_forceip.TabIndex = 17;
            this.groupBox_forceip.TabStop = false;
            this.groupBox_forceip.Text = "Persistent IP Configuration";
            // 
            // checkBox_enable
            // 
            this.checkBox_enable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox_enable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox_enable.Location = new System.Drawing.Point(8, 16);
            this.checkBox_enable.Name = "checkBox_enable";
            this.checkBox_enable.Size = new System.Drawing.Size(104, 24);
            this.checkBox_enable.TabIndex = 16;
            this.checkBox_enable.Text = "Enabled";
            // 
            // textBox_gateway3
            // 
            this.textBox_gateway3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_gateway3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_gateway3.Location = new System.Drawing.Point(152, 88);
            this.textBox_gateway3.Name = "textBox_gateway3";
            this.textBox_gateway3.Size = new System.Drawing.Size(24, 20);
            this.textBox_gateway3.TabIndex = 15;
            this.textBox_gateway3.Text = "0";
            this.textBox_gateway3.TextChanged += new System.EventHandler(this.textBox_gateway3_TextChanged);
            // 
            // textBox_gateway2
            // 
            this.textBox_gateway2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_gateway2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_gateway2.Location = new System.Drawing.Point(128, 88);
            this.textBox_gateway2.Name = "textBox_gateway2";
            this.textBox_gateway2.Size = new System.Drawing.Size(24, 20);
            this.textBox_gateway2.TabIndex = 14;
            this.textBox_gateway2.Text = "0";
            this.textBox_gateway2.TextChanged += new System.EventHandler(this.textBox_gateway2_TextChanged);
            // 
            // textBox_gateway1
            // 
            this.textBox_gateway1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_gateway1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_gateway1.Location = new System.Drawing.Point(104, 88);
            this.textBox_gateway1.Name = "textBox_gateway1";
            this.textBox_gateway1.Size = new System.Drawing.Size(24, 20);
            this.textBox_gateway1.TabIndex = 13;
            this.textBox_gateway1.Text = "0";
            this.textBox_gateway1.TextChanged += new System.EventHandler(this.textBox_gateway1_TextChanged);
            // 
            // textBox_subnet3
            // 
            this.textBox_subnet3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_subnet3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_subnet3.Location = new System.Drawing.Point(152, 64);
            this.textBox_subnet3.Name = "textBox_subnet3";
            this.textBox_subnet3.Size = new System.Drawing.Size(24, 20);
            this.textBox_subnet3.TabIndex = 11;
            this.textBox_subnet3.Text = "0";
            this.textBox_subnet3.TextChanged += new System.EventHandler(this.textBox_subnet3_TextChanged);
            // 
            // textBox_subnet2
            // 
            this.textBox_subnet2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_subnet2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_subnet2.Location = new System.Drawing.Point(128, 64);
            this.textBox_subnet2.Name = "textBox_subnet2";
            this.textBox_subnet2.Size = new System.Drawing.Size(24, 20);
            this.textBox_subnet2.TabIndex = 10;
            this.textBox_subnet2.Text = "0";
            this.textBox_subnet2.TextChanged += new System.EventHandler(this.textBox_subnet2_TextChanged);
            // 
            // textBox_subnet1
            // 
            this.textBox_subnet1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_subnet1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_subnet1.Location = new System.Drawing.Point(104, 64);
            this.textBox_subnet1.Name = "textBox_subnet1";
            this.textBox_subnet1.Size = new System.Drawing.Size(24, 20);
            this.textBox_subnet1.TabIndex = 9;
            this.textBox_subnet1.Text = "0";
            this.textBox_subnet1.TextChanged += new System.EventHandler(this.textBox_subnet1_TextChanged);
            // 
            // textBox_ip3
            // 
            this.textBox_ip3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_ip3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_ip3.Location = new System.Drawing.Point(152, 40);
            this.textBox_ip3.Name = "textBox_ip3";
            this.textBox_ip3.Size = new System.Drawing.Size(24, 20);
            this.textBox_ip3.TabIndex = 7;
            this.textBox_ip3.Text = "0";
            this.textBox_ip3.TextChanged += new System.EventHandler(this.textBox_ip3_TextChanged);
            // 
            // textBox_ip2
            // 
            this.textBox_ip2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_ip2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_ip2.Location = new System.Drawing.Point(128, 40);
            this.textBox_ip2.Name = "textBox_ip2";
            this.textBox_ip2.Size = new System.Drawing.Size(24, 20);
            this.textBox_ip2.TabIndex = 6;
            this.textBox_ip2.Text = "0";
            this.textBox_ip2.TextChanged += new System.EventHandler(this.textBox_ip2_TextChanged);
            // 
            // textBox_ip1
            // 
            this.textBox_ip1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_ip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_ip1.Location = new System.Drawing.Point(104, 40);
            this.textBox_ip1.Name = "textBox_ip1";
            this.textBox_ip1.Size = new System.Drawing.Size(24, 20);
            this.textBox_ip1.TabIndex = 5;
            this.textBox_ip1.Text = "0";
            this.textBox_ip1.TextChanged += new System.EventHandler(this.textBox_ip1_TextChanged);
            // 
            // textBox_gateway0
            // 
            this.textBox_gateway0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_gateway0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_gateway0.Location = new System.Drawing.Point(80, 88);
            this.textBox_gateway0.Name = "textBox_gateway0";
            this.textBox_gateway0.Size = new System.Drawing.Size(24, 20);
            this.textBox_gateway0.TabIndex = 12;
            this.textBox_gateway0.Text = "0";
            this.textBox_gateway0.TextChanged += new System.EventHandler(this.textBox_gateway0_TextChanged);
            // 
            // textBox_subnet0
            // 
            this.textBox_subnet0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_subnet0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_subnet0.Location = new System.Drawing.Point(80, 64);
            this.textBox_subnet0.Name = "textBox_subnet0";
            this.textBox_subnet0.Size = new System.Drawing.Size(24, 20);
            this.textBox_subnet0.TabIndex = 8;
            this.textBox_subnet0.Text = "0";
            this.textBox_subnet0.TextChanged += new System.EventHandler(this.textBox_subnet0_TextChanged);
            // 
            // textBox_ip0
            // 
            this.textBox_ip0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_ip0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_ip0.Location = new System.Drawing.Point(80, 40);
            this.textBox_ip0.Name = "textBox_ip0";
            this.textBox_ip0.Size = new System.Drawing.Size(24, 20);
            this.textBox_ip0.TabIndex = 4;
            this.textBox_ip0.Text = "0";
            this.textBox_ip0.TextChanged += new System.EventHandler(this.textBox_ip0_TextChanged);
            // 
            // button_set
            // 
            this.button_set.BackColor = System.Drawing.SystemColors.Window;
            this.button_set.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_set.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_set.Location = new System.Drawing.Point(8, 120);
            this.button_set.Name = "button_set";
            this.button_set.Size = new System.Drawing.Size(168, 23);
            this.button_set.TabIndex = 4;
            this.button_set.Text = "Set";
            this.button_set.UseVisualStyleBackColor = false;
            this.button_set.Click += new System.EventHandler(this.button_set_Click);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(8, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "Gateway";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Subnet Mask";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(8, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 16);
            this.label4.TabIndex = 1;
            this.label4.Text = "IP Adresse";
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.Window;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Location = new System.Drawing.Point(0, 240);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(184, 32);
            this.button1.TabIndex = 18;
            this.button1.Text = "Apply IP Configuration";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.button_dhcp);
            this.groupBox1.Controls.Add(this.checkBox_dhcp);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(0, 152);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(184, 80);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "DHCP Configuration";
            // 
            // button_dhcp
            // 
            this.button_dhcp.BackColor = System.Drawing.SystemColors.Window;
            this.button_dhcp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_dhcp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_dhcp.Location = new System.Drawing.Point(8, 48);
            this.button_dhcp.Name = "button_dhcp";
            this.button_dhcp.Size = new System.Drawing.Size(168, 23);
            this.button_dhcp.TabIndex = 18;
            this.button_dhcp.Text = "Set";
            this.button_dhcp.UseVisualStyleBackColor = false;
            this.button_dhcp.Click += new System.EventHandler(this.button_dhcp_Click);
            // 
            // checkBox_dhcp
            // 
            this.checkBox_dhcp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox_dhcp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox_dhcp.Location = new System.Drawing.Point(8, 16);
            this.checkBox_dhcp.Name = "checkBox_dhcp";
            this.checkBox_dhcp.Size = new System.Drawing.Size(104, 24);
            this.checkBox_dhcp.TabIndex = 17;
            this.checkBox_dhcp.Text = "Enabled";
            // 
            // IPConfiguration
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox_forceip);
            this.Name = "IPConfiguration";
            this.Size = new System.Drawing.Size(184, 396);
            this.groupBox_forceip.ResumeLayout(false);
            this.groupBox_forceip.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Returns false on the first failing read and changes no control in that case; the
        /// persistent IP read comes first, so a failure there means DHCP is not queried at all.
        /// </summary>
        private bool RefreshIPConfigurationControls()
        {
            if(this.mCamera.getGVSPersistentIP(ref IPState, ref tEnable, ref tIp, ref tSubnet, ref tGateway) != (int)BGAPI_RetCode.SUCCESS) return false;
            if(this.mCamera.getGVSDHCP(ref DHCPState, ref tEnableDHCP) != (int)BGAPI_RetCode.SUCCESS) return false;

            // Each Text assignment below fires that box's TextChanged handler; camera bytes are 0
            // to 255, so they pass the clamping unchanged, but a three-digit IP octet such as 192
            // also triggers the focus hop in the IP handlers.
            this.m_DisableRefresh = true;
            checkBox_enable.Checked = tEnable.bcur;
            checkBox_dhcp.Checked = tEnableDHCP.bcur;

            textBox_ip0.Text = tIp.array[0].ToString();
            textBox_ip1.Text = tIp.array[1].ToString();
            textBox_ip2.Text = tIp.array[2].ToString();
            textBox_ip3.Text = tIp.array[3].ToString();

            textBox_subnet0.Text = tSubnet.array[0].ToString();
            textBox_subnet1.Text = tSubnet.array[1].ToString();
            textBox_subnet2.Text = tSubnet.array[2].ToString();
            textBox_subnet3.Text = tSubnet.array[3].ToString();

            textBox_gateway0.Text = tGateway.array[0].ToString();
            textBox_gateway1.Text = tGateway.array[1].ToString();
            textBox_gateway2.Text = tGateway.array[2].ToString();
            textBox_gateway3.Text = tGateway.array[3].ToString();

            this.m_DisableRefresh = false;
            return true;
        }

        /// <summary>
        /// Does nothing while a refresh is writing the controls.
        /// </summary>
        private void button_set_Click(object sender, System.EventArgs e)
        {
            if(this.m_DisableRefresh == false)
            {
                byte temp = 0;

                // Any box that Convert.ToByte rejects (empty, letters, or above 255) is sent as 0;
                // for example an empty ip2 box yields 0 in tIp.array[2].
                try{temp = Convert.ToByte(this.textBox_ip0.Text);}catch{temp = 0;}
                tIp.array[0] = temp;
                try{temp = Convert.ToByte(this.textBox_ip1.Text);}catch{temp = 0;}
                tIp.array[1] = temp;
                try{temp = Convert.ToByte(this.textBox_ip2.Text);}catch{temp = 0;}
                tIp.array[2] = temp;
                try{temp = Convert.ToByte(this.textBox_ip3.Text);}catch{temp = 0;}
                tIp.array[3] = temp;

                try { temp = Convert.ToByte(this.textBox_subnet0.Text); } catch { temp = 0; }
                tSubnet.array[0] = temp;
                try { temp = Convert.ToByte(this.textBox_subnet1.Text); } catch { temp = 0; }
                tSubnet.array[1] = temp;
                try { temp = Convert.ToByte(this.textBox_subnet2.Text); } catch { temp = 0; }
                tSubnet.array[2] = temp;
                try { temp = Convert.ToByte(this.textBox_subnet3.Text); } catch { temp = 0; }
                tSubnet.array[3] = temp;

                try { temp = Convert.ToByte(this.textBox_gateway0.Text); } catch { temp = 0; }
                tGateway.array[0] = temp;
                try { temp = Convert.ToByte(this.textBox_gateway1.Text); } catch { temp = 0; }
                tGateway.array[1] = temp;
                try { temp = Convert.ToByte(this.textBox_gateway2.Text); } catch { temp = 0; }
                tGateway.array[2] = temp;
                try { temp = Convert.ToByte(this.textBox_gateway3.Text); } catch { temp = 0; }
                tGateway.array[3] = temp;

                // tIp.length is passed as the length for all three arrays. On success the controls
                // are re-read so they show what the camera stored; on failure the edited values
                // stay in the boxes and in the arrays.
                if(this.mCamera.setGVSPersistentIP(checkBox_enable.Checked, tIp.array, tSubnet.array, tGateway.array, tIp.length) == (int)BGAPI_RetCode.SUCCESS)
                {
                    RefreshIPConfigurationControls();
                }
            }
        }

        /// <summary>
        /// Asks the camera to reboot and, if the call succeeds, re-reads the settings into the
        /// controls.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            
            if(this.mCamera.doReboot() == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshIPConfigurationControls();
        	}
        }

        private void button_dhcp_Click(object sender, System.EventArgs e)
        {
            // Sends only the DHCP check box state; the persistent IP boxes are not read or written
            // here.
            if(this.mCamera.setGVSDHCP(this.checkBox_dhcp.Checked) == (int)BGAPI_RetCode.SUCCESS)
            {
                this.RefreshIPConfigurationControls();
            }
        }

        /// <summary>
        /// Keeps textBox_ip0 to at most three characters forming a byte value and moves focus on
        /// once the octet is complete.
        /// </summary>
        private void textBox_ip0_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_ip0.Text;
            byte ip=0;
            // Writing the shortened text back raises this handler again, which then runs with the
            // three-character text.
            if (s1.Length > 3)
            {
                s1 = s1.Substring(0, 3);
                this.textBox_ip0.Text = s1;
            }

            try
            {
                // The parsed value itself is unused; the call only classifies the text as valid,
                // too large, or unparsable.
                ip = System.Convert.ToByte(s1);
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                // A numeric value above 255, for example "300", is replaced by "255".
                ip = 255;
                s1 = ip.ToString();
                this.textBox_ip0.Text = s1;
            }
            catch
            {
                // Any other parse failure, such as letters or an empty box, clears the box.
                s1 = "";
                this.textBox_ip0.Text = s1;
            }

            // Three characters mean a full octet, so focus moves to the next box; "300" becomes
            // "255" and also hops.
            if (s1.Length == 3)
                this.textBox_ip1.Focus();
        }

        /// <summary>
        /// Same rules as textBox_ip0_TextChanged; a complete octet moves focus to textBox_ip2.
        /// </summary>
        private void textBox_ip1_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_ip1.Text;
            byte ip=0;
            if (s1.Length > 3)
            {
                s1 = s1.Substring(0, 3);
                this.textBox_ip1.Text = s1;
            }

            try
            {
                ip = System.Convert.ToByte(s1);
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
                this.textBox_ip1.Text = s1;
            }
            catch
            {
                s1 = "";
                this.textBox_ip1.Text = s1;
            }

            if (s1.Length == 3)
                this.textBox_ip2.Focus();
        }

        /// <summary>
        /// Same rules as textBox_ip0_TextChanged; a complete octet moves focus to textBox_ip3.
        /// </summary>
        private void textBox_ip2_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_ip2.Text;
            byte ip=0;
            if (s1.Length > 3)
            {
                s1 = s1.Substring(0, 3);
                this.textBox_ip2.Text = s1;
            }

            try
            {
                ip = System.Convert.ToByte(s1);
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
                this.textBox_ip2.Text = s1;
            }
            catch
            {
                s1 = "";
                this.textBox_ip2.Text = s1;
            }

            if (s1.Length == 3)
                this.textBox_ip3.Focus();
        }

        /// <summary>
        /// Same rules as textBox_ip0_TextChanged; the last octet moves focus to the Set button
        /// instead of another box.
        /// </summary>
        private void textBox_ip3_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_ip3.Text;
            byte ip=0;
            if (s1.Length > 3)
            {
                s1 = s1.Substring(0, 3);
                this.textBox_ip3.Text = s1;
            }

            try
            {
                ip = System.Convert.ToByte(s1);
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
                this.textBox_ip3.Text = s1;
            }
            catch
            {
                s1 = "";
                this.textBox_ip3.Text = s1;
            }

            if (s1.Length == 3)
                this.button_set.Focus();
        }

        /// <summary>
        /// Unlike the IP handlers, this one rewrites the box with the parsed value's canonical form
        /// and never moves focus; for example "007" becomes "7" and "999" becomes "255".
        /// </summary>
        private void textBox_subnet0_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_subnet0.Text;
            if (s1.Length > 3)
                s1 = s1.Substring(0, 3);
            byte ip=0;
            try
            {
                ip = System.Convert.ToByte(s1);
                // Re-formatting drops leading zeros, so the text written back can differ from what
                // was typed.
                s1 = ip.ToString();
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
            }
            catch
            {
                s1 = "";
            }
            // Text is assigned on every pass, and a changed value raises this handler again with
            // the already normalized text.
            this.textBox_subnet0.Text = s1;
        }

        /// <summary>
        /// Same normalization as textBox_subnet0_TextChanged, applied to the second subnet octet.
        /// </summary>
        private void textBox_subnet1_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_subnet1.Text;
            if (s1.Length > 3)
                s1 = s1.Substring(0, 3);
            byte ip=0;
            try
            {
                ip = System.Convert.ToByte(s1);
                s1 = ip.ToString();
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
            }
            catch
            {
                s1 = "";
            }
            this.textBox_subnet1.Text = s1;
        }

        /// <summary>
        /// Same normalization as textBox_subnet0_TextChanged, applied to the third subnet octet.
        /// </summary>
        private void textBox_subnet2_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_subnet2.Text;
            if (s1.Length > 3)
                s1 = s1.Substring(0, 3);
            byte ip=0;
            try
            {
                ip = System.Convert.ToByte(s1);
                s1 = ip.ToString();
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
            }
            catch
            {
                s1 = "";
            }
            this.textBox_subnet2.Text = s1;
        }

        /// <summary>
        /// Same normalization as textBox_subnet0_TextChanged, applied to the last subnet octet.
        /// </summary>
        private void textBox_subnet3_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_subnet3.Text;
            if (s1.Length > 3)
                s1 = s1.Substring(0, 3);
            byte ip=0;
            try
            {
                ip = System.Convert.ToByte(s1);
                s1 = ip.ToString();
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
            }
            catch
            {
                s1 = "";
            }
            this.textBox_subnet3.Text = s1;
        }

        /// <summary>
        /// Gateway boxes use the subnet rules: truncate to three characters, clamp values above 255
        /// to 255, clear unparsable text, and always write the result back.
        /// </summary>
        private void textBox_gateway0_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_gateway0.Text;
            if (s1.Length > 3)
                s1 = s1.Substring(0, 3);
            byte ip=0;
            try
            {
                ip = System.Convert.ToByte(s1);
                s1 = ip.ToString();
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
            }
            catch
            {
                s1 = "";
            }
            this.textBox_gateway0.Text = s1;
        }

        /// <summary>
        /// Same normalization as textBox_gateway0_TextChanged, applied to the second gateway octet.
        /// </summary>
        private void textBox_gateway1_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_gateway1.Text;
            if (s1.Length > 3)
                s1 = s1.Substring(0, 3);
            byte ip=0;
            try
            {
                ip = System.Convert.ToByte(s1);
                s1 = ip.ToString();
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
            }
            catch
            {
                s1 = "";
            }
            this.textBox_gateway1.Text = s1;
        }

        /// <summary>
        /// Same normalization as textBox_gateway0_TextChanged, applied to the third gateway octet.
        /// </summary>
        private void textBox_gateway2_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_gateway2.Text;
            if (s1.Length > 3)
                s1 = s1.Substring(0, 3);
            byte ip=0;
            try
            {
                ip = System.Convert.ToByte(s1);
                s1 = ip.ToString();
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
            }
            catch
            {
                s1 = "";
            }
            this.textBox_gateway2.Text = s1;
        }

        /// <summary>
        /// Same normalization as textBox_gateway0_TextChanged, applied to the last gateway octet.
        /// </summary>
        private void textBox_gateway3_TextChanged(object sender, System.EventArgs e)
        {
            String s1 = this.textBox_gateway3.Text;
            if (s1.Length > 3)
                s1 = s1.Substring(0, 3);
            byte ip=0;
            try
            {
                ip = System.Convert.ToByte(s1);
                s1 = ip.ToString();
            }
            catch (System.OverflowException ee)
            {
                ee.ToString();
                ip = 255;
                s1 = ip.ToString();
            }
            catch
            {
                s1 = "";
            }
            this.textBox_gateway3.Text = s1;
        }
    }
}
