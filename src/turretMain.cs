/*
 * Holds the turret state shared by the three turret types: price, level and per-level growth,
 * current range and target, and a frozen flag the subclasses check before doing any work. Aiming
 * does nothing here. GetEnemy returns the nearest enemy-tagged object if it lies within range, and
 * null otherwise.
 */
using UnityEngine;

public class turretMain : MonoBehaviour
{
    public float originalRange;
    public float rangeAddPerLvl;
    public float level;
    public float originalFireRate;
    public float fireRateAddPerLvl;
    public float cost;
    public float upgradeCost;
    public GameObject Enemy;
    public GameObject Map;
    public float range = 10;
    /// <summary>
    /// Starts true, so a new turret stays idle until frozen is cleared.
    /// </summary>
    public bool frozen = true;
    public float shotdamadge = 100;
    public virtual void Aiming(GameObject Enemy)
    {
        //rotate to the enemy

    }
    public virtual GameObject GetEnemy()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");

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

        // Only the nearest enemy is compared with range, so null means nothing is in range.
        if (minimalDistance <= range && closestEnemy != null)
        {
            return closestEnemy;
        }
        else
        {
            return null;
        }



    }
    public void OnDrawGizmosSelected()
    {
        // Display the range when selected
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, range);
    }


}
