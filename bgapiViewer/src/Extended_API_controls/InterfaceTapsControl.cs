/*
 * Combo box control that lists the tap counts the camera allows for its current-interface-taps
 * feature and writes the chosen count back. RefreshInterfaceTapsControls fetches the feature, its
 * state, its current integer and the integer array of its parameter list into fields. The
 * constructor fills the combo from that array and selects the entry equal to the current value.
 * Selecting an entry sets the value and writes the feature through the camera, while bUpdateFlag
 * guards selections made in code so they do not trigger that write.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
    public class InterfaceTapsControl : PropStateControl
        {
        private ToolTipCombo comboBox1;

        private BGAPI.Camera mCamera;
        private CameraForm CamForm;

        /// <summary>
        /// True while code sets the combo's selection, so the change handler does not write to the
        /// camera.
        /// </summary>
        bool bUpdateFlag = false;

        private BGAPI.BGAPI_FeatureState mState;

        /// <summary>
        /// Feature and value objects kept from the last refresh; the change handler writes through
        /// these same objects.
        /// </summary>
        private BGAPI.Feature curFeature = null;
        private BGAPI.Value curValue = null;

        // query data
        private int[] taps_array = new int[32];
        /// <summary>
        /// Current tap count and its position in taps_array; taps_index stays -1 if the current
        /// count is not in the list, which leaves the combo with no selection.
        /// </summary>
        private int taps_cur = -1;
        private int taps_index = -1;
        /// <summary>
        /// Number of valid entries in taps_array, as reported by getArrayInt.
        /// </summary>
        private int taps_len = -1;


            private Container components = null;

            public InterfaceTapsControl(BGAPI.Camera camera, CameraForm camform)
            {
                // Required for Windows Form Designer support
                InitializeComponent();

                mCamera = camera;
                CamForm = camform;

                // A read failure or an unavailable feature disables the whole control and leaves
                // the combo empty.
                if (RefreshInterfaceTapsControls() == false) { this.Enabled = false; return; }
                if (mState.bIsAvail == false) { this.Enabled = false; return; }

                bUpdateFlag = true;
                // add strings to combo
                for (int i = 0; i < taps_len; i++)
                {
                    // Items are boxed ints, so the handler can unbox SelectedItem and IndexOf can
                    // find a count by value.
                    comboBox1.Items.Add(taps_array[i]);
                    if (taps_array[i] == taps_cur) taps_index = i;
                }
                comboBox1.AdjustDropDownWidth();
                comboBox1.SelectedIndex = taps_index;
                bUpdateFlag = false;

            }


            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose(bool disposing)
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

            #region Component Designer generated code
            /// <summary>
            /// Required method for Designer support - do not modify
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                this.comboBox1 = new bgapiViewer.ToolTipCombo();
                this.SuspendLayout();
                // 
                // comboBox1
                // 
                this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBox1.Location = new System.Drawing.Point(0, 0);
                this.comboBox1.Name = "comboBox1";
                this.comboBox1.Size = new System.Drawing.Size(152, 21);
                this.comboBox1.TabIndex = 0;
                this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
                // 
                // SensorSpeedControl
                // 
                this.BackColor = System.Drawing.Color.AliceBlue;
                this.Controls.Add(this.comboBox1);
                this.Name = "SensorSpeedControl";
                this.Size = new System.Drawing.Size(150, 21);

                this.ResumeLayout(false);

            }
            #endregion

            /// <summary>
            /// Returns false at the first call that fails, and the fields after that call keep
            /// their earlier contents. The allowed counts come from the value's parameter list,
            /// read as an int array into taps_array.
            /// </summary>
            bool RefreshInterfaceTapsControls()
            {
                // get feature data and the data available for the feature
                if (mCamera.getFeature(BGAPI.BGAPI_FeatureId.BGAPI_FEATURE_INTERFACETAPSCURRENT, ref curFeature) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
                if (curFeature.getState(ref mState) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
                if (curFeature.getValue(ref curValue) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;

                // get parameter
                if (curValue.getInt(ref taps_cur) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
                BGAPI.Value listValue = null;
                if (curValue.getParameterList(ref listValue) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
                BGAPI.Value arrayValue = null;
                if (listValue.getListValue(ref arrayValue) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
                if (arrayValue.getArrayInt(taps_array, ref taps_len) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;

                return true;
            }

            private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
            {
                int r = (int)BGAPI.BGAPI_RetCode.SUCCESS;
                if (bUpdateFlag == false)
                {
                    // The new count is first set on the value, and then the camera is given the
                    // whole feature; the state is re-read only after both succeed.
                    if ((r = curValue.setInt((int)comboBox1.SelectedItem)) != (int)BGAPI.BGAPI_RetCode.SUCCESS)
                        MessageBox.Show("CurValue.setint returns with error code " + r.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if ((r = mCamera.setFeature(ref curFeature)) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
                    {
                        RefreshInterfaceTapsControls();
                    }
                    else MessageBox.Show("Camera.setFeature returns with error code " + r.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // After a failure the camera's value is read again and selected, without
                    // writing it back.
                    if (r != (int)BGAPI.BGAPI_RetCode.SUCCESS && RefreshInterfaceTapsControls())
                    {
                        // After a failed write this selects the entry matching the re-read camera
                        // value; for example, with list 1,2,4 and the camera still at 2, the combo
                        // goes back to index 1. The flag stops that selection from writing again.
                        bUpdateFlag = true;
                        comboBox1.SelectedIndex = comboBox1.Items.IndexOf(taps_cur);
                        bUpdateFlag = false;
                    }
                }

            }
    }
}
