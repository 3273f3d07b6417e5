/*
 * A short-range, fast-firing turret that tracks the nearest enemy-tagged object and spawns laser
 * projectiles along its current tracking direction. Level 1 gives range 10 and 5 shots per second,
 * a 0.2 s reload. Level 2 gives range 12 and 7 shots per second.
 */
using UnityEngine;

public class turretLaser : turretTracking
{
    public GameObject BulletModel;
    public Transform fireFrom;
    public float fireRate = 1f; //1 bullets per second
    private float shotDelay = 1;

    // Start is called before the first frame update
    void Start()
    {
        cost = 300;
        upgradeCost = 70;
        originalRange = 8;
        rangeAddPerLvl = 2;
        originalFireRate = 3;
        fireRateAddPerLvl = 2;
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
        laser bullet = bulletGO.GetComponent<laser>();

        if (bullet != null)
        {
            // Direction is this frame's heading after the turning-speed cap, so shots can leave
            // before the barrel fully faces the target.
            bullet.Fire(Direction);
        }
    }
}
