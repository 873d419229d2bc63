/*
 * Yielded wait object; polled each step until ContinueExecute returns true.
 */
namespace Coroutines
{
    public interface IYieldAction
    {
        bool ContinueExecute();
    }
}
