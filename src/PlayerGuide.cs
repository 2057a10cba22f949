using UnityEngine;

/// <summary>
/// Guide of the player's vehicle along the road, held by GameManager and RoadManager.
/// </summary>
public class PlayerGuide : MonoBehaviour
{
}
