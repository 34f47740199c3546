namespace Jalrono.ApiLF {

    /// <summary>
    /// The kinds of status message.
    /// </summary>
    public static class EStatusMessage {

        /// <summary>
        /// Status message identifier.
        /// </summary>
        public enum ID {
            UNKNOWN,
            INFO
        }
    }
}
