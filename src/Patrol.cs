/*
 * Moves a NavMeshAgent between patrolPoints and rests m_TimeToRest seconds at each one. Update
 * chooses by m_RestTimer. At zero or below, the agent walks and PatrolProcess waits for it to
 * arrive. Otherwise IdleProcess counts down, then StartPatrol sends the agent to the next point
 * that CalcNextTarget picks. Subclasses hook StartPatrol and StartIdle to add animation and sound.
 */
using UnityEngine;
using UnityEngine.AI;

public class Patrol : MonoBehaviour
{
    public int patrolPointIndex = 0;
    public Transform[] patrolPoints;

    protected NavMeshAgent navmeshAgent;
    Vector3 nextDestination;

    public bool patrolInCircle;
    private bool movingForward;

    public float m_RestTimer;
    public float m_TimeToRest = 2f;

    float m_PatrolSpeed = 1f;
    float m_PatrolStopDistance = 0.5f;

    protected virtual void Start()
    {
        navmeshAgent = GetComponent<NavMeshAgent>();

        if (patrolPoints == null || patrolPoints.Length == 0)
        {
            return;
        }

        // Start heads for point 0 directly, without CalcNextTarget; with m_RestTimer at its
        // default of 0, the first frames are already in the walking state.
        nextDestination = patrolPoints[0].position;
        navmeshAgent.SetDestination(nextDestination);
    }

    protected virtual void Update()
    {
        if (CanPatrol())
        {
            PatrolProcess();
        }
        else
        {
            IdleProcess();
        }
    }

    void IdleProcess()
    {
        m_RestTimer -= Time.deltaTime;
        if (CanPatrol())
        {
            StartPatrol();
        }
    }

    void PatrolProcess()
    {
        // pathPending is checked first, because remainingDistance is not meaningful until the path
        // has been computed.
        if (!navmeshAgent.pathPending && navmeshAgent.remainingDistance <= m_PatrolStopDistance)
        {
            StartIdle();
        }
    }

    protected virtual void StartPatrol()
    {
        if (patrolPoints == null || patrolPoints.Length == 0)
        {
            // With no points the agent just rests again, so StartPatrol is retried every
            // m_TimeToRest seconds.
            StartIdle();
            return;
        }

        navmeshAgent.speed = m_PatrolSpeed;
        CalcNextTarget();
        nextDestination = patrolPoints[patrolPointIndex].position;
        navmeshAgent.SetDestination(nextDestination);
    }

    protected virtual void StartIdle()
    {
        m_RestTimer = m_TimeToRest;
    }

    bool CanPatrol()
    {
        return m_RestTimer <= 0;
    }

    void CalcNextTarget()
    {
        // Circle mode wraps 0, 1, 2, 0 for three points, and a single point always stays at index
        // 0.
        if(patrolInCircle || patrolPoints.Length == 1)
        {
            if(patrolPointIndex == patrolPoints.Length-1)
            {
                patrolPointIndex = 0;
            }
            else
            {
                patrolPointIndex++;
            }
            return;
        }

        // Ping-pong begins with movingForward false at index 0, so three points give 1, 2, 1, 0, 1
        // after the start.
        if (movingForward)
        {
            if(patrolPointIndex == patrolPoints.Length-1)
            {
                movingForward = false;
                patrolPointIndex--;
            }
            else
            {
                patrolPointIndex++;
            }
        }
        else
        {
            if(patrolPointIndex == 0)
            {
                movingForward = true;
                patrolPointIndex++;
            }
            else
            {
                patrolPointIndex--;
            }
        }
    }
}
