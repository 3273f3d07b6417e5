/*
 * An anti-air turret that tracks the nearest object tagged enemyFlying within range and fires AA
 * bullets along its tracked direction. Start sets its price, upgrade price and per-level growth.
 * Each unfrozen Update recomputes range, fire rate and turning speed from level, so an upgrade
 * takes effect on the next frame. Contact with an enemy-tagged collider destroys the turret.
 */
using UnityEngine;

public class turretAA : turretTracking
{
    public GameObject BulletModel;
    public Transform fireFrom;
    public float fireRate = 1f; //1 bullets per second
    /// <summary>
    /// The first shot comes one second after a target is acquired.
    /// </summary>
    private float shotDelay = 1;
    // Start is called before the first frame update
    void Start()
    {
        cost = 500;
        upgradeCost = 100;
        originalRange = 15;
        rangeAddPerLvl = 2;
        originalFireRate = 1;
        fireRateAddPerLvl = 0.5f;
        level = 1;
        InvokeRepeating("GetEnemy", 0.0f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!frozen)
        {
            // Level 1 gives range 17, 1.5 shots per second and 1.2 rad/s turning; level 2 gives
            // 19, 2 and 1.4.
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
                    // The reload time is 1/fireRate, so 0.67 s at 1.5 shots per second. The
                    // countdown runs only while a target is held.
                    shotDelay = 1 / fireRate;
                }
                shotDelay -= Time.deltaTime;
            }
        }

    }
    void OnTriggerEnter(Collider C)
    {
        Debug.Log("Collision with Turret");
        if (C.gameObject.tag == "enemy")
        {
            Debug.Log("Turret Destroyed by Enemy");
            Destroy(gameObject);
        }

    }

    void Shoot()
    {
        // Instantiate bullet at Muzzleposition
        GameObject bulletGO = Instantiate(BulletModel, fireFrom.position, fireFrom.rotation);

        AAbullet bullet = bulletGO.GetComponent<AAbullet>();

        if (bullet != null)
        {
            bullet.Fire(Direction);
        }

    }

    /// <summary>
    /// Uses the same nearest-within-range search as turretMain but over enemyFlying, so ground
    /// enemies are ignored.
    /// </summary>
    public override GameObject GetEnemy()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemyFlying");

        float minimalDistance = 10000;
        GameObject closestEnemy = null;
        foreach (GameObject enemy in enemies)
        {
            float distance = Vector3.Distance(enemy.transform.position, transform.position);

            if (distance < minimalDistance)
            {
                minimalDistance = distance;
                closestEnemy = enemy;
            }

        }

        if (minimalDistance <= range && closestEnemy != null)
        {
            return closestEnemy;
        }
        else
        {
            return null;
        }


    }
}
