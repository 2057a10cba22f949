/*
 * Wraps a callback that receives the event itself. Run invokes it, and m_isPlayed is not changed
 * here.
 */
using UnityEngine;
using System;

public class SplineEvent
{
    public bool m_isPlayed = false;
    Action<SplineEvent> m_eventAction;
    public SplineEvent(Action<SplineEvent> ev)
    {
        m_eventAction = ev;
    }

    public void Run()
    {
        m_eventAction(this);
    }
}
