using System.Windows.Forms;

namespace bgapiViewer
{
	public class SystemTreeNode : System.Windows.Forms.TreeNode
	{
		private BGAPI.System bgapisystem = null;
		private TracePanel mTracePanel = null;
		private int mSystemIndex;
		private bool mEnableOptions = true;


		/// <summary>
		/// Get or set the bgapi system of the treenode
		/// </summary>
		public BGAPI.System bgapiSystem
		{
			get
			{
				return bgapisystem;
			}
			set
			{
				bgapisystem=value;
			}
		}

		/// <summary>
		/// Get the tracepanel of the treenode
		/// </summary>
		public TracePanel tracepanel
		{
			get
			{	return mTracePanel;}
		}


		/// <summary>
		/// Get the systemindex of the treenode
		/// </summary>
		public int SystemIndex
		{get {return mSystemIndex;} }


		/// <summary>
		/// Get or set the system options of the treenode
		/// </summary>
		public bool EnableOptions
		{
			get { return mEnableOptions; }
			set { mEnableOptions = value; }
		}
		/// <summary>
		/// Constructor of SystemTreenode
		/// </summary>
		public SystemTreeNode(int systemindex, Form1 form1):base("")
		{

			// At this point bgapisystem is still null and Text is empty, so the panel starts
			// without a system or name.
			mTracePanel = new TracePanel(bgapisystem, ToString(), form1);
			mSystemIndex = systemindex;
		}



		/// <summary>
		/// Destructor of SystemTreeNode
		/// </summary>
		~SystemTreeNode()
		{
			// Releases a system that FreeSystem did not release before the node was collected.
			if (bgapisystem!=null) bgapisystem.release();
		}

		/// <summary>
		/// Create the BGAPI System
		/// </summary>
		public int  CreateSystem()
		{
			int functionReturnValue = 0;

			functionReturnValue = BGAPI.EntryPoint.createSystem(mSystemIndex,ref bgapisystem);
			// Code 2 means the system already exists; it counts as success, so callers only need
			// to check for 1.
			if (functionReturnValue == 2)
				functionReturnValue = (int)BGAPI.BGAPI_RetCode.SUCCESS; // success, but already open
			else if (functionReturnValue != (int)BGAPI.BGAPI_RetCode.SUCCESS)
			{
				// On failure the panel's object and the node's system are both cleared so neither
				// points at a half-made system.
				mTracePanel.bgapiObject = null;
				bgapisystem = null;
			}			

			if (functionReturnValue == (int)BGAPI.BGAPI_RetCode.SUCCESS)
				mTracePanel.bgapiObject = bgapisystem;

			return functionReturnValue;
		}

		/// <summary>
		/// Open the system
		/// </summary>
		public int OpenSystem()
		{
			int functionReturnValue = 0;
			// Returns 0 when CreateSystem has not succeeded.
			if (bgapisystem == null)
				return functionReturnValue;

			functionReturnValue = bgapisystem.open();
			// As in CreateSystem, 2 is folded into the success code 1.
			if (functionReturnValue == 2)
				functionReturnValue = (int)BGAPI.BGAPI_RetCode.SUCCESS;

			return functionReturnValue;
		}

		/// <summary>
		/// Release the system
		/// </summary>
		public int FreeSystem()
		{
			// With no system there is nothing to release, so this reports success.
			int functionReturnValue = (int)BGAPI.BGAPI_RetCode.SUCCESS;
			if (bgapisystem != null)
			{
				// The panel is detached before release so it never holds a released system.
				mTracePanel.bgapiObject = null;
				functionReturnValue = bgapisystem.release();
				bgapisystem = null;
			}
			return functionReturnValue;
		}


		/// <summary>
		/// Get the string representation of the system
		/// </summary>
		public override string ToString()
		{
			return this.Text;
		}

	}
}
