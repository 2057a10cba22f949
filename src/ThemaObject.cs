/*
 * Caches its Animator, its own transform, and the main texture of the shared material on the first
 * Renderer found on itself or a child.
 */
using UnityEngine;

public class ThemaObject : MonoBehaviour
{
    [HideInInspector]
    public int m_idx;
    [HideInInspector]
    public Transform m_transform;

    private Animator m_ani;
    public Animator Ani { get { return m_ani; } }

    private Texture m_tex;
    public Texture Tex { get { return m_tex; } }

    void Awake()
    {
        m_ani = GetComponent<Animator>();
        m_transform = transform;
        // Needs a Renderer on this object or a child; with none, this line throws
        // NullReferenceException.
        m_tex = GetComponentInChildren<Renderer>().sharedMaterial.mainTexture;
    }
}
