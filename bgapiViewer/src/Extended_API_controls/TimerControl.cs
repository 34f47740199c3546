/*
 * A WinForms control for choosing one of the camera's timers and editing that timer's delay,
 * duration, trigger source and trigger activation. The constructor fetches the timer list and
 * fills the selector. RefreshTimerControls then reads the selected timer's four features through
 * UpdateTimerControls and writes them into the labels, text boxes, track bars and combo boxes. The
 * shared flag mUpdateFlag makes the event handlers ignore changes that the code makes itself, so
 * showing a value never writes it back to the camera. A successful write re-reads all four
 * features and redraws them; a failed write shows a message box instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
    /// <summary>
    /// Track bars use a base-10 logarithmic scale of 100 positions per decade, so ranges spanning
    /// several orders of magnitude fit in a 150-pixel slider.
    /// </summary>
    public class TimerControl : PropStateControl
    {

        // CLASSES which store the BGAPI enumerations
        public class ViewerTimer
        {
            public BGAPI.BGAPI_Timer Timer;
            public ViewerTimer(BGAPI.BGAPI_Timer timer)
            {
                Timer = timer;
            }

            /// <summary>
            /// Hides the "BGAPI_" prefix in the combo box. For example, a name "BGAPI_X" is shown
            /// as "X".
            /// </summary>
            public override string ToString()
            {
                string prefix = "BGAPI_";
                String n = Timer.ToString();
                // IndexOf == 0 matches the prefix only at the start; names that lack it, or
                // contain it elsewhere, are shown unchanged.
                if (n.IndexOf(prefix) == 0)
                {
                    n = n.Substring(prefix.Length);
                }
                return n;
            }
        };
        public class ViewerTriggerSource
        {
            public BGAPI.BGAPI_TriggerSource TriggerSource;
            public ViewerTriggerSource(BGAPI.BGAPI_TriggerSource ts)
            {
                TriggerSource = ts;
            }

            public override string ToString()
            {
                // Same prefix stripping as ViewerTimer, with the longer trigger-source prefix.
                string prefix = "BGAPI_TRIGGERSOURCE_";
                String n = TriggerSource.ToString();
                if (n.IndexOf(prefix) == 0)
                {
                    n = n.Substring(prefix.Length);
                }
                return n;
            }
        };
        public class ViewerTriggerActivation
        {
            public BGAPI.BGAPI_Activation TriggerActivation;
            public ViewerTriggerActivation(BGAPI.BGAPI_Activation ta)
            {
                TriggerActivation = ta;
            }

            public override string ToString()
            {
                // Same prefix stripping as ViewerTimer, with the activation prefix.
                string prefix = "BGAPI_ACTIVATION_";
                String n = TriggerActivation.ToString();
                if (n.IndexOf(prefix) == 0)
                {
                    n = n.Substring(prefix.Length);
                }
                return n;
            }
        };

        private BGAPI.Camera mCamera;
        /// <summary>
        /// True while the code itself sets widget values; the selector, source, activation, key and
        /// button handlers then return at once.
        /// </summary>
        private bool mUpdateFlag;

        /// <summary>
        /// Filled once by getTimers in the constructor; tTimers.array holds the timer enum values
        /// as integers.
        /// </summary>
        private BGAPI.BGAPI_FeatureState TimerState;
        private BGAPI.BGAPIX_TypeArrayINT tTimers;

        /// <summary>
        /// State and range of the selected timer's delay, replaced on each UpdateTimerControls;
        /// minimum, maximum and current drive the track bar scale and the clamping in SetDelay.
        /// </summary>
        private BGAPI.BGAPI_FeatureState StateDelay;
        private BGAPI.BGAPIX_TypeRangeINT tDelay;
        /// <summary>
        /// Last text that passed the digit check; restored when a non-digit is typed.
        /// </summary>
        private string mOldDelay;
        /// <summary>
        /// Parsed value of textBox_delay, 0 when the text is empty, int.MaxValue when it is beyond
        /// int range. SetDelay sends this value.
        /// </summary>
        private int mDelay;

        private BGAPI.BGAPI_FeatureState StateDuration;
        private BGAPI.BGAPIX_TypeRangeINT tDuration;
        private string mOldDuration;
        /// <summary>
        /// Parsed value of textBox_duration, with the same rules as mDelay; SetDuration clamps and
        /// sends it.
        /// </summary>
        private int mDuration;

        private BGAPI.BGAPI_FeatureState StateSource;
        /// <summary>
        /// Its current field is an index into array, and it is used directly as the combo box's
        /// SelectedIndex.
        /// </summary>
        private BGAPI.BGAPIX_TypeListINT tSource;

        private BGAPI.BGAPI_FeatureState StateActivation;
        private BGAPI.BGAPIX_TypeListINT tActivation;


        public TimerControl( BGAPI.Camera camera )
        {
            InitializeComponent();
            mCamera = camera;

            // Both arguments are filled by reference, and everything after depends on them.
            mCamera.getTimers(ref TimerState, ref tTimers);
            // An unavailable or locked timer feature, or one listing no timer, disables the whole
            // control, and no timer is listed.
            if (!TimerState.bIsAvail || TimerState.bIsLock || tTimers.length == 0)
            {
                this.Enabled = false;
            }
            else
            {
                // Fill combo box with timers
                comboBox_selector.Items.Clear();
                for (int i = 0; i < tTimers.length; i++)
                {
                    ViewerTimer t = new ViewerTimer( (BGAPI.BGAPI_Timer) tTimers.array[i] );
                    comboBox_selector.Items.Add( t );
                }
                // trigger IndexChanged callback
                if (tTimers.length > 0 )
                {
                    // Raising the flag makes the selector handler ignore SelectedIndex = 0, so the
                    // features are read once, by the explicit call below, rather than twice.
                    mUpdateFlag = true;

                    comboBox_selector.AdjustDropDownWidth(); // Resize Drop down box

                    comboBox_selector.SelectedIndex = 0;

                    mUpdateFlag = false;
                }

                // The result is ignored; if a read fails, the widgets keep their designer
                // defaults.
                RefreshTimerControls(true);
            }
        }

        /// <summary>
        /// Reads the four features of the selected timer in a fixed order and stops at the first
        /// non-SUCCESS code. Features after a failed one keep the state from the previously shown
        /// timer. The selector needs a selection: with none, t is null and t.Timer throws.
        /// </summary>
        private bool UpdateTimerControls()
        {
            ViewerTimer t = (ViewerTimer) comboBox_selector.SelectedItem;

            // update delay
            if (mCamera.getTimerDelay(t.Timer, ref StateDelay, ref tDelay) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;

            // update duration
            if (mCamera.getTimerDuration(t.Timer, ref StateDuration, ref tDuration) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;

            // update source
            if (mCamera.getTimerTriggerSource(t.Timer, ref StateSource, ref tSource) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;

            // update activation
            if (mCamera.getTimerTriggerActivation(t.Timer, ref StateActivation, ref tActivation) != (int)BGAPI.BGAPI_RetCode.SUCCESS) return false;
            
            return true;
        }

        /// <summary>
        /// With bUpdate false, it redraws from the cached state fields without asking the camera;
        /// every call in this control passes true.
        /// </summary>
        private bool RefreshTimerControls( bool bUpdate )
        {
            if (bUpdate)
            {
                if (!UpdateTimerControls()) return false;
            }

            mUpdateFlag = true; // do not allow handling of events while updating

            // Only an available and unlocked feature enables its widgets; otherwise they are
            // disabled and keep their old values.
            if (StateDelay.bIsAvail && !StateDelay.bIsLock)
            {
                label_delay.Enabled = true;
                textBox_delay.Enabled = true;
                button_delay.Enabled = true;
                trackBar_delay.Enabled = true;

                // Setting Text raises textBox_delay_TextChanged, which is not guarded by
                // mUpdateFlag, so mDelay and mOldDelay are reset to the camera's current value
                // here.
                textBox_delay.Text = tDelay.current.ToString();
                // Position is 100·log10(value). For example, maximum 1,000,000 gives 600 + 1 =
                // 601, minimum 10 gives 100, and current 1000 gives 300. The extra step gives the
                // maximum its own top position.
                trackBar_delay.Maximum = (int)(100 * Math.Log10(tDelay.maximum)) + 1;
                // log10(0) is negative infinity, so a zero minimum maps to position 0.
                trackBar_delay.Minimum = (tDelay.minimum == 0) ? 0 : (int)(100 * Math.Log10(tDelay.minimum));
                // For current 0 or 1 the raw value is used as the position instead of the
                // logarithm.
                trackBar_delay.Value = (tDelay.current <= 1) ? tDelay.current : (int)(100 * Math.Log10(tDelay.current));
            }
            else
            {
                label_delay.Enabled = false;
                textBox_delay.Enabled = false;
                button_delay.Enabled = false;
                trackBar_delay.Enabled = false;
            }

            if (StateDuration.bIsAvail && !StateDuration.bIsLock)
            {
                label_duration.Enabled = true;
                textBox_duration.Enabled = true;
                button_duration.Enabled = true;
                trackBar_duration.Enabled = true;

                textBox_duration.Text = tDuration.current.ToString();
                trackBar_duration.Maximum = (int)(100 * Math.Log10(tDuration.maximum)) + 1;
                trackBar_duration.Minimum = (tDuration.minimum == 0) ? 0 : (int)(100 * Math.Log10(tDuration.minimum));
                trackBar_duration.Value = (tDuration.current <= 1) ? tDuration.current : (int)(100 * Math.Log10(tDuration.current));

            }
            else
            {
                label_duration.Enabled = false;
                textBox_duration.Enabled = false;
                button_duration.Enabled = false;
                trackBar_duration.Enabled = false;
            }

            if (StateSource.bIsAvail && !StateSource.bIsLock)
            {
                label_source.Enabled = true;
                comboBox_source.Enabled = true;

                // The list is rebuilt on each refresh because each timer can offer a different set
                // of sources.
                comboBox_source.Items.Clear();
                for (int i = 0; i < tSource.length; i++)
                {
                    ViewerTriggerSource ts = new ViewerTriggerSource((BGAPI.BGAPI_TriggerSource)tSource.array[i]);
                    comboBox_source.Items.Add(ts);
                }
                // Under mUpdateFlag, so selecting the camera's current source does not call
                // setTimerTriggerSource.
                if (tSource.length > 0) comboBox_source.SelectedIndex = tSource.current;
            }
            else
            {
                label_source.Enabled = false;
                comboBox_source.Enabled = false;
            }

            if (StateActivation.bIsAvail && !StateActivation.bIsLock)
            {
                label_activation.Enabled = true;
                comboBox_activation.Enabled = true;

                comboBox_activation.Items.Clear();
                for (int i = 0; i < tActivation.length; i++)
                {
                    ViewerTriggerActivation ta = new ViewerTriggerActivation((BGAPI.BGAPI_Activation)tActivation.array[i]);
                    comboBox_activation.Items.Add(ta);
                }
                if (tActivation.length > 0) comboBox_activation.SelectedIndex = tActivation.current;

            }
            else
            {
                label_activation.Enabled = false;
                comboBox_activation.Enabled = false;
            }

            mUpdateFlag = false;

            return true;
        }

        /// <summary>
        /// A user selection reloads all four features for the newly chosen timer.
        /// </summary>
        private void comboBox_selector_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mUpdateFlag) return;
            RefreshTimerControls( true );
        }

        /// <summary>
        /// Accepts only ASCII digits, so neither a sign nor a separator can get in and the parsed
        /// value is never negative. On a rejected character, the text reverts and the caret steps
        /// back to where it was before. For example, typing "a" after "12" gives caret 3, and the
        /// text becomes "12" with caret 2. Assigning Text here raises this handler again with the
        /// restored, valid text.
        /// </summary>
        private void textBox_delay_TextChanged(object sender, EventArgs e)
        {
            // check for only numbers
            int index = textBox_delay.SelectionStart;
            int selection = textBox_delay.SelectionLength;

            if (textBox_delay.Text.Length > 0)
            {
                for (int i = 0; i < textBox_delay.Text.Length; i++)
                {
                    if ((textBox_delay.Text[i] < '0') || (textBox_delay.Text[i] > '9'))
                    {
                        textBox_delay.Text = this.mOldDelay;
                        textBox_delay.SelectionStart = index - 1;
                        textBox_delay.SelectionLength = selection;
                        break;
                    }
                }
            }

            // store string as new integer value
            try
            {
                // Empty text throws and leaves mDelay at 0; digit strings beyond int range such as
                // "99999999999" give int.MaxValue, which SetDelay clamps to the maximum.
                mDelay = Convert.ToInt32(textBox_delay.Text);
            }
            catch (OverflowException)
            {
                mDelay = int.MaxValue;
            }
            catch
            {
                mDelay = 0;
            }

            // Saved after parsing, so the next rejected edit returns to this text.
            mOldDelay = textBox_delay.Text;
        }

        /// <summary>
        /// Clamps mDelay itself into the last-read range before writing. For example, with minimum
        /// 10 and maximum 1000, an input of 5 becomes 10 and int.MaxValue becomes 1000. After
        /// success, the refresh rewrites the text box with the camera's value.
        /// </summary>
        private void SetDelay()
        {
            int status = 0;

            // verify that the delay is in bounds
            if (mDelay < tDelay.minimum) mDelay = tDelay.minimum;
            if (mDelay > tDelay.maximum) mDelay = tDelay.maximum;

            // reupdate controls
            ViewerTimer t = (ViewerTimer)comboBox_selector.SelectedItem;
            if ((status = mCamera.setTimerDelay(t.Timer, mDelay)) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                RefreshTimerControls(true);
            }
            else
            {
                MessageBox.Show("Camera.setTimerDelay returns with error code " + status.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textBox_delay_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only the Return key commits the typed delay; other keys just edit the text.
            if (mUpdateFlag || e.KeyCode != Keys.Return) return;
            SetDelay();
        }

        private void button_delay_Click(object sender, EventArgs e)
        {
            if (mUpdateFlag) return;
            SetDelay();
        }

        private void trackBar_delay_Scroll(object sender, EventArgs e)
        {
            ViewerTimer t = (ViewerTimer)comboBox_selector.SelectedItem;
            // Inverse of the scale used in RefreshTimerControls: position 250 gives 10^2.5 ≈
            // 316.2, truncated to 316, and position 0 gives 1.
            int delay = (int) Math.Pow(10, trackBar_delay.Value / 100.0);

            // Because of the extra top step, the exponential would overshoot. For example, with
            // maximum 1,000,000 the top position 601 gives 10^6.01 ≈ 1,023,292, so the maximum is
            // taken directly instead.
            if (trackBar_delay.Value == trackBar_delay.Maximum) // do not use exponential functions to obtain maximum
            {
                delay = tDelay.maximum;
            }
            else
            {
                // With a zero minimum, position 0 would give 10^0 = 1, so the exact minimum is
                // used instead.
                if (trackBar_delay.Value == trackBar_delay.Minimum) // do not use exponential function to obtain minimum
                {
                    delay = tDelay.minimum;
                }
            }


            int status = 0; // verify result of the set function call
            // Sent without clamping; the refresh after success puts the slider at the position
            // matching the value the camera reports.
            if ((status = mCamera.setTimerDelay(t.Timer, delay)) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                RefreshTimerControls(true);
            }
            else
            {
                MessageBox.Show("Camera.setTimerDelay returns with error code " + status.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Same digit filter, caret handling and parsing as textBox_delay_TextChanged, applied to
        /// the duration text.
        /// </summary>
        private void textBox_duration_TextChanged(object sender, EventArgs e)
        {
            // check for only numbers
            int index = textBox_duration.SelectionStart;
            int selection = textBox_duration.SelectionLength;

            if (textBox_duration.Text.Length > 0)
            {
                for (int i = 0; i < textBox_duration.Text.Length; i++)
                {
                    if ((textBox_duration.Text[i] < '0') || (textBox_duration.Text[i] > '9'))
                    {
                        textBox_duration.Text = this.mOldDuration;
                        textBox_duration.SelectionStart = index - 1;
                        textBox_duration.SelectionLength = selection;
                        break;
                    }
                }
            }

            // store string as new integer value
            try
            {
                mDuration = Convert.ToInt32(textBox_duration.Text);
            }
            catch (OverflowException)
            {
                mDuration = int.MaxValue;
            }
            catch
            {
                mDuration = 0;
            }

            mOldDuration = textBox_duration.Text;
        }

        /// <summary>
        /// Same clamp-then-write sequence as SetDelay, using the duration range.
        /// </summary>
        private void SetDuration()
        {
            int status = 0;

            // verify that the duration is in bounds
            if (mDuration < tDuration.minimum) mDuration = tDuration.minimum;
            if (mDuration > tDuration.maximum) mDuration = tDuration.maximum;

            // reupdate controls
            ViewerTimer t = (ViewerTimer)comboBox_selector.SelectedItem;
            if ((status = mCamera.setTimerDuration(t.Timer, mDuration)) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                RefreshTimerControls(true);
            }
            else
            {
                MessageBox.Show("Camera.setTimerDuration returns with error code " + status.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void textBox_duration_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (mUpdateFlag || e.KeyCode != Keys.Return) return;
            SetDuration();
        }

        private void button_duration_Click(object sender, EventArgs e)
        {
            if (mUpdateFlag) return;
            SetDuration();
        }


        /// <summary>
        /// Same log-scale mapping and end-position overrides as trackBar_delay_Scroll, applied to
        /// the duration range.
        /// </summary>
        private void trackBar_duration_Scroll(object sender, EventArgs e)
        {
            ViewerTimer t = (ViewerTimer)comboBox_selector.SelectedItem;
            int duration = (int) Math.Pow(10, trackBar_duration.Value / 100.0);

            if (trackBar_duration.Value == trackBar_duration.Maximum) // do not use exponential function to obtain maximum
            {
                duration = tDuration.maximum;
            }
            else
            {
                if (trackBar_duration.Value == trackBar_duration.Minimum) // do not use exponential function to obtain minimum
                {
                    duration = tDuration.minimum;
                }
            }


            int status = 0; // verify result of the set function call
            if ((status = mCamera.setTimerDuration(t.Timer, duration)) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                RefreshTimerControls(true);
            }
            else
            {
                MessageBox.Show("Camera.setTimerDuration returns with error code " + status.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Writes the chosen source for the selected timer. On success, the refresh rebuilds both
        /// combo boxes under mUpdateFlag. On failure, the combo box keeps the user's choice until
        /// the next refresh.
        /// </summary>
        private void comboBox_source_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mUpdateFlag) return;

            ViewerTimer t = (ViewerTimer)comboBox_selector.SelectedItem;
            ViewerTriggerSource ts = (ViewerTriggerSource)comboBox_source.SelectedItem;

            int status = 0;
            if ((status = mCamera.setTimerTriggerSource(t.Timer, ts.TriggerSource)) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                RefreshTimerControls(true);
            }
            else
            {
                MessageBox.Show("Camera.setTimerTriggerSource returns with error code " + status.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
 
        }

        /// <summary>
        /// Same write-then-refresh sequence as the source handler, for the activation of the
        /// selected timer.
        /// </summary>
        private void comboBox_activation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mUpdateFlag) return;

            ViewerTimer t = (ViewerTimer)comboBox_selector.SelectedItem;
            ViewerTriggerActivation ta = (ViewerTriggerActivation)comboBox_activation.SelectedItem;

            int status = 0;
            if ((status = mCamera.setTimerTriggerActivation(t.Timer, ta.TriggerActivation)) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
            {
                RefreshTimerControls(true);
            }
            else
            {
                MessageBox.Show("Camera.setTimerTriggerActivation returns with error code " + status.ToString(),
                    "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


        }

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose also disposes the child controls created in InitializeComponent.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.comboBox_selector = new ToolTipCombo();
            this.label_delay = new System.Windows.Forms.Label();
            this.trackBar_delay = new System.Windows.Forms.TrackBar();
            this.button_delay = new System.Windows.Forms.Button();
            this.textBox_delay = new System.Windows.Forms.TextBox();
            this.trackBar_duration = new System.Windows.Forms.TrackBar();
            this.button_duration = new System.Windows.Forms.Button();
            this.textBox_duration = new System.Windows.Forms.TextBox();
            this.label_duration = new System.Windows.Forms.Label();
            this.label_source = new System.Windows.Forms.Label();
            this.label_activation = new System.Windows.Forms.Label();
            this.comboBox_source = new System.Windows.Forms.ComboBox();
            this.comboBox_activation = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_delay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_duration)).BeginInit();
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
            // label_delay
            // 
            this.label_delay.AutoSize = true;
            this.label_delay.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_delay.Location = new System.Drawing.Point(-3, 26);
            this.label_delay.Name = "label_delay";
            this.label_delay.Size = new System.Drawing.Size(107, 13);
            this.label_delay.TabIndex = 38;
            this.label_delay.Text = "Delay in microsec";
            // 
            // trackBar_delay
            // 
            this.trackBar_delay.AllowDrop = true;
            this.trackBar_delay.AutoSize = false;
            this.trackBar_delay.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar_delay.Cursor = System.Windows.Forms.Cursors.Default;
            this.trackBar_delay.Location = new System.Drawing.Point(0, 66);
            this.trackBar_delay.Maximum = 100;
            this.trackBar_delay.Minimum = 5;
            this.trackBar_delay.Name = "trackBar_delay";
            this.trackBar_delay.Size = new System.Drawing.Size(150, 16);
            this.trackBar_delay.TabIndex = 41;
            this.trackBar_delay.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_delay.Value = 5;
            this.trackBar_delay.Scroll += new System.EventHandler(this.trackBar_delay_Scroll);
            // 
            // button_delay
            // 
            this.button_delay.BackColor = System.Drawing.SystemColors.Window;
            this.button_delay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_delay.Location = new System.Drawing.Point(104, 42);
            this.button_delay.Name = "button_delay";
            this.button_delay.Size = new System.Drawing.Size(46, 20);
            this.button_delay.TabIndex = 40;
            this.button_delay.Text = "set";
            this.button_delay.UseVisualStyleBackColor = false;
            this.button_delay.Click += new System.EventHandler(this.button_delay_Click);
            // 
            // textBox_delay
            // 
            this.textBox_delay.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_delay.Location = new System.Drawing.Point(0, 42);
            this.textBox_delay.Name = "textBox_delay";
            this.textBox_delay.Size = new System.Drawing.Size(100, 20);
            this.textBox_delay.TabIndex = 39;
            this.textBox_delay.TextChanged += new System.EventHandler(this.textBox_delay_TextChanged);
            this.textBox_delay.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_delay_KeyDown);
            // 
            // trackBar_duration
            // 
            this.trackBar_duration.AllowDrop = true;
            this.trackBar_duration.AutoSize = false;
            this.trackBar_duration.BackColor = System.Drawing.Color.AliceBlue;
            this.trackBar_duration.Cursor = System.Windows.Forms.Cursors.Default;
            this.trackBar_duration.Location = new System.Drawing.Point(0, 125);
            this.trackBar_duration.Maximum = 100;
            this.trackBar_duration.Minimum = 5;
            this.trackBar_duration.Name = "trackBar_duration";
            this.trackBar_duration.Size = new System.Drawing.Size(150, 16);
            this.trackBar_duration.TabIndex = 45;
            this.trackBar_duration.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_duration.Value = 5;
            this.trackBar_duration.Scroll += new System.EventHandler(this.trackBar_duration_Scroll);
            // 
            // button_duration
            // 
            this.button_duration.BackColor = System.Drawing.SystemColors.Window;
            this.button_duration.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_duration.Location = new System.Drawing.Point(104, 101);
            this.button_duration.Name = "button_duration";
            this.button_duration.Size = new System.Drawing.Size(46, 20);
            this.button_duration.TabIndex = 44;
            this.button_duration.Text = "set";
            this.button_duration.UseVisualStyleBackColor = false;
            this.button_duration.Click += new System.EventHandler(this.button_duration_Click);
            // 
            // textBox_duration
            // 
            this.textBox_duration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_duration.Location = new System.Drawing.Point(0, 101);
            this.textBox_duration.Name = "textBox_duration";
            this.textBox_duration.Size = new System.Drawing.Size(100, 20);
            this.textBox_duration.TabIndex = 43;
            this.textBox_duration.TextChanged += new System.EventHandler(this.textBox_duration_TextChanged);
            this.textBox_duration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_duration_KeyDown);
            // 
            // label_duration
            // 
            this.label_duration.AutoSize = true;
            this.label_duration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_duration.Location = new System.Drawing.Point(-3, 85);
            this.label_duration.Name = "label_duration";
            this.label_duration.Size = new System.Drawing.Size(123, 13);
            this.label_duration.TabIndex = 42;
            this.label_duration.Text = "Duration in microsec";
            // 
            // label_source
            // 
            this.label_source.AutoSize = true;
            this.label_source.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_source.Location = new System.Drawing.Point(-3, 145);
            this.label_source.Name = "label_source";
            this.label_source.Size = new System.Drawing.Size(126, 13);
            this.label_source.TabIndex = 46;
            this.label_source.Text = "Timer Trigger Source";
            // 
            // label_activation
            // 
            this.label_activation.AutoSize = true;
            this.label_activation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_activation.Location = new System.Drawing.Point(-3, 191);
            this.label_activation.Name = "label_activation";
            this.label_activation.Size = new System.Drawing.Size(143, 13);
            this.label_activation.TabIndex = 50;
            this.label_activation.Text = "Timer Trigger Activation";
            // 
            // comboBox_source
            // 
            this.comboBox_source.FormattingEnabled = true;
            this.comboBox_source.Location = new System.Drawing.Point(0, 161);
            this.comboBox_source.Name = "comboBox_source";
            this.comboBox_source.Size = new System.Drawing.Size(150, 21);
            this.comboBox_source.TabIndex = 52;
            this.comboBox_source.SelectedIndexChanged += new System.EventHandler(this.comboBox_source_SelectedIndexChanged);
            // 
            // comboBox_activation
            // 
            this.comboBox_activation.FormattingEnabled = true;
            this.comboBox_activation.Location = new System.Drawing.Point(0, 209);
            this.comboBox_activation.Name = "comboBox_activation";
            this.comboBox_activation.Size = new System.Drawing.Size(150, 21);
            this.comboBox_activation.TabIndex = 53;
            this.comboBox_activation.SelectedIndexChanged += new System.EventHandler(this.comboBox_activation_SelectedIndexChanged);
            // 
            // TimerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.comboBox_activation);
            this.Controls.Add(this.comboBox_source);
            this.Controls.Add(this.label_activation);
            this.Controls.Add(this.label_source);
            this.Controls.Add(this.trackBar_duration);
            this.Controls.Add(this.button_duration);
            this.Controls.Add(this.textBox_duration);
            this.Controls.Add(this.label_duration);
            this.Controls.Add(this.trackBar_delay);
            this.Controls.Add(this.button_delay);
            this.Controls.Add(this.textBox_delay);
            this.Controls.Add(this.label_delay);
            this.Controls.Add(this.comboBox_selector);
            this.Name = "TimerControl";
            this.Size = new System.Drawing.Size(150, 237);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_delay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_duration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private ToolTipCombo comboBox_selector;
        private System.Windows.Forms.Label label_delay;
        private System.Windows.Forms.TrackBar trackBar_delay;
        private System.Windows.Forms.Button button_delay;
        private System.Windows.Forms.TextBox textBox_delay;
        private System.Windows.Forms.TrackBar trackBar_duration;
        private System.Windows.Forms.Button button_duration;
        private System.Windows.Forms.TextBox textBox_duration;
        private System.Windows.Forms.Label label_duration;
        private System.Windows.Forms.Label label_source;
        private System.Windows.Forms.Label label_activation;
        private System.Windows.Forms.ComboBox comboBox_source;
        private System.Windows.Forms.ComboBox comboBox_activation;
    }
}
