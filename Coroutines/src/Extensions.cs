/*
 * Lets callers stop an ICoroutineID directly; a null id is ignored.
 */
namespace Coroutines
{
    public static class Extensions
    {
        public static void Stop(this ICoroutineID coroutine)
        {
            if (coroutine != null)
            {
                (coroutine as Coroutine).Stop();
            }
        }
    }
}
