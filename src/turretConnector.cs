/*
 * Picks the turret script that matches this object's clone name and stores it as a plain
 * Component; any other name leaves it unset.
 */
using UnityEngine;

public class turretConnector : MonoBehaviour
{
    public Component turretScript;
    // Start is called before the first frame update
    void Start()
    {
        if(name == "TurretAA(Clone)")
        {
            turretScript = GetComponent<turretAA>();
        }
        if(name == "TurretLaser(Clone)")
        {
            turretScript = GetComponent<turretLaser>();
        }
        if(name == "TurretArtillery(Clone)")
        {
            turretScript = GetComponent<turretArtillery>();
        }
    }
}
