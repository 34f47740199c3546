using System;
using System.Collections;

namespace bgapiViewer
{
	/// <summary>
	/// Collection of BGAPI cameras (BGAPIOptionen.mCameraColl). Clear comes from CollectionBase.
	/// </summary>
	public class CameraCollection : System.Collections.CollectionBase
	{
		public void Add(BGAPI.Camera c)
		{
			List.Add(c);
		}
	}
}
