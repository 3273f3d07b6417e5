/*
 * Turns a wave difficulty number into ground and flying enemies. Start caches the tile grid and
 * builds one height map, which every ground enemy shares for its path search. spawnWave awards
 * score and money, then starts one coroutine per enemy. Each coroutine places the enemy, wires in
 * the map, player and height map, and sets health and speed scaled by the level.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class spawnEnemies : MonoBehaviour {

	public GameObject EnemyPreset;
	
	public GameObject EnemyFlyingPreset;

	
	public GameObject Map;
	
	
	public GameObject Player;

	
	
	tile[,] mymap;
	
	int mapx;
	
	int mapz;
	
	tile mytile;
	
	GameObject Me;
	
	float[,] HeightMap;

    // Start is called before the first frame update
    void Start()
    {
		mymap = Map.GetComponent<spawnmap>().MAP;
		mapz = Map.GetComponent<spawnmap>().mapZ;
		mapx = Map.GetComponent<spawnmap>().mapX;
		HeightMap = GenerateHeightMap();
    }
	
	
	
	public void spawnWave(float difficulty)
	{
		// Each full 40 of difficulty adds a level. For difficulty 95 that means 2 rounds of 40
		// ground and 3 flying enemies at level 2, plus a remainder of 15, split into floor(13.5) =
		// 13 ground and floor(1.5) = 1 flying.
		float additionalWaves = Mathf.Floor(difficulty/40);
		float NormalEnemies = difficulty%40;
		Player.GetComponent<spawnTurret>().SCORE += 100 * Player.GetComponent<spawnTurret>().difficultyOfWave;
		Player.GetComponent<spawnTurret>().MONEY += 200 * Player.GetComponent<spawnTurret>().difficultyOfWave;
		if(additionalWaves > 0)
		{
			for (int i = 0; i < additionalWaves; i++) {
            for (int z = 0; z < 40; z++) {
                StartCoroutine(spawnNormal(0, z % mapz, additionalWaves));
            }
			for (int z = 0; z < 3; z++) {
                StartCoroutine(spawnFlying(0, z % mapz, additionalWaves));
            }
			}
		}
		for (int z = 0; z < Mathf.Floor(NormalEnemies*.9f); z++) {
                StartCoroutine(spawnNormal(0, z % mapz, additionalWaves));
            }
		for (int z = 0; z < Mathf.Floor(NormalEnemies*.1f); z++) {
                StartCoroutine(spawnFlying(0, z % mapz, additionalWaves));
            }
	}

	float[,] GenerateHeightMap(){
		float[,] HeightM = new float[40,40];
		for (int x =0; x < mapx; x++){
			for (int z =0; z < mapz; z++){
				// Stored one higher than the tile height, which enemy.move offsets when it halves
				// the value.
				HeightM[x,z] = mymap[x,z].height + 1;
			}
		}
		return HeightM;
		
	}
    // Update is called once per frame
    void Update()
    {
        
    }
	IEnumerator spawnNormal(int x, int z, float level)
	{
		// Health grows with level: 30 to 100 at level 0, and 90 to 300 at level 2.
		float health = Random.Range((30f* (level+1)), (100f* (level+1)));
		mytile = mymap[x,z];
		float ycoor = mytile.height/2 + 1;
		Vector3 pos = (Vector3.right)*x + (Vector3.up)*ycoor + (Vector3.forward)*z;
		Me = Instantiate(EnemyPreset, pos, EnemyPreset.transform.rotation);
		Me.GetComponent<enemy>().map = Map;
		Me.GetComponent<enemy>().TileHeightMap = HeightMap;
		Me.GetComponent<enemy>().player = Player;
		Me.GetComponent<enemy>().OrginalHealth = health;
		Me.GetComponent<enemy>().MovementSpeed = 1 + Random.Range(0.1f, 0.2f)*(level+1);
		yield return null;
	}
	
	IEnumerator spawnFlying(int x, int z, float level)
	{
		float health = Random.Range((100f* (level+1)), (200f* (level+1)));
		Me = Instantiate(EnemyFlyingPreset, new Vector3(-15, 17, 20), EnemyFlyingPreset.transform.rotation);
		Me.GetComponent<enemyFlying>().player = Player;
		Me.GetComponent<enemyFlying>().OrginalHealth = health;
		Me.GetComponent<enemyFlying>().Speed = 1 + Random.Range(0.1f, 0.2f)*(level+1);
		yield return null;
	}
}
