/*
 * Drives the game to its end through Program's text commands and checks the screens they return:
 * the death menu with a ten-line score board, the scores file written on death, restart, and quit.
 * Each test opens the scene again through Play.Open. Scores go to a temporary file set on the
 * player's SaveScores before any death happens.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Death and the score board, restart and quit.</summary>
public class DeathTests
{
    [Fact]
    public void WhenHealthRunsOutTimeStopsAndTheBoardShowsTheTenBestWithTheScoreAddedOnce()
    {
        string scores = Path.GetTempFileName();
        // Eleven entries, one per line: P0 to P9 score 1001 down to 101 in steps of 100, then Zed
        // scores 0. A score of 300 therefore lands between P7 (301) and P8 (201), and P9 and Zed
        // drop off a board of ten.
        File.WriteAllText(scores, string.Join("," + Environment.NewLine,
            Enumerable.Range(0, 10).Select(i => $"{{\"name\":\"P{i}\", \"score\":{1001 - 100 * i}}}").Append("{\"name\":\"Zed\", \"score\":0}")));
        Play.Open(begin: false);
        GameObject.Find("Player").GetComponent<SaveScores>().jsonFilePath = scores;
        Program.Command("type Ann");
        Program.Command("press begin");
        Play.Until(() => Play.Game.DeathMenu.activeSelf, 300);
        string screen = Program.Command("wait 1");

        Assert.Equal(0, Time.timeScale);
        Assert.Equal("menus: DeathMenu", Play.Line(screen, "menus"));
        Assert.Equal(300, Play.Game.SCORE);
        // The board runs from its heading to just before the menus line; its trailing newline
        // gives the last, empty element of the split.
        string board = screen.Substring(screen.IndexOf("ScoreBoard:"), screen.IndexOf("menus:") - screen.IndexOf("ScoreBoard:"));
        Assert.Equal(new[] { "ScoreBoard: ", "P0 1001", "P1 901", "P2 801", "P3 701", "P4 601", "P5 501", "P6 401", "P7 301", "Ann 300", "P8 201", "" },
            board.Split('\n'));
        Assert.Single(File.ReadAllLines(scores), line => line.Contains("Ann"));
        File.Delete(scores);
    }

    [Fact]
    public void DyingCreatesAMissingScoreFileAndEscapeCannotStartTimeAgain()
    {
        string scores = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Play.Open();
        GameObject.Find("Player").GetComponent<SaveScores>().jsonFilePath = scores;
        Play.Game.HEALTH = 0;
        Assert.Contains("\nAnonymousPlayer 100\n", Program.Command("wait 1"));
        Assert.True(File.Exists(scores));
        File.Delete(scores);

        // Escape on the death menu must neither pause nor resume, so the second press still shows
        // the death menu with time stopped.
        Program.Command("key escape");
        Assert.Equal("menus: DeathMenu", Play.Line(Program.Command("key escape"), "menus"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RestartBuildsTheSceneAfreshOnTheStartMenu()
    {
        Play.Open();
        (int x, int z) = Play.Free(10, 10);
        Program.Command($"drag 5 30 {x} {z}");
        Program.Command("wait 2");
        Play.Game.HEALTH = 50;
        string screen = Program.Command("press restart");

        Assert.Equal("menus: StartMenu", Play.Line(screen, "menus"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal((100, 1), (Play.Game.HEALTH, Play.Game.difficultyOfWave));
        Assert.Equal("HealthText: 100", Play.Line(screen, "HealthText"));
        // After restart only the laser waiting on its spot remains, so the turret dragged out
        // earlier is gone, while the AA and artillery turrets wait at their own spots.
        Assert.Equal(Play.At("TurretLaser(Clone)", 5, 30), Play.Named("TurretLaser(Clone)").Single());
        Assert.NotNull(Play.At("TurretAA(Clone)", 3, 30));
        Assert.NotNull(Play.At("TurretArtillery(Clone)", 1, 30));
    }

    [Fact]
    public void QuitEndsTheStart()
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        var screens = new StringWriter();
        try
        {
            Console.SetIn(new StringReader("press quit\nwait 1\n"));
            Console.SetOut(screens);
            Program.Main();
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
            // The engine's state lasts for the whole process, so the quit flag set by the quit
            // command is cleared before the next test.
            Engine.quit = false;
        }
        Assert.Equal(2, screens.ToString().Split('\n').Count(line => line.StartsWith("menus:")));
    }
}
