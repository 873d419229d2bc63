/*
 * Gives read-only access to a floor's index and its zone.
 */
namespace World.Interfaces
{
    public interface IFloor
    {
        int Index { get; }

        IZone Zone { get; }
    }
}
