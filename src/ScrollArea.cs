/*
 * Holds a UIDragScrollView reference set in the Inspector; Start does nothing.
 */
using UnityEngine;

public class ScrollArea : MonoBehaviour
{
    [SerializeField]
    [Header("[UIDragScrollView을 등록해주세요]")]
    private UIDragScrollView m_scroll;
    void Start()
    {

    }
}
