using UnityEngine;

/// <summary>
/// Lobby menu panel of the road themes.
/// </summary>
public class ThemaPanel : UIBase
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
