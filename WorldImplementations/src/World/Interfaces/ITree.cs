/*
 * Gives a tree an integer Version that can be read and written.
 */
namespace World.Interfaces
{
    public interface ITree
    {
        int Version { get; set; }
    }
}
