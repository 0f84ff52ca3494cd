using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The game keeps static state (singletons, templates), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean state: the stand-ins reset (fresh data folder, PlayerPrefs empty,
/// objects destroyed) and the game's static fields back to their initial values.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        NewLaunch(null);
    }

    public void Dispose()
    {
        string dataPath = Application.persistentDataPath;
        EngineHost.Reset();
        Directory.Delete(dataPath, true);
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>The game's static fields as they were before any test ran (readonly ones excepted).</summary>
    static readonly Dictionary<FieldInfo, object> sInitialStatics = new Dictionary<FieldInfo, object>();

    static GameTest()
    {
        // Tests hold a pool thread; with the default minimum (one per core) work off the main thread (HTTP,
        // hashing) can wait half a second of real time for another, which is many seconds of game time.
        ThreadPool.GetMinThreads(out int worker, out int io);
        ThreadPool.SetMinThreads(Math.Max(worker, 8), Math.Max(io, 8));
        foreach (Type type in typeof(GameManager).Assembly.GetTypes())
        {
            Type singleton = type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>) ? type.BaseType : null;
            foreach (Type t in new[] { type, singleton }.Where(t => t != null && !t.IsGenericTypeDefinition))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
                {
                    sInitialStatics[f] = f.GetValue(null);
                }
            }
        }
    }

    /// <summary>A new launch of the program on the given data folder (a fresh one when null).</summary>
    protected static void NewLaunch(string dataPath)
    {
        EngineHost.Reset(dataPath);
        foreach (KeyValuePair<FieldInfo, object> kv in sInitialStatics)
        {
            // Every collection the game keeps in a static field starts out empty.
            object value = kv.Value;
            bool fresh = value == null || value is string || value is Delegate || value.GetType().IsValueType;
            kv.Key.SetValue(null, fresh ? value : Activator.CreateInstance(value.GetType()));
        }
    }

    /// <summary>A new object with the given components under parent.</summary>
    protected static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>Starts the game as the example does: the first scene's object with GameApplication on it.</summary>
    protected static GameApplication Start()
    {
        GameApplication app = new GameObject("GameApplication").AddComponent<GameApplication>();
        EngineHost.RunFrame(1f / 60);
        return app;
    }

    /// <summary>Runs frames until the condition holds, giving real time to work done off the main thread.</summary>
    protected static void RunUntil(Func<bool> condition, float maxGameSeconds, float frame = 0.1f)
    {
        for (float t = 0; t < maxGameSeconds && !condition(); t += frame)
        {
            EngineHost.RunFrame(frame);
            Thread.Sleep(2);
        }
        Assert.True(condition(), "condition not reached in " + maxGameSeconds + " s of game time");
    }
}
