/*
 * Gives an old man an Insane flag and a message ID, both settable.
 */
namespace World.Interfaces
{
    public interface IOldMan
    {
        bool Insane { get; set; }

        string MessageID { get; set; }
    }
}
