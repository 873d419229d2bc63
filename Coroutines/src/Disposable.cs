/*
 * Dispose runs both cleanups and suppresses finalization; the finalizer alone runs only the native
 * cleanup.
 */
using System;

namespace Coroutines {
    public abstract class Disposable : IDisposable {
        protected abstract void CleanUpManagedResources();
        protected abstract void CleanUpNativeResources();

        ~Disposable() {
            CleanUpNativeResources();
        }

        public void Dispose() {
            CleanUpManagedResources();
            CleanUpNativeResources();
            GC.SuppressFinalize(this);
        }
    }
}
