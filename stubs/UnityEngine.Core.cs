// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, coroutines and the Inspector attributes). It is not Unity's code: it runs the project's
// scripts the way the engine would, driven frame by frame by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
    }

    public class Object
    {
        internal bool m_destroyed;
        private string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal static bool IsAlive(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.m_destroyed;
        }

        public static implicit operator bool(Object obj)
        {
            return IsAlive(obj);
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a);
            bool aliveB = IsAlive(b);
            if (!aliveA || !aliveB)
            {
                return aliveA == aliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Only reference equality is used here, so a destroyed object's Equals(null) is false;
            // Unity's Equals treats a destroyed object as equal to null, as its == operator does.
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Only the short type name is used, for example "Car (Rigidbody)"; Unity's ToString
            // prints the full name, for example "Car (UnityEngine.Rigidbody)".
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Host.Clone(original, parent);
        }

        /// <summary>
        /// The object is destroyed at once, and OnDisable and OnDestroy run inside this call;
        /// Unity's Destroy marks the object but destroys it only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            if (IsAlive(go))
            {
                go.transform.root.gameObject.m_keep = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.ActiveObjects())
            {
                foreach (Component component in go.m_components)
                {
                    if (component is T && IsAlive(component))
                    {
                        return (T)(Object)component;
                    }
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keep;
        private readonly Transform m_transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Host.s_roots.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_transform.m_parent;
                return m_activeSelf && !m_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            Host.ChangeHierarchy(this, () => m_activeSelf = value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            Host.EmptySerializedCollections(component);
            m_components.Add(component);
            Host.Register(component);
            if (activeInHierarchy)
            {
                Host.Activated(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T && IsAlive(component))
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in Host.Subtree(this))
            {
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.ActiveObjects())
            {
                if (go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// Calls the named method, private ones included, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // When no script has the method, nothing happens; Unity's SendMessage logs an error
            // that the message has no receiver, because its default option requires one.
            foreach (Component component in m_components.ToArray())
            {
                if (component is MonoBehaviour && IsAlive(component))
                {
                    ((MonoBehaviour)component).Invoke(methodName, value);
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;
        internal bool m_enableCalled;
        internal bool m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }

        public override string name
        {
            get { return m_gameObject == null ? base.name : m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        /// <summary>
        /// The engine's messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) for this component.
        /// </summary>
        internal virtual void Message(string message)
        {
        }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (!value && m_enableCalled)
                {
                    m_enableCalled = false;
                    Message("OnDisable");
                }
                else if (value && m_awoken && m_gameObject.activeInHierarchy)
                {
                    Host.Activated(this);
                }
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator m_routine;
        internal string m_name;
        internal int m_frame;
        internal float m_waitUntil;
        internal bool m_done;

        internal void Step(MonoBehaviour owner)
        {
            try
            {
                if (!m_routine.MoveNext())
                {
                    m_done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                m_done = true;
                Host.ReportException(owner, e);
                return;
            }
            m_frame = Time.frameCount;
            // Only WaitForSeconds is told apart here; any other yielded value, such as null, a
            // WaitForEndOfFrame or a Coroutine, resumes on the next frame, whereas Unity resumes
            // WaitForEndOfFrame in the same frame and waits for a yielded coroutine to finish.
            WaitForSeconds wait = m_routine.Current as WaitForSeconds;
            m_waitUntil = wait != null ? Time.time + wait.m_seconds : 0;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Finds a method on the most derived type that declares it, private ones included.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length == argCount)
                    {
                        found = method;
                        break;
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        internal object Invoke(string name, object value)
        {
            MethodInfo method = FindMethod(GetType(), name, value == null ? 0 : 1);
            if (method == null && value == null)
            {
                method = FindMethod(GetType(), name, 1);
                if (method != null)
                {
                    return Call(method, new object[] { null });
                }
            }
            if (method == null)
            {
                return null;
            }
            return Call(method, value == null ? null : new object[] { value });
        }

        private object Call(MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Host.ReportException(this, e.InnerException);
                return null;
            }
        }

        internal override void Message(string message)
        {
            Invoke(message, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Invoke(methodName, null) as IEnumerator;
            // A method name that is not found gives null and logs nothing; Unity logs an error
            // that the coroutine couldn't be started.
            return routine == null ? null : Begin(routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in m_coroutines)
            {
                if (coroutine.m_name == methodName)
                {
                    coroutine.m_done = true;
                }
            }
        }

        private Coroutine Begin(IEnumerator routine, string name)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { m_routine = routine, m_name = name };
            m_coroutines.Add(coroutine);
            coroutine.Step(this);
            return coroutine;
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine coroutine in m_coroutines.ToArray())
            {
                if (!coroutine.m_done && coroutine.m_frame < Time.frameCount && coroutine.m_waitUntil <= Time.time)
                {
                    coroutine.Step(this);
                }
            }
            m_coroutines.RemoveAll(c => c.m_done);
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        private Vector3 m_localPosition;
        private Quaternion m_localRotation = Quaternion.identity;

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Transform parent { get { return m_parent; } set { SetParent(value); } }

        public Transform root
        {
            get { return m_parent == null ? this : m_parent.root; }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.position + m_parent.rotation * m_localPosition; }
            set { m_localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Host.ChangeHierarchy(gameObject, () =>
            {
                if (m_parent != null)
                {
                    m_parent.m_children.Remove(this);
                }
                else
                {
                    Host.s_roots.Remove(gameObject);
                }
                m_parent = parent;
                if (parent != null)
                {
                    parent.m_children.Add(this);
                }
                else
                {
                    Host.s_roots.Add(gameObject);
                }
            });
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 forward = worldPosition - position;
            if (forward.magnitude > 0)
            {
                rotation = Quaternion.LookRotation(forward, Vector3.up);
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        /// <summary>
        /// Moves in this transform's own space.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }
}
