/*
 * Flies an artillery shell along a gravity arc and deals area damage when it meets an enemy or a
 * ground tile. Start fixes the launch velocity from the spawn rotation. Update then places the
 * shell in closed form from the elapsed time instead of stepping it each frame. A trigger hit sets
 * exploding, which stops movement, hides the model and damages each enemy-tagged object in range.
 * The particle effect then plays before the object is removed.
 */
using UnityEngine;

public class shell : MonoBehaviour
{
    public Vector3 direction;
    public ParticleSystem explosionPreset;
    private Vector3 startingVelocity;
    private Vector3 startingPos;
    private float startingTime;
    private float power = 20;
    private Vector3 gravityAccel = Vector3.down * 9.81f;
    private bool exploding;
    public float range = 10;
    public float maxDamadge = 100;
    public void Fire(Vector3 Direction)
    {
        direction = Direction;
    }

    // Start is called before the first frame update
    void Start()
    {
        startingTime = Time.time;
        startingPos = transform.position;

        // These are yaw and elevation taken from the spawn rotation. Unity's x angle grows when
        // pitching down, so an x of 315 gives phi = 45 degrees upward.
        float theta = transform.rotation.eulerAngles.y * Mathf.Deg2Rad;
        float phi = (360 - transform.rotation.eulerAngles.x) * Mathf.Deg2Rad;

        // Converts the angles to a velocity of speed 20. At phi 45 and theta 0 the velocity is
        // about (0, 14.14, 14.14).
        startingVelocity = (Vector3.right * power * Mathf.Cos(phi) * Mathf.Sin(theta) +
            Vector3.up * power * Mathf.Sin(phi) +
            Vector3.forward * power * Mathf.Cos(phi) * Mathf.Cos(theta));
    }

    // Update is called once per frame
    void Update()
    {
        // Once exploded the shell stays where it burst until the effect has played.
        if (exploding)
        {
            return;
        }
        float deltaTime = Time.time - startingTime;

        // Uses s = v0 t + g t^2 / 2 from the launch point, so the frame rate does not change the
        // path.
        Vector3 displacementVector = startingVelocity * deltaTime + 0.5f * gravityAccel * deltaTime * deltaTime;
        // The instantaneous velocity, used to point the shell along its arc.
        Vector3 lookAtVector = startingVelocity + gravityAccel * deltaTime;

        transform.position = displacementVector + startingPos;
        transform.rotation = Quaternion.LookRotation(lookAtVector);

        // Shells that leave the box y 0 to 100, x -50 to 60, z -20 to 60 are removed without
        // exploding.
        if (transform.position.y < 0 || transform.position.y > 100 || transform.position.x < -50 || transform.position.x > 60 || transform.position.z < -20 || transform.position.z > 60)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider C)
    {
        // The flag makes any second trigger contact during the effect do nothing.
        if (!exploding)
        {
            if (C.gameObject.tag == "enemy" || C.gameObject.tag == "groundTile")
            {
                Debug.Log("SHELL HIT");
                exploding = true;
                explode();
            }
        }
    }

    void explode()
    {
        // Expects at least two children with renderers. Hiding them leaves only the particle
        // effect visible.
        gameObject.transform.GetChild(0).GetComponent<Renderer>().enabled = false;
        gameObject.transform.GetChild(1).GetComponent<Renderer>().enabled = false;
        DamadgeExplode(range, maxDamadge);
        explosionPreset.Play();
        Destroy(explosionPreset, explosionPreset.main.duration);
        Destroy(gameObject, explosionPreset.main.duration);
    }

    void DamadgeExplode(float Range, float MaxDamadge)
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        foreach(GameObject enemy in enemies)
        {
            float distance = Vector3.Distance(enemy.transform.position, gameObject.transform.position);
            if (distance <= Range)
            {
                // Damage falls off with the square of distance, from full at the centre to zero at
                // the edge. With range 10 and max 100, an enemy 5 away loses 75 health.
                float damadge = MaxDamadge - ((MaxDamadge*distance*distance) / (Range * Range));
                enemy.GetComponent<enemy>().Health -= damadge;
            }
        }
    }

}
