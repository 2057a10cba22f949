/*
 * Marks the object to survive scene loads in Awake when its serialized flag is set.
 */
using UnityEngine;

public class DontDestroyObject : MonoBehaviour
{
    [SerializeField]
    bool m_IsDontDestroy;

    private void Awake()
    {
        if(m_IsDontDestroy)
        {
            DontDestroyOnLoad(this);
        }
    }
}
