/*
 * Awake picks the clip names for mTypeOfEnemy and takes a fresh stat record for that type and the
 * current stage, so both must be set before the object wakes. EnemyHit lowers hp and shifts the
 * bar's ClipRect.x by the same fraction. On death it disables the collider and plays the die clip,
 * and AnimationCompleted later removes the unit from Players and despawns it. Each buff adds a
 * bonus and shows an icon, then after a SkillLevel-scaled wait takes away the same amount.
 */
using System.Collections;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// Player-side soldier, the twin of RedEnemyController. It takes hits and the heroes' buffs, and
/// returns itself to the "Pool" when its death clip completes; it has no walk or attack of its own.
/// </summary>
public class BlueEnemyController : MonoBehaviour {

	string AnimationStand;
	string AnimationDie;

	[HideInInspector]
	public Enemy DetailEnemy;

	public GameObject HpHitPrefab;
	public GameObject bar_fill_hp;
	public GameObject[] img_support;

	public int mTypeOfEnemy;
	public float mArmySpeed;
	public float mMaxHpEnemy;
	public float mCurrentHpEnemy;

	public tk2dSpriteAnimator animatorEnemy;

	public bool isDie;

	private void Awake()
	{
		GetNameAnimation();
		// The row is stage - 1, so stage 1 reads row 0. The record is used for this unit's own
		// buffs.
		DetailEnemy = DataService.instance.DataEnemy[mTypeOfEnemy][GameManager.instance().currentStage - 1];
		mMaxHpEnemy = DetailEnemy.mHp;
		mCurrentHpEnemy = mMaxHpEnemy;
	}

	private void Start()
	{
		// Subscribes in Start, after Awake has filled the clip names.
		animatorEnemy.AnimationCompleted += AnimationCompleted;
		animatorEnemy.Play(AnimationStand);
	}

	void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Any clip that finishes returns the unit to standing unless it is dead.
		if (isDie == false)
		{
			animatorEnemy.Play(AnimationStand);
		}

		// Only the completed death clip takes the unit out of Players and back to the pool.
		if (clip.name == AnimationDie)
		{
			GameController.instance.Players.Remove(this.gameObject);
			PoolManager.Pools["Pool"].Despawn(this.gameObject.transform);
		}
	}

	public void EnemyHit(bool crit, float damage)
	{
		mCurrentHpEnemy -= damage;

		if (mCurrentHpEnemy <= 0)
		{
			// The collider is turned off so later attacks no longer reach a dying unit.
			this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
			isDie = true;
			animatorEnemy.Play(AnimationDie);
			// Forces the bar to empty (-1) whatever rounding left.
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(-1f, 0f, 1f, 1f);

			AudioController.Instance.playAudio(AudioController.Instance.dead);
		}
		else
		{
			// The bar starts hidden and is shown on the first hit the unit survives.
			if (!bar_fill_hp.activeSelf)
			{
				bar_fill_hp.SetActive(true);
			}

			// Each hit moves the bar by damage/max, e.g. 50 damage of 200 max hp moves x from 0 to
			// -0.25.
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x - (damage / mMaxHpEnemy), 0f, 1f, 1f);
		}

		// A floating number is spawned from the pool, 0.1 left of and 0.5 above the unit, and
		// reset before its crit style and movement are set.
		Transform hp = PoolManager.Pools["Pool"].Spawn(HpHitPrefab);
		hp.gameObject.GetComponent<HpHit>().NumberHp = Mathf.RoundToInt(damage);
		hp.position = new Vector3(this.gameObject.transform.position.x - 0.1f, this.gameObject.transform.position.y + 0.5f, this.gameObject.transform.position.z);
		hp.rotation = Quaternion.identity;
		hp.gameObject.GetComponent<HpHit>().reset();
		if (crit == false)
		{
			hp.gameObject.GetComponent<HpHit>().dontcrit();
		}
		else
		{
			hp.gameObject.GetComponent<HpHit>().crit();
		}
		hp.gameObject.GetComponent<HpHit>().move();
	}

	public void GetNameAnimation()
	{
		switch (mTypeOfEnemy)
		{
			case 0:
				AnimationStand = "blue-enemy-sword-stand";
				AnimationDie = "blue-enemy-sword-die";
				break;
			case 1:
				AnimationStand = "blue-enemy-samurai-stand";
				AnimationDie = "blue-enemy-samurai-die";
				break;
			case 2:
				AnimationStand = "blue-enemy-bow-stand";
				AnimationDie = "blue-enemy-bow-die";
				break;
		}
	}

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
		// The bonus is 30% of attack at the start, e.g. 40 → +12. The same 12 is removed
		// afterward, even if attack changed meanwhile.
		float bonus = (DetailEnemy.mAttack * 30) / 100;
		DetailEnemy.mAttack = DetailEnemy.mAttack + bonus;
		img_support[0].SetActive(true);
		// The duration is 3 × level × 1.25 seconds, e.g. level 2 lasts 7.5 s.
		yield return new WaitForSeconds((3) * GameManager.instance().SkillLevel[1].array[0] * 1.25f);
		DetailEnemy.mAttack = DetailEnemy.mAttack - bonus;
		img_support[0].SetActive(false);
	}
	IEnumerator IEdefenseup()
	{
		float bonus = (DetailEnemy.mDefen * 30) / 100;
		DetailEnemy.mDefen = DetailEnemy.mDefen + bonus;
		img_support[1].SetActive(true);
		yield return new WaitForSeconds((3) * GameManager.instance().SkillLevel[3].array[0] * 1.25f);
		DetailEnemy.mDefen = DetailEnemy.mDefen - bonus;
		img_support[1].SetActive(false);
	}
	IEnumerator IEhealthup()
	{
		// Heals a share of max hp, e.g. mHp 200 at level 1 gives 200 × 40 × 1 × 1.25 / 100 = 100.
		float heal = DetailEnemy.mHp * 40 * GameManager.instance().SkillLevel[5].array[2] * 1.25f / 100;
		// The heal is clamped so hp never exceeds max, and the bar moves by the amount actually
		// healed.
		if (heal < mMaxHpEnemy - mCurrentHpEnemy)
		{
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x + heal / mMaxHpEnemy, 0, 1, 1);
			mCurrentHpEnemy = mCurrentHpEnemy + heal;
		}
		else
		{
			bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect = new Rect(bar_fill_hp.GetComponent<tk2dClippedSprite>().ClipRect.x + (mMaxHpEnemy - mCurrentHpEnemy) / mMaxHpEnemy, 0, 1, 1);
			mCurrentHpEnemy = mMaxHpEnemy;
		}
		// The heal icon animation restarts from its first frame on every heal.
		img_support[2].GetComponent<tk2dSpriteAnimator>().StopAndResetFrame();
		img_support[2].GetComponent<tk2dSpriteAnimator>().Play();
		img_support[2].SetActive(true);
		yield return new WaitForSeconds(1.2f);
		img_support[2].SetActive(false);
	}
	IEnumerator IEmoveup()
	{
		// Move speed rises by half, e.g. 0.8 → 1.2, and falls back by the same 0.4 when the wait
		// ends.
		float bonus = (mArmySpeed * 50) / 100;
		mArmySpeed = mArmySpeed + bonus;
		img_support[3].SetActive(true);
		yield return new WaitForSeconds((3) * GameManager.instance().SkillLevel[6].array[0] * 1.25f);
		mArmySpeed = mArmySpeed - bonus;
		img_support[3].SetActive(false);
	}
}
