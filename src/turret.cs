/*
 * A standalone turret that finds the nearest enemy-tagged object in range each frame and turns
 * toward it, tilting its barrel to a fixed 45-degree elevation. Targeting is a linear scan over
 * all tagged objects, and turning is capped at one radian per second. The class also holds a
 * flat-ground launch-angle formula and an editor gizmo that shows the range.
 */
using UnityEngine;

public class turret : MonoBehaviour
{
    public GameObject Enemy;
    public float range = 10;
    public float shotdamadge = 1;
    // Start is called before the first frame update
    void Start()
    {
        InvokeRepeating("GetEnemy", 0.0f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        Enemy = GetEnemy();
        if (Enemy != null)
        {
            projectileAiming(Enemy);
        }
    }

    /// <summary>
    /// Turns at most 1 radian per second toward the target, scaled by frame time, so a 90-degree
    /// turn takes about 1.57 s.
    /// </summary>
    void laserAiming(GameObject Enemy)
    {
        Vector3 vectorToTarget = Enemy.transform.position - transform.position;
        float maxRadiansDelta = 1 * Time.deltaTime;
        Vector3 RotatingVector = Vector3.RotateTowards(transform.forward, vectorToTarget, maxRadiansDelta, 0.0f);
        Debug.DrawRay(transform.position, RotatingVector * 50, Color.red);
        transform.rotation = Quaternion.LookRotation(RotatingVector);

    }

    void projectileAiming(GameObject Enemy)
    {
        Vector3 vectorToTarget = Enemy.transform.position - transform.position;
        float combinedDistance = Enemy.transform.position.x - transform.position.x + Enemy.transform.position.z - transform.position.z;
        float maxRadiansDelta = 1 * Time.deltaTime;
        Vector3 RotatingVector = Vector3.RotateTowards(transform.forward, vectorToTarget, maxRadiansDelta, 0.0f);
        Debug.DrawRay(transform.position, RotatingVector * 50, Color.red);


        // Only the horizontal part of the capped turn is kept; the height is replaced below.
        Vector3 horizontalVectorZ = Vector3.forward * RotatingVector.z;
        Vector3 horizontalVectorX = Vector3.right * RotatingVector.x;

        float hypotonousLength = Mathf.Sqrt(RotatingVector.z * RotatingVector.z + RotatingVector.x * RotatingVector.x);
        // tan(pi/4) is 1, so the vertical part equals the horizontal length and the barrel points
        // 45 degrees up.
        Vector3 verticalVector = Vector3.up * hypotonousLength * Mathf.Tan(Mathf.PI/4);

        transform.rotation = Quaternion.LookRotation(horizontalVectorZ + horizontalVectorX + verticalVector);

    }

    GameObject GetEnemy()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");

        // Enemies 10000 or more away are never picked, and on equal distance the first one found
        // wins.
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

        // Only the nearest enemy is tested against range, so null means no enemy is in range at
        // all.
        if (minimalDistance <= range && closestEnemy != null)
        {
            return closestEnemy;
        }
        else
        {
            return null;
        }


        
    }

    /// <summary>
    /// Returns the launch angle in degrees from range = P^2 sin(2a)/g. With k = Dg/(2P^2), sin^2 a
    /// = 1/2 ± sqrt(1-4k^2)/2, and the larger, high-arc angle is kept. At the maximum distance
    /// P^2/g both roots give 45 degrees; beyond that distance the result is 0.
    /// </summary>
    float GetShotAngle(float Distance, float Power)
    {
        float gravity = 9.81f;
        if (Distance <= Power * Power / gravity)
        {
            float toRoot;
            float nonroot;
            float preciseRoot = Mathf.Pow((Distance * gravity / (2 * (Power * Power))), 2);
            float root = Mathf.Sqrt(1 - 4 * preciseRoot) / 2;
            toRoot = 0.5f + root;
            nonroot = 0.5f - root;
            float rootedAngle = Mathf.Asin(Mathf.Sqrt(toRoot));
            float nonrootedAngle = Mathf.Asin(Mathf.Sqrt(nonroot));
            if (rootedAngle >= nonrootedAngle)
            {
                return rootedAngle * Mathf.Rad2Deg;
            }
            else
            {
                return nonrootedAngle * Mathf.Rad2Deg;
            }
        }
        return 0;
    }

    void OnDrawGizmosSelected()
    {
        // Display the range when selected
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
