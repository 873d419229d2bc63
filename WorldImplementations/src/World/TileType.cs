/*
 * Names a tile as empty, a plain wall or one of four wall corners.
 */
namespace World
{
    public enum TileType
    {
        None,
        Wall,
        WallCornerRightUp,
        WallCornerUpLeft,
        WallCornerLeftDown,
        WallCornerDownRight
    }
}
