/*
 * Turns one map tile into its room object. The prefab is looked up by the tile's type, and then a
 * switch picks the matching subclass, which reads its own variables from the tile. If a
 * constructor throws, the exception is printed with its stack trace and swallowed. That case, and
 * any type with no case, falls back to a plain StaticRoomObject built from the same prefab and
 * position, so a bad tile still produces an object rather than stopping the load.
 */
namespace World.Implementations.RoomObjects
{
  using System;
  using Construction;
  using Core.Utility;
  using Settings;

  internal static class ObjectFactory
  {
    public static StaticRoomObject CreateObject(PrefabList prefabList, FileTile fileTile)
    {
      // This lookup sits outside the try, so a failure here is not caught and reaches the caller.
      PrefabListItem prefab = prefabList[fileTile.Type];
      try
      {
        switch (fileTile.Type)
        {
          case ObjectType.Statue:
            return new Statue(prefab, fileTile);

          // Both door kinds map to the Door class, which receives the whole tile.
          case ObjectType.Door:
          case ObjectType.ZoneDoor:
            return new Door(prefab, fileTile);

          case ObjectType.Gate:
            return new Gate(prefab, fileTile);
          case ObjectType.Track:
            return new Track(prefab, fileTile);
          case ObjectType.MainGate:
            return new MainGate(prefab, fileTile);

          case ObjectType.LightBlock:
            return new LightBlock(prefab, fileTile);

          case ObjectType.AnimatedTile:
            return new AnimatedTile(prefab, fileTile);

          case ObjectType.TriggeredEvent:
            return new TriggeredEvent(prefab, fileTile);

          // Pads and torches use the generic BaseTrigger, while basins and crystals have their own
          // classes.
          case ObjectType.TriggerPad:
          case ObjectType.TriggerTorch:
            return new BaseTrigger(prefab, fileTile);
          case ObjectType.TriggerFireBasin:
            return new FireBasin(prefab, fileTile);
          case ObjectType.TriggerCrystal:
            return new Crystal(prefab, fileTile);
          
          case ObjectType.Chest:
            return new Chest(prefab, fileTile);
          case ObjectType.Mirror:
            return new Mirror(prefab, fileTile);
          case ObjectType.Sign:
            return new Sign(prefab, fileTile);
          case ObjectType.Remarkable:
            return new Remarkable(prefab, fileTile);
          case ObjectType.Decoration:
            return new Decoration(prefab, fileTile);
          case ObjectType.TeleportDestination:
            return new TeleportDestination(prefab, fileTile);
          case ObjectType.Warp:
            return new Warp(prefab, fileTile);
          case ObjectType.Stair:
            return new Stair(prefab, fileTile);
          case ObjectType.PlayerSpawn:
            return new PlayerSpawn(prefab, fileTile);
          
          case ObjectType.Oldman:
            return new OldMan(prefab, fileTile);
          
          case ObjectType.CutTrigger:
            return new CutTrigger(prefab, fileTile);
          
          case ObjectType.Tree:
            return new Tree(prefab, fileTile);
          case ObjectType.SpikeFloor:
            return new SpikeFloor(prefab, fileTile);
          case ObjectType.Sand:
            return new Sand(prefab, fileTile);
        }
      }
      catch (Exception x)
      {
        // The exception is logged and not rethrown, so control falls through to the fallback
        // below.
        Error.PrintExceptionMessageWithStackTrace(x);
      }

      // Reached for types with no case and after a caught failure; the plain object keeps the
      // prefab and position but none of the tile's variables.
      return new StaticRoomObject(prefab, fileTile.Position);
    }
  }
}
