// Stand-in for the Unity engine's runtime services: Time, Input, Application, Debug, Resources,
// ScriptableObject, audio, Animator, the plain render types and SceneManagement. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public enum KeyCode
    {
        None,
        Escape,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        IPhonePlayer,
        Android,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    /// <summary>
    /// Frames of 1/60 s; time and deltaTime follow timeScale.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// After each Advance, deltaTime is exactly 1/60 s times timeScale in this stub, whatever
        /// the frame took; Unity measures the real length of each frame.
        /// </summary>
        internal const float FRAME = 1f / 60f;
        private static float s_time;
        private static float s_deltaTime;
        private static int s_frameCount;

        public static float timeScale = 1;
        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float unscaledDeltaTime { get { return FRAME; } }
        public static int frameCount { get { return s_frameCount; } }

        internal static void Advance()
        {
            s_frameCount++;
            s_deltaTime = FRAME * timeScale;
            s_time += s_deltaTime;
        }

        internal static void Reset()
        {
            s_time = 0;
            s_deltaTime = 0;
            s_frameCount = 0;
            timeScale = 1;
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// What the host pressed holds for the next frame only.
    /// </summary>
    public static class Input
    {
        internal static bool s_mouseDown;
        internal static bool s_mouseUp;
        internal static Vector3 s_mousePosition;
        internal static Touch[] s_touches = new Touch[0];
        internal static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return s_mousePosition; } }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch[] touches { get { return s_touches; } }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) is tracked in this stub; Unity also reports the right and
            // middle buttons.
            return button == 0 && s_mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_mouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keys.Contains(key);
        }

        internal static void Clear()
        {
            s_mouseDown = false;
            s_mouseUp = false;
            s_touches = new Touch[0];
            s_keys.Clear();
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.DataPath; } }
        /// <summary>
        /// Always Android in this stub, while Unity reports the platform the player actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return Host.Reachability; } }

        public static void OpenURL(string url)
        {
            // The URL is only recorded and printed here; Unity hands it to the system to open.
            Host.OpenedUrls.Add(url);
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
            Console.WriteLine("Application.Quit");
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; Unity gives true only in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// The context object is ignored here; in Unity it links the message to that object in the
        /// Console.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogFormat(Object context, string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogWarningFormat(Object context, string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Only the constructor runs in this stub; Unity's CreateInstance also calls the new
            // object's Awake and OnEnable.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class GUIStyle
    {
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class ParticleSystem : Component
    {
    }

    public class Animator : Behaviour
    {
        internal string m_state;

        public void Play(string stateName)
        {
            // Only the state name is stored here; Unity's Animator starts that state's animation
            // and advances it each frame.
            m_state = stateName;
        }
    }

    public class AudioClip : Object
    {
        public int frequency;
        public int samples;
        public int channels;

        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
    }

    /// <summary>
    /// Plays in real time while its object is active; timeSamples advance each frame and loop or stop
    /// at the clip's end.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        private bool m_playing;
        private bool m_paused;
        private float m_time;

        public bool isPlaying { get { return m_playing && !m_paused; } }
        public int timeSamples { get { return clip == null ? 0 : (int)(m_time * clip.frequency); } }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            m_time = 0;
            m_playing = clip != null;
            m_paused = false;
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
            m_time = 0;
        }

        public void Pause()
        {
            m_paused = m_playing;
        }

        public void UnPause()
        {
            m_paused = false;
        }

        internal override void Message(string message)
        {
            if (message == "OnEnable" && playOnAwake)
            {
                Play();
            }
            else if (message == "OnDisable")
            {
                Stop();
            }
            else if (message == "Update" && isPlaying)
            {
                // Playback moves on a fixed 1/60 s per Update in this stub; Unity plays the clip
                // in real time, apart from frames.
                m_time += Time.unscaledDeltaTime;
                if (m_time >= clip.length)
                {
                    if (loop && clip.length > 0)
                    {
                        m_time -= clip.length;
                    }
                    else
                    {
                        Stop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads from the Resources folder beside the assemblies: ScriptableObjects from .json (fields by
    /// name), AudioClips from .wav and Textures from images.
    /// </summary>
    public static class Resources
    {
        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string full = Path.Combine(Root, path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(full) + ".*"))
            {
                Object asset = LoadFile(file, typeof(T));
                if (asset != null)
                {
                    return (T)asset;
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> assets = new List<T>();
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
            {
                return assets.ToArray();
            }
            string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                Object asset = LoadFile(file, typeof(T));
                if (asset != null)
                {
                    assets.Add((T)asset);
                }
            }
            return assets.ToArray();
        }

        private static Object LoadFile(string file, Type type)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            Object asset = null;
            if (extension == ".json" && typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                asset = (Object)Activator.CreateInstance(type, true);
                JsonConvert.PopulateObject(File.ReadAllText(file), asset);
            }
            else if (extension == ".wav" && type.IsAssignableFrom(typeof(AudioClip)))
            {
                asset = ReadWave(file);
            }
            else if ((extension == ".png" || extension == ".jpg") && type.IsAssignableFrom(typeof(Texture)))
            {
                // The image is not read in this stub, so the Texture has no size or pixels, unlike
                // one Unity loads.
                asset = new Texture();
            }
            if (asset != null)
            {
                asset.name = Path.GetFileNameWithoutExtension(file);
            }
            return asset;
        }

        /// <summary>
        /// Reads the format and the length of a RIFF wave file's sound data.
        /// </summary>
        private static AudioClip ReadWave(string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            AudioClip clip = new AudioClip();
            int bits = 16;
            for (int pos = 12; pos + 8 <= bytes.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(bytes, pos, 4);
                int size = BitConverter.ToInt32(bytes, pos + 4);
                if (id == "fmt ")
                {
                    clip.channels = BitConverter.ToInt16(bytes, pos + 10);
                    clip.frequency = BitConverter.ToInt32(bytes, pos + 12);
                    bits = BitConverter.ToInt16(bytes, pos + 22);
                }
                else if (id == "data")
                {
                    clip.samples = size / Math.Max(1, clip.channels * bits / 8);
                }
                pos += 8 + size + (size & 1);
            }
            return clip;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene loads at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.s_pendingScene = sceneName;
        }
    }
}
