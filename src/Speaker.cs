/*
 * Keeps one AudioSource, reusing an existing one or adding one on Awake, plus the play type last
 * assigned.
 */
using UnityEngine;

public class Speaker : MonoBehaviour
{
    public AudioSource m_sound;
    public SoundPlayType m_playType;

    private void Awake()
    {
        m_sound = GetComponent<AudioSource>();
        if (!m_sound)
        {
            m_sound = gameObject.AddComponent<AudioSource>();
        }
    }
}
