/*
 * Holds one anchor transform per lobby menu; each public Move method copies that anchor's position
 * and rotation onto the camera at once, with no blend.
 */
using UnityEngine;

/// <summary>
/// Puts the lobby camera at the anchor of each lobby menu.
/// </summary>
public class CameraMan : MonoBehaviour
{
    [SerializeField] Transform m_startAnchor;
    [SerializeField] Transform m_themaAnchor;
    [SerializeField] Transform m_vehicleAnchor;
    [SerializeField] Transform m_recordAnchor;
    [SerializeField] Transform m_optionAnchor;

    public void MoveLobbyStartPanel()
    {
        MoveTo(m_startAnchor);
    }

    public void MoveLobbyThemaPanel()
    {
        MoveTo(m_themaAnchor);
    }

    public void MoveLobbyVehiclePanel()
    {
        MoveTo(m_vehicleAnchor);
    }

    public void MoveLobbyRecordPanel()
    {
        MoveTo(m_recordAnchor);
    }

    public void MoveLobbyOptionPanel()
    {
        MoveTo(m_optionAnchor);
    }

    void MoveTo(Transform anchor)
    {
        // An anchor left unset makes this line throw.
        transform.position = anchor.position;
        transform.rotation = anchor.rotation;
    }
}
