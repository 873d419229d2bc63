/*
 * Collects keyboard, controller, mouse and touch input each frame and delivers it to callbacks
 * registered through the static Bind methods, filtered by the static CurrentLayer bit mask. Update
 * buffers at most one event per bound name, resolved through InputRemapper's remap. It also
 * computes a movement direction and buffers pointer events. Tick then dispatches and clears those
 * buffers, and it runs from Update unless Awake registered the instance with Core.UpdateManager.
 * Every static binding method goes through the instance assigned in Awake, so binding before that
 * throws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region ********** ENUMS ********

namespace Input
{
    /// <summary>
    /// Pressed and Released are reported on the single frame of the change, and Hold on each frame
    /// in between.
    /// </summary>
    public enum InputAction
    {
        Pressed,
        Released,
        Hold
    }

    public enum MouseMode
    {
        Down,
        Up,
        Move
    }
}
#endregion

namespace Input
{
    public delegate void InputCallback(InputAction action);
    public delegate void MovementInputCallback(Vector2 direction, float strength);
    /// <summary>
    /// Returning true from a Down call captures that pointer for the listener; the return value for
    /// Up and Move is ignored.
    /// </summary>
    public delegate bool MouseInputCallback(MouseMode mode, Vector2 viewPos);

    /// <summary>
    /// Each value is a single bit, so a listener can name several layers and fires when its mask
    /// shares any bit with CurrentLayer.
    /// </summary>
    [FlagsAttribute]
    public enum Layer
    {
        TippsieTips = 1,
        Game = 2,
        DeathSequence = 4,
        Map = 8,
        PauseMenu = 16,
        Chest = 32,
        Cutscene = 64,
        PreCutscene = 128,
        Layer8 = 256,
        Layer9 = 512,
        Layer10 = 1024,
        Layer11 = 2048,
        Layer12 = 4096,
        Layer13 = 8192,
        Layer14 = 16384,
        Layer15 = 32768,
        Layer16 = 65536,
        Layer17 = 131072,
        Layer18 = 262144,
        Layer19 = 524288,
        Layer20 = 1048576,
        Layer21 = 2097152,
        Layer22 = 4194304,
        Layer23 = 8388608,
        Layer24 = 16777216,
        Layer25 = 33554432,
        Layer26 = 67108864,
        Layer27 = 134217728,
        Layer28 = 268435456,
        Layer29 = 536870912,
        Layer30 = 1073741824,
        /// <summary>
        /// The top bit, which is int.MinValue because the underlying type is a signed int.
        /// </summary>
        Layer31 = -2147483648,
        /// <summary>
        /// Recovery is 2 | 128 = 130, so it matches when CurrentLayer contains either Game or
        /// PreCutscene.
        /// </summary>
        Recovery = Game | PreCutscene,
        /// <summary>
        /// A listener bound to None never fires, and a CurrentLayer of None blocks every listener.
        /// </summary>
        None = 0,
        /// <summary>
        /// ~0 is -1, with every bit set, so it overlaps any non-zero CurrentLayer.
        /// </summary>
        All = ~0
    }
}

namespace Input
{
    public class Manager : MonoBehaviour, Core.IUpdatable
    {

        #region ********** VARIABLES **********

        #region ****** INSTANCE_FIELDS ******

        private static Manager instance;

        /// <summary>
        /// Keyed by input name; a key stays after Unbind empties its list.
        /// </summary>
        private Dictionary<string, List<Listener>> listeners;
        /// <summary>
        /// Filled by Update and emptied by SendCallbacks or Reset.
        /// </summary>
        private List<InputEvent> bufferedEvents;
        /// <summary>
        /// Recomputed every Update; each component is -1, 0 or 1.
        /// </summary>
        private Vector2 lastMoveDirection;
        private List<MovementListener> movementListeners;

        /// <summary>
        /// Kept sorted by ascending Prio, so lower values see Down events first.
        /// </summary>
        private List<MouseListener> mouseListeners;
        private List<MouseEvent> bufferedMouseEvents;
        /// <summary>
        /// Used to see if a new mouse event is needed (pointer still moved)
        /// </summary>
        private Vector2 lastMousePosition;

        /// <summary>
        /// True when Awake handed this instance to Core.UpdateManager; Update then leaves Tick to
        /// be called from outside.
        /// </summary>
        private bool isInUpdateManager;
        /// <summary>
        /// Static, so the layer outlives any instance; Awake resets it to Game.
        /// </summary>
        private static Layer currentLayer = Layer.None;
        #endregion
        #region ****** Controller Names******
        /// <summary>
        /// Read through GetAxisRaw, so these must be defined as axes in the project's input
        /// settings.
        /// </summary>
        const string MovementHorizontalName = "Horizontal";
        const string MovementVerticalName = "Vertical";

        /// <summary>
        /// Read instead of the two names above when Platform.IsOuya is true outside the editor.
        /// </summary>
        const string MovementHorizontalNameOuya = "Joy1 Axis 1";
        const string MovementVerticalNameOuya = "Joy1 Axis 2";
        #endregion
        #endregion

        #region ********** PROPERTIES **********

        #region ****** IULayer ******
        public static Layer CurrentLayer
        {
            get { return currentLayer; }
            set { currentLayer = value; }
        }

        public static bool IsValid
        {
            get { return instance != null; }
        }

        #endregion

        #region ****** IUpdatable ******

        public int UpdateOrder
        {
            get { throw new InvalidOperationException(); }
        }

        public void LateTick()
        {
            throw new InvalidOperationException( );
        }

        public int StartOrder
        {
            get { throw new InvalidOperationException(); }
        }
        #endregion

        #endregion

        #region ********** METHODS **********

        #region ****** IUPDATABLE ******
        public void Initialize( )
        {
            throw new InvalidOperationException( );
        }

        public void Cleanup( )
        {
            throw new InvalidOperationException( );
        }
        #endregion

        #region ****** STATIC ******

        public static void Bind(string inputName, InputCallback callback)
        {
            Bind(inputName, callback, Layer.All);
        }

        /// <summary>
        /// All checks run before anything is stored, so a failed call adds nothing. The same
        /// callback can be bound twice, and it then fires twice.
        /// </summary>
        public static void Bind(string inputName, InputCallback callback, Layer layer)
        {
            if (instance == null)
            {
                throw new InvalidOperationException("No input manager exists in the scene.");
            }
            if (string.IsNullOrEmpty(inputName))
            {
                throw new ArgumentException("inputName is null or empty.", "inputName");
            }

            if (callback == null)
            {
                throw new ArgumentNullException("callback", "callback is null.");
            }

            instance.AddListener(inputName, new Listener(callback, layer));
        }

        public static void BindMovement(MovementInputCallback callback)
        {
            BindMovement(callback, Layer.All);
        }

        /// <summary>
        /// A movement listener is called every Tick while its layer matches, even when the
        /// direction is zero.
        /// </summary>
        public static void BindMovement(MovementInputCallback callback, Layer layer)
        {
            if (instance == null)
            {
                throw new InvalidOperationException("No input manager exists in the scene.");
            }

            if (callback == null)
            {
                throw new ArgumentNullException("callback", "callback is null.");
            }

            instance.movementListeners.Add(new MovementListener(callback, layer));
        }

        /// <summary>
        /// Lower prio values are offered Down events first.
        /// </summary>
        public static void BindMouse(MouseInputCallback callback, Layer layer, int prio)
        {
            if (instance == null)
            {
                throw new InvalidOperationException("No input manager exists in the scene.");
            }

            if (callback == null)
            {
                throw new ArgumentNullException("callback", "callback is null.");
            }

            // Without Platform.HasTouch the call returns silently, so the callback is never
            // invoked and UnbindMouse later finds nothing to remove.
            if (!Platform.HasTouch)
            {
                return;
            }
            instance.mouseListeners.Add(new MouseListener(callback, layer, prio));

            // Example: prios bound as 5 then 1 sort to 1, 5. List.Sort is not stable, so listeners
            // with equal prios keep no guaranteed order.
            instance.mouseListeners.Sort((a, b) => a.Prio - b.Prio);
        }

        /// <summary>
        /// Removes only the first listener holding this callback, whatever its layer; an unknown
        /// name or callback is ignored, and the emptied list stays in the dictionary.
        /// </summary>
        public static void Unbind(string inputName, InputCallback callback)
        {
            if (instance == null)
            {
                throw new InvalidOperationException("No input manager exists in the scene.");
            }

            List<Listener> eventListeners;
            if (instance.listeners.TryGetValue(inputName, out eventListeners))
            {
                for (int i = 0; i < eventListeners.Count; i++)
                {
                    if (eventListeners[i].Callback == callback)
                    {
                        eventListeners.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        public static void UnbindMovement(MovementInputCallback callback)
        {
            if (instance == null)
            {
                throw new InvalidOperationException("No input manager exists in the scene.");
            }

            // Like Unbind, this removes only the first match.
            for (int i = 0; i < instance.movementListeners.Count; i++)
            {
                if (instance.movementListeners[i].Callback == callback)
                {
                    instance.movementListeners.RemoveAt(i);
                    break;
                }
            }
        }

        public static void UnbindMouse(MouseInputCallback callback)
        {
            if (instance == null)
            {
                throw new InvalidOperationException("No input manager exists in the scene.");
            }


            for (int i = 0; i < instance.mouseListeners.Count; i++)
            {
                if (instance.mouseListeners[i].Callback == callback)
                {
                    instance.mouseListeners.RemoveAt(i);
                    break;
                }
            }
        }


        #endregion

        #region ****** BEHAVIOUR ******

        void Awake()
        {
            Core.Utility.Components.ShowErrorOnMultipleInstances(this);

            if (Core.UpdateManager.IsValid)
            {
                Core.UpdateManager.Input = this;
                isInUpdateManager = true;
            }
            else
            {
                isInUpdateManager = false;
            }

            // Assigned unconditionally, so a later Manager becomes the target of every static
            // call; bindings made earlier stay on the earlier instance's collections.
            instance = this;
            listeners = new Dictionary<string, List<Listener>>();
            bufferedEvents = new List<InputEvent>();

            movementListeners = new List<MovementListener>();

            mouseListeners = new List<MouseListener>();
            bufferedMouseEvents = new List<MouseEvent>();

            // Resets the shared layer, so creating a Manager overrides any layer set before it.
            CurrentLayer = Layer.Game;

        }

        void OnDisable() {

        }

        /// <summary>
        /// Only the sign of each axis matters, which turns analog input into one of eight
        /// directions or zero. Vertical is inverted: positive vertical input gives y = -1.
        /// </summary>
        void UpdateMoveInput()
        {
            lastMoveDirection = new Vector2(0, 0);

            float horizontalAxis = 0;
            float verticalAxis = 0;

            if (!Platform.IsOuya || Application.isEditor)
            {
                horizontalAxis = UnityEngine.Input.GetAxisRaw(MovementHorizontalName);
                verticalAxis = UnityEngine.Input.GetAxisRaw(MovementVerticalName);
            }
            else
            {
                // Controller axi 
                horizontalAxis = UnityEngine.Input.GetAxisRaw(MovementHorizontalNameOuya);
                verticalAxis = UnityEngine.Input.GetAxisRaw(MovementVerticalNameOuya);

                // Add d-pad axis
                if (UnityEngine.Input.GetKey(KeyCode.Joystick1Button8))
                    verticalAxis = 1.0f;
                else if (UnityEngine.Input.GetKey(KeyCode.Joystick1Button9))
                    verticalAxis = -1.0f;

                // Button10 and Button11 are checked without else, so holding both gives 1.
                // Vertically, Button8 wins over Button9 through the else, and the d-pad values
                // override the stick readings above.
                if (UnityEngine.Input.GetKey(KeyCode.Joystick1Button10))
                    horizontalAxis = -1.0f;
                if (UnityEngine.Input.GetKey(KeyCode.Joystick1Button11))
                    horizontalAxis = 1;
            }


            // Example: a stick at (0.2, 0.7) gives lastMoveDirection (1, -1); an axis at exactly 0
            // leaves that component 0.
            if (horizontalAxis > 0)
            {
               lastMoveDirection.x = 1;
            }
            else if (horizontalAxis < 0)
            {
                lastMoveDirection.x = -1;
            }

            if (verticalAxis > 0)
            {
                lastMoveDirection.y = -1;
            }
            else if (verticalAxis < 0)
            {
                lastMoveDirection.y = 1;
            }
        }

        /// <summary>
        /// Nothing is buffered while no mouse listener exists, so lastMousePosition is not tracked
        /// until the first BindMouse succeeds.
        /// </summary>
        void UpdateMouseInput()
        {
            if (mouseListeners.Count == 0)
            {
                return;
            }

            // Off Android and iPhone, the mouse is reported with pointer id 0 alongside any
            // touches.
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
            {
                Vector3 mousePos = UnityEngine.Input.mousePosition;

                if (UnityEngine.Input.GetMouseButtonDown(0))
                {
                    bufferedMouseEvents.Add(new MouseEvent(MouseMode.Down, mousePos, 0));
                }
                else if (UnityEngine.Input.GetMouseButtonUp(0))
                {
                    bufferedMouseEvents.Add(new MouseEvent(MouseMode.Up, mousePos, 0));
                }

                Vector2 mousePosition = mousePos;
                // A squared distance above 0.01 means a move of more than 0.1 pixels.
                // lastMousePosition updates only then, so slow drift accumulates until it crosses
                // that distance.
                if ((mousePosition - lastMousePosition).sqrMagnitude > 0.01f)
                {
                    lastMousePosition = mousePosition;
                    bufferedMouseEvents.Add(new MouseEvent(MouseMode.Move, mousePosition, 0));
                }
            }

            // Each touch is reported with its fingerId as the pointer id; Stationary touches add
            // no event.
            for (int i = 0; i < UnityEngine.Input.touchCount; i++)
            {
                Touch touch = UnityEngine.Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began)
                {
                    bufferedMouseEvents.Add(new MouseEvent(MouseMode.Down, touch.position, touch.fingerId));
                }
                else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
                {
                    bufferedMouseEvents.Add(new MouseEvent(MouseMode.Up, touch.position, touch.fingerId));
                }
                else if(touch.phase == TouchPhase.Moved)
                {
                    bufferedMouseEvents.Add(new MouseEvent(MouseMode.Move, touch.position, touch.fingerId));
                }
            }
        }

        void Update()
        {
            if(listeners == null)
            {
                Debug.LogWarning("listeners null");
                return;
            }

            // The remap decides what each bound name listens to, so an InputRemapper must exist
            // before the first Update.
            var remap = InputRemapper.Instance.GetRemap();

            foreach (KeyValuePair<string, List<Listener>> binding in listeners)
            {
                // Down is checked before Up and held, so each bound name adds at most one event
                // per frame; a press and release in the same frame report only Pressed.
                if (remap.GetButtonDown( binding.Key ))
                {
                    bufferedEvents.Add(new InputEvent(binding.Key, InputAction.Pressed));
                }
                else if ( remap.GetButtonUp( binding.Key ))
                {
                    bufferedEvents.Add(new InputEvent(binding.Key, InputAction.Released));
                }
                else if( remap.GetButton( binding.Key ))
                {
                    bufferedEvents.Add(new InputEvent(binding.Key, InputAction.Hold));
                }
            }

            UpdateMoveInput();
            UpdateMouseInput();

            if (!isInUpdateManager)
            {
                Tick();
            }
        }

        public void Tick()
        {
            SendCallbacks();
        }

        /// <summary>
        /// Discards pending button and pointer events without dispatching them; movement is not
        /// buffered, so it is unaffected.
        /// </summary>
        public static void Reset()
        {
            instance.bufferedEvents.Clear();
            instance.bufferedMouseEvents.Clear();
        }

        /// <summary>
        /// Button callbacks are gathered first and invoked only after the buffer is cleared. A
        /// callback that binds, unbinds or calls Reset therefore does not alter a list while it is
        /// being enumerated.
        /// </summary>
        private void SendCallbacks()
        {
            List<TriggeredEvent> eventsTriggered = new List<TriggeredEvent>(bufferedEvents.Count);

            foreach (InputEvent inputEvent in bufferedEvents)
            {
                // The key is always present, because Update buffers only names taken from this
                // dictionary and Unbind never removes keys.
                List<Listener> eventListeners = listeners[inputEvent.Event];
                foreach (var listener in eventListeners)
                {
                    if ((listener.Layer & CurrentLayer) != 0)
                    {
                        eventsTriggered.Add(new TriggeredEvent(inputEvent.Action, listener.Callback));
                    }
                }
            }

            bufferedEvents.Clear();

            foreach (TriggeredEvent triggered in eventsTriggered)
            {
                triggered.Target(triggered.Action);
            }

            // Copied into a local list for the same reason, so a movement callback may bind or
            // unbind movement listeners during dispatch.
            List<MovementInputCallback> movementListeners = new List<MovementInputCallback>();
            foreach (var listener in this.movementListeners)
            {
                if ((listener.Layer & CurrentLayer) != 0)
                {
                    movementListeners.Add(listener.Callback);
                }
            }

            foreach (var movementCallback in movementListeners)
            {
                // Strength is always 1, and the direction is the one computed in the last Update.
                movementCallback(lastMoveDirection, 1f);
            }


            // Events are handled in buffer order, and each is checked against the listeners in
            // Prio order.
            for (int i = 0; i < bufferedMouseEvents.Count; i++)
            {
                MouseEvent mouseEvent = bufferedMouseEvents[i];
                for (int j = 0; j < mouseListeners.Count; j++)
                {
                    MouseListener listener = mouseListeners[j];
                    if ((listener.Layer & CurrentLayer) != 0)
                    {
                        MouseInputCallback callback = listener.Callback;
                        // A Down goes to matching listeners in Prio order until one returns true;
                        // that listener captures the pointer id, and later listeners never see the
                        // event.
                        if (mouseEvent.Event == MouseMode.Down)
                        {
                            if (callback.Invoke(mouseEvent.Event, mouseEvent.Position))
                            {
                                listener.CurrentTouchId = mouseEvent.TouchId;
                                break;
                            }
                        }
                        else
                        {
                            // Move and Up reach only the listener that captured this pointer id,
                            // and Up releases the capture by resetting it to -1 before the
                            // callback runs.
                            if( mouseEvent.TouchId == listener.CurrentTouchId )
                            {
                                if (mouseEvent.Event == MouseMode.Up)
                                {
                                    listener.CurrentTouchId = -1;
                                }
                                callback(mouseEvent.Event, mouseEvent.Position);
                            }
                        }
                    }
                    else
                    {
                        // A listener outside the current layer still releases its capture on Up,
                        // so it holds no stale pointer id when its layer becomes active again.
                        if(mouseEvent.Event == MouseMode.Up && listener.CurrentTouchId == mouseEvent.TouchId )
                        {
                            listener.CurrentTouchId = -1;
                        }
                    }
                }
            }
            bufferedMouseEvents.Clear();
        }

        private void AddListener(string inputName, Listener listener)
        {
            List<Listener> eventListeners;
            if (!listeners.TryGetValue(inputName, out eventListeners))
            {
                eventListeners = new List<Listener>();
                listeners.Add(inputName, eventListeners);
            }
            eventListeners.Add(listener);
        }
        #endregion

        #endregion

        #region ********** INNER_CLASSES **********

        /// <summary>
        /// A class rather than a struct, so the CurrentTouchId writes made during dispatch persist
        /// in the list; -1 means no pointer is captured.
        /// </summary>
        class MouseListener
        {
            public MouseInputCallback Callback;
            public Layer Layer;
            public int Prio;

            public int CurrentTouchId;

            public MouseListener(MouseInputCallback target, Layer layer, int prio)
            {
                Callback = target;
                Layer = layer;
                Prio = prio;
                CurrentTouchId = -1;
            }
        }

        struct Listener
        {
            public InputCallback Callback;
            public Layer Layer;

            public Listener(InputCallback target, Layer layer)
            {
                Callback = target;
                Layer = layer;
            }
        }

        struct MovementListener
        {
            public MovementInputCallback Callback;
            public Layer Layer;

            public MovementListener(MovementInputCallback target, Layer layer)
            {
                Callback = target;
                Layer = layer;
            }
        }

        /// <summary>
        /// Pairs an action with its callback, so dispatch can run after the buffer has been
        /// cleared.
        /// </summary>
        struct TriggeredEvent
        {
            public InputAction Action;
            public InputCallback Target;

            public TriggeredEvent(InputAction action, InputCallback target)
            {
                Action = action;
                Target = target;
            }
        }
        #endregion

        #region ****** STRUCTS ******
        struct InputEvent
        {
            public string Event;
            public InputAction Action;

            public InputEvent(string inputEvent, InputAction action)
            {
                Event = inputEvent;
                Action = action;
            }
        }

        /// <summary>
        /// TouchId is 0 for the mouse and the fingerId for a touch.
        /// </summary>
        struct MouseEvent
        {
            public MouseMode Event;
            public Vector2 Position;
            public int TouchId;

            public MouseEvent(MouseMode inputEvent, Vector2 position, int touchId)
            {
                Event = inputEvent;
                Position = position;
                TouchId = touchId;
            }
        }

        #endregion
    }
}
