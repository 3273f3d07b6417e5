/*
 * Checks the turrets through drag, click and press commands. A turret is dragged from its waiting
 * spot on row 30 (laser at column 5, AA at 3, artillery at 1) onto a map tile. The tests then read
 * money, score, levels and facing back from the scene. Tiles come from Play.Free or Play.High so a
 * turret fits there, and Play.Until runs frames until a hit or a shell shows up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Placing turrets, their fire, the rewards, the upgrade panel and the standalone turret.</summary>
public class TurretTests
{
    /// <summary>
    /// Cosine of the angle between the turret's forward and the line to the target: 1 means
    /// straight at it, and the 0.95 the tests ask for allows about 18 degrees. With level set the
    /// heights are zeroed first, so only the turn about the vertical counts.
    /// </summary>
    static float Facing(GameObject turret, GameObject target, bool level = false)
    {
        Vector3 forward = turret.transform.forward, toTarget = target.transform.position - turret.transform.position;
        if (level)
        {
            forward.y = toTarget.y = 0;
        }
        return Vector3.Dot(forward.normalized, toTarget.normalized);
    }

    [Fact]
    public void DraggingATurretOntoAFreeTilePlacesAndPaysForItAndANewOneWaits()
    {
        Play.Open();
        (int x, int z) = Play.Free(10, 10);
        string screen = Program.Command($"drag 5 30 {x} {z}");
        GameObject placed = Play.At("TurretLaser(Clone)", x, z);
        // The turret stands 1.2 above half the tile's height: on a tile of height 20 it sits at y
        // 11.2.
        Assert.Equal(Play.Map[x, z].height / 2 + 1.2f, placed.transform.position.y, 4);
        Assert.True(Play.Map[x, z].HasTurret);
        // Money starts at 1200 and a laser costs 300.
        Assert.Equal("MoneyText: $900", Play.Line(screen, "MoneyText"));
        Assert.False(placed.GetComponent<turretLaser>().frozen);
        Assert.NotNull(placed.GetComponent<UpgradeTurret1>());
        Assert.NotNull(Play.At("TurretLaser(Clone)", 5, 30));
    }

    [Fact]
    public void ATurretIsDestroyedUnpaidOffTheMapTooHighOnATakenTileOrWithoutTheMoney()
    {
        Play.Open();
        (int x, int z) = Play.Free(10, 10);
        Program.Command($"drag 5 30 {x} {z}");
        (int highX, int highZ) = Play.Free(12, 10);
        // Above the height of 28 that Play.Free allows, so this tile is too high.
        Play.Map[highX, highZ].height = 29.5f;
        // Each of the three drops must leave the money at 900 and exactly two lasers: the placed
        // one and the one waiting at its spot.
        foreach (string drop in new[] { $"drag 5 30 {x} {z}", "click 5 30", $"drag 5 30 {highX} {highZ}" })
        {
            string screen = Program.Command(drop);
            Assert.Equal("MoneyText: $900", Play.Line(screen, "MoneyText"));
            Assert.Equal(2, Play.Named("TurretLaser(Clone)").Length);
            Assert.NotNull(Play.At("TurretLaser(Clone)", 5, 30));
        }
        // One short of the 300 a laser costs.
        Play.Game.MONEY = 299;
        (x, z) = Play.Free(14, 10);
        Program.Command($"drag 5 30 {x} {z}");
        Assert.Null(Play.At("TurretLaser(Clone)", x, z));
        Assert.Equal(299, Play.Game.MONEY);
    }

    [Fact]
    public void APlacedLaserTurretTurnsToTheNearestGroundEnemyAndEachLaserTakes50()
    {
        Play.Open();
        (int x, int z) = Play.High(1, 3, 4, 22);
        Program.Command($"drag 5 30 {x} {z}");
        GameObject placed = Play.At("TurretLaser(Clone)", x, z);
        enemy[] enemies = Play.Named("Enemy(Clone)").Select(e => e.GetComponent<enemy>()).ToArray();
        Play.Until(() => enemies.Count(e => e.Health < e.OrginalHealth) >= 2, 20);
        // Every enemy's loss is a whole number of 50-point hits.
        Assert.All(enemies, e => Assert.Equal(0, (e.OrginalHealth - e.Health) % 50));
        Assert.True(Facing(placed, placed.GetComponent<turretLaser>().Enemy) > 0.95f);
    }

    [Fact]
    public void APlacedAATurretShootsFlyingEnemiesFor30AndAGroundEnemyThatTouchesItDestroysIt()
    {
        Play.Open();
        (int x, int z) = Play.High(1, 4, 28, 37);
        Program.Command($"drag 3 30 {x} {z}");
        enemyFlying[] flyers = Play.Named("EnemyFlying(Clone)").Select(e => e.GetComponent<enemyFlying>()).ToArray();
        for (int i = 0; i < flyers.Length; i++)
        {
            // The flyers are lined up at height 17 in the turret's row, 8, 10, 12 and so on
            // columns west of it.
            flyers[i].transform.position = new Vector3(x - 8 - 2 * i, 17, z);
        }
        Play.Until(() => flyers.Any(e => e.Health < e.OrginalHealth), 20);
        Assert.All(flyers, e => Assert.Equal(0, (e.OrginalHealth - e.Health) % 30));

        // The scene opens again without begin, so an AA turret can be placed in column 0 before
        // the enemies move; the turret must be gone right after begin.
        Play.Open(begin: false);
        (x, z) = Play.Free(0, 0);
        Program.Command($"drag 3 30 {x} {z}");
        Assert.NotNull(Play.At("TurretAA(Clone)", x, z));
        Program.Command("press begin");
        Assert.Null(Play.At("TurretAA(Clone)", x, z));
    }

    [Fact]
    public void APlacedArtilleryTurretFiresShellsAlongAnArcThatDamageTheEnemiesAround()
    {
        Play.Open();
        (int x, int z) = Play.High(2, 4, 6, 20);
        Program.Command($"drag 1 30 {x} {z}");
        Play.Until(() => Play.Named("Shell(Clone)").Any(), 10);
        GameObject flying = Play.Named("Shell(Clone)")[0];
        float launch = flying.transform.position.y, top = launch;
        Play.Until(() =>
        {
            top = System.Math.Max(top, flying.transform.position.y);
            // A hidden renderer on the shell's first child marks that it has burst; the highest
            // point seen before then must lie above the launch point.
            return !flying.transform.GetChild(0).GetComponent<Renderer>().enabled || !Play.Alive(flying);
        }, 10);
        Assert.True(top > launch);
        GameObject burst = null;
        Play.Until(() => (burst = Play.Named("Shell(Clone)").FirstOrDefault(s => !s.transform.GetChild(0).GetComponent<Renderer>().enabled)) != null, 10);
        Vector3 burstAt = burst.transform.position;
        // The burst shell must stay alive and in place for 0.4 seconds.
        Program.Command("wait 0.4");
        Assert.True(Play.Alive(burst));
        Assert.Equal(burstAt, burst.transform.position);
        enemy[] enemies = Play.Named("Enemy(Clone)").Select(e => e.GetComponent<enemy>()).ToArray();
        Play.Until(() => enemies.Any(e => e.Health < e.OrginalHealth), 20);
    }

    [Fact]
    public void AKilledEnemyPaysATenthOfItsHealthAndScoresOneOrThreeWhenFlying()
    {
        Play.Open();
        enemy walker = Play.Named("Enemy(Clone)")[0].GetComponent<enemy>();
        enemyFlying flyer = Play.Named("EnemyFlying(Clone)")[0].GetComponent<enemyFlying>();
        float money = Play.Game.MONEY;
        walker.Health = flyer.Health = 0;
        Engine.Frame();
        // Each kill pays its original health divided by 10 and rounded down, so 155 would give 15.
        Assert.Equal(money + Mathf.Floor(walker.OrginalHealth / 10) + Mathf.Floor(flyer.OrginalHealth / 10), Play.Game.MONEY);
        // A ground kill scores 1 and a flying kill 3 on top of the starting 100.
        Assert.Equal(100 + 1 + 3, Play.Game.SCORE);
    }

    [Fact]
    public void ClickingAPlacedTurretShowsItsPanelToUpgradeWhenPaidForOrToRemoveIt()
    {
        Play.Open();
        (int x, int z) = Play.Free(10, 10);
        Program.Command($"drag 5 30 {x} {z}");
        string screen = Program.Command($"click {x} {z}");
        Assert.Equal($"menus: InScreenCanvas at {x} {z}", Play.Line(screen, "menus"));
        Assert.Equal("Level: 1", Play.Line(screen, "Level"));
        // Level one costs 70 to upgrade: 900 - 70 leaves 830, and at level 2 the cost is 140.
        Assert.Equal("CostToUpgrade: $70", Play.Line(screen, "CostToUpgrade"));
        screen = Program.Command("press upgrade");
        Assert.Equal("menus: ", Play.Line(screen, "menus"));
        Assert.Equal("MoneyText: $830", Play.Line(screen, "MoneyText"));
        turretLaser placed = Play.At("TurretLaser(Clone)", x, z).GetComponent<turretLaser>();
        Assert.Equal((2, 140), (placed.level, placed.upgradeCost));

        // One short of 140: upgrade still closes the panel but leaves level, cost and money as
        // they were.
        Play.Game.MONEY = 139;
        Program.Command($"click {x} {z}");
        Assert.Equal("menus: ", Play.Line(Program.Command("press upgrade"), "menus"));
        Assert.Equal((2, 140, 139), (placed.level, placed.upgradeCost, Play.Game.MONEY));

        Program.Command($"click {x} {z}");
        Program.Command("press remove");
        Assert.Null(Play.At("TurretLaser(Clone)", x, z));
    }

    [Fact]
    public void TheStandaloneTurretTurnsTowardTheNearestEnemyInRangePitched45Up()
    {
        Play.Open();
        GameObject standalone = GameObject.Find("Turret");
        standalone.transform.position = Play.Named("Enemy(Clone)")[13].transform.position + Vector3.left * 3;
        Program.Command("wait 2");
        // An x angle of 315 is -45 degrees, the barrel pitched 45 up; the facing check then
        // ignores height.
        Assert.Equal(315, standalone.transform.rotation.eulerAngles.x, 2);
        Assert.True(Facing(standalone, standalone.GetComponent<turret>().Enemy, level: true) > 0.95f);
    }
}
