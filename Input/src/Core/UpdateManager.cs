using UnityEngine;

namespace Core
{
    /// <summary>
    /// Ticks the input manager after every behaviour's Update, so the events buffered during the
    /// frame are sent once, at its end.
    /// </summary>
    public class UpdateManager : MonoBehaviour
    {
        private static UpdateManager instance;

        /// <summary>
        /// True once an update manager has woken and while it is not destroyed.
        /// </summary>
        public static bool IsValid
        {
            get { return instance != null; }
        }

        /// <summary>
        /// Set by Input.Manager.Awake when an update manager exists.
        /// </summary>
        public static IUpdatable Input { get; set; }

        void Awake()
        {
            instance = this;
        }

        void LateUpdate()
        {
            // Compared as an engine object, so a destroyed scene's input manager is skipped.
            if ((Input as Object) != null)
            {
                Input.Tick();
            }
        }
    }
}
