/*
 * Provides a tab page for configuring tracing on a BGAPI system or camera object: where trace
 * output goes (file, callback or debugger), whether logging is on, output formatting, message mask
 * and level. Each control handler updates mTraceTarget or one of three integer bit fields, then
 * calls SetTraceOptions with an mC_ flag naming the setting to push. SetTraceOptions creates the
 * trace object on first use through initTraceObject and sends only the flagged settings to it, in
 * a fixed order, stopping at the first failing call with a message box. CopyTraceData copies
 * another panel's settings by setting these controls, so their handlers push the copied values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer
{
	/// <summary>
	/// Summary description for TracePanel.
	/// </summary>
	public class TracePanel : System.Windows.Forms.TabPage
	{
		#region declarations

		#region UI
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButton_file;
		private System.Windows.Forms.TextBox textBox_file;
		private System.Windows.Forms.RadioButton radioButton_callback;
		private System.Windows.Forms.RadioButton radioButton_debugger;
		private System.Windows.Forms.CheckBox checkBox_enable;
		private System.Windows.Forms.Button button_set;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox checkBox_timestamp;
		private System.Windows.Forms.CheckBox checkBox_timestampdiff;
		private System.Windows.Forms.CheckBox checkBox_prefix;
		private System.Windows.Forms.CheckBox checkBox_newline;
		private System.Windows.Forms.CheckBox checkBox_level;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox checkBox_information;
		private System.Windows.Forms.CheckBox checkBox_warning;
		private System.Windows.Forms.CheckBox checkBox_error;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox checkBox_level3;
		private System.Windows.Forms.CheckBox checkBox_level2;
		private System.Windows.Forms.CheckBox checkBox_level1;
		private System.Windows.Forms.CheckBox checkBox_level4;
		private System.Windows.Forms.CheckBox checkBox_levelall;
		private System.Windows.Forms.TextBox textBox_traceoutput;
		#endregion

		#region constants
		/// <summary>
		/// Bit flags passed to SetTraceOptions to choose which settings it sends; they can be ORed,
		/// and mC_ALL is 1+2+4+8+16+32 = 63, all six.
		/// </summary>
		public const uint mC_TARGET 		= 1;
		public const uint mC_ENABLE 		= 2;
		public const uint mC_FILENAME 		= 4;
		public const uint mC_OUTPUTOPTION	= 8;
		public const uint mC_MASK 			= 16;
		public const uint mC_LEVEL 			= 32;
		public const uint mC_ALL 			= 63;

		/// <summary>
		/// BGAPI_SUCCESS is the return code every trace call is compared against; the other values
		/// are bits combined into the output option, mask and level fields below.
		/// </summary>
		private const int BGAPI_SUCCESS				= 1;
		private const int BGAPI_TRACEOUTOPT_TIME	= 1;
		private const int BGAPI_TRACEOUTOPT_DIFF	= 2;
		private const int BGAPI_TRACEOUTOPT_PREFIX	= 256;
		private const int BGAPI_TRACEOUTOPT_NEWLINE	= 512;
		private const int BGAPI_TRACEOUTOPT_LEVEL	= 1024;
		private const int BGAPI_TRACEMASK_ERROR		= 1;
		private const int BGAPI_TRACEMASK_WARNING	= 2;
		private const int BGAPI_TRACEMASK_INFO		= 4;
		/// <summary>
		/// EWI is ERROR|WARNING|INFO, 1+2+4 = 7.
		/// </summary>
		private const int BGAPI_TRACEMASK_EWI		= 7;
		private const int BGAPI_TRACEMASK_LEVEL1	= 16;
		private const int BGAPI_TRACEMASK_LEVEL2	= 32;
		private const int BGAPI_TRACEMASK_LEVEL3	= 64;
		private const int BGAPI_TRACEMASK_LEVEL4	= 128;
		/// <summary>
		/// Character count of the trace output box beyond which textBox_traceoutput_TextChanged
		/// clears it.
		/// </summary>
		private const int BGAPI_VIEWER_INFO_MAX		= 28672;
		#endregion

		#region member
		private TraceObject m_bgapi_trace = null;
		/// <summary>
		/// 256|512 = 768, matching the Prefix and New line boxes the designer checks by default.
		/// </summary>
		private int m_bgapi_traceoutputoptions = BGAPI_TRACEOUTOPT_PREFIX|BGAPI_TRACEOUTOPT_NEWLINE;
		/// <summary>
		/// Starts at 7 to match the three mask boxes checked by default.
		/// </summary>
		private int m_bgapi_tracemask = BGAPI_TRACEMASK_EWI;
		/// <summary>
		/// Starts at 0 because no level box is checked by default.
		/// </summary>
		private int m_bgapi_tracelevel = 0;
		/// <summary>
		/// The same delegate instance is passed to registerTraceCallback each time the callback
		/// target is chosen.
		/// </summary>
		private BGAPI_TRACE_CALLBACK tracecallbackproc = new BGAPI_TRACE_CALLBACK(MessageOutputCtrl.TraceCallbackProc);
		#endregion

		#region public'C'
		/// <summary>
		/// Null until initTraceObject creates a trace object, and again after bgapiObject is set to
		/// null.
		/// </summary>
		public TraceObject BgapiTraceObject { get{return m_bgapi_trace; }}
		public string TraceFileName{ get{return this.textBox_file.Text;  } set{ this.textBox_file.Text = value; }}
		#endregion

		#region public'R'
		private object m_bgapi_object = null;
		public object bgapiObject{ 
			get{ return m_bgapi_object; } 
			set
			{ 
				// Setting null also drops the trace object, so the next object assigned gets a
				// fresh one on the next SetTraceOptions call; assigning a non-null object keeps
				// any existing trace object.
				m_bgapi_object = value;
				if(m_bgapi_object == null)
					m_bgapi_trace = null;
			} 
		}
		
		/// <summary>
		/// Defaults to File to match radioButton_file, which the designer checks.
		/// </summary>
		private BGAPI_TraceTarget mTraceTarget = BGAPI_TraceTarget.BGAPI_TraceTarget_File;
		#endregion

		private System.ComponentModel.Container components = null;
		private Form1 mForm1 = null;
		#endregion declarations

		#region Ctor
		public TracePanel(object bgapiobject,	string name, Form1 form1)
		{
			// The designer sets default Checked states before attaching the handlers, so no
			// handler fires here; m_bgapi_object is still null at this point anyway, which would
			// make SetTraceOptions return false.
			InitializeComponent();
			this.Text			= name;
			// No trace object is created here; that waits for the first SetTraceOptions call or
			// for enabling.
			m_bgapi_object		= bgapiobject;
			mForm1 = form1;
		}
		#endregion

		#region internal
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
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.button_set = new System.Windows.Forms.Button();
			this.radioButton_debugger = new System.Windows.Forms.RadioButton();
			this.radioButton_callback = new System.Windows.Forms.RadioButton();
			this.textBox_file = new System.Windows.Forms.TextBox();
			this.radioButton_file = new System.Windows.Forms.RadioButton();
			this.checkBox_enable = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBox_level = new System.Windows.Forms.CheckBox();
			this.checkBox_newline = new System.Windows.Forms.CheckBox();
			this.checkBox_prefix = new System.Windows.Forms.CheckBox();
			this.checkBox_timestampdiff = new System.Windows.Forms.CheckBox();
			this.checkBox_timestamp = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkBox_error = new System.Windows.Forms.CheckBox();
			this.checkBox_warning = new System.Windows.Forms.CheckBox();
			this.checkBox_information = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.checkBox_levelall = new System.Windows.Forms.CheckBox();
			this.checkBox_level4 = new System.Windows.Forms.CheckBox();
			this.checkBox_level3 = new System.Windows.Forms.CheckBox();
			this.checkBox_level2 = new System.Windows.Forms.CheckBox();
			this.checkBox_level1 = new System.Windows.Forms.CheckBox();
			this.textBox_traceoutput = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.button_set,
																					this.radioButton_debugger,
																					this.radioButton_callback,
																					this.textBox_file,
																					this.radioButton_file});
			this.groupBox1.Location = new System.Drawing.Point(8, 48);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 120);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Trace Output";
			// 
			// button_set
			// 
			this.button_set.Location = new System.Drawing.Point(192, 40);
			this.button_set.Name = "button_set";
			this.button_set.Size = new System.Drawing.Size(40, 20);
			this.button_set.TabIndex = 4;
			this.button_set.Text = "set";
			this.button_set.Click += new System.EventHandler(this.button_set_Click);
			// 
			// radioButton_debugger
			// 
			this.radioButton_debugger.Location = new System.Drawing.Point(16, 88);
			this.radioButton_debugger.Name = "radioButton_debugger";
			this.radioButton_debugger.Size = new System.Drawing.Size(104, 24);
			this.radioButton_debugger.TabIndex = 3;
			this.radioButton_debugger.Text = "Debugger";
			this.radioButton_debugger.CheckedChanged += new System.EventHandler(this.radioButton_debugger_CheckedChanged);
			// 
			// radioButton_callback
			// 
			this.radioButton_callback.Location = new System.Drawing.Point(16, 64);
			this.radioButton_callback.Name = "radioButton_callback";
			this.radioButton_callback.Size = new System.Drawing.Size(104, 24);
			this.radioButton_callback.TabIndex = 2;
			this.radioButton_callback.Text = "Callback";
			this.radioButton_callback.CheckedChanged += new System.EventHandler(this.radioButton_callback_CheckedChanged);
			// 
			// textBox_file
			// 
			this.textBox_file.Location = new System.Drawing.Point(32, 40);
			this.textBox_file.Name = "textBox_file";
			this.textBox_file.Size = new System.Drawing.Size(152, 20);
			this.textBox_file.TabIndex = 1;
			// 
			// radioButton_file
			// 
			this.radioButton_file.Checked = true;
			this.radioButton_file.Location = new System.Drawing.Point(16, 16);
			this.radioButton_file.Name = "radioButton_file";
			this.radioButton_file.Size = new System.Drawing.Size(104, 24);
			this.radioButton_file.TabIndex = 0;
			this.radioButton_file.TabStop = true;
			this.radioButton_file.Text = "File";
			this.radioButton_file.CheckedChanged += new System.EventHandler(this.radioButton_file_CheckedChanged);
			// 
			// checkBox_enable
			// 
			this.checkBox_enable.Location = new System.Drawing.Point(8, 14);
			this.checkBox_enable.Name = "checkBox_enable";
			this.checkBox_enable.Size = new System.Drawing.Size(104, 24);
			this.checkBox_enable.TabIndex = 1;
			this.checkBox_enable.Text = "Enable Trace";
			this.checkBox_enable.CheckedChanged += new System.EventHandler(this.checkBox_enable_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.checkBox_level,
																					this.checkBox_newline,
																					this.checkBox_prefix,
																					this.checkBox_timestampdiff,
																					this.checkBox_timestamp});
			this.groupBox2.Location = new System.Drawing.Point(8, 176);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(240, 120);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Trace Output Options";
			// 
			// checkBox_level
			// 
			this.checkBox_level.Location = new System.Drawing.Point(128, 48);
			this.checkBox_level.Name = "checkBox_level";
			this.checkBox_level.Size = new System.Drawing.Size(104, 24);
			this.checkBox_level.TabIndex = 4;
			this.checkBox_level.Text = "Level";
			this.checkBox_level.CheckedChanged += new System.EventHandler(this.checkBox_level_CheckedChanged);
			// 
			// checkBox_newline
			// 
			this.checkBox_newline.Checked = true;
			this.checkBox_newline.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_newline.Location = new System.Drawing.Point(128, 24);
			this.checkBox_newline.Name = "checkBox_newline";
			this.checkBox_newline.Size = new System.Drawing.Size(104, 24);
			this.checkBox_newline.TabIndex = 3;
			this.checkBox_newline.Text = "New line";
			this.checkBox_newline.CheckedChanged += new System.EventHandler(this.checkBox_newline_CheckedChanged);
			// 
			// checkBox_prefix
			// 
			this.checkBox_prefix.Checked = true;
			this.checkBox_prefix.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_prefix.Location = new System.Drawing.Point(16, 72);
			this.checkBox_prefix.Name = "checkBox_prefix";
			this.checkBox_prefix.Size = new System.Drawing.Size(104, 24);
			this.checkBox_prefix.TabIndex = 2;
			this.checkBox_prefix.Text = "Prefix";
			this.checkBox_prefix.CheckedChanged += new System.EventHandler(this.checkBox_prefix_CheckedChanged);
			// 
			// checkBox_timestampdiff
			// 
			this.checkBox_timestampdiff.Location = new System.Drawing.Point(16, 48);
			this.checkBox_timestampdiff.Name = "checkBox_timestampdiff";
			this.checkBox_timestampdiff.Size = new System.Drawing.Size(104, 24);
			this.checkBox_timestampdiff.TabIndex = 1;
			this.checkBox_timestampdiff.Text = "Timestamp Diff";
			this.checkBox_timestampdiff.CheckedChanged += new System.EventHandler(this.checkBox_timestampdiff_CheckedChanged);
			// 
			// checkBox_timestamp
			// 
			this.checkBox_timestamp.Location = new System.Drawing.Point(16, 24);
			this.checkBox_timestamp.Name = "checkBox_timestamp";
			this.checkBox_timestamp.Size = new System.Drawing.Size(104, 24);
			this.checkBox_timestamp.TabIndex = 0;
			this.checkBox_timestamp.Text = "Timestamp";
			this.checkBox_timestamp.CheckedChanged += new System.EventHandler(this.checkBox_timestamp_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.checkBox_error,
																					this.checkBox_warning,
																					this.checkBox_information});
			this.groupBox3.Location = new System.Drawing.Point(256, 48);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(240, 120);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Trace Mask";
			// 
			// checkBox_error
			// 
			this.checkBox_error.Checked = true;
			this.checkBox_error.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_error.Location = new System.Drawing.Point(16, 72);
			this.checkBox_error.Name = "checkBox_error";
			this.checkBox_error.Size = new System.Drawing.Size(104, 24);
			this.checkBox_error.TabIndex = 2;
			this.checkBox_error.Text = "Errors";
			this.checkBox_error.CheckedChanged += new System.EventHandler(this.checkBox_error_CheckedChanged);
			// 
			// checkBox_warning
			// 
			this.checkBox_warning.Checked = true;
			this.checkBox_warning.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_warning.Location = new System.Drawing.Point(16, 48);
			this.checkBox_warning.Name = "checkBox_warning";
			this.checkBox_warning.Size = new System.Drawing.Size(104, 24);
			this.checkBox_warning.TabIndex = 1;
			this.checkBox_warning.Text = "Warnings";
			this.checkBox_warning.CheckedChanged += new System.EventHandler(this.checkBox_warning_CheckedChanged);
			// 
			// checkBox_information
			// 
			this.checkBox_information.Checked = true;
			this.checkBox_information.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_information.Location = new System.Drawing.Point(16, 24);
			this.checkBox_information.Name = "checkBox_information";
			this.checkBox_information.Size = new System.Drawing.Size(104, 24);
			this.checkBox_information.TabIndex = 0;
			this.checkBox_information.Text = "Informations";
			this.checkBox_information.CheckedChanged += new System.EventHandler(this.checkBox_information_CheckedChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.checkBox_levelall,
																					this.checkBox_level4,
																					this.checkBox_level3,
																					this.checkBox_level2,
																					this.checkBox_level1});
			this.groupBox4.Location = new System.Drawing.Point(256, 176);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(240, 120);
			this.groupBox4.TabIndex = 4;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Trace Level";
			// 
			// checkBox_levelall
			// 
			this.checkBox_levelall.Location = new System.Drawing.Point(128, 48);
			this.checkBox_levelall.Name = "checkBox_levelall";
			this.checkBox_levelall.Size = new System.Drawing.Size(104, 24);
			this.checkBox_levelall.TabIndex = 4;
			this.checkBox_levelall.Text = "All";
			this.checkBox_levelall.CheckedChanged += new System.EventHandler(this.checkBox_levelall_CheckedChanged);
			// 
			// checkBox_level4
			// 
			this.checkBox_level4.Location = new System.Drawing.Point(128, 24);
			this.checkBox_level4.Name = "checkBox_level4";
			this.checkBox_level4.Size = new System.Drawing.Size(104, 24);
			this.checkBox_level4.TabIndex = 3;
			this.checkBox_level4.Text = "Level 4";
			this.checkBox_level4.CheckedChanged += new System.EventHandler(this.checkBox_level4_CheckedChanged);
			// 
			// checkBox_level3
			// 
			this.checkBox_level3.Location = new System.Drawing.Point(16, 72);
			this.checkBox_level3.Name = "checkBox_level3";
			this.checkBox_level3.Size = new System.Drawing.Size(104, 24);
			this.checkBox_level3.TabIndex = 2;
			this.checkBox_level3.Text = "Level 3";
			this.checkBox_level3.CheckedChanged += new System.EventHandler(this.checkBox_level3_CheckedChanged);
			// 
			// checkBox_level2
			// 
			this.checkBox_level2.Location = new System.Drawing.Point(16, 48);
			this.checkBox_level2.Name = "checkBox_level2";
			this.checkBox_level2.Size = new System.Drawing.Size(104, 24);
			this.checkBox_level2.TabIndex = 1;
			this.checkBox_level2.Text = "Level 2";
			this.checkBox_level2.CheckedChanged += new System.EventHandler(this.checkBox_level2_CheckedChanged);
			// 
			// checkBox_level1
			// 
			this.checkBox_level1.Location = new System.Drawing.Point(16, 24);
			this.checkBox_level1.Name = "checkBox_level1";
			this.checkBox_level1.Size = new System.Drawing.Size(104, 24);
			this.checkBox_level1.TabIndex = 0;
			this.checkBox_level1.Text = "Level 1";
			this.checkBox_level1.CheckedChanged += new System.EventHandler(this.checkBox_level1_CheckedChanged);
			// 
			// textBox_traceoutput
			// 
			this.textBox_traceoutput.Location = new System.Drawing.Point(8, 304);
			this.textBox_traceoutput.Multiline = true;
			this.textBox_traceoutput.Name = "textBox_traceoutput";
			this.textBox_traceoutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox_traceoutput.Size = new System.Drawing.Size(488, 96);
			this.textBox_traceoutput.TabIndex = 5;
			this.textBox_traceoutput.WordWrap = false;
			this.textBox_traceoutput.TextChanged += new System.EventHandler(this.textBox_traceoutput_TextChanged);
			// 
			// TracePanel
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBox_traceoutput,
																		  this.groupBox4,
																		  this.groupBox3,
																		  this.groupBox2,
																		  this.checkBox_enable,
																		  this.groupBox1});
			this.Name = "TracePanel";
			this.Size = new System.Drawing.Size(512, 408);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region call back handling
		/// <summary>
		/// A radio switch fires CheckedChanged on both the old and the new button; the Checked test
		/// lets only the newly selected one act.
		/// </summary>
		private void radioButton_file_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.radioButton_file.Checked)
			{   
				mTraceTarget = BGAPI_TraceTarget.BGAPI_TraceTarget_File;
				// The path from the text box is sent before the target, so the trace object
				// already holds it when the target becomes file.
				SetTraceOptions(TracePanel.mC_FILENAME);
				SetTraceOptions(TracePanel.mC_TARGET);
			}
		}

		private void radioButton_callback_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.radioButton_callback.Checked)
			{
				mTraceTarget = BGAPI_TraceTarget.BGAPI_TraceTarget_Callback;
				// For the callback target SetTraceOptions registers the callback before calling
				// setTarget.
				SetTraceOptions(TracePanel.mC_TARGET);
			}		
		
		}

		private void radioButton_debugger_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.radioButton_debugger.Checked)
			{
				mTraceTarget = BGAPI_TraceTarget.BGAPI_TraceTarget_Debugger;
				SetTraceOptions(TracePanel.mC_TARGET);
			}		
	
		}

		private void checkBox_enable_CheckedChanged(object sender, System.EventArgs e)
		{ 
			if(this.checkBox_enable.Checked)
			{
				// When unchecked, enableLogging still receives false below, turning logging off.
				initTraceObject();
			}
			SetTraceOptions(TracePanel.mC_ENABLE);
		}

		private void button_set_Click(object sender, System.EventArgs e)
		{
			// Typing in the file box sends nothing; only this button or choosing the File target
			// sends the path.
			SetTraceOptions(TracePanel.mC_FILENAME);
		}

		private void checkBox_timestamp_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each formatting box sets or clears its own bit and then sends the whole field; e.g.
			// checking Timestamp from the default 768 gives 769.
			if(this.checkBox_timestamp.Checked)
				m_bgapi_traceoutputoptions |= BGAPI_TRACEOUTOPT_TIME;
			else
				m_bgapi_traceoutputoptions &= ~BGAPI_TRACEOUTOPT_TIME;			
			SetTraceOptions(TracePanel.mC_OUTPUTOPTION);
		}

		private void checkBox_timestampdiff_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_timestampdiff.Checked)
				m_bgapi_traceoutputoptions |= BGAPI_TRACEOUTOPT_DIFF;
			else
				m_bgapi_traceoutputoptions &= ~BGAPI_TRACEOUTOPT_DIFF;			
			SetTraceOptions(TracePanel.mC_OUTPUTOPTION);
		}

		private void checkBox_prefix_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_prefix.Checked)
				m_bgapi_traceoutputoptions |= BGAPI_TRACEOUTOPT_PREFIX;
			else
				m_bgapi_traceoutputoptions &= ~BGAPI_TRACEOUTOPT_PREFIX;			
			SetTraceOptions(TracePanel.mC_OUTPUTOPTION);
		}

		private void checkBox_newline_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_newline.Checked)
				m_bgapi_traceoutputoptions |= BGAPI_TRACEOUTOPT_NEWLINE;
			else
				m_bgapi_traceoutputoptions &= ~BGAPI_TRACEOUTOPT_NEWLINE;			
			SetTraceOptions(TracePanel.mC_OUTPUTOPTION);

		}

		private void checkBox_level_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_level.Checked)
				m_bgapi_traceoutputoptions |= BGAPI_TRACEOUTOPT_LEVEL;
			else
				m_bgapi_traceoutputoptions &= ~BGAPI_TRACEOUTOPT_LEVEL;			
			SetTraceOptions(TracePanel.mC_OUTPUTOPTION);
		}

		private void checkBox_information_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same set-or-clear pattern on the mask; unchecking Informations from 7 leaves 3.
			if(this.checkBox_information.Checked)
				m_bgapi_tracemask |= BGAPI_TRACEMASK_INFO;
			else
				m_bgapi_tracemask &= ~BGAPI_TRACEMASK_INFO;
			SetTraceOptions(TracePanel.mC_MASK);
		}

		private void checkBox_warning_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_warning.Checked)
				m_bgapi_tracemask |= BGAPI_TRACEMASK_WARNING;
			else
				m_bgapi_tracemask &= ~BGAPI_TRACEMASK_WARNING;
            SetTraceOptions(TracePanel.mC_MASK);
		}

		private void checkBox_error_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_error.Checked)
				m_bgapi_tracemask |= BGAPI_TRACEMASK_ERROR;
			else
				m_bgapi_tracemask &= ~BGAPI_TRACEMASK_ERROR;
			SetTraceOptions(TracePanel.mC_MASK);
		}

		private void checkBox_level1_CheckedChanged(object sender, System.EventArgs e)
		{
			// Level bits are 16, 32, 64 and 128; checking Level 1 from 0 gives 16. Unchecking a
			// single level box leaves the All box as it is.
			if(this.checkBox_level1.Checked)
				m_bgapi_tracelevel |= BGAPI_TRACEMASK_LEVEL1;
			else
				m_bgapi_tracelevel &= ~BGAPI_TRACEMASK_LEVEL1;
			SetTraceOptions(TracePanel.mC_LEVEL);
		}

		private void checkBox_level2_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_level2.Checked)
				m_bgapi_tracelevel |= BGAPI_TRACEMASK_LEVEL2;
			else
				m_bgapi_tracelevel &= ~BGAPI_TRACEMASK_LEVEL2;
			SetTraceOptions(TracePanel.mC_LEVEL);
		}

		private void checkBox_level3_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_level3.Checked)
				m_bgapi_tracelevel |= BGAPI_TRACEMASK_LEVEL3;
			else
				m_bgapi_tracelevel &= ~BGAPI_TRACEMASK_LEVEL3;
			SetTraceOptions(TracePanel.mC_LEVEL);
		}

		private void checkBox_level4_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_level4.Checked)
				m_bgapi_tracelevel |= BGAPI_TRACEMASK_LEVEL4;
			else
				m_bgapi_tracelevel &= ~BGAPI_TRACEMASK_LEVEL4;
			SetTraceOptions(TracePanel.mC_LEVEL);
		}

		private void checkBox_levelall_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.checkBox_levelall.Checked)
			{
				// 16|32|64|128 = 240. Each box set below fires its own handler only if its state
				// actually changes, and each of those sends the level again, so setLevel can run
				// up to five times here.
				m_bgapi_tracelevel = BGAPI_TRACEMASK_LEVEL1|BGAPI_TRACEMASK_LEVEL2|BGAPI_TRACEMASK_LEVEL3|BGAPI_TRACEMASK_LEVEL4;
				this.checkBox_level1.Checked = true;
				this.checkBox_level2.Checked = true;
				this.checkBox_level3.Checked = true;
				this.checkBox_level4.Checked = true;
			}
			else
			{
				m_bgapi_tracelevel = 0;
				this.checkBox_level1.Checked = false;
				this.checkBox_level2.Checked = false;
				this.checkBox_level3.Checked = false;
				this.checkBox_level4.Checked = false;
			}
			SetTraceOptions(TracePanel.mC_LEVEL);
		}


		private void textBox_traceoutput_TextChanged(object sender, System.EventArgs e)
		{
			// Past 28672 characters the whole box is emptied, not trimmed; the Clear fires this
			// handler again with length 0, which does nothing.
			if(this.textBox_traceoutput.Text.Length  > BGAPI_VIEWER_INFO_MAX)
				this.textBox_traceoutput.Clear();
		}
		#endregion

		#region helper
		/// <summary>
		/// Creates a trace object only when an object is attached and none exists yet; otherwise,
		/// including when no object is attached, it returns true without doing anything.
		/// </summary>
		private bool initTraceObject()
		{
			int bgapi_retval = BGAPI_SUCCESS;
			if(m_bgapi_object != null && m_bgapi_trace == null)
			{
				// Matches the exact runtime type name, so a subclass of BGAPI.System does not
				// match; for a type matching neither name nothing is created, and the method still
				// returns true.
				if(m_bgapi_object.GetType().ToString() == "BGAPI.System")
				{
					bgapi_retval = ((BGAPI.System)m_bgapi_object).createTraceObject(ref m_bgapi_trace);
				}
				else if(m_bgapi_object.GetType().ToString() == "bgapiViewer.MyCamera")
				{
					// An object whose type name is bgapiViewer.MyCamera is cast to BGAPI.Camera to
					// call createTraceObject.
					bgapi_retval = ((BGAPI.Camera)m_bgapi_object).createTraceObject(ref m_bgapi_trace);
				}

				if(bgapi_retval != BGAPI_SUCCESS)
				{
					System.Windows.Forms.MessageBox.Show("Create Trace Object failed with " + bgapi_retval.ToString(),
						"Error BGAPI Viewer Extended API",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					// Clears any result of the failed call so the next call tries to create the
					// object again.
					m_bgapi_trace = null;
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Sends the settings selected by the mC_ bits in options, always in the order target, file
		/// name, output options, mask, level, enable, whatever order the bits come in. With mC_ALL
		/// logging is therefore switched on last, after everything else is set. Returns false
		/// without a message when no object is attached; after any failing call it shows the error
		/// code and skips the remaining sections.
		/// </summary>
		public Boolean SetTraceOptions(uint options)
		{
			int bgapi_retval = BGAPI_SUCCESS;

			if(m_bgapi_object == null)
				return false;

			if(initTraceObject() == false)
				return false;

			if((options & TracePanel.mC_TARGET) != 0)
			{
				if (mTraceTarget == BGAPI_TraceTarget.BGAPI_TraceTarget_Callback)
				{
					// Output for the callback target goes to the main form's message output
					// window.
					bgapi_retval = m_bgapi_trace.registerTraceCallback(mForm1.MessageOutputWindow, 
						tracecallbackproc);
					if (bgapi_retval != BGAPI_SUCCESS)
					{
						System.Windows.Forms.MessageBox.Show("BGAPI.TraceObject.registerCallback failed with " + bgapi_retval.ToString(),
							"Error BGAPI Viewer Extended API",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Error);
						return false;
					}
				}

				bgapi_retval = m_bgapi_trace.setTarget(mTraceTarget);
				if(bgapi_retval != BGAPI_SUCCESS)
				{
					System.Windows.Forms.MessageBox.Show("BGAPI.TraceObject.setTarget failed with " + bgapi_retval.ToString(),
						"Error BGAPI Viewer Extended API",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
			}

			if((options & TracePanel.mC_FILENAME) != 0)
			{
				// The path is read from the text box at call time; the panel keeps no separate
				// copy.
				bgapi_retval = m_bgapi_trace.setTraceFileName(this.textBox_file.Text);
				if(bgapi_retval != BGAPI_SUCCESS)
				{
					System.Windows.Forms.MessageBox.Show("BGAPI.TraceObject.setTraceFileName failed with " + bgapi_retval.ToString(),
						"Error BGAPI Viewer Extended API",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
			}

			if((options & TracePanel.mC_OUTPUTOPTION) != 0)
			{
				bgapi_retval = m_bgapi_trace.setOutputOptions(m_bgapi_traceoutputoptions);
				if(bgapi_retval != BGAPI_SUCCESS)
				{
					System.Windows.Forms.MessageBox.Show("BGAPI.TraceObject.setOutputOptions failed with " + bgapi_retval.ToString(),
						"Error BGAPI Viewer Extended API",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
			}
			
			if((options & TracePanel.mC_MASK) != 0)
			{
				bgapi_retval = m_bgapi_trace.setMask(m_bgapi_tracemask);
				if(bgapi_retval != BGAPI_SUCCESS)
				{
					System.Windows.Forms.MessageBox.Show("BGAPI.TraceObject.setMask failed with " + bgapi_retval.ToString(),
						"Error BGAPI Viewer Extended API",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
			}

			if((options & TracePanel.mC_LEVEL) != 0)
			{
				bgapi_retval = m_bgapi_trace.setLevel(m_bgapi_tracelevel);
				if(bgapi_retval != BGAPI_SUCCESS)
				{
					System.Windows.Forms.MessageBox.Show("BGAPI.TraceObject.setLevel failed with " + bgapi_retval.ToString(),
						"Error BGAPI Viewer Extended API",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
			}
			
			if((options & TracePanel.mC_ENABLE) != 0)
			{
				// Sends the check box's current state, so the same flag turns logging on or off.
				bgapi_retval = m_bgapi_trace.enableLogging(this.checkBox_enable.Checked);
				if(bgapi_retval != BGAPI_SUCCESS)
				{
					System.Windows.Forms.MessageBox.Show("BGAPI.TraceObject.enableLogging failed with " + bgapi_retval.ToString(),
						"Error BGAPI Viewer Extended API",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads the settings of p and applies them to this panel; p itself is not modified. Fields
		/// are copied first, so when setting a control fires its handler, the value sent is already
		/// p's; controls whose state does not change fire nothing.
		/// </summary>
		public void CopyTraceData(ref TracePanel p)
		{
			mTraceTarget = p.mTraceTarget;
			this.checkBox_enable.Checked = p.checkBox_enable.Checked;
			this.textBox_file.Text = p.textBox_file.Text;
			m_bgapi_traceoutputoptions = p.m_bgapi_traceoutputoptions;
			m_bgapi_tracemask = p.m_bgapi_tracemask;
			m_bgapi_tracelevel = p.m_bgapi_tracelevel;
            
			// Only the checked button is set; WinForms then unchecks its siblings in the same
			// group box.
			if(p.radioButton_file.Checked) this.radioButton_file.Checked = true;
			if(p.radioButton_callback.Checked) this.radioButton_callback.Checked = true;
			if(p.radioButton_debugger.Checked) this.radioButton_debugger.Checked = true;
			
			this.checkBox_timestamp.Checked = p.checkBox_timestamp.Checked;
			this.checkBox_timestampdiff.Checked = p.checkBox_timestampdiff.Checked;
			this.checkBox_prefix.Checked = p.checkBox_prefix.Checked;
			this.checkBox_newline.Checked = p.checkBox_newline.Checked;
			this.checkBox_level.Checked = p.checkBox_level.Checked;

			this.checkBox_information.Checked = p.checkBox_information.Checked;
			this.checkBox_warning.Checked = p.checkBox_warning.Checked;
			this.checkBox_error.Checked = p.checkBox_error.Checked;

			// Copied before the four level boxes, because changing "All" overwrites them and the
			// level value.
			this.checkBox_levelall.Checked = p.checkBox_levelall.Checked;
			// The single boxes then restore p's exact mix; e.g. with All checked and Level 2
			// unchecked on p, All gives 240 and clearing Level 2 leaves 208.
			this.checkBox_level1.Checked = p.checkBox_level1.Checked;
			this.checkBox_level2.Checked = p.checkBox_level2.Checked;
			this.checkBox_level3.Checked = p.checkBox_level3.Checked;
			this.checkBox_level4.Checked = p.checkBox_level4.Checked;
		}
        #endregion
	}
}
