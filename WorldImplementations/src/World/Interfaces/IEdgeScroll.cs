/*
 * Links an edge scroll to another transportation object, with a facing and room width and height.
 */
namespace World.Interfaces
{
    public interface IEdgeScroll
    {
        ITransportationObject Me { get; set; }

        ITransportationObject LinkedObject { get; set; }

        Direction Direction { get; set; }

        int RoomWidth { get; set; }

        int RoomHeight { get; set; }
    }
}
