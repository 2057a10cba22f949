// The engine's host loop for the Unity stand-in: not a Unity API. example/ and the tests use it to
// register and load scenes, run frames, press input, and read what the game asked of the device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        private static readonly List<Component> s_components = new List<Component>();
        private static readonly List<Component> s_pending = new List<Component>();
        private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static bool s_building;
        internal static string s_pendingScene;
        internal static event Action s_tick;
        internal static event Action s_resetting;

        /// <summary>
        /// Messages of the exceptions that scripts threw; the engine logs them and goes on.
        /// </summary>
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static bool PermissionGranted = true;
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string DataPath = DefaultDataPath();

        private static string DefaultDataPath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RacingGame");
        }

        /// <summary>
        /// Destroys every object and forgets scenes, time, input and the device settings.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                foreach (GameObject go in Subtree(root))
                {
                    go.m_destroyed = true;
                    foreach (Component component in go.m_components)
                    {
                        component.m_destroyed = true;
                    }
                }
            }
            s_roots.Clear();
            s_components.Clear();
            s_pending.Clear();
            s_scenes.Clear();
            s_pendingScene = null;
            Errors.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            PermissionGranted = true;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            DataPath = DefaultDataPath();
            Time.Reset();
            Input.Clear();
            if (s_resetting != null)
            {
                s_resetting();
            }
        }

        public static void RegisterScene(string name, Action builder)
        {
            s_scenes[name] = builder;
        }

        public static void MouseDown(Vector2 position)
        {
            Input.s_mouseDown = true;
            Input.s_mousePosition = position;
        }

        public static void MouseUp(Vector2 position)
        {
            Input.s_mouseUp = true;
            Input.s_mousePosition = position;
        }

        public static void Touch(TouchPhase phase, Vector2 position)
        {
            Input.s_touches = new Touch[] { new Touch { phase = phase, position = position } };
        }

        public static void PressKey(KeyCode key)
        {
            Input.s_keys.Add(key);
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Round(seconds / Time.FRAME));
        }

        /// <summary>
        /// Runs frames until the count is reached or the game asks to quit.
        /// </summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                Frame();
            }
        }

        private static void Frame()
        {
            if (s_pendingScene != null)
            {
                LoadPendingScene();
            }
            Time.Advance();
            Component[] components = s_components.ToArray();
            foreach (Component component in components)
            {
                if (Runs(component) && !component.m_started)
                {
                    component.m_started = true;
                    component.Message("Start");
                }
            }
            foreach (Component component in components)
            {
                if (Runs(component) && component.m_started)
                {
                    component.Message("Update");
                }
            }
            foreach (Component component in components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.m_destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.RunCoroutines();
                }
            }
            if (s_tick != null)
            {
                s_tick();
            }
            Input.Clear();
            s_components.RemoveAll(c => c.m_destroyed);
        }

        private static bool Runs(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            return behaviour != null && !behaviour.m_destroyed && behaviour.m_awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void LoadPendingScene()
        {
            string name = s_pendingScene;
            s_pendingScene = null;
            // Objects not marked to keep are destroyed before the name is looked up, so an unknown
            // scene leaves nothing but the kept objects; Unity logs the error when LoadScene is
            // called and leaves the current scene in place.
            foreach (GameObject root in s_roots.ToArray())
            {
                if (!root.m_keep)
                {
                    Destroy(root);
                }
            }
            Action builder;
            if (!s_scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            s_building = true;
            try
            {
                builder();
            }
            finally
            {
                s_building = false;
            }
            Component[] pending = s_pending.ToArray();
            s_pending.Clear();
            foreach (Component component in pending)
            {
                if (!component.m_destroyed && component.gameObject.activeInHierarchy)
                {
                    Activated(component);
                }
            }
        }

        internal static void Register(Component component)
        {
            s_components.Add(component);
        }

        /// <summary>
        /// Awake once, then OnEnable, for a component whose object has become active in the hierarchy.
        /// While a scene builder runs they wait until the whole scene exists.
        /// </summary>
        internal static void Activated(Component component)
        {
            if (s_building)
            {
                if (!s_pending.Contains(component))
                {
                    s_pending.Add(component);
                }
                return;
            }
            if (!component.m_awoken)
            {
                component.m_awoken = true;
                component.Message("Awake");
            }
            Behaviour behaviour = component as Behaviour;
            bool enabled = behaviour == null || behaviour.enabled;
            if (enabled && !component.m_enableCalled && !component.m_destroyed && component.gameObject.activeInHierarchy)
            {
                component.m_enableCalled = true;
                component.Message("OnEnable");
            }
        }

        private static void Deactivated(Component component)
        {
            if (component.m_enableCalled)
            {
                component.m_enableCalled = false;
                component.Message("OnDisable");
            }
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.m_coroutines.Clear();
            }
        }

        /// <summary>
        /// Applies a change to an object's activity or parent, then sends the activation messages to
        /// every object under it whose activity in the hierarchy changed.
        /// </summary>
        internal static void ChangeHierarchy(GameObject target, Action change)
        {
            List<GameObject> subtree = Subtree(target);
            List<bool> before = new List<bool>();
            foreach (GameObject go in subtree)
            {
                before.Add(go.activeInHierarchy);
            }
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                bool now = subtree[i].activeInHierarchy;
                if (now == before[i])
                {
                    continue;
                }
                foreach (Component component in subtree[i].m_components.ToArray())
                {
                    if (component.m_destroyed)
                    {
                        continue;
                    }
                    if (now && subtree[i].activeInHierarchy)
                    {
                        Activated(component);
                    }
                    else if (!now)
                    {
                        Deactivated(component);
                    }
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> result = new List<GameObject>();
            AddSubtree(root.transform, result);
            return result;
        }

        private static void AddSubtree(Transform transform, List<GameObject> result)
        {
            result.Add(transform.gameObject);
            foreach (Transform child in transform.m_children.ToArray())
            {
                AddSubtree(child, result);
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in s_roots.ToArray())
            {
                foreach (GameObject go in Subtree(root))
                {
                    if (go.activeInHierarchy)
                    {
                        yield return go;
                    }
                }
            }
        }

        /// <summary>
        /// Every live component of type T on an active object, in hierarchy order.
        /// </summary>
        public static List<T> FindAll<T>() where T : Component
        {
            List<T> result = new List<T>();
            foreach (GameObject go in ActiveObjects())
            {
                foreach (Component component in go.m_components)
                {
                    if (component is T && !component.m_destroyed)
                    {
                        result.Add((T)component);
                    }
                }
            }
            return result;
        }

        internal static void ReportException(Object context, Exception e)
        {
            Errors.Add(e.GetType().Name + ": " + e.Message);
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + (context == null ? "" : context.name) + ")\n" + e.StackTrace);
        }

        internal static void Destroy(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            GameObject target = obj as GameObject;
            if (target == null)
            {
                Component component = (Component)obj;
                if (component.gameObject.activeInHierarchy)
                {
                    Deactivated(component);
                }
                if (component.m_awoken)
                {
                    component.Message("OnDestroy");
                }
                component.m_destroyed = true;
                component.gameObject.m_components.Remove(component);
                return;
            }
            List<GameObject> subtree = Subtree(target);
            foreach (GameObject go in subtree)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component component in go.m_components.ToArray())
                    {
                        Deactivated(component);
                    }
                }
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component component in go.m_components.ToArray())
                {
                    if (component.m_awoken)
                    {
                        component.Message("OnDestroy");
                    }
                    component.m_destroyed = true;
                }
                go.m_destroyed = true;
            }
            if (target.transform.m_parent != null)
            {
                target.transform.m_parent.m_children.Remove(target.transform);
            }
            else
            {
                s_roots.Remove(target);
            }
        }

        /// <summary>
        /// The serialized fields of a script: public or [SerializeField], neither static, readonly nor a delegate.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    // Any field type passes here, a Dictionary or an interface too, so Clone
                    // copies such fields as well; Unity serializes only supported types, and
                    // Instantiate leaves other fields at their initial values.
                    if (serialized && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        internal static void EmptySerializedCollections(Component component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                if (field.FieldType.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
                else if (typeof(IList).IsAssignableFrom(field.FieldType) && field.FieldType.IsGenericType)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        /// <summary>
        /// Instantiate: fresh components on a copy of the hierarchy, their serialized fields copied,
        /// and references into the original's hierarchy pointed at the matching copies.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component[]> pairs = new List<Component[]>();
            GameObject copy = CopyObject(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (Component[] pair in pairs)
            {
                foreach (FieldInfo field in SerializedFields(pair[0].GetType()))
                {
                    field.SetValue(pair[1], Remap(field.GetValue(pair[0]), map));
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (Component[] pair in pairs)
            {
                Register(pair[1]);
            }
            foreach (Component[] pair in pairs)
            {
                if (!pair[1].m_destroyed && pair[1].gameObject.activeInHierarchy)
                {
                    Activated(pair[1]);
                }
            }
            return map[original];
        }

        private static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_activeSelf = source.m_activeSelf;
            // Local values are copied even for the top object, so a clone of a child, made with no
            // parent, lands at the child's local position taken as a world position; Unity's
            // Instantiate keeps the original's world position and rotation, and it also copies
            // scale, which this Transform has none of.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.m_components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.m_gameObject = copy;
                copy.m_components.Add(clone);
                map[component] = clone;
                pairs.Add(new Component[] { component, clone });
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CopyObject(child.gameObject, map, pairs);
                s_roots.Remove(childCopy);
                childCopy.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object reference = value as Object;
            if (reference != null)
            {
                Object mapped;
                return map.TryGetValue(reference, out mapped) ? mapped : value;
            }
            IList list = value as IList;
            if (list == null)
            {
                // Any other reference, such as an instance of a plain serializable class, is
                // handed back as it is, so the original and the clone share it; Unity's
                // Instantiate gives the clone its own copy of such a value.
                return value;
            }
            IList copy = value is Array
                ? Array.CreateInstance(value.GetType().GetElementType(), list.Count)
                : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (value is Array)
                {
                    copy[i] = Remap(list[i], map);
                }
                else
                {
                    copy.Add(Remap(list[i], map));
                }
            }
            return copy;
        }
    }
}
