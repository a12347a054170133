using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// The engine stand-in and the scripts keep statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job in ../shared/JOBS.md, through the level that example/ builds, then the
/// rules that the jobs rest on. Positions set here stand for where a player walked.
/// </summary>
public class JobTests
{
    readonly PlayerController p1, p2;
    readonly EnemyMovement guard;
    /// <summary>
    /// Collects everything the scripts write to Console once the constructor redirects output here;
    /// tests search it for lines such as the PlayClipAtPoint messages.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // These statics outlive a test, so each is put back to its resting value before the level
        // loads; otherwise a raised alarm, a planted bomb or a held input from one test would
        // carry into the next.
        GlobalAlarm.isAlarmActive = false;
        GlobalAlarm.alarmResetTimeLeft = 0;
        Bomb.m_Planted = false;
        Fader.m_Restart = false;
        Input.ResetInputAxes();
        Console.SetOut(log);
        Level.Load();
        // Six frames of 1/60 s let the level's scripts run before a test moves anything.
        Run(0.1f);
        p1 = Find<PlayerController>("Player1");
        p2 = Find<PlayerController>("Player2");
        guard = Find<EnemyMovement>("Guard");
    }

    /// <summary>
    /// Throws a NullReferenceException when no active object has that name, because GameObject.Find
    /// then returns null.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void Run(float seconds)
    {
        // Rounding gives the nearest whole frame count, so float error in seconds * 60 cannot add
        // or lose a frame: 0.1 gives 6 frames, 4.2 gives 252, 1/60 gives 1.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Step(1 / 60f);
        }
    }

    /// <summary>
    /// The button is held for exactly one frame and reads 0 from the next Run on, so a script sees
    /// one press rather than a held button.
    /// </summary>
    static void Press(string button)
    {
        Input.Set(button, 1);
        Run(1 / 60f);
        Input.Set(button, 0);
    }

    /// <summary>
    /// Passes within 0.05 units of straight-line distance; on failure the message shows the actual
    /// vector.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.05f, $"{actual.x}, {actual.y}, {actual.z}");

    [Fact]
    public void Job01_MoveAndSneak()
    {
        Input.Set("P1_Vertical", 1);
        Run(1);
        // After one second of forward input the player stands about 3 units along the diagonal
        // (2.12 times the square root of 2) and faces that way.
        Near(new Vector3(2.12f, 0, -2.12f), p1.transform.position);
        Near(new Vector3(0.71f, 0, -0.71f), p1.transform.forward);
        Assert.Equal(PlayerController.State.RUN, p1.playerState);
        Assert.True(p1.GetComponent<AudioSource>().isPlaying);

        Input.Set("P1_Sneak", 1);
        Run(1);
        // Sneaking adds only about 1.06 on each axis in the next second, about 1.5 units along the
        // diagonal, half the distance of the first second.
        Near(new Vector3(3.18f, 0, -3.18f), p1.transform.position);
        // A collider 1.5 high centred at -0.25 keeps its bottom at -1, where a capsule 2 high
        // centred at 0 has it.
        Assert.Equal(1.5f, p1.GetComponent<CapsuleCollider>().height);
        Assert.Equal(-0.25f, p1.GetComponent<CapsuleCollider>().center.y);

        Input.Set("P1_Vertical", 0);
        // Six frames without forward input are enough to reach IDLE and stop the footstep sound.
        Run(0.1f);
        Assert.Equal(PlayerController.State.IDLE, p1.playerState);
        Assert.False(p1.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Job02_PickUpAndDrop()
    {
        Transform cutters = GameObject.Find("Cutters").transform;
        // One frame of Fire1 already parents the cutters under the player's Hand; the player then
        // stays in INTERACT_WITH_ITEMS until a second has passed.
        Press("P1_Fire1");
        Assert.Same(p1.GetComponentInChildren<Hand>().transform, cutters.parent);
        Assert.Equal(PlayerController.State.INTERACT_WITH_ITEMS, p1.playerState);
        Run(1);
        Assert.Equal(PlayerController.State.IDLE, p1.playerState);

        Press("P1_Fire1");
        Assert.Null(cutters.parent);
        // A second Fire1 drops the cutters to the root at (0, -1, 1.5).
        Near(new Vector3(0, -1, 1.5f), cutters.position);

        // Player2 has nothing in reach, so Fire1 leaves it empty-handed and IDLE.
        Press("P2_Fire1");
        Assert.Null(p2.m_Item);
        Assert.Equal(PlayerController.State.IDLE, p2.playerState);
    }

    [Fact]
    public void Job03_CutTheFenceOnlyWithAnItemThatIsThenUsedUp()
    {
        FenceCut fence = Find<FenceCut>("Fence");
        Transform cutters = GameObject.Find("Cutters").transform;
        // At the fence without cutters, Fire2 must leave the mesh filter on a mesh other than
        // m_Mesh.
        p1.transform.position = new Vector3(0, 0, 3.3f);
        Run(0.1f);
        Press("P1_Fire2");
        Assert.NotSame(fence.m_Mesh, fence.GetComponent<MeshFilter>().mesh);

        p1.transform.position = Vector3.zero;
        Run(0.1f);
        // Back at the start Player1 picks up the cutters and waits out the one-second interaction
        // before returning to the fence.
        Press("P1_Fire1");
        Run(1);
        p1.transform.position = new Vector3(0, 0, 3.3f);
        Run(0.1f);
        Press("P1_Fire2");
        // Now the filter holds m_Mesh, the cutters leave the hand for the root, and a later Fire1
        // does not give them back.
        Assert.Same(fence.m_Mesh, fence.GetComponent<MeshFilter>().mesh);
        Assert.Null(p1.m_Item);
        Assert.Null(cutters.parent);
        Run(1);
        Press("P1_Fire1");
        Assert.Null(p1.m_Item);

        // Half a second of this input takes the player past z 4.5, through where the fence stood.
        Input.Set("P1_Vertical", -1);
        Input.Set("P1_Horizontal", -1);
        Run(0.5f);
        Assert.True(p1.transform.position.z > 4.5f);
    }

    [Fact]
    public void Job04_PlantTheBomb()
    {
        // The item picked up near z 5.7 is planted with a second Fire1 near z 7.2, which writes
        // the script's message and sets Bomb.m_Planted.
        p1.transform.position = new Vector3(0, 0, 5.7f);
        Run(0.1f);
        Press("P1_Fire1");
        Run(1);
        p1.transform.position = new Vector3(0, 0, 7.2f);
        Run(0.1f);
        Press("P1_Fire1");
        Assert.Contains("Uzminavom!", log.ToString());
        Assert.True(Bomb.m_Planted);
    }

    [Fact]
    public void Job05_DistractAGuardForAWaitThatASecondCallDoesNotRestart()
    {
        // Far from the guard, Fire2 only writes a message containing button and leaves the guard
        // as it was.
        Press("P2_Fire2");
        Assert.Contains("button", log.ToString());
        Assert.False(guard.m_IsDistracted);

        p2.transform.position = new Vector3(4.2f, 0, -2);
        Run(0.1f);
        // Within reach at (4.2, 0, -2), the guard stops its agent, starts the Talk animation,
        // plays the distract clip and turns to a y angle of 270 degrees.
        Press("P2_Fire2");
        Assert.True(guard.m_IsDistracted);
        Assert.False(guard.GetComponent<NavMeshAgent>().enabled);
        Assert.True(guard.m_Animator.GetBool("Talk"));
        Assert.Contains("PlayClipAtPoint distract", log.ToString());
        Assert.InRange(guard.transform.eulerAngles.y, 269.9f, 270.1f);

        Run(3);
        // A second call from another spot about 3.1 seconds later must not turn the guard, which
        // still faces 270.
        p2.transform.position = new Vector3(6, 0, -0.2f);
        Run(0.1f);
        Press("P2_Fire2");
        Assert.InRange(guard.transform.eulerAngles.y, 269.9f, 270.1f);
        // About 7.3 seconds after the first call the distraction is over: the guard's angles are
        // back to zero and within half a second it has moved.
        Run(4.2f);
        Assert.False(guard.m_IsDistracted);
        Near(Vector3.zero, guard.transform.eulerAngles);
        Vector3 before = guard.transform.position;
        Run(0.5f);
        Assert.NotEqual(before, guard.transform.position);
    }

    [Fact]
    public void Job06_GuardPatrolsBackAndForthOrInACircle()
    {
        // The guard stands still at first; by two seconds it patrols with footsteps and covers 1
        // unit per second, checked to two decimals.
        AudioSource steps = guard.GetComponent<AudioSource>();
        Assert.False(guard.m_Animator.GetBool("Patroling"));
        Assert.False(steps.isPlaying);
        Run(2);
        Assert.True(guard.m_Animator.GetBool("Patroling"));
        Assert.True(steps.isPlaying);
        Vector3 before = guard.transform.position;
        Run(1);
        Assert.Equal(1, Vector3.Distance(before, guard.transform.position), 2);

        // Starting from point 1, ten seconds of back-and-forth visit 1, 2, 1, 0; in a circle the
        // order from 0 runs 0, 1, 2 and back to 0.
        Assert.Equal(new[] { 1, 2, 1, 0 }, Visits(10));
        guard.patrolInCircle = true;
        Assert.Equal(new[] { 0, 1, 2, 0 }, Visits(10.5f));

        // Placed off its first point, a guard rests only once it got there; with one point it
        // rests on that point.
        Level.Load();
        EnemyMovement placed = Find<EnemyMovement>("Guard");
        placed.transform.position = new Vector3(6, 0, -4);
        Run(2.5f);
        Assert.Equal(0, placed.patrolPointIndex);
        Level.Load();
        EnemyMovement single = Find<EnemyMovement>("Guard");
        single.patrolPoints = new[] { single.patrolPoints[0] };
        Run(4.5f);
        Assert.Equal(0, single.patrolPointIndex);
    }

    /// <summary>
    /// Records the guard's current patrol index and then each change of it; the loop steps seconds
    /// * 60 frames without rounding, so 10.5 gives 630.
    /// </summary>
    List<int> Visits(float seconds)
    {
        var order = new List<int> { guard.patrolPointIndex };
        for (int i = 0; i < seconds * 60; i++)
        {
            Engine.Step(1 / 60f);
            if (guard.patrolPointIndex != order[order.Count - 1])
            {
                order.Add(guard.patrolPointIndex);
            }
        }
        return order;
    }

    [Fact]
    public void Job07_LightsRaiseTheGlobalAlarm()
    {
        // Three detectors, each with 21 rays as long as three quarters of its light's range; a
        // range of 8 would give rays of 6.
        LightDetect[] lights = UnityEngine.Object.FindObjectsOfType<LightDetect>();
        Assert.Equal(3, lights.Length);
        foreach (LightDetect light in lights)
        {
            float range = light.GetComponentInChildren<Light>().range * 0.75f;
            Assert.Equal(Enumerable.Repeat(range, 21), light.GetComponentsInChildren<DrawRay>().Select(r => r.m_Distance));
        }

        // With the guard switched off only the lights react; Player1 at (6, 0, -6) raises the
        // alarm within six frames and starts the alarm sound.
        guard.gameObject.SetActive(false);
        p1.transform.position = new Vector3(6, 0, -6);
        Run(0.1f);
        Assert.True(GlobalAlarm.isAlarmActive);
        Assert.True(Find<AudioSource>("GlobalAlarm").isPlaying);
    }

    [Fact]
    public void AlarmHoldsWhileSeenAndEndsTenSecondsLaterAndOnlyAnUnhiddenPlayer1IsSeen()
    {
        // Player2 in view never raises the alarm, and neither does Player1 at (5, 0, -6) while
        // Player2 stands at (7, 0, -6).
        guard.gameObject.SetActive(false);
        p2.transform.position = new Vector3(7, 0, -6);
        Run(1);
        Assert.False(GlobalAlarm.isAlarmActive);
        p1.transform.position = new Vector3(5, 0, -6);
        Run(1);
        Assert.False(GlobalAlarm.isAlarmActive);

        // Once Player2 moves to (3, 0, 0), Player1 at the same spot is seen; after Player1 leaves,
        // the alarm still holds at 9.8 seconds and is off by 10.2.
        p2.transform.position = new Vector3(3, 0, 0);
        Run(5);
        Assert.True(GlobalAlarm.isAlarmActive);
        p1.transform.position = Vector3.zero;
        Run(9.8f);
        Assert.True(GlobalAlarm.isAlarmActive);
        Run(0.4f);
        Assert.False(GlobalAlarm.isAlarmActive);
    }

    [Fact]
    public void Job08_SearchlightTurnsTracksHoldsAndTurnsBack()
    {
        guard.gameObject.SetActive(false);
        Transform light = GameObject.Find("Searchlight").transform;
        // From 30 degrees the light turns to between 58 and 59.3 in half a second, about 56 to 59
        // degrees a second, and rests at 90 by 1.5 seconds.
        light.rotation = Quaternion.Euler(0, 30, 0);
        Run(0.5f);
        Assert.InRange(light.eulerAngles.y, 58, 59.3f);
        Run(1);
        Assert.InRange(light.eulerAngles.y, 89.9f, 90.1f);

        // Seen at (-3, 0, 6) Player1 raises the alarm; one second after moving to (-3, 0, 8) the
        // light has turned to about 68 degrees, following it.
        p1.transform.position = new Vector3(-3, 0, 6);
        Run(0.1f);
        Assert.True(GlobalAlarm.isAlarmActive);
        p1.transform.position = new Vector3(-3, 0, 8);
        Run(1);
        Assert.InRange(light.eulerAngles.y, 67.7f, 68.7f);

        // From (0, 0, 8) the light keeps that angle for 4.5 seconds and is back at 90 by 6, while
        // the alarm is still on.
        p1.transform.position = new Vector3(0, 0, 8);
        Run(4.5f);
        Assert.InRange(light.eulerAngles.y, 67.7f, 68.7f);
        Run(1.5f);
        Assert.True(GlobalAlarm.isAlarmActive);
        Assert.InRange(light.eulerAngles.y, 89.9f, 90.1f);
    }

    [Fact]
    public void Job09_GuardsChaseAndShoot()
    {
        // By 0.2 seconds the guard has moved to z between -2.65 and -2.4; within another second
        // Player1 is dead, the guard's particle system holds 10 particles, the shot clip has
        // played, the player's collider is off and the alarm is not active.
        p1.transform.position = new Vector3(6, 0, -6);
        Run(0.2f);
        Assert.InRange(guard.transform.position.z, -2.65f, -2.4f);
        Run(1);
        Assert.Equal(PlayerController.State.DEAD, p1.playerState);
        Assert.Equal(10, guard.GetComponentInChildren<ParticleSystem>().particleCount);
        Assert.Contains("PlayClipAtPoint shot", log.ToString());
        Assert.False(p1.GetComponent<Collider>().enabled);
        Assert.False(GlobalAlarm.isAlarmActive);

        Vector3 before = guard.transform.position;
        // After the kill the guard moves at 1 unit per second again.
        Run(1);
        Assert.Equal(1, Vector3.Distance(before, guard.transform.position), 2);
    }

    [Fact]
    public void Job10_AGuardCallsForHelpOnce()
    {
        // A second in view at (6, 0, 1) must produce exactly one line that starts with
        // PlayClipAtPoint alert.
        p1.transform.position = new Vector3(6, 0, 1);
        Run(1);
        Assert.Single(log.ToString().Split('\n'), l => l.StartsWith("PlayClipAtPoint alert"));
    }

    [Fact]
    public void Job11_AlarmLampsAndFrozenAnimations()
    {
        guard.gameObject.SetActive(false);
        Transform lamp = GameObject.Find("AlarmLamp").transform;
        Animator worker = Find<Animator>("Worker");
        // The alarm is raised by hand with ten seconds to run, so no player needs to be seen.
        GlobalAlarm.alarmResetTimeLeft = 10;
        GlobalAlarm.isAlarmActive = true;
        Run(1);
        Assert.True(lamp.GetComponent<Light>().enabled);
        // After one second of alarm the lamp is lit and its y angle is 15 degrees, and the
        // worker's animation speed is 0.
        Assert.InRange(lamp.eulerAngles.y, 14.9f, 15.1f);
        Assert.Equal(0, worker.speed);

        // Clearing the flag puts the lamp out and the worker back to speed 1, until Player1's
        // death sets it to 0 again.
        GlobalAlarm.isAlarmActive = false;
        Run(0.1f);
        Assert.False(lamp.GetComponent<Light>().enabled);
        Assert.Equal(1, worker.speed);
        p1.Die();
        Run(0.1f);
        Assert.Equal(0, worker.speed);
    }

    [Fact]
    public void Job12_CameraFollowsBothPlayers()
    {
        Transform camera = Camera.main.transform;
        Near(new Vector3(1.5f, 6.6f, -4.95f), camera.position);
        // Six frames after Player2 moves to x 11 the camera is already within 0.05 of its new
        // place, higher and further back.
        p2.transform.position = new Vector3(11, 0, 0);
        Run(0.1f);
        Near(new Vector3(5.5f, 16.6f, -12.45f), camera.position);
    }

    [Fact]
    public void Job13_DeathFadeAndRestart()
    {
        // Set before the death so the test can check that the planted bomb survives the restart.
        Bomb.m_Planted = true;
        Input.Set("P1_Vertical", 1);
        Run(0.2f);
        p1.Die();
        // A second after Die the player stays where it fell although forward input is still held,
        // and the fader shows half alpha with the restart button.
        Vector3 diedAt = p1.transform.position;
        Run(1);
        Fader fader = Find<Fader>("Canvas");
        Assert.Equal(diedAt, p1.transform.position);
        Assert.Equal(0.5f, fader.m_Image.color.a, 3);
        Assert.True(fader.m_RestartButton.activeSelf);

        fader.Restart();
        Run(0.5f);
        // After Restart the canvas and Player1 are looked up again; half a second later the fade
        // is near half alpha, the button is hidden and Player1 is not dead.
        fader = Find<Fader>("Canvas");
        Assert.InRange(fader.m_Image.color.a, 0.45f, 0.55f);
        Assert.False(fader.m_RestartButton.activeSelf);
        Assert.NotEqual(PlayerController.State.DEAD, Find<PlayerController>("Player1").playerState);
        Assert.True(Bomb.m_Planted);
    }

    [Fact]
    public void Job14_Finish()
    {
        // With the bomb planted and both players at the finish, both controllers and the camera
        // follow are off within six frames.
        Bomb.m_Planted = true;
        p1.transform.position = new Vector3(-4, 0, -1.5f);
        p2.transform.position = new Vector3(-4, 0, 0.5f);
        Run(0.1f);
        Assert.False(p1.enabled);
        Assert.False(p2.enabled);
        Assert.False(Camera.main.GetComponent<CameraFollow>().enabled);
        Vector3 before = Camera.main.transform.position;
        // The camera then travels about 10 units in one second; the explosion comes only after six
        // more seconds, along with the finale clip.
        Run(1);
        Assert.Equal(10, Vector3.Distance(before, Camera.main.transform.position), 1);
        Assert.False(Find<FinishTrigger>("Finish").m_Explosion.activeSelf);
        Run(6);
        Assert.Contains("PlayClipAtPoint finale", log.ToString());
        Assert.True(Find<FinishTrigger>("Finish").m_Explosion.activeSelf);
    }

    [Fact]
    public void NothingFollowsWithoutTheBombPlantedButKeyA()
    {
        // Player1 holds the item but presses Fire1 away from the bomb spot, so nothing is planted
        // and the finish stays quiet for five seconds.
        p1.transform.position = new Vector3(0, 0, 5.7f);
        Run(0.1f);
        Press("P1_Fire1");
        Run(1);
        Assert.NotNull(p1.m_Item);
        Press("P1_Fire1");
        Assert.False(Bomb.m_Planted);

        p1.transform.position = new Vector3(-4, 0, -1.5f);
        p2.transform.position = new Vector3(-4, 0, 0.5f);
        Run(5);
        Assert.True(Camera.main.GetComponent<CameraFollow>().enabled);
        Assert.False(Find<FinishTrigger>("Finish").m_Explosion.activeSelf);

        // Key A alone switches off the camera follow even without a planted bomb.
        Press("A");
        Assert.False(Camera.main.GetComponent<CameraFollow>().enabled);
    }

    [Fact]
    public void Job15_EditorGizmos()
    {
        // The 63 rays are the three detectors' 21 each; every one must appear as a red line of its
        // own length, in the same order.
        var lines = Engine.DrawGizmos();
        DrawRay[] rays = UnityEngine.Object.FindObjectsOfType<DrawRay>();
        Assert.Equal(63, rays.Length);
        Assert.Equal(rays.Select(r => (r.transform.position, r.transform.position + r.transform.forward * r.m_Distance, Color.red)),
            lines.Where(l => l.color.Equals(Color.red)));
        // Three points 2 units apart at x 6 give two green lines, point to point, with none back
        // to the first.
        Color green = new Color(0, 1, 0);
        Vector3[] points = { new Vector3(6, 0, -2), new Vector3(6, 0, 0), new Vector3(6, 0, 2) };
        Assert.Equal(new[] { (points[0], points[1], green), (points[1], points[2], green) },
            lines.Where(l => l.color.Equals(green)));
    }
}
