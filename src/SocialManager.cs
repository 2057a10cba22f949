/*
 * Creates the Google Play Games platform in Awake, calls its Init, and exposes it as m_social.
 */
using UnityEngine;

public class SocialManager : MonoSingleton<SocialManager>
{
    public ISocialPlatform m_social;

    private void Awake()
    {
        base.Awake();

        m_social = new SocialGooglePlayGames();
        m_social.Init();
    }
}
