/*
 * Drives one pooled enemy unit: each frame it picks the nearest player-side object, then stops and
 * plays its attack clip when that target is in range and to its left, or else runs along its local
 * right axis. Damage is dealt from animation events on the attack clip, as a direct hit for type 0
 * and a pooled projectile for types 1 and 2. EnemyHit, DesCreaseHp, PushFromPlayer and Hurt are
 * called from outside to take damage or interrupt the unit. The isHit, isHurt and isDie flags
 * decide which clip Update may play, and AnimationCompleted clears them or despawns the unit after
 * its die clip. Stats come from DataService by enemy type and current stage, and ResetEnemy
 * restores health, flags and the health bar before the unit is used again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PathologicalGames;


public class RedEnemyController : MonoBehaviour {

	/// <summary>
	/// Clip names for the current enemy type, filled by GetNameAnimation; every clip lookup in this
	/// class goes through them.
	/// </summary>
	string AnimationStand;
	string AnimationRun;
	string AnimationAttack;
	string AnimationHit;
	string AnimationHurt;
	string AnimationDie;

	[HideInInspector]
	public Enemy DetailEnemy;

	public GameObject bulletPrefab;
	public GameObject HpHitPrefab;
	public GameObject bar_fill_hp;

	/// <summary>
	/// Selects both the clip set and the attack behaviour: 0 deals melee damage, while 1 and 2
	/// spawn projectiles. It must be set before Awake, because Awake indexes the data table with
	/// it.
	/// </summary>
	public int mTypeOfEnemy;
	public float mArmySpeed;
	public float mMaxHpEnemy;
	public float mCurrentHpEnemy;

	public tk2dSpriteAnimator animatorEnemy;
	tk2dSpriteAnimationClip clip;
	Rigidbody2D rigi2D;
	GameObject target;

	/// <summary>
	/// Once true, Update holds the unit still, and AnimationCompleted despawns it when the die clip
	/// finishes.
	/// </summary>
	public bool isDie;
	/// <summary>
	/// Set by PushFromPlayer. While true, Update keeps the current clip and pushes the unit along
	/// local right at 3 units per second, until the next clip completion clears it.
	/// </summary>
	bool isHit;
	/// <summary>
	/// Set by Hurt; blocks Update from switching clips until AnimationCompleted clears it.
	/// </summary>
	bool isHurt;

	private void Awake()
	{
		GetNameAnimation();
		// Rows are enemy types and columns are stages, with stage 1 at column 0; for example, type
		// 2 on stage 5 reads DataEnemy[2][4].
		DetailEnemy = DataService.instance.DataEnemy[mTypeOfEnemy][GameManager.instance().currentStage - 1]; 
		mMaxHpEnemy = DetailEnemy.mHp;
		mCurrentHpEnemy = mMaxHpEnemy;
	}

	private void Start()
	{
		rigi2D = GetComponent<Rigidbody2D>();

		// Attack damage and the return to the stand clip both come from these handlers, not from
		// Update.
		animatorEnemy.AnimationEventTriggered += HandleAnimationEvent;
		animatorEnemy.AnimationCompleted += AnimationCompleted;
		clip = animatorEnemy.GetClipByName(AnimationStand);
		animatorEnemy.Play(clip);
	}

	void Update()
	{
		if(GameController.instance.Players.Count != 0)
        {
			// Picks the player-side object closest to this unit; the target is null if every
			// entry is null.
			target = GameController.instance.Players.Where(x => x != null).DefaultIfEmpty().Aggregate((current, next) => Vector2.Distance(current.transform.position, transform.position) < Vector2.Distance(next.transform.position, transform.position) ? current : next);
        }
        else
        {
			target = null;
        }
		
		if (isDie == false)
        {
			if (GameController.instance._bIsFinish == false)
			{
				// mRange is divided by 100 to get world units, so an mRange of 150 means 1.5
				// units; the x test lets the unit attack only a target to its left.
				if (target != null && Vector3.Distance(this.transform.position, target.transform.position) < DetailEnemy.mRange / 100 && this.transform.position.x > target.transform.position.x)
				{
					// Hit and hurt clips are left to finish before the attack clip takes over, but
					// the unit still stops.
					if (isHit == false && isHurt == false)
					{
						clip = animatorEnemy.GetClipByName(AnimationAttack);
						animatorEnemy.Play(clip);
					}

					rigi2D.velocity = Vector2.zero;
				}
				else
				{
					// While hit or hurt the run velocity is not set here, so last frame's velocity
					// or the push below applies.
					if (isHit == false && isHurt == false)
					{
						clip = animatorEnemy.GetClipByName(AnimationRun);
						animatorEnemy.Play(clip);
						rigi2D.velocity = transform.TransformDirection(Vector3.right * mArmySpeed);
					}
				}

				// A push from PushFromPlayer overrides any velocity set above for the rest of the
				// hit clip.
				if (isHit == true && isDie == false)
				{
					rigi2D.velocity = transform.TransformDirection(Vector3.right * 3);
				}
			}
			else
            {
				// Once the match is flagged finished, every living unit idles in place.
				clip = animatorEnemy.GetClipByName(AnimationStand);
				animatorEnemy.Play(clip);
				rigi2D.velocity = Vector2.zero;
			}
        }
        else
        {
			rigi2D.velocity = Vector2.zero;
		}
	}

	void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
	{
		// Fires on the attack clip's event frames, so damage timing follows the animation data.
		if (clip.name == AnimationAttack)
		{
            switch(mTypeOfEnemy)
            {
				// Melee damage scales attack by 100 / (100 + defence) and doubles it; for example,
				// attack 30 against defence 50 gives 100/150 × 60 = 40, and a random ±10% then
				// makes it 36 to 44. The blue unit gets the same base value without the random
				// spread, rounded to an int, and Home takes raw attack with no defence reduction.
				case 0:
					float value = 0;

					if(target.GetComponent<PlayerController>() != null)
                    {
						value = ((100f / (100f + target.GetComponent<PlayerController>().DetailPlayer.mDefen)) * DetailEnemy.mAttack * 2);
						value += Random.Range(value * -0.1f, value * 0.1f);

						target.GetComponent<PlayerController>().PlayerHit(value);
						AudioController.Instance.playAudio(AudioController.Instance.hit1);
					}

					if (target.GetComponent<BlueEnemyController>() != null)
					{
						value = ((100f / (100f + target.GetComponent<BlueEnemyController>().DetailEnemy.mDefen)) * DetailEnemy.mAttack * 2);
						
						target.GetComponent<BlueEnemyController>().EnemyHit(false, Mathf.RoundToInt(value));
						AudioController.Instance.playAudio(AudioController.Instance.hit1);
					}

					if (target.GetComponent<AIPlayer>() != null)
					{
						value = ((100f / (100f + target.GetComponent<AIPlayer>().DataPlayer.mDefen)) * DetailEnemy.mAttack * 2);
						value += Random.Range(value * -0.1f, value * 0.1f);

						target.GetComponent<AIPlayer>().AIHit(false, value);
						AudioController.Instance.playAudio(AudioController.Instance.hit1);
					}

					if (target.GetComponent<Home>() != null)
					{
						value = DetailEnemy.mAttack;

						target.GetComponent<Home>().HomeHit(false, value);

						// Random.Range with int bounds excludes the upper one, so randomCut is 0,
						// 1 or 2, and each hit sound is equally likely.
						int randomCut = Random.Range(0, 3);
						if (randomCut == 0)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit5);
						}
						else if (randomCut == 1)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit6);
						}
						else
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit7);
						}
					}
					break;
                case 1:
					// The projectile spawns 0.15 below the unit, is pushed toward world left,
					// carries this unit's attack and is scheduled back into the pool after 0.8
					// seconds.
					Transform bullet = PoolManager.Pools["Pool"].Spawn(bulletPrefab);
					bullet.position = new Vector3(this.transform.position.x, this.transform.position.y - 0.15f, this.transform.position.z);
					bullet.rotation = Quaternion.identity;
					bullet.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * -150);
					bullet.GetComponent<BulletController>().attack = DetailEnemy.mAttack;
					bullet.GetComponent<BulletController>().type = 0;

					PoolManager.Pools["Pool"].Despawn(bullet, 0.8f);
					break;
                // Same projectile setup as type 1.
                case 2:
					Transform bullet2 = PoolManager.Pools["Pool"].Spawn(bulletPrefab);
					bullet2.position = new Vector3(this.transform.position.x, this.transform.position.y - 0.15f, this.transform.position.z);
					bullet2.rotation = Quaternion.identity;
					bullet2.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * -150);
					bullet2.GetComponent<BulletController>().attack = DetailEnemy.mAttack;
					bullet2.GetComponent<BulletController>().type = 0;

					PoolManager.Pools["Pool"].Despawn(bullet2, 0.8f);
					break;
			}
		}
	}

	void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// clip here is the parameter, not the field. Reassigning it to the stand clip on the
		// living path means the die check below can match only once isDie is set and the completed
		// clip is the die clip.
		if (isDie == false)
		{
			isHit = false;
			isHurt = false;
			clip = animatorEnemy.GetClipByName(AnimationStand);
			animatorEnemy.Play(clip);
		}

		if (clip.name == AnimationDie)
		{
			GameController.instance.Enemys.Remove(this.gameObject);
			PoolManager.Pools["Pool"].Despawn(this.gameObject.transform);
		}
	}
	
	/// <summary>
	/// Subtracts damage, then either kills the unit or shrinks its health bar, and spawns a
	/// floating damage number in both cases. A kill with type 1 awards 2 exp for each
	/// HeroSelectedCheck slot that is not -1; for example, two filled slots out of three give 4.
	/// </summary>
	public void EnemyHit(int type, bool crit, float damage)
	{
		mCurrentHpEnemy -= damage;

		if (mCurrentHpEnemy <= 0)
		{
			// Turning off the collider and zeroing velocity stops further collisions and drift
			// while the die clip plays.
			this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			rigi2D.velocity = Vector2.zero;
			GameManager.instance().killEnemy++;

			if(type == 1)
            {
				for (int i = 0; i < GameManager.instance().HeroSelectedCheck.Length; ++i)
				{
					if (GameManager.instance().HeroSelectedCheck[i] != -1)
					{
						GameManager.instance().exp += 2;
					}
				}
			}

			isHit = false;
			isDie = true;
			clip = animatorEnemy.GetClipByName(AnimationDie);
			animatorEnemy.Play(clip);
			// The bar's clip rect slides left by the fraction of max HP lost: x at 0 is a full bar
			// and x at -1 is empty.
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1f, 0f, 1f, 1f);

			AudioController.Instance.playAudio(AudioController.Instance.dead);
		}
		else
		{
			if (!bar_fill_hp.activeSelf)
			{
				bar_fill_hp.SetActive(true);
			}

			// For example, with max 200 and damage 50, x moves from 0 to -0.25, hiding a quarter
			// of the bar.
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x - (damage / mMaxHpEnemy), 0f, 1f, 1f);
		}

		Transform hp = PoolManager.Pools["Pool"].Spawn(HpHitPrefab);
		hp.gameObject.GetComponent<HpHit>().NumberHp = Mathf.RoundToInt(damage);
		// The damage number appears 0.1 left of and 0.5 above the unit.
		hp.position = new Vector3(this.gameObject.transform.position.x - 0.1f, this.gameObject.transform.position.y + 0.5f, this.gameObject.transform.position.z);	
		hp.rotation = Quaternion.identity; 
		hp.gameObject.GetComponent<HpHit>().reset();
		if(crit == false)
        { 
			hp.gameObject.GetComponent<HpHit>().dontcrit(); 
		}
        else
        {
			hp.gameObject.GetComponent<HpHit>().crit();
		}
		hp.gameObject.GetComponent<HpHit>().move();
	}
	
	/// <summary>
	/// A type other than 0, 1 or 2 leaves the names as they were, so clip lookups use whatever was
	/// set before.
	/// </summary>
	public void GetNameAnimation()
	{
		switch (mTypeOfEnemy)
		{
			case 0:
				AnimationStand = "red-enemy-sword-stand";
				AnimationRun = "red-enemy-sword-run";
				AnimationAttack = "red-enemy-sword-attack";
				AnimationHit = "red-enemy-sword-hit";
				AnimationHurt = "red-enemy-sword-hurt";
				AnimationDie = "red-enemy-sword-die";
				break;
			case 1:
				AnimationStand = "red-enemy-samurai-stand";
				AnimationRun = "red-enemy-samurai-run";
				AnimationAttack = "red-enemy-samurai-attack";
				AnimationHit = "red-enemy-samurai-hit";
				AnimationHurt = "red-enemy-samurai-hurt";
				AnimationDie = "red-enemy-samurai-die";
				break;
			case 2:
				AnimationStand = "red-enemy-bow-stand";
				AnimationRun = "red-enemy-bow-run";
				AnimationAttack = "red-enemy-bow-attack";
				AnimationHit = "red-enemy-bow-hit";
				AnimationHurt = "red-enemy-bow-hurt";
				AnimationDie = "red-enemy-bow-die";
			break;
		}
	}

	/// <summary>
	/// Restores full health from the stats read in Awake, clears the death and hurt flags, resets
	/// the sprite tint, and hides the bar with its clip rect back at full.
	/// </summary>
	public void ResetEnemy()
	{
		this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		isDie = false;
		isHurt = false;
		mMaxHpEnemy = DetailEnemy.mHp;
		mCurrentHpEnemy = mMaxHpEnemy;
		GetNameAnimation();
		this.gameObject.GetComponentInChildren<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
		if (bar_fill_hp.activeSelf)
		{
			bar_fill_hp.SetActive(false);
		}

		bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0f, 0f, 1f, 1f);
	}

	public void ChangeColor(Color color)
	{
		StartCoroutine(IEcolor(color));
	}

	/// <summary>
	/// Tints the sprite for 3 seconds while DesCreaseHp drains health. The components of c are
	/// divided by 255, so the caller passes values from 0 to 255, such as (255, 0, 0) for red.
	/// </summary>
	IEnumerator IEcolor(Color c)
	{
		Invoke("DesCreaseHp", 0f);
		var sprite = this.gameObject.GetComponentInChildren<tk2dSprite>();
		sprite.color = new Color(c.r / 255f, c.g / 255f, c.b / 255f, 1f);
		yield return new WaitForSeconds(3f);
		sprite.color = new Color(1f, 1f, 1f, 1f);
		// Stops the drain chain when the tint ends.
		CancelInvoke("DesCreaseHp");
	}

	/// <summary>
	/// Each tick removes a tenth of current HP and schedules itself again 0.2 seconds later, so the
	/// loss shrinks geometrically: 100 becomes 90, then 81, then 72.9.
	/// </summary>
	void DesCreaseHp()
	{
		float r = (mCurrentHpEnemy * 10) / 100;
		mCurrentHpEnemy -= r;
		if (mCurrentHpEnemy <= 0)
		{
			isDie = true;
			clip = animatorEnemy.GetClipByName(AnimationDie);
			animatorEnemy.Play(clip);
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1f, 0f, 1f, 1f);

			CancelInvoke("DesCreaseHp");
		}
		else
		{
			if (!bar_fill_hp.activeSelf)
			{
				bar_fill_hp.SetActive(true);
			}

			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x - (r / mMaxHpEnemy), 0f, 1f, 1f);

			Invoke("DesCreaseHp", 0.2f);
		}
	}

	public void PushFromPlayer()
	{
		isHit = true;
		clip = animatorEnemy.GetClipByName(AnimationHit);
		animatorEnemy.Play(clip);
	}

	/// <summary>
	/// Moves the unit toward the point at 2 units per second, ending once it is within 0.01 of it.
	/// </summary>
	public void AbsorbToPlayer(Vector3 target)
	{
		StartCoroutine(moveTo(target, 0.01f));
	}

	IEnumerator moveTo(Vector3 targetPosition, float d)
	{
		while ((Vector3.Distance(this.transform.position, targetPosition) >= d))
		{
			this.transform.position = Vector3.MoveTowards(this.transform.position, targetPosition, 2f * Time.deltaTime);
			yield return null;
		}
	}

	public void Hurt()
	{
		isHurt = true;
		clip = animatorEnemy.GetClipByName(AnimationHurt);
		animatorEnemy.Play(clip);
	}
}
