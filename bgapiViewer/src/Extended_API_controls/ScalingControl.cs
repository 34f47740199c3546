/*
 * Lets the user read and set the camera's X and Y scaling factors. Each axis has a text box, a set
 * button (or the Return key) and a track bar. RefreshScalingControls reads both factors' states
 * and ranges, enables only the controls of axes that are available and unlocked, and loads their
 * text and track-bar positions. While it does this it raises mUpdateFlag, so the handlers that
 * write to the camera ignore the change. Typed text is filtered and parsed into mx/my, and
 * SetX/SetY clamp that value to the last-read range before writing it. After each successful write
 * the controls reload from the camera; a failed write shows a message box. If the first read
 * fails, the whole control is disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer.Extended_API_controls
{
	/// <summary>
	/// Zusammenfassung für ScalingControl.
	/// </summary>
	public class ScalingControl : PropStateControl
	{
		/// <summary>
		/// Track-bar units per scaling unit: position 150 stands for a factor of 1.5, so the bar
		/// resolves steps of 0.01.
		/// </summary>
		private const float mTrackBarFactor = 100.0f;

		private BGAPI.Camera mCamera = null;
		private CameraForm mCameraForm = null;

		/// <summary>
		/// True only while RefreshScalingControls loads values; the KeyDown, Click and Scroll
		/// handlers return at once while it is set.
		/// </summary>
		private bool mUpdateFlag = false;
		/// <summary>
		/// Last accepted text of each box, put back when an edit brings in a character that is not
		/// allowed.
		/// </summary>
		private string mOldx = null;
		private string mOldy = null;
		/// <summary>
		/// Parsed box values; set to 0 when the text does not parse.
		/// </summary>
		private double mx = 0.0f;
		private double my = 0.0f;

		private System.Windows.Forms.TrackBar trackBar_x;
		private System.Windows.Forms.Button button_x;
		private System.Windows.Forms.TextBox textBox_x;
		private System.Windows.Forms.Label label_x;
		private System.Windows.Forms.TrackBar trackBar_y;
		private System.Windows.Forms.Button button_y;
		private System.Windows.Forms.TextBox textBox_y;
		private System.Windows.Forms.Label label_y;

		/// <summary>
		/// Ranges from the last successful read; SetX/SetY clamp against them and the track-bar
		/// bounds come from them.
		/// </summary>
		private BGAPI.BGAPIX_TypeRangeFLOAT mtX = new BGAPI.BGAPIX_TypeRangeFLOAT();
		private BGAPI.BGAPIX_TypeRangeFLOAT mtY = new BGAPI.BGAPIX_TypeRangeFLOAT();

		private BGAPI.BGAPI_FeatureState mStateX = new BGAPI.BGAPI_FeatureState();
		private BGAPI.BGAPI_FeatureState mStateY = new BGAPI.BGAPI_FeatureState();		
	
		private System.ComponentModel.Container components = null;
		
		public ScalingControl( BGAPI.Camera camera, CameraForm camform )
		{
			InitializeComponent();

			mCamera = camera;
			mCameraForm = camform;

			// Passes true so the camera is queried before the controls are filled.
			if( RefreshScalingControls( true ) == false ) { Enabled = false; return; }
		}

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

		#region Vom Komponenten-Designer generierter Code
		private void InitializeComponent()
		{
			this.trackBar_x = new System.Windows.Forms.TrackBar();
			this.button_x = new System.Windows.Forms.Button();
			this.textBox_x = new System.Windows.Forms.TextBox();
			this.label_x = new System.Windows.Forms.Label();
			this.trackBar_y = new System.Windows.Forms.TrackBar();
			this.button_y = new System.Windows.Forms.Button();
			this.textBox_y = new System.Windows.Forms.TextBox();
			this.label_y = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_x)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_y)).BeginInit();
			this.SuspendLayout();
			// 
			// trackBar_x
			// 
			this.trackBar_x.AllowDrop = true;
			this.trackBar_x.AutoSize = false;
			this.trackBar_x.BackColor = System.Drawing.Color.AliceBlue;
			this.trackBar_x.Cursor = System.Windows.Forms.Cursors.Default;
			this.trackBar_x.Location = new System.Drawing.Point(6, 43);
			this.trackBar_x.Maximum = 100;
			this.trackBar_x.Minimum = 5;
			this.trackBar_x.Name = "trackBar_x";
			this.trackBar_x.Size = new System.Drawing.Size(143, 21);
			this.trackBar_x.TabIndex = 38;
			this.trackBar_x.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar_x.Value = 5;
			this.trackBar_x.Scroll += new System.EventHandler(this.trackBar_x_Scroll);
			// 
			// button_x
			// 
			this.button_x.BackColor = System.Drawing.SystemColors.Window;
			this.button_x.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_x.Location = new System.Drawing.Point(103, 19);
			this.button_x.Name = "button_x";
			this.button_x.Size = new System.Drawing.Size(46, 20);
			this.button_x.TabIndex = 37;
			this.button_x.Text = "set";
			this.button_x.UseVisualStyleBackColor = false;
			this.button_x.Click += new System.EventHandler(this.button_x_Click);
			// 
			// textBox_x
			// 
			this.textBox_x.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox_x.Location = new System.Drawing.Point(6, 19);
			this.textBox_x.Name = "textBox_x";
			this.textBox_x.Size = new System.Drawing.Size(91, 20);
			this.textBox_x.TabIndex = 36;
			this.textBox_x.Text = "textBox1";
			this.textBox_x.TextChanged += new System.EventHandler(this.textBox_x_TextChanged);
			this.textBox_x.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_x_KeyDown);
			// 
			// label_x
			// 
			this.label_x.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_x.Location = new System.Drawing.Point(3, 0);
			this.label_x.Name = "label_x";
			this.label_x.Size = new System.Drawing.Size(104, 16);
			this.label_x.TabIndex = 35;
			this.label_x.Text = "Scaling X";
			// 
			// trackBar_y
			// 
			this.trackBar_y.AllowDrop = true;
			this.trackBar_y.AutoSize = false;
			this.trackBar_y.BackColor = System.Drawing.Color.AliceBlue;
			this.trackBar_y.Cursor = System.Windows.Forms.Cursors.Default;
			this.trackBar_y.Location = new System.Drawing.Point(6, 110);
			this.trackBar_y.Maximum = 100;
			this.trackBar_y.Minimum = 5;
			this.trackBar_y.Name = "trackBar_y";
			this.trackBar_y.Size = new System.Drawing.Size(143, 21);
			this.trackBar_y.TabIndex = 42;
			this.trackBar_y.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar_y.Value = 5;
			this.trackBar_y.Scroll += new System.EventHandler(this.trackBar_y_Scroll);
			// 
			// button_y
			// 
			this.button_y.BackColor = System.Drawing.SystemColors.Window;
			this.button_y.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.button_y.Location = new System.Drawing.Point(103, 86);
			this.button_y.Name = "button_y";
			this.button_y.Size = new System.Drawing.Size(46, 20);
			this.button_y.TabIndex = 41;
			this.button_y.Text = "set";
			this.button_y.UseVisualStyleBackColor = false;
			this.button_y.Click += new System.EventHandler(this.button_y_Click);
			// 
			// textBox_y
			// 
			this.textBox_y.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox_y.Location = new System.Drawing.Point(6, 86);
			this.textBox_y.Name = "textBox_y";
			this.textBox_y.Size = new System.Drawing.Size(91, 20);
			this.textBox_y.TabIndex = 40;
			this.textBox_y.Text = "textBox1";
			this.textBox_y.TextChanged += new System.EventHandler(this.textBox_y_TextChanged);
			this.textBox_y.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_y_KeyDown);
			// 
			// label_y
			// 
			this.label_y.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_y.Location = new System.Drawing.Point(3, 67);
			this.label_y.Name = "label_y";
			this.label_y.Size = new System.Drawing.Size(148, 16);
			this.label_y.TabIndex = 39;
			this.label_y.Text = "Scaling Y";
			// 
			// ScalingControl
			// 
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.Controls.Add(this.trackBar_y);
			this.Controls.Add(this.button_y);
			this.Controls.Add(this.textBox_y);
			this.Controls.Add(this.label_y);
			this.Controls.Add(this.trackBar_x);
			this.Controls.Add(this.button_x);
			this.Controls.Add(this.textBox_x);
			this.Controls.Add(this.label_x);
			this.Name = "ScalingControl";
			this.Size = new System.Drawing.Size(150, 131);
			((System.ComponentModel.ISupportInitialize)(this.trackBar_x)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_y)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private bool UpdateScalingControls()
		{
			// The Y query is skipped when X fails, and either failure makes the caller return
			// before any control changes.
			if( mCamera.getScalingFactorX( ref mStateX, ref mtX ) != (int)BGAPI.BGAPI_RetCode.SUCCESS ) return false;
			if( mCamera.getScalingFactorY( ref mStateY, ref mtY ) != (int)BGAPI.BGAPI_RetCode.SUCCESS ) return false;
			return true;
		}

		private bool RefreshScalingControls( bool bUpdate )
		{
			// With false, the stored states and ranges are reused without querying the camera.
			if( bUpdate == true )
			{
				if( !UpdateScalingControls() ) return false;
			}

			// TextChanged is not guarded by this flag, so setting the box text below still runs
			// the filter and updates mx/mOldx to the loaded value.
			mUpdateFlag = true;


			// An axis is editable only if available and not locked; otherwise its four controls
			// are disabled and keep their old content.
			if( mStateX.bIsAvail && !mStateX.bIsLock )
			{
				label_x.Enabled = true;
				textBox_x.Enabled = true;
				button_x.Enabled = true;
				trackBar_x.Enabled = true;

				textBox_x.Text = mtX.current.ToString();
				// Range limits are truncated and the current value is rounded. For a range of 0.5
				// to 2.0 with current 1.236, this gives 50 to 200 and position 124. A current value
				// at a maximum that truncates down (1.17 in float gives 117 against 116) is held at
				// Maximum.
				trackBar_x.Maximum = (int)( mtX.maximum * mTrackBarFactor );
                trackBar_x.Minimum = (int)( mtX.minimum * mTrackBarFactor );
				trackBar_x.Value = Math.Min( (int)( mtX.current * mTrackBarFactor + 0.5 ), trackBar_x.Maximum );
				// LargeChange is one tenth of the span by integer division: 50 to 200 gives 15,
				// and a span under 10 gives 0.
				trackBar_x.LargeChange = (trackBar_x.Maximum - trackBar_x.Minimum)/10;
			}
			else
			{
				label_x.Enabled = false;
				textBox_x.Enabled = false;
				button_x.Enabled = false;
				trackBar_x.Enabled = false;
			}

				
			if( mStateY.bIsAvail && !mStateY.bIsLock )
			{
				label_y.Enabled = true;
				textBox_y.Enabled = true;
				button_y.Enabled = true;
				trackBar_y.Enabled = true;

				textBox_y.Text = mtY.current.ToString();
				trackBar_y.Maximum = (int)( mtY.maximum * mTrackBarFactor );
                trackBar_y.Minimum = (int)( mtY.minimum * mTrackBarFactor );
				trackBar_y.Value = Math.Min( (int)( mtY.current * mTrackBarFactor + 0.5 ), trackBar_y.Maximum );
				trackBar_y.LargeChange = (trackBar_y.Maximum - trackBar_y.Minimum)/10;
			}
			else
			{
				label_y.Enabled = false;
				textBox_y.Enabled = false;
				button_y.Enabled = false;
				trackBar_y.Enabled = false;
			}

			// Cleared only on this path; the early return above leaves it unchanged.
			mUpdateFlag = false;

			return true;
		}

		#region Scaling X

		private void textBox_x_TextChanged(object sender, System.EventArgs e)
		{
			// The caret is saved first because reassigning Text below moves it.
			int lStart = textBox_x.SelectionStart;
			int	lLength = textBox_x.SelectionLength;
			
			if ( textBox_x.Text.Length > 0 )
			{
				int lIndex = 0;
				while ( lIndex < textBox_x.Text.Length )
				{
					// Only digits and the current culture's number decimal separator are
					// accepted. Any other character restores the previous text.
					if ( ( ( ( textBox_x.Text[ lIndex ] >= '0' ) &&
						( textBox_x.Text[ lIndex ] <= '9' ) ) ||
						( textBox_x.Text[ lIndex ].ToString() == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator ) ) == false )
					{
						// Assigning Text raises TextChanged again, and the nested call checks and
						// parses the restored text before this loop stops.
						textBox_x.Text = mOldx;
						// The caret goes one place left of the saved position, where it stood
						// before the rejected character was typed. Typing "a" after "1.2" gives
						// start 4, so the caret returns to 3 on "1.2".
						textBox_x.SelectionStart = lStart - 1;
						textBox_x.SelectionLength = lLength;
						break;
					}
					lIndex++;
				}
			}
		
			try 
			{
				mx = Convert.ToDouble( textBox_x.Text );
			}
			catch
			{
				mx = 0;
			}

			// Saved only after the filter, so it always holds text that passed it.
			mOldx = textBox_x.Text;
		}

		private void SetX()
		{
			int r = 0;
			// mx itself is clamped. With range 0.5 to 2.0 and an empty box (mx 0), 0.5 is sent and
			// the box then reloads to show it.
			if( mx < (double)mtX.minimum ) mx = mtX.minimum;
			if( mx > (double)mtX.maximum ) mx = mtX.maximum;
			// The refresh rereads the camera, so the box and bar show the value the camera holds
			// after the write, not the typed one.
			if( (r = mCamera.setScalingFactorX( (float)mx )) == (int)BGAPI.BGAPI_RetCode.SUCCESS ) RefreshScalingControls( true );
			else MessageBox.Show( "Camera.setScalingFactorX returns with error code " + r.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Hand );	
		}
		
		private void textBox_x_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( mUpdateFlag == true ) return;
			// Only Return sends the value; other keys just edit the text.
			if( e.KeyCode == System.Windows.Forms.Keys.Return )
			{
				SetX();
			}
		}

		private void button_x_Click(object sender, System.EventArgs e)
		{		
			if( mUpdateFlag == true ) return;
			
			SetX();
		}

		private void trackBar_x_Scroll(object sender, System.EventArgs e)
		{
			if( mUpdateFlag == true ) return;

			int r = 0;
			// The position is divided by 100, so position 124 sends 1.24. No clamping is needed
			// because the bar cannot leave the range it was loaded with.
			if( (r = mCamera.setScalingFactorX( trackBar_x.Value / mTrackBarFactor )) == (int)BGAPI.BGAPI_RetCode.SUCCESS ) RefreshScalingControls( true );
			else MessageBox.Show( "Camera.setScalingFactorX returns with error code " + r.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Hand );			
		}

		#endregion

		#region Scaling Y

		/// <summary>
		/// Same filter and parse as the X box, working on my and mOldy.
		/// </summary>
		private void textBox_y_TextChanged(object sender, System.EventArgs e)
		{
			int lStart = textBox_y.SelectionStart;
			int	lLength = textBox_y.SelectionLength;
			
			if ( textBox_y.Text.Length > 0 )
			{
				int lIndex = 0;
				while ( lIndex < textBox_y.Text.Length )
				{
					if ( ( ( ( textBox_y.Text[ lIndex ] >= '0' ) &&
						( textBox_y.Text[ lIndex ] <= '9' ) ) ||
						( textBox_y.Text[ lIndex ].ToString() == System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator ) ) == false )
					{
						textBox_y.Text = mOldy;
						textBox_y.SelectionStart = lStart - 1;
						textBox_y.SelectionLength = lLength;
						break;
					}
					lIndex++;
				}
			}
		
			try 
			{
				my = Convert.ToDouble( textBox_y.Text );
			}
			catch
			{
				my = 0;
			}

			mOldy = textBox_y.Text;
		}

		private void SetY()
		{
			int r = 0;
			// Same clamping and write as SetX, using the Y range.
			if( my < (double)mtY.minimum ) my = mtY.minimum;
			if( my > (double)mtY.maximum ) my = mtY.maximum;
			if( (r = mCamera.setScalingFactorY( (float)my )) == (int)BGAPI.BGAPI_RetCode.SUCCESS ) RefreshScalingControls( true );
			else MessageBox.Show( "Camera.setScalingFactorY returns with error code " + r.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Hand );	
		}
		
		private void textBox_y_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( mUpdateFlag == true ) return;
			if( e.KeyCode == System.Windows.Forms.Keys.Return )
			{
				SetY();
			}
		}

		private void button_y_Click(object sender, System.EventArgs e)
		{		
			if( mUpdateFlag == true ) return;
			
			SetY();
		}

		private void trackBar_y_Scroll(object sender, System.EventArgs e)
		{
			if( mUpdateFlag == true ) return;

			int r = 0;
			// Same as the X bar: position divided by 100, then a full refresh on success.
			if( (r = mCamera.setScalingFactorY( trackBar_y.Value / mTrackBarFactor )) == (int)BGAPI.BGAPI_RetCode.SUCCESS ) RefreshScalingControls( true );
			else MessageBox.Show( "Camera.setScalingFactorY returns with error code " + r.ToString(), "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Hand );			
		}
		
		#endregion
	}
}
