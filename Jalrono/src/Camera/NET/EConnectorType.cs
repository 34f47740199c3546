namespace Jalrono.Camera.NET {

    /// <summary>
    /// The device connector types.
    /// </summary>
    public enum EConnectorType {
        USBGIGE,
        CAMLINK
    }
}
