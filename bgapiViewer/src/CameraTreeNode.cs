using System;
using System.Windows.Forms;
using System.Drawing;
using BGAPI;

namespace bgapiViewer
{
    /// <summary>
    /// A Camera in the treeview.
    /// </summary>
    public class CameraTreeNode : TreeNode
    {
        /// <summary>
        /// bgapi camera object of this Camera
        /// </summary>
        private Camera camera;
        /// <summary>
        /// one layer above the BGAPI layer
        /// </summary>
        private MyCamera m_mycamera;
        private TracePanel mTracePanel;
        /// <summary>
        /// Form that belongs to this camera
        /// </summary>
        public CameraForm camForm;
        public Camera bgapiCamera
        {
            get { return camera; }
            set { camera=value; }
        }
        public MyCamera myCamera
        {
            get { return m_mycamera; }
            set { m_mycamera = value; }
        }
        /// <summary>
        /// Throws a NullReferenceException until CreateCameraForm has run, and again after
        /// DisposeCameraForm.
        /// </summary>
        public bool IsCamFormVisible
        {
            get { return camForm.Visible; }
            set { camForm.Visible = value; }
        }
        public TracePanel tracepanel
        {
            get { return mTracePanel; }
        }
        /// <summary>
        /// reference to form of form so that it can be added and removed as an owned window
        /// </summary>
        private Form1 headForm;

        public CameraTreeNode(string text, MyCamera mycamera, Form1 form1 )
            : base(text)
        {
            myCamera = mycamera;
            headForm = form1;
            // The node's ToString() is taken once here, so later changes to the node text do not
            // reach the panel.
            mTracePanel = new TracePanel(myCamera, this.ToString() , form1);
        }
        /// <summary>
        /// A new camera was just opened. Associate the camera object with this node.
        /// </summary>
        /// <param name="mycamera"></param>
        public void setCameraObject(MyCamera mycamera)
        {
            myCamera = mycamera;
            mTracePanel.bgapiObject = myCamera;
        }
        /// <summary>
        /// The camera was closed. Remove the camera object from this node.
        /// </summary>
        public void resetCameraObject()
        {
            // Detaches the trace panel before the camera reference is dropped, so the panel no
            // longer refers to the closed camera.
            mTracePanel.bgapiObject = null;
            myCamera = null;
        }
        /// <summary>
        /// creates a camera form and makes it visible.
        /// </summary>
        public void CreateCameraForm()
        {
            // The field is passed by ref, so the form receives a reference to this node's camera
            // field rather than a copy of its current value.
            camForm = new CameraForm(ref m_mycamera, this);

            // tie the life-cycle of the camera form to the form1 (e.g. minimize both windows at once)
            camForm.FormClosed += headForm.form1_CamFormClosed;
            // An owned form stays above its owner and minimises and restores together with it.
            headForm.AddOwnedForm(camForm);

            // place the window
            // try next to the form1 window

            System.Diagnostics.Trace.WriteLine("Form1 Location " + headForm.Location +
                headForm.ClientRectangle + "Bounds " + headForm.Bounds);

            System.Diagnostics.Trace.WriteLine(" Form1 Screen Virtual Size " + SystemInformation.VirtualScreen.ToString() );
            Point cfPos = new Point();
            Rectangle rw = new Rectangle(headForm.Bounds.Right, headForm.Bounds.Top,
                camForm.Width, camForm.Height);
            if (SystemInformation.VirtualScreen.Contains(rw.Location) &&
                SystemInformation.VirtualScreen.Contains(new Point(rw.Right, rw.Bottom)))
            {
                cfPos.X = headForm.Bounds.Right;
                cfPos.Y = headForm.Bounds.Top;
            }
            // next try somewhere around the form1 window
            else
            {
                // Clamps the window so its right and bottom edges stay inside the virtual screen.
                // For example, with a screen right edge of 1920, a form width of 600 and the main
                // window's right edge at 1800, X becomes Math.Min(1800, 1320) = 1320.
                cfPos.X = Math.Min(headForm.Bounds.Right , SystemInformation.VirtualScreen.Right - camForm.Width);
                cfPos.Y = Math.Min(headForm.Bounds.Top, SystemInformation.VirtualScreen.Bottom - camForm.Height);
            }
            // Without Manual, Windows Forms ignores the Location set below and places the window
            // itself.
            camForm.StartPosition = FormStartPosition.Manual;
            camForm.Location = cfPos;
            camForm.Visible = true;
        }
        /// <summary>
        /// closes and deletes the camera form
        /// </summary>
        public void DisposeCameraForm()
        {
            // The null check makes repeated calls harmless. Setting the field to null lets
            // CreateCameraForm build a fresh form later.
            if (camForm != null) {
                camForm.Dispose();
                camForm = null;
            }
        }
        ~CameraTreeNode()
        {
            if (camForm != null) camForm.Dispose(); 
        }
    }
}
