/*
 * Gives a room object a cutscene ID that can be read and written.
 */
namespace World.Interfaces
{
    public interface ICutTrigger
    {
        string CutsceneID { get; set; }
    }
}
