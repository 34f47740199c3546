using System.Collections.Generic;

namespace Jalrono.Camera.NET {

    /// <summary>
    /// The device driver interface.
    /// </summary>
    public interface IDeviceDriver {

        /// <summary>
        /// Initialize the driver.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Release the driver.
        /// </summary>
        void ReleaseDriver();

        /// <summary>
        /// Return the device connectors of the driver.
        /// </summary>
        List<IDeviceConnector> GetDeviceConnectors();

        /// <summary>
        /// Return the name of the driver.
        /// </summary>
        string DriverName { get; }

        /// <summary>
        /// Return the type of the driver.
        /// </summary>
        EDriverType DriverType { get; }
    }
}
