/*
 * Clicking this turret selects it for the upgrade panel and moves the panel here.
 */
using UnityEngine;

public class UpgradeTurret1 : MonoBehaviour
{
    public UpConnect connector;
    private void OnMouseDown()
    {
        connector.TurretToUpgrade = this.gameObject;
        connector.MoveCanvasTo(transform.position);
    }
}
