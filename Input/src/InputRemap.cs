/*
 * Translates logical button names into Unity input queries, letting a saved remap entry replace a
 * name with another Unity button or with a key. RemapLookup builds a name-keyed dictionary from
 * the InputRemapData on first use and caches it. GetButton, GetButtonDown and GetButtonUp consult
 * that dictionary and fall back to the name itself when no entry exists. LoadCurrent reads the
 * data from a file under Application.persistentDataPath and drops the cache so the next query
 * rebuilds it, and SaveCurrent writes the data back to the same path. GetCurrentButton reports
 * whichever candidate button or key is held, for capturing a new binding.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


namespace Input
{
    [Serializable]
    public class InputRemap
    {
        /// <summary>
        /// One remap entry; a non-empty newButton takes precedence over newKey whenever the name is
        /// queried.
        /// </summary>
        [Serializable]
        public class RemapButton
        {
            public string name;
            public KeyCode newKey = KeyCode.None;
            public string newButton = null;
        }

        [Serializable]
        public class RemapName
        {
            public string name;
            public string displayName;
        }

        [SerializeField]
        InputRemapData _currentRemapData = null;

        [SerializeField]
        string[] _buttonsToRemap = null;

        [SerializeField]
        RemapName[] _remappableButtons = null;

        [SerializeField]
        KeyCode[] _remappableKeys = null;

        [SerializeField]
        string _remapFilePath = null;

        /// <summary>
        /// Null means not yet built; LoadCurrent sets it back to null after a successful load.
        /// </summary>
        Dictionary<string, RemapButton> remapLookup;

        Dictionary<string, RemapButton> RemapLookup
        {
            get
            {
                // Built once per reset; when no data asset is assigned, the empty dictionary is
                // cached, so every name falls through to Unity's own button of that name.
                if (remapLookup == null)
                {
                    remapLookup = new Dictionary<string, RemapButton>();
                    if( _currentRemapData != null )
                    {
                        RemapButton[] remapButtons = _currentRemapData.GetButtons();
                        for (int i = 0; i < remapButtons.Length; i++)
                        {
                            RemapButton data = remapButtons[i];
                            // Entry names must be unique, since Dictionary.Add throws on a
                            // repeated key.
                            remapLookup.Add(data.name, data);
                        }
                    }
                }

                return remapLookup;
            }
        }

        /// <summary>
        /// Buttons are checked before keys, and each array in its own order, so the first held
        /// entry wins; when nothing is held, the outputs stay null and KeyCode.None.
        /// </summary>
        public bool GetCurrentButton(out string button, out KeyCode key)
        {
            button = null;
            key = KeyCode.None;

            foreach (var name in _remappableButtons)
            {
                if (UnityEngine.Input.GetButton(name.name))
                {
                    button = name.name;
                    return true;
                }
            }

            foreach( var keycode in _remappableKeys )
            {
                if( UnityEngine.Input.GetKey( keycode ) )
                {
                    key = keycode;
                    return true;
                }
            }

            return false;
        }

        public bool GetButtonUp( string button )
        {
            RemapButton data;

            // Example: an entry for "Jump" with an empty newButton and newKey Space makes this
            // return Input.GetKeyUp(Space), while a name with no entry is passed to
            // Input.GetButtonUp unchanged.
            if (RemapLookup.TryGetValue(button, out data))
            {
                if (!string.IsNullOrEmpty(data.newButton))
                {
                    return UnityEngine.Input.GetButtonUp(data.newButton);
                }
                else
                {
                    return UnityEngine.Input.GetKeyUp(data.newKey);
                }
            }
            else
                return UnityEngine.Input.GetButtonUp(button);
        }


        public bool GetButtonDown(string button)
        {
            RemapButton data;

            if (RemapLookup.TryGetValue(button, out data))
            {
                if (!string.IsNullOrEmpty(data.newButton))
                {
                    return UnityEngine.Input.GetButtonDown(data.newButton);
                }
                else
                {
                    return UnityEngine.Input.GetKeyDown(data.newKey);
                }
            }
            else
                return UnityEngine.Input.GetButtonDown(button);
        }

        /// <summary>
        /// Same resolution as GetButtonUp, but true on every frame the input is held.
        /// </summary>
        public bool GetButton(string button)
        {
            RemapButton data;

            if (RemapLookup.TryGetValue(button, out data))
            {
                if (!string.IsNullOrEmpty(data.newButton))
                {
                    return UnityEngine.Input.GetButton(data.newButton);
                }
                else
                {
                    return UnityEngine.Input.GetKey(data.newKey);
                }

            }
            else
                return UnityEngine.Input.GetButton(button);
        }

        public void SaveCurrent()
        {
            if( _currentRemapData != null )
            {
                _currentRemapData.Save(Application.persistentDataPath + "/" + _remapFilePath);
            }
        }

        public void LoadCurrent()
        {
            if( _currentRemapData == null )
            {
                _currentRemapData = ScriptableObject.CreateInstance<InputRemapData>();
            }

            // The cache is dropped only when Load returns true, so a missing or unreadable file
            // keeps the current mapping.
            if( _currentRemapData.Load(Application.persistentDataPath + "/" + _remapFilePath) )
            {
                remapLookup = null;
            }
        }
    }
}
