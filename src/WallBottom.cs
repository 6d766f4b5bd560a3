/*
 * A bottom trigger with two modes chosen by m_isCheckDestroy. In destroy mode it scores and
 * removes falling balls according to where they land; otherwise it turns balls that enter it a
 * second time into dropping balls and checks for a win.
 */
using UnityEngine;

public class WallBottom : MonoBehaviour {
    public bool m_isCheckDestroy = false;


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (m_isCheckDestroy)
        {
              

            if (other.gameObject.layer == LayerMask.NameToLayer("BubbleDrop"))
            {

                Ball ball = other.GetComponent<Ball>();
                ball.stopMove();
                // The ball stops, is set upright and hides its sprite while the destroy particles
                // and score popup play.
                other.gameObject.transform.rotation = Quaternion.identity;
                ball.m_particleDestroy.gameObject.SetActive(true);
                ball.m_ScoreEffect.SetActive(true);
                ball.m_SpriteRenderer.enabled = false;

                // Six x bands pay 100, 200, 300, 300, 200 and 100 from left to right, each with
                // its own audio source, so explosions in different bands can sound together while
                // one band never overlaps itself; for example, x = 13 earns 300 on source 2.
                if (other.transform.position.x < 9.1f)
                {
                    ScoreControl.m_CurrentScore += 100;
                    ball.m_ScoreEffect.GetComponent<Animator>().Play("AddScoreEffect100");
                    SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_audioSourceArray[0],SoundEngine.instance.m_Explotion);
                }else if(other.transform.position.x < 12f)
                {
                    ScoreControl.m_CurrentScore += 200;
                    ball.m_ScoreEffect.GetComponent<Animator>().Play("AddScoreEffect200");
                    SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_audioSourceArray[1], SoundEngine.instance.m_Explotion);
                }else if (other.transform.position.x < 15.5f)
                {
                    ScoreControl.m_CurrentScore += 300;
                    ball.m_ScoreEffect.GetComponent<Animator>().Play("AddScoreEffect300");
                    SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_audioSourceArray[2],SoundEngine.instance.m_Explotion) ;
                }else if(other.transform.position.x < 18.5)
                {
                    ScoreControl.m_CurrentScore += 300;
                    ball.m_ScoreEffect.GetComponent<Animator>().Play("AddScoreEffect300");
                    SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_audioSourceArray[3], SoundEngine.instance.m_Explotion);
                }else if(other.transform.position.x < 22f)
                {
                    ScoreControl.m_CurrentScore += 200;
                    ball.m_ScoreEffect.GetComponent<Animator>().Play("AddScoreEffect200");
                    SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_audioSourceArray[4], SoundEngine.instance.m_Explotion);
                }else
                {
                    ScoreControl.m_CurrentScore += 100;
                    ball.m_ScoreEffect.GetComponent<Animator>().Play("AddScoreEffect100");
                    SoundEngine.instance.PlayOneShot(SoundEngine.instance.m_audioSourceArray[5], SoundEngine.instance.m_Explotion);

                }

                LevelManager.m_CountBallNeedDestroy--;
                // Destruction waits 1.5 seconds so the effect and the score animation can finish.
                Destroy(other.gameObject,1.5f);

                

                GuiManager.instance.updateSlider();

                

            }
        }else
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("BubblePre"))
            {
                Ball ball = other.transform.GetComponent<Ball>();
                // The first entry only marks the ball; it becomes a drop on its next entry.
                if(ball.m_isPassBottomBegin == false)
                {
                    ball.m_isPassBottomBegin = true;
                    return;
                }
                ball.setBallToDropStyleWhenColliBottom();
              
               
                ball.m_State = Ball.BALL_STATE.STATE_DROP;
                ball.m_SpriteRenderer.sortingOrder = 5;
                // Detaching keeps the world position, so the ball falls free of its former parent.
                other.gameObject.transform.SetParent(null);

                // A win is checked right after each drop; otherwise the state switches to adding
                // the next ball to the centre.
                if (LevelManager.instance.checkWin())
                {
                    GuiManager.instance.setWinLose(true);
                }
                else
                {
                    GameManager.m_state = GameManager.STATE.STATE_AUTO_ADD_BALL_TO_CENTER;
                }
            }

        }
    }
}
