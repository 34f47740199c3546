using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer
{
	/// <summary>
	/// The message window: shows the lines of the SDK's plug and play, trace and camera message
	/// callbacks. Form1 creates one and shows it from its timer when mbMessageVisibleRequest is set.
	/// </summary>
	public class MessageOutputCtrl : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBox_messages;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The program's one message window, set by the constructor. The static callbacks write
		/// to it whatever owner object the SDK hands back.
		/// </summary>
		private static MessageOutputCtrl mMessageWindow = null;

		private Form1 mForm1 = null;

		private delegate void AppendLineHandler(string text);

		public MessageOutputCtrl(Form1 form1)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			mForm1 = form1;

			// The handle is created here, on the UI thread, so that InvokeRequired tells a
			// callback's thread from the UI thread before the window is first shown.
			if (!this.IsHandleCreated)
				this.CreateHandle();

			mMessageWindow = this;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox_messages = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox_messages
			// 
			this.textBox_messages.BackColor = System.Drawing.Color.White;
			this.textBox_messages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox_messages.Location = new System.Drawing.Point(0, 0);
			this.textBox_messages.Multiline = true;
			this.textBox_messages.Name = "textBox_messages";
			this.textBox_messages.ReadOnly = true;
			this.textBox_messages.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox_messages.Size = new System.Drawing.Size(480, 300);
			this.textBox_messages.TabIndex = 0;
			this.textBox_messages.WordWrap = false;
			// 
			// MessageOutputCtrl
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(480, 300);
			this.Controls.Add(this.textBox_messages);
			this.Name = "MessageOutputCtrl";
			this.Text = "Messages";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MessageOutputCtrl_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Closing by the user only hides the window, so Form1's timer can show it again. It is
		/// really closed when the program exits or Form1 is disposed.
		/// </summary>
		private void MessageOutputCtrl_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing && !mForm1.IsDisposed)
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		/// <summary>
		/// Appends one line to the text box; runs on the UI thread.
		/// </summary>
		private void AppendLine(string text)
		{
			textBox_messages.AppendText((text ?? "").TrimEnd('\r', '\n') + Environment.NewLine);
		}

		/// <summary>
		/// Appends the text to the message window from any thread and asks Form1 to show the
		/// window. Returns 1 (success) to the SDK.
		/// </summary>
		private static int AddMessage(string text)
		{
			MessageOutputCtrl window = mMessageWindow;
			if (window == null || window.IsDisposed)
				return (int)BGAPI.BGAPI_RetCode.SUCCESS;

			try
			{
				if (window.InvokeRequired)
					window.BeginInvoke(new AppendLineHandler(window.AppendLine), new object[] { text });
				else
					window.AppendLine(text);
			}
			catch (InvalidOperationException)
			{
				// The window was disposed while the line was on its way; the line is dropped.
				return (int)BGAPI.BGAPI_RetCode.SUCCESS;
			}

			window.mForm1.mbMessageVisibleRequest = true;
			return (int)BGAPI.BGAPI_RetCode.SUCCESS;
		}

		/// <summary>
		/// BGAPI_PNP_CALLBACK: a plug and play message.
		/// </summary>
		public static int PnPCallback(object callBackOwner, string message)
		{
			return AddMessage(message);
		}

		/// <summary>
		/// BGAPI_TRACE_CALLBACK: a trace line (callBackOwner is this window).
		/// </summary>
		public static int TraceCallbackProc(object callBackOwner, string traceLine)
		{
			return AddMessage(traceLine);
		}

		/// <summary>
		/// BGAPI_MESSAGE_CALLBACK: a camera message (callBackOwner is the CameraForm).
		/// </summary>
		public static int MsgCallback(object callBackOwner, BGAPI.BGAPI_MessageId messageId, string message)
		{
			return AddMessage(messageId.ToString() + ": " + message);
		}
	}
}
