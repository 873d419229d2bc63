/*
 * Exposes only a zone's name; the Zone class adds its floors.
 */
namespace World.Interfaces
{
    public interface IZone
    {
        string Name { get; }
    }
}
