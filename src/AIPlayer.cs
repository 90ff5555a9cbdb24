/*
 * Drives one allied unit in a side-scrolling fight. Awake reads the unit's stats from the
 * DataService table for its type and current level. Each Update picks the nearest enemy from
 * GameController.instance.Enemys and then runs right toward it, stops to play the attack clip once
 * within range, or retreats left for a while when hurt. Damage is dealt from tk2d animation events
 * on the attack clip: types 1, 3, 5 and 7 fire a pooled bullet, while types 0, 2, 4, 6 and 8 hit
 * the target's components directly. AIHit lowers health and the bar; when the die clip finishes,
 * the unit leaves GameController.instance.Players and goes back to the pool, where ResetAI readies
 * it again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AIPlayer : MonoBehaviour
{
	//Animation
	private string AnimationStand;
	private string AnimationRun;
	private string AnimationAttack;
	private string AnimationDie;

	/// <summary>
	/// Max health comes from DataPlayer.mHp in Awake and ResetAI. Current health drops in AIHit and
	/// rises in IEhealthup up to the max, and the unit dies once it reaches zero or less.
	/// </summary>
	private float mMaxHp;
	private float mCurrentHp;

	/// <summary>
	/// Must be set before Awake, which reads it. It picks the stats row, the clip names and the
	/// attack branch; a value outside 0 to 8 leaves the clip names unset and makes attack events do
	/// nothing.
	/// </summary>
	public int mTypeOfPlayer;
	/// <summary>
	/// The boost coroutines write mAttack and mDefen on this row directly, and ResetAI fetches the
	/// row again.
	/// </summary>
	public Player DataPlayer;
	public tk2dSpriteAnimator animator;
    public Rigidbody2D rigi2D;

    public GameObject bulletPrefab;
	public GameObject HpHitPrefab;

	/// <summary>
	/// The health bar is a clipped sprite whose ClipRect x moves left by the fraction of max health
	/// lost. An x of 0 is a full bar and -1 is empty; for example, with max 200 a hit of 50 moves x
	/// from 0 to -0.25.
	/// </summary>
	public GameObject bar_fill_hp;
	/// <summary>
	/// Reselected every frame in Update and read by HandleAnimationEvent when a direct hit lands.
	/// </summary>
	GameObject target;

	/// <summary>
	/// Indexed by boost: 0 attack, 1 defense, 2 heal (this one carries its own sprite animator), 3
	/// speed.
	/// </summary>
	public GameObject[] img_support;

	public float mSpeed;
	/// <summary>
	/// Inspector speed captured in Awake before any boost, so that ResetAI can undo a speed boost
	/// that was cut short.
	/// </summary>
	float mBaseSpeed;
	public bool isDie;
	public bool isHit;
    /// <summary>
    /// Seconds spent retreating. It is only cleared in ResetAI, so a unit retreats for at most 3
    /// seconds in total between resets, not 3 seconds per retreat.
    /// </summary>
    float time;
    bool isRunBack;

    /// <summary>
    /// Holds the most recently spawned bullet so its components can be set right after Spawn.
    /// </summary>
    Transform bullet;

	/// <summary>
	/// Runs before Start, so stats and health exist before the first Update or hit.
	/// </summary>
	private void Awake()
	{//load and get data ingame for player
		DataPlayer = DataService.instance.DataPlayer[mTypeOfPlayer][GameManager.instance().PlayerLevel[mTypeOfPlayer]];
		mMaxHp = DataPlayer.mHp;
		mCurrentHp = mMaxHp;
		mBaseSpeed = mSpeed;
	}

	/// <summary>
	/// The clip names are set here before the events are hooked. Start runs once per object, so the
	/// subscriptions stay in place across pool reuse and ResetAI does not repeat them.
	/// </summary>
	private void Start()
	{//lien ket su kien
		GetNameAnimation();

		animator.AnimationEventTriggered += HandleAnimationEvent;
        animator.AnimationCompleted += AnimationCompleted;
    }


	/// <summary>
	/// Dead units do nothing here. Once the fight is finished, living units stand still. Otherwise
	/// a unit retreats, attacks or runs, in that order of priority.
	/// </summary>
	private void Update()
	{//find target
		// check neu list enemy nguoi choi rong ko dc xoa
		if (GameController.instance.Enemys.Count != 0)
		{
			// Picks the enemy closest to this unit, skipping entries that are null. If every entry
			// is null, the target is null.
			target = GameController.instance.Enemys.Where(x => x != null).DefaultIfEmpty().Aggregate((current, next) => Vector2.Distance(current.transform.position, transform.position) < Vector2.Distance(next.transform.position, transform.position) ? current : next);

		}
		else
		{
			target = null;
		}



		//check cho xem AI co bi chet hay khong neu chết dừng lại
		if (!isDie)
		{
			//check cho xem AI co bi may co chai het chua neu het dung lai
			if (!GameController.instance._bIsFinish)
			{//neu may co chua chay het dung cho chiến đấu
				// While retreating, the sprite and bar are flipped to face left and the unit runs
				// left, adding frame time. When time reaches 3, isRunBack clears and the next
				// frame returns to the normal branch.
				if (isRunBack)
				{
					if (time < 3f)
					{
						transform.localScale = new Vector3(-1, 1, 1);
						bar_fill_hp.gameObject.GetComponent<tk2dClippedSprite>().scale = new Vector3(-1, 1, 1);
						animator.Play(AnimationRun);
						// TransformDirection applies rotation but not the flipped scale, so this
						// velocity points to world left.
						rigi2D.velocity = transform.TransformDirection(-Vector3.right * mSpeed);
						time += Time.deltaTime;
					}
					else
					{
						isRunBack = false;
					}
				}
				else
				{
					if (target != null)
					{
						// Only horizontal distance counts, and mRange is stored in hundredths of a
						// world unit; for example, mRange 150 means the unit attacks within 1.5
						// units.
						if (Mathf.Abs(transform.position.x - target.transform.position.x) < DataPlayer.mRange / 100f)
						{
							//run back
							if (mCurrentHp < 0.5f * mMaxHp && time < 3f && transform.position.x > GameController.instance.Players[0].transform.position.x)
							{
								isRunBack = true;
							}
							else
							{
								// Face right again and stop moving; the attack clip's event frames
								// then deal the damage.
								transform.localScale = new Vector3(1, 1, 1);
								bar_fill_hp.gameObject.GetComponent<tk2dClippedSprite>().scale = new Vector3(1, 1, 1);
								//play chuc nang danh
								animator.Play(AnimationAttack);

								//cho doi quan dung yen khi vao doi chien
								rigi2D.velocity = Vector2.zero;
							}
						}
						else
						{
							//play chay
							transform.localScale = new Vector3(1, 1, 1);
							bar_fill_hp.gameObject.GetComponent<tk2dClippedSprite>().scale = new Vector3(1, 1, 1);
							animator.Play(AnimationRun);
							// With no target in range the unit always runs right, whichever side
							// the nearest enemy is on.
							rigi2D.velocity = transform.TransformDirection(Vector3.right * mSpeed);
						}
					}
					else
					{
						//play chay
						transform.localScale = new Vector3(1, 1, 1);
						bar_fill_hp.gameObject.GetComponent<tk2dClippedSprite>().scale = new Vector3(1, 1, 1);
						animator.Play(AnimationRun);
						rigi2D.velocity = transform.TransformDirection(Vector3.right * mSpeed);
					}
				}
			}
			else
			{//neu may co da chay het dung lai
				// Once GameController.instance._bIsFinish is set, living units stand and stop.
				animator.Play(AnimationStand);
				rigi2D.velocity = Vector2.zero;
			}
		}
	}

	/// <summary>
	/// Called for each event frame of any clip, but only the attack clip acts. Every matching
	/// component on the target takes a hit, so one object with several of these components is hit
	/// several times.
	/// </summary>
	private void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo)
	{
		//event attack
		if (clip.name == AnimationAttack)
		{
			float damage = 0;
			switch (mTypeOfPlayer)
			{
				case 0:
					if (target.GetComponent<RedEnemyController>() != null)
					{
						// Defense scales the doubled attack by 100 / (100 + defense), then up to
						// 10% random spread is added. For example, defense 50 and attack 30 give
						// 40, which becomes about 36 to 44 before rounding.
						damage = 100f / (100f + target.GetComponent<RedEnemyController>().DetailEnemy.mDefen) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<RedEnemyController>().EnemyHit(0, false, Mathf.RoundToInt(damage));
					}
					if (target.GetComponent<AIEnemy>() != null)
					{
						damage = 100f / (100f + target.GetComponent<AIEnemy>().DataEnemy.mDefen) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<AIEnemy>().AIEnemyHit(0, false, Mathf.RoundToInt(damage));
					}
					if (target.GetComponent<BossController>() != null)
					{
						damage = 100f / (100f + target.GetComponent<BossController>().getDefense()) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<BossController>().EnemyHit(0, false, Mathf.RoundToInt(damage));
						
					}
					if (target.GetComponent<Home>() != null)
					{
						// Random.Range with int bounds excludes the upper bound, so rand is 0, 1
						// or 2 and picks one of three hit sounds.
						int rand = UnityEngine.Random.Range(0, 3);
						if (rand == 0)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit5);
						}
						else if (rand == 1)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit6);
						}
						else
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit7);
						}
						// The home takes the raw attack value, with no defense scaling and no
						// random spread.
						damage = DataPlayer.mAttack;
						target.GetComponent<Home>().HomeHit(false, damage);
					}
					break;
				case 1:
					// Spawned from the pool just below the unit and pushed right with 150 times
					// mAttackSpeed; an attack speed of 2 gives a force of 300. BulletController
					// carries attack and crit, and the bullet returns to the pool after 1 second
					// whether or not it hits.
					bullet = PathologicalGames.PoolManager.Pools["Pool"].Spawn(bulletPrefab);
					bullet.transform.position = new Vector3(transform.position.x, transform.position.y - 0.1f, transform.position.z);
					bullet.transform.rotation = Quaternion.identity;
					bullet.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 150 * DataPlayer.mAttackSpeed);
					bullet.GetComponent<BulletController>().type = 1;
					bullet.GetComponent<BulletController>().attack = DataPlayer.mAttack;
					bullet.GetComponent<BulletController>().crit = DataPlayer.mCrit;
					PathologicalGames.PoolManager.Pools["Pool"].Despawn(bullet, 1f);
					break;
				case 2:
					if (target.GetComponent<RedEnemyController>() != null)
					{
						damage = 100f / (100f + target.GetComponent<RedEnemyController>().DetailEnemy.mDefen) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<RedEnemyController>().EnemyHit(0, false, Mathf.RoundToInt(damage));
					}
					if (target.GetComponent<AIEnemy>() != null)
					{
						damage = 100f / (100f + target.GetComponent<AIEnemy>().DataEnemy.mDefen) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<AIEnemy>().AIEnemyHit(0, false, Mathf.RoundToInt(damage));
					}
					if (target.GetComponent<BossController>() != null)
					{
						damage = 100f / (100f + target.GetComponent<BossController>().getDefense()) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<BossController>().EnemyHit(0, false, Mathf.RoundToInt(damage));

					}
					if (target.GetComponent<Home>() != null)
					{
						int rand = UnityEngine.Random.Range(0, 3);
						if (rand == 0)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit5);
						}
						else if (rand == 1)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit6);
						}
						else
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit7);
						}
						damage = DataPlayer.mAttack;
						target.GetComponent<Home>().HomeHit(false, damage);
					}
					break;
				case 3:
					bullet = PathologicalGames.PoolManager.Pools["Pool"].Spawn(bulletPrefab);
					bullet.transform.position = new Vector3(transform.position.x, transform.position.y - 0.15f, transform.position.z);
					bullet.transform.rotation = Quaternion.identity;
					bullet.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 150 * DataPlayer.mAttackSpeed);
					bullet.GetComponent<BulletController>().type = 1;
					bullet.GetComponent<BulletController>().attack = DataPlayer.mAttack;
					bullet.GetComponent<BulletController>().crit = DataPlayer.mCrit;
					PathologicalGames.PoolManager.Pools["Pool"].Despawn(bullet, 1f);
					break;
				case 4:
					if (target.GetComponent<RedEnemyController>() != null)
					{
						damage = 100f / (100f + target.GetComponent<RedEnemyController>().DetailEnemy.mDefen) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<RedEnemyController>().EnemyHit(0, false, Mathf.RoundToInt(damage));
					}
					if (target.GetComponent<AIEnemy>() != null)
					{
						damage = 100f / (100f + target.GetComponent<AIEnemy>().DataEnemy.mDefen) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<AIEnemy>().AIEnemyHit(0, false, Mathf.RoundToInt(damage));
					}
					if (target.GetComponent<BossController>() != null)
					{
						damage = 100f / (100f + target.GetComponent<BossController>().getDefense()) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<BossController>().EnemyHit(0, false, Mathf.RoundToInt(damage));

					}
					if (target.GetComponent<Home>() != null)
					{
						int rand = UnityEngine.Random.Range(0, 3);
						if (rand == 0)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit5);
						}
						else if (rand == 1)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit6);
						}
						else
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit7);
						}
						damage = DataPlayer.mAttack;
						target.GetComponent<Home>().HomeHit(false, damage);
					}
					break;
				case 5:
					bullet = PathologicalGames.PoolManager.Pools["Pool"].Spawn(bulletPrefab);
					bullet.transform.position = new Vector3(transform.position.x, transform.position.y - 0.15f, transform.position.z);
					bullet.transform.rotation = Quaternion.identity;
					bullet.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 150 * DataPlayer.mAttackSpeed);
					bullet.GetComponent<BulletController>().type = 1;
					bullet.GetComponent<BulletController>().attack = DataPlayer.mAttack;
					bullet.GetComponent<BulletController>().crit = DataPlayer.mCrit;
					PathologicalGames.PoolManager.Pools["Pool"].Despawn(bullet, 1f);
					break;
				case 6:
				// Types 6 and 8 share this direct-hit branch.
				case 8:
					if (target.GetComponent<RedEnemyController>() != null)
					{
						damage = 100f / (100f + target.GetComponent<RedEnemyController>().DetailEnemy.mDefen) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<RedEnemyController>().EnemyHit(0, false, Mathf.RoundToInt(damage));
					}
					if (target.GetComponent<AIEnemy>() != null)
					{
						damage = 100f / (100f + target.GetComponent<AIEnemy>().DataEnemy.mDefen) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<AIEnemy>().AIEnemyHit(0, false, Mathf.RoundToInt(damage));
					}
					if (target.GetComponent<BossController>() != null)
					{
						damage = 100f / (100f + target.GetComponent<BossController>().getDefense()) * DataPlayer.mAttack * 2;
						damage += Random.Range(damage * (-0.1f), damage * 0.1f);
						target.GetComponent<BossController>().EnemyHit(0, false, Mathf.RoundToInt(damage));

					}
					if (target.GetComponent<Home>() != null)
					{
						int rand = UnityEngine.Random.Range(0, 3);
						if (rand == 0)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit5);
						}
						else if (rand == 1)
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit6);
						}
						else
						{
							AudioController.Instance.playAudio(AudioController.Instance.hit7);
						}
						damage = DataPlayer.mAttack;
						target.GetComponent<Home>().HomeHit(false, damage);
					}
					break;
				case 7:
					bullet = PathologicalGames.PoolManager.Pools["Pool"].Spawn(bulletPrefab);
					bullet.transform.position = new Vector3(transform.position.x, transform.position.y - 0.15f, transform.position.z);
					bullet.transform.rotation = Quaternion.identity;
					bullet.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 150 * DataPlayer.mAttackSpeed);
					bullet.GetComponent<BulletController>().type = 1;
					bullet.GetComponent<BulletController>().attack = DataPlayer.mAttack;
					bullet.GetComponent<BulletController>().crit = DataPlayer.mCrit;
					PathologicalGames.PoolManager.Pools["Pool"].Despawn(bullet, 1f);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// When a clip ends, a living unit clears isHit and returns to standing. When the die clip
	/// ends, isDie is already set, so only the removal below runs.
	/// </summary>
	private void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		//event clip complete
		if (!isDie)
		{
			isHit = false;
			animator.Play(AnimationStand);
		}

		//event clip complete
		if (clip.name == AnimationDie)
		{
			// The unit is taken out of the Players list before despawning so it is not used again
			// while it sits in the pool.
			GameController.instance.Players.Remove(this.gameObject);
			PathologicalGames.PoolManager.Pools["Pool"].Despawn(this.gameObject.transform);
		}
	}

	//function to get damage from enemy
	public void AIHit(bool crit, float damage)
	{
		// No defense is applied here; the damage arrives already computed by the attacker.
		mCurrentHp -= damage;


		if (mCurrentHp <= 0)
		{//AI chet het mau
			// Each death adds one to the counter in the y field of achievement 1.
			GameManager.instance().Achievments[1].y++;
			this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			rigi2D.velocity = Vector2.zero;
			isDie = true;
			animator.Play(AnimationDie);
			// An x of -1 shifts the clip fully out, showing an empty bar however much health was
			// overshot.
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1, 0, 1, 1);


			AudioController.Instance.playAudio(AudioController.Instance.dead);
        }
		else
		{//AI chua het mau
			isHit = true;
			// The bar stays hidden from ResetAI until the first hit the unit survives.
			if (!bar_fill_hp.activeSelf)
			{
				bar_fill_hp.SetActive(true);
			}
			// For example, with max 200 and a hit of 40, x moves down by 0.2. The shift is not
			// clamped; the death branch sets x to -1 instead.
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x - damage / (float)mMaxHp, 0, 1, 1);
		}

		//spawn so mau mat + Effect hit from enemy to player
		Transform HpHitSpawn = PathologicalGames.PoolManager.Pools["Pool"].Spawn(HpHitPrefab);
		// A floating damage number is spawned for every hit, fatal or not. reset runs before the
		// crit style is picked and before move starts it.
		HpHitSpawn.gameObject.GetComponent<HpHit>().NumberHp = Mathf.RoundToInt(damage);
		HpHitSpawn.transform.position = new Vector3(this.gameObject.transform.position.x - 0.1f, this.gameObject.transform.position.y + 0.5f, this.gameObject.transform.position.z);
		HpHitSpawn.transform.rotation = Quaternion.identity;
		HpHitSpawn.gameObject.GetComponent<HpHit>().reset();
		if (!crit)
		{
			HpHitSpawn.gameObject.GetComponent<HpHit>().dontcrit();
		}
		else
		{
			HpHitSpawn.gameObject.GetComponent<HpHit>().crit();
		}
		HpHitSpawn.gameObject.GetComponent<HpHit>().move();
	}

	/// <summary>
	/// Each call starts its own coroutine, so repeated boosts stack, and each one removes only its
	/// own bonus when it ends.
	/// </summary>
	public void AttackUp()
	{
		StartCoroutine(IEattackup());
	}
	public void DefenseUp()
	{
		StartCoroutine(IEdefenseup());
	}
	public void HealthUp()
	{
		StartCoroutine(IEhealthup());
	}
	public void MoveUp()
	{
		StartCoroutine(IEmoveup());
	}
	IEnumerator IEattackup()
	{
		float bonus = (DataPlayer.mAttack * 30) / 100;
		// The attack boost adds 30%, so 50 becomes 65. The same amount is taken back when the boost
		// ends, so boosts that overlap leave the value they started from.
		DataPlayer.mAttack = DataPlayer.mAttack + bonus;
		img_support[0].SetActive(true);
		// The boost lasts 3 × 1.25 × the skill value, in seconds; a value of 2 gives 7.5 seconds.
		yield return new WaitForSeconds((3) * GameManager.instance().SkillLevel[1].array[0] * 1.25f);
		DataPlayer.mAttack = DataPlayer.mAttack - bonus;
		img_support[0].SetActive(false);
	}
	IEnumerator IEdefenseup()
	{
		// Defense gains 30% the same way, and the exact bonus is kept so it can be taken back.
		float bonus = (DataPlayer.mDefen * 30) / 100;
		DataPlayer.mDefen = DataPlayer.mDefen + bonus;
		img_support[1].SetActive(true);
		yield return new WaitForSeconds((3) * GameManager.instance().SkillLevel[3].array[0] * 1.25f);
		DataPlayer.mDefen = DataPlayer.mDefen - bonus;
		img_support[1].SetActive(false);
	}
	IEnumerator IEhealthup()
	{
		// The heal is 40% × 1.25 × the skill value of base health. For example, with mHp 200 and a
		// value of 1 it is 100, capped at the missing health: with 150 of 200 left only 50 is
		// added and x rises by 0.25.
		float heal = DataPlayer.mHp * 40 * GameManager.instance().SkillLevel[5].array[2] * 1.25f / 100;
		if (heal < mMaxHp - mCurrentHp)
		{
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x + (float)heal / mMaxHp, 0, 1, 1);
			mCurrentHp = mCurrentHp + heal;
		}
		else
		{
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x + (float)(mMaxHp - mCurrentHp) / mMaxHp, 0, 1, 1);
			mCurrentHp = mCurrentHp + (mMaxHp - mCurrentHp);
		}
		// Health changes at once; the coroutine only shows the heal icon, restarted from its first
		// frame, for 1.2 seconds.
		img_support[2].GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
		img_support[2].GetComponent<tk2dSpriteAnimator>().Play();
		img_support[2].SetActive(true);
		yield return new WaitForSeconds(1.2f);
		img_support[2].SetActive(false);
	}
	IEnumerator IEmoveup()
	{
		// Speed gains 50%, so 2 becomes 3, and Update reads mSpeed every frame.
		float bonus = (mSpeed * 50) / 100;
		mSpeed = mSpeed + bonus;
		img_support[3].SetActive(true);
		yield return new WaitForSeconds((3) * GameManager.instance().SkillLevel[6].array[0] * 1.25f);
		mSpeed = mSpeed - bonus;
		img_support[3].SetActive(false);
	}

	/// <summary>
	/// This restores a pooled unit for reuse. It turns the collider back on, clears the retreat
	/// timer, undoes the boosts, sets health back to full, and hides the health bar at full width.
	/// </summary>
	public void ResetAI()
	{
		this.gameObject.GetComponent<BoxCollider2D>().enabled = true;

		// Clearing time lets the revived unit retreat again.
		time = 0;

		isDie = false;
		// A boost still running at death stopped with the despawn, so the stats are read again
		// from the table and the speed and the icons are put back.
		DataPlayer = DataService.instance.DataPlayer[mTypeOfPlayer][GameManager.instance().PlayerLevel[mTypeOfPlayer]];
		mSpeed = mBaseSpeed;
		for (int i = 0; i < img_support.Length; i++)
		{
			img_support[i].SetActive(false);
		}
		mMaxHp = DataPlayer.mHp;
		mCurrentHp = mMaxHp;
		GetNameAnimation();
		if (bar_fill_hp.activeSelf)
		{
			bar_fill_hp.SetActive(false);
		}
		// x of 0 shows the bar full once the next hit shows it again.
		bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 1, 1);
	}

	/// <summary>
	/// This maps mTypeOfPlayer to the clip names in the sprite animation library.
	/// </summary>
	private void GetNameAnimation()
	{
		// Called from Start and ResetAI; an unknown type leaves the names from before.
		switch (mTypeOfPlayer)
		{
			case 0:
				//Ninja-Fire-Sword
				AnimationStand = "Ninja-Fire-Sword-Stand";
				AnimationRun = "Ninja-Fire-Sword-Run";
				AnimationAttack = "Ninja-Fire-Sword-Attack";
				AnimationDie = "Ninja-Fire-Sword-Die";
				break;
			case 1:
				//Ninja-Fire-Bow
				AnimationStand = "Ninja-Fire-Bow-Stand";
				AnimationRun = "Ninja-Fire-Bow-Run";
				AnimationAttack = "Ninja-Fire-Bow-Attack";
				AnimationDie = "Ninja-Fire-Bow-Die";
				break;
			case 2:
				//Ninja-Earth-Sword
				AnimationStand = "Ninja-Earth-Sword-Stand";
				AnimationRun = "Ninja-Earth-Sword-Run";
				AnimationAttack = "Ninja-Earth-Sword-Attack";
				AnimationDie = "Ninja-Earth-Sword-Die";
				break;
			case 3:
				//Ninja-Earth-Shuriken
				AnimationStand = "Ninja-Earth-Shuriken-Stand";
				AnimationRun = "Ninja-Earth-Shuriken-Run";
				AnimationAttack = "Ninja-Earth-Shuriken-Attack";
				AnimationDie = "Ninja-Earth-Shuriken-Die";
				break;
			case 4:
				//Ninja-Water-Sword
				AnimationStand = "Ninja-Water-Sword-Stand";
				AnimationRun = "Ninja-Water-Sword-Run";
				AnimationAttack = "Ninja-Water-Sword-Attack";
				AnimationDie = "Ninja-Water-Sword-Die";
				break;
			case 5:
				//Ninja-Water-Bow
				AnimationStand = "Ninja-Water-Bow-Stand";
				AnimationRun = "Ninja-Water-Bow-Run";
				AnimationAttack = "Ninja-Water-Bow-Attack";
				AnimationDie = "Ninja-Water-Bow-Die";
				break;
			case 6:
				//Ninja-Wind-Sword
				AnimationStand = "Ninja-Wind-Sword-Stand";
				AnimationRun = "Ninja-Wind-Sword-Run";
				AnimationAttack = "Ninja-Wind-Sword-Attack";
				AnimationDie = "Ninja-Wind-Sword-Die";
				break;
			case 7:
				//Ninja-Wind-Shuriken
				AnimationStand = "Ninja-Wind-Shuriken-Stand";
				AnimationRun = "Ninja-Wind-Shuriken-Run";
				AnimationAttack = "Ninja-Wind-Shuriken-Attack";
				AnimationDie = "Ninja-Wind-Shuriken-Die";
				break;
			case 8:
				//Ninja-Dark-Sword
				AnimationStand = "Ninja-Dark-Sword-Stand";
				AnimationRun = "Ninja-Dark-Sword-Run";
				AnimationAttack = "Ninja-Dark-Sword-Attack";
				AnimationDie = "Ninja-Dark-Sword-Die";
				break;
			default:
				break;
		}
	}

}
