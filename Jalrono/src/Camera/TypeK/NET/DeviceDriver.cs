using System.Collections.Generic;
using Jalrono.Camera.NET;

namespace Jalrono.Camera.TypeK.NET {

    /// <summary>
    /// The MyDriverApi based implementation of the Application layer IDeviceDriver
    /// interface.
    /// </summary>
    public class DeviceDriver : IDeviceDriver {
    
        /// <summary>
        /// Nothing to set up or tear down here; the connectors own their native callbacks.
        /// </summary>
        public virtual void Initialize() {
        }

        public virtual void ReleaseDriver() {
        }

        /// <summary>
        /// A new list with new connector instances is built on every call, so callers never share
        /// connector state.
        /// </summary>
        public virtual List<IDeviceConnector> GetDeviceConnectors() {
                // Allocate the list
            List<IDeviceConnector> pxConnectorList = new List<IDeviceConnector>();
                    
            // Fill it-in with our supported connectors
            pxConnectorList.Add(new DeviceConnectorTypeOne());
            pxConnectorList.Add(new DeviceConnectorTypeTwo());

            // Done
            return pxConnectorList;
        }

        public virtual string DriverName {
            get {
                // Fixed name the application shows for this driver; changing it changes how the
                // driver is identified.
                return "TypeK";
            }
        }

        public virtual EDriverType DriverType {
            get {
                return EDriverType.NATIVE;
            }
        }
    }
}
