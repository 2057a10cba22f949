using UnityEngine;

/// <summary>
/// Starts the services at launch: ads, social sign-in and, on Android, the storage permission.
/// </summary>
public class AppController : MonoSingleton<AppController>
{
    void Start()
    {
        AdManager.Instance.initialize();
        SocialManager.Instance.m_social.SignIn();

        // A denied storage permission quits the game.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidNativeManager.Instance.AndroidPerMissionCheck((bool granted) =>
            {
                if (!granted)
                {
                    Application.Quit();
                }
            });
        }
    }

    public bool IsInternetReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
