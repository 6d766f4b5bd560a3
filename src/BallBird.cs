/*
 * A bird sprite attached under a Ball whose number is 11 or more. init picks the sprite from the
 * parent's number and may mirror it. setFlyBird detaches the bird, zeroes the parent's number,
 * plays an animation and tweens the bird sideways. When the tween finishes, MoveCompleted destroys
 * the bird.
 */
using System;
using UnityEngine;

public class BallBird : MonoBehaviour
{
	public Animator m_Anim;
	public SpriteRenderer m_Renderer;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void init()
	{
		this.m_Renderer.sprite = SpriteManager.instance.m_BirdSpriteStyle1[base.gameObject.transform.parent.GetComponent<Ball>().m_numBer - 11];
		// The integer Range excludes 3, so about half the birds are mirrored.
		if (UnityEngine.Random.Range(1, 3) == 2)
		{
			base.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
	}

	public void setFlyBird()
	{
		base.gameObject.transform.parent.GetComponent<Collider2D>().isTrigger = false;
		// The number is read before it is zeroed and before unparenting, because both need the
		// parent.
		int number = base.gameObject.transform.parent.GetComponent<Ball>().m_numBer;
		base.gameObject.transform.parent.GetComponent<Ball>().m_numBer = 0;
		base.gameObject.transform.SetParent(null);
		this.m_Anim.enabled = true;
		// For example, number 12 plays "Anim2".
		this.m_Anim.Play("Anim" + (number - 10));
		float targetX;
		float driftY = UnityEngine.Random.RandomRange(-1f, 7f);
		// Mirrored birds fly to x 28 and the others to x 1, each rising between -1 and 7 units.
		if (base.transform.localScale.x < 0f)
		{
			targetX = 28f;
		}
		else
		{
			targetX = 1f;
		}
		this.m_Renderer.sortingOrder = 10;
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"position",
			new Vector3(targetX, base.gameObject.transform.position.y + driftY, 0f),
			"speed",
			5,
			"delay",
			0,
			"easeType",
			iTween.EaseType.linear,
			"oncomplete",
			"MoveCompleted",
			"oncompletetarget",
			base.gameObject
		}));
		SoundEngine.instance.PlayOneShotRandomAudioSource(SoundEngine.instance.m_bird);
	}

	public void MoveCompleted()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
