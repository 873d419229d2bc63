using World.Interfaces;

namespace World.Implementations
{
    public class Zone : IZone
    {
        internal Zone(string name, Floor[] floors)
        {
            Name = name;
            Floors = floors;
        }

        /// <summary>
        /// Upper case, whatever case it was built with.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The floors by index, from the bottom one up.
        /// </summary>
        public Floor[] Floors { get; private set; }
    }
}
