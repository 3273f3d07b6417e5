/*
 * Turns the turret toward its target by at most turningSpeed radians per second. It stores the
 * resulting forward vector in Direction, which the AA and laser turrets pass to their projectiles.
 */
using UnityEngine;

public class turretTracking : turretMain
{
    public Vector3 Direction;
    public float turningSpeed = 1; //radian/seconds
    public override void Aiming(GameObject Enemy)
    {
        Vector3 vectorToTarget = Enemy.transform.position - transform.position;
        float maxRadiansDelta = turningSpeed * Time.deltaTime;
        Direction = Vector3.RotateTowards(transform.forward, vectorToTarget, maxRadiansDelta, 0.0f);
        Debug.DrawRay(transform.position, Direction * 50, Color.red);
        transform.rotation = Quaternion.LookRotation(Direction);
    }
}
