namespace Jalrono.Camera.NET {
    
    /// <summary>
    /// The USBGigE device connector implementation.
    /// </summary>
    public class DeviceConnectorTypeOne : DeviceConnectorBase {

            /// <summary>
            /// Type is set after the base constructor ran, so it is still the default value during
            /// base construction.
            /// </summary>
            public DeviceConnectorTypeOne() {
                
                // Set our connector type
                base.Type = EConnectorType.USBGIGE;
            }
            
    }
}
