/*
 * A user control that shows a camera's automatic gain mode and the highest gain that mode may
 * reach, and writes changes back to the camera. The constructor fills the drop-down from the modes
 * the camera reports. RefreshAutoGainControls then reads the gain maximum and its range, and
 * enables or disables the maximum widgets. While the user types, the text box keeps mMaxGain in
 * step with the text. The Enter key and the set button both clamp that value to the range before
 * sending it. Each successful write is followed by a refresh, so the widgets show what the camera
 * reports afterwards.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
	public class AutoGainControl : bgapiViewer.Extended_API_controls.PropStateControl
	{
		private BGAPI.Camera mCamera;
		private CameraForm mCamForm;
	
	
		public AutoGainControl (BGAPI.Camera camera, CameraForm camform)
		{
			//
			// Erforderlich für die Unterstützung des Windows Forms-Designer
			//
			this.AGCState = new BGAPI.BGAPI_FeatureState();
			this.tAutomaticMode = new BGAPI.BGAPIX_TypeListINT();
			this.tMaxGain = new BGAPI.BGAPIX_TypeRangeFLOAT();
			this.mMaxGain = 0.0f;
			
			InitializeComponent();

			mCamera = camera;
			mCamForm = camform;

			// If the mode query fails, the constructor returns with the control still enabled but
			// with an empty drop-down and no maximum shown.
			if (mCamera.getGainAutoMode(ref this.AGCState, ref this.tAutomaticMode) != (int)BGAPI_RetCode.SUCCESS) return;
			if (AGCState.bIsAvail == false)
			{
				this.Enabled = false;
				return;
			}
			
			// add automatic modes
			for(int i = 0; i < tAutomaticMode.length; i++)
			{
				ViewerAutomaticMode v_am = new ViewerAutomaticMode((BGAPI.BGAPI_AutomaticMode)(tAutomaticMode.array[i]));
				comboBox_automaticmode.Items.Add(v_am);
			}
			comboBox_automaticmode.AdjustDropDownWidth();
			// tAutomaticMode.current is used as a list index, which works because items were added
			// in array order. The index change raises SelectedIndexChanged, which writes that mode
			// back to the camera and refreshes the maximum.
			comboBox_automaticmode.SelectedIndex = tAutomaticMode.current;
			// The refresh returns false only when the maximum query fails.
			if (RefreshAutoGainControls() != true)
			{
				this.Enabled = false;
			}
		
		}

		private BGAPI.BGAPI_FeatureState AGCState;
		private BGAPI.BGAPIX_TypeListINT tAutomaticMode;
		private BGAPI.BGAPIX_TypeRangeFLOAT tMaxGain;
		private float mMaxGain;

		private System.Windows.Forms.Label label7;
		private ToolTipCombo comboBox_automaticmode;
		private System.Windows.Forms.TextBox textBox_maxgain;
		private System.Windows.Forms.Label label_max;
		private System.Windows.Forms.Button button_max;
		private System.ComponentModel.Container components = null;


		public class ViewerAutomaticMode
		{
			public BGAPI.BGAPI_AutomaticMode AutomaticMode;

			public ViewerAutomaticMode(BGAPI.BGAPI_AutomaticMode am)
			{
				AutomaticMode = am;
			}

			/// <summary>
			/// Names that begin with the prefix are shown without it. Other names are shown
			/// unchanged.
			/// </summary>
			public override string ToString()
			{
				string prefix = "BGAPI_AUTOMATICMODE_";
				string res = AutomaticMode.ToString();

				if (res.IndexOf(prefix, 0) == 0)
				{
					res = res.Substring(prefix.Length);
				}

				return res;
			}
		}


		/// <summary>
		/// Die Bereinigung aller verwendeten Ressourcen.
		/// </summary>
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

		#region Vom Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. Der Inhalt der Methode darf
		/// nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.label7 = new System.Windows.Forms.Label();
			this.comboBox_automaticmode = new ToolTipCombo();
			this.textBox_maxgain = new System.Windows.Forms.TextBox();
			this.label_max = new System.Windows.Forms.Label();
			this.button_max = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label7.Location = new System.Drawing.Point(0, 4);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(98, 13);
			this.label7.TabIndex = 30;
			this.label7.Text = "Automatic Mode";
			// 
			// comboBox_automaticmode
			// 
			this.comboBox_automaticmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_automaticmode.FormattingEnabled = true;
			this.comboBox_automaticmode.Location = new System.Drawing.Point(3, 20);
			this.comboBox_automaticmode.Name = "comboBox_automaticmode";
			this.comboBox_automaticmode.Size = new System.Drawing.Size(143, 21);
			this.comboBox_automaticmode.TabIndex = 31;
			this.comboBox_automaticmode.SelectedIndexChanged += new System.EventHandler(this.comboBox_automaticmode_SelectedIndexChanged);
			// 
			// textBox_maxgain
			// 
			this.textBox_maxgain.Location = new System.Drawing.Point(3, 62);
			this.textBox_maxgain.Name = "textBox_maxgain";
			this.textBox_maxgain.Size = new System.Drawing.Size(91, 20);
			this.textBox_maxgain.TabIndex = 40;
			this.textBox_maxgain.TextChanged += new System.EventHandler(this.textBox_maxgain_TextChanged);
			this.textBox_maxgain.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_maxgain_KeyDown);
			// 
			// label_max
			// 
			this.label_max.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_max.Location = new System.Drawing.Point(0, 44);
			this.label_max.Name = "label_max";
			this.label_max.Size = new System.Drawing.Size(134, 15);
			this.label_max.TabIndex = 39;
			this.label_max.Text = "maximum Gain";
			// 
			// button_max
			// 
			this.button_max.BackColor = System.Drawing.SystemColors.Window;
			this.button_max.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_max.Location = new System.Drawing.Point(100, 61);
			this.button_max.Name = "button_max";
			this.button_max.Size = new System.Drawing.Size(46, 20);
			this.button_max.TabIndex = 42;
			this.button_max.Text = "set";
			this.button_max.UseVisualStyleBackColor = false;
			this.button_max.Click += new System.EventHandler(this.button_max_Click);
			// 
			// AutoGainControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.button_max);
			this.Controls.Add(this.textBox_maxgain);
			this.Controls.Add(this.label_max);
			this.Controls.Add(this.comboBox_automaticmode);
			this.Controls.Add(this.label7);
			this.Name = "AutoGainControl";
			this.Size = new System.Drawing.Size(150, 91);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private bool RefreshAutoGainControls()
		{
			// this function will fail if the camera is disconnected while the camera form is opened ! 
			BGAPI.BGAPI_FeatureState fs = new BGAPI.BGAPI_FeatureState();

			// This fills tMaxGain with the current value and the range that the key and button
			// handlers clamp to later.
			if (mCamera.getGainAutoMaximum(ref fs, ref tMaxGain) != (int)BGAPI_RetCode.SUCCESS) return false;
			// When the maximum is locked or unavailable, the widgets are disabled but the text and
			// mMaxGain keep their old values.
			if ((fs.bIsAvail == false) || (fs.bIsLock == true))
			{
				label_max.Enabled = false;
				textBox_maxgain.Enabled = false;
				button_max.Enabled = false;
			}
			else
			{
				label_max.Enabled = true;
				textBox_maxgain.Enabled = true;
				button_max.Enabled = true;
				// Setting Text raises TextChanged, which parses it into mMaxGain and mOldMax. The
				// next line then replaces mMaxGain with the exact float.
				textBox_maxgain.Text = tMaxGain.current.ToString();
				mMaxGain = tMaxGain.current;
			}

			return true;
		}

		private void comboBox_automaticmode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (mCamera.setGainAutoMode(((ViewerAutomaticMode)comboBox_automaticmode.SelectedItem).AutomaticMode) == (int)BGAPI_RetCode.SUCCESS)
			{
				RefreshAutoGainControls();
			}
		}

		/// <summary>
		/// This holds the last accepted text, which is restored when an invalid character appears.
		/// It is null until the first TextChanged.
		/// </summary>
		private string mOldMax;

		private void textBox_maxgain_TextChanged(object sender, System.EventArgs e)
		{
			// check input
			int start = textBox_maxgain.SelectionStart;
			int length = textBox_maxgain.SelectionLength;

			if (textBox_maxgain.Text.Length > 0)
			{
				for(int i = 0; i < textBox_maxgain.Text.Length; i++)
				{
					// Each character must be a digit or the current culture's currency decimal
					// separator. A minus sign is rejected, so negative values cannot be typed.
					// Repeated separators pass this check and are caught by the parse below.
					if ((!(textBox_maxgain.Text[i]<'0' || textBox_maxgain.Text[i]>'9')) || (String.CompareOrdinal(textBox_maxgain.Text[i].ToString(), System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator) == 0))
					{}
					else
					{
						textBox_maxgain.Text = mOldMax;
						// The caret moves back one place, on the assumption that the rejected
						// character was typed just before it. Restoring the text raises this
						// handler again with the old text.
						textBox_maxgain.SelectionStart = start - 1;
						textBox_maxgain.SelectionLength = length;
						break;
					}
				}
			}

			// get the value for display
			try
			{
				// The parse uses the current culture. For example, with a comma separator, "2,5"
				// gives 2.5.
				mMaxGain = (float)Convert.ToDouble(textBox_maxgain.Text);
			}
			catch
			{
				// Empty or unparsable text falls back to the camera's current maximum, so setting
				// it leaves the maximum as it is and shows the camera's value again.
				mMaxGain = tMaxGain.current;
			}

			mOldMax = textBox_maxgain.Text;
		
		}

		private void textBox_maxgain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// check input for unplausible values
			int ret;
			if (e.KeyCode == Keys.Enter)
			{
				// The value is clamped to the camera's range before writing. For example, with a
				// range of 0 to 12, a typed 20 is sent as 12.
				if ( mMaxGain < tMaxGain.minimum ) mMaxGain = tMaxGain.minimum;
				if ( mMaxGain > tMaxGain.maximum ) mMaxGain = tMaxGain.maximum;

				ret = mCamera.setGainAutoMaximum(mMaxGain);
				if (ret != (int)BGAPI_RetCode.SUCCESS)
				{
					MessageBox.Show("Camera.setGainAutoMaximum returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else RefreshAutoGainControls();
			}
		}

		/// <summary>
		/// The button follows the same clamp, write and refresh steps as the Enter key.
		/// </summary>
		private void button_max_Click(object sender, System.EventArgs e)
		{
			// check input for unplausible values
			int ret;
			if (mMaxGain < tMaxGain.minimum) mMaxGain = tMaxGain.minimum;
			if (mMaxGain > tMaxGain.maximum) mMaxGain = tMaxGain.maximum;

			ret = mCamera.setGainAutoMaximum(mMaxGain);
			if (ret != (int)BGAPI_RetCode.SUCCESS)
			{
				MessageBox.Show("Camera.setGainAutoMaximum returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else RefreshAutoGainControls();
		
		}
	}
}
