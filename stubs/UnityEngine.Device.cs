// Stand-ins for what a phone or an outside service answers: the Android plugin bridge
// (AndroidJavaClass, AndroidJavaObject), Social sign-in and Unity Ads. None of them is reachable
// here; they answer as the device would with no account and no ad network.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string m_className;

        public AndroidJavaObject(string className)
        {
            m_className = className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        /// <summary>
        /// UnityPlayer's currentActivity is the only static field there is.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            }
            return default(T);
        }

        /// <summary>
        /// The permission plugin's PermissionCheck answers at once, as the phone would, through
        /// UnitySendMessage to the AndroidNativeManager object.
        /// </summary>
        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Android " + m_className + "." + methodName);
            if (methodName != "PermissionCheck")
            {
                return;
            }
            GameObject receiver = GameObject.Find("AndroidNativeManager");
            if (receiver != null)
            {
                receiver.SendMessage("PermissionRequestCallbackInternal", Host.PermissionGranted ? "PERMISSION_GRANTED" : "PERMISSION_DENIED");
            }
        }
    }

    public static class Social
    {
        private static readonly LocalUser s_localUser = new LocalUser();

        public static ILocalUser localUser { get { return s_localUser; } }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social.ShowAchievementsUI");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social.ShowLeaderboardUI");
        }

        /// <summary>
        /// There is no account here: sign-in always answers false.
        /// </summary>
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social.localUser.Authenticate: no account on this device");
                callback(false);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>
    /// No ad network is reachable: nothing is ever ready, and a show fails.
    /// </summary>
    public static class Advertisement
    {
        public static string gameId { get; private set; }

        public static void Initialize(string id)
        {
            gameId = id;
            Debug.Log("Advertisement.Initialize: " + id);
        }

        public static bool IsReady(string placementId)
        {
            return false;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement.Show: " + placementId + " failed, no ad network");
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Failed);
            }
        }
    }
}
