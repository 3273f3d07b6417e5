/*
 * Drives the in-world upgrade panel for whichever turret was selected last. UpgradeTurret1 stores
 * the turret in TurretToUpgrade and calls MoveCanvasTo, which places the canvas over it and fills
 * in its level and price. The upgrade and remove buttons then act on that same stored turret and
 * finish by moving the canvas out of view. Money is read from the spawnTurret component on this
 * same GameObject, so both components must sit on one object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpConnect : MonoBehaviour
{
    public Canvas InScreenCanvas;
    public GameObject TurretToUpgrade;
    public Text CostToUpgrade;
    public Text Level;
    public void MoveCanvasTo(Vector3 pos)
    {
        InScreenCanvas.transform.position = pos;
        // Turret type is told apart by the instance name Unity gives prefab copies. A turret with
        // any other name still moves the canvas but leaves both texts unchanged.
        if(TurretToUpgrade.name == "TurretAA(Clone)")
        {
            Level.text = TurretToUpgrade.GetComponent<turretAA>().level.ToString();
            CostToUpgrade.text = "$" + TurretToUpgrade.GetComponent<turretAA>().upgradeCost.ToString();
        }
        else if (TurretToUpgrade.name == "TurretLaser(Clone)")
        {
            Level.text = TurretToUpgrade.GetComponent<turretLaser>().level.ToString();
            CostToUpgrade.text = "$" + TurretToUpgrade.GetComponent<turretLaser>().upgradeCost.ToString();
        }
        else if (TurretToUpgrade.name == "TurretArtillery(Clone)")
        {
            Level.text = TurretToUpgrade.GetComponent<turretArtillery>().level.ToString();
            CostToUpgrade.text = "$" + TurretToUpgrade.GetComponent<turretArtillery>().upgradeCost.ToString();
        }
    }

    public void HideCanvas()
    {
        // Vector3.one * -10 + Vector3.up * 20 gives (-10, 10, -10), a fixed hiding spot. The texts
        // are refreshed there as on any other move.
        MoveCanvasTo(Vector3.one * -10 + Vector3.up * 20);
    }

    public void ClickedUpgradeButton()
    {
        if (TurretToUpgrade.name == "TurretAA(Clone)")
        {
            // The check uses <=, so exactly enough money is accepted: a cost of 100 with 100 MONEY
            // leaves 0. When money is short nothing changes, but the canvas still hides.
            if (TurretToUpgrade.GetComponent<turretAA>().upgradeCost <= gameObject.GetComponent<spawnTurret>().MONEY)
            {
                gameObject.GetComponent<spawnTurret>().MONEY -= TurretToUpgrade.GetComponent<turretAA>().upgradeCost;
                //change level of turret
                TurretToUpgrade.GetComponent<turretAA>().level += 1;
                // Each upgrade doubles the next price, so the AA turret costs 100, then 200, then
                // 400. The new level feeds the turret's range and fire-rate formulas on its next
                // Update.
                TurretToUpgrade.GetComponent<turretAA>().upgradeCost *= 2;
            }
        }
        else if (TurretToUpgrade.name == "TurretLaser(Clone)")
        {
            if (TurretToUpgrade.GetComponent<turretLaser>().upgradeCost <= gameObject.GetComponent<spawnTurret>().MONEY)
            {
                //change level of turret
                TurretToUpgrade.GetComponent<turretLaser>().level += 1;
                // The price is read before it doubles, so the charge matches the price the panel
                // showed.
                gameObject.GetComponent<spawnTurret>().MONEY -= TurretToUpgrade.GetComponent<turretLaser>().upgradeCost;
                TurretToUpgrade.GetComponent<turretLaser>().upgradeCost *= 2;
            }
        }
        else if (TurretToUpgrade.name == "TurretArtillery(Clone)")
        {
            if (TurretToUpgrade.GetComponent<turretArtillery>().upgradeCost <= gameObject.GetComponent<spawnTurret>().MONEY)
            {
                //change level of turret
                TurretToUpgrade.GetComponent<turretArtillery>().level += 1;
                gameObject.GetComponent<spawnTurret>().MONEY -= TurretToUpgrade.GetComponent<turretArtillery>().upgradeCost;
                TurretToUpgrade.GetComponent<turretArtillery>().upgradeCost *= 2;
            }
        }
        HideCanvas();
    }

    public void ClickedRemoveButton()
    {
        // The turret is removed with no refund. Destroy takes effect at the end of the frame.
        Destroy(TurretToUpgrade);
        HideCanvas();
    }
}
