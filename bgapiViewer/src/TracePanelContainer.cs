/*
 * Tab page that lets the user pick the BGAPI trace support mode and shows trace settings tabs laid
 * out for that mode. Choosing a mode in the combo box calls InitControl. That method first sets
 * the mode in the library through the first system node with a trace object. It then removes the
 * old tabs, reads from their titles which mode the old layout belonged to, and adds the trace
 * panels of the system and camera tree nodes back with new titles, copied settings and default log
 * file names. Nodes come from the SystemTreeNodeList of the BGAPIOptionen that is this page's
 * parent's parent, so InitControl and setTraceSupportValue only work once the page sits in that
 * hierarchy.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer
{
	/// <summary>
	/// Summary description for TracePanelContainer.
	/// </summary>
	public class TracePanelContainer : System.Windows.Forms.TabPage
	{
        private TabControl tabControl1;
        private System.Windows.Forms.ComboBox comboBox_tracesupport;
        private System.Windows.Forms.Label label1;
        private Label label_noobjects;
        /// <summary>
        /// Guards the combo box handler: while false, selection changes do not call InitControl.
        /// </summary>
        private bool mbUpdateCombo = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;

		public TracePanelContainer()
		{
            InitializeComponent();
			// The three modes are the combo's only items; InitControl handles OFF and GLOBAL by
			// name and everything else as the per-object layout.
			comboBox_tracesupport.Items.Add(BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF);
			comboBox_tracesupport.Items.Add(BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL);
			comboBox_tracesupport.Items.Add(BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_PER_OBJECT);
			// Setting SelectedItem fires SelectedIndexChanged; with the guard false the handler
			// skips InitControl, which needs a parent hierarchy that does not exist during
			// construction.
			mbUpdateCombo = false;
			comboBox_tracesupport.SelectedItem = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF;
			mbUpdateCombo = true;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.comboBox_tracesupport = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label_noobjects = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Location = new System.Drawing.Point(8, 48);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(512, 432);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.Visible = false;
            // 
            // comboBox_tracesupport
            // 
            this.comboBox_tracesupport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_tracesupport.Location = new System.Drawing.Point(112, 16);
            this.comboBox_tracesupport.Name = "comboBox_tracesupport";
            this.comboBox_tracesupport.Size = new System.Drawing.Size(216, 21);
            this.comboBox_tracesupport.TabIndex = 18;
            this.comboBox_tracesupport.SelectedIndexChanged += new System.EventHandler(this.comboBox_tracesupport_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 18);
            this.label1.TabIndex = 17;
            this.label1.Text = "Trace support";
            // 
            // label_noobjects
            // 
            this.label_noobjects.AutoSize = true;
            this.label_noobjects.Location = new System.Drawing.Point(8, 48);
            this.label_noobjects.Name = "label_noobjects";
            this.label_noobjects.Size = new System.Drawing.Size(182, 13);
            this.label_noobjects.TabIndex = 19;
            this.label_noobjects.Text = "For trace options initialize BGAPI first.";
            // 
            // TracePanelContainer
            // 
            this.Controls.Add(this.label_noobjects);
            this.Controls.Add(this.comboBox_tracesupport);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tabControl1);
            this.Name = "TracePanelContainer";
            this.Size = new System.Drawing.Size(528, 488);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		//set trace support through the first available trace object
		public bool setTraceSupportValue( BGAPI.BGAPI_TraceSupport ts )
		{
            // Only the first node whose trace panel has a trace object receives the mode, then the
            // loop breaks. If no node has one, nothing is set and the method still returns true.
            foreach (SystemTreeNode n in ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList)
            {
                if (n.tracepanel.BgapiTraceObject != null)
                {
                    int ret = n.tracepanel.BgapiTraceObject.setTraceSupport(ts);
                    if (ret != (int)BGAPI.BGAPI_RetCode.SUCCESS)
                    {
                        MessageBox.Show("setTraceSupport failed with " + ret.ToString(), 
                           "Error BGAPI Viewer Extended API", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                        return false;
                    }
                    break;
                }
            }
			return true;
		}

		//Function: initialize the control
        public void InitControl()
        {
			// With no tree nodes the tabs are hidden and the hint label shown; the mode is still
			// applied and the layout code below then adds no tabs.
			if( ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList.Count > 0 )
			{
				label_noobjects.Visible = false;
				tabControl1.Visible = true;
			}
			else
			{
				tabControl1.Visible = false;
				label_noobjects.Visible = true;
			}
			//first set the trace support settings for the bgapi library
			if( comboBox_tracesupport.Items.Count == 0 || !setTraceSupportValue( (BGAPI.BGAPI_TraceSupport)comboBox_tracesupport.SelectedItem ) )
			{
				// When setting the mode fails, the combo box loses all its entries and the tabs
				// stay as they are, now and on every later call.
				comboBox_tracesupport.Items.Clear();
				return;
			}

			//Case 1: Tracesupport is off: Select first existing Tracepanel or create new one
			if((BGAPI.BGAPI_TraceSupport)comboBox_tracesupport.SelectedItem == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF)
			{
				// ts_oldval records which mode the current tabs were built for, derived from the
				// titles InitControl gave them earlier; an empty tab control counts as OFF.
				BGAPI.BGAPI_TraceSupport ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF;
				if(tabControl1.TabPages.Count > 0)
				{
					// Only the last tab decides the result: a "System trace settings" or "Camera
					// trace settings" tab means GLOBAL, the "Global trace settings" tab leaves OFF,
					// any other tab means PER_OBJECT.
					foreach(TracePanel tp in tabControl1.TabPages)
					{
						if(tp.Text == "System trace settings")
							ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL;
						else if(tp.Text == "Camera trace settings")
							ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL;
						else if(tp.Text != "Global trace settings")
							ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_PER_OBJECT;
					}
				}
                // The first old tab supplies the settings copied into the single global panel.
                // Example: after GLOBAL the tabs are System then Camera, so the system tab's data
                // is carried over.
                TracePanel tpPrevious = null;
				if(tabControl1.TabPages.Count > 0)
				{
                    tpPrevious = (TracePanel)tabControl1.TabPages[0];
					tabControl1.TabPages.Clear();
				}
                if (((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList.Count > 0)
                {
					bool globalTabSettings = false;
                    // Uses the first node with a live BGAPI system; the fallback below takes the
                    // first node of the list when none has one.
                    foreach (SystemTreeNode sysTreeNode in ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList)
                    {
                        if (sysTreeNode.bgapiSystem != null)
                        {
							globalTabSettings = true;
							sysTreeNode.tracepanel.Text = "Global trace settings";
                            if (tpPrevious != null)
                                sysTreeNode.tracepanel.CopyTraceData(ref tpPrevious);
							// The file name is reset to the shared default unless the old layout
							// was already OFF and a name is set, so switching from GLOBAL or
							// PER_OBJECT always lands on bgapi_trace.log.
							if( ts_oldval != BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF || sysTreeNode.tracepanel.TraceFileName == "")
								sysTreeNode.tracepanel.TraceFileName = "bgapi_trace.log";
                            sysTreeNode.tracepanel.SetTraceOptions(TracePanel.mC_ALL);
                            tabControl1.TabPages.Add(sysTreeNode.tracepanel);
							tabControl1.Invalidate();
							tabControl1.Update();
							break; // only add one tracepanel, this is enough if tracing is in off mode
                        }
                    }
					if(globalTabSettings == false) //in case there was no system module type 
					{
                        // Element 0 exists because this branch lies inside the Count > 0 check.
                        SystemTreeNode sth = ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList[0];
						sth.tracepanel.Text = "Global trace settings";
                        if (tpPrevious != null)
                            sth.tracepanel.CopyTraceData(ref tpPrevious);
						if( ts_oldval != BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF || sth.tracepanel.TraceFileName == "")
							sth.tracepanel.TraceFileName = "bgapi_trace.log";
					    sth.tracepanel.SetTraceOptions(TracePanel.mC_ALL);
					    tabControl1.TabPages.Add(sth.tracepanel);
						tabControl1.Invalidate();
						tabControl1.Update();
					}
                }
            }
            else
            {   // Case 2: Tracesupport == GLOBAL
				if((BGAPI.BGAPI_TraceSupport)comboBox_tracesupport.SelectedItem == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL)
				{
					// Old tabs are sorted by title into global, system, camera and other;
					// otracepanel remembers the selected tab so the matching new tab can be
					// reselected. Here too the last system, camera or other tab decides ts_oldval.
					TracePanel osystem = null;
					TracePanel oglobal = null;
					TracePanel osyscam = null;
					TracePanel ooutofscope = null;
                    TracePanel otracepanel = null;
					BGAPI.BGAPI_TraceSupport ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF;
				    if(tabControl1.TabPages.Count > 0)
				    {
						otracepanel = (TracePanel)tabControl1.SelectedTab;
						foreach(TracePanel tp in tabControl1.TabPages)
						{
							if(tp.Text == "Global trace settings")
								oglobal = tp;
							else if(tp.Text == "System trace settings")
							{
								osystem = tp;
								ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL;
							}
							else if(tp.Text == "Camera trace settings")
							{
								osyscam = tp;
								ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL;
							}
							else
							{
								ooutofscope = tp;
								ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_PER_OBJECT;
							}
						}
						// Only the tab control is emptied; the panels stay with their tree nodes
						// and are re-added below.
						tabControl1.TabPages.Clear();
				    }
					if(((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList.Count > 0)
					{
						// Only the first node with a live system gets the system tab, and only the
						// first camera node with a live camera, searched node by node, gets the
						// camera tab.
						bool sysfound = false;
						bool camfound = false;
						int nr = ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList.Count;
                        for (int i = 0; i < nr; i++)
                        {
                            SystemTreeNode sth = ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList[i];
							if(sth.bgapiSystem != null && sysfound == false)
							{
								bool bSetSelected = false;
								sth.tracepanel.Text = "System trace settings";
								// The settings source depends on the old layout: from OFF the
								// global tab is copied, from GLOBAL the tab with the same role,
								// and from PER_OBJECT nothing, so the panel keeps its own data.
								if( ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF ) // every tracepanel has the same trace settings, so we take the global settings
								{
									if(oglobal != null)
										sth.tracepanel.CopyTraceData(ref oglobal);
								}
                                else if(ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL)
								{
									if(osystem != null)
									{
										// Reselects the new system tab when the old system tab was
										// the selected one.
										if(otracepanel == osystem)
											bSetSelected = true;
										sth.tracepanel.CopyTraceData(ref osystem); // every tracepanel has the same trace settings, so we take the settings of the one and only tracepanel
									}
								}
                                // The name keeps its value only when coming from GLOBAL with a
                                // non-empty name; otherwise it becomes the default system log.
                                if (ts_oldval != BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL || sth.tracepanel.TraceFileName == "")
									sth.tracepanel.TraceFileName = "bgapi_trace_system.log";
                                sth.tracepanel.SetTraceOptions(TracePanel.mC_ALL);
                                tabControl1.TabPages.Add(sth.tracepanel);
								if( bSetSelected )
									tabControl1.SelectedTab = sth.tracepanel;
								tabControl1.Invalidate();
								tabControl1.Update();
								sysfound = true;
							}
                            // Checked for every node until a camera is found, so a camera under a
                            // later system node can still get the tab.
                            if (sth.Nodes.Count > 0 && camfound == false)
                            {
                                foreach (CameraTreeNode ctn in sth.Nodes)
                                {
                                    if (ctn.myCamera != null)
                                    {
										bool bSetSelected = false;
										ctn.tracepanel.Text = "Camera trace settings";
										if( ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF)
										{
											if(oglobal != null)
												ctn.tracepanel.CopyTraceData(ref oglobal);
										}
                                        else if (ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL)
										{
											if(osyscam != null)
											{
												if(otracepanel == osyscam)
													bSetSelected = true;
												ctn.tracepanel.CopyTraceData(ref osyscam);
											}
										}
                                        if (ts_oldval != BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL || ctn.tracepanel.TraceFileName == "")
											ctn.tracepanel.TraceFileName = "bgapi_trace_camera.log";
                                        ctn.tracepanel.SetTraceOptions(TracePanel.mC_ALL);
                                        tabControl1.TabPages.Add(ctn.tracepanel);
										if( bSetSelected )
											tabControl1.SelectedTab = ctn.tracepanel;
										tabControl1.Invalidate();
										tabControl1.Update();
										camfound = true;
										break; // only add one camera tracepanel, we will set all others automatically
                                    }
                                }
                            }
						} // for each SystemTreeNode in SystemTreeNodeList
						// No node has a live system: the first node's panel is titled as the
						// system tab and added without SetTraceOptions.
						if(sysfound == false) //no system found but tracepanel available
						{
                            SystemTreeNode sth = ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList[0];
							sth.tracepanel.Text = "System trace settings";
							if( ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF)
							{
								if(oglobal != null)
									sth.tracepanel.CopyTraceData(ref oglobal);
							}
                            else if (ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL)
							{
								if(osystem != null)
									sth.tracepanel.CopyTraceData(ref osystem);
							}
                            if (ts_oldval != BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL || sth.tracepanel.TraceFileName == "")
								sth.tracepanel.TraceFileName = "bgapi_trace_system.log";
                            tabControl1.TabPages.Add(sth.tracepanel);
							tabControl1.Invalidate();
							tabControl1.Update();
						}
						else // all system tracepanels copied, check if camera tracepanels must be copied
						{
							// Fallback: the first camera node in the whole list gets the camera
							// tab, without SetTraceOptions, and the method returns right after
							// adding it. If no node has camera children, no camera tab is added.
							if(camfound == false) // no camera present but tracepanels available
							{
								foreach(SystemTreeNode stn in ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList)
								foreach (CameraTreeNode ctn in stn.Nodes)
								{
									ctn.tracepanel.Text = "Camera trace settings";
									if( ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF)
									{
										if(oglobal != null)
											ctn.tracepanel.CopyTraceData(ref oglobal);
									}
                                    else if (ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL)
										if(osyscam != null) ctn.tracepanel.CopyTraceData(ref osyscam);
                                    if (ts_oldval != BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL || ctn.tracepanel.TraceFileName == "")
										ctn.tracepanel.TraceFileName = "bgapi_trace_camera.log";
									tabControl1.TabPages.Add(ctn.tracepanel);
									tabControl1.Invalidate();
									tabControl1.Update();
									return;
								}
							}
						}
					}
				}
                else // all other cases
                {
                    // The old tabs are classified as in the GLOBAL case. Then one tab is added for
                    // every system node, followed by one for each of its camera nodes, each titled
                    // with the node text.
                    TracePanel osystem = null;
					TracePanel oglobal = null;
					TracePanel osyscam = null;
					TracePanel ooutofscope = null;
                    TracePanel otracepanel = null;
                    BGAPI.BGAPI_TraceSupport ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF;
                    if (tabControl1.TabPages.Count > 0)
                    {
						otracepanel = (TracePanel)tabControl1.SelectedTab;
                        foreach (TracePanel tp in tabControl1.TabPages)
                        {
                            if (tp.Text == "Global trace settings")
								oglobal = tp;
                            else if (tp.Text == "System trace settings")
                            {
                                osystem = tp;
                                ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL;
                            }
                            else if (tp.Text == "Camera trace settings")
                            {
                                osyscam = tp;
                                ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL;
                            }
                            else
                            {
                                ooutofscope = tp;
                                ts_oldval = BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_PER_OBJECT;
                            }
                        }
                        tabControl1.TabPages.Clear();
                    }
					if(((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList.Count > 0)
					{
						foreach(SystemTreeNode sth in ((BGAPIOptionen)this.Parent.Parent).SystemTreeNodeList)
						{
                            sth.tracepanel.Text = sth.Text;
							// Same copy rule as in the GLOBAL case; coming from PER_OBJECT each
							// panel keeps its own data.
							if( ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF ) // every tracepanel has the same trace settings, so we take the global settings
							{
								if(oglobal != null)
									sth.tracepanel.CopyTraceData(ref oglobal);
							}
                            else if (ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL)
							{
								if(osystem != null)
								{
									sth.tracepanel.CopyTraceData(ref osystem);
								}
							}
                            // Example: a node titled Sys1 gets bgapi_trace_Sys1.log. A name
                            // already set is kept only when the old layout was also PER_OBJECT.
                            if (ts_oldval != BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_PER_OBJECT || sth.tracepanel.TraceFileName == "")
								sth.tracepanel.TraceFileName = "bgapi_trace_" + sth.Text + ".log";
							// Trace options are applied only to panels whose node has a live
							// system; the others are still shown as tabs.
							if(sth.bgapiSystem != null)
							{
                                sth.tracepanel.SetTraceOptions(TracePanel.mC_ALL);
							}
                            tabControl1.TabPages.Add(sth.tracepanel);

                            foreach (CameraTreeNode ctn in sth.Nodes)
                            {
                                ctn.tracepanel.Text = ctn.Text;
                                if (ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_OFF)
                                {
                                    if (oglobal != null) ctn.tracepanel.CopyTraceData(ref oglobal);
                                }
                                else if (ts_oldval == BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_GLOBAL)
                                {
                                    if (osyscam != null)
                                    {
                                        ctn.tracepanel.CopyTraceData(ref osyscam);
                                    }
                                }
                                if (ts_oldval != BGAPI.BGAPI_TraceSupport.BGAPI_TRACE_SUPPORT_PER_OBJECT || ctn.tracepanel.TraceFileName == "")
                                    ctn.tracepanel.TraceFileName = "bgapi_trace_" + ctn.Text + ".log";
                                // Same rule for cameras: options are set only when the node has a
                                // live camera.
                                if (ctn.myCamera != null)
                                {
                                    ctn.tracepanel.SetTraceOptions(TracePanel.mC_ALL);
                                }
                                tabControl1.TabPages.Add(ctn.tracepanel);
                            }
						}
						tabControl1.Invalidate();
						tabControl1.Update();
					}
				}
			}
        }

        //handles changing the trace settings
        private void comboBox_tracesupport_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			// Skipped while the constructor sets the initial selection.
			if( mbUpdateCombo == true)
				InitControl();
        }
    }
}
