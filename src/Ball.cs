/*
 * A bubble in a grid-based shooter, driven by Unity physics and the shared managers. BallInit or
 * initRandom sets its number, sprite and grid position, and Shoot gives it a velocity. When a
 * moving ball hits another Ball, OnCollisionEnter2D freezes it and snaps it into the grid through
 * LevelManager. It can also set a flag so that the next Update records the ball in the grid,
 * destroys matching neighbours, clears isolated balls and either declares a win or moves the game
 * state on. Numbers 10 and 11 or more get special collision behaviour. setAnimPushDestroy and
 * setBallToDropStyleWhenColliBottom turn the ball into a falling body.
 */
using System;
using UnityEngine;

public class Ball : MonoBehaviour
{
	public enum BALL_STATE
	{
		STATE_INIT,
		SATE_WATITING_SHOOT,
		STATE_MOVE,
		STATE_IDE,
		STATE_DROP
	}

	public Ball.BALL_STATE m_State;

	public float m_Speed = 30f;

	public SpriteRenderer m_SpriteRenderer;

	/// <summary>
	/// Colour or kind of the ball: 0 leaves the sprite unset, 1 to 10 select sprite number-1, and
	/// 11 or more share sprite index 10 and drive the child BallBird; setFlyBird resets it to 0.
	/// </summary>
	public int m_numBer;

	private Rigidbody2D m_Rigidbody2D;

	public int m_row;

	public int m_col;

	/// <summary>
	/// Set on a sticking collision so that grid registration and match handling run once, in the
	/// next Update, rather than inside the physics callback.
	/// </summary>
	private bool m_isNeedNeighbourNextUpdate;

	public PhysicsMaterial2D m_physicMaterialDrop;

	public ParticleSystem m_particleDestroy;

	public MyParticalSystemControl m_particleMove;

	public GameObject m_ScoreEffect;

	public ParticleSystem m_Particlr;

	public bool m_isPassBottomBegin;

	public BallBird m_BallBird;

	public void changeColor()
	{
		// Needs m_numBer of at least 1, since number 1 maps to colour index 0.
		this.m_Particlr.startColor = Arrow.instance.m_Color[this.m_numBer - 1];
	}

	/// <summary>
	/// The sprite and body are touched only when number is positive; for example, 4 uses sprite
	/// index 3, and 15 uses index 10. The Rigidbody2D is fetched lazily because this can run before
	/// Start.
	/// </summary>
	public void BallInit(int number, bool isKinematic, int row, int col, Ball.BALL_STATE state)
	{
		this.m_State = state;
		this.m_numBer = number;
		if (number > 0)
		{
			if (number < 11)
			{
				this.m_SpriteRenderer.sprite = SpriteManager.instance.m_BallSpriteStyle1[number - 1];
			}
			else
			{
				this.m_SpriteRenderer.sprite = SpriteManager.instance.m_BallSpriteStyle1[10];
			}
			if (this.m_Rigidbody2D == null)
			{
				this.m_Rigidbody2D = base.GetComponent<Rigidbody2D>();
			}
			this.m_Rigidbody2D.isKinematic = isKinematic;
		}
		this.m_col = col;
		this.m_row = row;
		this.m_isNeedNeighbourNextUpdate = false;
		if (this.m_particleMove != null)
		{
			this.m_particleMove.SetParticleState(false, -1, -1f);
		}
		// BallBird.init reads this ball's number through its parent, so it must run after m_numBer
		// is assigned above.
		if (this.m_numBer >= 11)
		{
			this.m_BallBird.init();
		}
	}

	/// <summary>
	/// Row and column are reset to 0, and DestroyAllNeighbours skips a ball in that position.
	/// </summary>
	public void initRandom()
	{
		int randomIntBallInList = LevelManager.instance.getRandomIntBallInList();
		this.m_numBer = randomIntBallInList;
		if (randomIntBallInList > 0)
		{
			this.m_SpriteRenderer.sprite = SpriteManager.instance.m_BallSpriteStyle1[randomIntBallInList - 1];
		}
		if (this.m_Rigidbody2D == null)
		{
			this.m_Rigidbody2D = base.GetComponent<Rigidbody2D>();
		}
		this.m_Rigidbody2D.isKinematic = false;
		this.m_col = 0;
		this.m_row = 0;
		if (this.m_particleMove != null)
		{
			this.m_particleMove.SetParticleState(false, -1, -1f);
		}
	}

	private void Start()
	{
		this.m_Rigidbody2D = base.GetComponent<Rigidbody2D>();
	}

	private void Update()
	{
		// Order matters: the ball is written into the grid before neighbours are searched, and
		// matches are resolved before the win check and the refresh of alive numbers and shooter
		// marks.
		if (this.m_isNeedNeighbourNextUpdate)
		{
			LevelManager.instance.SetPosBallInArrayGrid(this);
			this.m_isNeedNeighbourNextUpdate = false;
			this.DestroyAllNeighbours();
			if (LevelManager.instance.checkWin())
			{
				GuiManager.instance.setWinLose(true);
			}
			else
			{
				GameManager.m_state = GameManager.STATE.STATE_AUTO_ADD_BALL_TO_CENTER;
			}
			LevelManager.instance.getListIntNumberAlive();
			BallShooterManager.instance.CheckAllBallWillShootMarkInBoard();
		}
		if (this.m_BallBird != null)
		{
			// Each frame the bird gets a z angle built from the negated z component of this ball's
			// rotation quaternion.
			this.m_BallBird.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, base.gameObject.transform.rotation.z * -1f));
		}
	}

	/// <summary>
	/// Velocity is speed times direction, so direction (0,1) at speed 30 gives (0,30); direction is
	/// not normalised here. Sorting order 10 draws the shot above grid balls, which return to 5 on
	/// collision.
	/// </summary>
	public void Shoot(Vector2 direction)
	{
		if (this.m_particleMove != null)
		{
			this.m_particleMove.SetParticleState(true, 400, -1f);
			this.changeColor();
		}
		this.m_Rigidbody2D.velocity = new Vector2(this.m_Speed * direction.x, this.m_Speed * direction.y);
		this.m_State = Ball.BALL_STATE.STATE_MOVE;
		this.m_SpriteRenderer.sortingOrder = 10;
	}

	public void stopMove()
	{
		this.m_Rigidbody2D.velocity = new Vector2(0f, 0f);
		this.m_Rigidbody2D.isKinematic = true;
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		this.m_SpriteRenderer.sortingOrder = 5;
		// A ball that isn't moving reacts only if it is number 10, which copies the number and
		// sprite of a Bubble-tagged hitter, or a bird ball, which releases its bird and is
		// destroyed.
		if (this.m_State != Ball.BALL_STATE.STATE_MOVE)
		{
			if (this.m_numBer == 10)
			{
				if (!collision.gameObject.CompareTag("Bubble"))
				{
					return;
				}
				SoundEngine.instance.PlayOneShotRandomAudioSource(SoundEngine.instance.m_Swapt);
				this.m_numBer = collision.gameObject.GetComponent<Ball>().m_numBer;
				this.m_SpriteRenderer.sprite = SpriteManager.instance.m_BallSpriteStyle1[this.m_numBer - 1];
			}
			else if (this.m_numBer > 10)
			{
				this.m_BallBird.setFlyBird();
				LevelManager.instance.DestroyABall(this);
				LevelManager.instance.clearAllBallAlone();
			}
		}
		else
		{
			if (collision.gameObject.layer != LayerMask.NameToLayer("Wall"))
			{
				base.gameObject.layer = LayerMask.NameToLayer("Bubble");
			}
			Ball ballHit = collision.transform.GetComponent<Ball>();
			// Hitting a Box moves the box to BubbleDrop and makes this body dynamic.
			if (collision.gameObject.layer == LayerMask.NameToLayer("Box"))
			{
				collision.gameObject.layer = LayerMask.NameToLayer("BubbleDrop");
				this.m_Rigidbody2D.isKinematic = false;
			}
			// A wall hit has no Ball, so the shot keeps bouncing. An already kinematic ball has
			// been handled before, so returning here stops it sticking twice.
			if (ballHit == null || this.m_Rigidbody2D.isKinematic)
			{
				return;
			}
			this.stopMove();
			this.m_State = Ball.BALL_STATE.STATE_IDE;
			base.gameObject.transform.SetParent(LevelManager.instance.m_BallManager.transform);
			// Only a fresh shot triggers match handling; in other states the ball is just snapped
			// into the grid and counted.
			if (GameManager.m_state == GameManager.STATE.STATE_MOVE_APTER_SHOOT)
			{
				this.m_isNeedNeighbourNextUpdate = true;
				Utility.instance.RotateByHit(base.transform.position, collision.relativeVelocity);
				LevelManager.instance.setRowColWhenCollider(this, ballHit);
				if (this.m_particleMove != null)
				{
					this.m_particleMove.SetParticleState(false, -1, -1f);
				}
			}
			else
			{
				this.m_isNeedNeighbourNextUpdate = false;
				LevelManager.instance.setRowColWhenCollider(this, ballHit);
				LevelEffect.m_CountBubbleShootAndCollider++;
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Any trigger contact frees a bird ball, in the same way as a collision while it isn't
		// moving.
		if (this.m_numBer >= 11)
		{
			this.m_BallBird.setFlyBird();
			LevelManager.instance.DestroyABall(this);
			LevelManager.instance.clearAllBallAlone();
		}
	}

	private void DestroyAllNeighbours()
	{
		this.m_isNeedNeighbourNextUpdate = false;
		// Runs only when neither row nor column is 0. For example, if the shot joins two balls of
		// its number, the neighbour count reaches 3 and all three are destroyed.
		if (this.m_row != 0 && this.m_col != 0)
		{
			LevelManager.instance.GetListAllBallNeighbours(LevelManager.instance.m_CellGridArray[this.m_row, this.m_col], true, true);
			if (LevelManager.instance.getCountListNeighbours() >= 3)
			{
				SoundEngine.instance.PlayOneShotRandomAudioSource(SoundEngine.instance.m_Destroy);
				LevelManager.instance.DestroyBallMatch();
				LevelManager.instance.CleanListCellTemp();
			}
			else
			{
				SoundEngine.instance.PlayOneShotRandomAudioSource(SoundEngine.instance.m_Stick);
			}
			LevelManager.instance.CleanListCellTemp();
			// Balls left unconnected by the match are then cleared, whether or not anything
			// matched.
			LevelManager.instance.clearAllBallAlone();
			LevelManager.instance.CleanListCellTemp();
		}
	}

	/// <summary>
	/// Re-enables the collider and throws the ball up with random velocity (x in -4..4, y in 6..8)
	/// and gravity 1.3..1.6. It is unparented so it no longer follows the ball container.
	/// </summary>
	public void setAnimPushDestroy()
	{
		base.GetComponent<CircleCollider2D>().enabled = true;
		this.m_Rigidbody2D.isKinematic = false;
		base.gameObject.layer = LayerMask.NameToLayer("BubbleDrop");
		this.m_Rigidbody2D.gravityScale = UnityEngine.Random.Range(1.3f, 1.6f);
		this.m_Rigidbody2D.velocity = new Vector2(UnityEngine.Random.Range(-4f, 4f), UnityEngine.Random.Range(6f, 8f));
		this.m_Rigidbody2D.sharedMaterial = this.m_physicMaterialDrop;
		this.m_State = Ball.BALL_STATE.STATE_DROP;
		this.m_SpriteRenderer.sortingOrder = 6;
		if (this.m_particleMove != null)
		{
			this.m_particleMove.SetParticleState(false, 100, 0.2f);
		}
		base.gameObject.transform.SetParent(null);
	}

	public void setBallToDropStyleWhenColliBottom()
	{
		base.gameObject.layer = LayerMask.NameToLayer("BubbleDrop");
		this.m_SpriteRenderer.sortingOrder = 6;
		this.m_Rigidbody2D.sharedMaterial = this.m_physicMaterialDrop;
		this.m_Rigidbody2D.gravityScale = UnityEngine.Random.Range(1.3f, 1.6f);
		// Damps the current motion; for example, (3, -5.4) becomes (1.5, -2). Kinematic state is
		// left unchanged.
		this.m_Rigidbody2D.velocity = new Vector2(this.m_Rigidbody2D.velocity.x / 2f, this.m_Rigidbody2D.velocity.y / 2.7f);
	}

	private void MoveCompletedAll(object obj)
	{
	}

	private void MoveCompleted(object obj)
	{
	}
}
