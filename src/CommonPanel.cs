using UnityEngine;

/// <summary>
/// Panel shared by every screen; its none-touch area blocks input while it is on.
/// </summary>
public class CommonPanel : UIBase
{
    [SerializeField] UIPanel m_panel;
    [SerializeField] GameObject m_noneTouchArea;

    public override string Name { get { return gameObject.name; } }
    public override int Depth
    {
        get { return m_panel.depth; }
        set
        {
            m_panel.depth = value;
        }
    }

    public void SetActiveNoneTouchArea(bool active)
    {
        m_noneTouchArea.SetActive(active);
    }
}
