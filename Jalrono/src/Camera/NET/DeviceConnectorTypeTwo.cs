namespace Jalrono.Camera.NET {
    
    /// <summary>
    /// The Camlink device connector implementation.
    /// </summary>
    public class DeviceConnectorTypeTwo : DeviceConnectorAltBase {
        
        /// <summary>
        /// Construct.
        /// </summary>
        public DeviceConnectorTypeTwo() {
            
            // Set our connector type
            base.Type = EConnectorType.CAMLINK;
        }
        
    }
}
