/*
 * Plays music and sound effects through small pools of Speaker objects. Start loads every clip
 * under the Resources folders Bgm and SE into one table keyed by clip name. It then builds one
 * looping BGM speaker and ten one-shot SE speakers under their holders, and applies the saved
 * on/off settings by toggling the holders. Play looks up a clip by name and gives it to a free
 * speaker, crossfading BGM volume with DOTween. A coroutine can switch the BGM to a random track
 * near the end of the current one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class SoundManager : MonoSingleton<SoundManager>
{
    /// <summary>
    /// Start uses these counts to size the pools, so they limit how many sounds can overlap.
    /// </summary>
    public const int MAX_BGM_POOL_SIZE = 1;
    public const int MAX_SE_POOL_SIZE = 10;
    /// <summary>
    /// One table holds both folders, so a BGM clip and an SE clip with the same name would make Add
    /// throw ArgumentException.
    /// </summary>
    private Dictionary<string, SoundPackage> m_soundPackages;
    [SerializeField]
    private Transform m_bgmHolder;
    [SerializeField]
    private Transform m_seHolder;
    [SerializeField]
    private List<Speaker> m_bgmSpeakerPool;
    [SerializeField]
    private List<Speaker> m_seSpeakerPool = new List<Speaker>();
    /// <summary>
    /// Index of the last randomly chosen track, so the next pick can differ from it.
    /// </summary>
    private int m_randIndex = -1;
    /// <summary>
    /// Set once a track change has been triggered, so only one change starts while playback stays
    /// past the 80 percent mark.
    /// </summary>
    private bool m_isChanging = false;

    void Start()
    {
        // If either holder is missing, Start returns before m_soundPackages is created, so later
        // Play calls have no table to read.
        if (!m_bgmHolder || !m_seHolder)
        {
            return;
        }

        m_soundPackages = new Dictionary<string, SoundPackage>();
        LoadResources(SoundType.Bgm);
        LoadResources(SoundType.SE);

        CreateSpeaker(MAX_BGM_POOL_SIZE, SoundType.Bgm);
        CreateSpeaker(MAX_SE_POOL_SIZE, SoundType.SE);

        // Turning a holder off stops all of its speakers, which is how the saved BGM and SE
        // switches mute sound.
        SetActiveBgm(DataManager.Instance.m_gamePlayData.m_isBGM);
        SetActiveSE(DataManager.Instance.m_gamePlayData.m_isSE);

    }

    /// <summary>
    /// The AudioSource is added before Speaker, so Speaker.Awake finds it with GetComponent instead
    /// of adding a second one.
    /// </summary>
    private void CreateSpeaker(int size, SoundType type)
    {
        GameObject speakerObject;
        for (int i = 0; i < size; i++)
        {
            if (type == SoundType.Bgm)
            {
                speakerObject = new GameObject("Bgm_Speaker");
                speakerObject.transform.SetParent(m_bgmHolder);
                speakerObject.AddComponent<AudioSource>();
                Speaker speaker = speakerObject.AddComponent<Speaker>();
                speaker.m_sound.playOnAwake = true;
                speaker.m_sound.loop = true;

                m_bgmSpeakerPool.Add(speaker);
            }
            else if (type == SoundType.SE)
            {
                speakerObject = new GameObject("SE_Speaker");
                speakerObject.transform.SetParent(m_seHolder);
                speakerObject.AddComponent<AudioSource>();
                Speaker speaker = speakerObject.AddComponent<Speaker>();
                speaker.m_sound.playOnAwake = false;
                speaker.m_sound.loop = false;

                m_seSpeakerPool.Add(speaker);
            }
        }
    }

    /// <summary>
    /// Each clip's name becomes its key. An empty or missing folder adds nothing.
    /// </summary>
    public void LoadResources(SoundType type)
    {
        if (type == SoundType.Bgm)
        {
            AudioClip[] soundResources = Resources.LoadAll<AudioClip>("Bgm");
            if(soundResources == null || soundResources.Length == 0)
            {
                return;
            }
            for (int i = 0; i < soundResources.Length; i++)
            {
                m_soundPackages.Add(soundResources[i].name, new SoundPackage(soundResources[i], type));
            }
        }
        else if (type == SoundType.SE)
        {
            AudioClip[] soundResources = Resources.LoadAll<AudioClip>("SE");
            if (soundResources == null || soundResources.Length == 0)
            {
                return;
            }
            for (int i = 0; i < soundResources.Length; i++)
            {
                m_soundPackages.Add(soundResources[i].name, new SoundPackage(soundResources[i], type));
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if name was never loaded. prevFadeOut and curFadeIn are in
    /// seconds. The BGM volume target is 0.5.
    /// </summary>
    public void Play(string name, SoundType type, SoundPlayType playType, float prevFadeOut = 1.0f, float curFadeIn = 1.0f)
    {
        SoundPackage package = m_soundPackages[name];
        if (type == SoundType.Bgm)
        {
            for (int i = 0; i < m_bgmSpeakerPool.Count; i++)
            {
                Speaker speaker = m_bgmSpeakerPool[i];
                // A speaker with no clip, or one stopped or paused, starts at once and fades its
                // volume to 0.5 over curFadeIn seconds.
                if (!speaker.m_sound.clip || !speaker.m_sound.isPlaying)
                {
                    speaker.m_sound.clip = package.Clip;
                    speaker.m_sound.DOFade(0.5f, curFadeIn);
                    speaker.m_playType = playType;
                    speaker.m_sound.Play();
                    return;
                }
                // DOKill cancels any fade still running before the fade-out, and the clip swap
                // waits for that fade to finish.
                if (speaker.m_sound.isPlaying)
                {
                    speaker.m_sound.DOKill();
                    // The callback captures speaker and package, so once the old clip reaches
                    // silence the new clip starts on this same speaker.
                    speaker.m_sound.DOFade(0, prevFadeOut).onComplete = delegate
                    {
                        speaker.m_sound.clip = package.Clip;
                        speaker.m_sound.DOFade(0.5f, curFadeIn);
                        speaker.m_playType = playType;
                        speaker.m_sound.Play();
                    };
                    return;
                }
            }
        }
        else if (type == SoundType.SE)
        {
            foreach (Speaker speaker in m_seSpeakerPool)
            {
                // A free speaker that last held the same clip is restarted, so one clip never
                // overlaps itself; another free speaker takes the new clip. If no speaker is free
                // the sound is dropped.
                if (speaker.m_playType == SoundPlayType.None || !speaker.m_sound.isPlaying || !speaker.m_sound.clip)
                {
                    if (speaker.m_sound.clip)
                    {
                        //사운드 겹침 연주 방지
                        if (speaker.m_sound.clip.name == package.Clip.name)
                        {
                            speaker.m_sound.clip = package.Clip;
                            speaker.m_playType = playType;
                            speaker.m_sound.Stop();
                            speaker.m_sound.Play();
                            return;
                        }
                    }
                    speaker.m_sound.clip = package.Clip;
                    speaker.m_playType = playType;
                    speaker.m_sound.Stop();
                    speaker.m_sound.Play();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Stop, Pause and UnPause act on every speaker of the given type.
    /// </summary>
    public void Stop(SoundType type)
    {
        if (type == SoundType.Bgm)
        {
            foreach (var speaker in m_bgmSpeakerPool)
            {
                speaker.m_sound.Stop();
            }
        }
        else if (type == SoundType.SE)
        {
            foreach (var speaker in m_seSpeakerPool)
            {
                speaker.m_sound.Stop();
            }
        }
    }

    public void Pause(SoundType type)
    {
        if (type == SoundType.Bgm)
        {
            foreach (var speaker in m_bgmSpeakerPool)
            {
                speaker.m_sound.Pause();
            }
        }
        else if (type == SoundType.SE)
        {
            foreach (var speaker in m_seSpeakerPool)
            {
                speaker.m_sound.Pause();
            }
        }
    }

    public void UnPause(SoundType type)
    {
        if (type == SoundType.Bgm)
        {
            foreach (var speaker in m_bgmSpeakerPool)
            {
                speaker.m_sound.UnPause();
            }
        }
        else if (type == SoundType.SE)
        {
            foreach (var speaker in m_seSpeakerPool)
            {
                speaker.m_sound.UnPause();
            }
        }
    }

    public void SetActiveBgm(bool active)
    {
        m_bgmHolder.gameObject.SetActive(active);
    }

    public void SetActiveSE(bool active)
    {
        m_seHolder.gameObject.SetActive(active);
    }

    /// <summary>
    /// Started by its string name so that StopRandomBgm can stop it by the same name.
    /// </summary>
    public void PlayRandomBgm()
    {
        StartCoroutine("CoCheckRandomBgm");
    }
    public void StopRandomBgm()
    {
        StopCoroutine("CoCheckRandomBgm");
    }

    IEnumerator CoCheckRandomBgm()
    {
        while(true)
        {
            if(m_bgmSpeakerPool != null && m_bgmSpeakerPool.Count > 0)
            {
                // Reads only the first BGM speaker, which must already have a clip, so Play must
                // have started a track before this runs.
                int playedSamples = m_bgmSpeakerPool[0].m_sound.timeSamples;
                int clipSamples = m_bgmSpeakerPool[0].m_sound.clip.samples;
                // For example, with a clip of 1,000,000 samples, the change triggers at 800,000.
                // The flag stays set through the fade-out, while the old clip is still past the
                // mark, and clears once the new clip starts below it.
                if (playedSamples >= clipSamples * .8f && !m_isChanging)
                {
                    m_isChanging = true;
                    // Random.Range(0, 3) with integer arguments returns 0, 1 or 2.
                    int randIndex = CheckRandIndex(Random.Range(0, 3));
                    if (randIndex == 0)
                        Play("BGM_1", SoundType.Bgm, SoundPlayType.Full);
                    else if (randIndex == 1)
                        Play("BGM_2", SoundType.Bgm, SoundPlayType.Full);
                    else
                        Play("BGM_3", SoundType.Bgm, SoundPlayType.Full);
                }
                else if (playedSamples < clipSamples * .8f)
                {
                    m_isChanging = false;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Rerolls until the index differs from the previous pick, then stores it. For example, if the
    /// last pick was 1 and the rolls give 1 then 2, it returns and stores 2.
    /// </summary>
    private int CheckRandIndex(int index)
    {
        if(index == m_randIndex)
        {
            return m_randIndex = CheckRandIndex(Random.Range(0, 3));
        }
        return m_randIndex = index;
    }
}
