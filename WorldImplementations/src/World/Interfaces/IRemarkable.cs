/*
 * Gives a remarkable object a message ID that can be read and written.
 */
namespace World.Interfaces
{
    public interface IRemarkable
    {
        string MessageID { get; set; }
    }
}
