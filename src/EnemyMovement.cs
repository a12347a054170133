/*
 * Extends Patrol with three modes that Update chooses each frame. While the global alarm is on,
 * the enemy runs at the player and shoots when close; while distracted, it stands still and faces
 * the distraction; otherwise the base patrol and rest cycle runs. Shooting is split in two: Shoot
 * re-checks range and aims, and the DelayedEmit coroutine kills the player 0.4 seconds later. The
 * shooting flag lets only one such coroutine run at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyMovement : Patrol
{
    public Animator m_Animator;
    AudioSource audioSrc;

    public AudioClip[] distractingAudios;
    public AudioClip shootingAudio;

    public Transform m_DistractTarget;
    public bool m_IsDistracted;

    bool shooting;

    float m_ChaseDistance = 3;
    float m_RunSpeed = 3f;

    private void Awake()
    {
        // The animator is looked up on a child named "Model" only if that child exists; otherwise
        // m_Animator keeps whatever the Inspector assigned.
        if (transform.Find("Model"))
        {
            m_Animator = transform.Find("Model").GetComponent<Animator>();
        }
        audioSrc = GetComponent<AudioSource>();
    }

    public void SetDistracted(Transform target)
    {
        m_DistractTarget = target;
        // A call made while already distracted only swaps the target. The running coroutine is not
        // restarted, so its 7.3 second wait is not extended.
        if (!m_IsDistracted)
        {
            StartCoroutine(PatrolAfterDelay());
        }
    }

    IEnumerator PatrolAfterDelay()
    {
        // The rotation is saved before LookAt so the enemy faces its old way again afterwards. The
        // agent is disabled so that it neither moves nor steers during the pause.
        Vector3 euler = transform.eulerAngles;
        navmeshAgent.enabled = false;
        m_IsDistracted = true;

        // The clip plays at the camera's position, so its loudness does not depend on how far the
        // enemy is from the camera.
        AudioSource.PlayClipAtPoint(distractingAudios[UnityEngine.Random.Range(0, distractingAudios.Length)], Camera.main.transform.position, 10f);
        
        m_Animator.SetTrigger("Talk");
        transform.LookAt(m_DistractTarget);
        yield return new WaitForSeconds(7.3f);
        transform.eulerAngles = euler;
        m_IsDistracted = false;
        navmeshAgent.enabled = true;
        StartPatrol();
    }
    
    protected override void Update()
    {
        if(GlobalAlarm.isAlarmActive)
        {
            SearchTarget();
        }
        else if(!m_IsDistracted)
        {
            base.Update();
        }
    }

    private void SearchTarget()
    {
        // The run speed of 3 stays set after the alarm ends, until StartPatrol sets the patrol
        // speed again.
        navmeshAgent.speed = m_RunSpeed;

        if(GlobalAlarm.playerTarget != null)
        {
            navmeshAgent.isStopped = false;
            navmeshAgent.SetDestination(GlobalAlarm.playerTarget.position + new Vector3(0, 0.2f, 0));
        }

        // Both the remaining path length and the straight-line distance must be under
        // m_ChaseDistance (3). A player close in a straight line but far along the path is
        // therefore chased, not shot.
        if (navmeshAgent.remainingDistance <= m_ChaseDistance && Vector3.Distance(GlobalAlarm.playerTarget.transform.position, transform.position) < m_ChaseDistance)
        {
            navmeshAgent.isStopped = true;
            Shoot();
        }
        else
        {
            navmeshAgent.isStopped = false;
            if(m_Animator)
            {
                m_Animator.SetBool("Run", true);
            }
        }
    }

    private void Shoot()
    {
        PlayerController player = GlobalAlarm.playerTarget.GetComponent<PlayerController>();

        if(Vector3.Distance(player.transform.position, transform.position) > m_ChaseDistance)
        {
            return;
        }

        if (player.playerState != PlayerController.State.DEAD)
        {
            transform.LookAt(GlobalAlarm.playerTarget);
            m_Animator.SetTrigger("Shoot");
            if (!shooting)
            {
                StartCoroutine(DelayedEmit());
            }
        }
        else
        {
            // With the dead player's collider disabled, the lights' raycasts pass through it and
            // stop reporting the player.
            GlobalAlarm.playerTarget.GetComponent<Collider>().enabled = false;
            // The agent was stopped to shoot; it walks again to patrol.
            navmeshAgent.isStopped = false;
            StartPatrol();
            GlobalAlarm.isAlarmActive = false;
        }

    }

    IEnumerator DelayedEmit()
    {
        shooting = true;

        yield return new WaitForSeconds(0.4f);
        // Death is applied only after the 0.4 second wait; then each child ParticleSystem emits 10
        // particles and the shot clip plays.
        GlobalAlarm.playerTarget.GetComponent<PlayerController>().Die();
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in ps)
        {
            p.Emit(10);
        }
        AudioSource.PlayClipAtPoint(shootingAudio, Camera.main.transform.position);
        shooting = false;
    }

    protected override void StartPatrol()
    {
        // The Patroling animator bool and the enemy's own AudioSource follow the cycle: both are
        // on while it walks, and StartIdle clears the bool and pauses the audio.
        m_Animator.SetBool("Patroling", true);
        base.StartPatrol();

        if (!audioSrc.isPlaying)
        {
            audioSrc.Play();
        }
    }

    protected override void StartIdle()
    {
        m_Animator.SetBool("Patroling", false);
        base.StartIdle();

        if (audioSrc.isPlaying)
        {
            audioSrc.Pause();
        }
    }
}
