using BGAPI;
namespace bgapiViewer
{
    partial class TransformationControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Collections.ArrayList supportedpixformat = new System.Collections.ArrayList();
        private System.Collections.ArrayList supportedpixformatstr = new System.Collections.ArrayList();

        private object[] pixelformatsstr = { 
			                                            "Pixtype.MONO8",
                                                        "Pixtype.MONO8_SIGNED",
                                                        "Pixtype.MONO10",
                                                        "Pixtype.MONO10_PACKED",
                                                        "Pixtype.MONO12",
                                                        "Pixtype.MONO12_PACKED",
                                                        "Pixtype.MONO16",
                                                        "Pixtype.BAYGR8",
                                                        "Pixtype.BAYRG8",
                                                        "Pixtype.BAYGB8",
                                                        "Pixtype.BAYBG8",
                                                        "Pixtype.BAYGR10",
                                                        "Pixtype.BAYRG10",
                                                        "Pixtype.BAYGB10",
                                                        "Pixtype.BAYBG10",
                                                        "Pixtype.BAYGR12",
                                                        "Pixtype.BAYRG12",
                                                        "Pixtype.BAYGB12",
                                                        "Pixtype.BAYBG12",
                                                        "Pixtype.RGB8_PACKED",
                                                        "Pixtype.BGR8_PACKED",
                                                        "Pixtype.RGBA8_PACKED",
                                                        "Pixtype.BGRA8_PACKED",
                                                        "Pixtype.RGB10_PACKED",
                                                        "Pixtype.BGR10_PACKED",
                                                        "Pixtype.RGB12_PACKED",
                                                        "Pixtype.BGR12_PACKED",
                                                        "Pixtype.RGB10V1_PACKED",
                                                        "Pixtype.RGB10V2_PACKED",
                                                        "Pixtype.YUV411_PACKED",
                                                        "Pixtype.YUV422_PACKED",
                                                        "Pixtype.YUV444_PACKED",
                                                        "Pixtype.RGB8_PLANAR",
                                                        "Pixtype.RGB10_PLANAR",
                                                        "Pixtype.RGB12_PLANAR",
                                                        "Pixtype.RGB16_PLANAR",
                                                        "Pixtype.MONO8_LUT",
                                                        "Pixtype.MONO10_LUT",
                                                        "Pixtype.MONO12_LUT",
                                                        "Pixtype.MONO16_LUT"
			                                        };

        private object[] pixelformats = {   0x01080001,
                                            0x01080002,
                                            0x01100003,
                                            0x010C0004,
                                            0x01100005,
                                            0x010C0006,
                                            0x01100007,
                                            0x01080008,
                                            0x01080009,
                                            0x0108000A,
                                            0x0108000B,
                                            0x0110000C,
                                            0x0110000D,
                                            0x0110000E,
                                            0x0110000F,
                                            0x01100010,
                                            0x01100011,
                                            0x01100012,
                                            0x01100013,
                                            0x02180014,
                                            0x02180015,
                                            0x02200016,
                                            0x02200017,
                                            0x02300018,
                                            0x02300019,
                                            0x0230001A,
                                            0x0230001B,
                                            0x0220001C,
                                            0x0220001D,
                                            0x020C001E,
                                            0x0210001F,
                                            0x02180020,
                                            0x02180021,
                                            0x02300022,
                                            0x02300023,
                                            0x02300024,
                                            unchecked((int)0x81080001),
                                            unchecked((int)0x81100003),
                                            unchecked((int)0x81100005),
                                            unchecked((int)0x81100007)
                                         };


        /// <summary>
        ///constructor
        /// </summary>      
        public TransformationControl(int sourcepixelformat)
        {
            InitializeComponent();

            // test if optional transformation is supported
            //
            BGAPI_FeatureState state = new BGAPI_FeatureState();
            BGAPIX_TypeListINT supportedlist = new BGAPIX_TypeListINT();

            BGAPI.Image img = new BGAPI.Image();
            BGAPI.EntryPoint.createImage( ref img );
            img.getDestinationPixelFormat( sourcepixelformat, ref state, ref supportedlist );
            for ( int i = 0; i < supportedlist.length; i++ )
                for ( int j = 0; j < pixelformats.Length; j++ )
                {
                    if ( supportedlist.array[ i ] == (int)pixelformats[ j ] )
                    {
                        supportedpixformat.Add( pixelformats[ j ] );
                        supportedpixformatstr.Add( pixelformatsstr[ j ] );
                    }
                }
            for ( int i = 0; i < supportedpixformat.Count; i++ )
                comboBox1.Items.Insert( i, supportedpixformatstr[ i ] );

            BGAPI.EntryPoint.releaseImage( ref img );

            if ( comboBox1.Items.Count > 0 )
                comboBox1.SelectedIndex = 0;
            else
            {
                radioButton_before.Enabled = false;
                comboBox1.Enabled = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; 
        /// otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformationControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButton_no = new System.Windows.Forms.RadioButton();
            this.radioButton_after = new System.Windows.Forms.RadioButton();
            this.radioButton_before = new System.Windows.Forms.RadioButton();
            this.button_close = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBox1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.radioButton_no);
            this.groupBox1.Controls.Add(this.radioButton_after);
            this.groupBox1.Controls.Add(this.radioButton_before);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(375, 137);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Image transformaion settings";
            // 
            // comboBox1
            // 
            this.comboBox1.Enabled = false;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(29, 58);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(233, 21);
            this.comboBox1.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Enabled = false;
            this.label1.Location = new System.Drawing.Point(26, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Select target pixel format";
            // 
            // radioButton_no
            // 
            this.radioButton_no.AutoSize = true;
            this.radioButton_no.Location = new System.Drawing.Point(7, 106);
            this.radioButton_no.Name = "radioButton_no";
            this.radioButton_no.Size = new System.Drawing.Size(139, 17);
            this.radioButton_no.TabIndex = 2;
            this.radioButton_no.Text = "No image transformation";
            this.radioButton_no.UseVisualStyleBackColor = true;
            // 
            // radioButton_after
            // 
            this.radioButton_after.AutoSize = true;
            this.radioButton_after.Checked = true;
            this.radioButton_after.Location = new System.Drawing.Point(7, 82);
            this.radioButton_after.Name = "radioButton_after";
            this.radioButton_after.Size = new System.Drawing.Size(189, 17);
            this.radioButton_after.TabIndex = 1;
            this.radioButton_after.TabStop = true;
            this.radioButton_after.Text = "Transformation after image capture";
            this.radioButton_after.UseVisualStyleBackColor = true;
            // 
            // radioButton_before
            // 
            this.radioButton_before.AutoSize = true;
            this.radioButton_before.Location = new System.Drawing.Point(7, 20);
            this.radioButton_before.Name = "radioButton_before";
            this.radioButton_before.Size = new System.Drawing.Size(341, 17);
            this.radioButton_before.TabIndex = 0;
            this.radioButton_before.Text = "Transformation before image capture (only possible in normal mode)";
            this.radioButton_before.UseVisualStyleBackColor = true;
            this.radioButton_before.CheckedChanged += new System.EventHandler(this.radioButton_before_CheckedChanged);
            // 
            // button_close
            // 
            this.button_close.Location = new System.Drawing.Point(313, 155);
            this.button_close.Name = "button_close";
            this.button_close.Size = new System.Drawing.Size(75, 23);
            this.button_close.TabIndex = 1;
            this.button_close.Text = "Apply";
            this.button_close.UseVisualStyleBackColor = true;
            this.button_close.Click += new System.EventHandler(this.button_close_Click);
            // 
            // TransformationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(399, 189);
            this.Controls.Add(this.button_close);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransformationControl";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Transformation Control";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButton_no;
        private System.Windows.Forms.RadioButton radioButton_after;
        private System.Windows.Forms.RadioButton radioButton_before;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button button_close;
    }
}
