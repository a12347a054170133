// A plain stand-in for Unity's engine, not Unity's code: objects, components and the transform
// hierarchy (local position and rotation on a parent chain, no scale).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a null reference tests false here; in Unity a destroyed object also tests false.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        /// <summary>
        /// Every component of type T on an active object, in creation order.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.s_Components.OfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        bool m_Active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.s_Objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; Unity's SetActive also runs OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => m_Active = value;
        public T GetComponent<T>() => transform.GetComponent<T>();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            m_Components.Add(c);
            Engine.s_Components.Add(c);
            return c;
        }

        /// <summary>
        /// Matches the whole name only; Unity's GameObject.Find also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.s_Objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => gameObject.m_Components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree(transform).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : default;
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        static IEnumerable<Component> Tree(Transform t) => t.gameObject.activeInHierarchy
            ? t.gameObject.m_Components.Concat(t.m_Children.SelectMany(Tree))
            : Enumerable.Empty<Component>();

        /// <summary>
        /// The engine's own work for this component in the physics part of a frame.
        /// </summary>
        internal virtual void Tick(float deltaTime)
        {
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here; in Unity enabled is a property whose change runs OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;

        /// <summary>
        /// Runs the routine to its first yield at once; the frame step resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { m_Owner = this, m_Body = routine });
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => m_Parent;

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition;
            set => localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>
        /// Moves this under p (or to the root for null), keeping its world position and rotation.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            position = pos;
            rotation = rot;
        }

        /// <summary>
        /// Looks only at direct children by exact name; Unity's Transform.Find also accepts a slash
        /// path to a deeper child.
        /// </summary>
        public Transform Find(string n) => m_Children.Find(c => c.name == n);
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
