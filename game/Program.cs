// The start: it does the engine's and the scene's part. It builds in code what the scene and its
// prefabs hold, wires the menu buttons, reads commands from standard input, runs frames and prints
// the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const string SceneName = "Main";

    // Frames the mouse takes to move in a drag.
    const int DragSteps = 5;

    // The scene's UI texts by the field that holds them, its buttons by their label, and its menus.
    static readonly Dictionary<string, Text> texts = new Dictionary<string, Text>();
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
    static readonly List<GameObject> menus = new List<GameObject>();
    static InputField nameInput;
    static Canvas panel;

    public static void Main()
    {
        Open();
        Console.WriteLine(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Open()
    {
        Engine.AddScene(SceneName, BuildScene);
        SceneManager.LoadScene(SceneName);
        Engine.Frame();
    }

    /// <summary>Runs one typed command and gives the screen after it, or a short message.</summary>
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
        float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        bool numbers = n.Length > 0 && !n.Any(float.IsNaN);
        switch (words.FirstOrDefault())
        {
            case "type":
                nameInput.text = rest;
                break;
            case "press" when buttons.ContainsKey(rest):
                try
                {
                    buttons[rest]();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                break;
            case "key" when rest == "escape":
                Engine.PressKey(KeyCode.Escape);
                break;
            case "click" when numbers && n.Length == 2:
                Engine.MouseDown(n[0], n[1]);
                Engine.Frame();
                Engine.MouseUp();
                break;
            case "drag" when numbers && n.Length == 4:
                Engine.MouseDown(n[0], n[1]);
                Engine.Frame();
                for (int step = 1; step <= DragSteps; step++)
                {
                    Engine.MouseMove(n[0] + (n[2] - n[0]) * step / DragSteps, n[1] + (n[3] - n[1]) * step / DragSteps);
                    Engine.Frame();
                }
                Engine.Frame();
                Engine.MouseUp();
                break;
            case "wait" when numbers && n.Length == 1:
                for (int frame = 1; frame < Math.Round(n[0] / Engine.FrameStep); frame++)
                {
                    Engine.Frame();
                }
                break;
            default:
                return "unknown command: " + line + " (type TEXT, press BUTTON, key escape, click X Z, drag X Z X2 Z2, wait SECONDS)";
        }
        Engine.Frame();
        return Screen();
    }

    /// <summary>Each UI text, the menus that show, and how many scene objects there are of each name.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        foreach (var text in texts)
        {
            screen.AppendLine(text.Key + ": " + text.Value.text);
        }
        IEnumerable<string> showing = menus.Where(m => m.activeSelf).Select(m => m.name);
        // The upgrade panel hides by moving off the map, to x -10.
        if (panel.transform.position.x >= 0)
        {
            showing = showing.Append($"InScreenCanvas at {panel.transform.position.x} {panel.transform.position.z}");
        }
        screen.AppendLine("menus: " + string.Join(", ", showing));
        screen.Append("objects: " + string.Join(", ", Engine.Active().GroupBy(g => g.name).OrderBy(g => g.Key, StringComparer.Ordinal).Select(g => g.Key + " " + g.Count())));
        return screen.ToString();
    }

    /// <summary>What the scene and its prefabs hold.</summary>
    static void BuildScene()
    {
        texts.Clear();
        buttons.Clear();
        menus.Clear();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = Vector3.up * 50;

        GameObject tilePreset = Prefab("Tile", "groundTile");
        tilePreset.AddComponent<Renderer>();
        tilePreset.AddComponent<Collider>();
        var map = new GameObject("TileMap");
        map.AddComponent<spawnmap>().tilepreset = tilePreset;

        GameObject enemyPreset = Prefab("Enemy", "enemy");
        enemyPreset.AddComponent<enemy>();
        enemyPreset.AddComponent<Collider>();
        GameObject flyingPreset = Prefab("EnemyFlying", "enemyFlying");
        flyingPreset.AddComponent<enemyFlying>();
        flyingPreset.AddComponent<Collider>();
        // It flies along its back, to x 45.
        flyingPreset.transform.rotation = Quaternion.LookRotation(Vector3.left);

        GameObject aaBullet = Prefab("AABullet");
        aaBullet.AddComponent<AAbullet>().bulletPreset = Projectile(aaBullet);
        // Two children with two meshes each, as its explode() hides them.
        for (int half = 0; half < 2; half++)
        {
            GameObject body = Mesh(aaBullet);
            Mesh(body);
            Mesh(body);
        }
        GameObject laserShot = Prefab("Laser");
        laserShot.AddComponent<laser>().laserPreset = Projectile(laserShot);
        Mesh(laserShot);
        GameObject shellShot = Prefab("Shell");
        shellShot.AddComponent<shell>().explosionPreset = Projectile(shellShot);
        Mesh(shellShot);
        Mesh(shellShot);

        // The turret script comes first: MouseDrag.Start reads the cost that its Start sets.
        GameObject aaPreset = Prefab("TurretAA");
        turretAA aa = aaPreset.AddComponent<turretAA>();
        aa.BulletModel = aaBullet;
        aa.fireFrom = Turret(aaPreset);
        GameObject laserPreset = Prefab("TurretLaser");
        turretLaser laserTurret = laserPreset.AddComponent<turretLaser>();
        laserTurret.BulletModel = laserShot;
        laserTurret.fireFrom = Turret(laserPreset);
        GameObject artilleryPreset = Prefab("TurretArtillery");
        turretArtillery artillery = artilleryPreset.AddComponent<turretArtillery>();
        artillery.BulletModel = shellShot;
        artillery.fireFrom = Turret(artilleryPreset);

        var player = new GameObject("Player");
        var enemies = new GameObject("Enemies");
        spawnTurret game = player.AddComponent<spawnTurret>();
        SaveScores scores = player.AddComponent<SaveScores>();
        UpConnect upgrades = player.AddComponent<UpConnect>();
        spawnEnemies spawner = enemies.AddComponent<spawnEnemies>();
        spawner.EnemyPreset = enemyPreset;
        spawner.EnemyFlyingPreset = flyingPreset;
        spawner.Map = map;
        spawner.Player = player;
        game.Map = map;
        game.Enemies = enemies;
        game.Player = player;
        game.AAPreset = aaPreset;
        game.LaserPreset = laserPreset;
        game.ArtilleryPreset = artilleryPreset;
        game.StartMenu = Menu("StartMenu");
        game.PauseMenu = Menu("PauseMenu");
        game.DeathMenu = Menu("DeathMenu");
        nameInput = game.NameInput = new GameObject("NameInput").AddComponent<InputField>();
        nameInput.transform.parent = game.StartMenu.transform;
        game.MoneyText = Label("MoneyText", null);
        game.HealthText = Label("HealthText", null);
        game.WaveText = Label("WaveText", null);
        game.ScoreText = Label("ScoreText", null);
        game.PriceAA = Label("PriceAA", null, "$500");
        game.PriceLaser = Label("PriceLaser", null, "$300");
        game.PriceArtillery = Label("PriceArtillery", null, "$700");
        panel = upgrades.InScreenCanvas = new GameObject("InScreenCanvas").AddComponent<Canvas>();
        panel.transform.position = new Vector3(-10, 10, -10);
        upgrades.Level = Label("Level", panel.gameObject);
        upgrades.CostToUpgrade = Label("CostToUpgrade", panel.gameObject);
        scores.ScoreBoard = Label("ScoreBoard", game.DeathMenu);

        buttons["begin"] = game.beginGame;
        buttons["resume"] = game.unPauseGame;
        buttons["restart"] = game.RestartGame;
        buttons["quit"] = game.QuitGame;
        buttons["upgrade"] = upgrades.ClickedUpgradeButton;
        buttons["remove"] = upgrades.ClickedRemoveButton;

        // The map is random, so the standalone turret stands at a fixed height over tile (20, 20).
        new GameObject("Turret").AddComponent<turret>().transform.position = new Vector3(20, 8, 20);
    }

    static GameObject Prefab(string name, string tag = "Untagged") => Engine.Prefab(new GameObject(name) { tag = tag });

    /// <summary>A projectile's trigger box and the effect that its explode() plays.</summary>
    static ParticleSystem Projectile(GameObject preset)
    {
        preset.transform.localScale = Vector3.one * 0.5f;
        preset.AddComponent<Collider>();
        return preset.AddComponent<ParticleSystem>();
    }

    /// <summary>A child with a Renderer, held outside the scene as its parent is.</summary>
    static GameObject Mesh(GameObject parent)
    {
        GameObject mesh = Engine.Prefab(new GameObject(parent.name + "Mesh"));
        mesh.AddComponent<Renderer>();
        mesh.transform.parent = parent.transform;
        return mesh;
    }

    /// <summary>What every turret prefab holds beside its turret script; gives its fireFrom.</summary>
    static Transform Turret(GameObject preset)
    {
        preset.AddComponent<MouseDrag>();
        preset.AddComponent<turretConnector>();
        preset.AddComponent<Collider>();
        var muzzle = Engine.Prefab(new GameObject("fireFrom"));
        muzzle.transform.parent = preset.transform;
        muzzle.transform.localPosition = Vector3.forward;
        return muzzle.transform;
    }

    static GameObject Menu(string name)
    {
        var menu = new GameObject(name);
        menus.Add(menu);
        return menu;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        label.transform.parent = parent?.transform;
        return texts[name] = label;
    }
}
