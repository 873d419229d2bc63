/*
 * Lets a gate be given a trigger group and a door type.
 */
namespace World.Interfaces
{
    public interface IGate
    {
        ITriggerGroup TriggerGroup { get; set; }

        DoorType DoorType { get; set; }
    }
}
