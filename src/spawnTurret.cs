/*
 * Runs the game state: money, health, score, the start, pause and death menus, waves, HUD text and
 * turret placement. Start spawns one turret of each type at fixed spots and freezes time behind
 * the start menu until beginGame sets the start flag. Update keeps refreshing the HUD and starts a
 * new wave when no enemy-tagged object remains. It also spawns at most one requested turret per
 * frame and watches Escape and health. UpConnect spends MONEY directly from this component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class spawnTurret : MonoBehaviour
{
    public GameObject Map;
    public GameObject Enemies;
    public GameObject Player;
    public GameObject AAPreset;
    public GameObject LaserPreset;
    public GameObject ArtilleryPreset;
    private GameObject Me;
    private tile mytile;
    private tile[,] mymap;
    /// <summary>
    /// Each flag requests one more turret of its type. Update spawns it and clears the flag,
    /// handling at most one per frame in the order AA, artillery, laser.
    /// </summary>
    public bool canSpawnAA = false;
    public bool canSpawnArtillery = false;
    public bool canSpawnLaser = false;
    public float MONEY;
    public float SCORE;
    public InputField NameInput;
    public Text MoneyText;
    public Text HealthText;
    public Text WaveText;
    public Text ScoreText;
    public Text PriceArtillery;
    public Text PriceAA;
    public Text PriceLaser;

    public GameObject PauseMenu;
    public GameObject DeathMenu;
    public GameObject StartMenu;
    public float difficultyOfWave;
    /// <summary>
    /// menuShowing tracks the pause toggle. deathShowing blocks Escape and keeps LooseGame from
    /// running again.
    /// </summary>
    private bool menuShowing = false;
    private bool deathShowing = false;
    private bool start = false;
    public float HEALTH = 100;
    public string NAME = "Anonymous Player";
    // Start is called before the first frame update
    void Start()
    {
        PauseMenu.SetActive(false);
        DeathMenu.SetActive(false);
        difficultyOfWave = 0;
        HEALTH = 100;
        MONEY = 1000;
        // Each turret type has its own fixed spawn spot, and Update reuses the same spots for
        // requested turrets.
        SpawnOnScreen(AAPreset, new Vector3(3, 30, 30));
        SpawnOnScreen(LaserPreset, new Vector3(5, 30, 30));
        SpawnOnScreen(ArtilleryPreset, new Vector3(1, 30, 30));

        startGame();

    }

    // Update is called once per frame
    void Update()
    {
        // Before beginGame, time is forced to zero every frame. Update still runs at timeScale 0,
        // so the HUD and Escape keep working.
        if (!start)
        {
            Time.timeScale = 0;
        }
        MoneyText.text = "$" + MONEY.ToString();
        HealthText.text = HEALTH.ToString();
        WaveText.text = difficultyOfWave.ToString();
        ScoreText.text = SCORE.ToString();

        //START ENEMIES
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        if (enemies.Length == 0)
        {
            difficultyOfWave++;
            // Wave size grows by 10 each wave: wave 1 asks for 30 and wave 2 asks for 40. Only
            // objects tagged enemy are counted.
            Enemies.GetComponent<spawnEnemies>().spawnWave(10 * difficultyOfWave + 20);
        }


        //GET PREFAB THAT PLAYER CLICKED ON
        //button made for every turret every turret type can only be spawned once when it is clicked

        if (canSpawnAA)
        {
            SpawnOnScreen(AAPreset, new Vector3(3, 30, 30));
            canSpawnAA = false;
        }
        else if(canSpawnArtillery)
        {
            SpawnOnScreen(ArtilleryPreset, new Vector3(1, 30, 30));
            canSpawnArtillery = false;
        }
        else if(canSpawnLaser)
        {
            SpawnOnScreen(LaserPreset, new Vector3(5, 30, 30));
            canSpawnLaser = false;
        }


        // After death Escape does nothing, so time stays stopped behind the death menu.
        if(Input.GetKeyDown(KeyCode.Escape) && !deathShowing)
        {
            if(menuShowing == false)
            {
                //PAUSE
                PauseGame();
                menuShowing = true;
            }
            else
            {
                //RESUME
                unPauseGame();
                menuShowing = false;
            }
        }

        // Because deathShowing is checked first, LooseGame runs once and the score is saved a
        // single time.
        if(HEALTH <= 0)
        {
            if(deathShowing == false)
            {
                LooseGame();
            }
        }
    }

    public void startGame()
    {
        Time.timeScale = 0;
        StartMenu.SetActive(true);
    }

    public void beginGame()
    {
        Time.timeScale = 1;
        start = true;
        StartMenu.SetActive(false);
        // An empty name field keeps the default name.
        if (NameInput.text != string.Empty)
        {
            NAME = NameInput.text;
        }
    }

    public void LooseGame()
    {
        Time.timeScale = 0;
        DeathMenu.SetActive(true);
        deathShowing = true;
        // SaveScores must be on this same object. The new score is stored before the list is read
        // back.
        gameObject.GetComponent<SaveScores>().AddScore(SCORE, NAME);
        gameObject.GetComponent<SaveScores>().GetScores();
        Debug.Log("YOU DIED");
    }
    public void RestartGame()
    {
        Scene scene = SceneManager.GetActiveScene();
        // Reloading the active scene resets all state, including the values set in Start.
        SceneManager.LoadScene(scene.name);
    }

    public void QuitGame()
    {
        Application.Quit();
        Debug.Log("EXITED GAME");
    }

    public void PauseGame()
    {
        Time.timeScale = 0;
        PauseMenu.SetActive(true);
    }

    public void unPauseGame()
    {
        Time.timeScale = 1;
        PauseMenu.SetActive(false);
    }

    public void SpawnOnScreen(GameObject Preset, Vector3 Position)
    {

        // The preset must carry a MouseDrag component, which is given this object as Player. Me
        // keeps only the newest spawn.
        Me = Instantiate(Preset, Position, Preset.transform.rotation);
        Me.GetComponent<MouseDrag>().Player = gameObject;
    }
}
