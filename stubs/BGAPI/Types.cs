// Stand-in for the camera SDK (namespace BGAPI) and its cameras: a plain simulated Camera Link
// system, written from the calls CLConfigTool makes. Not the maker's SDK.
//
// This file: the value types, enums and callback delegates the program names.
namespace BGAPI
{
    /// <summary>Return codes. Every call returns an int: SUCCESS (1) or another code.</summary>
    public enum BGAPI_RetCode
    {
        SUCCESS = 1,
        ALREADYDONE = 2,
        NOTIMPLEMENTED = -2,
        NOTAVAILABLE = -3,
        OUTOFRANGE = -4,
        INVALIDPARAMETER = -5,
        NOTOPEN = -6,
        UNKNOWNCOMMAND = -7,
        LOCKED = -58
    }

    public delegate int BGAPI_PNP_CALLBACK(object callBackOwner, string message);
    public delegate int BGAPI_TRACE_CALLBACK(object callBackOwner, string traceLine);
    public delegate int BGAPI_MESSAGE_CALLBACK(object callBackOwner, BGAPI_MessageId messageId, string message);

    public struct BGAPI_FeatureState
    {
        public bool bIsImpl;
        public bool bIsAvail;
        public bool bIsLock;
        public bool bIsEnabled;
    }

    public struct BGAPIX_TypeINT { public int current; }
    public struct BGAPIX_TypeBOOL { public bool bcur; }
    public struct BGAPIX_TypeSTRING { public string current; }

    /// <summary>prev and next are the neighbouring settable values of current.</summary>
    public struct BGAPIX_TypeRangeINT
    {
        public int current, minimum, maximum, prev, next;
    }

    public struct BGAPIX_TypeRangeFLOAT
    {
        public float current, minimum, maximum, prev, next;
    }

    /// <summary>current is the index of the current value in array.</summary>
    public struct BGAPIX_TypeListINT
    {
        public int current, length;
        public int[] array;
    }

    public struct BGAPIX_TypeListFLOAT
    {
        public int current, length;
        public float[] array;
    }

    public struct BGAPIX_TypeArrayINT
    {
        public int length;
        public int[] array;
    }

    public struct BGAPIX_TypeLargeArrayINT
    {
        public int length;
        public int[] array;
    }

    public struct BGAPIX_TypeArrayBYTE
    {
        public int length;
        public byte[] array;
    }

    public struct BGAPIX_TypeROI
    {
        public int curleft, curtop, curright, curbottom;
        public int minleft, mintop, minright, minbottom;
        public int maxleft, maxtop, maxright, maxbottom;
    }

    public struct BGAPIX_CameraInfo
    {
        public BGAPIX_DeviceType type;
        public string vendorName, manufactorInfo, modelName, serialNumber, label;
        public string firmwareVersion, hardwareVersion;
        public int vendor, modelIdent, eSensorData, eSensorType, specVersion, port;
        public byte[] MAC_Address, IP_Address, IP_SubnetMask, IP_Gateway;
        public int payloadsize, mtu, hostnr;
    }

    public struct BGAPIX_SystemInfo
    {
        public BGAPIX_DeviceType type;
    }

    public struct BGAPIX_CameraStatistic { }

    public enum BGAPIX_DeviceType { CustomInterfaceDevice }

    public enum BGAPI_FeatureId
    {
        BGAPI_FEATURE_ACQUISITION_START,
        BGAPI_FEATURE_ACQUISITION_STOP,
        BGAPI_FEATURE_GEV_CLOCK_FREQ,
        BGAPI_FEATURE_SYS_CLOCK_FREQ,
        BGAPI_FEATURE_IMAGE_FORMAT_CONTROL,
        BGAPI_FEATURE_INTERFACETAPSCURRENT,
        BGAPI_FEATURE_SLOW_DOWN,
        BGAPI_FEATUREID_CAMERALINKCLOCKFREQUENCY,
        BGAPI_FEATUREID_SENSORCLOCKFREQUENCY,
        BGAPI_FEATUREID_CAMERA_CONFIGFILE
    }

    public enum BGAPI_TraceSupport
    {
        BGAPI_TRACE_SUPPORT_OFF,
        BGAPI_TRACE_SUPPORT_GLOBAL,
        BGAPI_TRACE_SUPPORT_PER_OBJECT
    }

    public enum BGAPI_TraceTarget
    {
        BGAPI_TraceTarget_File,
        BGAPI_TraceTarget_Callback,
        BGAPI_TraceTarget_Debugger
    }

    public enum BGAPI_DataAccessMode { BGAPI_DATAACCESSMODE_MASTER }

    public enum BGAPI_TriggerSource
    {
        BGAPI_TRIGGERSOURCE_SOFTWARE,
        BGAPI_TRIGGERSOURCE_ASYNCIN1,
        BGAPI_TRIGGERSOURCE_ASYNCIN2
    }

    public enum BGAPI_Activation
    {
        BGAPI_ACTIVATION_RISINGEDGE,
        BGAPI_ACTIVATION_FALLINGEDGE,
        BGAPI_ACTIVATION_STATEHIGH,
        BGAPI_ACTIVATION_STATELOW
    }

    public enum BGAPI_UserSet
    {
        BGAPI_USERSET_FACTORYSETTINGS,
        BGAPI_USERSET_USERSET1,
        BGAPI_USERSET_USERSET2
    }

    public enum BGAPI_Counter { BGAPI_COUNTER_1, BGAPI_COUNTER_2 }

    public enum BGAPI_Timer { BGAPI_TIMER_1, BGAPI_TIMER_2 }

    public enum BGAPI_PWM { BGAPI_PWM_1, BGAPI_PWM_2 }

    public enum BGAPI_DeviceClock
    {
        BGAPI_DEVICECLOCK_GENERAL,
        BGAPI_DEVICECLOCK_SENSOR
    }

    public enum BGAPI_ExposureMode
    {
        BGAPI_EXPOSUREMODE_TIMED,
        BGAPI_EXPOSUREMODE_TRIGGERWIDTH
    }

    public enum BGAPI_AutomaticMode
    {
        BGAPI_AUTOMATICMODE_OFF,
        BGAPI_AUTOMATICMODE_ONCE,
        BGAPI_AUTOMATICMODE_CONTINUOUS
    }

    public enum BGAPI_FlipType
    {
        BGAPI_FLIPTYPE_NONE,
        BGAPI_FLIPTYPE_X,
        BGAPI_FLIPTYPE_Y,
        BGAPI_FLIPTYPE_XY
    }

    public enum BGAPI_ProcessingUnit
    {
        BGAPI_PROCESSINGUNIT_CAMERA,
        BGAPI_PROCESSINGUNIT_LED2LED
    }

    public enum BGAPI_HDRParameter
    {
        BGAPI_HDRPARAMETER_EXPOSURE,
        BGAPI_HDRPARAMETER_POTENTIAL
    }

    public enum BGAPI_LookUpTable
    {
        BGAPI_LOOKUPTABLE_RED,
        BGAPI_LOOKUPTABLE_GREEN,
        BGAPI_LOOKUPTABLE_BLUE
    }

    public enum BGAPI_MessageId
    {
        BGAPI_MESSAGEID_TRIGGER,
        BGAPI_MESSAGEID_EXPOSURESTART,
        BGAPI_MESSAGEID_EXPOSUREEND,
        BGAPI_MESSAGEID_ACQUISITIONSTART,
        BGAPI_MESSAGEID_ACQUISITIONSTOP
    }

    public enum BGAPI_MessageState
    {
        BGAPI_MESSAGESTATE_OFF,
        BGAPI_MESSAGESTATE_ON
    }

    public enum BGAPI_Readout
    {
        BGAPI_READOUT_NORMAL,
        BGAPI_READOUT_FAST
    }

    public enum BGAPI_Shutter
    {
        BGAPI_SHUTTER_GLOBAL,
        BGAPI_SHUTTER_ROLLING
    }

    public enum BGAPI_SensorDigitizationTaps
    {
        BGAPI_SENSORDIGITIZATIONTAPS_ONE,
        BGAPI_SENSORDIGITIZATIONTAPS_TWO,
        BGAPI_SENSORDIGITIZATIONTAPS_FOUR
    }
}
