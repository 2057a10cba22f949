using UnityEngine;

/// <summary>
/// 3D view beside the lobby's start menu.
/// </summary>
public class Lobby3DPanel : UIBase
{
    [SerializeField] UIPanel m_panel;

    public override string Name { get { return gameObject.name; } }
    public override int Depth
    {
        get { return m_panel.depth; }
        set
        {
            m_panel.depth = value;
        }
    }
}
