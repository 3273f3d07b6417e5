/*
 * Moves an anti-air projectile in a straight line each frame once Fire sets its direction. It
 * damages a flying enemy it touches, unless it is already exploding. Leaving the play box or
 * hitting a flying enemy plays the particle effect and hides the four child renderers, and the
 * object is destroyed after the effect's duration. Touching a ground tile destroys it at once.
 */
using UnityEngine;

public class AAbullet : MonoBehaviour
{
    public Vector3 direction;

    public ParticleSystem bulletPreset;

    public float speed = 40f;
    public float damadge = 30;
    private bool exploding;

    public void Fire(Vector3 Direction)
    {
        direction = Direction;
    }

    void Update()
    {
        float step = speed * Time.deltaTime;

        // Normalizing means speed alone sets the distance per frame, whatever the length of the
        // vector given to Fire: at speed 40 and 0.02 s a frame, the bullet moves 0.8 units.
        transform.Translate(direction.normalized * step, Space.World);

        if (transform.position.y < 0 || transform.position.y > 100 || transform.position.x < -20 || transform.position.x > 60 || transform.position.z < -20 || transform.position.z > 60)
        {
            explode();
        }
    }

    void OnTriggerEnter(Collider C)
    {
        // The flag stops the bullet from dealing damage again during the explosion delay.
        if (C.gameObject.tag == "enemyFlying" && !exploding) 
		{
			
            Debug.Log("BULLET HIT FLYING ENEMY");
            C.gameObject.GetComponent<enemyFlying>().Health -= damadge;
            explode();
        }
        if (C.gameObject.tag == "groundTile")
        {
            Debug.Log("BULLET HIT GROUND");
            Destroy(gameObject);
        }
    }
	
	void explode()
	{
		exploding = true;
		gameObject.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().enabled = false;
		gameObject.transform.GetChild(0).GetChild(1).GetComponent<Renderer>().enabled = false;
		gameObject.transform.GetChild(1).GetChild(0).GetComponent<Renderer>().enabled = false;
		gameObject.transform.GetChild(1).GetChild(1).GetComponent<Renderer>().enabled = false;

        bulletPreset.Play();

        Destroy(bulletPreset, bulletPreset.duration);
        Destroy(gameObject, bulletPreset.duration); 
	}
}
