using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the ball at the shooter, which stands at this object, and the next ball beside it; a tap
/// shoots the first toward the tapped point.
/// </summary>
public class BallShooterManager : MonoBehaviour
{
    public static BallShooterManager instance;

    public Vector3 m_PosNext;

    public Ball m_BallCurrent;

    public Ball m_BallNext;

    void Start()
    {
        instance = this;
        GameManager.m_state = GameManager.STATE.STATE_WAITING_SHOOT;
        m_BallCurrent = createBall(transform.position);
        m_BallNext = createBall(m_PosNext);
    }

    void Update()
    {
        if (GameManager.m_state == GameManager.STATE.STATE_WAITING_SHOOT && Input.GetMouseButtonUp(0))
        {
            Vector2 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
            direction.Normalize();
            GameManager.m_state = GameManager.STATE.STATE_MOVE_APTER_SHOOT;
            SoundEngine.instance.PlayOneShotRandomAudioSource(SoundEngine.instance.m_Shoot);
            m_BallCurrent.Shoot(direction);
        }
        else if (GameManager.m_state == GameManager.STATE.STATE_AUTO_ADD_BALL_TO_CENTER)
        {
            m_BallCurrent = m_BallNext;
            m_BallCurrent.transform.position = transform.position;
            m_BallNext = createBall(m_PosNext);
            GameManager.m_state = GameManager.STATE.STATE_WAITING_SHOOT;
        }
    }

    private Ball createBall(Vector3 position)
    {
        Ball ball = Instantiate(LevelManager.instance.m_BallPrefab).GetComponent<Ball>();
        ball.transform.position = position;
        ball.initRandom();
        ball.m_State = Ball.BALL_STATE.SATE_WATITING_SHOOT;
        return ball;
    }

    /// <summary>
    /// Gives each waiting ball whose colour has left the board a colour still on it.
    /// </summary>
    public void CheckAllBallWillShootMarkInBoard()
    {
        List<int> alive = LevelManager.instance.getListIntNumberAlive();
        foreach (Ball ball in new Ball[] { m_BallCurrent, m_BallNext })
        {
            if (ball.m_State == Ball.BALL_STATE.SATE_WATITING_SHOOT && !alive.Contains(ball.m_numBer))
                ball.initRandom();
        }
    }
}
