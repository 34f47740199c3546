using Jalrono.ApiLF;
using Jalrono.ApiLF.NET;
using Jalrono.NET;

namespace Jalrono.Camera.NET {

    /// <summary>
    /// The alternate base class for device connectors.
    /// </summary>
    public abstract class DeviceConnectorAltBase : IDeviceConnector {

        /// <summary>
        /// Same field set as DeviceConnectorBase; this class repeats that layout rather than
        /// inheriting it.
        /// </summary>
        protected EConnectorType m_eDeviceConnector;
        protected int m_iDeviceCount;
        protected string m_sConnectorName;
        protected NativeDelegateHolder m_xNativeDelegate;

        /// <summary>
        /// Construct.
        /// </summary>
        public unsafe DeviceConnectorAltBase() {
            // Calls the virtual setter, so an override in a derived class runs before that class's
            // constructor body.
            this.Type = default(EConnectorType);
            this.m_iDeviceCount = 0;

            // Keep the handler alive inside a holder we can hand to the native layer
            // The holder keeps the delegate reachable for as long as this connector holds it, so
            // the native side can keep calling back.
            this.m_xNativeDelegate = new NativeDelegateHolder(this.OnNativeStatusMessage);
        }

        public virtual event StatusMessageHandler StatusMessage;

        /// <summary>
        /// Overridable.
        /// Return the name of the connector type.
        /// </summary>
        public virtual string ConnectorName {

            get {
                return this.Type.ToString();
            }
        }

        /// <summary>
        /// Overridable.
        /// Return the number of devices found during the last update.
        /// </summary>
        public virtual int DeviceCount {

            get {
                return this.m_iDeviceCount;
            }
        }

        /// <summary>
        /// Overridable.
        /// Get or set the type of the device connector.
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
        /// Forwards native status messages to managed subscribers.
        /// </summary>
        protected unsafe void OnNativeStatusMessage(EStatusSource.ID eSource,
                                                    EStatusMessage.ID eMsg,
                                                    sbyte* pcSourceName,
                                                    sbyte* pcMessage,
                                                    int iValue,
                                                    void* pvContext) {

            // Reading the event into a local once keeps the null check and the call on the same
            // handler list.
            StatusMessageHandler xSubscribers = this.StatusMessage;
            if (xSubscribers != null) {
                // The native strings are copied into managed strings before subscribers see them,
                // so handlers never touch the native buffers.
                xSubscribers(eSource, eMsg, new string(pcSourceName), new string(pcMessage), iValue);
            }
        }
    }
}
