/*
 * Builds floors from level text through WorldBuilder and Parser, then checks the rooms, tiles,
 * objects, floor map and stair links. Level text opens with a 'rooms W H' grid line. Each
 * following line holds an object name, a tile x and y, and key=value settings, and # starts a
 * comment. Rooms are 17 by 13 tiles, and the room at grid (c, r) starts at tile (17 + 17c, 13 +
 * 13r), so RoomInfo 51 13 is room C1. Build takes one text per floor. Problems that do not stop
 * the load end up in Errors.
 */
using System;
using System.Linq;
using Core;
using World;
using World.Construction;
using World.Implementations;
using World.Implementations.RoomObjects;
using Xunit;

public class FloorTests : WorldBuilder
{
    const string Rooms = @"rooms 3 2
# a 2x1 room, a 1x2 room and a plain one
Sabot 0 0 tileset=2
RoomInfo 17 13 fill=0 size=1
Wall 17 13 image=6

Wall 18 13 image=1
Decoration 20 15 image=4
Statue 21 15
Sign 22 15 message=hello
Door 23 15 facing=1 trigger=1 tag=8
PlayerSpawn 24 16
RoomInfo 51 13 fill=0 size=2   # C1 and C2
Mirror 52 14 direction=0
Stair 53 14
RoomInfo 17 26 fill=0 size=0
RoomInfo 34 26 fill=0 size=0";

    const string Map = @"rooms 4 1
RoomInfo 17 13 fill=0 size=0
Wall 20 14 image=14
Wall 21 14 image=25
Door 32 19 facing=0 trigger=1 tag=5
Wall 33 19 image=0
Chest 22 14 prize=2
Chest 23 14 prize=0
Stair 24 14
RoomInfo 34 13 fill=0 size=0
Wall 34 19 image=0
Door 35 19 facing=2 trigger=1 tag=5
Door 40 25 facing=1 trigger=2 tag=0
Door 41 25 facing=3 trigger=0 tag=0
RoomInfo 51 13 fill=1 size=0
Wall 55 15 image=3
RoomInfo 68 13 fill=2 size=0";

    const string Above = @"rooms 4 1
RoomInfo 17 13 fill=0 size=0
Stair 18 15
RoomInfo 34 13 fill=0 size=0
Stair 38 15
RoomInfo 51 13 fill=0 size=0
RoomInfo 68 13 fill=0 size=0";

    /// <summary>
    /// Reads the floor map at a tile position, with the column shifted by one and the row flipped,
    /// so tile (33, 19) is MapTiles[34, 98].
    /// </summary>
    static MapTile At(Floor floor, int x, int y)
    {
        return floor.MapTiles[x + 1, 117 - y];
    }

    [Fact]
    public void FloorIsBuiltFromALevelFile()
    {
        var floor = Build(Rooms).Floors[0];
        Room a1 = floor[0, 0], c1 = floor[2, 0];
        // A1 has size=1 and spans two columns, so grid cell (1, 0) has no room of its own; C1 has
        // size=2 and spans two rows, which leaves (2, 1) empty.
        Assert.Null(floor[1, 0]);
        Assert.Null(floor[2, 1]);
        // OrderBy on the row digit is stable, so A1 and C1 keep their order ahead of A2 and B2.
        Assert.Equal(new[] { "A1", "C1", "A2", "B2" }, floor.Rooms.Cast<Room>().Where(r => r != null).Select(r => r.Data.Name).OrderBy(n => n[1]));
        // A1 is two rooms wide (34 by 13), and C1 is two rooms high (17 by 26).
        Assert.Equal((34, 13, 17, 26), (a1.Data.Width, a1.Data.Height, c1.Data.Width, c1.Data.Height));
        // The tileset value on the Sabot line becomes the floor's TilesetIndex.
        Assert.Equal(2, floor.TilesetIndex);

        Assert.Equal(TileType.WallCornerUpLeft, a1.GetTileTypeAt(new Point(17, 13)));
        Assert.Equal(TileType.Wall, a1.GetTileTypeAt(new Point(18, 13)));
        Assert.Equal(4, a1.GetDecorationTypeAt(new Point(20, 15)));
        // Each object line in A1 becomes one object, in file order, and RoomInfo lines add none;
        // the Statue comes out as a plain StaticRoomObject.
        Assert.Equal(new[] { typeof(Wall), typeof(Wall), typeof(Decoration), typeof(StaticRoomObject), typeof(Sign), typeof(Door), typeof(PlayerSpawn) },
            a1.Data.Objects.Select(o => o.GetType()));
        // Errors mention 'image', yet the load still completes.
        Assert.Contains("image", Errors.ToString());
        Assert.Equal(new[] { typeof(Mirror), typeof(Stair) }, c1.Data.Objects.Select(o => o.GetType()));
        Assert.Equal(ObjectType.Stair, c1.Data.Objects[1].Type);

        Assert.Same(a1, Factory.PlayerSpawn.RoomID.Room);
        Assert.Same(floor, a1.Data.Floor);
        // The door's tag=8 forms the room's only trigger group.
        Assert.Equal(8, a1.Data.TriggerGroups.Single().GroupID);

        var bad = Assert.Throws<FormatException>(() => Build(Rooms.Replace("Stair 53 14", "Stair 53")));
        Assert.Contains("line 15", bad.Message);
    }

    [Fact]
    public void LinesThatDoNotFitAreRefused()
    {
        var parser = new Parser();
        // Each line breaks one rule: too few grid numbers, an unknown name, a position that is not
        // a number, a setting without '=', an empty key, or a repeated key.
        foreach (var line in new[] { "rooms 1", "Stairs 20 20", "Wall 20 x image=1", "Wall 20 20 image", "Wall 20 20 =1", "Wall 20 20 a=1 a=2" })
        {
            Assert.Throws<FormatException>(() => parser.LoadWorld("rooms 1 1\n" + line));
        }
        // Accepted here: CRLF endings, blank lines, trailing comments, negative positions, and a
        // value that keeps every '=' after the first one.
        parser.LoadWorld("rooms 2 3 # grid\r\nWall 20 -1 image=a=b\n");
        parser.LoadWorld("rooms 2 3 # grid\r\n\r\nWall 20 -1 image=a=b # wall\r\n");
        // Loading again replaces the earlier tiles instead of adding to them, so only one tile is
        // left.
        var tile = parser.FileTiles.Single();
        Assert.Equal((2, 3, -1, "a=b"), (parser.RoomHorizontalCount, parser.RoomVerticalCount, tile.Position.Y, tile.Variables["image"].StringValue));
    }

    [Fact]
    public void FloorMapShowsWallsDoorsStairsChestsFillsAndConnectors()
    {
        var floors = Build(Map, Above).Floors;
        var floor = floors[0];
        // A1's door at 32 and B1's door at 35 have walls beside them at 33 and 34 across the
        // border. Those walls show as connectors, and the doors show as locked while group 5 is
        // not unlocked.
        Assert.Equal(new[] { MapTile.DoorConnectionHorizontal, MapTile.DoorConnectionHorizontal }, new[] { At(floor, 33, 19), At(floor, 34, 19) });
        Assert.Equal(new[] { MapTile.LockedDoorHorizontal, MapTile.LockedDoorHorizontal }, new[] { At(floor, 32, 19), At(floor, 35, 19) });
        // The trigger=2 door shows as locked and the trigger=0 door as open; facings 1 and 3 give
        // the vertical tiles.
        Assert.Equal(MapTile.LockedDoorVertical, At(floor, 40, 25));
        Assert.Equal(MapTile.DoorVertical, At(floor, 41, 25));
        // Wall images 14 and 25, a chest with prize 2, a chest with prize 0 and a stair map to 3,
        // 65, 68, 61 and 62.
        Assert.Equal(new[] { 3, 65, 68, 61, 62 }, new[] { 20, 21, 22, 23, 24 }.Select(x => (int)At(floor, x, 14)));
        Assert.Equal(63, (int)At(floors[1], 18, 15));
        Assert.Equal(MapTile.Null, At(floor, 25, 14));
        // C1 has fill=1, so its wall shows as Solid; D1 has fill=2 and shows tile 65 even where
        // the file places nothing.
        Assert.Equal(MapTile.Solid, At(floor, 55, 15));
        Assert.Equal((MapTile)65, At(floor, 70, 20));
        Assert.Equal((1, 2, 0), (floor.RoomFillValue[2, 0], floor.RoomFillValue[3, 0], floor.RoomFillValue[1, 0]));

        // Both entries take effect whatever the case of the zone name, and the one for group -2
        // also opens the trigger=2 door at (40, 25).
        Profile.UnlockedTriggers.Add(new TriggerUnlocked(5, "SWAMP", 0, 0, 0));
        Profile.UnlockedTriggers.Add(new TriggerUnlocked(-2, "swamp", 0, 1, 0));
        floor = Build(Map).Floors[0];
        Assert.Equal(new[] { MapTile.DoorHorizontal, MapTile.DoorHorizontal }, new[] { At(floor, 32, 19), At(floor, 35, 19) });
        Assert.Equal(MapTile.DoorVertical, At(floor, 40, 25));
    }

    [Fact]
    public void StairsLinkAcrossTheFloorsOfAZone()
    {
        var floors = Build(Map, Above).Floors;
        // Both stairs sit in room A1, at (24, 14) below and (18, 15) above, and they still pair
        // up.
        var below = Objects<Stair>(floors[0][0, 0]).Single();
        var above = Objects<Stair>(floors[1][0, 0]).Single();
        Assert.Same(above, below.Target);
        Assert.Same(below, above.Target);
        Assert.True(below.GoingUp);
        Assert.False(above.GoingUp);

        // The upper floor's B1 has a stair with no partner below, so Target stays null and the
        // error names the room and the floor.
        var alone = Objects<Stair>(floors[1][1, 0]).Single();
        Assert.Null(alone.Target);
        Assert.Contains("room B1((1, 0)) on floor floor1", Errors.ToString());
    }

    [Fact]
    public void ZoneDoorsShowOnTheMapOnlyWhereTheirZoneListsThem()
    {
        // Parses a single ZoneDoor line, with no 'rooms' line in front of it.
        Func<string, FileTile> tile = variables =>
        {
            var parser = new Parser();
            parser.LoadWorld("ZoneDoor 20 20 " + variables);
            return parser.FileTiles[0];
        };
        // A hidden zone door shows only under its own zone and at the room it lists: hiddenswamp
        // at room (1, 3) gives 69 under SWAMP, and -1 under another zone or at another room.
        var hiddenSwamp = tile("zone=hiddenswamp roomx=1 roomy=3");
        Assert.Equal(-1, Floor.TileTypeToImageInt(hiddenSwamp, 0, "MAINPATH"));
        Assert.Equal(69, Floor.TileTypeToImageInt(hiddenSwamp, 0, "SWAMP"));
        Assert.Equal(-1, Floor.TileTypeToImageInt(tile("zone=hiddenswamp roomx=2 roomy=3"), 0, "SWAMP"));
        Assert.Equal(-1, Floor.TileTypeToImageInt(tile("zone=cave roomx=1 roomy=3"), 0, "SWAMP"));
        Assert.Equal(80, Floor.TileTypeToImageInt(tile("zone=hiddenwest roomx=2 roomy=5"), 0, "WESTERN"));
        Assert.Equal(-1, Floor.TileTypeToImageInt(tile("zone=hiddenwest roomx=2 roomy=5"), 0, "EASTERN"));
        // Assert.Throws checks the exact type, so this call throws a plain Exception.
        Assert.Throws<Exception>(() => Floor.TileTypeToImageInt(tile("zone=hiddeneast roomx=1 roomy=1"), 0, "EASTERN"));
        // For a cave door, the direction picks the image: 3 gives 53 and 4 gives 52.
        Assert.Equal(53, Floor.TileTypeToImageInt(tile("zone=cave direction=3"), 0, "CAVE"));
        Assert.Equal(52, Floor.TileTypeToImageInt(tile("zone=cave direction=4"), 0, "CAVE"));
    }
}
