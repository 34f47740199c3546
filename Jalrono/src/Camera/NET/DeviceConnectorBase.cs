using Jalrono.ApiLF;
using Jalrono.ApiLF.NET;
using Jalrono.NET;

namespace Jalrono.Camera.NET {

    /// <summary>
    /// The base class for all our device connectors.
    /// </summary>
    public abstract class DeviceConnectorBase : IDeviceConnector {

        /// <summary>
        /// Backing field for Type; ConnectorName is derived from it, so setting Type also renames
        /// the connector.
        /// </summary>
        protected EConnectorType m_eDeviceConnector;
        protected int m_iDeviceCount;
        protected string m_sConnectorName;
        protected NativeDelegateHolder m_xNativeDelegate;
        
        /// <summary>
        /// Construct.
        /// </summary>
        public unsafe DeviceConnectorBase() {
            // Goes through the virtual Type setter, so a derived override runs before the derived
            // constructor body.
            this.Type = default(EConnectorType);
            this.m_iDeviceCount = 0;
            
            // Store our native handler
            // Now the native delegate we can hand to whoever may auditioning for our messages
            this.m_xNativeDelegate = new NativeDelegateHolder(this.OnNativeStatusMessage);
        }       
        
        /// <summary>
        /// Raised from the native callback, so handlers may run on whatever thread the native layer
        /// calls back on.
        /// </summary>
        public virtual event StatusMessageHandler StatusMessage;
        
        /// <summary>
        /// Overridable.
        /// Return the type of the device connector.
        /// </summary>
        public virtual string ConnectorName {
            
            get {
                // Example: with Type set to USBGIGE this returns "USBGIGE".
                return this.Type.ToString();
            }
        }
        
        /// <summary>
        /// Overridable.
        /// Return the number of matching devices discovered during the last update on this device
        /// connector.
        /// </summary>
        public virtual int DeviceCount {
            
            get {
                // Stays 0 unless a derived class assigns m_iDeviceCount.
                return this.m_iDeviceCount;
            }
        }
        
        /// <summary>
        /// Overridable.
        /// Return the type of the device connector. 
        /// </summary>
        public virtual EConnectorType Type {
            
            get {
                return this.m_eDeviceConnector;
            }
            
            set {
                this.m_eDeviceConnector = value;
            }
        }
        
        /// <summary>
        /// Status message handler for native message delegates.
        /// </summary>
        protected unsafe void OnNativeStatusMessage(EStatusSource.ID eSource,
                                                    EStatusMessage.ID eMsg,
                                                    sbyte* pcSourceName,
                                                    sbyte* pcMessage,
                                                    int iValue,
                                                    void* pvContext) {
            
            // Put our managed strings on the stack
            string sSourceName = new string(pcSourceName);
            // Both pointers must be valid null-terminated strings; a null pointer gives an empty
            // string rather than throwing.
            string sMessage = new string(pcMessage);
            
            // Raise the event in the managed world
            StatusMessageHandler xHandler = this.StatusMessage;
            // Copying the event to a local first means a subscriber removed on another thread
            // between the check and the call cannot cause a null call.
            if (xHandler != null) {
                xHandler(eSource, eMsg, sSourceName, sMessage, iValue);
            }
        }
    }
}
