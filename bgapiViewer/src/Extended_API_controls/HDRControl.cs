/*
 * A Windows Forms user control that shows and edits a camera's HDR settings through the BGAPI
 * camera object: the processing unit list, the enable flag, the number of images or slopes, and a
 * grid of per-image parameters. The constructor reads the processing unit state first and builds
 * the rest only when that feature is available. Values read from the camera are held in fields,
 * and RefreshHDRControls copies them into the controls while mUpdateFlag is set, so the change
 * handlers do not write them back. Each user edit goes to a camera setter and is followed, on most
 * paths, by a re-read. In the grid, a merged header row marks each image, and an image index is
 * recovered by counting header rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Holds the camera, the states last read from it, and the child controls built in
    /// InitializeComponent.
    /// </summary>
    public class HDRControl : PropStateControl
    {
        /// <summary>
        /// Feature state from getHDRProcessingUnit; its bIsAvail decides in the constructor whether
        /// the whole control is enabled.
        /// </summary>
        private BGAPI.BGAPI_FeatureState HDRState = new BGAPI.BGAPI_FeatureState();
        /// <summary>
        /// Enable feature state, refreshed by UpdateHDRControls; bIsAvail and bIsLock decide
        /// whether the checkbox can be used.
        /// </summary>
        private BGAPI.BGAPI_FeatureState HDREnableState = new BGAPI.BGAPI_FeatureState();
        /// <summary>
        /// State of the number-of-images feature, filled together with tNumberOfImages by
        /// UpdateHDRControls.
        /// </summary>
        private BGAPI.BGAPI_FeatureState HDRImageState = new BGAPI.BGAPI_FeatureState();
        /// <summary>
        /// Processing unit ids plus the index of the current one, used to fill the combo box and
        /// select its item.
        /// </summary>
        private BGAPIX_TypeListINT tProcessingUnit = new BGAPIX_TypeListINT();
        /// <summary>
        /// Range and current image count; current also sets how many image blocks CreateHDRDataGrid
        /// builds and whether RefreshHDRDataGrid enables the grid.
        /// </summary>
        private BGAPIX_TypeRangeINT tNumberOfImages = new BGAPIX_TypeRangeINT();

        private BGAPI.Camera mCamera;
        /// <summary>
        /// True while code, not the user, writes into controls; every change and key handler
        /// returns early while it is set, so programmatic updates are not sent back to the camera.
        /// </summary>
        private bool mUpdateFlag;
        /// <summary>
        /// Set by the KeyDown handler and read by the KeyPress handler that follows for the same
        /// key, which then marks the press handled.
        /// </summary>
        private bool bSuppressKey = false;
        System.Windows.Forms.Label label_numberofimages;
        System.Windows.Forms.CheckBox checkBox_enabled;
        System.Windows.Forms.Label label_processing_unit;
        ToolTipCombo comboBox_processingunit;
        System.Windows.Forms.NumericUpDown numericUpDown_numberofimages;
        System.Windows.Forms.Label label_hdrparameter;
        private System.Windows.Forms.DataGridView dataGridView_parameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_parameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_value;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_min;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_max;

        /// <summary>
        /// Combo item that holds a processing unit and displays its enum name without the common
        /// prefix.
        /// </summary>
        public class ViewerProcessingUnit
        {
            public BGAPI.BGAPI_ProcessingUnit ProcessingUnit;

            public ViewerProcessingUnit(BGAPI.BGAPI_ProcessingUnit pu)
            {
                this.ProcessingUnit = pu;
            }

            /// <summary>
            /// Strips the prefix only when the name starts with it: BGAPI_PROCESSINGUNIT_LED2LED
            /// shows as LED2LED, and a name without the prefix is shown unchanged.
            /// </summary>
            public override string ToString()
            {
                string prefix = "BGAPI_PROCESSINGUNIT_";
                string output = this.ProcessingUnit.ToString();

                if (output.IndexOf(prefix, 0) == 0)
                    output = output.Substring(prefix.Length);
                
                return output;
            }
        }

        /// <summary>
        /// Same wrapper for HDR parameter ids; its display text is what the grid's first column
        /// holds and what the refresh and edit code compares against to map a row back to an id.
        /// </summary>
        public class ViewerHDRParameter
        {
            public BGAPI.BGAPI_HDRParameter HDRParameter;

            public ViewerHDRParameter(BGAPI.BGAPI_HDRParameter hp)
            {
                this.HDRParameter = hp;
            }

            public override string ToString()
            {
                string prefix = "BGAPI_HDRPARAMETER_";
                string output = this.HDRParameter.ToString();

                if (output.IndexOf(prefix, 0) == 0)
                    output = output.Substring(prefix.Length);
                
                return output;
            }
        }

        /// <summary>
        /// Order matters: the combo is filled and an item selected before RefreshHDRControls, which
        /// reads SelectedItem. If the processing unit read fails, the control stays enabled but
        /// empty; if the feature is unavailable, it is disabled and nothing else is read.
        /// </summary>
        public HDRControl(BGAPI.Camera camera)
        {
            InitializeComponent();
            this.mCamera = camera;

            if (this.mCamera.getHDRProcessingUnit(ref this.HDRState, ref this.tProcessingUnit) != (int)BGAPI_RetCode.SUCCESS)
                return;

            if (!this.HDRState.bIsAvail)
            {
                this.Enabled = false;
                return;
            }

            for (int i = 0; i < this.tProcessingUnit.length; i++)
            {
                ViewerProcessingUnit value = new ViewerProcessingUnit((BGAPI.BGAPI_ProcessingUnit)this.tProcessingUnit.array[i]);
                this.comboBox_processingunit.Items.Add(value);
            }

            this.comboBox_processingunit.AdjustDropDownWidth();
            // tProcessingUnit.current works as a combo index because the items were added in the
            // list's own order.
            this.comboBox_processingunit.SelectedIndex = this.tProcessingUnit.current;
            // Reads the enable flag and image count before the grid is built, since
            // CreateHDRDataGrid loops over tNumberOfImages.current.
            this.RefreshHDRControls(true);
            this.CreateHDRDataGrid();
        }

        ///////////////////////////////////////////////////////
        // update properties from cti
        ///////////////////////////////////////////////////////
        private bool UpdateHDRControls()
        {
            // Reads the enable state first, then the image count and range; it stops at the first
            // failing call, so after a false return the count fields may still hold older values.
            if (this.mCamera.getHDREnable(ref this.HDREnableState) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            if (this.mCamera.getHDRNumberOfImages(ref this.HDRImageState, ref this.tNumberOfImages) != (int)BGAPI_RetCode.SUCCESS)
                return false;

            return true;
        }

        ///////////////////////////////////////////////////////
        // refresh gui
        ///////////////////////////////////////////////////////
        private bool RefreshHDRControls(bool bUpdate)
        {
            // With bUpdate false the cached states are shown without asking the camera; a failed
            // read returns false before any control is touched.
            if (bUpdate)
            {
                if (!this.UpdateHDRControls())
                    return false;
            }


            // Raised for the whole block so the Checked and Value assignments below skip the
            // change handlers' camera writes.
            this.mUpdateFlag = true;

            // A locked or unavailable enable feature only greys out the checkbox; its checked
            // state is left as it was.
            if (this.HDREnableState.bIsAvail && !this.HDREnableState.bIsLock)
            {
                this.checkBox_enabled.Enabled = true;
                this.checkBox_enabled.Checked = this.HDREnableState.bIsEnabled;
            }
            else
            {
                this.checkBox_enabled.Enabled = false;
            }


            if (this.HDRImageState.bIsAvail && !this.HDRImageState.bIsLock)
            {
                this.label_numberofimages.Enabled = true;
                // Relies on the combo having a selected item, which the constructor sets before
                // the first call.
                this.label_numberofimages.Text = ((ViewerProcessingUnit)this.comboBox_processingunit.SelectedItem).ProcessingUnit == BGAPI.BGAPI_ProcessingUnit.BGAPI_PROCESSINGUNIT_LED2LED ? "Number of slopes" : "Number of images";
                this.numericUpDown_numberofimages.Enabled = true;
                // Minimum and Maximum are set before Value so the camera's count is checked
                // against its new range; NumericUpDown throws when Value falls outside Minimum to
                // Maximum.
                this.numericUpDown_numberofimages.Minimum = this.tNumberOfImages.minimum;
                this.numericUpDown_numberofimages.Maximum = this.tNumberOfImages.maximum;
                this.numericUpDown_numberofimages.Value = this.tNumberOfImages.current;
            }
            else
            {
                this.label_numberofimages.Enabled = false;
                this.numericUpDown_numberofimages.Enabled = false;
            }


            this.mUpdateFlag = false;


            return true;
        }

        private void CreateHDRDataGrid()
        {
            int i;

            // Builds one block per image index from 0 to current minus one: a read-only header
            // row, then one row per parameter id returned for that image. With a count of 2 and
            // two ids each, the grid gets six rows. A failed read shows a message and skips that
            // image or parameter, leaving no row for it.
            for (i = 0; i < tNumberOfImages.current; i++)
            {
                BGAPI.BGAPI_FeatureState state = new BGAPI.BGAPI_FeatureState();
                BGAPIX_TypeArrayINT tParms = new BGAPIX_TypeArrayINT();
                int errCode = this.mCamera.getHDRParameters(i, ref state, ref tParms);
                if (errCode == (int)BGAPI_RetCode.SUCCESS)
                {
                    DataGridViewRow dataRow = new DataGridViewRow();

                    // One merged cell per column, so the header row has as many cells as the grid
                    // has columns.
                    foreach (DataGridViewColumn column in this.dataGridView_parameter.Columns)
                    {
                        HMergedCell cell = new HMergedCell();
                        dataRow.Cells.Add(cell);
                    }

                    dataRow.ReadOnly = true;
                    this.dataGridView_parameter.Rows.Add(dataRow);

                    // The row is taken back from the grid after Rows.Add, and each cell gets the
                    // same text and a span from column 0 to the last column.
                    foreach (DataGridViewCell cell in dataGridView_parameter.Rows[dataGridView_parameter.Rows.Count - 1].Cells)
                    {
                        ((HMergedCell)cell).Text = "Parameter for image " + i;
                        ((HMergedCell)cell).LeftColumn = 0;
                        ((HMergedCell)cell).RightColumn = dataGridView_parameter.Columns.Count - 1;
                    }


                    for (int x = 0; x < tParms.length; x++)
                    {
                        BGAPI.BGAPI_FeatureState paramState = new BGAPI.BGAPI_FeatureState();
                        BGAPIX_TypeRangeFLOAT paramInfo = new BGAPIX_TypeRangeFLOAT();
                        ViewerHDRParameter vhdrp = new ViewerHDRParameter((BGAPI.BGAPI_HDRParameter)tParms.array[x]);

                        errCode = this.mCamera.getHDRParameter(i, vhdrp.HDRParameter, ref paramState, ref paramInfo);
                        if (errCode == (int)BGAPI_RetCode.SUCCESS)
                        {
                            // Cell order follows the columns: name, current, minimum, maximum; the
                            // refresh and edit code reads them back by these positions.
                            DataGridViewRow row = new DataGridViewRow();
                            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();

                            cell.Value = vhdrp.ToString();
                            row.Cells.Add(cell);

                            cell = new DataGridViewTextBoxCell();
                            cell.Value = paramInfo.current.ToString();
                            row.Cells.Add(cell);

                            cell = new DataGridViewTextBoxCell();
                            cell.Value = paramInfo.minimum.ToString();
                            row.Cells.Add(cell);

                            cell = new DataGridViewTextBoxCell();
                            cell.Value = paramInfo.maximum.ToString();
                            row.Cells.Add(cell);

                            this.dataGridView_parameter.Rows.Add(row);
                        }
                        else
                        {
                            MessageBox.Show("Camera.getHDRParameter returns with error code " + errCode.ToString() + " for imageindex " + i + " and parameter " + ((BGAPI.BGAPI_HDRParameter)tParms.array[x]).ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                else
                {
                   MessageBox.Show("Camera.getHDRParameters returns with error code " + errCode.ToString() + " for imageindex " + i, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void RefreshHDRDataGrid()
        {
            this.mUpdateFlag = true;

            // Only updates values in rows that already exist and adds or removes none; with a
            // count of zero, the label and grid are greyed out.
            if(tNumberOfImages.current > 0)
            {
                this.label_hdrparameter.Enabled = true;
                this.dataGridView_parameter.Enabled = true;

                // Starts at -1 so the first header row found moves it to image 0.
                int imageindex = -1;
                foreach (DataGridViewRow row in this.dataGridView_parameter.Rows)
                {
                    // Rows whose first cell holds no value are passed over before the type check.
                    if(row.Cells[0].Value == null)
                        continue;

                    if(row.Cells[0].GetType() == typeof(HMergedCell))
                    {
                        imageindex++;
                        continue;
                    }

                    // The name is matched only against the display text of parameter ids 0 and 1;
                    // any other name stops the refresh with an error, and the flag is cleared
                    // before returning so the handlers work again.
                    ViewerHDRParameter vhdrp = new ViewerHDRParameter((BGAPI.BGAPI_HDRParameter)0);
                    if((string)row.Cells[0].Value != vhdrp.ToString())
                    {
                        vhdrp.HDRParameter = (BGAPI.BGAPI_HDRParameter)1;
                        if(vhdrp.ToString() != (string)row.Cells[0].Value)
                        {
                            MessageBox.Show("Unexpected value in parameter column", "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.mUpdateFlag = false;
                            return;
                        }
                    }

                    BGAPI.BGAPI_FeatureState paramState = new BGAPI.BGAPI_FeatureState();
                    BGAPIX_TypeRangeFLOAT paramInfo = new BGAPIX_TypeRangeFLOAT();

                    // Re-reads current, minimum and maximum for this image and parameter and
                    // writes them into columns 1 to 3.
                    int errCode = this.mCamera.getHDRParameter(imageindex, vhdrp.HDRParameter, ref paramState, ref paramInfo);
                    if (errCode == (int)BGAPI_RetCode.SUCCESS)
                    {
                        row.Cells[1].Value = paramInfo.current.ToString();
                        row.Cells[2].Value = paramInfo.minimum.ToString();
                        row.Cells[3].Value = paramInfo.maximum.ToString();
                    }
                    else
                    {
                        MessageBox.Show("Camera.getHDRParameter returns with error code " + errCode.ToString() + " for imageindex " + imageindex + " and parameter " + vhdrp.HDRParameter, "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                this.label_hdrparameter.Enabled = false;
                this.dataGridView_parameter.Enabled = false;
            }

            this.mUpdateFlag = false;
        }

        private void checkBox_enabled_CheckedChanged(object sender, EventArgs e)
        {
            // The change is sent to the camera, and the refresh then sets the checkbox to what the
            // camera reports, so a rejected change is undone on screen.
            if (this.mUpdateFlag)
                return;

            int errCode = this.mCamera.setHDREnable(this.checkBox_enabled.Checked);
            
            if (errCode != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setHDREnable returns with error code " + errCode.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            RefreshHDRControls(true);
        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void dataGridView_parameter_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (this.mUpdateFlag)
                return;

            // The column is taken from the first selected cell. Handlers are removed before they
            // are added because the grid can reuse one editing control, and a second subscription
            // would run each check twice.
            string colName = ((DataGridView)sender).SelectedCells[0].OwningColumn.Name;
            if(colName == "Column_value")
            {
                ((DataGridViewTextBoxEditingControl)e.Control).KeyDown -= new KeyEventHandler(ValidateKeyDownDecInput);
                ((DataGridViewTextBoxEditingControl)e.Control).KeyDown += new KeyEventHandler(ValidateKeyDownDecInput);
                ((DataGridViewTextBoxEditingControl)e.Control).KeyPress -= new KeyPressEventHandler(ValidateKeyPressInput);
                ((DataGridViewTextBoxEditingControl)e.Control).KeyPress += new KeyPressEventHandler(ValidateKeyPressInput);
            }
        }

        private void ValidateKeyDownDecInput(object sender, KeyEventArgs e)
        {
            if (this.mUpdateFlag)
                return;

            // Allowed keys are top-row digits without Shift, keypad digits, Backspace, Delete,
            // Left, Right, Home, End, the keypad decimal key and the comma key; anything else,
            // such as a letter or minus sign, sets the suppress flag.
            if (((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) || e.Shift == true) &&
                (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9) &&
                e.KeyCode != Keys.Back &&
                e.KeyCode != Keys.Left &&
                e.KeyCode != Keys.Right &&
                e.KeyCode != Keys.Delete &&
                e.KeyCode != Keys.End &&
                e.KeyCode != Keys.Home &&
                e.KeyCode != Keys.Decimal &&
                e.KeyCode != Keys.Oemcomma
               )
            {
                this.bSuppressKey = true;
                return;
            }

            this.bSuppressKey = false;
        }

        private void ValidateKeyPressInput(object sender, KeyPressEventArgs e)
        {
            if (this.mUpdateFlag)
                return;

            // Marking the event handled keeps the rejected character out of the text box.
            if (this.bSuppressKey)
                e.Handled = true;
        }

        private void dataGridView_parameter_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (this.mUpdateFlag)
                return;

            // Finds the image index by counting header rows above the edited row. Example: rows
            // header, param, param, header, param; editing row 4 counts the headers at rows 0 and
            // 3, so the index goes -1, 0, 1.
            int imageindex = -1;
            foreach (DataGridViewRow row in this.dataGridView_parameter.Rows)
            {
                if (row.Index >= e.RowIndex)
                    break;

                if (row.Cells[0].GetType() == typeof(HMergedCell))
                    imageindex++;
            }

            // Maps the row name back to parameter id 0 or 1 the same way RefreshHDRDataGrid does;
            // hdrparam keeps the matched id for the set call.
            BGAPI.BGAPI_HDRParameter hdrparam = (BGAPI.BGAPI_HDRParameter)0;
            ViewerHDRParameter vhdrp = new ViewerHDRParameter(hdrparam);
            if (vhdrp.ToString() != (string)dataGridView_parameter.Rows[e.RowIndex].Cells[0].Value)
            {
                hdrparam = (BGAPI.BGAPI_HDRParameter)1;
                vhdrp.HDRParameter = hdrparam;
                if (vhdrp.ToString() != (string)dataGridView_parameter.Rows[e.RowIndex].Cells[0].Value)
                {
                    MessageBox.Show("Unexpected value in parameter column", "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
           
            
            bool success = true;
            bool decsep = false;

            // A null cell value is treated as empty input, which fails.
            string input = (string)dataGridView_parameter.Rows[e.RowIndex].Cells[e.ColumnIndex].Value ?? string.Empty;
            if (input.Length == 0)
                success = false;

            for(int i = 0; i < input.Length; i++)
            {
                // Accepts only digits and the culture's number decimal separator. No sign and no
                // exponent are allowed.
                if((input[i] >= '0' && input[i] <= '9') || input[i].ToString() == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                    continue;

                success = false;
                break;
            }
            
            if(success)
            {
                // This second pass allows at most one decimal separator: with a comma separator,
                // 1,5 passes and 1,5,0 fails at the second comma.
                for (int i = 0; i < input.Length; i++)
                {
                    if (input[i].ToString() != System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                        continue;

                    if (!decsep)
                    {
                        decsep = true;
                        continue;
                    }

                    success = false;
                    break;
                }
            }

            // After bad input, both the controls and the grid are re-read so the cell shows the
            // camera's value again.
            if(!success)
            {
                MessageBox.Show("Invalid input", "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.RefreshHDRControls(true);
                this.RefreshHDRDataGrid();
                return;
            }

            int errCode = this.mCamera.setHDRParameter(imageindex, hdrparam, (float)Convert.ToDouble(dataGridView_parameter.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
            if (errCode != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setHDRParameter returns with error code " + errCode.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.RefreshHDRControls(true);
                this.RefreshHDRDataGrid();
            }
        }

        private void numericUpDown_numberofimages_ValueChanged(object sender, EventArgs e)
        {
            if (this.mUpdateFlag)
                return;

            // Runs only for user changes; the count sent is the up-down value cast to int.
            int errCode = this.mCamera.setHDRNumberOfImages((int)this.numericUpDown_numberofimages.Value);
            if (errCode != (int)BGAPI_RetCode.SUCCESS)
            {
                MessageBox.Show("Camera.setHDRNumberOfImages returns with error code " + errCode.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Re-reads the range and value after the set, so the control shows the count the
            // camera now uses. While the flag is set, this does not raise another ValueChanged call
            // to the camera.
            this.RefreshHDRControls(true);
            this.RefreshHDRDataGrid();
        }

        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container when it exists, then lets the base class release the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls and wires the checkbox, up-down and grid events to the
        /// handlers above. Only the Value column is editable. User-added rows are off, so the grid
        /// holds only rows the code builds, and the column order parameter, value, min, max matches
        /// the cell positions used throughout.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_numberofimages = new System.Windows.Forms.Label();
            this.checkBox_enabled = new System.Windows.Forms.CheckBox();
            this.label_processing_unit = new System.Windows.Forms.Label();
            this.comboBox_processingunit = new ToolTipCombo();
            this.numericUpDown_numberofimages = new System.Windows.Forms.NumericUpDown();
            this.label_hdrparameter = new System.Windows.Forms.Label();
            this.dataGridView_parameter = new System.Windows.Forms.DataGridView();
            this.Column_parameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_min = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_max = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_numberofimages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_parameter)).BeginInit();
            this.SuspendLayout();
            // 
            // label_numberofimages
            // 
            this.label_numberofimages.AutoSize = true;
            this.label_numberofimages.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_numberofimages.Location = new System.Drawing.Point(2, 67);
            this.label_numberofimages.Name = "label_numberofimages";
            this.label_numberofimages.Size = new System.Drawing.Size(108, 13);
            this.label_numberofimages.TabIndex = 54;
            this.label_numberofimages.Text = "Number of images";
            // 
            // checkBox_enabled
            // 
            this.checkBox_enabled.AutoSize = true;
            this.checkBox_enabled.Location = new System.Drawing.Point(3, 46);
            this.checkBox_enabled.Name = "checkBox_enabled";
            this.checkBox_enabled.Size = new System.Drawing.Size(65, 17);
            this.checkBox_enabled.TabIndex = 57;
            this.checkBox_enabled.Text = "Enabled";
            this.checkBox_enabled.UseVisualStyleBackColor = true;
            this.checkBox_enabled.CheckedChanged += new System.EventHandler(this.checkBox_enabled_CheckedChanged);
            // 
            // label_processing_unit
            // 
            this.label_processing_unit.AutoSize = true;
            this.label_processing_unit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_processing_unit.Location = new System.Drawing.Point(0, 0);
            this.label_processing_unit.Name = "label_processing_unit";
            this.label_processing_unit.Size = new System.Drawing.Size(94, 13);
            this.label_processing_unit.TabIndex = 61;
            this.label_processing_unit.Text = "Processing unit";
            // 
            // comboBox_processingunit
            // 
            this.comboBox_processingunit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_processingunit.FormattingEnabled = true;
            this.comboBox_processingunit.Location = new System.Drawing.Point(3, 17);
            this.comboBox_processingunit.Name = "comboBox_processingunit";
            this.comboBox_processingunit.Size = new System.Drawing.Size(143, 21);
            this.comboBox_processingunit.TabIndex = 60;
            // 
            // numericUpDown_numberofimages
            // 
            this.numericUpDown_numberofimages.Location = new System.Drawing.Point(3, 84);
            this.numericUpDown_numberofimages.Name = "numericUpDown_numberofimages";
            this.numericUpDown_numberofimages.Size = new System.Drawing.Size(143, 20);
            this.numericUpDown_numberofimages.TabIndex = 62;
            this.numericUpDown_numberofimages.ValueChanged += new System.EventHandler(this.numericUpDown_numberofimages_ValueChanged);
            // 
            // label_hdrparameter
            // 
            this.label_hdrparameter.AutoSize = true;
            this.label_hdrparameter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_hdrparameter.Location = new System.Drawing.Point(0, 116);
            this.label_hdrparameter.Name = "label_hdrparameter";
            this.label_hdrparameter.Size = new System.Drawing.Size(95, 13);
            this.label_hdrparameter.TabIndex = 64;
            this.label_hdrparameter.Text = "HDR Parameter";
            // 
            // dataGridView_parameter
            // 
            this.dataGridView_parameter.AllowUserToAddRows = false;
            this.dataGridView_parameter.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_parameter.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_parameter,
            this.Column_value,
            this.Column_min,
            this.Column_max});
            this.dataGridView_parameter.Location = new System.Drawing.Point(3, 132);
            this.dataGridView_parameter.Name = "dataGridView_parameter";
            this.dataGridView_parameter.RowHeadersVisible = false;
            this.dataGridView_parameter.Size = new System.Drawing.Size(196, 259);
            this.dataGridView_parameter.TabIndex = 65;
            this.dataGridView_parameter.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_parameter_CellEndEdit);
            this.dataGridView_parameter.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_parameter_EditingControlShowing);
            this.dataGridView_parameter.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            // 
            // Column_parameter
            // 
            this.Column_parameter.HeaderText = "";
            this.Column_parameter.Name = "Column_parameter";
            this.Column_parameter.ReadOnly = true;
            this.Column_parameter.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_parameter.Width = 70;
            // 
            // Column_value
            // 
            this.Column_value.HeaderText = "Value";
            this.Column_value.Name = "Column_value";
            this.Column_value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_value.Width = 50;
            // 
            // Column_min
            // 
            this.Column_min.HeaderText = "Min";
            this.Column_min.Name = "Column_min";
            this.Column_min.ReadOnly = true;
            this.Column_min.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_min.Width = 35;
            // 
            // Column_max
            // 
            this.Column_max.HeaderText = "Max";
            this.Column_max.Name = "Column_max";
            this.Column_max.ReadOnly = true;
            this.Column_max.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_max.Width = 35;
            // 
            // HDRControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.dataGridView_parameter);
            this.Controls.Add(this.label_hdrparameter);
            this.Controls.Add(this.numericUpDown_numberofimages);
            this.Controls.Add(this.label_processing_unit);
            this.Controls.Add(this.comboBox_processingunit);
            this.Controls.Add(this.checkBox_enabled);
            this.Controls.Add(this.label_numberofimages);
            this.Name = "HDRControl";
            this.Size = new System.Drawing.Size(204, 396);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_numberofimages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_parameter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
