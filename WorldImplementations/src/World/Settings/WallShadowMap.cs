using UnityEngine;

namespace World.Settings
{
    /// <summary>
    /// The wall shadow art, which is missing; it holds nothing.
    /// </summary>
    public class WallShadowMap : ScriptableObject
    {
    }
}
