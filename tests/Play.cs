using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is one for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens the scene as the start does and reads it back.</summary>
static class Play
{
    public static spawnTurret Game => GameObject.Find("Player").GetComponent<spawnTurret>();

    public static tile[,] Map => GameObject.Find("TileMap").GetComponent<spawnmap>().MAP;

    /// <summary>Opens the scene on a map of its own seed, and begins unless told not to.</summary>
    public static void Open(bool begin = true)
    {
        UnityEngine.Random.InitState(7);
        Program.Open();
        if (begin)
        {
            Program.Command("press begin");
        }
    }

    /// <summary>A tile in column x, from row fromZ on, that takes a turret: free, and low enough (height 28 at most).</summary>
    public static (int x, int z) Free(int x, int fromZ) => (x, Enumerable.Range(fromZ, 40 - fromZ).First(z => Map[x, z].height <= 28 && !Map[x, z].HasTurret));

    /// <summary>The highest tile in the columns and rows given that takes a turret and stands no higher than 20,
    /// so that a turret there shoots over its neighbours.</summary>
    public static (int x, int z) High(int fromX, int toX, int fromZ, int toZ) =>
        Enumerable.Range(fromX, toX - fromX + 1).SelectMany(x => Enumerable.Range(fromZ, toZ - fromZ + 1).Select(z => (x, z)))
            .Where(t => Map[t.x, t.z].height <= 20 && !Map[t.x, t.z].HasTurret).OrderByDescending(t => Map[t.x, t.z].height).First();

    /// <summary>The scene object of that name that stands over tile (x, z).</summary>
    public static GameObject At(string name, int x, int z) => Named(name).SingleOrDefault(g => g.transform.position.x == x && g.transform.position.z == z);

    public static GameObject[] Named(string name) => Engine.Active().Where(g => g.name == name).ToArray();

    public static bool Alive(GameObject thing) => Engine.Active().Contains(thing);

    /// <summary>The screen's line of that name.</summary>
    public static string Line(string screen, string name) => screen.Split('\n').First(l => l.StartsWith(name + ":"));

    /// <summary>Runs frames until the condition holds, at most the given seconds of frames.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        for (int frame = 0; frame < seconds / Engine.FrameStep && !condition(); frame++)
        {
            Engine.Frame();
        }
        Assert.True(condition());
    }

    /// <summary>Keeps only the given enemies: the rest go at the end of the next frame.</summary>
    public static void KeepOnly(params GameObject[] kept)
    {
        foreach (GameObject other in GameObject.FindGameObjectsWithTag("enemy").Concat(GameObject.FindGameObjectsWithTag("enemyFlying")).Except(kept))
        {
            UnityEngine.Object.Destroy(other);
        }
        Engine.Frame();
    }
}
