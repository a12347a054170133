/*
 * Turns a searchlight each frame toward its patrolTarget or toward the player. A local alarm stays
 * on for 5 seconds after this light's own rays last saw the player. While the global alarm is on,
 * the light follows the player only inside the x/z box spanned by minTarget and maxTarget. Each
 * turn uses RotateTowards from the current forward at rotationSpeed radians per second.
 */
using UnityEngine;

public class LightRotation : LightDetect
{
    public Transform patrolTarget;

    public Transform minTarget;
    public Transform maxTarget;

    private Vector3 rotateTowards;
    private float rotationSpeed = 1;

    private bool isPlayerVisible;
    private bool isPlayerInRange;
    private bool isLocalAlarmActive;

    private float localAlarmResetTime = 5;
    private float localAlarmResetTimeLeft;

    void Update()
    {
        isPlayerVisible = CheckIfPlayerIsVisible();

        if(isPlayerVisible)
        {
            isLocalAlarmActive = true;
            localAlarmResetTimeLeft = localAlarmResetTime;
        }
        else
        {
            if(isLocalAlarmActive)
            {
                localAlarmResetTimeLeft -= Time.deltaTime;
                if(localAlarmResetTimeLeft <= 0)
                {
                    isLocalAlarmActive = false;
                }
            }     
        }            

        if (GlobalAlarm.isAlarmActive)
        {
            Vector3 targetVector = GetCurrentTargetVector(GlobalAlarm.playerTarget);

            // GetCurrentTargetVector sets isPlayerInRange, so it must run before this test.
            if (isPlayerInRange)
            {
                rotateTowards = Vector3.RotateTowards(transform.forward, targetVector - transform.position, Time.deltaTime * rotationSpeed, 0);
            }
            else if(!isLocalAlarmActive)
            {
                rotateTowards = Vector3.RotateTowards(transform.forward, patrolTarget.position - transform.position, Time.deltaTime * rotationSpeed, 0);
            }
        }
        else
        {
            rotateTowards = Vector3.RotateTowards(transform.forward, patrolTarget.position - transform.position, Time.deltaTime * rotationSpeed, 0);
        }

        // If the global alarm is on, the player is out of range and the local alarm is still on,
        // no branch sets rotateTowards. The light then keeps last frame's direction until the
        // local alarm expires.
        transform.rotation = Quaternion.LookRotation(rotateTowards);
    }

    private Vector3 GetCurrentTargetVector(Transform playerTarget)
    {
        float targetX = playerTarget.position.x;
        float targetZ = playerTarget.position.z;

        isPlayerInRange = true;

        // Each axis is clamped on its own: with the player at x = 12 and maxTarget at x = 10,
        // targetX becomes 10, and the player counts as out of range even if z is inside.
        if (playerTarget.position.x < minTarget.position.x)
        {
            targetX = minTarget.position.x;
            isPlayerInRange = false;
        }
        if (playerTarget.position.z < minTarget.position.z)
        {
            targetZ = minTarget.position.z;
            isPlayerInRange = false;
        }


        if (playerTarget.position.x > maxTarget.position.x)
        {
            targetX = maxTarget.position.x;
            isPlayerInRange = false;
        }
        if (playerTarget.position.z > maxTarget.position.z)
        {
            targetZ = maxTarget.position.z;
            isPlayerInRange = false;
        }

        // The player's own height is kept; only x and z are clamped.
        return new Vector3(targetX, playerTarget.position.y, targetZ);
    }
}
