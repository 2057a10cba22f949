/*
 * Pairs an audio clip with its sound type; SoundManager.LoadResources builds one per loaded clip.
 */
using UnityEngine;

public class SoundPackage
{
    private AudioClip m_clip;
    public AudioClip Clip { get { return m_clip; } }
    private SoundType m_type;
    public SoundType Type { get { return m_type; } }

    public SoundPackage(AudioClip clip, SoundType type)
    {
        m_clip = clip;
        m_type = type;
    }
}
