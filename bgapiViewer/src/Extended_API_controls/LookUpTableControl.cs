/*
 * Shows a camera's look-up tables in a drop-down, lets the user switch the chosen table on or off,
 * lists its entries and writes single entries back to the camera. The constructor reads the table
 * list and reselects the table last used on the owning CameraForm, which raises the selection
 * handler. That handler reads the table's state and, through ReloadLUTValuesFromCamera, its
 * values, current index and value range into fields. RefreshLUTValues then redraws the list and
 * the index and value boxes from those fields. Values are cached per table in ViewerLookUpTable,
 * and mbCheckState keeps changes made by code from being sent back to the camera.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
    public class LookUpTableControl : PropStateControl
    {

        private BGAPI.Camera mCamera;
        /// <summary>
        /// Owning form; its LastLookUpTable keeps the chosen table's position in comboBox_lut, with
        /// -1 meaning none has been chosen.
        /// </summary>
        private CameraForm mCameraForm;
        private System.Windows.Forms.Label label1;
        private ToolTipCombo comboBox_lut;
        private System.Windows.Forms.CheckBox checkBox_lut;
        private System.Windows.Forms.ListView listView_lut;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ComboBox comboBox_index;
        private System.Windows.Forms.Button button_lut;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBox_value;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button_set;
        
        public LookUpTableControl(BGAPI.Camera camera, CameraForm camForm)
        {
            // The feature structures are created before InitializeComponent and before any camera
            // call, since the calls fill them by ref and the handlers read them later.
            LUTState = new BGAPI.BGAPI_FeatureState();
            tLUT = new BGAPI.BGAPIX_TypeListINT();
            StateLUTValue = new BGAPI.BGAPI_FeatureState();
            tCurrentIndex = new BGAPI.BGAPIX_TypeRangeINT();
            tLUTMin = new BGAPI.BGAPIX_TypeINT();
            tLUTMax = new BGAPI.BGAPIX_TypeINT();
            InitializeComponent();
            mCamera = camera;
            mCameraForm = camForm;

            // Fills LUTState and tLUT with the table list; if the call fails, the combo stays
            // empty and no table can be picked.
            int retval = mCamera.getLookUpTable(ref LUTState, ref tLUT);
            if (retval == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                if (LUTState.bIsAvail && !LUTState.bIsLock)
                {
                    for (int i = 0; i < tLUT.length; i++)
                    {
                        ViewerLookUpTable LookupTable = new ViewerLookUpTable((BGAPI.BGAPI_LookUpTable)tLUT.array[i]);
                        comboBox_lut.Items.Add(LookupTable);
                    }

                    comboBox_lut.AdjustDropDownWidth();

                    // A stored position is used directly, so it must fall within the items just
                    // added. Setting it raises comboBox_lut_SelectedIndexChanged, which reads from
                    // the camera while the constructor is still running.
                    if (mCameraForm.LastLookUpTable == -1)
                        comboBox_lut.Text = "Select a LUT";
                    else
                        comboBox_lut.SelectedIndex = mCameraForm.LastLookUpTable;

                }
                else
                {
                    comboBox_lut.Enabled = false;
                }
            }
        }
    
        private BGAPI.BGAPI_FeatureState LUTState;
        private BGAPI.BGAPIX_TypeListINT tLUT;

        /// <summary>
        /// Runs each time the control is shown. The whole control is disabled when the list feature
        /// is unavailable, locked or not implemented, judged from the LUTState read once in the
        /// constructor.
        /// </summary>
        private void LookUpTableControl_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible) return;
            if (!LUTState.bIsAvail || LUTState.bIsLock || !LUTState.bIsImpl)
            {
                this.Enabled = false;
                return;
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Set to true around changes to checkBox_lut made by code, so checkBox_lut_CheckedChanged
        /// skips the camera write; RefreshLUTValues also sets it around its selections.
        /// </summary>
        private bool mbCheckState = false;

        /// <summary>
        /// Filled by ReloadLUTValuesFromCamera for the selected table: availability, the current
        /// index, and the lowest and highest allowed value.
        /// </summary>
        private BGAPI.BGAPI_FeatureState StateLUTValue;
        private BGAPI.BGAPIX_TypeRangeINT tCurrentIndex;
        private BGAPI.BGAPIX_TypeINT tLUTMin;
        private BGAPI.BGAPIX_TypeINT tLUTMax;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Shows the chosen table's enabled state and its values, read from the camera each time,
        /// because the index and value range kept in the fields belong to the table read last.
        /// </summary>
        private void comboBox_lut_SelectedIndexChanged(object sender, EventArgs e)
        {
            BGAPI.BGAPI_FeatureState tableState;
            tableState = new BGAPI.BGAPI_FeatureState();

            int retval = mCamera.getLookUpTableState(((ViewerLookUpTable)comboBox_lut.SelectedItem).LookUpTable, ref tableState);
            if (retval != (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.getLookUpTableState returns with error code " + retval.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                // The position is saved only after a successful state read.
                mCameraForm.LastLookUpTable = comboBox_lut.SelectedIndex;
                
                mbCheckState = true;
                checkBox_lut.Checked = tableState.bIsEnabled;
                mbCheckState = false;

                // A length of zero means this table's values were never read, as set in the
                // ViewerLookUpTable constructor. The editing controls, disabled at design time,
                // are enabled only on that first load.
                if (((ViewerLookUpTable)comboBox_lut.SelectedItem).tLUTValues.length == 0)
                {
                    ReloadLUTValuesFromCamera();
                    
                    checkBox_lut.Enabled = true;
                    listView_lut.Enabled = true;
                    button_lut.Enabled = true;
                    label2.Enabled = true;
                    label3.Enabled = true;
                    comboBox_index.Enabled = true;
                    label4.Enabled = true;
                    comboBox_value.Enabled = true;
                    button_set.Enabled = true;
                }
                else
                {
                    // Tables that were already loaded are read again, so the shown values and
                    // range match the camera.
                    ReloadLUTValuesFromCamera();
                }
            }
        }

        private void checkBox_lut_CheckedChanged(object sender, EventArgs e)
        {
            // Only user clicks reach the camera. On a failed write, the box is reset from the
            // camera's state under the guard, and the lists are redrawn from the cached values.
            if (!mbCheckState)
            {
                BGAPI.BGAPI_FeatureState tableState;
                tableState = new BGAPI.BGAPI_FeatureState();
                int retval = mCamera.setLookUpTableState(((ViewerLookUpTable)comboBox_lut.SelectedItem).LookUpTable, checkBox_lut.Checked);
                if (retval != (int)BGAPI.BGAPI_RetCode.SUCCESS)
                {
                    MessageBox.Show("Camera.setLookUpTableState returns with error code " + retval.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    retval = mCamera.getLookUpTableState(((ViewerLookUpTable)comboBox_lut.SelectedItem).LookUpTable, ref tableState);
                    if (retval != (int)BGAPI.BGAPI_RetCode.SUCCESS) {
                        MessageBox.Show("Camera.setLookUpTableState returns with error code " + retval.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    mbCheckState = true;
                    checkBox_lut.Checked = tableState.bIsEnabled;
                    mbCheckState = false;
                    RefreshLUTValues();
                    return;
                }
            }
        }

        private void button_lut_Click(object sender, EventArgs e)
        {
            ReloadLUTValuesFromCamera();
        }

        /// <summary>
        /// Redraws from fields only, without reading the camera; nothing changes when StateLUTValue
        /// says the values are unavailable.
        /// </summary>
        void RefreshLUTValues() { 
            if(StateLUTValue.bIsAvail)
            {
                listView_lut.Items.Clear();
                comboBox_index.Items.Clear();

                string[] rowTexts = new string[2];
                for(int i = 0; i < ((ViewerLookUpTable)comboBox_lut.SelectedItem).tLUTValues.length; i++)
                {
                    rowTexts[0] = i.ToString();
                    rowTexts[1] = ((ViewerLookUpTable)comboBox_lut.SelectedItem).tLUTValues.array[i].ToString();
                    ListViewItem lvi = new ListViewItem(rowTexts);
                    listView_lut.Items.Add(lvi);

                    comboBox_index.Items.Add(i);
                }

                comboBox_value.Items.Clear();
                // Values run from minimum to maximum inclusive: a minimum of 0 and a maximum of 3
                // give the items 0, 1, 2 and 3.
                for (int i = tLUTMin.current; i <= tLUTMax.current; i++)
                {
                    comboBox_value.Items.Add(i);
                }

                // With a minimum of 2 and a stored value of 5, the value box selects position 3.
                mbCheckState = true;
                // The items start at tLUTMin.current, so the stored value less the minimum is its
                // position in comboBox_value.
                comboBox_value.SelectedIndex = ((ViewerLookUpTable)comboBox_lut.SelectedItem).tLUTValues.array[tCurrentIndex.current] - tLUTMin.current;
                // The index box shows the camera's current index, the same index used to pick the
                // value selected above.
                comboBox_index.SelectedIndex = tCurrentIndex.current;
                mbCheckState = false;
            }
        }

        void ReloadLUTValuesFromCamera()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // The call fills the selected table's own tLUTValues by ref, so each table keeps the
            // values it last read.
            int retval = mCamera.getLookUpTableValues(((ViewerLookUpTable)comboBox_lut.SelectedItem).LookUpTable, ref StateLUTValue, ref tCurrentIndex, ref ((ViewerLookUpTable)comboBox_lut.SelectedItem).tLUTValues, ref tLUTMin, ref tLUTMax);
            if (retval == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                RefreshLUTValues();
            }
            else
                MessageBox.Show("Camera.getLookUpTableValues returns with error code " + retval.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void button_set_Click(object sender, EventArgs e)
        {
            // The value text is parsed in base 10. Text that isn't a number is reported and nothing
            // is sent.
            int value;
            if (!int.TryParse(comboBox_value.Text, out value))
            {
                MessageBox.Show("Invalid input", "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The index is comboBox_index's selected position, which equals the table index
            // because RefreshLUTValues adds the items from 0 upward.
            int retval = mCamera.setLookUpTableValue(((ViewerLookUpTable)comboBox_lut.SelectedItem).LookUpTable, comboBox_index.SelectedIndex, value);
            if (retval == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                // On success only the list row's text changes; the table's cached tLUTValues stay
                // as last read until the next reload.
                listView_lut.Items[comboBox_index.SelectedIndex].SubItems[1].Text = comboBox_value.Text;
                return;
            }
            MessageBox.Show("Camera.setLookUpTableValue returns with error code " + retval.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Pairs a table id with its cached values; a length of 0 marks values not yet read.
        /// </summary>
        public class ViewerLookUpTable
        {
            public BGAPI.BGAPI_LookUpTable LookUpTable;
            public BGAPI.BGAPIX_TypeLargeArrayINT tLUTValues = new BGAPI.BGAPIX_TypeLargeArrayINT();
            public ViewerLookUpTable(BGAPI.BGAPI_LookUpTable lut)
            {
                LookUpTable = lut;
                tLUTValues.length = 0;
            }
            /// <summary>
            /// Text shown in comboBox_lut: the enum name without a leading BGAPI_LOOKUPTABLE_.
            /// Names without that prefix are shown whole.
            /// </summary>
            public override string ToString()
            {
                string Prefix = "BGAPI_LOOKUPTABLE_";
                string Value = LookUpTable.ToString();
                if (Value.IndexOf(Prefix, 0) == 0)
                {
                    Value = Value.Substring(Prefix.Length);
                }
                return Value;
            }
        }
        /// <summary>
        /// Releases the designer components, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and handler wiring. The enable box, list, update button and set controls
        /// start disabled and are enabled on a table's first load.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_lut = new ToolTipCombo();
            this.checkBox_lut = new System.Windows.Forms.CheckBox();
            this.listView_lut = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.comboBox_index = new System.Windows.Forms.ComboBox();
            this.button_lut = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox_value = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.button_set = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Look Up Table";
            // 
            // comboBox_lut
            // 
            this.comboBox_lut.FormattingEnabled = true;
            this.comboBox_lut.Location = new System.Drawing.Point(3, 16);
            this.comboBox_lut.Name = "comboBox_lut";
            this.comboBox_lut.Size = new System.Drawing.Size(101, 21);
            this.comboBox_lut.TabIndex = 1;
            this.comboBox_lut.SelectedIndexChanged += new System.EventHandler(this.comboBox_lut_SelectedIndexChanged);
            // 
            // checkBox_lut
            // 
            this.checkBox_lut.AutoSize = true;
            this.checkBox_lut.Enabled = false;
            this.checkBox_lut.Location = new System.Drawing.Point(3, 43);
            this.checkBox_lut.Name = "checkBox_lut";
            this.checkBox_lut.Size = new System.Drawing.Size(65, 17);
            this.checkBox_lut.TabIndex = 2;
            this.checkBox_lut.Text = "Enabled";
            this.checkBox_lut.UseVisualStyleBackColor = true;
            this.checkBox_lut.CheckedChanged += new System.EventHandler(this.checkBox_lut_CheckedChanged);
            // 
            // listView_lut
            // 
            this.listView_lut.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView_lut.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView_lut.Enabled = false;
            this.listView_lut.Location = new System.Drawing.Point(0, 66);
            this.listView_lut.Name = "listView_lut";
            this.listView_lut.Size = new System.Drawing.Size(104, 84);
            this.listView_lut.TabIndex = 3;
            this.listView_lut.UseCompatibleStateImageBehavior = false;
            this.listView_lut.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Index";
            this.columnHeader1.Width = 43;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            // 
            // comboBox_index
            // 
            this.comboBox_index.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_index.Enabled = false;
            this.comboBox_index.FormattingEnabled = true;
            this.comboBox_index.Location = new System.Drawing.Point(38, 210);
            this.comboBox_index.Name = "comboBox_index";
            this.comboBox_index.Size = new System.Drawing.Size(66, 21);
            this.comboBox_index.TabIndex = 4;
            // 
            // button_lut
            // 
            this.button_lut.BackColor = System.Drawing.SystemColors.Window;
            this.button_lut.Enabled = false;
            this.button_lut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_lut.Location = new System.Drawing.Point(0, 156);
            this.button_lut.Name = "button_lut";
            this.button_lut.Size = new System.Drawing.Size(104, 23);
            this.button_lut.TabIndex = 5;
            this.button_lut.Text = "Update";
            this.button_lut.UseVisualStyleBackColor = false;
            this.button_lut.Click += new System.EventHandler(this.button_lut_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Enabled = false;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(-3, 193);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Set LUT Value";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(0, 213);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Index";
            // 
            // comboBox_value
            // 
            this.comboBox_value.Enabled = false;
            this.comboBox_value.FormattingEnabled = true;
            this.comboBox_value.Location = new System.Drawing.Point(38, 238);
            this.comboBox_value.Name = "comboBox_value";
            this.comboBox_value.Size = new System.Drawing.Size(66, 21);
            this.comboBox_value.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Enabled = false;
            this.label4.Location = new System.Drawing.Point(0, 241);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Value";
            // 
            // button_set
            // 
            this.button_set.BackColor = System.Drawing.SystemColors.Window;
            this.button_set.Enabled = false;
            this.button_set.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_set.Location = new System.Drawing.Point(0, 265);
            this.button_set.Name = "button_set";
            this.button_set.Size = new System.Drawing.Size(104, 23);
            this.button_set.TabIndex = 10;
            this.button_set.Text = "Set";
            this.button_set.UseVisualStyleBackColor = false;
            this.button_set.Click += new System.EventHandler(this.button_set_Click);
            // 
            // LookUpTableControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.button_set);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBox_value);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button_lut);
            this.Controls.Add(this.comboBox_index);
            this.Controls.Add(this.listView_lut);
            this.Controls.Add(this.checkBox_lut);
            this.Controls.Add(this.comboBox_lut);
            this.Controls.Add(this.label1);
            this.Name = "LookUpTableControl";
            this.Size = new System.Drawing.Size(104, 290);
            this.VisibleChanged += new System.EventHandler(this.LookUpTableControl_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
