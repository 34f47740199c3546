using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
    // class for gamma control implementation
    public class GammaControl : PropStateControl
    {
        private System.Windows.Forms.Label mMaximum;
        private System.Windows.Forms.Label mMinimum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_gamma;
        private System.Windows.Forms.TextBox textBox_gamma;
        private BGAPI.Camera mCamera = null;				        // private reference of camera object

        private float mGamma;
        
        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        // This method is required for Windows Forms designer support.
        // Do not change the method contents inside the source code editor. The Forms designer might
        // not be able to load this method if it was changed manually.
        private void InitializeComponent()
        {
            this.mMaximum = new System.Windows.Forms.Label();
            this.mMinimum = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.button_gamma = new System.Windows.Forms.Button();
            this.textBox_gamma = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // mMaximum
            // 
            this.mMaximum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMaximum.Location = new System.Drawing.Point(40, 57);
            this.mMaximum.Name = "mMaximum";
            this.mMaximum.Size = new System.Drawing.Size(110, 16);
            this.mMaximum.TabIndex = 18;
            this.mMaximum.Text = "label6";
            // 
            // mMinimum
            // 
            this.mMinimum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mMinimum.Location = new System.Drawing.Point(40, 33);
            this.mMinimum.Name = "mMinimum";
            this.mMinimum.Size = new System.Drawing.Size(110, 16);
            this.mMinimum.TabIndex = 17;
            this.mMinimum.Text = "label5";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 14;
            this.label2.Text = "max";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 16);
            this.label1.TabIndex = 13;
            this.label1.Text = "min";
            // 
            // button_gamma
            // 
            this.button_gamma.BackColor = System.Drawing.SystemColors.Window;
            this.button_gamma.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_gamma.Location = new System.Drawing.Point(104, 7);
            this.button_gamma.Name = "button_gamma";
            this.button_gamma.Size = new System.Drawing.Size(46, 20);
            this.button_gamma.TabIndex = 12;
            this.button_gamma.Text = "set";
            this.button_gamma.UseVisualStyleBackColor = false;
            this.button_gamma.Click += new System.EventHandler(this.button_gamma_Click);
            // 
            // textBox_gamma
            // 
            this.textBox_gamma.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_gamma.Location = new System.Drawing.Point(0, 7);
            this.textBox_gamma.Name = "textBox_gamma";
            this.textBox_gamma.Size = new System.Drawing.Size(100, 20);
            this.textBox_gamma.TabIndex = 11;
            this.textBox_gamma.Text = "textBox1";
            this.textBox_gamma.TextChanged += new System.EventHandler(this.textBox_gamma_TextChanged);
            this.textBox_gamma.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_gamma_KeyDown);
            // 
            // GammaControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.mMaximum);
            this.Controls.Add(this.mMinimum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_gamma);
            this.Controls.Add(this.textBox_gamma);
            this.Name = "GammaControl";
            this.Size = new System.Drawing.Size(150, 80);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
   

        private System.ComponentModel.IContainer components = null;
        private BGAPI.BGAPI_FeatureState GammaState = new BGAPI.BGAPI_FeatureState();				// current gamma state
        private BGAPI.BGAPIX_TypeRangeFLOAT tGamma = new BGAPI.BGAPIX_TypeRangeFLOAT();				// current gamma settings
       
        // constructor
        // set the camera from BGAPI
        public GammaControl(BGAPI.Camera camera)
        {
            InitializeComponent();

            mCamera = camera;
            // Reads state and range first, so the min and max labels are filled even when the
            // checks below disable the control.
            if (!RefreshGammaControls()) 		        // Getting camera gamma status
            {
                this.Enabled = false;
            }
            else
            {
                // Gamma is usable only when it is available, implemented and not locked; any one
                // failing disables the whole panel.
                if (!(GammaState.bIsAvail && !GammaState.bIsLock && GammaState.bIsImpl))
                {
                    this.Enabled = false;
                }
                else
                {
                    // use current values of the camera's gamma 
                    textBox_gamma.Text = tGamma.current.ToString();
                    // Setting the text fires TextChanged, which parses the string back; this
                    // restores the exact float from the camera.
                    mGamma = tGamma.current;
                }
            }
        }

        // (slot) read value from textbox as new float value for camera's gamma
        private void textBox_gamma_TextChanged(object sender, EventArgs e)
        {
            float gamma = 0;					// internal variable to replace illegal values 
            try							// text to number conversion
            {
                gamma = (float)Convert.ToDouble(this.textBox_gamma.Text);
            }
            catch
            {
                // Empty or non-numeric text stores the camera's current gamma in mGamma, so the set
                // button leaves gamma as it is and shows the camera's value again.
                gamma = tGamma.current;		// conversion failed, or text empty
                // e.g. character typed instead of number
            }
            mGamma = gamma;							// set new float value from textbox
        }

        // (slot) set button has been clicked
        private void button_gamma_Click(object sender, System.EventArgs e)
        {
            // set gamma values 
            int err = mCamera.setGamma(mGamma);
            // The camera calls here report success as 1; any other value is an error code.
            if (err == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                // Getting camera gamma status
                RefreshGammaControls();
            }
            else
            {
                MessageBox.Show("Camera.setGamma returns with error code " + err.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // refresh gamma controls from camera values
        private bool RefreshGammaControls()
        {
            // Fills both fields by reference; on failure the labels and text box keep their
            // earlier text.
            int err = mCamera.getGamma(ref GammaState, ref tGamma);
            if (err != (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                return false;
            }
            mMinimum.Text = tGamma.minimum.ToString();
            mMaximum.Text = tGamma.maximum.ToString();
            mGamma = tGamma.current;
            // Assigning the text fires TextChanged, which replaces mGamma with the parsed text.
            textBox_gamma.Text = mGamma.ToString();
            return true;
        }

        // (slot) key event in textbox has occured (only reaction on Return Key)
        private void textBox_gamma_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                float newGamma = 0;						// internal variable to replace illegal values 
                int err;

                try			    			   		// check input in try-catch block
                {
                    err = 0;
                    // Parsing uses the current culture, so the decimal separator follows the
                    // system settings.
                    newGamma = (float)Convert.ToDouble(this.textBox_gamma.Text);	// convert text input to double
                    err = mCamera.setGamma(newGamma);
                    if (err == (int)BGAPI.BGAPI_RetCode.SUCCESS)
                        mGamma = newGamma;
                    else
                        MessageBox.Show("Function Camera.setGamma returns with error code " + err.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Runs on success and on error, so the text box always returns to the camera's
                    // current value.
                    RefreshGammaControls();
                }
                catch
                {
                    // Also catches exceptions thrown by setGamma, not just parse failures.
                    MessageBox.Show("Invalid input. Only float values between minimum and maximum were accepted.", "Error - Extended API Gamma", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
    }
}
