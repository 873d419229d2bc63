/*
 * Gives a mirror one IsSlash flag that can be read and written.
 */
namespace World.Interfaces
{
    public interface IMirror
    {
        bool IsSlash { get; set; }
    }
}
