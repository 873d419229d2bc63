namespace Core
{
    /// <summary>
    /// A system that the update manager ticks instead of the engine.
    /// </summary>
    public interface IUpdatable
    {
        int UpdateOrder { get; }
        int StartOrder { get; }

        void Initialize();
        void Tick();
        void LateTick();
        void Cleanup();
    }
}
