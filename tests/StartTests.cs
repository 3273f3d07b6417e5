/*
 * Checks the opening of the game through Play and Program: the frozen start menu and the typed
 * name, the 40 by 40 height map, the first two waves, where ground and flying enemies leave the
 * map and what they cost, and pausing with escape. Enemies are followed through their GameObject,
 * and once one is destroyed the last position seen is kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start, the map, the waves, the enemies' walk and the pause.</summary>
public class StartTests
{
    [Fact]
    public void OpensFrozenOnTheStartMenuAndBeginStartsTimeWithTheTypedName()
    {
        Play.Open(begin: false);
        Assert.Equal("menus: StartMenu", Play.Line(Program.Screen(), "menus"));
        Assert.Equal(0, Time.timeScale);
        Program.Command("type Ann");
        Assert.Equal("menus: ", Play.Line(Program.Command("press begin"), "menus"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Ann", Play.Game.NAME);
    }

    [Fact]
    public void BeginWithAnEmptyNameKeepsTheDefault()
    {
        Play.Open(begin: false);
        Program.Command("press begin");
        Assert.Equal("Anonymous Player", Play.Game.NAME);
    }

    [Fact]
    public void TheMapIsFortyByFortyTilesOfVariedHeightUnderTileMap()
    {
        Play.Open(begin: false);
        tile[,] map = Play.Map;
        Assert.Equal(new[] { 40, 40 }, new[] { map.GetLength(0), map.GetLength(1) });
        Assert.All(map.Cast<tile>(), t => Assert.InRange(t.height, 0, 30));
        // With 1600 tiles, more than 1000 distinct heights shows the heights are not drawn from a
        // few fixed levels.
        Assert.True(map.Cast<tile>().Select(t => t.height).Distinct().Count() > 1000);
        Assert.Contains("Tile(Clone) 1600", Play.Line(Program.Screen(), "objects"));
    }

    [Fact]
    public void TheFirstFrameSpawnsWaveOneAndTheNextWaveComesWhenNoEnemyIsLeft()
    {
        // Wave one already stands in the scene before begin: 27 ground and 3 flying enemies.
        Play.Open(begin: false);
        Assert.Equal(27, Play.Named("Enemy(Clone)").Length);
        Assert.Equal(3, Play.Named("EnemyFlying(Clone)").Length);
        string screen = Program.Command("press begin");
        Assert.Equal("ScoreText: 100", Play.Line(screen, "ScoreText"));
        Assert.Equal("MoneyText: $1200", Play.Line(screen, "MoneyText"));

        // Given no enemies, KeepOnly destroys them all and runs a frame; the following frame finds
        // none left and sends wave two with 40 ground enemies.
        Play.KeepOnly();
        Engine.Frame();
        Assert.Equal(2, Play.Game.difficultyOfWave);
        Assert.Equal(40, Play.Named("Enemy(Clone)").Length);
    }

    [Fact]
    public void GroundEnemiesWalkToColumn39AndFlyingOnesToX45AndTheyCostHealth()
    {
        Play.Open();
        GameObject walker = Play.Named("Enemy(Clone)")[5], flyer = Play.Named("EnemyFlying(Clone)")[0];
        Play.KeepOnly(walker, flyer);
        // Destroyed enemies leave the scene, so each frame records the position only while the
        // enemy is still alive.
        Vector3 walked = walker.transform.position, flown = flyer.transform.position;
        Play.Until(() =>
        {
            walked = Play.Alive(walker) ? walker.transform.position : walked;
            flown = Play.Alive(flyer) ? flyer.transform.position : flown;
            return !Play.Alive(walker) && !Play.Alive(flyer);
        }, 200);
        Assert.InRange(walked.x, 38.5f, 39);
        Assert.InRange(flown.x, 44.9f, 45);
        // A ground enemy that gets through costs 2 health and a flying one 10: 100 - 2 - 10 = 88.
        Assert.Equal(100 - 2 - 10, Play.Game.HEALTH);
    }

    [Fact]
    public void AGroundEnemyFindsItsWayOverFlatGround()
    {
        Play.Open(begin: false);
        GameObject walker = Play.Named("Enemy(Clone)")[5];
        // An all-zero height map, set while the game still waits on the start menu, makes the
        // ground flat for this walker.
        walker.GetComponent<enemy>().TileHeightMap = new float[40, 40];
        Program.Command("press begin");
        Play.KeepOnly(walker);
        Vector3 walked = walker.transform.position;
        Play.Until(() =>
        {
            walked = Play.Alive(walker) ? walker.transform.position : walked;
            return !Play.Alive(walker);
        }, 60);
        Assert.InRange(walked.x, 38.5f, 39);
        Assert.Equal(100 - 2, Play.Game.HEALTH);
    }

    [Fact]
    public void EscapePausesAndEscapeOrResumeGoesOn()
    {
        Play.Open();
        GameObject walker = Play.Named("Enemy(Clone)")[0];
        Program.Command("wait 1");
        Assert.Equal("menus: PauseMenu", Play.Line(Program.Command("key escape"), "menus"));
        Vector3 stopped = walker.transform.position;
        // Two seconds while paused must not move the walker at all.
        Program.Command("wait 2");
        Assert.Equal(stopped, walker.transform.position);
        Assert.Equal("menus: ", Play.Line(Program.Command("key escape"), "menus"));
        Assert.Equal(1, Time.timeScale);

        // The second pause is left with the resume button instead of escape.
        Program.Command("key escape");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("menus: ", Play.Line(Program.Command("press resume"), "menus"));
        Assert.Equal(1, Time.timeScale);
    }
}
