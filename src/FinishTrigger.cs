/*
 * Runs the ending once both players are inside the finish trigger and the bomb has been planted.
 * Each arriving player's controller is disabled and its velocity zeroed. Then the camera is taken
 * from CameraFollow and moved to a fixed point, a clip plays, and the explosion object is
 * activated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishTrigger : MonoBehaviour
{
    public Vector3 target = new Vector3(2.5f, 22.7f, 36.3f);
    bool m_Finished;
    int m_FinishedPlayerCount;

    public AudioClip clip;

    public GameObject m_Explosion;

    void OnTriggerEnter(Collider c)
    {
        if (c.GetComponent<PlayerController>())
        {
            // The count rises on every player entry and never falls, because exits are not
            // handled.
            m_FinishedPlayerCount++;
            c.GetComponent<PlayerController>().enabled = false;
            c.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        if (m_FinishedPlayerCount == 2 && Bomb.m_Planted)
        {
            m_Finished = true;
            StartCoroutine(ProcessAnim());
            Camera.main.GetComponent<CameraFollow>().enabled = false;
        }
    }

    void Update()
    {
        // Pressing A runs the same camera sequence without checking the player count or the bomb.
        if(Input.GetKeyDown(KeyCode.A))
        {
            Camera.main.GetComponent<CameraFollow>().enabled = false;
            StartCoroutine(ProcessAnim());
        }
    }

    IEnumerator ProcessAnim()
    {
        while (Vector3.Distance(Camera.main.transform.position, target) > 0.5f)
        {
            // The camera moves 10 units per second, so from 20 units away it arrives in about 2
            // seconds; the loop ends within 0.5 units of target.
            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, target, Time.deltaTime * 10);
            yield return null;
        }

        AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
        yield return new WaitForSeconds(3.7f);
        m_Explosion.SetActive(true);
    }
} 
