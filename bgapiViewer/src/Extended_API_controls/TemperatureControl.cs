using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Shows the temperature of each of the camera's sensors in °C, read only. A timer reads them
    /// again about once a second while the control is visible.
    /// </summary>
    public class TemperatureControl : PropStateControl
    {
        private System.Windows.Forms.Label label_temperature;
        private System.Windows.Forms.Timer timer1;
        private BGAPI.Camera mCamera;

        /// <summary>
        /// Required designer variable. Owns the timer, so disposing the control stops it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private BGAPI.BGAPI_FeatureState TemperatureState = new BGAPI.BGAPI_FeatureState();
        private BGAPI.BGAPIX_TypeArrayINT tTemperature = new BGAPI.BGAPIX_TypeArrayINT();

        public TemperatureControl(BGAPI.Camera camera)
        {
            // Required for Windows.Forms Designer support
            InitializeComponent();

            mCamera = camera;

            // The timer is started only when the temperatures could be read and are available.
            if (RefreshTemperatureControls() == false)
            {
                this.Enabled = false;
                return;
            }
            if (TemperatureState.bIsAvail == false)
            {
                this.Enabled = false;
                return;
            }

            // One line per sensor.
            int lines = Math.Max(1, tTemperature.length);
            label_temperature.Height = 16 * lines;
            this.Height = label_temperature.Height;
            timer1.Start();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label_temperature = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label_temperature
            // 
            this.label_temperature.BackColor = System.Drawing.SystemColors.Window;
            this.label_temperature.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_temperature.Location = new System.Drawing.Point(0, 0);
            this.label_temperature.Name = "label_temperature";
            this.label_temperature.Size = new System.Drawing.Size(150, 16);
            this.label_temperature.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // TemperatureControl
            // 
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.label_temperature);
            this.Name = "TemperatureControl";
            this.Size = new System.Drawing.Size(150, 16);
            this.ResumeLayout(false);
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Reads the temperatures and shows one line per sensor. Returns true only when
        /// getTemperatureSensors returns 1; otherwise the last values stay on screen.
        /// </summary>
        public bool RefreshTemperatureControls()
        {
            if (mCamera.getTemperatureSensors(ref TemperatureState, ref tTemperature) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            string text = "";
            for (int i = 0; i < tTemperature.length; i++)
            {
                if (i > 0) text += Environment.NewLine;
                text += "Sensor " + i.ToString() + ": " + tTemperature.array[i].ToString() + " \u00B0C";
            }
            label_temperature.Text = text;
            return true;
        }
        #endregion Refresh

        #region Interactions
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // The camera is not asked while the editor is hidden.
            if (Visible)
                RefreshTemperatureControls();
        }
        #endregion Interactions
    }
}
