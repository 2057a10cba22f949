/*
 * Singleton registry of UI panels. GetPanel looks up a live panel by type; failing that, it
 * instantiates the matching prefab and registers it, so later lookups return the same instance. A
 * small action stack lets callers defer work: DequeueMessage pops the most recently pushed action
 * and runs it one frame later.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelManager : MonoSingleton<PanelManager>
{
    [SerializeField]
    [Header("[하이라키에서 Panel의 부모가 될 디폴트 오브젝트를 등록해주세요]")]
    Transform parentHolder;

    [SerializeField]
    [Header("[모든 UI 패널 프리팹을 등록해주세요]")]
    List<UIBase> panelPrefabs = new List<UIBase>();

    [SerializeField]
    [Header("[현재 하이라키에 생성되어있는 모든 패널을 등록해주세요]")]
    List<UIBase> usePanelList = new List<UIBase>();

    /// <summary>
    /// Last in, first out: despite the method names, the action pushed last runs first.
    /// </summary>
    Stack<System.Action> m_messageStack = new Stack<System.Action>();
    public void EnqueueMessage(System.Action action)
    {
        m_messageStack.Push(action);
    }

    public void DequeueMessage()
    {
        // An empty stack is ignored.
        if (m_messageStack.Count < 1)
        {
            return;
        }
        StartCoroutine(CoDequeuMessage(m_messageStack.Pop()));
    }

    System.Collections.IEnumerator CoDequeuMessage(System.Action msg)
    {
        // Waiting one frame makes the action run after the caller's current frame work, not inside
        // the call.
        yield return null;
        msg();
    }

    public T GetPanel<T>() where T : UIBase
    {
        if(usePanelList == null)
        {
            return null;
        }

        for (int i = 0; i < usePanelList.Count; i++)
        {
            // Matching uses is, so a subclass of T also matches; the first registered match wins.
            if (usePanelList[i] is T)
            {
                return usePanelList[i] as T;
            }
        }

        for (int i = 0; i < panelPrefabs.Count; i++)
        {
            if (panelPrefabs[i] is T)
            {
                UIBase newPanel;
                if (parentHolder)
                {
                    newPanel = Instantiate(panelPrefabs[i], parentHolder);
                }
                else
                {
                    newPanel = Instantiate(panelPrefabs[i]);
                }
                // Instantiate appends "(Clone)" to the copy's name; this sets it back to the
                // prefab's Name.
                newPanel.name = panelPrefabs[i].Name;
                // Registering the copy makes the next lookup find it instead of instantiating
                // again.
                usePanelList.Add(newPanel);

                return newPanel as T;
            }
        }

        // Null when neither a live panel nor a prefab of type T exists.
        return null;
    }


    /// <summary>
    /// Same lookup as GetPanel&lt;T&gt;(), but the found or new panel is also shown or hidden
    /// through its SetActive.
    /// </summary>
    public T GetPanel<T>(bool active) where T : UIBase
    {
        if (usePanelList == null)
        {
            return null;
        }

        for (int i = 0; i < usePanelList.Count; i++)
        {
            if (usePanelList[i] is T)
            {
                if (active)
                {
                   usePanelList[i].SetActive(true);
                }
                else
                {
                   usePanelList[i].SetActive(false);
                }
                return usePanelList[i] as T;
            }
        }

        for (int i = 0; i < panelPrefabs.Count; i++)
        {
            if (panelPrefabs[i] is T)
            {
                UIBase newPanel;
                if (parentHolder)
                {
                    newPanel = Instantiate(panelPrefabs[i], parentHolder);
                }
                else
                {
                    newPanel = Instantiate(panelPrefabs[i]);
                }
                newPanel.name = panelPrefabs[i].Name;
                if (active)
                {
                    newPanel.SetActive(true);
                }
                else
                {
                    newPanel.SetActive(false);
                }
                usePanelList.Add(newPanel);

                return newPanel as T;
            }
        }

        return null;
    }

    public void SetPanel(UIBase panel)
    {
        if(usePanelList == null)
        {
            return;
        }

        // Duplicates are ignored, so each panel is registered only once.
        if (usePanelList.Contains(panel))
        {
            return;
        }

        usePanelList.Add(panel);
    }

    public void RemovePanel(UIBase panel)
    {
        if(usePanelList == null)
        {
            return;
        }
        usePanelList.Remove(panel);
    }
}
