/*
 * Keeps one scene-wide InputRemap and exposes it through a static Instance that the first Awake
 * sets.
 */
using UnityEngine;

namespace Input
{
    public class InputRemapper : MonoBehaviour
    {
        [SerializeField]
        InputRemap _data = null;

        public InputRemap GetRemap()
        {
            return _data;
        }

        static InputRemapper instance = null;

        void Awake()
        {
            // A later copy destroys only this component, not its GameObject.
            if (instance != null)
                Destroy(this);
            else
                instance = this;
        }

        public static InputRemapper Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
