namespace Jalrono.ApiLF.NET {

    /// <summary>
    /// Managed status message handler, raised by the device connectors' StatusMessage event.
    /// </summary>
    public delegate void StatusMessageHandler(EStatusSource.ID eSource,
                                              EStatusMessage.ID eMsg,
                                              string sourceName,
                                              string message,
                                              int value);
}
