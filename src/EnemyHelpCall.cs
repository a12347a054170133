/*
 * Plays one random alert clip at the main camera's position the first time this light's rays see
 * the player; isHelpCalled then blocks any further alert.
 */
using System;
using UnityEngine;

public class EnemyHelpCall : LightDetect
{
    public AudioClip[] alertAudios;

    private bool isHelpCalled;

    void Update()
    {
        if (CheckIfPlayerIsVisible() && !isHelpCalled)
        {
            AudioSource.PlayClipAtPoint(alertAudios[UnityEngine.Random.Range(0,alertAudios.Length)], Camera.main.transform.position, 2f);
            isHelpCalled = true;
        }
    }
}
