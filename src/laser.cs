/*
 * Moves a laser shot in a straight line once Fire sets its direction, and damages a ground enemy
 * it touches. Hitting an enemy or a ground tile stops it, hides its child renderer and plays the
 * effect, and it is destroyed after the effect's duration. Leaving the box of -20 to 60 on x and
 * z, or 0 to 100 on y, destroys it at once.
 */
using UnityEngine;

public class laser : MonoBehaviour
{
    public Vector3 direction;

    public ParticleSystem laserPreset;

    public float speed = 60f;
    public int damadge = 50; 
    private bool exploding;

    public void Fire(Vector3 Direction)
    {
        direction = Direction;
    }

    void Update()
    {
        float step = speed * Time.deltaTime;

        transform.Translate(direction.normalized * step, Space.World);

        if (transform.position.y < 0 || transform.position.y > 100 || transform.position.x < -20 || transform.position.x > 60 || transform.position.z < -20 || transform.position.z > 60)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider C)
    {
        // The flag keeps further colliders from dealing damage while the effect plays.
        if (exploding)
        {
            return;
        }
        if (C.gameObject.tag == "enemy")
        {
            C.gameObject.GetComponent<enemy>().Health -= damadge;
            explode();
        }
        if (C.gameObject.tag == "groundTile")
        {
            explode();
        }
    }
    void explode()
    {
        speed = 0f;
        exploding = true;
        gameObject.transform.GetChild(0).GetComponent<Renderer>().enabled = false;
        laserPreset.Play();

        Destroy(laserPreset, laserPreset.duration);
        Destroy(gameObject, laserPreset.duration);

    }
}
