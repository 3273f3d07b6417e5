using UnityEngine;

/// <summary>
/// Builds the tile map under TileMap: mapX by mapZ tiles of random height from 0 to 30.
/// </summary>
public class spawnmap : MonoBehaviour
{
    public GameObject tilepreset;

    public tile[,] MAP;

    // enemy and spawnEnemies size their grids 40 by 40.
    public int mapX = 40;

    public int mapZ = 40;

    // Awake runs before any Start, so MAP is there when the other scripts read it.
    void Awake()
    {
        MAP = new tile[mapX, mapZ];
        for (int x = 0; x < mapX; x++)
        {
            for (int z = 0; z < mapZ; z++)
            {
                // Heights are not whole numbers, so equal path costs stay rare in enemy.FindPath.
                MAP[x, z] = new tile(Random.Range(0f, 30f), new Vector3(x, 0, z), tilepreset, gameObject, true);
            }
        }
    }
}
