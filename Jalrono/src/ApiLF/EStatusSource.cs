namespace Jalrono.ApiLF {

    /// <summary>
    /// The sources a status message can come from.
    /// </summary>
    public static class EStatusSource {

        /// <summary>
        /// Status message source identifier.
        /// </summary>
        public enum ID {
            UNKNOWN,
            CONNECTOR
        }
    }
}
