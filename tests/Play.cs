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

    public static void Open()
    {
        Program.Open();
        Program.Command("press begin");
    }

    public static bool Alive(GameObject thing) => Engine.Active().Contains(thing);

    /// <summary>The screen's line of that name.</summary>
    public static string Line(string screen, string name) => screen.Split('\n').First(l => l.StartsWith(name + ":"));

    public static GameObject[] Named(string name) => Engine.Active().Where(g => g.name == name).ToArray();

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
