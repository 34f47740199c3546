/*
 * Main window of a Camera Link configuration tool. It enumerates BGAPI systems, keeps those whose
 * device type is CustomInterfaceDevice, opens one, and lists its cameras as tree nodes.
 * Double-clicking a node, or pressing Return or Space on it, toggles that camera between created
 * and released. Initialize builds the tree and options pages, DeInitialize tears them down, and
 * Rescan runs one after the other. mCLNode holds the opened system that Activate and DeActivate
 * use, and each node's ImageIndex (0 or 1) records whether its camera is released or active.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		//-------------------------
		// Windows FormDesignerGeneratedCode
		// start

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItemBeenden;
		public System.Windows.Forms.RichTextBox richStatusBox;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		public System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Options window, created in the constructor with this form as owner; it also keeps the
		/// list of system tree nodes and the camera option panel.
		/// </summary>
		private BGAPIOptionen mOptions;
		private System.Windows.Forms.Timer timer_messagevisible;
		private MessageOutputCtrl mMessageOutput;
        private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		 
		// end
		// Windows FormDesignerGeneratedCode
		//-------------------------

		public RichTextBox StatusBox
		{
			get
			{
				return this.richStatusBox;
			}
		}
		
		public MessageOutputCtrl MessageOutputWindow
		{
			get
			{
				return this.mMessageOutput;
			}
		}

		/// <summary>
		/// Forwards to the options window, so it is only usable after the constructor has assigned
		/// mOptions.
		/// </summary>
		public BGAPICameraOptionPanel CameraOptionPanel
		{
			get
			{
				return mOptions.CameraOptionPanel;
			}
		}

		private System.Windows.Forms.PictureBox pictureBox_SXC1;
		private System.Windows.Forms.PictureBox pictureBox_SXC2;

		/// <summary>
		/// Opened system whose bgapiSystem creates and releases cameras for every tree node; null
		/// when no system opened or after any abort path in Initialize.
		/// </summary>
		private SystemTreeNode	mCLNode;

		/// <summary>
		/// Receiver for bgapi event notification
		/// </summary>
		private BGAPI.BGAPI_PNP_CALLBACK pnpcallback = new BGAPI.BGAPI_PNP_CALLBACK(MessageOutputCtrl.PnPCallback);

		/// <summary>
		/// Sets up the tree image list, then creates the options and message windows before
		/// Initialize, because Initialize calls into mOptions.
		/// </summary>
		public Form1()
		{
			InitializeComponent();

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			
			System.Windows.Forms.ImageList myImageList = new System.Windows.Forms.ImageList();
			// Images are added in this order so ImageIndex 0 is the SXC1 picture (camera released)
			// and 1 is the SXC2 picture (camera active); the hidden picture boxes only carry these
			// resources.
			myImageList.Images.Add((System.Drawing.Image)(resources.GetObject("pictureBox_SXC1.Image")));
			myImageList.Images.Add((System.Drawing.Image)(resources.GetObject("pictureBox_SXC2.Image")));
			myImageList.TransparentColor = System.Drawing.Color.Transparent;
 
			//  Set the size (width and height) of the icons with ImageSize.
			myImageList.ImageSize = new Size(30,27);

			// Name each image so they can be referred to by name.
			myImageList.Images.SetKeyName(0, "SXC1.png");
			myImageList.Images.SetKeyName(1, "SXC2.png");

			// Apply the ImageList to the TreeView.
			treeView1.ImageList = myImageList;

			mOptions = new BGAPIOptionen(this);
			mMessageOutput = new MessageOutputCtrl(this);
			mCLNode = null;
			Initialize();
		}

		/// <summary>
		/// Clean up any resources being used.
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

			// The message output window is closed on every Dispose call, whatever the value of
			// disposing.
			mMessageOutput.Close();
		}

	#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItemBeenden = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.richStatusBox = new System.Windows.Forms.RichTextBox();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timer_messagevisible = new System.Windows.Forms.Timer(this.components);
			this.pictureBox_SXC1 = new System.Windows.Forms.PictureBox();
			this.pictureBox_SXC2 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_SXC1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_SXC2)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem2,
																					  this.menuItem5});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem9,
																					  this.menuItem10,
																					  this.menuItemBeenden});
			this.menuItem1.Text = "Application";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 0;
			this.menuItem9.Text = "Select Serial Path...";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 1;
			this.menuItem10.Text = "-";
			// 
			// menuItemBeenden
			// 
			this.menuItemBeenden.Index = 2;
			this.menuItemBeenden.Text = "Exit";
			this.menuItemBeenden.Click += new System.EventHandler(this.menuItemBeenden_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem3,
																					  this.menuItem8,
																					  this.menuItem7});
			this.menuItem2.Text = "System";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 0;
			this.menuItem3.Text = "Rescan";
			this.menuItem3.Click += new System.EventHandler(this.menuItemSystemRescan_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 1;
			this.menuItem8.Text = "-";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 2;
			this.menuItem7.Text = "Options";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem6});
			this.menuItem5.Text = "?";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 0;
			this.menuItem6.Text = "Info";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// richStatusBox
			// 
			this.richStatusBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.richStatusBox.BackColor = System.Drawing.Color.White;
			this.richStatusBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richStatusBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.richStatusBox.Location = new System.Drawing.Point(0, 275);
			this.richStatusBox.Name = "richStatusBox";
			this.richStatusBox.ReadOnly = true;
			this.richStatusBox.Size = new System.Drawing.Size(305, 115);
			this.richStatusBox.TabIndex = 0;
			this.richStatusBox.Tag = "";
			this.richStatusBox.Text = "Welcome to CLConfigTool";
			this.richStatusBox.WordWrap = false;
			// 
			// treeView1
			// 
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.treeView1.BackColor = System.Drawing.Color.AliceBlue;
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeView1.FullRowSelect = true;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.ShowLines = false;
			this.treeView1.Size = new System.Drawing.Size(305, 275);
			this.treeView1.TabIndex = 1;
			this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
			this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pictureBox1.BackColor = System.Drawing.Color.LightSteelBlue;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(109, 400);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(200, 32);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// timer_messagevisible
			// 
			this.timer_messagevisible.Enabled = true;
			this.timer_messagevisible.Tick += new System.EventHandler(this.timer_messagevisible_Tick);
			// 
			// pictureBox_SXC1
			// 
			this.pictureBox_SXC1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_SXC1.Image")));
			this.pictureBox_SXC1.Location = new System.Drawing.Point(50, 62);
			this.pictureBox_SXC1.Name = "pictureBox_SXC1";
			this.pictureBox_SXC1.Size = new System.Drawing.Size(44, 34);
			this.pictureBox_SXC1.TabIndex = 4;
			this.pictureBox_SXC1.TabStop = false;
			this.pictureBox_SXC1.Visible = false;
			// 
			// pictureBox_SXC2
			// 
			this.pictureBox_SXC2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_SXC2.Image")));
			this.pictureBox_SXC2.Location = new System.Drawing.Point(101, 62);
			this.pictureBox_SXC2.Name = "pictureBox_SXC2";
			this.pictureBox_SXC2.Size = new System.Drawing.Size(44, 34);
			this.pictureBox_SXC2.TabIndex = 5;
			this.pictureBox_SXC2.TabStop = false;
			this.pictureBox_SXC2.Visible = false;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(305, 433);
			this.Controls.Add(this.pictureBox_SXC2);
			this.Controls.Add(this.pictureBox_SXC1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.treeView1);
			this.Controls.Add(this.richStatusBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "CLConfigTool";
			this.Closed += new System.EventHandler(this.menuItemBeenden_Click);
			this.Shown += new System.EventHandler(this.Form1_Shown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_SXC1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_SXC2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Without a stored serial folder the user must pick one; cancelling ends the program
			// before the form is created.
			SerialFolder serialfolder = new SerialFolder();
			if (serialfolder.GetSerialFolder == null)
			{
				if(!serialfolder.SelectSerialFolder())
					return;
			}
	
			Application.Run(new Form1());
		}

		/// <summary>
		/// Terminate the CLConfigTool and release acquired resources
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItemBeenden_Click(object sender, System.EventArgs e)
		{
			// This handler is also wired to the form's Closed event, so closing the window runs
			// DeInitialize as well.
			DeInitialize();
			Application.Exit();
		}


		/// <summary>
		/// A rescan is a full teardown followed by a fresh enumeration, with a wait cursor shown
		/// meanwhile.
		/// </summary>
		private void menuItemSystemRescan_Click(object sender, System.EventArgs e)
		{
			// preserve last cursor state
			Cursor prevCursor = this.Cursor;

			this.Cursor = Cursors.WaitCursor;

			// release previously initialized objects
			this.DeInitialize();

			// initialize 
			this.Initialize();

			this.Cursor = prevCursor;
		}


		/// <summary>
		/// Enumerates systems, keeps the Camera Link one, opens it and adds one CameraTreeNode per
		/// camera. The system's own node is never added to the tree, only to the options list. Any
		/// failure after a system opens frees that system and returns early, leaving nodes already
		/// added in place.
		/// </summary>
		private void Initialize()
		{
			int numSystems	= 0;
			int ret			= 0;
			int numCameras  = 0;

			this.StatusBox.AppendText("\n");
			this.StatusBox.AppendText("===========================================\n");
			this.StatusBox.AppendText("Start initializing camera link...\n");
			this.StatusBox.Refresh();
			
			// If counting fails, only the error code is printed; the tree and options pages are
			// not touched.
			ret = BGAPI.EntryPoint.countSystems(ref numSystems);
			if (ret != (int)BGAPI.BGAPI_RetCode.SUCCESS)
			{
				this.StatusBox.AppendText("count system returned with error " + ret);
				this.StatusBox.Refresh();
			}
			else
			{
				this.StatusBox.Refresh();

				treeView1.BeginUpdate();

				if (numSystems > 0)
				{
					for(int i=0; i<numSystems; i++)
					{
						SystemTreeNode systree = new SystemTreeNode(i, this);

						string systemName = "Not created";

						// create bgapi system
						if ((ret = systree.CreateSystem()) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
						{
							// print out system information
							BGAPI.BGAPI_FeatureState b = new BGAPI.BGAPI_FeatureState();
							BGAPI.BGAPIX_SystemInfo si = new BGAPI.BGAPIX_SystemInfo();
							int r = systree.bgapiSystem.getDeviceInformation(ref b, ref si);

							// Systems of any other type are freed at once. With two systems where
							// index 0 is another type and index 1 matches, only index 1 is opened.
							if (si.type == BGAPI.BGAPIX_DeviceType.CustomInterfaceDevice)
							{

								systemName = BGAPIViewerSystemType.BGAPICameraLink.ToString() + " (" + si.type.ToString() + ")";
								systree.Text = systemName;

								// The node joins the options list before it is opened, so it stays
								// listed even when opening fails.
								mOptions.addSystemTreeNode(ref systree);

								// open bgapi system
								ret = systree.OpenSystem();

								if (ret!= (int)BGAPI.BGAPI_RetCode.SUCCESS)
								{
									this.StatusBox.AppendText("Function OpenSystem failed with " + ret + "\n");
									this.StatusBox.AppendText("Abort! Use rescan to initialize again!\n");
									this.StatusBox.Refresh();
									systree.FreeSystem();
									treeView1.EndUpdate();
									return;
								}

								// Assigned on each successful open, so if several systems match,
								// the last opened one is kept.
								mCLNode = systree;

								// count the cameras connected to the system
								ret = systree.bgapiSystem.countCameras(ref numCameras);
								if (ret != (int)BGAPI.BGAPI_RetCode.SUCCESS)
								{
									this.StatusBox.AppendText("Function countCameras failed with " + ret + "\n");
									this.StatusBox.AppendText("Abort! Use rescan to initialize again!\n");
									this.StatusBox.Refresh();
									systree.FreeSystem();
									mCLNode = null;
									treeView1.EndUpdate();
									return;
								}

								if (numCameras > 0)
								{
									this.StatusBox.AppendText(numCameras + " camera(s) found.\n");
									this.StatusBox.Refresh();

									for (int k = 0; k < numCameras; k++)
									{
										// Each camera is created only to read its model name and
										// serial number, then released. The node gets no camera
										// object yet. Activate later uses node.Index as the camera
										// index, so nodes must be added in order of k.
										MyCamera cam = new MyCamera();
										BGAPI.Camera camobj = cam;
										cam.bgapiSystem = systree.bgapiSystem;

										// create camera instance
										if (systree.bgapiSystem.createCamera(k, ref camobj) == (int)BGAPI.BGAPI_RetCode.SUCCESS)
										{
											BGAPI.BGAPIX_CameraInfo ci = new BGAPI.BGAPIX_CameraInfo();
											camobj.getDeviceInformation(ref b, ref ci);

											this.StatusBox.AppendText("Camera " + k + " " + ci.modelName + " is initialized.\n");
											this.StatusBox.Refresh();

											// add camera TreeNode
											CameraTreeNode camtree = new CameraTreeNode(ci.modelName + "(" + ci.serialNumber + ")", null, this);
											treeView1.Nodes.Add(camtree);

											// release camera
											if ((ret = systree.bgapiSystem.releaseCamera(ref camobj)) != (int)BGAPI.BGAPI_RetCode.SUCCESS)
											{
												this.StatusBox.AppendText("release camera " + k + " failed with " + ret + "\n");
											}

											if (mOptions.Visible)
												mOptions.UpdateTracePages();											
										}
										else
										{
											// A failed create aborts the whole scan, but the
											// camera nodes added for earlier indices stay in the
											// tree.
											this.StatusBox.AppendText("create camera at index " + k + " failed.\n");
											this.StatusBox.AppendText("Abort! Use rescan to initialize again!\n");
											this.StatusBox.Refresh();
											systree.FreeSystem();
											mCLNode = null;
											treeView1.EndUpdate();
											return;
										}
									}
								}
								else
								{
									// Zero cameras counts as failure: the system is freed and the
									// expand and page updates below are skipped.
									this.StatusBox.AppendText("No Camera Link cameras found!\n");
									this.StatusBox.Refresh();
									systree.FreeSystem();
									mCLNode = null;
									treeView1.EndUpdate();
									return;
								}

								systree.ExpandAll();

								mOptions.UpdateSystemPages();
							}
							else
							{
								// A system of a non-matching type is released here; r now holds
								// the free result instead of the info call's result.
								if ((r = systree.FreeSystem()) != (int)BGAPI.BGAPI_RetCode.SUCCESS)
								{
									this.StatusBox.AppendText("Free SystemTreeNode (System.release) failed with " + r);
								}
							}

						}
						else
						{
							this.StatusBox.AppendText("Function createSystem (" + i + ") failed with errorcode" + ret + "\n");
							this.StatusBox.Refresh();
						}

					}
				}

				// Closes the BeginUpdate above on the normal path; each early return calls
				// EndUpdate itself.
				treeView1.EndUpdate();

				// == MenuTreeView ==
		        // Expand items
				treeView1.ExpandAll();

				// Update and refresh items
				treeView1.Update();
				treeView1.Refresh();

				mOptions.UpdateSystemPages();
				mOptions.UpdateTracePages();
			}
		}



		/// <summary>
		/// Every root node is cast to CameraTreeNode and its camera window disposed. FreeSystem
		/// runs inside the loop, once per node while mCLNode is set, and mCLNode is not cleared
		/// here. With an empty tree the system is not freed.
		/// </summary>
		private void DeInitialize()
		{
			foreach(TreeNode node in treeView1.Nodes)
			{
				CameraTreeNode camnode = (CameraTreeNode) node;
				camnode.DisposeCameraForm();
				if (mCLNode != null)
					mCLNode.FreeSystem();
			}
			treeView1.Nodes.Clear();

			// The options list is emptied, then both page sets are rebuilt from the now empty
			// state.
			mOptions.freeSystemTreeNodeList();

			mOptions.UpdateSystemPages();
			mOptions.UpdateTracePages();
		}




		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			bgapiInfo info = new bgapiInfo();
			info.ShowDialog();
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			mOptions.Show();
		}

		/// <summary>
		/// Polls the public flag. A request set by other code clears the flag and shows the message
		/// window, so each request shows it once.
		/// </summary>
		private void timer_messagevisible_Tick(object sender, System.EventArgs e)
		{
			if (mbMessageVisibleRequest == true)
			{
				mbMessageVisibleRequest = false;
				mMessageOutput.Show();
			}
		}

		public bool mbMessageVisibleRequest = false;

		private void treeView1_NodeMouseDoubleClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			Cursor prevCursor = this.Cursor;

			if (mCLNode == null || mCLNode.bgapiSystem == null)
			{
				this.StatusBox.AppendText("The BGAPI system is not available.\n");
				this.StatusBox.Refresh();
				return;
			}

			this.Cursor = Cursors.WaitCursor;
		
			// ImageIndex 1 marks an active camera and 0 a released one, so the double-click
			// toggles between Activate and DeActivate.
			bool currentState = (e.Node.ImageIndex>0);

			if ( currentState == false)
			{
				// initialize camera
				this.Activate((CameraTreeNode) e.Node);
			}
			else
			{
				// release camera
				this.DeActivate((CameraTreeNode) e.Node);
			}

			this.Cursor = prevCursor;			
		}


		/// <summary>
		/// Creates the camera at the node's position, stores it on the node, opens it, refreshes
		/// the node text and opens its camera window. Only a full success sets ImageIndex to 1;
		/// every failure returns before that point.
		/// </summary>
		private void Activate(CameraTreeNode node)
		{
			// create camera
			int ret = 0;
			MyCamera cam = new MyCamera();
			BGAPI.Camera camobj = cam;
			if ((ret = mCLNode.bgapiSystem.createCamera(node.Index, ref camobj)) != (int)BGAPI.BGAPI_RetCode.SUCCESS)
			{
				this.StatusBox.AppendText("create camera " + node.Index + " failed with " + ret + ".\n");
				this.StatusBox.Refresh();
				return;
			}
			else
			{
				// Store the initialized camera instance
				node.setCameraObject(cam);

				if (mOptions.Visible)
					mOptions.UpdateTracePages();

				// open camera
				if ((ret = camobj.open()) != (int)BGAPI.BGAPI_RetCode.SUCCESS)
				{
					this.StatusBox.AppendText("open camera " + node.Index + " failed with " + ret + ".\n");
					this.StatusBox.Refresh();
					// The camera is already stored on the node, so DeActivate can find and release
					// it after a failed open.
					this.DeActivate(node);
					return;
				}

				BGAPI.BGAPI_FeatureState b = new BGAPI.BGAPI_FeatureState();
				BGAPI.BGAPIX_CameraInfo ci = new BGAPI.BGAPIX_CameraInfo();

				// info
				cam.getDeviceInformation(ref b, ref ci);

				// update camera entry in the TreeView
				node.Text = ci.modelName + "(" + ci.serialNumber + ")";
				// The node text is refreshed from the opened camera, because the scan only read
				// the info before releasing it.
				this.StatusBox.AppendText("Camera " + node.Index + " " + ci.modelName + " is initialized.\n");
				this.StatusBox.Refresh();

				// start rendering thread
				node.CreateCameraForm();
			}

			// Change the ImageIndex of the Node - Show that the Camera is available.
			node.ImageIndex = 1;
			node.SelectedImageIndex = 1;

			// Notify User
			treeView1.SelectedNode = null;
		}

		/// <summary>
		/// Disposes the camera window, then releases the camera through mCLNode. If release fails,
		/// the node keeps its camera and ImageIndex stays 1, so the next toggle tries DeActivate
		/// again.
		/// </summary>
		private void DeActivate(CameraTreeNode node)
		{
			int ret = 0;

			BGAPI.Camera camobj;
			// Also reached when a camera window closes after its camera was already released, in
			// which case only a message is printed.
			if (node.myCamera == null)
			{
				this.StatusBox.AppendText("The BGAPI camera " + node.Index + " is not available.\n");
				this.StatusBox.Refresh();
				return;
			}

			camobj = node.myCamera;

			// close and release resources
			node.DisposeCameraForm();

			// release camera
			if ((ret = mCLNode.bgapiSystem.releaseCamera(ref camobj)) != (int)BGAPI.BGAPI_RetCode.SUCCESS)
			{
				this.StatusBox.AppendText("release camera " + node.Index + " failed with " + ret + ".\n");
				this.StatusBox.Refresh();
				return;
			}
			else
			{
				node.resetCameraObject();

				if (mOptions.Visible)
					mOptions.UpdateTracePages();
				
				// Cleared again here after resetCameraObject, so the null check above stops a
				// second release.
				node.myCamera = null;
			}

			// Change the ImageIndex of the Node - Show that the Camera is released.
			node.ImageIndex = 0;
			node.SelectedImageIndex = 0;

			// Notify User
			treeView1.SelectedNode = null;
		}

		/// <summary>
		/// Return or Space on the selected node does the same toggle as a double-click; other keys
		/// are ignored.
		/// </summary>
		private void treeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( (e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Space))
			{
				if ( treeView1.SelectedNode != null)
				{
					if (mCLNode == null || mCLNode.bgapiSystem == null)
					{
						this.StatusBox.AppendText("The BGAPI system is not available.\n");
						this.StatusBox.Refresh();
						return;
					}

					Cursor prevCursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					bool currentState = (treeView1.SelectedNode.ImageIndex>0);

					if ( currentState == false)
					{
						// initialize camera
						this.Activate( (CameraTreeNode) treeView1.SelectedNode);
					}
					else
					{
						// release camera
						this.DeActivate( (CameraTreeNode) treeView1.SelectedNode);
					}
					this.Cursor = prevCursor;			
				}
			}
		}

		/// <summary>
		/// Handler for a camera window's close event: sender must be a CameraForm, and its node's
		/// camera is released.
		/// </summary>
		public void form1_CamFormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			this.DeActivate(((CameraForm)sender).CameraTreeNode);
		}

		/// <summary>
		/// Lets the user choose the serial folder again; the result of the dialog is not used here.
		/// </summary>
		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			SerialFolder serialfolder = new SerialFolder();

			serialfolder.SelectSerialFolder();
		}

		private void Form1_Shown(object sender, System.EventArgs e)
		{
			// Repaints the whole form once, right after it is first shown.
			Refresh(); 
		}
	}
}
