namespace World.Interfaces
{
    /// <summary>
    /// A room object that holds one trigger of its room's group.
    /// </summary>
    public interface ITriggerObject
    {
        ITrigger Trigger { get; }
    }
}
