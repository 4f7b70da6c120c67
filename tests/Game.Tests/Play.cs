/*
 * Base for the scene tests: it starts a scene with a seed, spawns prefabs as components, searches
 * printed output and reads members by name. The assembly attribute runs tests one at a time, since
 * they share static engine state.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts a scene through Play, quietly: what the engine prints is kept in Engine.Output.</summary>
    public abstract class PlayTest
    {
        protected static void Start(string scene = "level1-1", int seed = 1)
        {
            Engine.Printer = null;
            Play.Game.Start(scene, seed);
        }

        protected static T Spawn<T>(string prefab, float x, float y) where T : Component => Play.Game.Spawn(prefab, x, y).GetComponent<T>();

        protected static bool Printed(string text) => Engine.Output.Any(l => l.Contains(text));

        /// <summary>
        /// Casts what Build.Get returns, so T must match the member's real type, as in float for
        /// totalHP on 阳光花盆 but int on BOSSHP.
        /// </summary>
        protected static T Field<T>(object target, string name) => (T)Build.Get(target, name);
    }
}
