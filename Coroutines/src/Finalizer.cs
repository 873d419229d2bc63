/*
 * Callback that Coroutine.Stop invokes, passing the stopped coroutine.
 */
namespace Coroutines {
    public delegate void Finalizer(ICoroutineID id);
}
