/*
 * Delegate for a callback that receives the trigger group it concerns.
 */
using World.Interfaces;

namespace Core.Interfaces.Keys
{
    public delegate void AllTriggerEvent(ITriggerGroup group);
}
