// Stand-in only: what the host engine does around the game (the player's devices, running frames,
// loading scenes and assets). Nothing here exists in the engine itself.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        /// <summary>Stand-in only: the buttons (by input name) held from the next frame on.</summary>
        public static readonly HashSet<string> Buttons = new HashSet<string>();

        /// <summary>Stand-in only: the keys held from the next frame on.</summary>
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();

        /// <summary>Stand-in only: raw axis values from the next frame on; unset axes read 0.</summary>
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        /// <summary>Stand-in only: the mouse buttons held from the next frame on.</summary>
        public static readonly HashSet<int> MouseButtons = new HashSet<int>();

        /// <summary>Stand-in only: the mouse position from the next frame on.</summary>
        public static Vector3 MousePosition;

        /// <summary>Stand-in only: the touches of the next frame.</summary>
        public static readonly List<Touch> Touches = new List<Touch>();

        /// <summary>Stand-in only: whether the device has a touch screen.</summary>
        public static bool TouchSupported;

        /// <summary>Stand-in only: the platform the game runs on.</summary>
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;

        /// <summary>Stand-in only: whether the game runs in the editor.</summary>
        public static bool IsEditor;

        /// <summary>Stand-in only: the device model name.</summary>
        public static string DeviceModel = "PC";

        /// <summary>Stand-in only: the folder behind Application.persistentDataPath.</summary>
        public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");

        /// <summary>
        /// Stand-in only: runs one frame: the input held now becomes the frame's, then Start (once),
        /// Update and LateUpdate run on every live behaviour.
        /// </summary>
        public static void RunFrame()
        {
            Input.NextFrame();
            var behaviours = GameObject.Scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => b != null && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            behaviours.Where(b => b != null).ToList().ForEach(b => b.Call("Update"));
            behaviours.Where(b => b != null).ToList().ForEach(b => b.Call("LateUpdate"));
        }

        /// <summary>
        /// Stand-in only: sets a field, private ones too, as loading a scene or an asset does.
        /// </summary>
        public static void SetField(object target, string field, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            target.GetType().GetField(field, flags).SetValue(target, value);
        }

        /// <summary>
        /// Stand-in only: adds a component as loading a scene does: its fields (name, value, ...)
        /// are set before its Awake runs.
        /// </summary>
        public static T Load<T>(GameObject gameObject, params object[] fields) where T : Component, new()
        {
            return gameObject.Add<T>(component =>
            {
                for (int i = 0; i < fields.Length; i += 2)
                {
                    SetField(component, (string)fields[i], fields[i + 1]);
                }
            });
        }

        /// <summary>Stand-in only: destroys every object of the scene, as loading a new one does.</summary>
        public static void DestroyScene()
        {
            GameObject.Scene.ToList().ForEach(Object.Destroy);
        }
    }
}
