/*
 * Test base that redirects the console error stream into a buffer for its lifetime and builds a
 * zone from raw level texts, so tests can check logged errors and room objects.
 */
using System;
using System.IO;
using System.Linq;
using Core;
using UnityEngine;
using World.Factories;
using World.Implementations;
using World.Settings;

/// <summary>
/// Builds a zone from level texts the way the game does, and catches the errors it logs.
/// </summary>
public class WorldBuilder : IDisposable
{
    /// <summary>
    /// Saved so Dispose can restore the error stream that was active before construction.
    /// </summary>
    readonly TextWriter error = Console.Error;
    protected readonly StringWriter Errors = new StringWriter();
    protected readonly Profile Profile = new Profile();
    protected WorldFactory Factory;

    public WorldBuilder()
    {
        StandIn.DestroyScene();
        Console.SetError(Errors);
    }

    public void Dispose()
    {
        Console.SetError(error);
    }

    protected Zone Build(params string[] floors)
    {
        Factory = new WorldFactory(ScriptableObject.CreateInstance<PrefabList>(), ScriptableObject.CreateInstance<WallShadowMap>());
        // Each text becomes an asset named by its index, e.g. the second is "floor1".
        return Factory.BuildZone("Swamp", floors.Select((text, i) => new InternalCustomTextAsset(text, "floor" + i)).ToArray(), Profile);
    }

    protected static T[] Objects<T>(Room room)
    {
        return room.Data.Objects.OfType<T>().ToArray();
    }
}
