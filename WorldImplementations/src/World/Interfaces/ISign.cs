/*
 * Gives a sign a message ID that can be read and written.
 */
namespace World.Interfaces
{
    public interface ISign
    {
        string MessageID { get; set; }
    }
}
