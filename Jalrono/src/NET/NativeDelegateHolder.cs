using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Jalrono.ApiLF.NET;

namespace Jalrono.NET {

    /// <summary>
    /// Private implementation of the NativeStatusMessageHandler delegate that we can hand to Media Layer source
    /// objects that need to audition for status messages.
    /// 
    /// This we need to make to prevent the garbage collector from picking-up the native
    /// delegate out of the message pump without our knowledge.
    /// </summary>
    public partial class NativeDelegateHolder : System.IDisposable {

        /// <summary>
        /// Released by Dispose; IsAllocated guards every Free, so freeing twice does not happen.
        /// </summary>
        private GCHandle m_hDelegate;
        
        /// <summary>
        /// Construct.
        /// </summary>
        /// <param name="xDel"> the native implementation.</param>
        public NativeDelegateHolder(NativeStatusMessageHandler xDel) {
            // Only stores the delegate; the holder keeps it referenced so it is not collected
            // while this object lives.
            this.Delegate = xDel;
        }
        
        /// <summary>
        /// Destructor callback.
        /// </summary>
        private void FreeDelegateHandle() {
            
            // Deal with unallocated delegate gcHandle return
            if (this.m_hDelegate.IsAllocated == false) {
                return;
            }
            
            // Release it
            this.m_hDelegate.Free();
        }
        
        /// <summary>
        /// Finalizer callback.
        /// </summary>
        private void UninitObj() {
            
            // Unallocated delegate getHandle result
            if (this.m_hDelegate.IsAllocated == false) {
                return;
            }
            
            // Release it
            this.m_hDelegate.Free();
        }
        
        /// <summary>
        /// Public property returning the Native implementation.
        /// </summary>
        public NativeStatusMessageHandler Delegate {
            
            get {
                return this.m_xDelegate;
            }

            private set {
                this.m_xDelegate = value;
            }
        }
        
        /// <summary>
        /// Dispose implementation.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool explicitDisposing) {
            
            // Deal with interop and destructor implicit cases
            if (explicitDisposing == true) {
                
                // Release the delegate handle
                if (this.m_hDelegate.IsAllocated) {
                    // Freeing the handle ends its pinning of the delegate; after this it may be
                    // collected once unreferenced.
                    this.m_hDelegate.Free();
                }

            } else {
                    
                // Release resources
                this.UninitObj();
            }
        }
        
        /// <summary>
        /// Public dispose method.
        /// </summary>
        public void Dispose() {
            
            // Release resources
            this.Dispose(true);
            
            // Handle already released, so the finalization pass is skipped.
            System.GC.SuppressFinalize(this);
        }
    }
}
