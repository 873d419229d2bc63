/*
 * Groups hooks for the enter, exit and pre-exit transitions, each as begin, tick with a float
 * delta, and end. RoomObjectComponent leaves all nine empty.
 */
namespace World.Interfaces
{
    public interface IRoomObjectTransitions
    {
        void EnterTransitionBegin();

        void EnterTransitionTick(float delta);

        void EnterTransitionEnd();

        void ExitTransitionBegin();

        void ExitTransitionTick(float delta);

        void ExitTransitionEnd();

        void PreExitBegin();

        void PreExitTick(float delta);

        void PreExitEnd();
    }
}
