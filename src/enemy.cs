/*
 * Walks a ground enemy across the 40 by 40 tile grid toward column 39 in its starting row. Start
 * runs a lowest-cost-first search over the height map that the spawner hands in, then turns the
 * came_from links into a list of tiles. Update slides the enemy one tile at a time, interpolating
 * from where each step began. At zero health it pays money and score, and on reaching the far side
 * it costs the player 2 health.
 */
using UnityEngine;
using System.Collections.Generic;
using System; 

public class enemy : MonoBehaviour   
{
	
	public GameObject map;

	public GameObject player;

	public float[,] TileHeightMap;

	tile[,] mymap;

	int mapx;

	int mapz;
	
	public float OrginalHealth = 100;

	/// <summary>
	/// Start resets this from OrginalHealth, which the spawner assigns right after instantiating
	/// and so before Start runs.
	/// </summary>
	public float Health = 100;
	
	public float MovementSpeed = 3;
	
	GameObject Me;
	
	List<Vector2> PathToGoal;
	/// <summary>
	/// Index into PathToGoal of the next tile to step to. move advances it.
	/// </summary>
	int i;
	
	/// <summary>
	/// Fraction of the current step already covered, from 0 to 1.
	/// </summary>
	float percToMoveBy = 0;
	
	
	Vector3 moveBy;
	
	// The tile positon of the enemy when it was calculated to start moving to next tile.
	Vector3 positionBeforeMoving;


    void Start() 
	{
		Health = OrginalHealth;
		mymap = map.GetComponent<spawnmap>().MAP;
		mapz = map.GetComponent<spawnmap>().mapZ;
		mapx = map.GetComponent<spawnmap>().mapX;
		
		tile temp = mymap[(int)transform.position.x, (int)transform.position.z];
		
		Vector2 start = new Vector2(transform.position.x,transform.position.z);
		// The goal is the last column, 39, in the enemy's own row.
		Vector2 goal = new Vector2(39,transform.position.z);
		Vector2[,] came_from = new Vector2[40,40];
		float[,] cost_so_far = new float[40,40];
		
	
		FindPath(TileHeightMap,start,goal,came_from, cost_so_far);
		PathToGoal = ReconstructPath(came_from, start, goal);
		
		positionBeforeMoving = transform.position;
		moveBy =  move();
	}
	
	void Update(){
		if (Health <= 0) {
			player.GetComponent<spawnTurret>().MONEY += Mathf.Floor(OrginalHealth / 10);
			player.GetComponent<spawnTurret>().SCORE++;
			Destroy(gameObject, 0f);
		}
		if (transform.position.x < 38.5 && i != PathToGoal.Capacity-1) {

				// When a step is finished, the next one is measured from where the enemy now
				// stands.
				if(percToMoveBy >= 1)
					{
						moveBy = move();
						percToMoveBy = 0;
						positionBeforeMoving = transform.position;
					}
					// Dividing by the step length keeps MovementSpeed in units per second: a step
					// of length 2 at speed 1 takes 2 seconds.
					percToMoveBy += Time.deltaTime * MovementSpeed / moveBy.magnitude; 
					transform.position = positionBeforeMoving + (percToMoveBy * moveBy);

				
		} else {
			Destroy(gameObject);
			player.GetComponent<spawnTurret>().HEALTH -= 2;
			
		}
	}
	
	public Vector3 move(){ 
		
		
		
		// The target y is half the height-map value plus 0.5. For a tile of height 4 the map holds
		// 5, giving 5/2 + 0.5 = 3, which is the same y that spawnNormal gives as 4/2 + 1.
		Vector3 moveThisDirection = new Vector3 (PathToGoal[i].x - transform.position.x, (TileHeightMap[(int)PathToGoal[i].x, (int)PathToGoal[i].y])/2 + 0.5f - transform.position.y, PathToGoal[i].y - transform.position.z);
		i++;
		
		return moveThisDirection;
		
		
	}


	void PrintSortedList(System.Collections.SortedList L)
	{
		foreach (System.Collections.DictionaryEntry kvp in L)
		{
			Debug.Log($"key: {kvp.Key}, value: {kvp.Value}");
		}
	}
	
	void FindPath(float[,] TileHeightMap, Vector2 start, Vector2 goal, Vector2[,] came_from, float[,] cost_so_far)
    {
        SortedList<float, Vector2> frontier = new SortedList<float, Vector2>();
		frontier.Add(0, start);
        // Tiles not reached yet hold the largest cost, so any path to them is cheaper.
        for (int x = 0; x < 40; x++) for (int z = 0; z < 40; z++) cost_so_far[x, z] = float.MaxValue;
        // The start links to itself, and ReconstructPath stops its walk at the start.
        came_from[(int)start.x, (int)start.y] = start;
        cost_so_far[(int)start.x, (int)start.y] = 0;

        while (frontier.Capacity != 0)
        {
            Vector2 current = frontier.Values[0];
            frontier.RemoveAt(0);

            if (current == goal) 
			{
                break;
            }
			

            Vector2[] possible_directions = new [] {Vector2.left, Vector2.right, Vector2.up, Vector2.down}; //find all possible directions to go
            foreach (Vector2 direction in possible_directions) //iterate through all possible directions to go 
            {                
                Vector2 next = direction + current;
										   
                if (next.x >= 0 && next.x <= 39 && next.y >= 0 && next.y <= 39) //check if tile exist
                {
                    float distanceFromGoal = Mathf.Abs(goal.x - current.x) + Mathf.Abs(goal.y - current.y);
                    // A step costs only the absolute height difference, so level moves are free
                    // and the search favours the flattest route.
                    float height_penalty = Mathf.Abs(TileHeightMap[(int)current.x, (int)current.y] - TileHeightMap[(int)next.x, (int)next.y]);
                    float newCost = cost_so_far[(int)current.x, (int)current.y] + height_penalty;
					
                    if (newCost < cost_so_far[(int)next.x, (int)next.y])
                    {
                     
						cost_so_far[(int)next.x, (int)next.y] = newCost;
						
						// Adding an existing key would throw ArgumentException, so an equal cost
						// is nudged up by 0.0001 until its key is free.
						if (frontier.ContainsKey(newCost))
						{
							float key = newCost + 0.0001f;
							while (frontier.ContainsKey(key)) key += 0.0001f;
							frontier.Add(key, next);
						}
						else
						{
							frontier.Add(newCost, next);
						}
						
                        came_from[(int)next.x, (int)next.y] = current;				   
					}
               }
            }
        }
        
    }
			
	List<Vector2> ReconstructPath (Vector2[,] came_from, Vector2 start, Vector2 goal )
    {
        Vector2 current = goal;										  
		List<Vector2> Tilegoaltostart = new List<Vector2>();
        // Follows the parent links from the goal back to the start. The start itself is left out,
        // so after the reverse the first entry is the first tile to step to.
        while (current != start)
        {
			Tilegoaltostart.Add(current);
            current = came_from[(int)current.x, (int)current.y];
        }
		Tilegoaltostart.Reverse();
		return Tilegoaltostart;
    }

	/// <summary>
	/// Absolute height difference between two tiles, by sign flip.
	/// </summary>
	float workToMove(tile fromTile, tile toTile)
	{
		//find the height difference
		float difference = (toTile.height-fromTile.height);
		if(difference<0){
		return -difference;}
		return difference;
	}
	tile fetchTile(int x, int z)
	{
		return mymap[x, z];
	}
}
