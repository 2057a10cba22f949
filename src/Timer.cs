/*
 * Measures elapsed game time and supports pausing. StartTimer records Time.time and starts a
 * coroutine that updates m_elapsedTime every frame. While paused, the coroutine updates
 * m_stopElapsedTime instead. ResumeTimer moves the start time forward by the paused span, so
 * ElapsedTime carries on from where it froze.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour
{
    private float m_elapsedTime;
    public float ElapsedTime { get { return m_elapsedTime; } }

    private bool m_isPaused = false;
    private float m_startTime;

    private float m_stopElapsedTime;

    public void StartTimer()
    {
        m_startTime = Time.time;
        m_isPaused = false;
        m_elapsedTime = 0;
        StartCoroutine("CoUpdateTimer");
    }

    public void PauseTimer()
    {
        m_isPaused = true;
    }

    public void ResumeTimer()
    {
        m_isPaused = false;
        // For example, if the timer paused at an elapsed time of 10 and resumes when the stopped
        // reading is 13, the start moves 3 seconds later and the elapsed time continues from 10.
        m_startTime = m_startTime + (m_stopElapsedTime - m_elapsedTime);
        m_stopElapsedTime = 0;
    }

    public void StopTimer()
    {
        m_isPaused = false;
        m_elapsedTime = 0;
        m_stopElapsedTime = 0;
        StopCoroutine("CoUpdateTimer");
    }

    IEnumerator CoUpdateTimer()
    {
        while(true)
        {
            if(!m_isPaused)
            {
                m_elapsedTime = Time.time - m_startTime;
            }
            else
            {
                m_stopElapsedTime = Time.time - m_startTime;
            }
            yield return null;
        }
    }
}
