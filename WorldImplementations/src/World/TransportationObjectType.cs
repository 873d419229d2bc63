/*
 * Lists the five kinds that ITransportationObject reports as its TransportationType.
 */
namespace World
{
    public enum TransportationObjectType
    {
        Door,
        ZoneDoor,
        Stair,
        EdgeScroll,
        PlayerSpawn
    }
}
