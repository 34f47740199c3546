/*
 * Shows and edits two camera multicast settings, image multicast and message multicast, in
 * separate group boxes. Each setting is an enabled flag plus four address octets. The constructor
 * reads both settings through the Camera getters and disables the whole control, or one group box,
 * when a feature is unavailable or locked. Each octet box filters edits in its TextChanged
 * handler, keeping only digit strings that fit in a byte and otherwise reverting to the last
 * accepted text. The Set button, or Return in any octet box, parses all four boxes and writes them
 * with the matching Camera setter. It then re-reads both settings, so the boxes show what the
 * camera reports.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// Summary description for Multicast
	/// </summary>
	public class MulticastControl : bgapiViewer.Extended_API_controls.PropStateControl
	{
		private System.Windows.Forms.GroupBox groupBox_multicast;
		private System.Windows.Forms.TextBox textBox_ip3;
		private System.Windows.Forms.TextBox textBox_ip2;
		private System.Windows.Forms.TextBox textBox_ip1;
		private System.Windows.Forms.TextBox textBox_ip0;
		private System.Windows.Forms.Button button_set;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox checkBox_enable;
		private System.Windows.Forms.GroupBox groupBox_mmulticast;
		private System.Windows.Forms.CheckBox checkBox_menable;
		private System.Windows.Forms.TextBox textBox_mip3;
		private System.Windows.Forms.TextBox textBox_mip2;
		private System.Windows.Forms.TextBox textBox_mip1;
		private System.Windows.Forms.TextBox textBox_mip0;
		private System.Windows.Forms.Button button_mset;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// While true, SetMulticastIP and SetMulticastMessageIP do nothing.
		/// RefreshMulticastControlControls raises it while it writes the checkboxes and octet
		/// boxes.
		/// </summary>
		private bool m_DisableRefresh = false;

		/// <summary>
		/// Each state and array pair is filled by reference by a Camera getter. Array entries 0 to
		/// 3 are shown left to right in the boxes suffixed 0 to 3. The TextChanged handlers also
		/// write single entries as the user types.
		/// </summary>
		private BGAPI_FeatureState MulticastState = new BGAPI_FeatureState();
		private BGAPIX_TypeArrayBYTE tMulticastIP = new BGAPIX_TypeArrayBYTE();
		private BGAPI_FeatureState MulticastMessageState = new BGAPI_FeatureState();
		private BGAPIX_TypeArrayBYTE tMulticastMessageIP = new BGAPIX_TypeArrayBYTE();

		private Camera mCamera;
		/// <summary>
		/// Re-entry guards: a handler sets its flag while it puts the old text back, so the
		/// TextChanged event raised by that assignment returns at once.
		/// </summary>
		private bool mbTextIp0_ischanging = false;
		private bool mbTextIp1_ischanging = false;
		private bool mbTextIp2_ischanging = false;
		private bool mbTextIp3_ischanging = false;
		/// <summary>
		/// Last text each box accepted, used to undo a rejected edit. Each stays null until its
		/// box's TextChanged handler first accepts a value, because the designer sets the initial
		/// "0" before subscribing the handler.
		/// </summary>
		private string mOldIP0;
		private string mOldIP1;
		private string mOldIP2;
		private string mOldIP3;
		private bool mbTextMIp0_ischanging = false;
		private bool mbTextMIp1_ischanging = false;
		private bool mbTextMIp2_ischanging = false;
		private bool mbTextMIp3_ischanging = false;
		private string mOldMIP0;
		private string mOldMIP1;
		private string mOldMIP2;
		private string mOldMIP3;

		/// <summary>
		/// mCamera must be assigned before RefreshMulticastControlControls runs, because the
		/// refresh calls the camera getters. A failed read leaves the whole control disabled.
		/// </summary>
		public MulticastControl(Camera camera)
		{
			InitializeComponent();
			mCamera = camera;
			bool bSuccess = RefreshMulticastControlControls();
			if (!bSuccess) { this.Enabled = false; }
			else
			{
				// This combined check decides whether the control stays enabled at all: one usable
				// group keeps it enabled.
				bSuccess = (MulticastState.bIsAvail && !MulticastState.bIsLock) || (MulticastMessageState.bIsAvail && !MulticastMessageState.bIsLock);
				if (!bSuccess) { this.Enabled = false; }
				else
				{
					// This branch is reached only when at least one group is usable. If image
					// multicast is not, message multicast must be, so only the image group is
					// disabled.
					bSuccess = MulticastState.bIsAvail && !MulticastState.bIsLock;
					if (!bSuccess) { groupBox_multicast.Enabled = false; }
					else
					{
						bSuccess = MulticastMessageState.bIsAvail && !MulticastMessageState.bIsLock;
						if (!bSuccess) { groupBox_mmulticast.Enabled = false; }
					}
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing) { if(components != null) { components.Dispose(); } }
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			groupBox_multicast = new System.Windows.Forms.GroupBox();
			checkBox_enable = new System.Windows.Forms.CheckBox();
			textBox_ip3 = new System.Windows.Forms.TextBox();
			textBox_ip2 = new System.Windows.Forms.TextBox();
			textBox_ip1 = new System.Windows.Forms.TextBox();
			textBox_ip0 = new System.Windows.Forms.TextBox();
			button_set = new System.Windows.Forms.Button();
			label4 = new System.Windows.Forms.Label();
			groupBox_mmulticast = new System.Windows.Forms.GroupBox();
			checkBox_menable = new System.Windows.Forms.CheckBox();
			textBox_mip3 = new System.Windows.Forms.TextBox();
			textBox_mip2 = new System.Windows.Forms.TextBox();
			textBox_mip1 = new System.Windows.Forms.TextBox();
			textBox_mip0 = new System.Windows.Forms.TextBox();
			button_mset = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			groupBox_multicast.SuspendLayout();
			groupBox_mmulticast.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox_multicast
			// 
			groupBox_multicast.Controls.Add(checkBox_enable);
			groupBox_multicast.Controls.Add(textBox_ip3);
			groupBox_multicast.Controls.Add(textBox_ip2);
			groupBox_multicast.Controls.Add(textBox_ip1);
			groupBox_multicast.Controls.Add(textBox_ip0);
			groupBox_multicast.Controls.Add(button_set);
			groupBox_multicast.Controls.Add(label4);
			groupBox_multicast.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			groupBox_multicast.Location = new System.Drawing.Point(0, 0);
			groupBox_multicast.Name = "groupBox_multicast";
			groupBox_multicast.Size = new System.Drawing.Size(172, 96);
			groupBox_multicast.TabIndex = 17;
			groupBox_multicast.TabStop = false;
			groupBox_multicast.Text = "Image Multicast";
			// 
			// checkBox_enable
			// 
			checkBox_enable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			checkBox_enable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			checkBox_enable.Location = new System.Drawing.Point(8, 16);
			checkBox_enable.Name = "checkBox_enable";
			checkBox_enable.Size = new System.Drawing.Size(104, 24);
			checkBox_enable.TabIndex = 16;
			checkBox_enable.Text = "Enabled";
			// 
			// textBox_ip3
			// 
			textBox_ip3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBox_ip3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			textBox_ip3.Location = new System.Drawing.Point(143, 40);
			textBox_ip3.Name = "textBox_ip3";
			textBox_ip3.Size = new System.Drawing.Size(24, 20);
			textBox_ip3.TabIndex = 7;
			textBox_ip3.Text = "0";
			textBox_ip3.TextChanged += new System.EventHandler(textBox_ip3_TextChanged);
			textBox_ip3.KeyDown += new System.Windows.Forms.KeyEventHandler(textBox_ip3_KeyDown);
			// 
			// textBox_ip2
			// 
			textBox_ip2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBox_ip2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			textBox_ip2.Location = new System.Drawing.Point(119, 40);
			textBox_ip2.Name = "textBox_ip2";
			textBox_ip2.Size = new System.Drawing.Size(24, 20);
			textBox_ip2.TabIndex = 6;
			textBox_ip2.Text = "0";
			textBox_ip2.TextChanged += new System.EventHandler(textBox_ip2_TextChanged);
			textBox_ip2.KeyDown += new System.Windows.Forms.KeyEventHandler(textBox_ip2_KeyDown);
			// 
			// textBox_ip1
			// 
			textBox_ip1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBox_ip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			textBox_ip1.Location = new System.Drawing.Point(95, 40);
			textBox_ip1.Name = "textBox_ip1";
			textBox_ip1.Size = new System.Drawing.Size(24, 20);
			textBox_ip1.TabIndex = 5;
			textBox_ip1.Text = "0";
			textBox_ip1.TextChanged += new System.EventHandler(textBox_ip1_TextChanged);
			textBox_ip1.KeyDown += new System.Windows.Forms.KeyEventHandler(textBox_ip1_KeyDown);
			// 
			// textBox_ip0
			// 
			textBox_ip0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBox_ip0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			textBox_ip0.Location = new System.Drawing.Point(71, 40);
			textBox_ip0.Name = "textBox_ip0";
			textBox_ip0.Size = new System.Drawing.Size(24, 20);
			textBox_ip0.TabIndex = 4;
			textBox_ip0.Text = "0";
			textBox_ip0.TextChanged += new System.EventHandler(textBox_ip0_TextChanged);
			textBox_ip0.KeyDown += new System.Windows.Forms.KeyEventHandler(textBox_ip0_KeyDown);
			// 
			// button_set
			// 
			button_set.BackColor = System.Drawing.SystemColors.Window;
			button_set.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			button_set.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			button_set.Location = new System.Drawing.Point(8, 65);
			button_set.Name = "button_set";
			button_set.Size = new System.Drawing.Size(159, 23);
			button_set.TabIndex = 4;
			button_set.Text = "Set";
			button_set.UseVisualStyleBackColor = false;
			button_set.Click += new System.EventHandler(button_set_Click);
			// 
			// label4
			// 
			label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label4.Location = new System.Drawing.Point(6, 42);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(72, 16);
			label4.TabIndex = 1;
			label4.Text = "Multicast IP";
			// 
			// groupBox_mmulticast
			// 
			groupBox_mmulticast.Controls.Add(checkBox_menable);
			groupBox_mmulticast.Controls.Add(textBox_mip3);
			groupBox_mmulticast.Controls.Add(textBox_mip2);
			groupBox_mmulticast.Controls.Add(textBox_mip1);
			groupBox_mmulticast.Controls.Add(textBox_mip0);
			groupBox_mmulticast.Controls.Add(button_mset);
			groupBox_mmulticast.Controls.Add(label1);
			groupBox_mmulticast.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle.Bold)), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			groupBox_mmulticast.Location = new System.Drawing.Point(1, 104);
			groupBox_mmulticast.Name = "groupBox_mmulticast";
			groupBox_mmulticast.Size = new System.Drawing.Size(172, 96);
			groupBox_mmulticast.TabIndex = 18;
			groupBox_mmulticast.TabStop = false;
			groupBox_mmulticast.Text = "Message Multicast";
			// 
			// checkBox_menable
			// 
			checkBox_menable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			checkBox_menable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			checkBox_menable.Location = new System.Drawing.Point(8, 16);
			checkBox_menable.Name = "checkBox_menable";
			checkBox_menable.Size = new System.Drawing.Size(104, 24);
			checkBox_menable.TabIndex = 16;
			checkBox_menable.Text = "Enabled";
			// 
			// textBox_mip3
			// 
			textBox_mip3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBox_mip3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			textBox_mip3.Location = new System.Drawing.Point(143, 40);
			textBox_mip3.Name = "textBox_mip3";
			textBox_mip3.Size = new System.Drawing.Size(24, 20);
			textBox_mip3.TabIndex = 7;
			textBox_mip3.Text = "0";
			textBox_mip3.TextChanged += new System.EventHandler(textBox_mip3_TextChanged);
			textBox_mip3.KeyDown += new System.Windows.Forms.KeyEventHandler(textBox_mip3_KeyDown);
			// 
			// textBox_mip2
			// 
			textBox_mip2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBox_mip2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			textBox_mip2.Location = new System.Drawing.Point(119, 40);
			textBox_mip2.Name = "textBox_mip2";
			textBox_mip2.Size = new System.Drawing.Size(24, 20);
			textBox_mip2.TabIndex = 6;
			textBox_mip2.Text = "0";
			textBox_mip2.TextChanged += new System.EventHandler(textBox_mip2_TextChanged);
			textBox_mip2.KeyDown += new System.Windows.Forms.KeyEventHandler(textBox_mip2_KeyDown);
			// 
			// textBox_mip1
			// 
			textBox_mip1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBox_mip1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			textBox_mip1.Location = new System.Drawing.Point(95, 40);
			textBox_mip1.Name = "textBox_mip1";
			textBox_mip1.Size = new System.Drawing.Size(24, 20);
			textBox_mip1.TabIndex = 5;
			textBox_mip1.Text = "0";
			textBox_mip1.TextChanged += new System.EventHandler(textBox_mip1_TextChanged);
			textBox_mip1.KeyDown += new System.Windows.Forms.KeyEventHandler(textBox_mip1_KeyDown);
			// 
			// textBox_mip0
			// 
			textBox_mip0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			textBox_mip0.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			textBox_mip0.Location = new System.Drawing.Point(71, 40);
			textBox_mip0.Name = "textBox_mip0";
			textBox_mip0.Size = new System.Drawing.Size(24, 20);
			textBox_mip0.TabIndex = 4;
			textBox_mip0.Text = "0";
			textBox_mip0.TextChanged += new System.EventHandler(textBox_mip0_TextChanged);
			textBox_mip0.KeyDown += new System.Windows.Forms.KeyEventHandler(textBox_mip0_KeyDown);
			// 
			// button_mset
			// 
			button_mset.BackColor = System.Drawing.SystemColors.Window;
			button_mset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			button_mset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			button_mset.Location = new System.Drawing.Point(8, 65);
			button_mset.Name = "button_mset";
			button_mset.Size = new System.Drawing.Size(159, 23);
			button_mset.TabIndex = 4;
			button_mset.Text = "Set";
			button_mset.UseVisualStyleBackColor = false;
			button_mset.Click += new System.EventHandler(button_mset_Click);
			// 
			// label1
			// 
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			label1.Location = new System.Drawing.Point(6, 42);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(72, 16);
			label1.TabIndex = 1;
			label1.Text = "Multicast IP";
			// 
			// MulticastControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(groupBox_mmulticast);
			this.Controls.Add(groupBox_multicast);
			this.Name = "MulticastControl";
			this.Size = new System.Drawing.Size(175, 205);
			groupBox_multicast.ResumeLayout(false);
			groupBox_multicast.PerformLayout();
			groupBox_mmulticast.ResumeLayout(false);
			groupBox_mmulticast.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Returns false, without touching any box, as soon as either Camera getter returns
		/// something other than SUCCESS. Otherwise it fills each group that is available and not
		/// locked, and returns true. A group that fails this test keeps whatever its boxes showed
		/// before.
		/// </summary>
		private bool RefreshMulticastControlControls()
		{
			bool bSuccess = mCamera.getMulticast(ref MulticastState, ref tMulticastIP) == (int)BGAPI_RetCode.SUCCESS;
			if (!bSuccess) { return false; }

			bSuccess = mCamera.getMulticastMessage(ref MulticastMessageState, ref tMulticastMessageIP) == (int)BGAPI_RetCode.SUCCESS;
			if (!bSuccess) { return false; }

			// Setting this here blocks the two Set methods from running while the boxes are
			// refilled below.
			m_DisableRefresh = true;
			bSuccess = MulticastState.bIsAvail && !MulticastState.bIsLock;
			if (bSuccess)
			{
				checkBox_enable.Checked = MulticastState.bIsEnabled;
				// Each Text assignment fires that box's TextChanged handler. The handler re-parses
				// the value and stores it as the last accepted text. For a three-digit value such
				// as 192 it also calls Focus on the next box.
				textBox_ip0.Text = tMulticastIP.array[0].ToString();
				textBox_ip1.Text = tMulticastIP.array[1].ToString();
				textBox_ip2.Text = tMulticastIP.array[2].ToString();
				textBox_ip3.Text = tMulticastIP.array[3].ToString();
			}

			bSuccess = MulticastMessageState.bIsAvail && !MulticastMessageState.bIsLock;
			if (bSuccess)
			{
				checkBox_menable.Checked = MulticastMessageState.bIsEnabled;
				textBox_mip0.Text = tMulticastMessageIP.array[0].ToString();
				textBox_mip1.Text = tMulticastMessageIP.array[1].ToString();
				textBox_mip2.Text = tMulticastMessageIP.array[2].ToString();
				textBox_mip3.Text = tMulticastMessageIP.array[3].ToString();
			}

			m_DisableRefresh = false;
			return true;
		
		}


		/// <summary>
		/// Reads all four boxes again instead of trusting the entries the TextChanged handlers
		/// stored. On success the camera is re-read, so the boxes end up showing the camera's
		/// values.
		/// </summary>
		private void SetMulticastIP()
		{
			if (!m_DisableRefresh)
			{
				byte octet = 0;
				try
				{
					// An empty box fails here, unlike in TextChanged, where empty counts as 0. For
					// example, boxes 239, empty, 0 and 1 produce the message "Multicast IP
					// 239..0.1 is not valid". Entries parsed before the failing box already hold
					// their new values.
					octet = Convert.ToByte(textBox_ip0.Text);
					tMulticastIP.array[0] = octet;
					octet = Convert.ToByte(textBox_ip1.Text);
					tMulticastIP.array[1] = octet;
					octet = Convert.ToByte(textBox_ip2.Text);
					tMulticastIP.array[2] = octet;
					octet = Convert.ToByte(textBox_ip3.Text);
					tMulticastIP.array[3] = octet;
				}
				catch
				{
					string szIP = textBox_ip0.Text + "." + textBox_ip1.Text + "." + textBox_ip2.Text + "." + textBox_ip3.Text;
					MessageBox.Show("Multicast IP " + szIP + " is not valid.", "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				// The checkbox is sent together with the address, so Set also applies a changed
				// enabled state.
				int ret = mCamera.setMulticast(checkBox_enable.Checked, tMulticastIP.array);
				if (!(ret == (int)BGAPI_RetCode.SUCCESS))
				{
					MessageBox.Show("Camera.setMulticast returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// Its return value is ignored. If the read-back fails, the boxes keep the text the
				// user entered.
				RefreshMulticastControlControls();
			}
		}

		private void button_set_Click(object sender, System.EventArgs e)
		{
			SetMulticastIP();
		}

		/// <summary>
		/// Per-keystroke filter for octet 0. Text containing any character outside '0' to '9' is
		/// reverted at once. Digit text that does not fit in a byte is reverted in the catch block.
		/// Accepted text is stored in tMulticastIP.array[0] and in mOldIP0.
		/// </summary>
		private void textBox_ip0_TextChanged(object sender, System.EventArgs e)
		{
			if (mbTextIp0_ischanging) return;

			// The selection is captured before any revert so the caret can be put back afterwards.
			int oldselstart = textBox_ip0.SelectionStart;
			int oldsellength = textBox_ip0.SelectionLength;			
			if (textBox_ip0.Text.Length > 0)
			{					
				for (int i = 0; i < textBox_ip0.Text.Length; i++)
				{
					if ((textBox_ip0.Text[i] >= '0') && (textBox_ip0.Text[i] <= '9')) continue;
					else 
					{
						mbTextIp0_ischanging = true;
						textBox_ip0.Text = mOldIP0;
						mbTextIp0_ischanging = false;
						// Minus one steps back over the single rejected character. For example,
						// with "12" and the caret at 2, typing "a" gives "12a" with the caret at
						// 3. The text returns to "12" and the caret to 2.
						textBox_ip0.SelectionStart = oldselstart - 1;
						textBox_ip0.SelectionLength = oldsellength;
						return;
					}
				}
			}

			try
			{
				// Convert.ToByte throws OverflowException above 255. For example, "25" followed by
				// typing "6" gives "256", which the catch block turns back into "25". Empty text
				// is stored as 0.
				if (textBox_ip0.Text.Length > 0) tMulticastIP.array[0] = Convert.ToByte(textBox_ip0.Text);
				else tMulticastIP.array[0] = 0;
				
				mOldIP0 = textBox_ip0.Text;
				// Three digits fill an octet, so focus moves on. "007" also counts and stores 7.
				if (textBox_ip0.Text.Length == 3) textBox_ip1.Focus();
			}
			catch
			{
				mbTextIp0_ischanging = true;
				textBox_ip0.Text = mOldIP0;
				mbTextIp0_ischanging = false;
				textBox_ip0.SelectionStart = oldselstart - 1;
				textBox_ip0.SelectionLength = oldsellength;
			}
		}

		/// <summary>
		/// Same filtering as textBox_ip0_TextChanged, for array entry 1, with mOldIP1 as the undo
		/// text; three digits move focus to textBox_ip2.
		/// </summary>
		private void textBox_ip1_TextChanged(object sender, System.EventArgs e)
		{
			if (mbTextIp1_ischanging) return;

			int oldselstart = textBox_ip1.SelectionStart;
			int oldsellength = textBox_ip1.SelectionLength;			
			if (textBox_ip1.Text.Length > 0)
			{					
				for (int i = 0; i < textBox_ip1.Text.Length; i++)
				{
					if ((textBox_ip1.Text[i] >= '0') && (textBox_ip1.Text[i] <= '9')) continue;
					else 
					{
						mbTextIp1_ischanging = true;
						textBox_ip1.Text = mOldIP1;
						mbTextIp1_ischanging = false;
						textBox_ip1.SelectionStart = oldselstart - 1;
						textBox_ip1.SelectionLength = oldsellength;
						return;
					}
				}
			}

			try
			{
				if (textBox_ip1.Text.Length > 0) tMulticastIP.array[1] = Convert.ToByte(textBox_ip1.Text);
				else tMulticastIP.array[1] = 0;
				
				mOldIP1 = textBox_ip1.Text;
				if (textBox_ip1.Text.Length == 3) textBox_ip2.Focus();
			}
			catch
			{
				mbTextIp1_ischanging = true;
				textBox_ip1.Text = mOldIP1;
				mbTextIp1_ischanging = false;
				textBox_ip1.SelectionStart = oldselstart - 1;
				textBox_ip1.SelectionLength = oldsellength;
			}
		}

		/// <summary>
		/// Same filtering for array entry 2, with mOldIP2 as the undo text; three digits move focus
		/// to textBox_ip3.
		/// </summary>
		private void textBox_ip2_TextChanged(object sender, System.EventArgs e)
		{
			if (mbTextIp2_ischanging) return;

			int oldselstart = textBox_ip2.SelectionStart;
			int oldsellength = textBox_ip2.SelectionLength;			
			if (textBox_ip2.Text.Length > 0)
			{					
				for (int i = 0; i < textBox_ip2.Text.Length; i++)
				{
					if ((textBox_ip2.Text[i] >= '0') && (textBox_ip2.Text[i] <= '9')) continue;
					else 
					{
						mbTextIp2_ischanging = true;
						textBox_ip2.Text = mOldIP2;
						mbTextIp2_ischanging = false;
						textBox_ip2.SelectionStart = oldselstart - 1;
						textBox_ip2.SelectionLength = oldsellength;
						return;
					}
				}
			}

			try
			{
				if (textBox_ip2.Text.Length > 0) tMulticastIP.array[2] = Convert.ToByte(textBox_ip2.Text);
				else tMulticastIP.array[2] = 0;
				
				mOldIP2 = textBox_ip2.Text;
				if (textBox_ip2.Text.Length == 3) textBox_ip3.Focus();
			}
			catch
			{
				mbTextIp2_ischanging = true;
				textBox_ip2.Text = mOldIP2;
				mbTextIp2_ischanging = false;
				textBox_ip2.SelectionStart = oldselstart - 1;
				textBox_ip2.SelectionLength = oldsellength;
			}
		}

		/// <summary>
		/// Same filtering for array entry 3, the last octet.
		/// </summary>
		private void textBox_ip3_TextChanged(object sender, System.EventArgs e)
		{
			if (mbTextIp3_ischanging) return;

			int oldselstart = textBox_ip3.SelectionStart;
			int oldsellength = textBox_ip3.SelectionLength;			
			if (textBox_ip3.Text.Length > 0)
			{					
				for (int i = 0; i < textBox_ip3.Text.Length; i++)
				{
					if ((textBox_ip3.Text[i] >= '0') && (textBox_ip3.Text[i] <= '9')) continue;
					else 
					{
						mbTextIp3_ischanging = true;
						textBox_ip3.Text = mOldIP3;
						mbTextIp3_ischanging = false;
						textBox_ip3.SelectionStart = oldselstart - 1;
						textBox_ip3.SelectionLength = oldsellength;
						return;
					}
				}
			}

			try
			{
				if (textBox_ip3.Text.Length > 0) tMulticastIP.array[3] = Convert.ToByte(textBox_ip3.Text);
				else tMulticastIP.array[3] = 0;
				
				mOldIP3 = textBox_ip3.Text;
				// After the last octet, focus goes to the Set button instead of another box.
				if (textBox_ip3.Text.Length == 3) button_set.Focus();
			}
			catch
			{
				mbTextIp3_ischanging = true;
				textBox_ip3.Text = mOldIP3;
				mbTextIp3_ischanging = false;
				textBox_ip3.SelectionStart = oldselstart - 1;
				textBox_ip3.SelectionLength = oldsellength;
			}
		}

		/// <summary>
		/// Return in any of the four image octet boxes applies the address, just like button_set.
		/// The other three KeyDown handlers below do the same.
		/// </summary>
		private void textBox_ip0_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				SetMulticastIP();
			}
		}

		private void textBox_ip1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				SetMulticastIP();
			}
		}

		private void textBox_ip2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				SetMulticastIP();
			}
		}

		private void textBox_ip3_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				SetMulticastIP();
			}
		}

		//////////////////////////
		// Multicast Message
		//////////////////////////
		private void SetMulticastMessageIP()
		{
			// Mirrors SetMulticastIP for the message group. It parses textBox_mip0 to textBox_mip3
			// into tMulticastMessageIP, calls setMulticastMessage with checkBox_menable, and
			// re-reads both settings on success. While m_DisableRefresh is set it does nothing.
			if (!m_DisableRefresh)
			{
				byte octet = 0;
				try
				{
					// As in SetMulticastIP, an empty or out-of-range box shows an error naming the
					// dotted text, and the camera is not called. Entries parsed earlier keep their
					// new values.
					octet = Convert.ToByte(textBox_mip0.Text);
					tMulticastMessageIP.array[0] = octet;
					octet = Convert.ToByte(textBox_mip1.Text);
					tMulticastMessageIP.array[1] = octet;
					octet = Convert.ToByte(textBox_mip2.Text);
					tMulticastMessageIP.array[2] = octet;
					octet = Convert.ToByte(textBox_mip3.Text);
					tMulticastMessageIP.array[3] = octet;
				}
				catch
				{
					string szIP = textBox_mip0.Text + "." + textBox_mip1.Text + "." + textBox_mip2.Text + "." + textBox_mip3.Text;
					MessageBox.Show("Message Multicast IP " + szIP + " is not valid.", "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				int ret = mCamera.setMulticastMessage(checkBox_menable.Checked, tMulticastMessageIP.array);
				if (!(ret == (int)BGAPI_RetCode.SUCCESS))
				{
					MessageBox.Show("Camera.setMulticastMessage returns with error code " + ret.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// This re-reads both groups, so a successful message Set also refreshes the image
				// boxes from the camera.
				RefreshMulticastControlControls();
			}
		}

		/// <summary>
		/// Same digit and byte-range filter as the image boxes, writing
		/// tMulticastMessageIP.array[0] and using mOldMIP0 as the undo text.
		/// </summary>
		private void textBox_mip0_TextChanged(object sender, System.EventArgs e)
		{
			if (mbTextMIp0_ischanging) return;

			int oldselstart = textBox_mip0.SelectionStart;
			int oldsellength = textBox_mip0.SelectionLength;			
			if (textBox_mip0.Text.Length > 0)
			{					
				for (int i = 0; i < textBox_mip0.Text.Length; i++)
				{
					if ((textBox_mip0.Text[i] >= '0') && (textBox_mip0.Text[i] <= '9')) continue;
					else 
					{
						mbTextMIp0_ischanging = true;
						textBox_mip0.Text = mOldMIP0;
						mbTextMIp0_ischanging = false;
						textBox_mip0.SelectionStart = oldselstart - 1;
						textBox_mip0.SelectionLength = oldsellength;
						return;
					}
				}
			}

			try
			{
				if (textBox_mip0.Text.Length > 0) tMulticastMessageIP.array[0] = Convert.ToByte(textBox_mip0.Text);
				else tMulticastMessageIP.array[0] = 0;
				
				mOldMIP0 = textBox_mip0.Text;
				if (textBox_mip0.Text.Length == 3) textBox_mip1.Focus();
			}
			catch
			{
				mbTextMIp0_ischanging = true;
				textBox_mip0.Text = mOldMIP0;
				mbTextMIp0_ischanging = false;
				textBox_mip0.SelectionStart = oldselstart - 1;
				textBox_mip0.SelectionLength = oldsellength;
			}
		}

		/// <summary>
		/// Same filter for message octet 1; three digits move focus to textBox_mip2.
		/// </summary>
		private void textBox_mip1_TextChanged(object sender, System.EventArgs e)
		{
			if (mbTextMIp1_ischanging) return;

			int oldselstart = textBox_mip1.SelectionStart;
			int oldsellength = textBox_mip1.SelectionLength;			
			if (textBox_mip1.Text.Length > 0)
			{					
				for (int i = 0; i < textBox_mip1.Text.Length; i++)
				{
					if ((textBox_mip1.Text[i] >= '0') && (textBox_mip1.Text[i] <= '9')) continue;
					else 
					{
						mbTextMIp1_ischanging = true;
						textBox_mip1.Text = mOldMIP1;
						mbTextMIp1_ischanging = false;
						textBox_mip1.SelectionStart = oldselstart - 1;
						textBox_mip1.SelectionLength = oldsellength;
						return;
					}
				}
			}

			try
			{
				if (textBox_mip1.Text.Length > 0) tMulticastMessageIP.array[1] = Convert.ToByte(textBox_mip1.Text);
				else tMulticastMessageIP.array[1] = 0;
				
				mOldMIP1 = textBox_mip1.Text;
				if (textBox_mip1.Text.Length == 3) textBox_mip2.Focus();
			}
			catch
			{
				mbTextMIp1_ischanging = true;
				textBox_mip1.Text = mOldMIP1;
				mbTextMIp1_ischanging = false;
				textBox_mip1.SelectionStart = oldselstart - 1;
				textBox_mip1.SelectionLength = oldsellength;
			}
		}

		/// <summary>
		/// Same filter for message octet 2; three digits move focus to textBox_mip3.
		/// </summary>
		private void textBox_mip2_TextChanged(object sender, System.EventArgs e)
		{
			if (mbTextMIp2_ischanging) return;

			int oldselstart = textBox_mip2.SelectionStart;
			int oldsellength = textBox_mip2.SelectionLength;			
			if (textBox_mip2.Text.Length > 0)
			{					
				for (int i = 0; i < textBox_mip2.Text.Length; i++)
				{
					if ((textBox_mip2.Text[i] >= '0') && (textBox_mip2.Text[i] <= '9')) continue;
					else 
					{
						mbTextMIp2_ischanging = true;
						textBox_mip2.Text = mOldMIP2;
						mbTextMIp2_ischanging = false;
						textBox_mip2.SelectionStart = oldselstart - 1;
						textBox_mip2.SelectionLength = oldsellength;
						return;
					}
				}
			}

			try
			{
				if (textBox_mip2.Text.Length > 0) tMulticastMessageIP.array[2] = Convert.ToByte(textBox_mip2.Text);
				else tMulticastMessageIP.array[2] = 0;
				
				mOldMIP2 = textBox_mip2.Text;
				if (textBox_mip2.Text.Length == 3) textBox_mip3.Focus();
			}
			catch
			{
				mbTextMIp2_ischanging = true;
				textBox_mip2.Text = mOldMIP2;
				mbTextMIp2_ischanging = false;
				textBox_mip2.SelectionStart = oldselstart - 1;
				textBox_mip2.SelectionLength = oldsellength;
			}
		}

		/// <summary>
		/// Same filter for the last message octet, index 3.
		/// </summary>
		private void textBox_mip3_TextChanged(object sender, System.EventArgs e)
		{
			if (mbTextMIp3_ischanging) return;

			int oldselstart = textBox_mip3.SelectionStart;
			int oldsellength = textBox_mip3.SelectionLength;			
			if (textBox_mip3.Text.Length > 0)
			{					
				for (int i = 0; i < textBox_mip3.Text.Length; i++)
				{
					if ((textBox_mip3.Text[i] >= '0') && (textBox_mip3.Text[i] <= '9')) continue;
					else 
					{
						mbTextMIp3_ischanging = true;
						textBox_mip3.Text = mOldMIP3;
						mbTextMIp3_ischanging = false;
						textBox_mip3.SelectionStart = oldselstart - 1;
						textBox_mip3.SelectionLength = oldsellength;
						return;
					}
				}
			}

			try
			{
				if (textBox_mip3.Text.Length > 0) tMulticastMessageIP.array[3] = Convert.ToByte(textBox_mip3.Text);
				else tMulticastMessageIP.array[3] = 0;
				
				mOldMIP3 = textBox_mip3.Text;
				// Three digits in the last message octet move focus to the message group's Set
				// button.
				if (textBox_mip3.Text.Length == 3) button_mset.Focus();
			}
			catch
			{
				mbTextMIp3_ischanging = true;
				textBox_mip3.Text = mOldMIP3;
				mbTextMIp3_ischanging = false;
				textBox_mip3.SelectionStart = oldselstart - 1;
				textBox_mip3.SelectionLength = oldsellength;
			}
		}

		/// <summary>
		/// Return in any message octet box calls SetMulticastMessageIP, just like button_mset.
		/// </summary>
		private void textBox_mip0_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				SetMulticastMessageIP();
			}
		}

		private void textBox_mip1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				SetMulticastMessageIP();
			}
		}

		private void textBox_mip2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				SetMulticastMessageIP();
			}
		}

		private void textBox_mip3_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				SetMulticastMessageIP();
			}
		}

		/// <summary>
		/// Handles the message group's Set button. It only sends the message multicast setting,
		/// never the image one.
		/// </summary>
		private void button_mset_Click(object sender, System.EventArgs e)
		{
			SetMulticastMessageIP();
		}
	}
}
