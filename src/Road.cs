using UnityEngine;

/// <summary>
/// The road of a race, laid along its spline.
/// </summary>
public class Road : MonoBehaviour
{
    [SerializeField]
    private Spline m_spline;
    public Spline Spline { get { return m_spline; } }

    /// <summary>
    /// Readies the road for a race.
    /// </summary>
    public void ResetRoad()
    {
        gameObject.SetActive(true);
    }
}
