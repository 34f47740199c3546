namespace Jalrono.Camera.NET {

    /// <summary>
    /// The device driver types.
    /// </summary>
    public enum EDriverType {
        NATIVE
    }
}
