using UnityEngine;

namespace Core.Utility
{
    public static class Components
    {
        /// <summary>
        /// Logs an error when the scene holds more than one live component of this one's type.
        /// </summary>
        public static void ShowErrorOnMultipleInstances(Component component)
        {
            if (Object.FindObjectsOfType(component.GetType()).Length > 1)
            {
                Debug.LogError("More than one " + component.GetType().Name + " exists in the scene.");
            }
        }
    }
}
