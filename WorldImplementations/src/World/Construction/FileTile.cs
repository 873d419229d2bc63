/*
 * Holds one parsed level-file tile, with its object type, tile coordinates and named variables, as
 * the parser builds it and room factories read it.
 */
using System.Collections.Generic;
using Core;

namespace World.Construction
{
    /// <summary>
    /// One tile line of a level file.
    /// </summary>
    public class FileTile
    {
        public FileTile(ObjectType type, int x, int y, Dictionary<string, Variable> variables)
        {
            Type = type;
            X = x;
            Y = y;
            Variables = variables;
        }

        public ObjectType Type { get; private set; }

        public int X { get; private set; }

        public int Y { get; private set; }

        /// <summary>
        /// Built on each read; equal coordinates give equal points.
        /// </summary>
        public Point Position
        {
            get { return new Point(X, Y); }
        }

        public Dictionary<string, Variable> Variables { get; private set; }
    }
}
