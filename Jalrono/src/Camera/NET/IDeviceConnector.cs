using Jalrono.ApiLF.NET;

namespace Jalrono.Camera.NET {

    /// <summary>
    /// The device connector interface.
    /// </summary>
    public interface IDeviceConnector {

        /// <summary>
        /// Raised for every status message of the connector.
        /// </summary>
        event StatusMessageHandler StatusMessage;

        /// <summary>
        /// Return the name of the connector.
        /// </summary>
        string ConnectorName { get; }

        /// <summary>
        /// Return the number of devices found during the last update.
        /// </summary>
        int DeviceCount { get; }

        /// <summary>
        /// Get or set the type of the device connector.
        /// </summary>
        EConnectorType Type { get; set; }
    }
}
