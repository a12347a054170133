/*
 * Holds the alarm state in static fields that enemies, lights and animators read, and each frame
 * polls every LightDetect in the scene for a sight of the player. A sighting sets the alarm and
 * restarts a 10 second countdown; the alarm clears only once the player stays unseen that long.
 */
using UnityEngine;

public class GlobalAlarm : MonoBehaviour
{
    public static bool isAlarmActive;
    public static bool isPlayerVisible;

    public static Transform playerTarget;
    public static float alarmResetTimeLeft;

    public static float alarmResetTime = 10;

    public LightDetect[] lights;

    AudioSource audioSrc;

    void Start()
    {
        lights = FindObjectsOfType<LightDetect>();
        // The player target is found by the object name "Player1", and every LightDetect raycast
        // compares its hit against this transform.
        playerTarget = GameObject.Find("Player1").transform;
        audioSrc = GetComponent<AudioSource>();
    }

    void Update()
    {
        isPlayerVisible = false;

        for(int i = 0; i<lights.Length; i++)
        {
            if(lights[i].CheckIfPlayerIsVisible())
            {
                isAlarmActive = isPlayerVisible = true;
                break;
            }
        }

        if (isPlayerVisible)
        {
            alarmResetTimeLeft = alarmResetTime;
        }
        else
        {
            if(isAlarmActive)
            {
                alarmResetTimeLeft -= Time.deltaTime;
                if(alarmResetTimeLeft <= 0)
                {
                    isAlarmActive = false;
                }
            }
        }

        // The AudioSource is started again whenever the alarm is on and the source has stopped.
        if(isAlarmActive && !audioSrc.isPlaying)
        {
            audioSrc.Play();
        }
    }
}
