/*
 * Ends the level as a loss when a ball on the Bubble layer enters this trigger, after switching on
 * that ball's particle effect.
 */
using UnityEngine;
public class Wall : MonoBehaviour {
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

  
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Bubble"))
        {
            Debug.Log(" Thua o day");

            Ball ball = other.transform.GetComponent<Ball>();
            ball.m_particleMove.SetParticleState(true, 400, -1);
            GuiManager.instance.setWinLose(false);
        }
    }
   
   void w1OnCollisionEnter2D(Collision2D collision)
    {

    }
}
