using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BGAPI;

namespace bgapiViewer
{
    /// This panel contains several controls. 
    public class PropPanel : Extended_API_controls.PropStateControl
    {
        private const int xpadding = 18;
        private const int ypadding = 4;

        /// parent panel, can be null if it has no parent
        private PropPanel basePanel;
        /// parent panel, can be null if it has no parent
        public PropPanel BasePanel
        { 
            get 
            {
                return basePanel;
            }
            set
            {
                basePanel = value;
            }
        }

        ///control width
        private int maxControlWidth = 0;

        ///true value sizes this panel to fit its controls
        private bool adjustSize = false;

        public bool AdjustSize
        {
            get
            {
                return adjustSize;
            }
            set
            {
                adjustSize = value;
            }
        }

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            // 
            // PropPanel
            // 
            this.Name = "PropPanel";
            this.Size = new System.Drawing.Size(196, 298);

        }
        #endregion
        private System.ComponentModel.IContainer components = null;

        /// ctor
        public PropPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Starting from the designer width means AddControl never narrows the panel below it.
            // ResizePanel restarts this from zero.
            maxControlWidth = this.Size.Width;
        }

        /// <summary>
        /// Add a new Control to this Panel and set control values.
        /// </summary>
        /// <param name="whichtype">type for the factory create method</param> 
        /// <param name="param">Object for the factory create method</param>
        public void AddControl(ref BGAPI.Camera bgapiCamera, CameraForm cameraform, Type whichtype, string title, object param = null)
        {
            //calculate y value for new control
            int y = 0;
            // Sum of the heights of children whose type is not exactly PropControl, which includes
            // subclasses of PropControl.
            int otherControlsHeight = 0;

            //get offset of the new control
            if (this.Controls.Count > 0)
            {
                for (int i = 0; i < this.Controls.Count; i++)
                {
                    //only count stateControls because other controls can be put into any position and can overlap existing controls
                    if (this.Controls[i].GetType() == typeof(PropControl))
                    {
                        // Only a PropControl whose top lies below the running y moves it, and y
                        // then becomes that control's bottom. For example, controls at Y=4 and
                        // Y=38, each 30 high, give y=34 and then y=68, so the new control goes at
                        // 72.
                        if (this.Controls[i].Location.Y > y)
                        {
                            y = this.Controls[i].Location.Y + this.Controls[i].Size.Height;
                        }
                    }
                    else
                        //in some cases a PanelControl is placed on a other panel which has extendend the size of the panel
                        //we consider this calulating the panelsize
                        otherControlsHeight += this.Controls[i].Size.Height;
                }
            }

            y += ypadding;

            //create new control and set values
            PropControl pc = new PropControl(ref bgapiCamera, cameraform, whichtype, title, basePanel, param);

            //if the control reports it is not implemented, delete it
            BPropState propState = pc.getPropState();
            // A control reporting NOTIMPLEMENTED or ERROR is disposed before it is added, so
            // layout and size stay unchanged.
            if (propState == BPropState.NOTIMPLEMENTED || propState == BPropState.ERROR)
            {
                pc.Dispose();
                return;
            }

            //add the control to the panel
            this.Controls.Add(pc);
            maxControlWidth = Math.Max(maxControlWidth, pc.Size.Width);
            pc.Location = new Point(xpadding, y);
            // Height becomes the new control's bottom unless that bottom minus the heights of the
            // other children already equals the current height. Width follows the widest control
            // seen.
            if (adjustSize)
            {
                //size the panel to the size of the control
                int newPanelHeight = y + pc.Size.Height;
                //temporary panels may have an height not corrensponding to the sum of its control heights 
                //but we dont want to "shrink" them, so check this situation

                if (newPanelHeight - otherControlsHeight != this.Size.Height)
                    this.Size = new Size(this.Size.Width, y + pc.Size.Height);

                if (maxControlWidth != this.Size.Width)
                    this.Size = new Size(maxControlWidth, this.Size.Height);
            }
        }

        /// <summary>
        /// Resize according to child controls.
        /// <param name="autoscrollposition">position of the scroll bars</param>
        /// </summary>
        public void ResizePanel(Point autoscrollposition)
        {
            //get offset of the new control
            int ypos = ypadding + this.AutoScrollPosition.Y;

            //go through the Control list and set their position
            if (this.Controls.Count > 0)
                maxControlWidth = 0;
            // Stacking starts at ypadding plus AutoScrollPosition.Y, which is zero or negative, so
            // positions stay in scrolled client coordinates. PropControls are laid out in Controls
            // order with ypadding between them and keep their X. Other children are left where
            // they are.
            foreach (Control c in this.Controls)
            {
                //only count stateControls because other controls can be put into any position and can overlap existing controls
                if (c.GetType() == typeof(PropControl))
                {
                    c.Location = new Point(c.Location.X, ypos);
                    ypos += (c.Size.Height + ypadding);
                    maxControlWidth = Math.Max(maxControlWidth, c.Size.Width);
                }

            }
            if (adjustSize && this.Controls.Count > 0)
            {
                Size size = new Size(0, 0);

                // Height is taken from the bottom of the last entry in Controls, whatever its
                // type; a panel without children keeps its size.
                if (this.Controls[this.Controls.Count - 1].Location.Y +
                    this.Controls[this.Controls.Count - 1].Size.Height != this.Size.Height)
                    size.Height = (this.Controls[this.Controls.Count - 1].Location.Y +
                        this.Controls[this.Controls.Count - 1].Size.Height);
                else
                    size.Height = this.Size.Height;

                if (maxControlWidth != this.Size.Width)
                    size.Width = maxControlWidth;
                else
                    size.Width = this.Size.Width;


                // Growth is passed upward only when the parent's type is exactly PropControl.
                this.Size = size;
                //call parents ResizeControl and resize it
                if (this.Parent.GetType() == typeof(PropControl))
                {
                    ((PropControl)this.Parent).ResizeControl(autoscrollposition);
                }

            }
            else
            {
                if (this.AutoScroll)
                {
                    //adjust the scrolls position to the absolut mouse position 
                    try
                    {
                        // The AutoScrollPosition getter reports scrolled offsets as zero or
                        // negative, while the setter takes positive values, hence Math.Abs.
                        this.AutoScrollPosition = new Point(Math.Abs(autoscrollposition.X),
                            Math.Abs(autoscrollposition.Y));
                    }
                    catch
                    {
                        // this happens sometimes - X value is out of Scrollbar-range
                        MessageBox.Show("Exception AutoScrollPosition: try to set X:" + autoscrollposition.X + " Y: " + autoscrollposition.Y);
                    }

                }
            }
        }

        /// Overrride OnPaint
        /// <param name="pe">PaintEventArgs</param>
        /// paints the PropPanel
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
    }
}
