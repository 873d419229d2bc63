/*
 * Records one unlocked trigger group, with its ID and the zone, floor and room cell where it was
 * opened; the constructor sets every field once.
 */
namespace Core
{
    public class TriggerUnlocked : ITriggerUnlocked
    {
        public TriggerUnlocked(int triggerID, string zone, int floor, int roomX, int roomY)
        {
            TriggerID = triggerID;
            Zone = zone;
            Floor = floor;
            RoomX = roomX;
            RoomY = roomY;
        }

        public int TriggerID { get; private set; }
        public string Zone { get; private set; }
        public int Floor { get; private set; }
        public int RoomX { get; private set; }
        public int RoomY { get; private set; }
    }
}
