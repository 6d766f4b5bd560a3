using UnityEngine;

/// <summary>
/// The aiming arrow; m_Color holds the colour of each ball number, number 1 at index 0.
/// </summary>
public class Arrow : MonoBehaviour
{
    public static Arrow instance;

    public Color[] m_Color;

    void Start()
    {
        instance = this;
    }
}
