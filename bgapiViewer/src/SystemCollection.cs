using System;
using System.Collections;

namespace bgapiViewer
{
	/// <summary>
	/// Collection of BGAPI systems (BGAPIOptionen.mSystemColl).
	/// </summary>
	public class SystemCollection : System.Collections.CollectionBase
	{
	}
}
