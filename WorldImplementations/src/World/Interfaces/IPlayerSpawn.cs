/*
 * Has no members; a spawn is reached through ITransportationObject.PlayerSpawn.
 */
namespace World.Interfaces
{
    public interface IPlayerSpawn
    {
    }
}
