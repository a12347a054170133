using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The level that a scene would hold, built in code. Plain values stand for the inspector's; clips
/// and meshes are named blanks. The ground is at y -1, with the players' origins at y 0.
/// </summary>
public static class Level
{
    /// <summary>
    /// Registers the level as level 0 and loads it, so every load starts from an empty scene.
    /// </summary>
    public static void Load()
    {
        // Calling Load again replaces the scene with a fresh build. The tests do this mid-test to
        // start the level over.
        Engine.Levels[0] = Build;
        Application.LoadLevel(0);
    }

    static void Build()
    {
        PlayerController player1 = Player<PlayerController>("Player1", "P1", Vector3.zero);
        // Player2 gets the PlayerMovementInfiltrated subclass. Starting 3 apart on x puts the
        // players' midpoint at x 1.5.
        PlayerController player2 = Player<PlayerMovementInfiltrated>("Player2", "P2", new Vector3(3, 0, 0));

        // This is 0.8 ahead of Player1's origin, on the ground at y -1. Player1 reaches the
        // cutters without moving.
        GameObject cutters = Make("Cutters", new Vector3(0, -1, 0.8f));
        cutters.AddComponent<Item>();
        Box(cutters, true);

        // The first box is the bomb's body, off while carried; the second stays on to touch "cisterna".
        GameObject bomb = Make("Bomb", new Vector3(0, -1, 6.5f));
        bomb.AddComponent<Bomb>();
        Box(bomb, false, new Vector3(0.5f, 0.5f, 0.5f));
        Box(bomb, true, new Vector3(1.6f, 1, 1.6f));
        Box(Make("cisterna", new Vector3(0, 0, 9)), true, new Vector3(2, 2, 2));

        // Two walls across the whole way to the cistern, then the trigger where Player1 cuts.
        GameObject fence = Make("Fence", new Vector3(0, 0, 4));
        fence.AddComponent<FenceCut>().m_Mesh = new Mesh { name = "FenceCut" };
        fence.AddComponent<MeshFilter>().mesh = new Mesh { name = "Fence" };
        // Each wall is 20 wide and centred 10 to one side. Together they span x -20 to 20, with no
        // gap at x 0.
        Box(fence, false, new Vector3(20, 2, 0.2f), new Vector3(-10, 0, 0));
        Box(fence, false, new Vector3(20, 2, 0.2f), new Vector3(10, 0, 0));
        // This trigger is centred 1 before the fence, at world z 3, and reaches from z 2 to 4.
        Box(fence, true, new Vector3(2, 2, 2), new Vector3(0, 0, -1));

        // The path sits at the origin, so its points' local positions are also their world
        // positions.
        GameObject path = Make("GuardPath", Vector3.zero);
        path.AddComponent<DrawGizmosLines>().m_Color = new Color(0, 1, 0);
        // The guard starts on Point0.
        GameObject guard = Make("Guard", new Vector3(6, 0, -2));
        EnemyMovement enemy = guard.AddComponent<EnemyMovement>();
        enemy.patrolPoints = new[]
        {
            Make("Point0", new Vector3(6, 0, -2), path.transform).transform,
            Make("Point1", new Vector3(6, 0, 0), path.transform).transform,
            Make("Point2", new Vector3(6, 0, 2), path.transform).transform
        };
        enemy.distractingAudios = new[] { Clip("distract1"), Clip("distract2") };
        enemy.shootingAudio = Clip("shot");
        // At speed 1 the guard patrols one unit a second, so each 2-unit leg takes 2 s.
        guard.AddComponent<NavMeshAgent>().speed = 1;
        guard.AddComponent<AudioSource>();
        Box(guard, true, new Vector3(3, 2, 3));
        Make("Model", Vector3.zero, guard.transform).AddComponent<Animator>();
        Make("Gun", new Vector3(0, 0, 0.5f), guard.transform).AddComponent<ParticleSystem>();
        GameObject head = Make("HeadLight", new Vector3(0, 0.5f, 0), guard.transform);
        head.AddComponent<EnemyHelpCall>().alertAudios = new[] { Clip("alert1"), Clip("alert2") };
        // Range 6. The head light's detection rays are three quarters of it, 4.5.
        Make("Light", Vector3.zero, head.transform).AddComponent<Light>().range = 6;

        GameObject searchlight = Make("Searchlight", new Vector3(-8, 0, 6));
        // Yaw 90 faces +x, which is also the direction from the light to SearchlightPatrol.
        searchlight.transform.localRotation = Quaternion.Euler(0, 90, 0);
        LightRotation rotation = searchlight.AddComponent<LightRotation>();
        rotation.patrolTarget = Make("SearchlightPatrol", new Vector3(-2, 0, 6)).transform;
        rotation.minTarget = Make("SearchlightMin", new Vector3(-6, 0, 3)).transform;
        rotation.maxTarget = Make("SearchlightMax", new Vector3(-1, 0, 10)).transform;
        Make("Light", Vector3.zero, searchlight.transform).AddComponent<Light>().range = 8;

        GameObject car = Make("CarLight", new Vector3(10, 1, -6));
        // Yaw 270 faces -x.
        car.transform.localRotation = Quaternion.Euler(0, 270, 0);
        car.AddComponent<CarLightDetect>();
        Make("Light", Vector3.zero, car.transform).AddComponent<Light>().range = 8;

        GameObject alarm = Make("GlobalAlarm", Vector3.zero);
        alarm.AddComponent<GlobalAlarm>();
        alarm.AddComponent<AudioSource>();
        GameObject lamp = Make("AlarmLamp", new Vector3(0, 3, 4));
        lamp.AddComponent<Light>();
        lamp.AddComponent<AlarmLight>();
        GameObject worker = Make("Worker", new Vector3(-4, 0, -4));
        // The worker's own Animator is the one frozen on alarm.
        worker.AddComponent<AnimatorStopOnAlarm>().m_Animator = worker.AddComponent<Animator>();

        GameObject camera = Make("Camera", new Vector3(0, 9, -5));
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.m_Player1 = player1.transform;
        follow.m_Player2 = player2.transform;
        follow.m_Offset = new Vector3(0, 4, -3);
        follow.max = 1;
        follow.min = 2;
        follow.clampMin = 1;
        follow.clampMax = 4;

        GameObject canvas = Make("Canvas", Vector3.zero);
        Fader fader = canvas.AddComponent<Fader>();
        fader.m_Image = canvas.AddComponent<Image>();
        // The screen starts opaque black.
        fader.m_Image.color = new Color(0, 0, 0, 1);
        fader.m_RestartButton = Make("RestartButton", Vector3.zero, canvas.transform);
        // The button stays hidden until the fader shows it.
        fader.m_RestartButton.SetActive(false);

        GameObject finish = Make("Finish", new Vector3(-4, 0, -1));
        FinishTrigger trigger = finish.AddComponent<FinishTrigger>();
        // The finish trigger covers x -6 to -2 and z -3 to 1.
        Box(finish, true, new Vector3(4, 2, 4));
        trigger.clip = Clip("finale");
        trigger.target = new Vector3(0, 10, 8);
        // The explosion sits where the cistern is and stays hidden until the finale.
        trigger.m_Explosion = Make("Explosion", new Vector3(0, 0, 9));
        trigger.m_Explosion.SetActive(false);
    }

    /// <summary>
    /// A player: capsule, Rigidbody, footsteps, a "Model" whose Pick Up and Put Down clips end
    /// with EndInteractionWithItemAnimation, and a Hand.
    /// </summary>
    static T Player<T>(string name, string input, Vector3 position) where T : PlayerController, new()
    {
        GameObject player = Make(name, position);
        T controller = player.AddComponent<T>();
        controller.m_Player = input;
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<AudioSource>();
        GameObject model = Make("Model", Vector3.zero, player.transform);
        Animator animator = model.AddComponent<Animator>();
        // Each clip lasts 0.5 s and ends with the event that closes an item interaction.
        animator.AddClip("Pick Up", 0.5f, "EndInteractionWithItemAnimation");
        animator.AddClip("Put Down", 0.5f, "EndInteractionWithItemAnimation");
        model.AddComponent<PlayerAnimationEvents>();
        // The hand is 0.4 ahead of the player's origin.
        Make("Hand", new Vector3(0, 0, 0.4f), player.transform).AddComponent<Hand>();
        return controller;
    }

    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        // The parent is set first because SetParent keeps the world pose. The position set after
        // it is then taken as local to that parent.
        o.transform.SetParent(parent);
        o.transform.localPosition = position;
        return o;
    }

    static void Box(GameObject o, bool isTrigger, Vector3? size = null, Vector3 center = default)
    {
        BoxCollider box = o.AddComponent<BoxCollider>();
        box.isTrigger = isTrigger;
        // A null size keeps the collider's own default size.
        box.size = size ?? box.size;
        // The default centre is zero, the object's own origin.
        box.center = center;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };
}
