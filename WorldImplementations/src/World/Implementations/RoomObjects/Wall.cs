/*
 * Builds a wall from the tile's image index. The constructor derives the tile type from that
 * index, and SetCustomData passes the index on to the IWall component as its sprite.
 */
namespace World.Implementations.RoomObjects
{
  using Construction;
  using Core.Interfaces.Keys;
  using Core.Utility;
  using Interfaces;
  using Settings;
  using UnityEngine;

  internal class Wall : StaticRoomObject
  {
    private int spriteIndex;
    private TileType tileType;

    public Wall(PrefabListItem prefab, FileTile fileTile)
      : base(prefab, fileTile.Position)
    {
      this.spriteIndex = fileTile.Variables["image"].IntValue;

      // Defaults to a plain wall, and only indices 5 to 8 become corners: image 6 gives
      // WallCornerUpLeft, while 4 or 9 stays Wall.
      this.tileType = TileType.Wall;
      switch (this.spriteIndex)
      {
        case 5:
          this.tileType = TileType.WallCornerRightUp;
          break;
        case 6:
          this.tileType = TileType.WallCornerUpLeft;
          break;
        case 7:
          this.tileType = TileType.WallCornerLeftDown;
          break;
        case 8:
          this.tileType = TileType.WallCornerDownRight;
          break;
      }
    }

    /// <summary>
    /// Overrides the base tile type so that the corner kind chosen in the constructor is the one
    /// reported.
    /// </summary>
    internal override TileType TileType
    {
      get
      {
        return this.tileType;
      }
    }

    protected override void SetCustomData()
    {
      base.SetCustomData();
      IWall wallComponent = (IWall)this.Component;
      wallComponent.SpriteIndex = this.spriteIndex;
    }
  }
}
