/*
 * Holds the remap entries as a ScriptableObject and stores them in a small binary file. The layout
 * is a 32-bit entry count, then for each entry the name, the replacement button name and the key
 * as a 32-bit integer. Strings use BinaryWriter's length-prefixed encoding. Load reads the same
 * layout back in the same order.
 */
using UnityEngine;
using System;
using System.IO;

namespace Input
{
    public class InputRemapData : ScriptableObject
    {
        [SerializeField]
        InputRemap.RemapButton[] _buttons = new InputRemap.RemapButton[0];

        /// <summary>
        /// Returns the stored array itself, not a copy; it is empty until something assigns or loads
        /// it.
        /// </summary>
        public InputRemap.RemapButton[] GetButtons()
        {
            return _buttons;
        }

        public void Save(string path)
        {
            try
            {
                using (FileStream file = File.Create(path))
                {
                    using (BinaryWriter writer = new BinaryWriter(file))
                    {
                        // The catch below turns any IO failure into a logged error, and the file
                        // may be left created but empty.
                        writer.Write(_buttons.Length);
                        foreach (var entry in _buttons)
                        {
                            writer.Write(entry.name);
                            // BinaryWriter.Write throws on a null string, so an unset button is
                            // written as empty; after loading, the empty string still makes
                            // InputRemap use newKey.
                            writer.Write(entry.newButton ?? string.Empty);
                            writer.Write((int)entry.newKey);
                        }
                    }
                }
            }
            catch( Exception e )
            {
                Debug.LogError("Error saving input remap data: " + e.Message);
            }
        }

        public bool Load(string path)
        {
            if( File.Exists(path) )
            {
                try
                {
                    using (FileStream file = File.OpenRead(path))
                    {
                        using (BinaryReader reader = new BinaryReader(file))
                        {
                            int count = reader.ReadInt32();

                            InputRemap.RemapButton[] buttons = new InputRemap.RemapButton[count];
                            for (int i = 0; i < count; i++)
                            {
                                InputRemap.RemapButton button = new InputRemap.RemapButton();

                                button.name = reader.ReadString();
                                button.newButton = reader.ReadString();
                                button.newKey = (KeyCode)reader.ReadInt32();

                                buttons[i] = button;
                            }

                            // The array is replaced only after every entry has been read. A
                            // truncated or malformed file makes a read throw, which is logged, so
                            // the previous entries stay in place and Load returns false.
                            _buttons = buttons;

                            return true;
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Error loading input remap data: " + e.Message);
                }
            }

            return false;
        }
    }
}
