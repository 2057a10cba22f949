using System;
using UnityEngine;

/// <summary>
/// Base of every UI panel. Panels register their handlers on OnEnableEvent and OnFinishedEvent.
/// </summary>
public abstract class UIBase : MonoBehaviour
{
    public Action OnEnableEvent;
    public Action OnFinishedEvent;

    public abstract string Name { get; }
    public abstract int Depth { get; set; }

    protected virtual void OnEnable()
    {
        if (OnEnableEvent != null)
        {
            OnEnableEvent();
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Runs the finish step, then switches the panel off.
    /// </summary>
    public void RunFinishAndInactive()
    {
        if (OnFinishedEvent != null)
        {
            OnFinishedEvent();
        }
        SetActive(false);
    }
}
