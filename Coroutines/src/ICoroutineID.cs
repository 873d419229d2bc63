/*
 * Handle for pausing, resuming, stepping and querying a started coroutine.
 */
namespace Coroutines
{
    public interface ICoroutineID
    {
        bool Paused { get; }
        bool Active { get; }

        void Pause();
        void Resume();
        bool Step();
    }
}
