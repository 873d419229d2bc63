/*
 * Builds a two-floor zone from level text, then checks room creation and destruction, trigger
 * groups, transport links and tile queries. The lower floor is a 2-by-2 grid of 17-by-13 rooms,
 * from A1 at tile (17, 13) to B2 at (34, 26). Its doors, gates, triggers and edge scrolls pair up
 * across room borders, and the upper floor is one room with a stair. BuildRooms fills the room
 * fields from that zone. The helpers fetch an object's component, a trigger group by ID, or a door
 * by its x tile.
 */
using System;
using System.Linq;
using Core;
using UnityEngine;
using World;
using World.Implementations;
using World.Implementations.RoomObjects;
using World.Settings;
using Xunit;

public class RoomTests : WorldBuilder
{
    /// <summary>
    /// A1 covers x 17 to 33 and B1 starts at x 34, so the doors at 32 and 35, with walls at 33 and
    /// 34, face each other across the border.
    /// </summary>
    const string Rooms = @"rooms 2 2
RoomInfo 17 13 fill=0 size=0
Door 32 19 facing=0 trigger=1 tag=5
Wall 33 19 image=0
TriggerPad 20 15 tag=5
TriggerTorch 21 15 tag=5
TriggerPad 22 16 tag=9999
Gate 22 15 tag=0
Gate 23 15 tag=4
Door 25 24 facing=1 trigger=2 tag=0
Wall 25 25 image=0
Door 17 18 facing=2 trigger=1 tag=9998
Tree 33 15 type=2
Mirror 18 14 direction=1
Sign 19 14 message=hi
Wall 18 13 image=7
Oldman 20 14 insane=1 message=old
Remarkable 21 14 message=rem
Statue 22 14 image=3
CutTrigger 23 14 tag=intro
Stair 24 14
Decoration 24 20 image=3
PlayerSpawn 26 16
RoomInfo 34 13 fill=0 size=0
Wall 34 19 image=0
Door 35 19 facing=2 trigger=1 tag=5
Door 40 16 facing=2 trigger=3 tag=0
ZoneDoor 45 15 zone=cave roomx=2 roomy=3 floordest=1 tag=7 tagdest=9 direction=1
RoomInfo 17 26 fill=0 size=0
Door 25 26 facing=3 trigger=2 tag=0
EdgeScroll 33 30 facing=0 trigger=0
RoomInfo 34 26 fill=0 size=0
EdgeScroll 34 30 facing=2 trigger=0";

    const string Above = @"rooms 1 1
RoomInfo 17 13 fill=0 size=0
Stair 24 16";

    Zone zone;
    Room a1, b1, a2, b2;

    void BuildRooms()
    {
        zone = Build(Rooms, Above);
        var floor = zone.Floors[0];
        (a1, b1, a2, b2) = (floor[0, 0], floor[1, 0], floor[0, 1], floor[1, 1]);
    }

    static T Component<T>(StaticRoomObject roomObject)
    {
        return (T)roomObject.Component;
    }

    /// <summary>
    /// Single throws unless the room has exactly one group with this ID.
    /// </summary>
    static TriggerGroup Group(Room room, int id)
    {
        return (TriggerGroup)room.Data.TriggerGroups.Single(g => g.GroupID == id);
    }

    static Door Door(Room room, int x)
    {
        // Throws if the room has no door at that x, or more than one.
        return Objects<Door>(room).Single(d => d.TilePosition.X == x);
    }

    [Fact]
    public void WorldLoaderBuildsTheZoneAndCreatesTheSpawnRoom()
    {
        var floorFiles = new[] { new TextAsset(Rooms) { name = "floor0" }, new TextAsset(Above) { name = "floor1" } };
        // Load sets zoneName and floorFiles before Awake runs, so the zone is ready as soon as
        // Load returns, with no frame run.
        var loader = StandIn.Load<WorldLoader>(new GameObject("World"), "zoneName", "swamp", "floorFiles", floorFiles);
        // The zone name comes out upper-cased, and only the spawn room, floor 0's A1, is created.
        Assert.Equal("SWAMP", loader.Zone.Name);
        Assert.Equal(2, loader.Zone.Floors.Length);
        Assert.Same(loader.Zone.Floors[0][0, 0], loader.PlayerSpawn.RoomID.Room);
        Assert.True(loader.Zone.Floors[0][0, 0].IsCreated);
        Assert.False(loader.Zone.Floors[0][1, 0].IsCreated);
    }

    [Fact]
    public void CreatingARoomCreatesItsObjectsWithTheirData()
    {
        BuildRooms();
        a1.Create();
        Assert.Equal("A1", ((RoomComponent)a1.RoomComponent).name);
        // Creating a room that is already created throws.
        Assert.Throws<InvalidOperationException>(() => a1.Create());

        // LinkedDoor is B1's Door object itself, not its component.
        var door = Component<RoomObjectComponent>(Door(a1, 32));
        Assert.Same(Door(b1, 35), door.LinkedDoor);
        Assert.Same(Door(a1, 32), door.Me);
        // facing=0 gives Direction.Right, and trigger=1 gives a trigger-locked door that is not
        // solid.
        Assert.Equal((DoorType.TriggerLocked, Direction.Right, false, false), (door.DoorType, door.Direction, door.IsSolid, door.IsAutoSolid));
        Assert.Same(Group(a1, 5), door.TriggerGroup);
        var autoSolid = Component<RoomObjectComponent>(Door(a1, 17));
        Assert.True(autoSolid.IsSolid && autoSolid.IsAutoSolid);
        var stair = Component<RoomObjectComponent>(Objects<Stair>(a1).Single());
        // The stair links to the one in the upper floor's A1, even though that one sits at (24,
        // 16) and not (24, 14).
        Assert.Same(Objects<Stair>(zone.Floors[1][0, 0]).Single(), stair.LinkedStair);
        Assert.True(stair.GoingUp);
        var gates = Objects<Gate>(a1).Select(Component<RoomObjectComponent>).ToArray();
        // Gate tag=0 gives a monster gate joined to the MonsterDoor group, and tag=4 gives a maze
        // gate.
        Assert.Equal(new[] { DoorType.Monster, DoorType.Maze }, gates.Select(g => g.DoorType));
        Assert.Same(Group(a1, Constants.Triggers.MonsterDoor), gates[0].TriggerGroup);
        var c = a1.Data.Objects.Cast<StaticRoomObject>().Select(o => o.Component).OfType<RoomObjectComponent>().ToArray();
        // Each value comes from the object's line. Mirror direction=1 gives IsSlash false, Tree
        // type=2 gives Version 2, and the wall with image=7 gives SpriteIndex 7. insane=1 gives
        // true, Statue image=3 gives Image 3, and CutTrigger tag=intro gives its CutsceneID.
        Assert.Equal(new object[] { false, "hi", 2, 7, true, "old", "rem", 3, "intro" }, new object[]
        {
            c.Single(o => o.Type == ObjectType.Mirror).IsSlash, c.Single(o => o.Type == ObjectType.Sign).MessageID,
            c.Single(o => o.Type == ObjectType.Tree).Version, c.Single(o => o.Type == ObjectType.Wall && o.SpriteIndex > 0).SpriteIndex,
            c.Single(o => o.Type == ObjectType.Oldman).Insane, c.Single(o => o.Type == ObjectType.Oldman).MessageID,
            c.Single(o => o.Type == ObjectType.Remarkable).MessageID, c.Single(o => o.Type == ObjectType.Statue).Image,
            c.Single(o => o.Type == ObjectType.CutTrigger).CutsceneID
        });

        a2.Create();
        var edge = Component<RoomObjectComponent>(Objects<EdgeScroll>(a2).Single());
        Assert.Same(Objects<EdgeScroll>(b2).Single(), edge.LinkedObject);
        // The EdgeScroll with facing=0 points right and carries the room size, 17 by 13.
        Assert.Equal((Direction.Right, 17, 13), (edge.Direction, edge.RoomWidth, edge.RoomHeight));

        // The tree at x 33 is one object shared by A1 and B1, so its component lives on while
        // either room is created.
        var tree = Objects<Tree>(a1).Single();
        Assert.Same(tree, Objects<Tree>(b1).Single());
        b1.Create();
        var treeComponent = Component<RoomObjectComponent>(tree);
        a1.Destroy(false);
        // c was taken from A1 before the destroy; every entry but the tree now compares equal to
        // null, as destroyed engine objects do.
        Assert.True(c.All(o => o == null || o == treeComponent));
        Assert.False(treeComponent == null);
        b1.Destroy(false);
        Assert.True(treeComponent == null);
        a1.Create();
        Assert.NotNull(Door(a1, 32).Component);
        // Destroying B1 a second time only records an error, where a second Create throws.
        b1.Destroy(false);
        Assert.Contains("Can only destroy a room once.", Errors.ToString());
    }

    [Fact]
    public void TriggerGroupsOpenByTheirTriggersBombsAndMonsters()
    {
        BuildRooms();
        // The pad and torch in A1 are group 5's two triggers, and B1's group 5, across the door
        // pair, is linked to it.
        var group = Group(a1, 5);
        var other = Group(b1, 5);
        int activated = 0, deactivated = 0;
        group.AllTriggersActivated += g => activated++;
        other.AllTriggersActivated += g => activated += 10;
        group.AllTriggersDeactivated += g => deactivated++;
        Assert.Equal(2, group.TriggerObjects.Count);
        // Turning on the last trigger turns on both groups, yet only A1's group raises
        // AllTriggersActivated: activated ends at 1, not 11.
        group.TriggerObjects[0].Trigger.Activate();
        Assert.False(group.IsAllTriggersOn);
        group.TriggerObjects[1].Trigger.Activate();
        Assert.True(group.IsAllTriggersOn && other.IsAllTriggersOn);
        Assert.Equal(new[] { other }, group.ConnectedGroups);
        Assert.Equal(1, activated);
        // Activating a trigger that is already on throws.
        Assert.Throws<Exception>(() => group.TriggerObjects[1].Trigger.Activate());
        // Reset also turns off the linked group and raises AllTriggersDeactivated once.
        group.Reset();
        Assert.False(group.IsAllTriggersOn || other.IsAllTriggersOn);
        Assert.Equal(1, deactivated);

        // Group 5 is not set for bombs or monsters, so each call records one 'not set to be' error
        // and leaves the group off.
        group.ActivateByBomb();
        group.ActivateByJennycide();
        Assert.False(group.IsAllTriggersOn);
        Assert.Equal(2, Errors.ToString().Split("not set to be").Length - 1);
        // B1's bombable group opens from a bomb. A1's monster group, which has the gates, opens
        // from ActivateByJennycide, and after a second call A2's monster group is on too.
        Group(b1, Constants.Triggers.BombableDoor).ActivateByBomb();
        Assert.True(Group(b1, Constants.Triggers.BombableDoor).IsAllTriggersOn);
        var monsters = Group(a1, Constants.Triggers.MonsterDoor);
        monsters.ActivateByJennycide();
        Assert.True(monsters.IsAllTriggersOn && monsters.HaveLinkedGates);
        monsters.ActivateByJennycide();
        Assert.True(Group(a2, Constants.Triggers.MonsterDoor).IsAllTriggersOn);

        // Activating the only trigger of the AlwaysLocked group leaves it off, while B1's
        // AlwaysOpen group is on from the start.
        var locked = Group(a1, Constants.Triggers.AlwaysLocked);
        locked.TriggerObjects.Single().Trigger.Activate();
        Assert.False(locked.IsAllTriggersOn);
        Assert.True(Group(b1, Constants.Triggers.AlwaysOpen).IsAllTriggersOn);
    }

    [Fact]
    public void UnlockedGroupStartsOpenOnBothSidesOfItsDoor()
    {
        // An unlock entry for group 5 in this zone turns on both halves of the linked pair at
        // build time; A1's monster group stays off.
        Profile.UnlockedTriggers.Add(new TriggerUnlocked(5, "swamp", 0, 0, 0));
        BuildRooms();
        Assert.True(Group(a1, 5).IsAllTriggersOn);
        Assert.True(Group(b1, 5).IsAllTriggersOn);
        Assert.False(Group(a1, Constants.Triggers.MonsterDoor).IsAllTriggersOn);
    }

    [Fact]
    public void TransportationObjectsLeadToTheirPartners()
    {
        BuildRooms();
        Door east = Door(a1, 32), west = Door(b1, 35);
        // Paired doors point at each other, while the trigger=3 door at (40, 16) has no partner.
        Assert.Same(west, east.Target);
        Assert.Same(east, west.Target);
        Assert.Same(Door(a2, 25), Door(a1, 25).Target);
        Assert.Null(Door(b1, 40).Target);
        Assert.Same(Objects<EdgeScroll>(a2).Single(), Objects<EdgeScroll>(b2).Single().Target);
        Assert.True(east.SameFloor(west) && east.SameZone(west));

        var stair = Objects<Stair>(a1).Single();
        // A stair's target is on another floor of the same zone.
        Assert.False(stair.SameFloor(stair.Target));
        Assert.True(stair.SameZone(stair.Target));

        // The transition point is the centre of the object's tile, and the player stands one tile
        // away. That is x - 1 for the facing=0 door at 32, and y - 1 for the stair at (24, 14) and
        // the facing=1 door at (25, 24).
        a1.Create();
        Assert.Equal((new Vector2(32.5f, 19.5f), new Vector2(31.5f, 19.5f)), (east.PlayerTransitionPosition, east.PlayerPosition));
        Assert.Equal((new Vector2(24.5f, 14.5f), new Vector2(24.5f, 13.5f)), (stair.PlayerTransitionPosition, stair.PlayerPosition));
        Assert.Equal(new Vector2(25.5f, 23.5f), Door(a1, 25).PlayerPosition);

        var zoneDoor = Door(b1, 45);
        // roomx=2 roomy=3 give TargetRoom (1, 2) and floordest=1 gives TargetFloor 0, so the file
        // counts from one. The zone name is upper-cased, tag and tagdest become the door IDs, and
        // Target stays null for this door into another zone.
        Assert.Equal((TransportationObjectType.ZoneDoor, DoorType.Zone, new Point(1, 2), 0, "CAVE", 7, 9),
            (zoneDoor.TransportationType, zoneDoor.DoorType, zoneDoor.TargetRoom, zoneDoor.TargetFloor, zoneDoor.TargetZone, zoneDoor.DoorID, zoneDoor.TargetDoorID));
        Assert.Null(zoneDoor.Target);
        // The spawn's position is the centre of its tile (26, 16).
        Assert.Equal(new Vector2(26.5f, 16.5f), Objects<PlayerSpawn>(a1).Single().PlayerPosition);
        Assert.Equal("SWAMP", zone.Name);
    }

    [Fact]
    public void RoomKnowsItsTilesAndBounds()
    {
        BuildRooms();
        // The wall with image=7 at (18, 13) reads as WallCornerLeftDown. A tile with nothing on it
        // reads None, and a tile without decoration reads -1.
        Assert.Equal(TileType.WallCornerLeftDown, a1.GetTileTypeAt(new Point(18, 13)));
        Assert.Equal(TileType.None, a1.GetTileTypeAt(new Point(18, 14)));
        Assert.Equal(3, a1.GetDecorationTypeAt(new Point(24, 20)));
        Assert.Equal(-1, a1.GetDecorationTypeAt(new Point(24, 21)));
        a1.SetTileTypeAt(new Point(18, 13), TileType.Wall);
        a1.SetTileTypeAt(new Point(18, 14), TileType.Wall);
        // A later SetTileTypeAt on the same tile replaces the earlier value.
        a1.SetTileTypeAt(new Point(18, 14), TileType.WallCornerUpLeft);
        Assert.Equal(TileType.Wall, a1.GetTileTypeAt(new Point(18, 13)));
        Assert.Equal(TileType.WallCornerUpLeft, a1.GetTileTypeAt(new Point(18, 14)));

        // Tile bounds are inclusive: A1 covers x 17 to 33 and y 13 to 25, so (34, 25), (17, 26)
        // and (16, 13) lie outside.
        Assert.True(a1.InsideCurrentRoom(new Point(17, 13)) && a1.InsideCurrentRoom(new Point(33, 25)));
        Assert.False(a1.InsideCurrentRoom(new Point(34, 25)) || a1.InsideCurrentRoom(new Point(17, 26)) || a1.InsideCurrentRoom(new Point(16, 13)));
        // A position anywhere within an edge tile still counts, up to 33.9 and 25.9, while 16.9
        // lies left of x 17 and does not.
        Assert.True(a1.InsideCurrentRoom(new Vector2(33.9f, 25.9f)));
        Assert.False(a1.InsideCurrentRoom(new Vector2(16.9f, 20f)));
    }
}
