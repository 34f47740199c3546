using Jalrono.ApiLF.NET;

namespace Jalrono.NET {

    /// <summary>
    /// The delegate field and the finalizer of NativeDelegateHolder.
    /// </summary>
    public partial class NativeDelegateHolder {

        /// <summary>
        /// The native implementation, handed back by Delegate.
        /// </summary>
        private NativeStatusMessageHandler m_xDelegate;

        /// <summary>
        /// Finalizer; takes the implicit Dispose path.
        /// </summary>
        ~NativeDelegateHolder() {
            this.Dispose(false);
        }
    }
}
