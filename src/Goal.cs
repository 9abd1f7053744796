using UnityEngine;

/// <summary>
/// Marks the goal the players attack; shots aim at its transform and measure distance to its x.
/// </summary>
public class Goal : MonoBehaviour
{
}
