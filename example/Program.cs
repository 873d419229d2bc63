/*
 * Drives the world and input code from a console. Main sets up the manager objects and a
 * WorldLoader, prints the zone, binds Fire, Jump and movement and starts one coroutine. It then
 * turns each line of standard input into the buttons, keys and axes held in StandIn, calls
 * StandIn.RunFrame and ticks the coroutines. The static firePressed flag links the Fire binding to
 * the WaitForFire action that Countdown yields.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using Core;
using Coroutines;
using Input;
using UnityEngine;
using World;
using World.Implementations;
using CoroutineManager = Coroutines.Manager;
using InputManager = Input.Manager;

/// <summary>
/// The start: plays the engine's part as a scene would, with the zone name and floor files from
/// the command line, then runs one frame per line of standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Only the Fire binding sets this, and nothing clears it, so WaitForFire stays satisfied from
    /// the first Fire on.
    /// </summary>
    static bool firePressed;

    class WaitForFire : IYieldAction
    {
        public bool ContinueExecute()
        {
            return firePressed;
        }
    }

    public static void Main(string[] args)
    {
        // The scene: the managers, with "Jump" remapped to the space key, then the world.
        var remapData = ScriptableObject.CreateInstance<InputRemapData>();
        // SetField writes private fields by name, so these strings must match the field names in
        // InputRemapData, InputRemap and InputRemapper.
        StandIn.SetField(remapData, "_buttons", new[] { new InputRemap.RemapButton { name = "Jump", newKey = KeyCode.Space } });
        var remap = new InputRemap();
        StandIn.SetField(remap, "_currentRemapData", remapData);
        var managers = new GameObject("Managers");
        managers.AddComponent<UpdateManager>();
        // AddComponent runs Awake before it returns, so the remapper's Awake, if it declares one,
        // runs before _data is set here.
        StandIn.SetField(managers.AddComponent<InputRemapper>(), "_data", remap);
        managers.AddComponent<InputManager>();
        // Every argument after the first is a floor file read whole; each asset is named after its
        // file without the extension, so floors/F1.txt becomes F1.
        var floorFiles = args.Skip(1).Select(path => new TextAsset(File.ReadAllText(path)) { name = Path.GetFileNameWithoutExtension(path) }).ToArray();
        // args[0] must exist and is the zone name; the fields are given as name and value pairs,
        // and PrintZone relies on the zone being built by the time Load returns.
        var loader = StandIn.Load<WorldLoader>(new GameObject("World"), "zoneName", args[0], "floorFiles", floorFiles);
        PrintZone(loader);

        // Their caller: a few bindings and one coroutine.
        InputManager.Bind("Fire", action => { firePressed = true; Console.WriteLine("  Fire " + action); });
        InputManager.Bind("Jump", action => Console.WriteLine("  Jump " + action));
        InputManager.BindMovement((direction, strength) => Console.WriteLine("  Move " + direction));
        var coroutines = new CoroutineManager("Example");
        coroutines.StartCoroutine(Countdown(), id => Console.WriteLine("  Coroutine finished"));

        // One frame per line: buttons, keys and axes (Name=value) held; '#' starts a comment line.
        string line;
        // frame counts only lines that are not comments; it goes up inside the WriteLine below, so
        // the loop header has no step.
        for (int frame = 1; (line = Console.ReadLine()) != null;)
        {
            // A comment line changes nothing: no frame runs, no tick happens, and the held input
            // stays as the last line set it.
            if (line.StartsWith("#"))
            {
                continue;
            }
            // Input does not carry over: each line lists everything held in that frame, so all
            // three sets are emptied first.
            StandIn.Buttons.Clear();
            StandIn.Keys.Clear();
            StandIn.Axes.Clear();
            // For example, "Fire Space Horizontal=-1" holds button Fire, key Space and axis
            // Horizontal at -1. Empty entries from repeated spaces are dropped.
            foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                KeyCode key;
                // A word with two or more '=' signs splits into more than two parts, so it is not
                // an axis and falls through to the key or button test.
                var axis = word.Split('=');
                if (axis.Length == 2)
                {
                    // The invariant culture makes "0.5" parse the same on every locale; text that
                    // is not a number throws FormatException.
                    StandIn.Axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                }
                else if (Enum.TryParse(word, out key))
                {
                    // Enum.TryParse also accepts a bare number such as 7 as a KeyCode, and it
                    // matches case.
                    StandIn.Keys.Add(key);
                }
                else
                {
                    StandIn.Buttons.Add(word);
                }
            }
            // The line is echoed before RunFrame, so anything the bindings print shows up under
            // its frame.
            Console.WriteLine("Frame {0}: {1}", frame++, line);
            StandIn.RunFrame();
            // Coroutines tick after RunFrame, so they see a firePressed that was set during this
            // frame.
            coroutines.Tick();
        }
    }

    /// <summary>
    /// Prints, waits on WaitForFire, then prints 3, 2 and 1, yielding null after each; the finish
    /// callback prints after that.
    /// </summary>
    static IEnumerator Countdown()
    {
        Console.WriteLine("  Coroutine waits for Fire");
        yield return new WaitForFire();
        for (int i = 3; i > 0; i--)
        {
            Console.WriteLine("  Coroutine " + i);
            yield return null;
        }
    }

    static void PrintZone(WorldLoader loader)
    {
        Console.WriteLine("Zone " + loader.Zone.Name);
        foreach (var floor in loader.Zone.Floors)
        {
            // Cast<Room> lets the floor's rooms be queried as a sequence; null entries hold no
            // room and are skipped.
            var rooms = floor.Rooms.Cast<Room>().Where(room => room != null)
                .Select(room => string.Format("{0} ({1} objects)", room.Data.Name, room.Data.Objects.Count));
            Console.WriteLine("Floor {0}, tileset {1}: {2}", floor.Index, floor.TilesetIndex, string.Join(", ", rooms));
        }
        var spawnRoom = loader.PlayerSpawn.RoomID.Room;
        // IsCreated should read true for the spawn room, because WorldLoader.Awake creates it.
        Console.WriteLine("Player spawn at {0} in room {1} of floor {2}; room created: {3}",
            loader.PlayerSpawn.PlayerPosition, spawnRoom.Data.Name, spawnRoom.Data.Floor.Index, spawnRoom.IsCreated);
    }
}
