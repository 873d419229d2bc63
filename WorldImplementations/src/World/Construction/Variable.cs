using System.Globalization;

namespace World.Construction
{
    /// <summary>
    /// A tile's "name=value" variable from a level file.
    /// </summary>
    public class Variable
    {
        public Variable(string value)
        {
            StringValue = value;
        }

        public string StringValue { get; private set; }

        /// <summary>
        /// Throws FormatException when the value is not a whole number.
        /// </summary>
        public int IntValue
        {
            get { return int.Parse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture); }
        }
    }
}
