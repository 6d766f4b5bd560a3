/*
 * Exposes the ball and bird sprite sets through a static instance assigned in Start.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour {

    public Sprite[] m_BallSpriteStyle1;

    public Sprite[] m_BirdSpriteStyle1;


    public static SpriteManager instance;
	void Start () {
        instance = this;
	}
	
	void Update () {
	
	}
}
