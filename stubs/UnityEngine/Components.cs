// A plain stand-in for Unity's engine, not Unity's code: animator, audio, lights, camera,
// particles, meshes, the navigation agent (a flat level stands for the navmesh) and the UI image.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its parameters; a trigger that the host gave a clip plays it, and at the clip's end
    /// the clip's event is sent by name to the scripts on this object. Clip time runs at speed.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, float> m_Parameters = new Dictionary<string, float>();
        readonly Dictionary<string, (float, string)> m_Clips = new Dictionary<string, (float, string)>();
        string m_Event;
        float m_TimeLeft;

        /// <summary>
        /// The host's side, standing for the controller asset: the clip that a trigger plays.
        /// </summary>
        public void AddClip(string trigger, float length, string endEvent) => m_Clips[trigger] = (length, endEvent);

        public void SetTrigger(string name)
        {
            m_Parameters[name] = 1;
            if (m_Clips.TryGetValue(name, out var clip))
            {
                (m_TimeLeft, m_Event) = clip;
            }
        }

        public void SetBool(string name, bool value) => m_Parameters[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => m_Parameters[name] = value;
        public bool GetBool(string name) => m_Parameters.TryGetValue(name, out float v) && v != 0;

        internal override void Tick(float deltaTime)
        {
            if (!enabled || m_Event == null || (m_TimeLeft -= deltaTime * speed) > 0)
            {
                return;
            }
            string e = m_Event;
            m_Event = null;
            Engine.SendToObject(gameObject, e);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => Console.WriteLine("PlayClipAtPoint " + clip.name);
    }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
    }

    public class ParticleSystem : Component
    {
        public int particleCount;

        public void Emit(int count) => particleCount += count;
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// A destination set in a frame becomes its path at the frame's end; until then pathPending
    /// holds and remainingDistance reads the old path (zero before any). While enabled and not
    /// stopped, walks straight along its path in x and z at its speed, facing the way it walks.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? m_Destination;
        Vector3? m_Pending;

        public bool pathPending => m_Pending.HasValue;

        public float remainingDistance => Left.magnitude;

        // The flat way left along the path; none before the first path.
        Vector3 Left
        {
            get
            {
                Vector3 d = (m_Destination ?? transform.position) - transform.position;
                return new Vector3(d.x, 0, d.z);
            }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Pending = target;
            return true;
        }

        internal override void Tick(float deltaTime)
        {
            m_Destination = m_Pending ?? m_Destination;
            m_Pending = null;
            Vector3 d = Left;
            if (enabled && !isStopped && d.sqrMagnitude > 0)
            {
                transform.rotation = Quaternion.LookRotation(d);
                transform.position += Vector3.MoveTowards(Vector3.zero, d, speed * deltaTime);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    // Only makes the namespace exist: the scripts name it but call nothing in it.
    static class SceneManager
    {
    }
}
