/*
 * Drives the Input manager through frames run by StandIn and records the events that bound
 * callbacks receive. Before each frame a test sets the held buttons, keys, axes, mouse or touches.
 * The constructor clears all StandIn device state and the scene, points persistent data at a new
 * folder, and runs one empty frame, so nothing held in an earlier test carries over. Scene builds
 * the managers object and hands the InputRemapper this test's InputRemap through its private
 * field. log is static so the nested Probe behaviour can write to it, and the constructor clears
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Core;
using Input;
using UnityEngine;
using Xunit;
using InputManager = Input.Manager;

public class InputTests
{
    readonly InputRemap remap = new InputRemap();
    static readonly List<string> log = new List<string>();

    /// <summary>
    /// Logs its Update, and drops the buffered input events there when asked.
    /// </summary>
    class Probe : MonoBehaviour
    {
        /// <summary>
        /// When set, Update drops the buffered input events, so nothing is sent for that frame.
        /// </summary>
        public bool ResetInput;

        void Update()
        {
            log.Add("update");
            if (ResetInput)
            {
                InputManager.Reset();
            }
        }
    }

    public InputTests()
    {
        StandIn.DestroyScene();
        StandIn.Buttons.Clear();
        StandIn.Keys.Clear();
        StandIn.Axes.Clear();
        StandIn.MouseButtons.Clear();
        StandIn.MousePosition = new Vector3();
        StandIn.Touches.Clear();
        StandIn.TouchSupported = false;
        StandIn.Platform = RuntimePlatform.LinuxPlayer;
        StandIn.DeviceModel = "PC";
        // A new folder each time keeps the remap files one test writes away from the next.
        StandIn.PersistentDataPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        StandIn.RunFrame();
        log.Clear();
    }

    GameObject Scene(bool withUpdateManager = true)
    {
        var managers = new GameObject("Managers");
        if (withUpdateManager)
        {
            managers.AddComponent<UpdateManager>();
        }
        StandIn.SetField(managers.AddComponent<InputRemapper>(), "_data", remap);
        managers.AddComponent<InputManager>();
        return managers;
    }

    /// <summary>
    /// Only the buttons are reset here; keys, axes, mouse and touches stay as set until a test
    /// changes them.
    /// </summary>
    static void Frame(params string[] buttons)
    {
        StandIn.Buttons.Clear();
        StandIn.Buttons.UnionWith(buttons);
        StandIn.RunFrame();
    }

    static void Record(InputAction action)
    {
        log.Add(action.ToString());
    }

    /// <summary>
    /// Once this mapping is current, Fire reads the Jump button and Use reads the Space key.
    /// </summary>
    static InputRemap.RemapButton[] FireToJumpUseToSpace()
    {
        return new[]
        {
            new InputRemap.RemapButton { name = "Fire", newButton = "Jump" },
            new InputRemap.RemapButton { name = "Use", newKey = KeyCode.Space }
        };
    }

    static InputRemapData Data(InputRemap.RemapButton[] buttons)
    {
        var data = ScriptableObject.CreateInstance<InputRemapData>();
        StandIn.SetField(data, "_buttons", buttons);
        return data;
    }

    [Fact]
    public void BoundButtonGivesPressedHoldReleasedOnItsLayers()
    {
        Scene();
        InputManager.Bind("Fire", Record, Layer.Game | Layer.Map);
        Frame("Fire");
        Frame("Fire");
        Frame();
        // A held button gives Pressed on its first frame, Hold while it stays down, and Released
        // on the first frame without it.
        Assert.Equal(new[] { "Pressed", "Hold", "Released" }, log);

        // PauseMenu is not among the binding's layers, so this press is not delivered. The button
        // still counts as held, though, so the next frame on Map gives Hold, not Pressed.
        InputManager.CurrentLayer = Layer.PauseMenu;
        Frame("Fire");
        Assert.Equal(3, log.Count);
        InputManager.CurrentLayer = Layer.Map;
        Frame("Fire");
        Assert.Equal("Hold", log[3]);
        // After Unbind, the release sends nothing.
        InputManager.Unbind("Fire", Record);
        Frame();
        Assert.Equal(4, log.Count);
    }

    [Fact]
    public void MovementGetsTheSignOfTheAxesWithYInverted()
    {
        Scene();
        var moves = new List<Vector2>();
        InputManager.BindMovement((direction, strength) => moves.Add(direction));
        StandIn.Axes["Horizontal"] = 0.3f;
        StandIn.Axes["Vertical"] = 0.7f;
        Frame();
        StandIn.Axes.Clear();
        Frame();
        // Only the sign of each axis is kept, and y is negated: 0.3 and 0.7 give (1, -1), and zero
        // axes still send (0, 0).
        Assert.Equal(new[] { new Vector2(1, -1), new Vector2(0, 0) }, moves);

        // With this device model, x comes from 'Joy1 Axis 1' instead of Horizontal, and with
        // joystick button 9 held y comes out 1, giving (-1, 1).
        StandIn.DeviceModel = "ouya_1_1";
        StandIn.Axes["Horizontal"] = 1;
        StandIn.Axes["Joy1 Axis 1"] = -0.5f;
        StandIn.Keys.Add(KeyCode.Joystick1Button9);
        Frame();
        Assert.Equal(new Vector2(-1, 1), moves[2]);
        StandIn.Keys.Add(KeyCode.Joystick1Button11);
        // With the editor flag set, the result (1, 0) is what the plain Horizontal and Vertical
        // axes give.
        StandIn.IsEditor = true;
        Frame();
        StandIn.IsEditor = false;
        Assert.Equal(new Vector2(1, 0), moves[3]);
    }

    [Fact]
    public void MouseDownGoesByPriorityAndTheOwnerGetsMoveAndUp()
    {
        StandIn.TouchSupported = true;
        Scene();
        // Priority 1 gets Down first and returns false, so Down goes on to priority 2. That
        // binding returns true, takes the press, and alone receives Move and Up.
        InputManager.BindMouse((mode, p) => { log.Add("second " + mode); return true; }, Layer.Game, 2);
        InputManager.BindMouse((mode, p) => { log.Add("first " + mode); return false; }, Layer.Game, 1);
        StandIn.MouseButtons.Add(0);
        StandIn.MousePosition = new Vector3(5, 5, 0);
        Frame();
        StandIn.MouseButtons.Clear();
        Frame();
        Assert.Equal(new[] { "first Down", "second Down", "second Move", "second Up" }, log);

        log.Clear();
        // On Android, one finger's Began, Moved and Ended phases give the same sequence.
        StandIn.Platform = RuntimePlatform.Android;
        StandIn.MouseButtons.Add(0);
        StandIn.Touches.Add(new Touch { fingerId = 3, phase = TouchPhase.Began });
        Frame();
        StandIn.Touches[0] = new Touch { fingerId = 3, phase = TouchPhase.Moved };
        Frame();
        StandIn.Touches[0] = new Touch { fingerId = 3, phase = TouchPhase.Ended };
        Frame();
        Assert.Equal(new[] { "first Down", "second Down", "second Move", "second Up" }, log);
    }

    [Fact]
    public void MouseIsIgnoredWithoutTouchSupport()
    {
        // With TouchSupported left false, no mouse binding is called, even on Layer.All.
        Scene();
        InputManager.BindMouse((mode, p) => { log.Add(mode.ToString()); return true; }, Layer.All, 0);
        StandIn.MouseButtons.Add(0);
        StandIn.MousePosition = new Vector3(5, 5, 0);
        Frame();
        Assert.Empty(log);
    }

    [Fact]
    public void RemappedNameReadsItsNewButtonOrKey()
    {
        StandIn.SetField(remap, "_currentRemapData", Data(FireToJumpUseToSpace()));
        Scene();
        InputManager.Bind("Fire", a => log.Add("Fire " + a));
        InputManager.Bind("Use", a => log.Add("Use " + a));
        InputManager.Bind("Other", a => log.Add("Other " + a));
        // Under the mapping, the physical Fire button no longer reads as Fire; Jump does, while
        // the unmapped Other reads its own button.
        Frame("Fire");
        Assert.Empty(log);
        Frame("Jump", "Other");
        // On the next frame Space is held and no button is: Fire and Other are released, and Use
        // is pressed.
        StandIn.Keys.Add(KeyCode.Space);
        Frame();
        Assert.Equal(new[] { "Fire Pressed", "Other Pressed", "Fire Released", "Use Pressed", "Other Released" }, log);

        StandIn.SetField(remap, "_remappableButtons", new[] { new InputRemap.RemapName { name = "Jump" } });
        StandIn.SetField(remap, "_remappableKeys", new[] { KeyCode.Space });
        string button;
        KeyCode key;
        // Space is still held, and Jump is down as well; GetCurrentButton reports the button with
        // KeyCode.None, so a button wins over a key. With only Space held it reports the key with
        // a null button, and with nothing held it returns false.
        Frame("Jump");
        Assert.True(remap.GetCurrentButton(out button, out key));
        Assert.Equal("Jump", button);
        Assert.Equal(KeyCode.None, key);
        Frame();
        Assert.True(remap.GetCurrentButton(out button, out key));
        Assert.Null(button);
        Assert.Equal(KeyCode.Space, key);
        StandIn.Keys.Clear();
        Frame();
        Assert.False(remap.GetCurrentButton(out button, out key));
    }

    [Fact]
    public void SavedRemapLoadsBackAndABadFileKeepsTheMapping()
    {
        StandIn.SetField(remap, "_currentRemapData", Data(FireToJumpUseToSpace()));
        StandIn.SetField(remap, "_remapFilePath", "remap.dat");
        // SaveCurrent writes the mapping to remap.dat under Application.persistentDataPath, and
        // LoadCurrent in a fresh InputRemap reads it back.
        remap.SaveCurrent();
        var loaded = new InputRemap();
        StandIn.SetField(loaded, "_remapFilePath", "remap.dat");
        loaded.LoadCurrent();
        Frame("Jump");
        Assert.True(loaded.GetButton("Fire"));
        StandIn.Keys.Add(KeyCode.Space);
        Frame();
        Assert.True(loaded.GetButton("Use"));

        var file = Path.Combine(Application.persistentDataPath, "remap.dat");
        var bytes = File.ReadAllBytes(file);
        // Cutting off the last two bytes leaves a file that LoadCurrent cannot use. Loading it,
        // and then loading a missing file, both leave kept's Fire-to-Kick mapping in place.
        File.WriteAllBytes(file, bytes[..(bytes.Length - 2)]);
        var kept = new InputRemap();
        StandIn.SetField(kept, "_currentRemapData", Data(new[] { new InputRemap.RemapButton { name = "Fire", newButton = "Kick" } }));
        StandIn.SetField(kept, "_remapFilePath", "remap.dat");
        Frame("Kick");
        Assert.True(kept.GetButton("Fire"));
        kept.LoadCurrent();
        StandIn.SetField(kept, "_remapFilePath", "missing.dat");
        kept.LoadCurrent();
        Assert.True(kept.GetButton("Fire"));

        // With no mapping and no file, a name reads its own button; Kick is still held from the
        // last frame.
        var fresh = new InputRemap();
        StandIn.SetField(fresh, "_remapFilePath", "missing.dat");
        fresh.LoadCurrent();
        Assert.True(fresh.GetButton("Kick"));
    }

    [Fact]
    public void EventsAreSentOnceAFrameAfterUpdateWithAnUpdateManager()
    {
        // With an UpdateManager, the events go out once a frame, after the behaviours' Update.
        var probe = Scene().AddComponent<Probe>();
        InputManager.Bind("Fire", Record);
        Frame("Fire");
        Frame("Fire");
        Assert.Equal(new[] { "update", "Pressed", "update", "Hold" }, log);

        // Reset in Update drops that frame's Hold, so only the update is logged.
        probe.ResetInput = true;
        Frame("Fire");
        Assert.Equal(5, log.Count);

        // Movement callbacks fire every frame, even at zero, so 'old scene' never being logged
        // shows the binding made before the scene was destroyed no longer fires. A new scene whose
        // UpdateManager is added after the InputManager still sends Use's Pressed.
        InputManager.BindMovement((direction, strength) => log.Add("old scene"));
        StandIn.DestroyScene();
        Scene(false).AddComponent<UpdateManager>();
        InputManager.Bind("Use", Record);
        log.Clear();
        Frame("Use");
        Assert.Equal(new[] { "Pressed" }, log);
    }

    [Fact]
    public void WithoutAnUpdateManagerUpdateSendsTheEvents()
    {
        // Without an UpdateManager, the InputManager sends the events from its own Update, here
        // before the Probe's, which was added after it.
        Scene(false).AddComponent<Probe>();
        InputManager.Bind("Fire", Record);
        Frame("Fire");
        Assert.Equal(new[] { "Pressed", "update" }, log);
    }
}
