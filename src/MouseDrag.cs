using UnityEngine;

/// <summary>
/// Drag-to-place for a new turret. The turret stays frozen while dragged and is paid for only on a
/// valid drop.
/// </summary>
public class MouseDrag : MonoBehaviour
{
    GameObject map;

    tile[,] mymap;

    bool placed;

    public GameObject Player;

    public float cost;


    void Start()
    {
        map = GameObject.Find("TileMap");
        mymap = map.GetComponent<spawnmap>().MAP;
        GetComponent<turretMain>().frozen = true;
        cost = GetComponent<turretMain>().cost;
    }

    void OnMouseDrag()
    {
        // The height of the tile under the turret sets the drag depth.
        tile temp = mymap[(int)this.transform.position.x, (int)this.transform.position.z];

        // The z value is the distance from the camera, so higher tiles bring the turret closer.
        // For example, height 6 gives 46.
        Vector3 screenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 50 - (temp.height / 2) - 1);

        Vector3 objectPos = Camera.main.ScreenToWorldPoint(screenPoint);





        // Outside 0..39 on x or z the turret keeps its last position.
        if (objectPos.x <= 39 && objectPos.z <= 39 && objectPos.x >= 0 && objectPos.z >= 0)
        {
            transform.position = objectPos;
        }
    }
    void OnMouseUp()
    {
        // Snaps to the nearest tile before checking.
        transform.position = new Vector3
        (
            Mathf.Round(this.transform.position.x),
            this.transform.position.y,
            Mathf.Round(this.transform.position.z)
        );
		
		// If turret is placed outside map or too high destroy turret

        if (transform.position.x < 0 || transform.position.x > 49 || transform.position.z > 40 || transform.position.z < 0 || transform.position.y > 15)
        {
            Destroy(gameObject);
        }
		// Check if player has enough money for the turret

        else if (Player.GetComponent<spawnTurret>().MONEY >= cost)
        {
			// Get the map at the turret position and check if another turret is already present at that position.

            tile temp = mymap[(int)this.transform.position.x, (int)this.transform.position.z];
            // One turret per tile. HasTurret is set below, once the turret is placed.
            if (temp.HasTurret == false)
            {
				// If turret is placed at valid place set the turrets position to it's height so it's placed on map it self and not on the ground.

                GetComponent<turretMain>().frozen = false;
                // Sits on the block top. For example, height 4 gives y 3.2.
                this.transform.position = new Vector3(this.transform.position.x, temp.height / 2 + 1.2f, this.transform.position.z);
                temp.HasTurret = true;
				// Remove the cost of the turret from the players money "account"
                Player.GetComponent<spawnTurret>().MONEY -= cost;
				// Add the upgrade component to the placed turret so it can be upgraded later.
                gameObject.AddComponent<UpgradeTurret1>();
                GetComponent<UpgradeTurret1>().connector = Player.GetComponent<UpConnect>();

            }
            else
            {
                Destroy(gameObject);
            }

        }
		// If player don't have enough money, destroy the placed turret.
        else
        {
            Destroy(gameObject);
        }
		
		// This runs whether or not the turret was kept, because Destroy takes effect at the end of
		// the frame. It re-enables spawning of that turret type.
		if (name == "TurretAA(Clone)")
		{
			Debug.Log("placed TurretAA");
			Player.GetComponent<spawnTurret>().canSpawnAA = true;
		}
		if (name == "TurretLaser(Clone)")
		{
			Debug.Log("placed TurretLaser");
			Player.GetComponent<spawnTurret>().canSpawnLaser = true;
		}
		if (name == "TurretArtillery(Clone)")
		{
			Debug.Log("placed TurretArtillery");
			Player.GetComponent<spawnTurret>().canSpawnArtillery = true;
		}
	   	// Removing this component ends dragging, so a placed turret cannot be moved again.
	   	Destroy(GetComponent<MouseDrag>());
    }
}
