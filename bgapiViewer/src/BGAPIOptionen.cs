/*
 * Shows an options window with three tab pages, added in a fixed order: the system panel at index
 * 0, the camera panel at index 1 and the trace panel at index 2. Other members cast these pages by
 * that position. The Close button hides the form instead of closing it. Each time the form becomes
 * visible again, the system and trace pages re-run InitControl so they show current state. Cameras
 * and system tree nodes passed in by callers stay in their lists until the matching free method
 * clears them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace bgapiViewer
{
  public class BGAPIOptionen : System.Windows.Forms.Form
  {
    public BGAPIOptionen(System.Windows.Forms.Form parentForm)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      this.mParentForm = parentForm;

      // The pages are added after InitializeComponent has created tabControl1, and the order they
      // are added in sets the indexes the casts below depend on.
      AddBGAPITabPages();
    }

    public System.Windows.Forms.Form mParentForm;

    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BGAPIOptionen));
      this.button1 = new System.Windows.Forms.Button();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.SuspendLayout();
      // 
      // button1
      // 
      this.button1.Location = new System.Drawing.Point(469, 618);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(75, 23);
      this.button1.TabIndex = 1;
      this.button1.Text = "Close";
      this.button1.Click += new System.EventHandler(this.button1_Click);
      // 
      // tabControl1
      // 
      this.tabControl1.Location = new System.Drawing.Point(8, 8);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(536, 606);
      this.tabControl1.TabIndex = 6;
      // 
      // BGAPIOptionen
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(552, 646);
      this.ControlBox = false;
      this.Controls.Add(this.tabControl1);
      this.Controls.Add(this.button1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "BGAPIOptions";
      this.Text = "BGAPI Options";
      this.VisibleChanged += new System.EventHandler(this.BGAPIOptionen_VisibleChanged);
      this.ResumeLayout(false);

    }

    #endregion

    public void setCameraObject(BGAPI.Camera camera)
    {
      this.mCameraColl.Add(camera);
    }

    public void freeCameraColl()
    {
      this.mCameraColl.Clear();
    }

    public void addSystemTreeNode(ref SystemTreeNode systemtreenode)
    {
      this.mSystemTreeNodeList.Add(systemtreenode);
    }    

    public void freeSystemTreeNodeList()
    {
      this.mSystemTreeNodeList.Clear();
    }
    
    private void button1_Click(object sender, EventArgs e)
    {
      // Hiding keeps the form and its pages alive, so showing it later fires VisibleChanged and
      // refreshes them instead of rebuilding the form.
      this.Hide();
    }

    private void BGAPIOptionen_VisibleChanged(object sender, EventArgs e)
    {
      // VisibleChanged also fires when the form is hidden, so only the change to visible refreshes
      // the pages.
      if (this.Visible == true)
      {
        this.UpdateSystemPages();
        this.UpdateTracePages();
      }
    }

    #region Camera options panel control code

    public BGAPICameraOptionPanel CameraOptionPanel
    {
      get
      {
        // Index 1 is the camera panel only because AddBGAPITabPages adds it second, and the cast
        // throws if that order changes.
        return ((BGAPICameraOptionPanel)this.tabControl1.TabPages[1]);
      }
    }

    #endregion

    #region Own methods

    public void AddBGAPITabPages()
    {
      BGAPISystemOptionPanel systemOptionPanel = new BGAPISystemOptionPanel();
      systemOptionPanel.Text = "System";
      tabControl1.TabPages.Add(systemOptionPanel);
      systemOptionPanel.InitControl();

      BGAPICameraOptionPanel cameraOptionPanel = new BGAPICameraOptionPanel();
      cameraOptionPanel.Text = "Cameras";
      tabControl1.TabPages.Add(cameraOptionPanel);
      cameraOptionPanel.InitControl();

      TracePanelContainer tracePanelContainer = new TracePanelContainer();
      tracePanelContainer.Text = "Trace";
      tabControl1.TabPages.Add(tracePanelContainer);
      tracePanelContainer.InitControl();
    }

    public void AllowSystemOptions(ref SystemTreeNode node, bool bEnable)
    {
      // The flag is stored per node, but the system page at index 0 is shared by every node, so
      // the latest call decides whether its controls are enabled.
      node.EnableOptions = bEnable;

      ((BGAPISystemOptionPanel)tabControl1.TabPages[0]).EnableControls(bEnable);
    }

    public System.Collections.Generic.List<SystemTreeNode> SystemTreeNodeList
    {
      get
      {
        return mSystemTreeNodeList;
      }
    }

    public void UpdateTracePages()
    {
      // The count checks make sure the position exists before casting by index, for example while
      // the pages are not yet added.
      if (tabControl1.TabPages.Count >= 3)
      {
        TracePanelContainer tracePanelContainer = (TracePanelContainer)tabControl1.TabPages[2];
        tracePanelContainer.InitControl();
      }
    }

    public void UpdateSystemPages()
    {
      if (tabControl1.TabPages.Count >= 1)
      {
        BGAPISystemOptionPanel systemOptionPanel = (BGAPISystemOptionPanel)tabControl1.TabPages[0];
        systemOptionPanel.InitControl();
      }
    }
    #endregion

    #region Variable declarations

    public SystemCollection mSystemColl = new SystemCollection();
    public CameraCollection mCameraColl = new CameraCollection();
    private System.Collections.Generic.List<SystemTreeNode> mSystemTreeNodeList = new System.Collections.Generic.List<SystemTreeNode>();

    #endregion

    #region Visual components

    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.TabControl tabControl1;

    private System.ComponentModel.Container components = null;	// Required designer variable.

    #endregion
  }

}
