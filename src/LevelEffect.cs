using UnityEngine;

public class LevelEffect : MonoBehaviour
{
    /// <summary>
    /// Balls that joined the board outside a player's shot.
    /// </summary>
    public static int m_CountBubbleShootAndCollider;
}
