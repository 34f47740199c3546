using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
    public class CounterControl : PropStateControl
    {
        #region Fields

        //dynamic stuff synchronization
        private BGAPI_FeatureState CounterState = new BGAPI_FeatureState();
        private BGAPIX_TypeArrayINT tCounters = new BGAPIX_TypeArrayINT();

        private BGAPI_FeatureState StateValue = new BGAPI_FeatureState();
        private BGAPIX_TypeRangeINT tValue = new BGAPIX_TypeRangeINT();

        private BGAPI_FeatureState StateSource = new BGAPI_FeatureState();
        private BGAPIX_TypeListINT tSource = new BGAPIX_TypeListINT();

        private BGAPI_FeatureState StateActivation = new BGAPI_FeatureState();
        private BGAPIX_TypeListINT tActivation = new BGAPIX_TypeListINT();

        #endregion


        public class ViewerCounter
        {
            public BGAPI_Counter Counter;
            public ViewerCounter(BGAPI_Counter counter)
            {
                Counter = counter;
            }
            /// <summary>
            /// Strips the library prefix for display. Names that do not start with it are shown
            /// unchanged.
            /// </summary>
            public override string ToString()
            {
                const string removable = "BGAPI_";
                string str = Counter.ToString();
                if (str.IndexOf(removable, 0) == 0)
                {
                    str = str.Substring(removable.Length);
                }
                return str;
            }
        }

        public class ViewerTriggerSource
        {
            public BGAPI_TriggerSource TriggerSource;
            public ViewerTriggerSource(BGAPI_TriggerSource ts)
            {
                TriggerSource = ts;
            }
            public override string ToString()
            {
                const string removable = "BGAPI_TRIGGERSOURCE_";
                string str = TriggerSource.ToString();
                if (str.IndexOf(removable, 0) == 0)
                {
                    str = str.Substring(removable.Length);
                }
                return str;
            }
        }

        public class ViewerTriggerActivation
        {
            public BGAPI_Activation TriggerActivation;
            public ViewerTriggerActivation(BGAPI_Activation ta)
            {
                TriggerActivation = ta;
            }
            public override string ToString()
            {
                const string removable = "BGAPI_ACTIVATION_";
                string str = TriggerActivation.ToString();
                if (str.IndexOf(removable, 0) == 0)
                {
                    str = str.Substring(removable.Length);
                }
                return str;
            }
        }

        #region Construction / Destruction

        /// <summary>
        /// Reads the counter list once. If the feature is missing or locked, or lists no counter, the
        /// whole panel is disabled and no per-counter reads are made.
        /// </summary>
        public CounterControl(Camera camera)
        {
            InitializeComponent();
            mCamera = camera;

            mCamera.getCounters(ref CounterState, ref tCounters);

            if (CounterState.bIsAvail == false || CounterState.bIsLock == true || tCounters.length == 0)
            {
                this.Enabled = false;
                return;
            }

            comboBox_selector.Items.Clear();

            for (int i = 0; i < tCounters.length; i++)
            {
                ViewerCounter vCounter = new ViewerCounter((BGAPI_Counter)tCounters.array[i]);
                comboBox_selector.Items.Add(vCounter);
            }

            if (tCounters.length > 0)
            {
                // The flag keeps comboBox_selector_SelectedIndexChanged from refreshing while
                // index 0 is set here. The explicit refresh below then reads the camera once.
                mUpdateFlag = true;
                comboBox_selector.AdjustDropDownWidth();
                comboBox_selector.SelectedIndex = 0;
                mUpdateFlag = false;
            }

            RefreshCounterControls(true);
        }

        #endregion

        #region OnException

        /// <summary>
        /// Reads value range, event source and activation for the selected counter. A return of 1
        /// means success. It stops at the first failed read, so the later state objects keep data
        /// from the previous counter.
        /// </summary>
        private bool UpdateCounterControls()
        {
            ViewerCounter vCounter = (ViewerCounter)comboBox_selector.SelectedItem;
            if (mCamera.getCounter(vCounter.Counter, ref StateValue, ref tValue) != (int)BGAPI_RetCode.SUCCESS) return false;
            if (mCamera.getCounterEventSource(vCounter.Counter, ref StateSource, ref tSource) != (int)BGAPI_RetCode.SUCCESS) return false;
            if (mCamera.getCounterEventActivation(vCounter.Counter, ref StateActivation, ref tActivation) != (int)BGAPI_RetCode.SUCCESS) return false;
            return true;
        }

        /// <summary>
        /// With bUpdate false, no camera read is made and the cached state objects are redrawn. If
        /// the read fails, the controls are left untouched and false is returned.
        /// </summary>
        private bool RefreshCounterControls(bool bUpdate)
        {
            if (bUpdate == true)
            {
                if (!UpdateCounterControls()) return false;
            }

            // Setting SelectedIndex on the source and activation combos below raises their
            // SelectedIndexChanged events. The flag makes those handlers return instead of writing
            // the value back to the camera and refreshing again.
            mUpdateFlag = true;

            //counter value
            if (StateValue.bIsAvail == true && StateValue.bIsLock == false)
            {
                label_value.Enabled = true;
                textBox_value.Enabled = true;
                button_value.Enabled = true;
                // While polling is on, the manual update button stays disabled.
                button_update.Enabled = !checkBox_value.Checked;
                checkBox_value.Enabled = true;
                numericUpDown_value.Enabled = true;
                textBox_value.Text = tValue.current.ToString();
            }
            else
            {
                label_value.Enabled = false;
                textBox_value.Enabled = false;
                button_value.Enabled = false;
                button_update.Enabled = false;
                checkBox_value.Enabled = false;
                numericUpDown_value.Enabled = false;
            }

            //counter event source
            if (StateSource.bIsAvail == true && StateSource.bIsLock == false)
            {
                label_source.Enabled = true;
                comboBox_source.Enabled = true;
                // The lists are rebuilt on every refresh because each counter has its own set of
                // allowed values.
                comboBox_source.Items.Clear();

                for (int i = 0; i < tSource.length; i++)
                {
                    ViewerTriggerSource vSource = new ViewerTriggerSource((BGAPI_TriggerSource)tSource.array[i]);
                    comboBox_source.Items.Add(vSource);
                }

                if (tSource.length > 0)
                {
                    comboBox_source.AdjustDropDownWidth();
                    // tSource.current is used as a position in the list, so the items must stay in
                    // the order of tSource.array.
                    comboBox_source.SelectedIndex = tSource.current;
                }
            }
            else
            {
                label_source.Enabled = false;
                comboBox_source.Enabled = false;
            }

            //counter event activation
            if (StateActivation.bIsAvail == true && StateActivation.bIsLock == false)
            {
                label_activation.Enabled = true;
                comboBox_activation.Enabled = true;
                comboBox_activation.Items.Clear();

                for (int i = 0; i < tActivation.length; i++)
                {
                    ViewerTriggerActivation va = new ViewerTriggerActivation((BGAPI_Activation)tActivation.array[i]);
                    comboBox_activation.Items.Add(va);
                }

                if (tActivation.length > 0)
                {
                    comboBox_activation.AdjustDropDownWidth();
                    // tActivation.current is likewise used as a position in the list, so the items
                    // must keep the order of tActivation.array.
                    comboBox_activation.SelectedIndex = tActivation.current;
                }
            }
            else
            {
                label_activation.Enabled = false;
                comboBox_activation.Enabled = false;
            }

            mUpdateFlag = false;
            return true;
        }

        #endregion

        #region On__EventHandler

        private void comboBox_selector_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mUpdateFlag == true) return;
            RefreshCounterControls(true);
        }

        /// <summary>
        /// Only the digits 0-9 are accepted, so negative values cannot be entered. On any other
        /// character the previous text is restored and the caret steps back over it. Assigning Text
        /// raises this event again, but the restored text has only digits, so the loop passes.
        /// </summary>
        private void textBox_value_TextChanged(object sender, EventArgs e)
        {
            int SelStart = textBox_value.SelectionStart;
            int SelLength = textBox_value.SelectionLength;

            if (textBox_value.Text.Length > 0)
            {
                for (int i = 0; i < textBox_value.Text.Length; i++)
                    {
                    if (textBox_value.Text[i] < '0' || textBox_value.Text[i] > '9')
                    {
                        textBox_value.Text = mOldValue;
                        textBox_value.SelectionStart = SelStart - 1;
                        textBox_value.SelectionLength = SelLength;
                        break;
                    }
                }
            }

            // An empty text throws here and leaves mValue at 0, which SetValue clamps to the
            // minimum. One beyond int range, such as "99999999999", gives int.MaxValue, which
            // SetValue clamps to the maximum.
            try
            {
                mValue = Convert.ToInt32(textBox_value.Text);
            }
            catch (OverflowException)
            {
                mValue = int.MaxValue;
            }
            catch
            {
                mValue = 0;
            }

            mOldValue = textBox_value.Text;
        }

        /// <summary>
        /// Clamps to the range from the last read before sending. For example, with minimum 0 and
        /// maximum 1000, a typed 5000 is sent as 1000. On success, everything is reread because the
        /// camera may change the value or range.
        /// </summary>
        private void SetValue()
        {
            int iReturn = 0;

            if (mValue < tValue.minimum) mValue = tValue.minimum;
            if (mValue > tValue.maximum) mValue = tValue.maximum;

            ViewerCounter vCounter;
            vCounter = (ViewerCounter)comboBox_selector.SelectedItem;
            if ((iReturn = mCamera.setCounter(vCounter.Counter, mValue)) == (int)BGAPI_RetCode.SUCCESS)
                RefreshCounterControls(true);
            else
                MessageBox.Show("Camera.setCounter returns with error code " + iReturn.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Enter sends the typed value; other keys only edit the text.
        /// </summary>
        private void textBox_value_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (mUpdateFlag == true || e.KeyCode != Keys.Return) return;
            SetValue();
        }

        private void button_value_Click(object sender, EventArgs e)
        {
            if (mUpdateFlag == true) return;
            SetValue();
        }

        private int UpdateCounterValue()
        {
            ViewerCounter vCounter;
            vCounter = (ViewerCounter)comboBox_selector.SelectedItem;
            return mCamera.getCounter(vCounter.Counter, ref StateValue, ref tValue);
        }

        /// <summary>
        /// Only the value is reread, so the refresh redraws source and activation from cached data.
        /// </summary>
        private void button_update_Click(object sender, EventArgs e)
        {
            if (mUpdateFlag == true) return;

            int iReturn = 0;
            if ((iReturn = UpdateCounterValue()) == (int)BGAPI_RetCode.SUCCESS)
                RefreshCounterControls(false);
            else
                MessageBox.Show("Camera.UpdateCounterValue returns with error code " + iReturn.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// On a failed read, polling stops and manual update is enabled again, so the error box is
        /// not raised on every tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            int iReturn = 0;
            if ((iReturn = UpdateCounterValue()) != (int)BGAPI_RetCode.SUCCESS)
            {
                timer1.Enabled = false;
                button_update.Enabled = true;
                MessageBox.Show("Camera.UpdateCounterValue returns with error code " + iReturn.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
                RefreshCounterControls(false);
        }

        private void comboBox_source_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mUpdateFlag == true) return;

            ViewerCounter vCounter;
            vCounter = (ViewerCounter)comboBox_selector.SelectedItem;
            int iReturn = 0;
            // On success, everything is reread so the combos show what the camera actually
            // accepted.
            if ((iReturn = mCamera.setCounterEventSource(vCounter.Counter, ((ViewerTriggerSource)comboBox_source.SelectedItem).TriggerSource)) == (int)BGAPI_RetCode.SUCCESS)
                RefreshCounterControls(true);
            else
                MessageBox.Show("Camera.setCounterTriggerSource returns with error code " + iReturn.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void comboBox_activation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mUpdateFlag == true) return;

            ViewerCounter vCounter;
            vCounter = (ViewerCounter)comboBox_selector.SelectedItem;
            int iReturn = 0;
            if ((iReturn = mCamera.setCounterEventActivation(vCounter.Counter, ((ViewerTriggerActivation)comboBox_activation.SelectedItem).TriggerActivation)) == (int)BGAPI_RetCode.SUCCESS)
                RefreshCounterControls(true);
            else
                MessageBox.Show("Camera.setCounterTriggerActivation returns with error code " + iReturn.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// While polling is on, the manual update button is disabled so both cannot read at the
        /// same time.
        /// </summary>
        private void checkBox_value_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_value.Checked == true)
            {
                timer1.Enabled = true;
                button_update.Enabled = false;
            }
            else
            {
                timer1.Enabled = false;
                button_update.Enabled = true;
            }
        }

        #endregion

        #region Fields

        private IContainer components;

        private ToolTipCombo comboBox_selector;

        #endregion
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.comboBox_selector = new bgapiViewer.ToolTipCombo();
            this.label_source = new System.Windows.Forms.Label();
            this.label_activation = new System.Windows.Forms.Label();
            this.comboBox_source = new bgapiViewer.ToolTipCombo();
            this.comboBox_activation = new bgapiViewer.ToolTipCombo();
            this.label_value = new System.Windows.Forms.Label();
            this.button_value = new System.Windows.Forms.Button();
            this.textBox_value = new System.Windows.Forms.TextBox();
            this.numericUpDown_value = new System.Windows.Forms.NumericUpDown();
            this.checkBox_value = new System.Windows.Forms.CheckBox();
            this.button_update = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_value)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBox_selector
            // 
            this.comboBox_selector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_selector.FormattingEnabled = true;
            this.comboBox_selector.Location = new System.Drawing.Point(0, 3);
            this.comboBox_selector.Name = "comboBox_selector";
            this.comboBox_selector.Size = new System.Drawing.Size(150, 21);
            this.comboBox_selector.TabIndex = 0;
            this.comboBox_selector.SelectedIndexChanged += new System.EventHandler(this.comboBox_selector_SelectedIndexChanged);
            // 
            // label_source
            // 
            this.label_source.AutoSize = true;
            this.label_source.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_source.Location = new System.Drawing.Point(-1, 122);
            this.label_source.Name = "label_source";
            this.label_source.Size = new System.Drawing.Size(139, 13);
            this.label_source.TabIndex = 46;
            this.label_source.Text = "Counter Trigger Source";
            // 
            // label_activation
            // 
            this.label_activation.AutoSize = true;
            this.label_activation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_activation.Location = new System.Drawing.Point(-1, 170);
            this.label_activation.Name = "label_activation";
            this.label_activation.Size = new System.Drawing.Size(156, 13);
            this.label_activation.TabIndex = 50;
            this.label_activation.Text = "Counter Trigger Activation";
            // 
            // comboBox_source
            // 
            this.comboBox_source.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_source.FormattingEnabled = true;
            this.comboBox_source.Location = new System.Drawing.Point(0, 138);
            this.comboBox_source.Name = "comboBox_source";
            this.comboBox_source.Size = new System.Drawing.Size(150, 21);
            this.comboBox_source.TabIndex = 52;
            this.comboBox_source.SelectedIndexChanged += new System.EventHandler(this.comboBox_source_SelectedIndexChanged);
            // 
            // comboBox_activation
            // 
            this.comboBox_activation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_activation.FormattingEnabled = true;
            this.comboBox_activation.Location = new System.Drawing.Point(0, 186);
            this.comboBox_activation.Name = "comboBox_activation";
            this.comboBox_activation.Size = new System.Drawing.Size(150, 21);
            this.comboBox_activation.TabIndex = 53;
            this.comboBox_activation.SelectedIndexChanged += new System.EventHandler(this.comboBox_activation_SelectedIndexChanged);
            // 
            // label_value
            // 
            this.label_value.AutoSize = true;
            this.label_value.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_value.Location = new System.Drawing.Point(-1, 27);
            this.label_value.Name = "label_value";
            this.label_value.Size = new System.Drawing.Size(39, 13);
            this.label_value.TabIndex = 54;
            this.label_value.Text = "Value";
            // 
            // button_value
            // 
            this.button_value.BackColor = System.Drawing.SystemColors.Window;
            this.button_value.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_value.Location = new System.Drawing.Point(94, 43);
            this.button_value.Name = "button_value";
            this.button_value.Size = new System.Drawing.Size(56, 20);
            this.button_value.TabIndex = 56;
            this.button_value.Text = "set";
            this.button_value.UseVisualStyleBackColor = false;
            this.button_value.Click += new System.EventHandler(this.button_value_Click);
            // 
            // textBox_value
            // 
            this.textBox_value.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_value.Location = new System.Drawing.Point(0, 43);
            this.textBox_value.Name = "textBox_value";
            this.textBox_value.Size = new System.Drawing.Size(88, 20);
            this.textBox_value.TabIndex = 55;
            this.textBox_value.TextChanged += new System.EventHandler(this.textBox_value_TextChanged);
            this.textBox_value.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_value_KeyDown);
            // 
            // numericUpDown_value
            // 
            this.numericUpDown_value.Location = new System.Drawing.Point(94, 95);
            this.numericUpDown_value.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDown_value.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_value.Name = "numericUpDown_value";
            this.numericUpDown_value.Size = new System.Drawing.Size(56, 20);
            this.numericUpDown_value.TabIndex = 58;
            this.numericUpDown_value.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // checkBox_value
            // 
            this.checkBox_value.AutoSize = true;
            this.checkBox_value.Location = new System.Drawing.Point(0, 96);
            this.checkBox_value.Name = "checkBox_value";
            this.checkBox_value.Size = new System.Drawing.Size(76, 17);
            this.checkBox_value.TabIndex = 57;
            this.checkBox_value.Text = "permanent";
            this.checkBox_value.UseVisualStyleBackColor = true;
            this.checkBox_value.CheckedChanged += new System.EventHandler(this.checkBox_value_CheckedChanged);
            // 
            // button_update
            // 
            this.button_update.BackColor = System.Drawing.SystemColors.Window;
            this.button_update.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_update.Location = new System.Drawing.Point(94, 69);
            this.button_update.Name = "button_update";
            this.button_update.Size = new System.Drawing.Size(56, 20);
            this.button_update.TabIndex = 59;
            this.button_update.Text = "update";
            this.button_update.UseVisualStyleBackColor = false;
            this.button_update.Click += new System.EventHandler(this.button_update_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // CounterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.button_update);
            this.Controls.Add(this.numericUpDown_value);
            this.Controls.Add(this.checkBox_value);
            this.Controls.Add(this.button_value);
            this.Controls.Add(this.textBox_value);
            this.Controls.Add(this.label_value);
            this.Controls.Add(this.comboBox_activation);
            this.Controls.Add(this.comboBox_source);
            this.Controls.Add(this.label_activation);
            this.Controls.Add(this.label_source);
            this.Controls.Add(this.comboBox_selector);
            this.Name = "CounterControl";
            this.Size = new System.Drawing.Size(150, 213);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_value)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region PrivateFields

        private Label label_source;
        private Label label_activation;
        private ToolTipCombo comboBox_source;
        private ToolTipCombo comboBox_activation;

        private Camera mCamera;

        /// <summary>
        /// True while controls are filled by code. Event handlers check it so programmatic changes
        /// are not sent back to the camera.
        /// </summary>
        private bool mUpdateFlag;
        private string mOldValue;
        private int mValue;

        private System.Windows.Forms.Label label_value;
        private System.Windows.Forms.Button button_value;
        private System.Windows.Forms.TextBox textBox_value;
        private System.Windows.Forms.NumericUpDown numericUpDown_value;
        private System.Windows.Forms.CheckBox checkBox_value;
        private System.Windows.Forms.Button button_update;
        private System.Windows.Forms.Timer timer1;

        #endregion
    }
}
