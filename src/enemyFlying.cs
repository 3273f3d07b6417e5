/*
 * Flies an air enemy from a random spot at x = -15 and height 17 along its own backward axis. At
 * zero health it pays money and 3 score, and past x = 45 it costs the player 10 health.
 */
using UnityEngine;

using System; 

public class enemyFlying : MonoBehaviour
{
	
	GameObject Me;
	
	public GameObject player;
	
	
	public float Health = 300;
	
	public float Speed = 1;
	
	public float OrginalHealth = 300;

    void Start()
    {
		Health = OrginalHealth;
		transform.position = Vector3.left*15 + Vector3.up*(17) + Vector3.forward*UnityEngine.Random.Range(3f,37f);
        
    }


     void Update()
    {
		transform.position = transform.TransformPoint(Vector3.back*Speed*Time.deltaTime);
        if (Health <= 0)
        {
            Debug.Log("Flying enemy died");
			player.GetComponent<spawnTurret>().MONEY += Mathf.Floor(OrginalHealth / 10);
			player.GetComponent<spawnTurret>().SCORE +=3;
			Destroy(gameObject, 0f);
        }

        if (transform.position.x >= 45)
        {
			Destroy(gameObject, 0f);
			player.GetComponent<spawnTurret>().HEALTH -=10;
        }
    }





}
