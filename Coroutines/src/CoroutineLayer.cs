/*
 * Layers Manager pauses independently; _NumLayers sizes its paused-flags array.
 */
namespace Coroutines
{
    public enum CoroutineLayer
    {
        World,
        Map,
        PauseMenu,
        Chest,
        Player,
        Cutscene,
        Audio,
        Tippsie,
        Layer8,
        Layer9,
        Recovery,
        _NumLayers
    }
}
