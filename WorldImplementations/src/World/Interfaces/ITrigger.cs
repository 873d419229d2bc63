namespace World.Interfaces
{
    /// <summary>
    /// One switch of a trigger group.
    /// </summary>
    public interface ITrigger
    {
        bool IsActivated { get; }

        bool IsGroupActivated { get; }

        bool HaveLinkedGates { get; }

        ITriggerGroup Group { get; }

        void Activate();

        void Deactivate();
    }
}
