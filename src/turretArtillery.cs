/*
 * An artillery turret that yaws toward the nearest enemy-tagged object in range, pitches its
 * barrel to a computed ballistic angle and launches shells from fireFrom. Its stats are set in
 * Start and recomputed from level on every unfrozen frame. Aiming turns the horizontal heading at
 * turningSpeed and replaces the elevation with the high-arc solution of the projectile equation.
 */
using UnityEngine;

public class turretArtillery : turretMain
{
    public GameObject BulletModel;
    public Transform fireFrom;
    public Vector3 direction;
    public float turningSpeed = 1; //radian/seconds
    public float fireRate = 1f; //1 bullets per second
    private float shotDelay = 1;
    // Start is called before the first frame update
    void Start()
    {
        // Level 1 gives range 15, 1.1 shots per second and 1.2 rad/s turning.
        cost = 700;
        upgradeCost = 120;
        originalRange = 12;
        rangeAddPerLvl = 3;
        originalFireRate = 0.8f;
        fireRateAddPerLvl = 0.3f;
        level = 1;
        InvokeRepeating("GetEnemy", 0.0f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!frozen)
        {
            range = originalRange + level * rangeAddPerLvl;
            fireRate = originalFireRate + level * fireRateAddPerLvl;
            turningSpeed = 1 + level * 0.2f;
            Enemy = GetEnemy();
            if (Enemy != null)
            {
                Aiming(Enemy);
                if (shotDelay <= 0)
                {
                    Shoot();
                    shotDelay = 1 / fireRate;
                }
                shotDelay -= Time.deltaTime;
            }
        }

    }

    void Shoot()
    {
        // Instantiate bullet at Muzzleposition
        GameObject bulletGO = Instantiate(BulletModel, fireFrom.position, fireFrom.rotation);

        shell bullet = bulletGO.GetComponent<shell>();

        if (bullet != null)
        {
            // The shell derives its own launch velocity from its spawn rotation, which is copied
            // from fireFrom.
            bullet.Fire(direction);
        }

    }

    public override void Aiming(GameObject Enemy)
    {
        Vector3 vectorToTarget = Enemy.transform.position - transform.position;
        float dy = Enemy.transform.position.y - transform.position.y;

        // This is the horizontal distance in the x-z plane; dy is the height difference.
        float dx = Mathf.Sqrt((Mathf.Pow((Enemy.transform.position.x - transform.position.x),2) + Mathf.Pow((Enemy.transform.position.z - transform.position.z),2)));

        float maxRadiansDelta = turningSpeed * Time.deltaTime;
        direction = Vector3.RotateTowards(transform.forward, vectorToTarget, maxRadiansDelta, 0.0f);
        Debug.DrawRay(transform.position, direction * 50, Color.blue);


        Vector3 horizontalVectorZ = Vector3.forward * direction.z;
        Vector3 horizontalVectorX = Vector3.right * direction.x;

        float hypotonousLength = Mathf.Sqrt(direction.z * direction.z + direction.x * direction.x);
        // Half a unit is taken off the distance before solving. The angle comes back in radians,
        // and its tangent times the horizontal length gives the vertical part.
        Vector3 verticalVector = Vector3.up * hypotonousLength * Mathf.Tan(GetShotAngle((dx-0.5f), dy, 15));

        transform.rotation = Quaternion.LookRotation(horizontalVectorZ + horizontalVectorX + verticalVector);

    }

    /// <summary>
    /// Solves dy = dx*t + A(1 + t^2) for t = tan(angle), where A = g dx^2/(2P^2) with g negative;
    /// this is the quadratic A t^2 + dx t + (A - dy) = 0. Example: dx 10, dy 0 and power 15 give A
    /// ≈ -2.18, D ≈ 81 and tangents 4.36 and 0.23. The steep angle, about 77 degrees or 1.35 rad,
    /// is returned.
    /// </summary>
    public float GetShotAngle(float dx, float dy, float Power)
    {
        float gravity = -9.81f;

        float A = 0.5f * gravity * dx * dx / (Power * Power);

        float D = Mathf.Pow(dx, 2) - 4 * A * A + 4 * A * dy;
        if (D > 0)
        {
            float tanT1 = (-dx + Mathf.Sqrt(D)) / (2 * A);
            float tanT2 = (-dx - Mathf.Sqrt(D)) / (2 * A);
            float T2 = Mathf.Atan(tanT2);
            float T1 = Mathf.Atan(tanT1);

            return T2;
        }
        else
        {
            // With no real solution the target is out of reach, and a 45-degree elevation is used.
            return (Mathf.PI/4);
        }
    }
}
