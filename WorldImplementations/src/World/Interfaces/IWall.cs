/*
 * Gives a wall a sprite index that can be read and written.
 */
namespace World.Interfaces
{
    public interface IWall
    {
        int SpriteIndex { get; set; }
    }
}
