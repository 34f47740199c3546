/*
 * Declares enumerations for viewer system types, property states, and transformation timing
 * relative to capture.
 */
using bgapiViewer;
namespace bgapiViewer
{
	public enum BGAPIViewerSystemType {
		BGAPIFireWire = 0, 
		BGAPIGigE =  1,
		BGAPICameraLink = 2
	}

	public enum BPropState {
		ENABLED         = 0,
		DISABLED        = 1,
		LOCKED          = 2,
		NOTSUPPORTED    = 3,
		NOTIMPLEMENTED  = 4,
		BASICFEATURE    = 5,
		BASICVALUE      = 6,
		ERROR           = 7,
		/// <summary>
		/// UNDEFINED shares value 7 with ERROR, so the two compare equal and cannot be told apart.
		/// </summary>
		UNDEFINED       = ERROR
	}  

	public enum TransformationType
	{
		NONE = 0,
		BEFORECAPTURE = 1,
		AFTERCAPTURE  = 2
	}
}
