using UnityEngine;

/// <summary>
/// Lobby menu panel of the vehicles.
/// </summary>
public class VehiclePanel : UIBase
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
