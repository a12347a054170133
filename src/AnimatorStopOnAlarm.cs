/*
 * Freezes the assigned Animator at speed 0 while the global alarm is active or the tracked player
 * is DEAD, and restores normal speed otherwise.
 */
using UnityEngine;

public class AnimatorStopOnAlarm : MonoBehaviour
{
    public Animator m_Animator;

    void Update()
    {
        if(GlobalAlarm.isAlarmActive || GlobalAlarm.playerTarget.GetComponent<PlayerController>().playerState == PlayerController.State.DEAD)
        {
            m_Animator.speed = 0;
        }
        else
        {
            m_Animator.speed = 1;
        }
    }
}
