using UnityEngine;

/// <summary>
/// A pooled fence or score pickup placed on the road by RoadManager.
/// </summary>
public class Obstacle : MonoBehaviour
{
    public ObstacleType m_obstacleType;
    [HideInInspector]
    public float m_splinePos;
    [HideInInspector]
    public Transform m_transform;

    public bool ActiveSelf { get { return gameObject.activeSelf; } }

    void Awake()
    {
        m_transform = transform;
    }
}
