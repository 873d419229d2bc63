using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace World.Construction
{
    /// <summary>
    /// Reads a level file, one record a line: "rooms &lt;horizontal&gt; &lt;vertical&gt;" gives the
    /// room grid, and "&lt;ObjectType&gt; &lt;x&gt; &lt;y&gt; [name=value ...]" a tile. Blank lines and
    /// everything from a word starting with '#' are skipped.
    /// </summary>
    public class Parser
    {
        public int RoomHorizontalCount { get; private set; }

        public int RoomVerticalCount { get; private set; }

        public List<FileTile> FileTiles { get; private set; }

        /// <summary>
        /// Replaces the tiles read before; throws FormatException naming the first line that does
        /// not fit.
        /// </summary>
        public void LoadWorld(string text)
        {
            FileTiles = new List<FileTile>();
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string[] words = lines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .TakeWhile(w => !w.StartsWith("#")).ToArray();
                if (words.Length == 0)
                {
                    continue;
                }

                int x, y;
                if (words.Length < 3 || !TryParse(words[1], out x) || !TryParse(words[2], out y))
                {
                    throw LineError(i, lines[i]);
                }

                if (words[0] == "rooms" && words.Length == 3)
                {
                    RoomHorizontalCount = x;
                    RoomVerticalCount = y;
                    continue;
                }

                if (!Enum.IsDefined(typeof(ObjectType), words[0]))
                {
                    throw LineError(i, lines[i]);
                }

                var variables = new Dictionary<string, Variable>();
                foreach (string word in words.Skip(3))
                {
                    int equals = word.IndexOf('=');
                    if (equals < 1 || !variables.TryAdd(word.Substring(0, equals), new Variable(word.Substring(equals + 1))))
                    {
                        throw LineError(i, lines[i]);
                    }
                }

                FileTiles.Add(new FileTile((ObjectType)Enum.Parse(typeof(ObjectType), words[0]), x, y, variables));
            }
        }

        private static bool TryParse(string word, out int value)
        {
            return int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        private static FormatException LineError(int index, string line)
        {
            return new FormatException(string.Format("Level file line {0} does not fit: {1}", index + 1, line.Trim()));
        }
    }
}
