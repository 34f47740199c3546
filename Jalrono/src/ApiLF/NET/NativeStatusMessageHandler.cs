namespace Jalrono.ApiLF.NET {

    /// <summary>
    /// Native status message handler, called by the native layer with native strings.
    /// </summary>
    public unsafe delegate void NativeStatusMessageHandler(EStatusSource.ID eSource,
                                                           EStatusMessage.ID eMsg,
                                                           sbyte* pcSourceName,
                                                           sbyte* pcMessage,
                                                           int iValue,
                                                           void* pvContext);
}
