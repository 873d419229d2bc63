using System;
using UnityEngine;

namespace Core.Utility
{
    /// <summary>
    /// Converts between tiles, rooms and the world. A room cell is 17 x 13 tiles with y growing
    /// upward, and the first cell on each axis belongs to no room, so room (0, 0) starts at tile
    /// (17, 13). A world unit is one tile.
    /// </summary>
    public static class Position
    {
        public static Point ToRoomIndex(Point tilePosition)
        {
            return new Point((int)Math.Floor(tilePosition.X / 17.0) - 1, (int)Math.Floor(tilePosition.Y / 13.0) - 1);
        }

        public static Point ToTilePositionFromRoom(Point roomIndex)
        {
            return new Point((roomIndex.X + 1) * 17, (roomIndex.Y + 1) * 13);
        }

        public static Vector2 ToWorldPosition(Point tilePosition)
        {
            return new Vector2(tilePosition.X, tilePosition.Y);
        }

        public static Point ToTilePosition(Vector2 worldPosition)
        {
            return new Point((int)Math.Floor(worldPosition.x), (int)Math.Floor(worldPosition.y));
        }
    }
}
