/*
 * Gives a statue an integer Image that can be read and written.
 */
namespace World.Interfaces
{
    public interface IStatue
    {
        int Image { get; set; }
    }
}
